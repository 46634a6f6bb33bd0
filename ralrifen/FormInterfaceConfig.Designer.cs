namespace ralrifen
{
    partial class FormInterfaceConfig
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox_IntfInfo = new GroupBox();
            label_IntfCurrentSelectInfo = new Label();
            comboBox_IntfTypeSelect = new ComboBox();
            button_Ok = new Button();
            button_Cancel = new Button();
            groupBox_IntfControls = new GroupBox();
            userControl_InterfaceTcp = new UserControl_InterfaceTcp();
            userControl_InterfaceCom = new UserControl_InterfaceCom();
            groupBox_IntfInfo.SuspendLayout();
            groupBox_IntfControls.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox_IntfInfo
            // 
            groupBox_IntfInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox_IntfInfo.Controls.Add(label_IntfCurrentSelectInfo);
            groupBox_IntfInfo.Controls.Add(comboBox_IntfTypeSelect);
            groupBox_IntfInfo.Location = new Point(8, 8);
            groupBox_IntfInfo.Name = "groupBox_IntfInfo";
            groupBox_IntfInfo.Size = new Size(750, 64);
            groupBox_IntfInfo.TabIndex = 4;
            groupBox_IntfInfo.TabStop = false;
            groupBox_IntfInfo.Text = "Interface Type";
            // 
            // label_IntfCurrentSelectInfo
            // 
            label_IntfCurrentSelectInfo.AutoSize = true;
            label_IntfCurrentSelectInfo.Location = new Point(124, 29);
            label_IntfCurrentSelectInfo.Name = "label_IntfCurrentSelectInfo";
            label_IntfCurrentSelectInfo.Size = new Size(148, 20);
            label_IntfCurrentSelectInfo.TabIndex = 1;
            label_IntfCurrentSelectInfo.Text = "Current Selected info";
            // 
            // comboBox_IntfTypeSelect
            // 
            comboBox_IntfTypeSelect.FormattingEnabled = true;
            comboBox_IntfTypeSelect.Location = new Point(6, 26);
            comboBox_IntfTypeSelect.Name = "comboBox_IntfTypeSelect";
            comboBox_IntfTypeSelect.Size = new Size(98, 28);
            comboBox_IntfTypeSelect.TabIndex = 0;
            comboBox_IntfTypeSelect.SelectedIndexChanged += comboBox_IntfTypeSelect_SelectedIndexChanged;
            // 
            // button_Ok
            // 
            button_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button_Ok.DialogResult = DialogResult.OK;
            button_Ok.Location = new Point(592, 387);
            button_Ok.Name = "button_Ok";
            button_Ok.Size = new Size(80, 29);
            button_Ok.TabIndex = 5;
            button_Ok.Text = "Ok";
            button_Ok.UseVisualStyleBackColor = true;
            // 
            // button_Cancel
            // 
            button_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button_Cancel.DialogResult = DialogResult.Cancel;
            button_Cancel.Location = new Point(678, 387);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new Size(80, 29);
            button_Cancel.TabIndex = 6;
            button_Cancel.Text = "Cancel";
            button_Cancel.UseVisualStyleBackColor = true;
            // 
            // groupBox_IntfControls
            // 
            groupBox_IntfControls.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox_IntfControls.Controls.Add(userControl_InterfaceTcp);
            groupBox_IntfControls.Controls.Add(userControl_InterfaceCom);
            groupBox_IntfControls.Location = new Point(8, 78);
            groupBox_IntfControls.Name = "groupBox_IntfControls";
            groupBox_IntfControls.Size = new Size(750, 270);
            groupBox_IntfControls.TabIndex = 7;
            groupBox_IntfControls.TabStop = false;
            groupBox_IntfControls.Text = "#";
            // 
            // userControl_InterfaceTcp
            // 
            userControl_InterfaceTcp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            userControl_InterfaceTcp.IsClient = false;
            userControl_InterfaceTcp.Location = new Point(6, 224);
            userControl_InterfaceTcp.Name = "userControl_InterfaceTcp";
            userControl_InterfaceTcp.Size = new Size(738, 241);
            userControl_InterfaceTcp.TabIndex = 8;
            userControl_InterfaceTcp.ConfigChange += userControl_InterfaceTcp_ConfigChange;
            // 
            // userControl_InterfaceCom
            // 
            userControl_InterfaceCom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            userControl_InterfaceCom.IsClient = false;
            userControl_InterfaceCom.Location = new Point(6, 26);
            userControl_InterfaceCom.Name = "userControl_InterfaceCom";
            userControl_InterfaceCom.Size = new Size(738, 238);
            userControl_InterfaceCom.TabIndex = 0;
            userControl_InterfaceCom.ConfigChange += userControl_InterfaceCom_ConfigChange;
            // 
            // FormInterfaceConfig
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(770, 428);
            Controls.Add(groupBox_IntfControls);
            Controls.Add(button_Cancel);
            Controls.Add(button_Ok);
            Controls.Add(groupBox_IntfInfo);
            Name = "FormInterfaceConfig";
            Text = "Interface Config";
            Load += FormInterfaceConfig_Load;
            groupBox_IntfInfo.ResumeLayout(false);
            groupBox_IntfInfo.PerformLayout();
            groupBox_IntfControls.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private GroupBox groupBox_IntfInfo;
        private Label label_IntfCurrentSelectInfo;
        private ComboBox comboBox_IntfTypeSelect;
        private Button button_Ok;
        private Button button_Cancel;
        private GroupBox groupBox_IntfControls;
        private UserControl_InterfaceCom userControl_InterfaceCom;
        private UserControl_InterfaceTcp userControl_InterfaceTcp;
    }
}
