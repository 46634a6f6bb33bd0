/*
 * Collects, as a modal dialog, a command name and one of the four storage choices of AddCmdOption,
 * which the caller reads back after OK. The caller decides which choices apply before showing it.
 * Overwriting stays disabled until EnableOverride is set, and adding to a set stays disabled until
 * CmdSetDict is assigned a dictionary with at least one set. Adding a plain command is
 * preselected.
 */
using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;

namespace lannevex_app
{
    /// <summary> Where the client stores a command from the work form </summary>
    public enum AddCmdOption
    {
        NewCommandSet, AddCommandSet, OverWrite, AddCommand
    }

    /// <summary>
    /// Dialog asking for the name of a command to store and where to store it: as a new command,
    /// over the command of the same name, in a new command set or in an existing command set.
    /// </summary>
    public class FormLannevexSaveCommand : FormLannevexBase
    {
        /// <summary>
        /// Starts empty, so CmdSet gives null until the caller assigns CmdSetDict.
        /// </summary>
        private IDictionary<string, ConfigMbCmdSet> cmdSetDict = new Dictionary<string, ConfigMbCmdSet>();

        public FormLannevexSaveCommand(ConfigMbCommand cmd, Logger log) : base(log, "SaveCmdF")
        {
            InitializeComponent();
            textBox_CmdName.Text = cmd.Name;
            BuildWindowMainTextBase("Save Command", cmd.Name);
        }

        /// <summary> Existing command sets, offered for AddCommandSet </summary>
        public IDictionary<string, ConfigMbCmdSet> CmdSetDict
        {
            set
            {
                cmdSetDict = value;
                // Replaces the list rather than appending, so after two assignments only the
                // second dictionary's names are shown.
                comboBox_CmdSet.Items.Clear();
                foreach (string name in cmdSetDict.Keys)
                {
                    comboBox_CmdSet.Items.Add(name);
                }
                radioButton_AddCommandSet.Enabled = (comboBox_CmdSet.Items.Count > 0);
                // Selects the first set, so CmdSet is never null while adding to a set can be
                // chosen.
                if (comboBox_CmdSet.Items.Count > 0) comboBox_CmdSet.SelectedIndex = 0;
            }
        }

        /// <summary> Offer to overwrite the command of the same name </summary>
        public bool EnableOverride
        {
            set { radioButton_OverWrite.Enabled = value; }
        }

        public AddCmdOption CurrentRadioButtonValue
        {
            get
            {
                // Checked in a fixed order with AddCommand as the fallback, so a value is returned
                // even if no button is checked.
                if (radioButton_NewCommandSet.Checked) return AddCmdOption.NewCommandSet;
                if (radioButton_AddCommandSet.Checked) return AddCmdOption.AddCommandSet;
                if (radioButton_OverWrite.Checked) return AddCmdOption.OverWrite;
                return AddCmdOption.AddCommand;
            }
        }

        /// <summary> The selected existing command set, null if none </summary>
        public ConfigMbCmdSet? CmdSet
        {
            get
            {
                string? name = comboBox_CmdSet.SelectedItem as string;
                // The name may be missing from the dictionary; returning null here keeps the
                // indexer below from throwing.
                if (name == null || !cmdSetDict.ContainsKey(name)) return null;
                return cmdSetDict[name];
            }
        }

        public string GetNewCmdName()
        {
            // Surrounding blanks are dropped, so an all-blank entry gives an empty string.
            return textBox_CmdName.Text.Trim();
        }

        public string GetNewCmdSetName()
        {
            return textBox_CmdSetName.Text.Trim();
        }

        #region Windows Form Designer generated code

        private Label label_CmdName;
        private TextBox textBox_CmdName;
        private RadioButton radioButton_AddCommand;
        private RadioButton radioButton_OverWrite;
        private RadioButton radioButton_NewCommandSet;
        private TextBox textBox_CmdSetName;
        private RadioButton radioButton_AddCommandSet;
        private ComboBox comboBox_CmdSet;
        private Button button_Ok;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            label_CmdName = new Label();
            textBox_CmdName = new TextBox();
            radioButton_AddCommand = new RadioButton();
            radioButton_OverWrite = new RadioButton();
            radioButton_NewCommandSet = new RadioButton();
            textBox_CmdSetName = new TextBox();
            radioButton_AddCommandSet = new RadioButton();
            comboBox_CmdSet = new ComboBox();
            button_Ok = new Button();
            button_Cancel = new Button();
            SuspendLayout();
            // 
            // label_CmdName
            // 
            label_CmdName.Location = new Point(12, 15);
            label_CmdName.Name = "label_CmdName";
            label_CmdName.Size = new Size(120, 24);
            label_CmdName.Text = "Command Name";
            // 
            // textBox_CmdName
            // 
            textBox_CmdName.Location = new Point(140, 12);
            textBox_CmdName.Name = "textBox_CmdName";
            textBox_CmdName.Size = new Size(260, 27);
            // 
            // radioButton_AddCommand
            // 
            radioButton_AddCommand.Checked = true;
            radioButton_AddCommand.Location = new Point(12, 50);
            radioButton_AddCommand.Name = "radioButton_AddCommand";
            radioButton_AddCommand.Size = new Size(388, 24);
            radioButton_AddCommand.Text = "Add as new Command";
            // 
            // radioButton_OverWrite
            // 
            radioButton_OverWrite.Enabled = false;
            radioButton_OverWrite.Location = new Point(12, 80);
            radioButton_OverWrite.Name = "radioButton_OverWrite";
            radioButton_OverWrite.Size = new Size(388, 24);
            radioButton_OverWrite.Text = "Overwrite existing Command";
            // 
            // radioButton_NewCommandSet
            // 
            radioButton_NewCommandSet.Location = new Point(12, 110);
            radioButton_NewCommandSet.Name = "radioButton_NewCommandSet";
            radioButton_NewCommandSet.Size = new Size(122, 24);
            radioButton_NewCommandSet.Text = "New Set";
            // 
            // textBox_CmdSetName
            // 
            textBox_CmdSetName.Location = new Point(140, 108);
            textBox_CmdSetName.Name = "textBox_CmdSetName";
            textBox_CmdSetName.Size = new Size(260, 27);
            textBox_CmdSetName.Text = "CmdSet X";
            // 
            // radioButton_AddCommandSet
            // 
            radioButton_AddCommandSet.Enabled = false;
            radioButton_AddCommandSet.Location = new Point(12, 142);
            radioButton_AddCommandSet.Name = "radioButton_AddCommandSet";
            radioButton_AddCommandSet.Size = new Size(122, 24);
            radioButton_AddCommandSet.Text = "Add to Set";
            // 
            // comboBox_CmdSet
            // 
            comboBox_CmdSet.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_CmdSet.Location = new Point(140, 140);
            comboBox_CmdSet.Name = "comboBox_CmdSet";
            comboBox_CmdSet.Size = new Size(260, 28);
            // 
            // button_Ok
            // 
            button_Ok.DialogResult = DialogResult.OK;
            button_Ok.Location = new Point(206, 184);
            button_Ok.Name = "button_Ok";
            button_Ok.Size = new Size(94, 29);
            button_Ok.Text = "Ok";
            // 
            // button_Cancel
            // 
            button_Cancel.DialogResult = DialogResult.Cancel;
            button_Cancel.Location = new Point(306, 184);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new Size(94, 29);
            button_Cancel.Text = "Cancel";
            // 
            // FormLannevexSaveCommand
            // 
            AcceptButton = button_Ok;
            CancelButton = button_Cancel;
            ClientSize = new Size(412, 225);
            Controls.Add(label_CmdName);
            Controls.Add(textBox_CmdName);
            Controls.Add(radioButton_AddCommand);
            Controls.Add(radioButton_OverWrite);
            Controls.Add(radioButton_NewCommandSet);
            Controls.Add(textBox_CmdSetName);
            Controls.Add(radioButton_AddCommandSet);
            Controls.Add(comboBox_CmdSet);
            Controls.Add(button_Ok);
            Controls.Add(button_Cancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormLannevexSaveCommand";
            Text = "Save Command";
            ResumeLayout(false);
        }

        #endregion
    }
}
