namespace ralrifen
{
	partial class UserControl_InterfaceCom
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
			// components is null unless the designer added a non-visual component, hence the
			// check.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			// The base class disposes child controls, including those created in
			// InitializeComponent.
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox_FramInterval = new System.Windows.Forms.GroupBox();
			this.label12 = new System.Windows.Forms.Label();
			this.RtuInterFrameDelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.RtuInterCharacterTimeoutNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.button_IntfReload_RTU = new System.Windows.Forms.Button();
			this.SerialFlowControlComboBox = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.ComPortIFaceComboBox = new System.Windows.Forms.ComboBox();
			this.SerialStopBitsComboBox = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.SerialParityComboBox = new System.Windows.Forms.ComboBox();
			this.SerialBaudRateComboBox = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.SerialDataBitsComboBox = new System.Windows.Forms.ComboBox();
			this.groupBox_FramInterval.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.RtuInterFrameDelayNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RtuInterCharacterTimeoutNumericUpDown)).BeginInit();
			this.SuspendLayout();
			this.groupBox_FramInterval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox_FramInterval.Controls.Add(this.label12);
			this.groupBox_FramInterval.Controls.Add(this.RtuInterFrameDelayNumericUpDown);
			this.groupBox_FramInterval.Controls.Add(this.label11);
			this.groupBox_FramInterval.Controls.Add(this.RtuInterCharacterTimeoutNumericUpDown);
			this.groupBox_FramInterval.Controls.Add(this.label10);
			this.groupBox_FramInterval.Controls.Add(this.label9);
			this.groupBox_FramInterval.Location = new System.Drawing.Point(0, 126);
			this.groupBox_FramInterval.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox_FramInterval.Name = "groupBox_FramInterval";
			this.groupBox_FramInterval.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox_FramInterval.Size = new System.Drawing.Size(693, 65);
			this.groupBox_FramInterval.TabIndex = 40;
			this.groupBox_FramInterval.TabStop = false;
			this.groupBox_FramInterval.Text = "Timeouts";
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(225, 30);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(100, 20);
			this.label12.TabIndex = 17;
			this.label12.Text = "(10 - 1000ms)";
			this.RtuInterFrameDelayNumericUpDown.Increment = new decimal(new int[] {
									10,
									0,
									0,
									0});
			this.RtuInterFrameDelayNumericUpDown.Location = new System.Drawing.Point(138, 27);
			this.RtuInterFrameDelayNumericUpDown.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.RtuInterFrameDelayNumericUpDown.Maximum = new decimal(new int[] {
									1000,
									0,
									0,
									0});
			this.RtuInterFrameDelayNumericUpDown.Name = "RtuInterFrameDelayNumericUpDown";
			this.RtuInterFrameDelayNumericUpDown.Size = new System.Drawing.Size(81, 27);
			this.RtuInterFrameDelayNumericUpDown.TabIndex = 16;
			this.RtuInterFrameDelayNumericUpDown.ValueChanged += new System.EventHandler(this.configurationChanged);
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(597, 30);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(92, 20);
			this.label11.TabIndex = 15;
			this.label11.Text = "(10 - 500ms)";
			this.RtuInterCharacterTimeoutNumericUpDown.Increment = new decimal(new int[] {
									10,
									0,
									0,
									0});
			this.RtuInterCharacterTimeoutNumericUpDown.Location = new System.Drawing.Point(510, 27);
			this.RtuInterCharacterTimeoutNumericUpDown.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.RtuInterCharacterTimeoutNumericUpDown.Maximum = new decimal(new int[] {
									500,
									0,
									0,
									0});
			this.RtuInterCharacterTimeoutNumericUpDown.Name = "RtuInterCharacterTimeoutNumericUpDown";
			this.RtuInterCharacterTimeoutNumericUpDown.Size = new System.Drawing.Size(81, 27);
			this.RtuInterCharacterTimeoutNumericUpDown.TabIndex = 14;
			this.RtuInterCharacterTimeoutNumericUpDown.ValueChanged += new System.EventHandler(this.configurationChanged);
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(8, 30);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(124, 20);
			this.label10.TabIndex = 13;
			this.label10.Text = "Inter-frame delay";
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(342, 30);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(162, 20);
			this.label9.TabIndex = 12;
			this.label9.Text = "Inter-character timeout";
			this.button_IntfReload_RTU.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.button_IntfReload_RTU.Image = global::ralrifen.Properties.Resources.arrow_refresh;
			this.button_IntfReload_RTU.Location = new System.Drawing.Point(661, 3);
			this.button_IntfReload_RTU.Name = "button_IntfReload_RTU";
			this.button_IntfReload_RTU.Size = new System.Drawing.Size(34, 29);
			this.button_IntfReload_RTU.TabIndex = 39;
			this.button_IntfReload_RTU.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.button_IntfReload_RTU.UseVisualStyleBackColor = true;
			this.button_IntfReload_RTU.Click += new System.EventHandler(this.button_IntfReload_RTU_Click);
			this.SerialFlowControlComboBox.FormattingEnabled = true;
			this.SerialFlowControlComboBox.Location = new System.Drawing.Point(341, 90);
			this.SerialFlowControlComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.SerialFlowControlComboBox.Name = "SerialFlowControlComboBox";
			this.SerialFlowControlComboBox.Size = new System.Drawing.Size(121, 28);
			this.SerialFlowControlComboBox.TabIndex = 38;
			this.SerialFlowControlComboBox.SelectedIndexChanged += new System.EventHandler(this.configurationChanged);
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(250, 93);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(91, 20);
			this.label8.TabIndex = 37;
			this.label8.Text = "Flow control";
			this.ComPortIFaceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComPortIFaceComboBox.FormattingEnabled = true;
			this.ComPortIFaceComboBox.Location = new System.Drawing.Point(84, 4);
			this.ComPortIFaceComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.ComPortIFaceComboBox.Name = "ComPortIFaceComboBox";
			this.ComPortIFaceComboBox.Size = new System.Drawing.Size(570, 28);
			this.ComPortIFaceComboBox.TabIndex = 28;
			this.ComPortIFaceComboBox.SelectedIndexChanged += new System.EventHandler(this.configurationChanged);
			this.SerialStopBitsComboBox.FormattingEnabled = true;
			this.SerialStopBitsComboBox.Location = new System.Drawing.Point(84, 90);
			this.SerialStopBitsComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.SerialStopBitsComboBox.Name = "SerialStopBitsComboBox";
			this.SerialStopBitsComboBox.Size = new System.Drawing.Size(121, 28);
			this.SerialStopBitsComboBox.TabIndex = 36;
			this.SerialStopBitsComboBox.SelectedIndexChanged += new System.EventHandler(this.configurationChanged);
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(4, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.TabIndex = 27;
			this.label3.Text = "COM Port";
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(4, 93);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(68, 20);
			this.label7.TabIndex = 35;
			this.label7.Text = "Stop bits";
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(4, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(73, 20);
			this.label4.TabIndex = 29;
			this.label4.Text = "Baud rate";
			this.SerialParityComboBox.FormattingEnabled = true;
			this.SerialParityComboBox.Location = new System.Drawing.Point(533, 45);
			this.SerialParityComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.SerialParityComboBox.Name = "SerialParityComboBox";
			this.SerialParityComboBox.Size = new System.Drawing.Size(121, 28);
			this.SerialParityComboBox.TabIndex = 34;
			this.SerialParityComboBox.SelectedIndexChanged += new System.EventHandler(this.configurationChanged);
			this.SerialBaudRateComboBox.FormattingEnabled = true;
			this.SerialBaudRateComboBox.Location = new System.Drawing.Point(84, 45);
			this.SerialBaudRateComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.SerialBaudRateComboBox.Name = "SerialBaudRateComboBox";
			this.SerialBaudRateComboBox.Size = new System.Drawing.Size(121, 28);
			this.SerialBaudRateComboBox.TabIndex = 30;
			this.SerialBaudRateComboBox.SelectedIndexChanged += new System.EventHandler(this.configurationChanged);
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(482, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(45, 20);
			this.label6.TabIndex = 33;
			this.label6.Text = "Parity";
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(250, 48);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(69, 20);
			this.label5.TabIndex = 31;
			this.label5.Text = "Data bits";
			this.SerialDataBitsComboBox.FormattingEnabled = true;
			this.SerialDataBitsComboBox.Location = new System.Drawing.Point(341, 45);
			this.SerialDataBitsComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.SerialDataBitsComboBox.Name = "SerialDataBitsComboBox";
			this.SerialDataBitsComboBox.Size = new System.Drawing.Size(121, 28);
			this.SerialDataBitsComboBox.TabIndex = 32;
			this.SerialDataBitsComboBox.SelectedIndexChanged += new System.EventHandler(this.configurationChanged);
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox_FramInterval);
			this.Controls.Add(this.button_IntfReload_RTU);
			this.Controls.Add(this.SerialFlowControlComboBox);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.ComPortIFaceComboBox);
			this.Controls.Add(this.SerialStopBitsComboBox);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.SerialParityComboBox);
			this.Controls.Add(this.SerialBaudRateComboBox);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.SerialDataBitsComboBox);
			this.Name = "UserControl_InterfaceCom";
			this.Size = new System.Drawing.Size(705, 208);
			this.Load += new System.EventHandler(this.UserControl_InterfaceCom_Load);
			this.groupBox_FramInterval.ResumeLayout(false);
			this.groupBox_FramInterval.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.RtuInterFrameDelayNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RtuInterCharacterTimeoutNumericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		#endregion
		
		/// <summary>
		/// Designer-managed fields; rename them through the designer so the event wiring in
		/// InitializeComponent stays in step.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox_FramInterval;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.NumericUpDown RtuInterFrameDelayNumericUpDown;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown RtuInterCharacterTimeoutNumericUpDown;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Button button_IntfReload_RTU;
		private System.Windows.Forms.ComboBox SerialFlowControlComboBox;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox ComPortIFaceComboBox;
		private System.Windows.Forms.ComboBox SerialStopBitsComboBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox SerialParityComboBox;
		private System.Windows.Forms.ComboBox SerialBaudRateComboBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox SerialDataBitsComboBox;
	}
}
