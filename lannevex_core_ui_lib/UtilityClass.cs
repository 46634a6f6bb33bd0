/*
 * Small UI helper types. UtilityClass is empty. WindowTagRefInfo bundles nullable references to
 * related forms, tree nodes, tab controls and a free Tag object, all null after construction.
 * ComboBoxItem pairs display text with the value it represents.
 */
namespace lannevex_core_ui_lib
{
    class UtilityClass
    {
        public UtilityClass()
        {
        }
    }

    public class WindowTagRefInfo
    {
        public Form? TheMainForm;
        public Form? MyMainForm;
        public Form? MyForm;
        public TreeView? MyTreeView;
        public TreeNode? MyTreeViewParentNode;
        public TreeNode? MyTreeViewNode;
        public TabControl? MyTabControl;
        public TabPage? MyTabPage;
        public Object? Tag;

        /// <summary>
        /// These assignments equal the fields' default values; they only make the null start state
        /// explicit.
        /// </summary>
        public WindowTagRefInfo()
        {
            // Set to default null pointers:
            TheMainForm = null;
            MyMainForm = null;
            MyForm = null;
            MyTreeView = null;
            MyTreeViewParentNode = null;
            MyTreeViewNode = null;
            MyTabControl = null;
            MyTabPage = null;
            Tag = null;
        }
    }

    /// <summary>
    /// Combo box entry that shows Text and carries the Value it stands for.
    /// </summary>
    public class ComboBoxItem
    {
        public string Text { get; }
        public object Value { get; }

        public ComboBoxItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        /// <summary>
        /// A ComboBox shows an item's ToString when no DisplayMember is set, so the list shows Text
        /// while Value rides along.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
