using System.Drawing;
using System.Windows.Forms;
using WinFormCCCextLib;

namespace ralrifen {
    partial class FormMbUserValueConfig {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            button_Cancel = new Button();
            button_Ok = new Button();
            label_TypeMaxValue = new Label();
            label_TypeMinValue = new Label();
            label_CurrentRegValue = new Label();
            button_Color = new Button();
            label_Endianess = new Label();
            comboBox_RegisterType = new ComboBox();
            label7 = new Label();
            label_RegisterValues = new Label();
            label_EndAddress = new Label();
            label_ByteCount = new Label();
            label6 = new Label();
            label5 = new Label();
            label4 = new Label();
            numericUpDown_RegAddress = new NumericUpDown();
            label3 = new Label();
            comboBox_UnitType = new ComboBox();
            label2 = new Label();
            textBox_Name = new TextBox();
            label1 = new Label();
            numberBox_MinValue = new FENSALIX_DoubleNumberBox();
            numberBox_MaxValue = new FENSALIX_DoubleNumberBox();
            numberBox_UserValue = new FENSALIX_DoubleNumberBox();
            ((System.ComponentModel.ISupportInitialize)numericUpDown_RegAddress).BeginInit();
            SuspendLayout();
            // 
            // button_Cancel
            // 
            button_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button_Cancel.DialogResult = DialogResult.Cancel;
            button_Cancel.Location = new Point(424, 317);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new Size(94, 29);
            button_Cancel.TabIndex = 0;
            button_Cancel.Text = "Cancel";
            button_Cancel.UseVisualStyleBackColor = true;
            // 
            // button_Ok
            // 
            button_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button_Ok.DialogResult = DialogResult.OK;
            button_Ok.Location = new Point(324, 317);
            button_Ok.Name = "button_Ok";
            button_Ok.Size = new Size(94, 29);
            button_Ok.TabIndex = 1;
            button_Ok.Text = "Ok";
            button_Ok.UseVisualStyleBackColor = true;
            button_Ok.Click += button_Ok_Click;
            // 
            // label_TypeMaxValue
            // 
            label_TypeMaxValue.AutoSize = true;
            label_TypeMaxValue.Location = new Point(369, 189);
            label_TypeMaxValue.Name = "label_TypeMaxValue";
            label_TypeMaxValue.Size = new Size(60, 20);
            label_TypeMaxValue.TabIndex = 46;
            label_TypeMaxValue.Text = "max val";
            // 
            // label_TypeMinValue
            // 
            label_TypeMinValue.AutoSize = true;
            label_TypeMinValue.Location = new Point(128, 189);
            label_TypeMinValue.Name = "label_TypeMinValue";
            label_TypeMinValue.Size = new Size(57, 20);
            label_TypeMinValue.TabIndex = 45;
            label_TypeMinValue.Text = "min val";
            // 
            // label_CurrentRegValue
            // 
            label_CurrentRegValue.AutoSize = true;
            label_CurrentRegValue.Location = new Point(283, 224);
            label_CurrentRegValue.Name = "label_CurrentRegValue";
            label_CurrentRegValue.Size = new Size(33, 20);
            label_CurrentRegValue.TabIndex = 44;
            label_CurrentRegValue.Text = "null";
            // 
            // button_Color
            // 
            button_Color.Image = Properties.Resources.color_wheel;
            button_Color.Location = new Point(488, 5);
            button_Color.Name = "button_Color";
            button_Color.Size = new Size(32, 29);
            button_Color.TabIndex = 43;
            button_Color.TextImageRelation = TextImageRelation.ImageBeforeText;
            button_Color.UseVisualStyleBackColor = true;
            button_Color.Click += button_Color_Click;
            // 
            // label_Endianess
            // 
            label_Endianess.AutoSize = true;
            label_Endianess.Location = new Point(128, 271);
            label_Endianess.Name = "label_Endianess";
            label_Endianess.Size = new Size(74, 20);
            label_Endianess.TabIndex = 42;
            label_Endianess.Text = "endianess";
            // 
            // comboBox_RegisterType
            // 
            comboBox_RegisterType.FormattingEnabled = true;
            comboBox_RegisterType.Location = new Point(128, 42);
            comboBox_RegisterType.Name = "comboBox_RegisterType";
            comboBox_RegisterType.Size = new Size(390, 28);
            comboBox_RegisterType.TabIndex = 41;
            comboBox_RegisterType.SelectedIndexChanged += comboBox_RegisterType_SelectedIndexChanged;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(11, 45);
            label7.Name = "label7";
            label7.Size = new Size(98, 20);
            label7.TabIndex = 40;
            label7.Text = "Register Type";
            // 
            // label_RegisterValues
            // 
            label_RegisterValues.AutoSize = true;
            label_RegisterValues.Location = new Point(128, 251);
            label_RegisterValues.Name = "label_RegisterValues";
            label_RegisterValues.Size = new Size(174, 20);
            label_RegisterValues.TabIndex = 39;
            label_RegisterValues.Text = "0x 0000-0000-0000-0000";
            // 
            // label_EndAddress
            // 
            label_EndAddress.AutoSize = true;
            label_EndAddress.Location = new Point(286, 123);
            label_EndAddress.Name = "label_EndAddress";
            label_EndAddress.Size = new Size(183, 20);
            label_EndAddress.TabIndex = 38;
            label_EndAddress.Text = "End Address 0 (0 Register)";
            // 
            // label_ByteCount
            // 
            label_ByteCount.AutoSize = true;
            label_ByteCount.Location = new Point(286, 85);
            label_ByteCount.Name = "label_ByteCount";
            label_ByteCount.Size = new Size(50, 20);
            label_ByteCount.TabIndex = 37;
            label_ByteCount.Text = "0 Byte";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(13, 224);
            label6.Name = "label6";
            label6.Size = new Size(78, 20);
            label6.TabIndex = 35;
            label6.Text = "User Value";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(286, 165);
            label5.Name = "label5";
            label5.Size = new Size(77, 20);
            label5.TabIndex = 34;
            label5.Text = "Max Value";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(12, 162);
            label4.Name = "label4";
            label4.Size = new Size(74, 20);
            label4.TabIndex = 31;
            label4.Text = "Min Value";
            // 
            // numericUpDown_RegAddress
            // 
            numericUpDown_RegAddress.Location = new Point(128, 122);
            numericUpDown_RegAddress.Name = "numericUpDown_RegAddress";
            numericUpDown_RegAddress.Size = new Size(150, 27);
            numericUpDown_RegAddress.TabIndex = 30;
            numericUpDown_RegAddress.ValueChanged += numericUpDown_RegAddress_ValueChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 124);
            label3.Name = "label3";
            label3.Size = new Size(97, 20);
            label3.TabIndex = 29;
            label3.Text = "Start Address";
            // 
            // comboBox_UnitType
            // 
            comboBox_UnitType.FormattingEnabled = true;
            comboBox_UnitType.Location = new Point(128, 83);
            comboBox_UnitType.Name = "comboBox_UnitType";
            comboBox_UnitType.Size = new Size(151, 28);
            comboBox_UnitType.TabIndex = 28;
            comboBox_UnitType.SelectedIndexChanged += comboBox_UnitType_SelectedIndexChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(13, 86);
            label2.Name = "label2";
            label2.Size = new Size(71, 20);
            label2.TabIndex = 27;
            label2.Text = "Unit Type";
            // 
            // textBox_Name
            // 
            textBox_Name.Location = new Point(128, 6);
            textBox_Name.MaxLength = 30;
            textBox_Name.Name = "textBox_Name";
            textBox_Name.Size = new Size(354, 27);
            textBox_Name.TabIndex = 26;
            textBox_Name.Text = "RegX";
            textBox_Name.WordWrap = false;
            textBox_Name.TextChanged += textBox_Name_TextChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(49, 20);
            label1.TabIndex = 25;
            label1.Text = "Name";
            // 
            // numberBox_MinValue
            // 
            numberBox_MinValue.DecimalPlaces = 3;
            numberBox_MinValue.Hexadecimal = false;
            numberBox_MinValue.Location = new Point(128, 162);
            numberBox_MinValue.Maximum = 100D;
            numberBox_MinValue.Minimum = 0D;
            numberBox_MinValue.Name = "numberBox_MinValue";
            numberBox_MinValue.Size = new Size(149, 27);
            numberBox_MinValue.TabIndex = 47;
            numberBox_MinValue.Text = "0";
            numberBox_MinValue.Value = 0D;
            numberBox_MinValue.ValueChanged += numberBox_MinValue_ValueChanged;
            // 
            // numberBox_MaxValue
            // 
            numberBox_MaxValue.DecimalPlaces = 3;
            numberBox_MaxValue.Hexadecimal = false;
            numberBox_MaxValue.Location = new Point(369, 162);
            numberBox_MaxValue.Maximum = 100D;
            numberBox_MaxValue.Minimum = 0D;
            numberBox_MaxValue.Name = "numberBox_MaxValue";
            numberBox_MaxValue.Size = new Size(149, 27);
            numberBox_MaxValue.TabIndex = 48;
            numberBox_MaxValue.Text = "0";
            numberBox_MaxValue.Value = 0D;
            numberBox_MaxValue.ValueChanged += numberBox_MaxValue_ValueChanged;
            // 
            // numberBox_UserValue
            // 
            numberBox_UserValue.DecimalPlaces = 3;
            numberBox_UserValue.Hexadecimal = false;
            numberBox_UserValue.Location = new Point(128, 221);
            numberBox_UserValue.Maximum = 100D;
            numberBox_UserValue.Minimum = 0D;
            numberBox_UserValue.Name = "numberBox_UserValue";
            numberBox_UserValue.Size = new Size(149, 27);
            numberBox_UserValue.TabIndex = 49;
            numberBox_UserValue.Text = "0";
            numberBox_UserValue.Value = 0D;
            numberBox_UserValue.ValueChanged += numberBox_UserValue_ValueChanged;
            // 
            // FormMbUserValueConfig
            // 
            AcceptButton = button_Ok;
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button_Cancel;
            ClientSize = new Size(536, 358);
            Controls.Add(numberBox_UserValue);
            Controls.Add(numberBox_MaxValue);
            Controls.Add(numberBox_MinValue);
            Controls.Add(label_TypeMaxValue);
            Controls.Add(label_TypeMinValue);
            Controls.Add(label_CurrentRegValue);
            Controls.Add(button_Color);
            Controls.Add(label_Endianess);
            Controls.Add(comboBox_RegisterType);
            Controls.Add(label7);
            Controls.Add(label_RegisterValues);
            Controls.Add(label_EndAddress);
            Controls.Add(label_ByteCount);
            Controls.Add(label6);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(numericUpDown_RegAddress);
            Controls.Add(label3);
            Controls.Add(comboBox_UnitType);
            Controls.Add(label2);
            Controls.Add(textBox_Name);
            Controls.Add(label1);
            Controls.Add(button_Ok);
            Controls.Add(button_Cancel);
            Name = "FormMbUserValueConfig";
            Text = "FormMbUserValueConfig";
            Load += FormMbUserValueConfig_Load;
            Validating += FormMbUserValueConfig_Validating;
            ((System.ComponentModel.ISupportInitialize)numericUpDown_RegAddress).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Button button_Cancel;
        private Button button_Ok;
        private Label label_TypeMaxValue;
        private Label label_TypeMinValue;
        private Label label_CurrentRegValue;
        private Button button_Color;
        private Label label_Endianess;
        private ComboBox comboBox_RegisterType;
        private Label label7;
        private Label label_RegisterValues;
        private Label label_EndAddress;
        private Label label_ByteCount;
        private Label label6;
        private Label label5;
        private Label label4;
        private NumericUpDown numericUpDown_RegAddress;
        private Label label3;
        private ComboBox comboBox_UnitType;
        private Label label2;
        private TextBox textBox_Name;
        private Label label1;
        private FENSALIX_DoubleNumberBox numberBox_MinValue;
        private FENSALIX_DoubleNumberBox numberBox_MaxValue;
        private FENSALIX_DoubleNumberBox numberBox_UserValue;
    }
}
