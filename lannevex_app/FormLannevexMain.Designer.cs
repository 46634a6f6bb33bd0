namespace lannevex_app
{
    partial class FormLannevexMain
    {
        private System.ComponentModel.IContainer? components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLannevexMain));
            this.menuStripMainForm = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clientToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainerMainForm = new System.Windows.Forms.SplitContainer();
            this.tabControlSystemLog = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.richTextBoxConsoleOut = new System.Windows.Forms.RichTextBox();
            this.toolStripSysLog = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_SysLogClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_SysLogDebug = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_TxRxLog = new System.Windows.Forms.ToolStripButton();
            this.statusStrip_MainForm = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel_SystemStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer_SystemStatusUpdate = new System.Windows.Forms.Timer(this.components);
            this.toolStripButton_AutoScrolling = new System.Windows.Forms.ToolStripButton();
            this.menuStripMainForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMainForm)).BeginInit();
            this.splitContainerMainForm.Panel2.SuspendLayout();
            this.splitContainerMainForm.SuspendLayout();
            this.tabControlSystemLog.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.toolStripSysLog.SuspendLayout();
            this.statusStrip_MainForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMainForm
            // 
            this.menuStripMainForm.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStripMainForm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStripMainForm.Location = new System.Drawing.Point(0, 0);
            this.menuStripMainForm.Name = "menuStripMainForm";
            this.menuStripMainForm.Size = new System.Drawing.Size(1282, 28);
            this.menuStripMainForm.TabIndex = 0;
            this.menuStripMainForm.Text = "menuStripMainForm";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(46, 24);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clientToolStripMenuItem,
            this.serverToolStripMenuItem});
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(128, 26);
            this.newToolStripMenuItem.Text = "New";
            // 
            // clientToolStripMenuItem
            // 
            this.clientToolStripMenuItem.Name = "clientToolStripMenuItem";
            this.clientToolStripMenuItem.Size = new System.Drawing.Size(133, 26);
            this.clientToolStripMenuItem.Text = "Client";
            this.clientToolStripMenuItem.Click += new System.EventHandler(this.clientToolStripMenuItem_Click);
            // 
            // serverToolStripMenuItem
            // 
            this.serverToolStripMenuItem.Name = "serverToolStripMenuItem";
            this.serverToolStripMenuItem.Size = new System.Drawing.Size(133, 26);
            this.serverToolStripMenuItem.Text = "Server";
            this.serverToolStripMenuItem.Click += new System.EventHandler(this.serverToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(128, 26);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(128, 26);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(128, 26);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(125, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(128, 26);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(64, 24);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // splitContainerMainForm
            // 
            this.splitContainerMainForm.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainerMainForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMainForm.Location = new System.Drawing.Point(0, 28);
            this.splitContainerMainForm.Name = "splitContainerMainForm";
            this.splitContainerMainForm.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMainForm.Panel2
            // 
            this.splitContainerMainForm.Panel2.Controls.Add(this.tabControlSystemLog);
            this.splitContainerMainForm.Size = new System.Drawing.Size(1282, 599);
            this.splitContainerMainForm.SplitterDistance = 450;
            this.splitContainerMainForm.SplitterWidth = 6;
            this.splitContainerMainForm.TabIndex = 1;
            // 
            // tabControlSystemLog
            // 
            this.tabControlSystemLog.Controls.Add(this.tabPage1);
            this.tabControlSystemLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlSystemLog.Location = new System.Drawing.Point(0, 0);
            this.tabControlSystemLog.Name = "tabControlSystemLog";
            this.tabControlSystemLog.SelectedIndex = 0;
            this.tabControlSystemLog.Size = new System.Drawing.Size(1278, 139);
            this.tabControlSystemLog.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.richTextBoxConsoleOut);
            this.tabPage1.Controls.Add(this.toolStripSysLog);
            this.tabPage1.Location = new System.Drawing.Point(4, 29);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1270, 106);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "SysLog";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // richTextBoxConsoleOut
            // 
            this.richTextBoxConsoleOut.DetectUrls = false;
            this.richTextBoxConsoleOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxConsoleOut.Location = new System.Drawing.Point(3, 30);
            this.richTextBoxConsoleOut.Name = "richTextBoxConsoleOut";
            this.richTextBoxConsoleOut.ReadOnly = true;
            this.richTextBoxConsoleOut.Size = new System.Drawing.Size(1264, 73);
            this.richTextBoxConsoleOut.TabIndex = 1;
            this.richTextBoxConsoleOut.Text = "";
            // 
            // toolStripSysLog
            // 
            this.toolStripSysLog.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripSysLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_SysLogClear,
            this.toolStripButton_SysLogDebug,
            this.toolStripButton_TxRxLog,
            this.toolStripButton_AutoScrolling});
            this.toolStripSysLog.Location = new System.Drawing.Point(3, 3);
            this.toolStripSysLog.Name = "toolStripSysLog";
            this.toolStripSysLog.Size = new System.Drawing.Size(1264, 27);
            this.toolStripSysLog.TabIndex = 0;
            this.toolStripSysLog.Text = "toolStrip1";
            // 
            // toolStripButton_SysLogClear
            // 
            this.toolStripButton_SysLogClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_SysLogClear.Image = global::lannevex_app.Properties.Resources.bin_closed;
            this.toolStripButton_SysLogClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_SysLogClear.Name = "toolStripButton_SysLogClear";
            this.toolStripButton_SysLogClear.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_SysLogClear.Text = "Clear Logs";
            this.toolStripButton_SysLogClear.Click += new System.EventHandler(this.toolStripButton_SysLogClear_Click);
            // 
            // toolStripButton_SysLogDebug
            // 
            this.toolStripButton_SysLogDebug.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_SysLogDebug.CheckOnClick = true;
            this.toolStripButton_SysLogDebug.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_SysLogDebug.Image = global::lannevex_app.Properties.Resources.bug;
            this.toolStripButton_SysLogDebug.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_SysLogDebug.Name = "toolStripButton_SysLogDebug";
            this.toolStripButton_SysLogDebug.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_SysLogDebug.Text = "Debug";
            this.toolStripButton_SysLogDebug.ToolTipText = "Toggle Debug Log";
            this.toolStripButton_SysLogDebug.Click += new System.EventHandler(this.toolStripButton_SysLogDebug_Click);
            // 
            // toolStripButton_TxRxLog
            // 
            this.toolStripButton_TxRxLog.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_TxRxLog.CheckOnClick = true;
            this.toolStripButton_TxRxLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_TxRxLog.Image = global::lannevex_app.Properties.Resources.eye;
            this.toolStripButton_TxRxLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_TxRxLog.Name = "toolStripButton_TxRxLog";
            this.toolStripButton_TxRxLog.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_TxRxLog.Text = "TxRx Log";
            this.toolStripButton_TxRxLog.ToolTipText = "Toggle TxRx Info Log";
            this.toolStripButton_TxRxLog.Click += new System.EventHandler(this.toolStripButton_TxRxLog_Click);
            // 
            // statusStrip_MainForm
            // 
            this.statusStrip_MainForm.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip_MainForm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel_SystemStatus});
            this.statusStrip_MainForm.Location = new System.Drawing.Point(0, 627);
            this.statusStrip_MainForm.Name = "statusStrip_MainForm";
            this.statusStrip_MainForm.Size = new System.Drawing.Size(1282, 26);
            this.statusStrip_MainForm.TabIndex = 2;
            this.statusStrip_MainForm.Text = "statusStrip1";
            // 
            // toolStripStatusLabel_SystemStatus
            // 
            this.toolStripStatusLabel_SystemStatus.Name = "toolStripStatusLabel_SystemStatus";
            this.toolStripStatusLabel_SystemStatus.Size = new System.Drawing.Size(227, 20);
            this.toolStripStatusLabel_SystemStatus.Text = "System Status [CPU %, Mem % ...]";
            // 
            // timer_SystemStatusUpdate
            // 
            this.timer_SystemStatusUpdate.Enabled = true;
            this.timer_SystemStatusUpdate.Interval = 1000;
            this.timer_SystemStatusUpdate.Tick += new System.EventHandler(this.timer_SystemStatusUpdate_Tick);
            // 
            // toolStripButton_AutoScrolling
            // 
            this.toolStripButton_AutoScrolling.CheckOnClick = true;
            this.toolStripButton_AutoScrolling.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_AutoScrolling.Image = global::lannevex_app.Properties.Resources.control_pause;
            this.toolStripButton_AutoScrolling.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_AutoScrolling.Name = "toolStripButton_AutoScrolling";
            this.toolStripButton_AutoScrolling.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_AutoScrolling.Text = "Toggle AutoScroll";
            this.toolStripButton_AutoScrolling.Click += new System.EventHandler(this.toolStripButton_AutoScrolling_Click);
            // 
            // FormLannevexMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1282, 653);
            this.Controls.Add(this.splitContainerMainForm);
            this.Controls.Add(this.statusStrip_MainForm);
            this.Controls.Add(this.menuStripMainForm);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStripMainForm;
            this.Name = "FormLannevexMain";
            this.Text = "lanneVex";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLannevexMain_FormClosing);
            this.Load += new System.EventHandler(this.FormLannevexMain_Load);
            this.menuStripMainForm.ResumeLayout(false);
            this.menuStripMainForm.PerformLayout();
            this.splitContainerMainForm.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMainForm)).EndInit();
            this.splitContainerMainForm.ResumeLayout(false);
            this.tabControlSystemLog.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.toolStripSysLog.ResumeLayout(false);
            this.toolStripSysLog.PerformLayout();
            this.statusStrip_MainForm.ResumeLayout(false);
            this.statusStrip_MainForm.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStripMainForm;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainerMainForm;
        private System.Windows.Forms.TabControl tabControlSystemLog;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.RichTextBox richTextBoxConsoleOut;
        private System.Windows.Forms.ToolStrip toolStripSysLog;
        private System.Windows.Forms.ToolStripButton toolStripButton_SysLogDebug;
        private System.Windows.Forms.ToolStripButton toolStripButton_SysLogClear;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip_MainForm;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_SystemStatus;
        private System.Windows.Forms.Timer timer_SystemStatusUpdate;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clientToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem serverToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton_TxRxLog;
        private System.Windows.Forms.ToolStripButton toolStripButton_AutoScrolling;
    }
}
