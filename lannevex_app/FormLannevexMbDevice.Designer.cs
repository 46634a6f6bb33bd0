namespace lannevex_app
{
    partial class FormLannevexMbDevice
    {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Clean up any resources being used. </summary>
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

        /// <summary> Required method for Designer support. </summary>
        private void InitializeComponent()
        {
            this.statusStrip_Main = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel_Counter = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip_Main = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_ResetCounter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButton_Pause = new System.Windows.Forms.ToolStripSplitButton();
            this.groupBox_Main = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDown_ResponseDelay = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDown_DeviceID = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_DeviceName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl_Main = new System.Windows.Forms.TabControl();
            this.tabPage_HoldingReg = new System.Windows.Forms.TabPage();
            this.tabPage_InputReg = new System.Windows.Forms.TabPage();
            this.tabPage_CoilReg = new System.Windows.Forms.TabPage();
            this.tabPage_DiscreteReg = new System.Windows.Forms.TabPage();
            this.statusStrip_Main.SuspendLayout();
            this.toolStrip_Main.SuspendLayout();
            this.groupBox_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ResponseDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DeviceID)).BeginInit();
            this.tabControl_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip_Main
            // 
            this.statusStrip_Main.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel_Counter});
            this.statusStrip_Main.Location = new System.Drawing.Point(0, 327);
            this.statusStrip_Main.Name = "statusStrip_Main";
            this.statusStrip_Main.Size = new System.Drawing.Size(721, 26);
            this.statusStrip_Main.TabIndex = 0;
            this.statusStrip_Main.Text = "statusStrip1";
            // 
            // toolStripStatusLabel_Counter
            // 
            this.toolStripStatusLabel_Counter.Name = "toolStripStatusLabel_Counter";
            this.toolStripStatusLabel_Counter.Size = new System.Drawing.Size(97, 20);
            this.toolStripStatusLabel_Counter.Text = "Counter Stats";
            // 
            // toolStrip_Main
            // 
            this.toolStrip_Main.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_ResetCounter,
            this.toolStripSplitButton_Pause});
            this.toolStrip_Main.Location = new System.Drawing.Point(0, 0);
            this.toolStrip_Main.Name = "toolStrip_Main";
            this.toolStrip_Main.Size = new System.Drawing.Size(721, 27);
            this.toolStrip_Main.TabIndex = 1;
            this.toolStrip_Main.Text = "toolStrip1";
            // 
            // toolStripButton_ResetCounter
            // 
            this.toolStripButton_ResetCounter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_ResetCounter.Image = global::lannevex_app.Properties.Resources.arrow_rotate_anticlockwise;
            this.toolStripButton_ResetCounter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_ResetCounter.Name = "toolStripButton_ResetCounter";
            this.toolStripButton_ResetCounter.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_ResetCounter.Text = "Reset Counter";
            this.toolStripButton_ResetCounter.ToolTipText = "Reset Counter Values";
            this.toolStripButton_ResetCounter.Click += new System.EventHandler(this.toolStripButton_ResetCounter_Click);
            // 
            // toolStripSplitButton_Pause
            // 
            this.toolStripSplitButton_Pause.Image = global::lannevex_app.Properties.Resources.control_pause;
            this.toolStripSplitButton_Pause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton_Pause.Name = "toolStripSplitButton_Pause";
            this.toolStripSplitButton_Pause.Size = new System.Drawing.Size(108, 24);
            this.toolStripSplitButton_Pause.Text = "Pause [...]";
            this.toolStripSplitButton_Pause.ToolTipText = "Pause Device Response infinity [...]";
            this.toolStripSplitButton_Pause.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSplitButton_Pause_DropDownItemClicked);
            // 
            // groupBox_Main
            // 
            this.groupBox_Main.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_Main.Controls.Add(this.label4);
            this.groupBox_Main.Controls.Add(this.numericUpDown_ResponseDelay);
            this.groupBox_Main.Controls.Add(this.label3);
            this.groupBox_Main.Controls.Add(this.numericUpDown_DeviceID);
            this.groupBox_Main.Controls.Add(this.label2);
            this.groupBox_Main.Controls.Add(this.textBox_DeviceName);
            this.groupBox_Main.Controls.Add(this.label1);
            this.groupBox_Main.Location = new System.Drawing.Point(12, 30);
            this.groupBox_Main.Name = "groupBox_Main";
            this.groupBox_Main.Size = new System.Drawing.Size(697, 77);
            this.groupBox_Main.TabIndex = 2;
            this.groupBox_Main.TabStop = false;
            this.groupBox_Main.Text = "Connection Info [...]";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(663, 36);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(28, 20);
            this.label4.TabIndex = 6;
            this.label4.Text = "ms";
            // 
            // numericUpDown_ResponseDelay
            // 
            this.numericUpDown_ResponseDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDown_ResponseDelay.Location = new System.Drawing.Point(590, 34);
            this.numericUpDown_ResponseDelay.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDown_ResponseDelay.Name = "numericUpDown_ResponseDelay";
            this.numericUpDown_ResponseDelay.Size = new System.Drawing.Size(67, 27);
            this.numericUpDown_ResponseDelay.TabIndex = 5;
            this.numericUpDown_ResponseDelay.Value = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDown_ResponseDelay.ValueChanged += new System.EventHandler(this.numericUpDown_ResponseDelay_ValueChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(470, 36);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(114, 20);
            this.label3.TabIndex = 4;
            this.label3.Text = "Response Delay";
            // 
            // numericUpDown_DeviceID
            // 
            this.numericUpDown_DeviceID.Location = new System.Drawing.Point(271, 34);
            this.numericUpDown_DeviceID.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDown_DeviceID.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_DeviceID.Name = "numericUpDown_DeviceID";
            this.numericUpDown_DeviceID.Size = new System.Drawing.Size(57, 27);
            this.numericUpDown_DeviceID.TabIndex = 3;
            this.numericUpDown_DeviceID.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDown_DeviceID.ValueChanged += new System.EventHandler(this.numericUpDown_DeviceID_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(192, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Device ID";
            // 
            // textBox_DeviceName
            // 
            this.textBox_DeviceName.Location = new System.Drawing.Point(61, 33);
            this.textBox_DeviceName.Name = "textBox_DeviceName";
            this.textBox_DeviceName.Size = new System.Drawing.Size(125, 27);
            this.textBox_DeviceName.TabIndex = 1;
            this.textBox_DeviceName.TextChanged += new System.EventHandler(this.textBox_DeviceName_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            // 
            // tabControl_Main
            // 
            this.tabControl_Main.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl_Main.Controls.Add(this.tabPage_HoldingReg);
            this.tabControl_Main.Controls.Add(this.tabPage_InputReg);
            this.tabControl_Main.Controls.Add(this.tabPage_CoilReg);
            this.tabControl_Main.Controls.Add(this.tabPage_DiscreteReg);
            this.tabControl_Main.Location = new System.Drawing.Point(12, 113);
            this.tabControl_Main.Name = "tabControl_Main";
            this.tabControl_Main.SelectedIndex = 0;
            this.tabControl_Main.Size = new System.Drawing.Size(697, 215);
            this.tabControl_Main.TabIndex = 3;
            // 
            // tabPage_HoldingReg
            // 
            this.tabPage_HoldingReg.Location = new System.Drawing.Point(4, 29);
            this.tabPage_HoldingReg.Name = "tabPage_HoldingReg";
            this.tabPage_HoldingReg.Size = new System.Drawing.Size(689, 182);
            this.tabPage_HoldingReg.TabIndex = 0;
            this.tabPage_HoldingReg.Text = "Holding Reg.";
            this.tabPage_HoldingReg.UseVisualStyleBackColor = true;
            // 
            // tabPage_InputReg
            // 
            this.tabPage_InputReg.Location = new System.Drawing.Point(4, 29);
            this.tabPage_InputReg.Name = "tabPage_InputReg";
            this.tabPage_InputReg.Size = new System.Drawing.Size(689, 182);
            this.tabPage_InputReg.TabIndex = 1;
            this.tabPage_InputReg.Text = "Input Reg.";
            this.tabPage_InputReg.UseVisualStyleBackColor = true;
            // 
            // tabPage_CoilReg
            // 
            this.tabPage_CoilReg.Location = new System.Drawing.Point(4, 29);
            this.tabPage_CoilReg.Name = "tabPage_CoilReg";
            this.tabPage_CoilReg.Size = new System.Drawing.Size(689, 182);
            this.tabPage_CoilReg.TabIndex = 2;
            this.tabPage_CoilReg.Text = "Coil Reg.";
            this.tabPage_CoilReg.UseVisualStyleBackColor = true;
            // 
            // tabPage_DiscreteReg
            // 
            this.tabPage_DiscreteReg.Location = new System.Drawing.Point(4, 29);
            this.tabPage_DiscreteReg.Name = "tabPage_DiscreteReg";
            this.tabPage_DiscreteReg.Size = new System.Drawing.Size(689, 182);
            this.tabPage_DiscreteReg.TabIndex = 3;
            this.tabPage_DiscreteReg.Text = "Discrete Reg.";
            this.tabPage_DiscreteReg.UseVisualStyleBackColor = true;
            // 
            // FormLannevexMbDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(721, 353);
            this.Controls.Add(this.tabControl_Main);
            this.Controls.Add(this.groupBox_Main);
            this.Controls.Add(this.toolStrip_Main);
            this.Controls.Add(this.statusStrip_Main);
            this.Name = "FormLannevexMbDevice";
            this.Text = "FormLannevexMbDevice";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLannevexMbDevice_FormClosing);
            this.Load += new System.EventHandler(this.FormLannevexMbDevice_Load);
            this.statusStrip_Main.ResumeLayout(false);
            this.statusStrip_Main.PerformLayout();
            this.toolStrip_Main.ResumeLayout(false);
            this.toolStrip_Main.PerformLayout();
            this.groupBox_Main.ResumeLayout(false);
            this.groupBox_Main.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ResponseDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DeviceID)).EndInit();
            this.tabControl_Main.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip_Main;
        private System.Windows.Forms.ToolStrip toolStrip_Main;
        private System.Windows.Forms.ToolStripButton toolStripButton_ResetCounter;
        private System.Windows.Forms.GroupBox groupBox_Main;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDown_ResponseDelay;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDown_DeviceID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_DeviceName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabControl_Main;
        private System.Windows.Forms.TabPage tabPage_HoldingReg;
        private System.Windows.Forms.TabPage tabPage_InputReg;
        private System.Windows.Forms.TabPage tabPage_CoilReg;
        private System.Windows.Forms.TabPage tabPage_DiscreteReg;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_Counter;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton_Pause;
    }
}
