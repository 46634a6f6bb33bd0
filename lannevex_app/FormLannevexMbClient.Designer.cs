namespace lannevex_app
{
    partial class FormLannevexMbClient
    {
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Commands");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Command Set");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLannevexMbClient));
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_HideTreePanel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_SaveConfig = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_LoadConfig = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ConfigInterface = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_AddCmd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_ClearStats = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Connect = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_RunCmd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_RunCyclic = new System.Windows.Forms.ToolStripButton();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel_ConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_CounterStats = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_LastIntfStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_LastIntfStatusStr = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer_Main = new System.Windows.Forms.SplitContainer();
            this.treeView_TreePanel = new System.Windows.Forms.TreeView();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.toolStrip_TreeView = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_TreeCollaps = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_TreeExpand = new System.Windows.Forms.ToolStripButton();
            this.timer_UpdateConnectionStatus = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip_TreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_DeleteCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).BeginInit();
            this.splitContainer_Main.Panel1.SuspendLayout();
            this.splitContainer_Main.SuspendLayout();
            this.toolStrip_TreeView.SuspendLayout();
            this.contextMenuStrip_TreeView.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripMain
            // 
            this.toolStripMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_HideTreePanel,
            this.toolStripSeparator1,
            this.toolStripButton_SaveConfig,
            this.toolStripButton_LoadConfig,
            this.toolStripButton_ConfigInterface,
            this.toolStripSeparator2,
            this.toolStripButton_AddCmd,
            this.toolStripSeparator3,
            this.toolStripButton_ClearStats,
            this.toolStripButton_Connect,
            this.toolStripButton_RunCmd,
            this.toolStripButton_RunCyclic});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(1178, 27);
            this.toolStripMain.TabIndex = 0;
            this.toolStripMain.Text = "toolStrip1";
            // 
            // toolStripButton_HideTreePanel
            // 
            this.toolStripButton_HideTreePanel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_HideTreePanel.Image = global::lannevex_app.Properties.Resources.application_side_contract;
            this.toolStripButton_HideTreePanel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_HideTreePanel.Name = "toolStripButton_HideTreePanel";
            this.toolStripButton_HideTreePanel.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_HideTreePanel.Text = "Toggle Tree Panel";
            this.toolStripButton_HideTreePanel.Click += new System.EventHandler(this.toolStripButton_HideTreePanel_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton_SaveConfig
            // 
            this.toolStripButton_SaveConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_SaveConfig.Image = global::lannevex_app.Properties.Resources.disk;
            this.toolStripButton_SaveConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_SaveConfig.Name = "toolStripButton_SaveConfig";
            this.toolStripButton_SaveConfig.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_SaveConfig.Text = "Save Configuration";
            this.toolStripButton_SaveConfig.Click += new System.EventHandler(this.toolStripButton_SaveConfig_Click);
            // 
            // toolStripButton_LoadConfig
            // 
            this.toolStripButton_LoadConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_LoadConfig.Image = global::lannevex_app.Properties.Resources.folder_wrench;
            this.toolStripButton_LoadConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_LoadConfig.Name = "toolStripButton_LoadConfig";
            this.toolStripButton_LoadConfig.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_LoadConfig.Text = "Load Configuration";
            this.toolStripButton_LoadConfig.Click += new System.EventHandler(this.toolStripButton_LoadConfig_Click);
            // 
            // toolStripButton_ConfigInterface
            // 
            this.toolStripButton_ConfigInterface.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_ConfigInterface.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_ConfigInterface.Image = global::lannevex_app.Properties.Resources.cog_edit;
            this.toolStripButton_ConfigInterface.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_ConfigInterface.Name = "toolStripButton_ConfigInterface";
            this.toolStripButton_ConfigInterface.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_ConfigInterface.Text = "Configure Interface";
            this.toolStripButton_ConfigInterface.Click += new System.EventHandler(this.toolStripButton_ConfigInterface_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton_AddCmd
            // 
            this.toolStripButton_AddCmd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_AddCmd.Image = global::lannevex_app.Properties.Resources.add;
            this.toolStripButton_AddCmd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_AddCmd.Name = "toolStripButton_AddCmd";
            this.toolStripButton_AddCmd.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_AddCmd.Text = "Add Command";
            this.toolStripButton_AddCmd.Click += new System.EventHandler(this.toolStripButton_AddCmd_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton_ClearStats
            // 
            this.toolStripButton_ClearStats.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_ClearStats.Image = global::lannevex_app.Properties.Resources.arrow_rotate_anticlockwise;
            this.toolStripButton_ClearStats.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_ClearStats.Name = "toolStripButton_ClearStats";
            this.toolStripButton_ClearStats.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_ClearStats.Text = "Clear Counter";
            this.toolStripButton_ClearStats.Click += new System.EventHandler(this.toolStripButton_ClearStats_Click);
            // 
            // toolStripButton_Connect
            // 
            this.toolStripButton_Connect.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_Connect.Image = global::lannevex_app.Properties.Resources.disconnect;
            this.toolStripButton_Connect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Connect.Name = "toolStripButton_Connect";
            this.toolStripButton_Connect.Size = new System.Drawing.Size(87, 24);
            this.toolStripButton_Connect.Text = "Connect";
            this.toolStripButton_Connect.Click += new System.EventHandler(this.toolStripButton_Connect_Click);
            // 
            // toolStripButton_RunCmd
            // 
            this.toolStripButton_RunCmd.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_RunCmd.Image = global::lannevex_app.Properties.Resources.control_play_blue;
            this.toolStripButton_RunCmd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_RunCmd.Name = "toolStripButton_RunCmd";
            this.toolStripButton_RunCmd.Size = new System.Drawing.Size(96, 24);
            this.toolStripButton_RunCmd.Text = "Run Once";
            this.toolStripButton_RunCmd.Click += new System.EventHandler(this.toolStripButton_RunCmd_Click);
            // 
            // toolStripButton_RunCyclic
            // 
            this.toolStripButton_RunCyclic.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_RunCyclic.CheckOnClick = true;
            this.toolStripButton_RunCyclic.Image = global::lannevex_app.Properties.Resources.control_play_blue;
            this.toolStripButton_RunCyclic.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_RunCyclic.Name = "toolStripButton_RunCyclic";
            this.toolStripButton_RunCyclic.Size = new System.Drawing.Size(100, 24);
            this.toolStripButton_RunCyclic.Text = "Run Cyclic";
            this.toolStripButton_RunCyclic.ToolTipText = "Start/Stop Cyclic Run";
            this.toolStripButton_RunCyclic.Click += new System.EventHandler(this.toolStripButton_RunCyclic_Click);
            // 
            // statusStripMain
            // 
            this.statusStripMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel_ConnectionStatus,
            this.toolStripStatusLabel_CounterStats,
            this.toolStripStatusLabel_LastIntfStatus,
            this.toolStripStatusLabel_LastIntfStatusStr});
            this.statusStripMain.Location = new System.Drawing.Point(0, 379);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.ShowItemToolTips = true;
            this.statusStripMain.Size = new System.Drawing.Size(1178, 26);
            this.statusStripMain.TabIndex = 1;
            this.statusStripMain.Text = "statusStrip1";
            // 
            // toolStripStatusLabel_ConnectionStatus
            // 
            this.toolStripStatusLabel_ConnectionStatus.Name = "toolStripStatusLabel_ConnectionStatus";
            this.toolStripStatusLabel_ConnectionStatus.Size = new System.Drawing.Size(97, 20);
            this.toolStripStatusLabel_ConnectionStatus.Text = "RunStatus [...]";
            // 
            // toolStripStatusLabel_CounterStats
            // 
            this.toolStripStatusLabel_CounterStats.Name = "toolStripStatusLabel_CounterStats";
            this.toolStripStatusLabel_CounterStats.Size = new System.Drawing.Size(116, 20);
            this.toolStripStatusLabel_CounterStats.Text = "[Tx ...][Rx ...][E ...]";
            // 
            // toolStripStatusLabel_LastIntfStatus
            // 
            this.toolStripStatusLabel_LastIntfStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.toolStripStatusLabel_LastIntfStatus.Name = "toolStripStatusLabel_LastIntfStatus";
            this.toolStripStatusLabel_LastIntfStatus.Size = new System.Drawing.Size(29, 20);
            this.toolStripStatusLabel_LastIntfStatus.Text = "OK";
            this.toolStripStatusLabel_LastIntfStatus.ToolTipText = "...";
            // 
            // toolStripStatusLabel_LastIntfStatusStr
            // 
            this.toolStripStatusLabel_LastIntfStatusStr.Name = "toolStripStatusLabel_LastIntfStatusStr";
            this.toolStripStatusLabel_LastIntfStatusStr.Size = new System.Drawing.Size(18, 20);
            this.toolStripStatusLabel_LastIntfStatusStr.Text = "...";
            // 
            // splitContainer_Main
            // 
            this.splitContainer_Main.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer_Main.Location = new System.Drawing.Point(0, 27);
            this.splitContainer_Main.Name = "splitContainer_Main";
            // 
            // splitContainer_Main.Panel1
            // 
            this.splitContainer_Main.Panel1.Controls.Add(this.treeView_TreePanel);
            this.splitContainer_Main.Panel1.Controls.Add(this.textBox_Name);
            this.splitContainer_Main.Panel1.Controls.Add(this.toolStrip_TreeView);
            this.splitContainer_Main.Size = new System.Drawing.Size(1178, 352);
            this.splitContainer_Main.SplitterDistance = 263;
            this.splitContainer_Main.TabIndex = 2;
            // 
            // treeView_TreePanel
            // 
            this.treeView_TreePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView_TreePanel.BackColor = System.Drawing.SystemColors.Control;
            this.treeView_TreePanel.Location = new System.Drawing.Point(0, 63);
            this.treeView_TreePanel.Name = "treeView_TreePanel";
            treeNode1.Name = "treePanelNodeCommands";
            treeNode1.Text = "Commands";
            treeNode1.ToolTipText = "Modbus Commands";
            treeNode2.Name = "CommandSet";
            treeNode2.Text = "Command Set";
            treeNode2.ToolTipText = "Modbus Command Collection";
            this.treeView_TreePanel.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            this.treeView_TreePanel.Size = new System.Drawing.Size(256, 285);
            this.treeView_TreePanel.TabIndex = 1;
            this.treeView_TreePanel.DoubleClick += new System.EventHandler(this.treeView_TreePanel_DoubleClick);
            this.treeView_TreePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView_TreePanel_MouseUp);
            // 
            // textBox_Name
            // 
            this.textBox_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Name.Location = new System.Drawing.Point(3, 30);
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size(253, 27);
            this.textBox_Name.TabIndex = 3;
            this.textBox_Name.TextChanged += new System.EventHandler(this.textBox_Name_TextChanged);
            // 
            // toolStrip_TreeView
            // 
            this.toolStrip_TreeView.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip_TreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_TreeCollaps,
            this.toolStripButton_TreeExpand});
            this.toolStrip_TreeView.Location = new System.Drawing.Point(0, 0);
            this.toolStrip_TreeView.Name = "toolStrip_TreeView";
            this.toolStrip_TreeView.Size = new System.Drawing.Size(259, 27);
            this.toolStrip_TreeView.TabIndex = 2;
            this.toolStrip_TreeView.Text = "toolStrip1";
            // 
            // toolStripButton_TreeCollaps
            // 
            this.toolStripButton_TreeCollaps.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_TreeCollaps.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_TreeCollaps.Image = global::lannevex_app.Properties.Resources.application_side_tree;
            this.toolStripButton_TreeCollaps.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_TreeCollaps.Name = "toolStripButton_TreeCollaps";
            this.toolStripButton_TreeCollaps.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_TreeCollaps.Text = "Collaps";
            this.toolStripButton_TreeCollaps.Click += new System.EventHandler(this.toolStripButton_TreeCollaps_Click);
            // 
            // toolStripButton_TreeExpand
            // 
            this.toolStripButton_TreeExpand.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_TreeExpand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_TreeExpand.Image = global::lannevex_app.Properties.Resources.application_side_tree;
            this.toolStripButton_TreeExpand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_TreeExpand.Name = "toolStripButton_TreeExpand";
            this.toolStripButton_TreeExpand.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_TreeExpand.Text = "Expand";
            this.toolStripButton_TreeExpand.Click += new System.EventHandler(this.toolStripButton_TreeExpand_Click);
            // 
            // timer_UpdateConnectionStatus
            // 
            this.timer_UpdateConnectionStatus.Interval = 1000;
            this.timer_UpdateConnectionStatus.Tick += new System.EventHandler(this.timer_UpdateConnectionStatus_Tick);
            // 
            // contextMenuStrip_TreeView
            // 
            this.contextMenuStrip_TreeView.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip_TreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_DeleteCmd});
            this.contextMenuStrip_TreeView.Name = "contextMenuStrip_TreeView";
            this.contextMenuStrip_TreeView.Size = new System.Drawing.Size(123, 28);
            // 
            // toolStripMenuItem_DeleteCmd
            // 
            this.toolStripMenuItem_DeleteCmd.Name = "toolStripMenuItem_DeleteCmd";
            this.toolStripMenuItem_DeleteCmd.Size = new System.Drawing.Size(122, 24);
            this.toolStripMenuItem_DeleteCmd.Text = "Delete";
            this.toolStripMenuItem_DeleteCmd.Click += new System.EventHandler(this.toolStripMenuItem_DeleteCmd_Click);
            // 
            // FormLannevexMbClient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1178, 405);
            this.Controls.Add(this.splitContainer_Main);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.toolStripMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormLannevexMbClient";
            this.Text = "MB Client [...]";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLannevexMbClient_FormClosing);
            this.Load += new System.EventHandler(this.FormLannevexMbClient_Load);
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.splitContainer_Main.Panel1.ResumeLayout(false);
            this.splitContainer_Main.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).EndInit();
            this.splitContainer_Main.ResumeLayout(false);
            this.toolStrip_TreeView.ResumeLayout(false);
            this.toolStrip_TreeView.PerformLayout();
            this.contextMenuStrip_TreeView.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton toolStripButton_ConfigInterface;
        private System.Windows.Forms.ToolStripButton toolStripButton_RunCyclic;
        private System.Windows.Forms.ToolStripButton toolStripButton_SaveConfig;
        private System.Windows.Forms.ToolStripButton toolStripButton_LoadConfig;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_ConnectionStatus;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_CounterStats;
        private System.Windows.Forms.SplitContainer splitContainer_Main;
        private System.Windows.Forms.TreeView treeView_TreePanel;
        private System.Windows.Forms.ToolStrip toolStrip_TreeView;
        private System.Windows.Forms.ToolStripButton toolStripButton_HideTreePanel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton_AddCmd;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton_ClearStats;
        private System.Windows.Forms.Timer timer_UpdateConnectionStatus;
        private System.Windows.Forms.ToolStripButton toolStripButton_TreeCollaps;
        private System.Windows.Forms.ToolStripButton toolStripButton_TreeExpand;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_TreeView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_DeleteCmd;
        private System.Windows.Forms.ToolStripButton toolStripButton_RunCmd;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_LastIntfStatus;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_LastIntfStatusStr;
        private System.Windows.Forms.ToolStripButton toolStripButton_Connect;
        private System.Windows.Forms.TextBox textBox_Name;
    }
}
