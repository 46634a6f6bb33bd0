using System.ComponentModel;

namespace lannevex_core_ui_lib
{
    public partial class FormLannevexBaseMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStripMainForm;
        private ToolStripMenuItem fileToolStripMenuItem;
        private SplitContainer splitContainerMainForm;
        private TabControl tabControlSystemLog;
        private TabPage tabPage1;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private RichTextBox richTextBoxConsoleOut;
        private ToolStrip toolStripSysLog;
        private ToolStripButton toolStripButton_SysLogDebug;
        private ToolStripButton toolStripButton_SysLogClear;
        private ToolStripMenuItem saveToolStripMenuItem;
        private StatusStrip statusStrip_MainForm;
        private ToolStripStatusLabel toolStripStatusLabel_SystemStatus;
        private System.Windows.Forms.Timer timer_SystemStatusUpdate;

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
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormLannevexBaseMain));
            menuStripMainForm = new MenuStrip();
            fileToolStripMenuItem = new ToolStripMenuItem();
            newToolStripMenuItem = new ToolStripMenuItem();
            openToolStripMenuItem = new ToolStripMenuItem();
            saveToolStripMenuItem = new ToolStripMenuItem();
            closeToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            exitToolStripMenuItem = new ToolStripMenuItem();
            splitContainerMainForm = new SplitContainer();
            tabControlSystemLog = new TabControl();
            tabPage1 = new TabPage();
            richTextBoxConsoleOut = new RichTextBox();
            toolStripSysLog = new ToolStrip();
            toolStripButton_SysLogClear = new ToolStripButton();
            toolStripButton_SysLogDebug = new ToolStripButton();
            statusStrip_MainForm = new StatusStrip();
            toolStripStatusLabel_SystemStatus = new ToolStripStatusLabel();
            timer_SystemStatusUpdate = new System.Windows.Forms.Timer(components);
            menuStripMainForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerMainForm).BeginInit();
            splitContainerMainForm.Panel2.SuspendLayout();
            splitContainerMainForm.SuspendLayout();
            tabControlSystemLog.SuspendLayout();
            tabPage1.SuspendLayout();
            toolStripSysLog.SuspendLayout();
            statusStrip_MainForm.SuspendLayout();
            SuspendLayout();
            // 
            // menuStripMainForm
            // 
            menuStripMainForm.ImageScalingSize = new Size(20, 20);
            menuStripMainForm.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem });
            menuStripMainForm.Location = new Point(0, 0);
            menuStripMainForm.Name = "menuStripMainForm";
            menuStripMainForm.Size = new Size(845, 28);
            menuStripMainForm.TabIndex = 0;
            menuStripMainForm.Text = "menuStripMainForm";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { newToolStripMenuItem, openToolStripMenuItem, saveToolStripMenuItem, closeToolStripMenuItem, toolStripSeparator1, exitToolStripMenuItem });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new Size(46, 24);
            fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            newToolStripMenuItem.Name = "newToolStripMenuItem";
            newToolStripMenuItem.Size = new Size(128, 26);
            newToolStripMenuItem.Text = "New";
            newToolStripMenuItem.Click += newToolStripMenuItem_Click;
            // 
            // openToolStripMenuItem
            // 
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.Size = new Size(128, 26);
            openToolStripMenuItem.Text = "Open";
            openToolStripMenuItem.Click += openToolStripMenuItem_Click;
            // 
            // saveToolStripMenuItem
            // 
            saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            saveToolStripMenuItem.Size = new Size(128, 26);
            saveToolStripMenuItem.Text = "Save";
            saveToolStripMenuItem.Click += saveToolStripMenuItem_Click;
            // 
            // closeToolStripMenuItem
            // 
            closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            closeToolStripMenuItem.Size = new Size(128, 26);
            closeToolStripMenuItem.Text = "Close";
            closeToolStripMenuItem.Click += closeToolStripMenuItem_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(125, 6);
            // 
            // exitToolStripMenuItem
            // 
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.Size = new Size(128, 26);
            exitToolStripMenuItem.Text = "Exit";
            exitToolStripMenuItem.Click += exitToolStripMenuItem_Click;
            // 
            // splitContainerMainForm
            // 
            splitContainerMainForm.BorderStyle = BorderStyle.Fixed3D;
            splitContainerMainForm.Dock = DockStyle.Fill;
            splitContainerMainForm.Location = new Point(0, 28);
            splitContainerMainForm.Name = "splitContainerMainForm";
            splitContainerMainForm.Orientation = Orientation.Horizontal;
            // 
            // splitContainerMainForm.Panel2
            // 
            splitContainerMainForm.Panel2.Controls.Add(tabControlSystemLog);
            splitContainerMainForm.Size = new Size(845, 308);
            splitContainerMainForm.SplitterDistance = 105;
            splitContainerMainForm.SplitterWidth = 6;
            splitContainerMainForm.TabIndex = 1;
            // 
            // tabControlSystemLog
            // 
            tabControlSystemLog.Controls.Add(tabPage1);
            tabControlSystemLog.Dock = DockStyle.Fill;
            tabControlSystemLog.Location = new Point(0, 0);
            tabControlSystemLog.Name = "tabControlSystemLog";
            tabControlSystemLog.SelectedIndex = 0;
            tabControlSystemLog.Size = new Size(841, 193);
            tabControlSystemLog.TabIndex = 0;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(richTextBoxConsoleOut);
            tabPage1.Controls.Add(toolStripSysLog);
            tabPage1.Location = new Point(4, 29);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(833, 160);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "SysLog";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // richTextBoxConsoleOut
            // 
            richTextBoxConsoleOut.DetectUrls = false;
            richTextBoxConsoleOut.Dock = DockStyle.Fill;
            richTextBoxConsoleOut.Location = new Point(3, 30);
            richTextBoxConsoleOut.Name = "richTextBoxConsoleOut";
            richTextBoxConsoleOut.ReadOnly = true;
            richTextBoxConsoleOut.Size = new Size(827, 127);
            richTextBoxConsoleOut.TabIndex = 1;
            richTextBoxConsoleOut.Text = "";
            // 
            // toolStripSysLog
            // 
            toolStripSysLog.ImageScalingSize = new Size(20, 20);
            toolStripSysLog.Items.AddRange(new ToolStripItem[] { toolStripButton_SysLogClear, toolStripButton_SysLogDebug });
            toolStripSysLog.Location = new Point(3, 3);
            toolStripSysLog.Name = "toolStripSysLog";
            toolStripSysLog.Size = new Size(827, 27);
            toolStripSysLog.TabIndex = 0;
            toolStripSysLog.Text = "toolStrip1";
            // 
            // toolStripButton_SysLogClear
            // 
            toolStripButton_SysLogClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton_SysLogClear.Image = Properties.Resources.bin_closed;
            toolStripButton_SysLogClear.ImageTransparentColor = Color.Magenta;
            toolStripButton_SysLogClear.Name = "toolStripButton_SysLogClear";
            toolStripButton_SysLogClear.Size = new Size(29, 24);
            toolStripButton_SysLogClear.Text = "Clear Logs";
            toolStripButton_SysLogClear.Click += toolStripButton_SysLogClear_Click;
            // 
            // toolStripButton_SysLogDebug
            // 
            toolStripButton_SysLogDebug.Alignment = ToolStripItemAlignment.Right;
            toolStripButton_SysLogDebug.CheckOnClick = true;
            toolStripButton_SysLogDebug.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton_SysLogDebug.Image = Properties.Resources.bug;
            toolStripButton_SysLogDebug.ImageTransparentColor = Color.Magenta;
            toolStripButton_SysLogDebug.Name = "toolStripButton_SysLogDebug";
            toolStripButton_SysLogDebug.Size = new Size(29, 24);
            toolStripButton_SysLogDebug.Text = "Debug";
            toolStripButton_SysLogDebug.Click += toolStripButton_SysLogDebug_Click;
            // 
            // statusStrip_MainForm
            // 
            statusStrip_MainForm.ImageScalingSize = new Size(20, 20);
            statusStrip_MainForm.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel_SystemStatus });
            statusStrip_MainForm.Location = new Point(0, 336);
            statusStrip_MainForm.Name = "statusStrip_MainForm";
            statusStrip_MainForm.Size = new Size(845, 26);
            statusStrip_MainForm.TabIndex = 2;
            statusStrip_MainForm.Text = "statusStrip1";
            // 
            // toolStripStatusLabel_SystemStatus
            // 
            toolStripStatusLabel_SystemStatus.Name = "toolStripStatusLabel_SystemStatus";
            toolStripStatusLabel_SystemStatus.Size = new Size(227, 20);
            toolStripStatusLabel_SystemStatus.Text = "System Status [CPU %, Mem % ...]";
            // 
            // timer_SystemStatusUpdate
            // 
            timer_SystemStatusUpdate.Enabled = true;
            timer_SystemStatusUpdate.Interval = 1000;
            timer_SystemStatusUpdate.Tick += timer_SystemStatusUpdate_Tick;
            // 
            // FormLannevexBaseMain
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(845, 362);
            Controls.Add(splitContainerMainForm);
            Controls.Add(statusStrip_MainForm);
            Controls.Add(menuStripMainForm);
            Icon = ((Icon)resources.GetObject("$this.Icon"));
            MainMenuStrip = menuStripMainForm;
            Name = "FormLannevexBaseMain";
            Text = "FormLannevexBaseMain";
            FormClosing += FormLannevexMain_FormClosing;
            Load += FormLannevexMain_Load;
            menuStripMainForm.ResumeLayout(false);
            menuStripMainForm.PerformLayout();
            splitContainerMainForm.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerMainForm).EndInit();
            splitContainerMainForm.ResumeLayout(false);
            tabControlSystemLog.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            toolStripSysLog.ResumeLayout(false);
            toolStripSysLog.PerformLayout();
            statusStrip_MainForm.ResumeLayout(false);
            statusStrip_MainForm.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
