/*
 * Shows the program name and the executing assembly's version, which is read once at construction.
 * Enter and Escape both press the single Ok button.
 */
using System.Reflection;

namespace lannevex_app
{
    /// <summary>
    /// About dialog with the program's name and assembly version.
    /// </summary>
    public class AboutBoxMain : Form
    {
        public AboutBoxMain()
        {
            InitializeComponent();
            label_Version.Text = $"Version {Assembly.GetExecutingAssembly().GetName().Version}";
        }

        #region Windows Form Designer generated code

        private Label label_Name;
        private Label label_Version;
        private Button button_Ok;

        private void InitializeComponent()
        {
            label_Name = new Label();
            label_Version = new Label();
            button_Ok = new Button();
            SuspendLayout();
            // 
            // label_Name
            // 
            label_Name.Location = new Point(12, 12);
            label_Name.Name = "label_Name";
            label_Name.Size = new Size(296, 24);
            label_Name.Text = "lanneVex - Modbus Client and Server";
            // 
            // label_Version
            // 
            label_Version.Location = new Point(12, 40);
            label_Version.Name = "label_Version";
            label_Version.Size = new Size(296, 24);
            // 
            // button_Ok
            // 
            button_Ok.DialogResult = DialogResult.OK;
            button_Ok.Location = new Point(214, 76);
            button_Ok.Name = "button_Ok";
            button_Ok.Size = new Size(94, 29);
            button_Ok.Text = "Ok";
            // 
            // AboutBoxMain
            // 
            AcceptButton = button_Ok;
            CancelButton = button_Ok;
            ClientSize = new Size(320, 117);
            Controls.Add(label_Name);
            Controls.Add(label_Version);
            Controls.Add(button_Ok);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutBoxMain";
            StartPosition = FormStartPosition.CenterParent;
            Text = "About lanneVex";
            ResumeLayout(false);
        }

        #endregion
    }
}
