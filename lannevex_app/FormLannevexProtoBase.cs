/*
 * Provides the base window for a prototype view: a toolbar, a status strip and a split panel, plus
 * virtual hooks that derived forms override for configuration, the worker thread, statistics,
 * closing and the Add button. Toolbar clicks, the timer tick and form events are routed through
 * private handlers into those virtual methods, so a derived form changes behaviour by overriding
 * the methods rather than re-wiring controls. The two run buttons are kept mutually exclusive by
 * the button-update helpers. On closing, an open worker form must be closed successfully before
 * this form may close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;
using ralrifen;
using lannevex_app.Properties;

namespace lannevex_app
{
    /// <summary>
    /// Windows form with all general function for form control implemented,
    /// including configurations, setting, save and restore ini-file defaults
    /// and so on.
    /// </summary>
    public class FormLannevexProtoBase : FormLannevexBasePanel
    {
        /// <summary>
        /// Secondary worker form; null means none is open. ClosingThisForm closes it and clears it,
        /// and the Configure Interface handler only checks it for null.
        /// </summary>
        protected FormLannevexBase? formLannevexWorker = null;

        /// <summary> ctor: just call basic ctor in immediate </summary>
        public FormLannevexProtoBase()
          : base()
        {
            // The parameterless constructor sets the log name itself, using the same value the
            // other constructor defaults to.
            _logName = "ProtoF";
            // Builds the controls and wires every event handler; it runs after the base
            // constructor, so base initialisation is complete before any control exists.
            this.InitializeComponent();
        }

        public FormLannevexProtoBase(Logger log, string logName = "ProtoF")
          : base( log, logName )
        {
            this.InitializeComponent();
        }
        //
        // ---- Virtual Functions ----
        //

        public virtual void ClearStats( bool errors )
        {
            // The base implementation only logs; the flag tells an override whether error counters
            // are cleared too. The Clear Counter button always passes false.
            LogTrace($"Clear Statistic information! Including Error {errors}");
        }

        /// <param name="counter"> if null, only refresh the update label </param>
        public virtual bool UpdateConnectionStatus( TransportCounters? counter )
        {
            // Returns false only for a null counter, after showing a placeholder text; otherwise
            // it fills all status labels and returns true.
            LogTrace($"Update Connection State ({counter})");
            
            // Update Connection Counter 
            //
            if( counter == null )
            {
                toolStripStatusLabel_ConnectionStatus.Text = "Missing Counter Information!";
                return false;
            }
            // Zero or negative current connects counts as disconnected, and the disconnect total
            // is shown. For example, CurrentConnects 2 and Connects 5 gives "2 Connected (5)
            // [time, UpTime: ...]".
            if( counter.CurrentConnects <= 0 )
            {
                toolStripStatusLabel_ConnectionStatus.Text = 
                    $"Disconnected ({counter.Disconnects}) [{counter.ConnectModifiedTimeToString( "H:m:s" )}]";

            }
            else
            {
                toolStripStatusLabel_ConnectionStatus.Text = 
                    $"{counter.CurrentConnects} Connected ({counter.Connects}) [{counter.ConnectModifiedTimeToString( "H:m:s" )}, UpTime: {counter.ConnectUpTimeToString()}]";
            }
            // The counter label is written in both branches, e.g. TxMsg 10, RxMsg 9, Errors 1
            // gives "Tx[10] Rx[9] E[1]".
            toolStripStatusLabel_CounterStats.Text = 
                $"Tx[{counter.TxMsg}] Rx[{counter.RxMsg}] E[{counter.Errors}]";

            // Update Last State
            //
            if( counter.LastError != ModbusStatusCode.OK )
            {
                toolStripStatusLabel_LastIntfStatus.ForeColor = Color.Red;
                toolStripStatusLabel_LastIntfStatus.Text = 
                    $"Error: {counter.LastError} : ";
                toolStripStatusLabel_LastIntfStatusStr.ForeColor = Color.Red;
                toolStripStatusLabel_LastIntfStatusStr.Text =
                    $"{counter.LastErrorStr}";

                // Only the error branch sets the tooltip, so after recovery the tooltip still
                // holds the last error text.
                toolStripStatusLabel_LastIntfStatus.ToolTipText = $"{counter.LastErrorStr}";
            }
            else
            {
                // Colours are reset on every OK call, whether or not the texts below are replaced.
                toolStripStatusLabel_LastIntfStatus.ForeColor = SystemColors.WindowText;
                toolStripStatusLabel_LastIntfStatusStr.ForeColor = SystemColors.WindowText;
                // With an OK code and an empty message the previous label texts stay as they
                // were, so an old error text can remain visible in normal colour.
                if( counter.LastErrorStr != "" )
                {
                    toolStripStatusLabel_LastIntfStatus.Text =
                        $"Status: {counter.LastError} : ";
                    toolStripStatusLabel_LastIntfStatusStr.Text =
                        $"{counter.LastErrorStr}";
                }
            }
            return true;
        }

        //
        // ---- Interface Methods ----
        //

        // -- Configuration --

        public override bool SaveConfiguration()
        { 
            LogTrace( $"Save Configuration!" );
            // The base implementation saves nothing and reports false.
            return false;
        }

        public override bool LoadConfiguration(bool withdialog)
        {
            LogTrace( $"Load Configuration!" );
            // The flag asks for a dialog; the Load Configuration button passes true. The base
            // implementation loads nothing and reports false.
            return false;
        }

        // -- Worker Thread & UI Update --

        protected virtual bool StartStop_WorkerThread( bool cyclic )
        {
            LogTrace( $"StartStop_Thread! Cyclic {cyclic}" );
            // Receives true from Run Cyclic and false from Run Once; the base implementation
            // starts nothing and reports false.
            return false;
        }

        /// <summary>
        /// Updates only the buttons, not the worker. Starting cyclic mode disables Run Once, and
        /// stopping re-enables it, so only one mode can be started from the toolbar at a time.
        /// Setting Checked explicitly makes the button state follow this call rather than the
        /// CheckOnClick toggle.
        /// </summary>
        protected void StartStopRunCyclicUpdateButton(bool start)
        {
            if( start )
            {
                LogDebug( "Starting ..." );
                toolStripButton_RunCyclic.Checked = true;
                toolStripButton_RunCyclic.Image = Resources.control_stop_blue;
                toolStripButton_RunCmd.Enabled = false;
            }
            else
            {
                LogDebug( "Stopping ..." );
                toolStripButton_RunCyclic.Checked = false;
                toolStripButton_RunCyclic.Image = Resources.control_play_blue;
                toolStripButton_RunCmd.Enabled = true;
            }
        }   

        /// <summary>
        /// Mirror of the cyclic helper: while Run Once is active, Run Cyclic is disabled.
        /// </summary>
        protected void StartStopRunCmdUpdateButton(bool start)
        {
            if( start )
            {
                LogDebug( "Starting ..." );
                toolStripButton_RunCmd.Checked = true;
                toolStripButton_RunCmd.Image = Resources.control_stop_blue;
                toolStripButton_RunCyclic.Enabled = false;
            }
            else
            {
                LogDebug( "Stopping ..." );
                toolStripButton_RunCmd.Checked = false;
                toolStripButton_RunCmd.Image = Resources.control_play_blue;
                toolStripButton_RunCyclic.Enabled = true;
            }
        }   

        // -- Common Control --

        /** Received Closing Event Handler
         * 1. check if child forms are open, close and cancel close
         * 2. retry close or cancel
         * Return true, if close is allowed
         */
        protected virtual bool ClosingThisForm(object? sender, FormClosingEventArgs e)
        {
            LogTrace($"Event[Closing]; {sender}; Args: '{e}'! Reason {e.CloseReason}" );
            try
            {
                if( formLannevexWorker != null )
                {
                    // Close may be cancelled by the worker form's own closing handlers; in that
                    // case its window handle still exists, which the next check detects.
                    formLannevexWorker.Close();

                    if( formLannevexWorker.IsHandleCreated )
                    {
                        LogInfo("Closing Form '" + formLannevexWorker.Text + "' canceled!");
                        // Cancelling here keeps this form open while the worker is still open, and
                        // the worker reference is kept so a later close attempt retries it.
                        e.Cancel = true;
                        return false;
                    }
                    // Cleared only after the worker has really closed, so no reference to a closed
                    // form is kept.
                    formLannevexWorker = null;
                }   
            }
            catch( Exception e2 )
            {
                LogCritical( $"Exception: \n{e2}" );
                // On an exception e.Cancel is left unchanged, so the close goes ahead although
                // false is returned.
                return false;
            }
            return true;
        }

        /// Received Load event and execute any necessary actions
        protected virtual bool LoadingThisForm(object? sender, EventArgs e)
        {
            LogTrace($"Event[Load]; {sender}; Args: '{e}'!" );
            return true;
        }

        protected virtual void SplitContainerToggleTreePanel( bool hide )
        {
            if( hide )
            {
                LogDebug( "Hide Tree Panel ..." );
                splitContainer_Main.Panel1Collapsed = true;
                toolStripButton_HideTreePanel.Image = Resources.application_side_expand;
            } 
            else
            {
                LogDebug( "Show Tree Panel ..." );
                splitContainer_Main.Panel1Collapsed = false;
                toolStripButton_HideTreePanel.Image = Resources.application_side_contract;
            }
        }
 
        protected virtual bool AddButtonHandler( object sender, EventArgs e )
        {
            return true;
        }

        /// generates the windows title
        protected virtual string BuildWindowMainText(string txt, bool clear = false)
        {
            // Passes "Proto" as the fixed part of the title; derived forms override this to use
            // their own prefix.
            return BuildWindowMainTextBase("Proto", txt, clear);
        }
    
        //
        // ---- Event Handling ----
        //

        /// <summary> Form-Load Event: Do initializations before form is shown </summary>
        private void FormLannevexProto_Load(object sender, EventArgs e)
        {
            LogTrace($"Event[Load]; {sender}; Args: '{e}'!" );

            // Order on load: title first, then the overridable load hook, then both run buttons
            // are reset to the stopped state, which also leaves both enabled.
            BuildWindowMainText("", true);
            LoadingThisForm(sender, e);
          
            StartStopRunCyclicUpdateButton(false);
            StartStopRunCmdUpdateButton(false);
        }

        private void toolStripButton_SaveConfig_Click(object sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!" );
            SaveConfiguration();    
        }

        private void toolStripButton_LoadConfig_Click(object sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!" );
            LoadConfiguration(true);
        }

        private void toolStripButton_ConfigInterface_Click(object sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!" );
            // Only a null worker is handled; when a worker form exists, the click has no further
            // effect.
            try
            {
                if( formLannevexWorker == null )
                {
                    LogDebug("No Form found!");
                    return;
                }
            }
            catch( Exception e2 )
            {
                LogCritical( $"{e2}" );
                return;
            }
        }

        private void toolStripButton_RunCyclic_Click(object sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!" );
            // Run Cyclic and Run Once share one virtual method, told apart by the cyclic flag.
            StartStop_WorkerThread(true);
        }

        private void toolStripButton_RunCmd_Click(object sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!" );
            StartStop_WorkerThread(false);
        }

        private void timer_UpdateConnectionStatus_Tick(object sender, EventArgs e)
        {
            // Always passes null, so in this class each tick shows the missing-counter text and
            // returns false unless UpdateConnectionStatus is overridden.
            UpdateConnectionStatus(null);
        }

        private void toolStripButton_HideTreePanel_Click(object sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!" );
            // Passes the negated current collapse state, so each click flips the panel. The icon
            // is swapped to match the new state.
            SplitContainerToggleTreePanel(!splitContainer_Main.Panel1Collapsed);
        }

        private void toolStripButton_ClearStats_Click(object sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!" );
            ClearStats(false);
        }

        private void toolStripButton_Add_Click(object sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!" );
            AddButtonHandler(sender, e);
        }

        private void FormLannevexProto_FormClosing(object sender, FormClosingEventArgs e)
        {
            LogTrace($"Event[Closing]; {sender}; Args: '{e}'! Reason {e.CloseReason}" );
            // The returned value is ignored; cancelling is done only through e.Cancel inside
            // ClosingThisForm.
            ClosingThisForm(sender, e);
        }

        // ---- include Designer generated Code ----

        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected System.ComponentModel.IContainer components;

        /// <summary> Clean up any resources being used </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The timer was created with this container, so disposing the container also
                // releases the timer.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected ToolStrip toolStripMain;
        protected ToolStripButton toolStripButton_HideTreePanel;
        protected ToolStripSeparator toolStripSeparator1;
        protected ToolStripButton toolStripButton_SaveConfig;
        protected ToolStripButton toolStripButton_LoadConfig;
        protected ToolStripButton toolStripButton_ConfigInterface;
        protected ToolStripButton toolStripButton_RunCyclic;
        protected ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Its Click is wired to toolStripButton_Add_Click, which forwards to AddButtonHandler.
        /// </summary>
        protected ToolStripButton toolStripButton_AddCmd;
        protected ToolStripSeparator toolStripSeparator3;
        protected ToolStripButton toolStripButton_ClearStats;
        protected ToolStripButton toolStripButton_RunCmd;
        protected StatusStrip statusStripMain;
        protected ToolStripStatusLabel toolStripStatusLabel_ConnectionStatus;
        protected ToolStripStatusLabel toolStripStatusLabel_CounterStats;
        protected ToolStripStatusLabel toolStripStatusLabel_LastIntfStatus;
        protected ToolStripStatusLabel toolStripStatusLabel_LastIntfStatusStr;
        /// <summary>
        /// Ticks every 1000 ms and forwards to UpdateConnectionStatus.
        /// </summary>
        protected System.Windows.Forms.Timer timer_UpdateConnectionStatus;
        /// <summary>
        /// Panel1 is the tree panel collapsed and shown by the Toggle Tree Panel button; the
        /// control fills the space between the toolbar and the status strip.
        /// </summary>
        protected SplitContainer splitContainer_Main;

        /// <summary> Dialog UI Initialization</summary>
        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            // designer generated code
            this.toolStripMain = new ToolStrip();
            this.toolStripButton_HideTreePanel = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton_SaveConfig = new ToolStripButton();
            this.toolStripButton_LoadConfig = new ToolStripButton();
            this.toolStripButton_ConfigInterface = new ToolStripButton();
            this.toolStripButton_RunCyclic = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButton_AddCmd = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButton_ClearStats = new ToolStripButton();
            this.toolStripButton_RunCmd = new ToolStripButton();
            this.statusStripMain = new StatusStrip();
            this.toolStripStatusLabel_ConnectionStatus = new ToolStripStatusLabel();
            this.toolStripStatusLabel_CounterStats = new ToolStripStatusLabel();
            this.toolStripStatusLabel_LastIntfStatus = new ToolStripStatusLabel();
            this.toolStripStatusLabel_LastIntfStatusStr = new ToolStripStatusLabel();
            this.timer_UpdateConnectionStatus = new System.Windows.Forms.Timer( this.components );
            this.splitContainer_Main = new SplitContainer();
            this.toolStripMain.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).BeginInit( );
            this.splitContainer_Main.SuspendLayout();
            this.SuspendLayout();

            this.toolStripMain.ImageScalingSize = new Size(20, 20);
            this.toolStripMain.Items.AddRange(new ToolStripItem[] {
            this.toolStripButton_HideTreePanel,
            this.toolStripSeparator1,
            this.toolStripButton_SaveConfig,
            this.toolStripButton_LoadConfig,
            this.toolStripButton_ConfigInterface,
            this.toolStripButton_RunCyclic,
            this.toolStripSeparator2,
            this.toolStripButton_AddCmd,
            this.toolStripSeparator3,
            this.toolStripButton_ClearStats,
            this.toolStripButton_RunCmd});
            this.toolStripMain.Location = new Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new Size(800, 27);
            this.toolStripMain.TabIndex = 1;
            this.toolStripMain.Text = "toolStrip1";

            this.toolStripButton_HideTreePanel.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_HideTreePanel.Image = Resources.application_side_contract;
            this.toolStripButton_HideTreePanel.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_HideTreePanel.Name = "toolStripButton_HideTreePanel";
            this.toolStripButton_HideTreePanel.Size = new Size(29, 24);
            this.toolStripButton_HideTreePanel.Text = "Toggle Tree Panel";
            this.toolStripButton_HideTreePanel.Click += new EventHandler(this.toolStripButton_HideTreePanel_Click);

            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 27);

            this.toolStripButton_SaveConfig.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_SaveConfig.Image = Resources.disk;
            this.toolStripButton_SaveConfig.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_SaveConfig.Name = "toolStripButton_SaveConfig";
            this.toolStripButton_SaveConfig.Size = new Size(29, 24);
            this.toolStripButton_SaveConfig.Text = "Save Configuration";
            this.toolStripButton_SaveConfig.Click += new EventHandler(this.toolStripButton_SaveConfig_Click);

            this.toolStripButton_LoadConfig.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_LoadConfig.Image = Resources.folder_wrench;
            this.toolStripButton_LoadConfig.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_LoadConfig.Name = "toolStripButton_LoadConfig";
            this.toolStripButton_LoadConfig.Size = new Size(29, 24);
            this.toolStripButton_LoadConfig.Text = "Load Configuration";
            this.toolStripButton_LoadConfig.Click += new EventHandler(this.toolStripButton_LoadConfig_Click);

            this.toolStripButton_ConfigInterface.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton_ConfigInterface.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_ConfigInterface.Image = Resources.cog_edit;
            this.toolStripButton_ConfigInterface.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_ConfigInterface.Name = "toolStripButton_ConfigInterface";
            this.toolStripButton_ConfigInterface.Size = new Size(29, 24);
            this.toolStripButton_ConfigInterface.Text = "Configure Interface";
            this.toolStripButton_ConfigInterface.Click += new EventHandler(this.toolStripButton_ConfigInterface_Click);

            this.toolStripButton_RunCyclic.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton_RunCyclic.CheckOnClick = true;
            this.toolStripButton_RunCyclic.Image = Resources.control_play_blue;
            this.toolStripButton_RunCyclic.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_RunCyclic.Name = "toolStripButton_RunCyclic";
            this.toolStripButton_RunCyclic.Size = new Size(100, 24);
            this.toolStripButton_RunCyclic.Text = "Run Cyclic";
            this.toolStripButton_RunCyclic.ToolTipText = "Start/Stop Cyclic Run";
            this.toolStripButton_RunCyclic.Click += new EventHandler(this.toolStripButton_RunCyclic_Click);

            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 27);

            this.toolStripButton_AddCmd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_AddCmd.Image = Resources.add;
            this.toolStripButton_AddCmd.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_AddCmd.Name = "toolStripButton_AddCmd";
            this.toolStripButton_AddCmd.Size = new Size(29, 24);
            this.toolStripButton_AddCmd.Text = "Add Command";
            this.toolStripButton_AddCmd.Click += new EventHandler(this.toolStripButton_Add_Click);

            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 27);

            this.toolStripButton_ClearStats.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton_ClearStats.Image = Resources.arrow_rotate_anticlockwise;
            this.toolStripButton_ClearStats.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_ClearStats.Name = "toolStripButton_ClearStats";
            this.toolStripButton_ClearStats.Size = new Size(29, 24);
            this.toolStripButton_ClearStats.Text = "Clear Counter";
            this.toolStripButton_ClearStats.Click += new EventHandler(this.toolStripButton_ClearStats_Click);

            this.toolStripButton_RunCmd.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton_RunCmd.Image = Resources.control_play_blue;
            this.toolStripButton_RunCmd.ImageTransparentColor = Color.Magenta;
            this.toolStripButton_RunCmd.Name = "toolStripButton_RunCmd";
            this.toolStripButton_RunCmd.Size = new Size(96, 24);
            this.toolStripButton_RunCmd.Text = "Run Once";
            this.toolStripButton_RunCmd.Click += new EventHandler(this.toolStripButton_RunCmd_Click);

            this.statusStripMain.ImageScalingSize = new Size(20, 20);
            this.statusStripMain.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel_ConnectionStatus,
            this.toolStripStatusLabel_CounterStats,
            this.toolStripStatusLabel_LastIntfStatus,
            this.toolStripStatusLabel_LastIntfStatusStr});
            this.statusStripMain.Location = new Point(0, 424);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.ShowItemToolTips = true;
            this.statusStripMain.Size = new Size(800, 26);
            this.statusStripMain.TabIndex = 2;
            this.statusStripMain.Text = "statusStrip1";
            this.toolStripStatusLabel_ConnectionStatus.Name = "toolStripStatusLabel_ConnectionStatus";
            this.toolStripStatusLabel_ConnectionStatus.Size = new Size(97, 20);
            this.toolStripStatusLabel_ConnectionStatus.Text = "RunStatus [...]";
            this.toolStripStatusLabel_CounterStats.Name = "toolStripStatusLabel_CounterStats";
            this.toolStripStatusLabel_CounterStats.Size = new Size(116, 20);
            this.toolStripStatusLabel_CounterStats.Text = "[Tx ...][Rx ...][E ...]";
            this.toolStripStatusLabel_LastIntfStatus.ForeColor = SystemColors.WindowText;
            this.toolStripStatusLabel_LastIntfStatus.Name = "toolStripStatusLabel_LastIntfStatus";
            this.toolStripStatusLabel_LastIntfStatus.Size = new Size(29, 20);
            this.toolStripStatusLabel_LastIntfStatus.Text = "OK";
            this.toolStripStatusLabel_LastIntfStatus.ToolTipText = "...";
            this.toolStripStatusLabel_LastIntfStatusStr.Name = "toolStripStatusLabel_LastIntfStatusStr";
            this.toolStripStatusLabel_LastIntfStatusStr.Size = new Size(18, 20);
            this.toolStripStatusLabel_LastIntfStatusStr.Text = "...";
            this.timer_UpdateConnectionStatus.Interval = 1000;
            this.timer_UpdateConnectionStatus.Tick += new EventHandler(this.timer_UpdateConnectionStatus_Tick);

            this.splitContainer_Main.BorderStyle = BorderStyle.Fixed3D;
            this.splitContainer_Main.Dock = DockStyle.Fill;
            this.splitContainer_Main.Location = new Point(0, 27);
            this.splitContainer_Main.Name = "splitContainer_Main";
            this.splitContainer_Main.Size = new Size(800, 397);
            this.splitContainer_Main.SplitterDistance = 339;
            this.splitContainer_Main.TabIndex = 3;

            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.splitContainer_Main);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.toolStripMain);
            this.Name = "FormLannevexMbServer";
            this.Text = "FormLannevexMbServer";
            this.FormClosing += new FormClosingEventHandler(this.FormLannevexProto_FormClosing);
            this.Load += new EventHandler(this.FormLannevexProto_Load);
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).EndInit();
            this.splitContainer_Main.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
