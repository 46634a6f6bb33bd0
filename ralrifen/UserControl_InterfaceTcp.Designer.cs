#nullable disable
namespace ralrifen
{
    partial class UserControl_InterfaceTcp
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            label_TargetIP = new System.Windows.Forms.Label();
            groupBox_FramInterval = new System.Windows.Forms.GroupBox();
            label12 = new System.Windows.Forms.Label();
            RtuInterFrameDelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
            label10 = new System.Windows.Forms.Label();
            button_IntfReload_TCP = new System.Windows.Forms.Button();
            label_Interface = new System.Windows.Forms.Label();
            numericUpDown_TcpPortNumber = new System.Windows.Forms.NumericUpDown();
            comboBox_NetworkIFace = new System.Windows.Forms.ComboBox();
            label_TcpPortRange = new System.Windows.Forms.Label();
            label_TcpPort = new System.Windows.Forms.Label();
            errorProvider_Main = new System.Windows.Forms.ErrorProvider(components);
            fensaLix_iPv4AddressBox = new WinFormCCCextLib.FENSALIX_IPv4AddressBox();
            groupBox_FramInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)RtuInterFrameDelayNumericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown_TcpPortNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider_Main).BeginInit();
            SuspendLayout();
            // 
            // label_TargetIP
            // 
            label_TargetIP.AutoSize = true;
            label_TargetIP.BackColor = System.Drawing.SystemColors.Control;
            label_TargetIP.ForeColor = System.Drawing.SystemColors.WindowText;
            label_TargetIP.Location = new System.Drawing.Point(5, 47);
            label_TargetIP.Name = "label_TargetIP";
            label_TargetIP.Size = new System.Drawing.Size(66, 20);
            label_TargetIP.TabIndex = 37;
            label_TargetIP.Text = "Target IP";
            // 
            // groupBox_FramInterval
            // 
            groupBox_FramInterval.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox_FramInterval.Controls.Add(label12);
            groupBox_FramInterval.Controls.Add(RtuInterFrameDelayNumericUpDown);
            groupBox_FramInterval.Controls.Add(label10);
            groupBox_FramInterval.Location = new System.Drawing.Point(2, 121);
            groupBox_FramInterval.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            groupBox_FramInterval.Name = "groupBox_FramInterval";
            groupBox_FramInterval.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            groupBox_FramInterval.Size = new System.Drawing.Size(699, 65);
            groupBox_FramInterval.TabIndex = 36;
            groupBox_FramInterval.TabStop = false;
            groupBox_FramInterval.Text = "Timeouts";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(223, 31);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(100, 20);
            label12.TabIndex = 17;
            label12.Text = "(10 - 1000ms)";
            // 
            // RtuInterFrameDelayNumericUpDown
            // 
            RtuInterFrameDelayNumericUpDown.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            RtuInterFrameDelayNumericUpDown.Location = new System.Drawing.Point(136, 28);
            RtuInterFrameDelayNumericUpDown.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            RtuInterFrameDelayNumericUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            RtuInterFrameDelayNumericUpDown.Name = "RtuInterFrameDelayNumericUpDown";
            RtuInterFrameDelayNumericUpDown.Size = new System.Drawing.Size(81, 27);
            RtuInterFrameDelayNumericUpDown.TabIndex = 16;
            RtuInterFrameDelayNumericUpDown.ValueChanged += configurationChange;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(6, 32);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(124, 20);
            label10.TabIndex = 13;
            label10.Text = "Inter-frame delay";
            // 
            // button_IntfReload_TCP
            // 
            button_IntfReload_TCP.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            button_IntfReload_TCP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            button_IntfReload_TCP.Image = Properties.Resources.arrow_refresh;
            button_IntfReload_TCP.Location = new System.Drawing.Point(667, 2);
            button_IntfReload_TCP.Name = "button_IntfReload_TCP";
            button_IntfReload_TCP.Size = new System.Drawing.Size(34, 29);
            button_IntfReload_TCP.TabIndex = 31;
            button_IntfReload_TCP.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            button_IntfReload_TCP.UseVisualStyleBackColor = true;
            button_IntfReload_TCP.Click += button_IntfReload_TCP_Click;
            // 
            // label_Interface
            // 
            label_Interface.AutoSize = true;
            label_Interface.Location = new System.Drawing.Point(5, 8);
            label_Interface.Name = "label_Interface";
            label_Interface.Size = new System.Drawing.Size(67, 20);
            label_Interface.TabIndex = 32;
            label_Interface.Text = "Interface";
            // 
            // numericUpDown_TcpPortNumber
            // 
            numericUpDown_TcpPortNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            numericUpDown_TcpPortNumber.Location = new System.Drawing.Point(538, 41);
            numericUpDown_TcpPortNumber.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            numericUpDown_TcpPortNumber.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numericUpDown_TcpPortNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDown_TcpPortNumber.Name = "numericUpDown_TcpPortNumber";
            numericUpDown_TcpPortNumber.Size = new System.Drawing.Size(77, 27);
            numericUpDown_TcpPortNumber.TabIndex = 34;
            numericUpDown_TcpPortNumber.Value = new decimal(new int[] { 50200, 0, 0, 0 });
            numericUpDown_TcpPortNumber.ValueChanged += configurationChange;
            // 
            // comboBox_NetworkIFace
            // 
            comboBox_NetworkIFace.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            comboBox_NetworkIFace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox_NetworkIFace.FormattingEnabled = true;
            comboBox_NetworkIFace.Location = new System.Drawing.Point(90, 4);
            comboBox_NetworkIFace.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            comboBox_NetworkIFace.Name = "comboBox_NetworkIFace";
            comboBox_NetworkIFace.Size = new System.Drawing.Size(570, 28);
            comboBox_NetworkIFace.TabIndex = 30;
            comboBox_NetworkIFace.SelectedIndexChanged += configurationChange;
            // 
            // label_TcpPortRange
            // 
            label_TcpPortRange.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label_TcpPortRange.AutoSize = true;
            label_TcpPortRange.Location = new System.Drawing.Point(621, 47);
            label_TcpPortRange.Name = "label_TcpPortRange";
            label_TcpPortRange.Size = new System.Drawing.Size(81, 20);
            label_TcpPortRange.TabIndex = 35;
            label_TcpPortRange.Text = "(1 - 65535)";
            // 
            // label_TcpPort
            // 
            label_TcpPort.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label_TcpPort.AutoSize = true;
            label_TcpPort.Location = new System.Drawing.Point(497, 44);
            label_TcpPort.Name = "label_TcpPort";
            label_TcpPort.Size = new System.Drawing.Size(35, 20);
            label_TcpPort.TabIndex = 33;
            label_TcpPort.Text = "Port";
            // 
            // errorProvider_Main
            // 
            errorProvider_Main.ContainerControl = this;
            // 
            // fensaLix_iPv4AddressBox
            // 
            fensaLix_iPv4AddressBox.AutoSize = false;
            fensaLix_iPv4AddressBox.BackColor = System.Drawing.SystemColors.Window;
            fensaLix_iPv4AddressBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            fensaLix_iPv4AddressBox.Location = new System.Drawing.Point(90, 41);
            fensaLix_iPv4AddressBox.MinimumSize = new System.Drawing.Size(40, 20);
            fensaLix_iPv4AddressBox.Name = "fensaLix_iPv4AddressBox";
            fensaLix_iPv4AddressBox.Padding = new System.Windows.Forms.Padding(1);
            fensaLix_iPv4AddressBox.Size = new System.Drawing.Size(189, 27);
            fensaLix_iPv4AddressBox.TabIndex = 40;
            fensaLix_iPv4AddressBox.IpChanged += fensaLix_iPv4AddressBox_IpChanged;
            fensaLix_iPv4AddressBox.Validating += fensaLix_iPv4AddressBox_Validating;
            fensaLix_iPv4AddressBox.Validated += fensaLix_iPv4AddressBox_Validated;
            // 
            // UserControl_InterfaceTcp
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(fensaLix_iPv4AddressBox);
            Controls.Add(label_TargetIP);
            Controls.Add(groupBox_FramInterval);
            Controls.Add(button_IntfReload_TCP);
            Controls.Add(label_Interface);
            Controls.Add(numericUpDown_TcpPortNumber);
            Controls.Add(comboBox_NetworkIFace);
            Controls.Add(label_TcpPortRange);
            Controls.Add(label_TcpPort);
            Name = "UserControl_InterfaceTcp";
            Size = new System.Drawing.Size(710, 193);
            Load += UserControl_InterfaceTcp_Load;
            groupBox_FramInterval.ResumeLayout(false);
            groupBox_FramInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)RtuInterFrameDelayNumericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown_TcpPortNumber).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider_Main).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_TargetIP;
        private System.Windows.Forms.GroupBox groupBox_FramInterval;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown RtuInterFrameDelayNumericUpDown;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button button_IntfReload_TCP;
        private System.Windows.Forms.Label label_Interface;
        private System.Windows.Forms.NumericUpDown numericUpDown_TcpPortNumber;
        private System.Windows.Forms.ComboBox comboBox_NetworkIFace;
        private System.Windows.Forms.Label label_TcpPortRange;
        private System.Windows.Forms.Label label_TcpPort;
        private System.Windows.Forms.ErrorProvider errorProvider_Main;
        private WinFormCCCextLib.FENSALIX_IPv4AddressBox fensaLix_iPv4AddressBox;
    }
}
