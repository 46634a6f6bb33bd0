using dalvaria;
using System.ComponentModel;
namespace ralrifen
{
    partial class FormMbCmdResponseInfo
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
            this.toolStrip_Main = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_ResetCounter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBox_MbSwap = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButton_AutoUpdate = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBox_UnitType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.groupBox_Stats = new System.Windows.Forms.GroupBox();
            this.label_ConCounter = new System.Windows.Forms.Label();
            this.tabControl_Main = new System.Windows.Forms.TabControl();
            this.tabPage_RegView = new System.Windows.Forms.TabPage();
            this.splitContainer_Main = new System.Windows.Forms.SplitContainer();
            this.userControl_MbRegister_Response = new ralrifen.UserControl_MbRegister();
            this.userControl_MbRegister_Request = new ralrifen.UserControl_MbRegister();
            this.textBox_RespBasic = new System.Windows.Forms.TextBox();
            this.tabPage_Info = new System.Windows.Forms.TabPage();
            this.textBox_RespFull = new System.Windows.Forms.TextBox();
            this.toolStrip_Main.SuspendLayout();
            this.groupBox_Stats.SuspendLayout();
            this.tabControl_Main.SuspendLayout();
            this.tabPage_RegView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).BeginInit();
            this.splitContainer_Main.Panel1.SuspendLayout();
            this.splitContainer_Main.Panel2.SuspendLayout();
            this.splitContainer_Main.SuspendLayout();
            this.tabPage_Info.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip_Main
            // 
            this.toolStrip_Main.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_ResetCounter,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.toolStripComboBox_MbSwap,
            this.toolStripButton_AutoUpdate,
            this.toolStripComboBox_UnitType,
            this.toolStripLabel2});
            this.toolStrip_Main.Location = new System.Drawing.Point(0, 0);
            this.toolStrip_Main.Name = "toolStrip_Main";
            this.toolStrip_Main.Size = new System.Drawing.Size(569, 28);
            this.toolStrip_Main.TabIndex = 5;
            this.toolStrip_Main.Text = "toolStrip1";
            // 
            // toolStripButton_ResetCounter
            // 
            this.toolStripButton_ResetCounter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_ResetCounter.Image = global::ralrifen.Properties.Resources.arrow_rotate_anticlockwise;
            this.toolStripButton_ResetCounter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_ResetCounter.Name = "toolStripButton_ResetCounter";
            this.toolStripButton_ResetCounter.Size = new System.Drawing.Size(29, 25);
            this.toolStripButton_ResetCounter.Text = "Reset ";
            this.toolStripButton_ResetCounter.ToolTipText = "Reset Counter";
            this.toolStripButton_ResetCounter.Click += new System.EventHandler(this.toolStripButton_ResetCounter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(45, 25);
            this.toolStripLabel1.Text = "Swap";
            // 
            // toolStripComboBox_MbSwap
            // 
            this.toolStripComboBox_MbSwap.Name = "toolStripComboBox_MbSwap";
            this.toolStripComboBox_MbSwap.Size = new System.Drawing.Size(110, 28);
            this.toolStripComboBox_MbSwap.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox_MbSwap_SelectedIndexChanged);
            // 
            // toolStripButton_AutoUpdate
            // 
            this.toolStripButton_AutoUpdate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_AutoUpdate.CheckOnClick = true;
            this.toolStripButton_AutoUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_AutoUpdate.Image = global::ralrifen.Properties.Resources.control_pause;

            this.toolStripButton_AutoUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_AutoUpdate.Name = "toolStripButton_AutoUpdate";
            this.toolStripButton_AutoUpdate.Size = new System.Drawing.Size(29, 25);
            this.toolStripButton_AutoUpdate.Text = "Toggle AutoUpdate";
            this.toolStripButton_AutoUpdate.Click += new System.EventHandler(this.toolStripButton_AutoUpdate_Click);
            // 
            // toolStripComboBox_UnitType
            // 
            this.toolStripComboBox_UnitType.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripComboBox_UnitType.Name = "toolStripComboBox_UnitType";
            this.toolStripComboBox_UnitType.Size = new System.Drawing.Size(100, 28);
            this.toolStripComboBox_UnitType.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox_UnitType_SelectedIndexChanged);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(71, 25);
            this.toolStripLabel2.Text = "Unit Type";
            // 
            // groupBox_Stats
            // 
            this.groupBox_Stats.Controls.Add(this.label_ConCounter);
            this.groupBox_Stats.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_Stats.Location = new System.Drawing.Point(0, 28);
            this.groupBox_Stats.Name = "groupBox_Stats";
            this.groupBox_Stats.Size = new System.Drawing.Size(569, 56);
            this.groupBox_Stats.TabIndex = 6;
            this.groupBox_Stats.TabStop = false;
            this.groupBox_Stats.Text = "...";
            // 
            // label_ConCounter
            // 
            this.label_ConCounter.AutoSize = true;
            this.label_ConCounter.ForeColor = System.Drawing.SystemColors.InfoText;
            this.label_ConCounter.Location = new System.Drawing.Point(7, 23);
            this.label_ConCounter.Name = "label_ConCounter";
            this.label_ConCounter.Size = new System.Drawing.Size(28, 20);
            this.label_ConCounter.TabIndex = 1;
            this.label_ConCounter.Text = "[...]";
            // 
            // tabControl_Main
            // 
            this.tabControl_Main.Controls.Add(this.tabPage_RegView);
            this.tabControl_Main.Controls.Add(this.tabPage_Info);
            this.tabControl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_Main.Location = new System.Drawing.Point(0, 84);
            this.tabControl_Main.Name = "tabControl_Main";
            this.tabControl_Main.SelectedIndex = 0;
            this.tabControl_Main.Size = new System.Drawing.Size(569, 323);
            this.tabControl_Main.TabIndex = 7;
            // 
            // tabPage_RegView
            // 
            this.tabPage_RegView.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_RegView.Controls.Add(this.splitContainer_Main);
            this.tabPage_RegView.Controls.Add(this.textBox_RespBasic);
            this.tabPage_RegView.Location = new System.Drawing.Point(4, 29);
            this.tabPage_RegView.Name = "tabPage_RegView";
            this.tabPage_RegView.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_RegView.Size = new System.Drawing.Size(561, 290);
            this.tabPage_RegView.TabIndex = 2;
            this.tabPage_RegView.Text = "Register View";
            // 
            // splitContainer_Main
            // 
            this.splitContainer_Main.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer_Main.Location = new System.Drawing.Point(3, 99);
            this.splitContainer_Main.Name = "splitContainer_Main";
            this.splitContainer_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer_Main.Panel1
            // 
            this.splitContainer_Main.Panel1.Controls.Add(this.userControl_MbRegister_Response);
            // 
            // splitContainer_Main.Panel2
            // 
            this.splitContainer_Main.Panel2.Controls.Add(this.userControl_MbRegister_Request);
            this.splitContainer_Main.Size = new System.Drawing.Size(555, 188);
            this.splitContainer_Main.SplitterDistance = 93;
            this.splitContainer_Main.TabIndex = 3;
            // 
            // userControl_MbRegister_Response
            // 
            this.userControl_MbRegister_Response.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.userControl_MbRegister_Response.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_MbRegister_Response.FnCode = dalvaria.ModbusFunctionCode.FN_READ_HOLDING_REGISTER;
            this.userControl_MbRegister_Response.Location = new System.Drawing.Point(0, 0);
            this.userControl_MbRegister_Response.Name = "userControl_MbRegister_Response";
            this.userControl_MbRegister_Response.RegisterType = dalvaria.ModbusRegisterType.INPUT;
            this.userControl_MbRegister_Response.Size = new System.Drawing.Size(555, 93);
            this.userControl_MbRegister_Response.TabIndex = 2;
            // 
            // userControl_MbRegister_Request
            // 
            this.userControl_MbRegister_Request.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.userControl_MbRegister_Request.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_MbRegister_Request.FnCode = dalvaria.ModbusFunctionCode.FN_READ_HOLDING_REGISTER;
            this.userControl_MbRegister_Request.Location = new System.Drawing.Point(0, 0);
            this.userControl_MbRegister_Request.Name = "userControl_MbRegister_Request";
            this.userControl_MbRegister_Request.RegisterType = dalvaria.ModbusRegisterType.INPUT;
            this.userControl_MbRegister_Request.Size = new System.Drawing.Size(555, 91);
            this.userControl_MbRegister_Request.TabIndex = 3;
            // 
            // textBox_RespBasic
            // 
            this.textBox_RespBasic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_RespBasic.BackColor = System.Drawing.SystemColors.Window;
            this.textBox_RespBasic.Location = new System.Drawing.Point(3, 3);
            this.textBox_RespBasic.Multiline = true;
            this.textBox_RespBasic.Name = "textBox_RespBasic";
            this.textBox_RespBasic.ReadOnly = true;
            this.textBox_RespBasic.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_RespBasic.Size = new System.Drawing.Size(555, 90);
            this.textBox_RespBasic.TabIndex = 1;
            // 
            // tabPage_Info
            // 
            this.tabPage_Info.AutoScroll = true;
            this.tabPage_Info.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_Info.Controls.Add(this.textBox_RespFull);
            this.tabPage_Info.Location = new System.Drawing.Point(4, 29);
            this.tabPage_Info.Name = "tabPage_Info";
            this.tabPage_Info.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Info.Size = new System.Drawing.Size(561, 290);
            this.tabPage_Info.TabIndex = 0;
            this.tabPage_Info.Text = "Response Decoded";
            // 
            // textBox_RespFull
            // 
            this.textBox_RespFull.BackColor = System.Drawing.SystemColors.Window;
            this.textBox_RespFull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_RespFull.Location = new System.Drawing.Point(3, 3);
            this.textBox_RespFull.Multiline = true;
            this.textBox_RespFull.Name = "textBox_RespFull";
            this.textBox_RespFull.ReadOnly = true;
            this.textBox_RespFull.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_RespFull.Size = new System.Drawing.Size(555, 284);
            this.textBox_RespFull.TabIndex = 0;
            // 
            // FormMbCmdResponseInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(569, 407);
            this.Controls.Add(this.tabControl_Main);
            this.Controls.Add(this.groupBox_Stats);
            this.Controls.Add(this.toolStrip_Main);
            this.Name = "FormMbCmdResponseInfo";
            this.Text = "FormMbCmdResponseInfo";
            this.Load += new System.EventHandler(this.FormMbCmdResponseInfo_Load);
            this.toolStrip_Main.ResumeLayout(false);
            this.toolStrip_Main.PerformLayout();
            this.groupBox_Stats.ResumeLayout(false);
            this.groupBox_Stats.PerformLayout();
            this.tabControl_Main.ResumeLayout(false);
            this.tabPage_RegView.ResumeLayout(false);
            this.tabPage_RegView.PerformLayout();
            this.splitContainer_Main.Panel1.ResumeLayout(false);
            this.splitContainer_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).EndInit();
            this.splitContainer_Main.ResumeLayout(false);
            this.tabPage_Info.ResumeLayout(false);
            this.tabPage_Info.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

	    }
	    #endregion Windows Forma

        private System.Windows.Forms.ToolStrip toolStrip_Main;
        private System.Windows.Forms.ToolStripButton toolStripButton_ResetCounter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox_MbSwap;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox_UnitType;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.GroupBox groupBox_Stats;
        private System.Windows.Forms.Label label_ConCounter;
        private System.Windows.Forms.TabControl tabControl_Main;
        private System.Windows.Forms.TabPage tabPage_Info;
        private System.Windows.Forms.TextBox textBox_RespFull;
        private System.Windows.Forms.TabPage tabPage_RegView;
        private System.Windows.Forms.SplitContainer splitContainer_Main;
        private UserControl_MbRegister userControl_MbRegister_Response;
        private UserControl_MbRegister userControl_MbRegister_Request;
        private System.Windows.Forms.TextBox textBox_RespBasic;
        private System.Windows.Forms.ToolStripButton toolStripButton_AutoUpdate;
    }
}
