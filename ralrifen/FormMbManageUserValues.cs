/*
 * Wraps UserControl_MbUserValues in a resizable tool window with Ok and Cancel. The constructor
 * hands the control the logger and a deep copy of the given set, and the title shows how many
 * values the set held when opened. Every edit made in the control lands in that copy only.
 */
using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;
using System;
using System.Windows.Forms;

namespace ralrifen
{
    /// <summary>
    /// Dialog to edit and delete the user values of a register database. It works on a copy, so
    /// Cancel leaves the given set unchanged; after OK the result is UserValueControl.UserValues.
    /// </summary>
    public class FormMbManageUserValues : FormLannevexBase
    {
        public UserControl_MbUserValues UserValueControl { get => userControl_MbUserValues; }

        public FormMbManageUserValues(ConfigMbRegValueSet values, Logger log) : base(log, "UserVM")
        {
            InitializeComponent();
            userControl_MbUserValues.SetLogger(log);
            // DeepCopy rather than the set itself, so the caller's set changes only if it takes
            // UserValueControl.UserValues back after OK.
            userControl_MbUserValues.UserValues = values.DeepCopy();
            BuildWindowMainTextBase("User Values", $"{values.Count}");
            LogTrace($"Initialize '{Text}' Components done!");
        }

        #region Windows Form Designer generated code

        private UserControl_MbUserValues userControl_MbUserValues;
        private Button button_Ok;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            userControl_MbUserValues = new UserControl_MbUserValues();
            button_Ok = new Button();
            button_Cancel = new Button();
            SuspendLayout();
            // 
            // userControl_MbUserValues
            // 
            userControl_MbUserValues.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            userControl_MbUserValues.Location = new System.Drawing.Point(0, 0);
            userControl_MbUserValues.Name = "userControl_MbUserValues";
            userControl_MbUserValues.Size = new System.Drawing.Size(584, 226);
            // 
            // button_Ok
            // 
            button_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button_Ok.DialogResult = DialogResult.OK;
            button_Ok.Location = new System.Drawing.Point(378, 232);
            button_Ok.Name = "button_Ok";
            button_Ok.Size = new System.Drawing.Size(94, 29);
            button_Ok.Text = "Ok";
            // 
            // button_Cancel
            // 
            button_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button_Cancel.DialogResult = DialogResult.Cancel;
            button_Cancel.Location = new System.Drawing.Point(478, 232);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new System.Drawing.Size(94, 29);
            button_Cancel.Text = "Cancel";
            // 
            // FormMbManageUserValues
            // 
            AcceptButton = button_Ok;
            CancelButton = button_Cancel;
            ClientSize = new System.Drawing.Size(584, 271);
            Controls.Add(userControl_MbUserValues);
            Controls.Add(button_Ok);
            Controls.Add(button_Cancel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "FormMbManageUserValues";
            Text = "User Values";
            ResumeLayout(false);
        }

        #endregion
    }
}
