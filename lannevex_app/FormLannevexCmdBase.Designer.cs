using System;
using System.Threading;
using System.Windows.Forms;
using dalvaria;
using lannevex_core_lib;
using System.Collections.Generic;
using lannevex_core_ui_lib;
using ralrifen;
using lannevex_app.Properties;

namespace lannevex_app
{
    public partial class FormLannevexCmdBase : FormLannevexBase
    {
        System.ComponentModel.IContainer components;
        protected ModbusClient mbClient = null;
        protected FormMbCmdResponseInfo? formMbCmdResponseInfo = null;

        public FormLannevexCmdBase()
        {
            _logName = "MbCmdBaseF";
            InitializeComponent();
            _debug = true;
        }

        public FormLannevexCmdBase(IDictionary<string, ConfigInterface> targetList, Logger log, string logName = "MbCmdBaseF") : base(log, logName)
        {
            TargetList = targetList;
            InitializeComponent();
            _debug = true;
        }

        /**
         **  Show Dialog Interface with Target Device Setup and Parameters
         **/
        public virtual void ConfigureInterfaceDialog()
        {
            LogDebug("ConfigureInterfaceDialog not implemented!");
            return;
        }

        public virtual ConfigMbCommand GetCurrentCommandCopy()
        {
            return new ConfigMbCommand();
        }

        public void StartStopClient(ModbusCmdExecMode execMode)
        {
            startStop_ClientThread(execMode);
        }

        #region Form Action

        public IDictionary<string, ConfigInterface> TargetList { get; set; }

        public ModbusClient MbClient { get => mbClient; set => SetMbClient(value); }

        #endregion

        #region Form UI Action

        #region Event start_stop

        void startStop_ClientThread(ModbusCmdExecMode execMode)
        {
            if (mbClient == null)
            {
                LogCritical("No Valid Modbus Object found!");
                return;
            }
            lock (m_lock)
            {
                try
                {
                    if (mbClient.GetContextThreadStatus() == ExecState.RUN)
                    {
                        if (mbClient.IsConnected())
                        {
                            if (execMode == ModbusCmdExecMode.Once)
                            {
                                if (mbClient.CmdExecMode == ModbusCmdExecMode.Once)
                                    mbClient.CmdExecMode = ModbusCmdExecMode.Connect;
                                else
                                    mbClient.CmdExecMode = ModbusCmdExecMode.Once;
                            }
                            else if (execMode == ModbusCmdExecMode.Cyclic)
                            {
                                if (mbClient.CmdExecMode == ModbusCmdExecMode.Cyclic)
                                    mbClient.CmdExecMode = ModbusCmdExecMode.Connect;
                                else
                                    mbClient.CmdExecMode = ModbusCmdExecMode.Cyclic;
                            }
                            else if (execMode == ModbusCmdExecMode.Connect)
                                mbClient.StopContexThread();
                        }
                        else
                        {    // Connection went lost
                            ModbusClient client = mbClient;
                            ThreadPool.QueueUserWorkItem(state =>
                            {
                                client.StopContexThread();
                            });
                        }
                    }
                    else
                    {
                        if (!SetMbClientWorkingMode())
                            return;
                        if (!mbClient.IsInitialized)
                            mbClient.Initialize();
                        mbClient.StartContexThread(execMode);
                    }
                }
                catch (Exception ex)
                {
                    LogCritical("\n" + ex.ToString());
                }
            }
        }

        public virtual void StartStopEnable(bool start, ModbusCmdExecMode execMode)
        {
            LogDebug($"StartStopEnable({start}, {execMode})");
            if (execMode == ModbusCmdExecMode.Cyclic)
                StartStopRunCyclicUpdateButton(start);
            else if (execMode == ModbusCmdExecMode.Once)
                StartStopRunCmdUpdateButton(start);
            else if (execMode == ModbusCmdExecMode.Connect)
                StartStopConnectUpdateButton(start);
            // Inform AnswerForm
            formMbCmdResponseInfo?.StartStopEnable(start);
        }

        #endregion

        public void ShowErrorMsg(ModbusStatusCode status, string statusStr)
        {
            formMbCmdResponseInfo?.ShowErrorMsg(status, statusStr);
        }

        public virtual void CmdUpdateFromResponse(LannevexModbusFrame frame, TransportCounters counters)
        {
            LogTrace($"CmdUpdateFromResponse({frame})");
            formMbCmdResponseInfo?.SetResponseFrame(frame);
        }

        public virtual void CmdUpdateRequest(LannevexModbusFrame frame, bool reset = false)
        {
            LogTrace($"CmdUpdateRequest({frame})");
            formMbCmdResponseInfo?.SetRequestFrame(frame);
        }

        public void ClearErrorStats()
        {
            if (Parent is FormLannevexMbClient)
                ((FormLannevexMbClient)Parent).ClearStats(true);
            return;
        }

        #region Form UI Helper

        protected virtual void SetMbClient(ModbusClient client)
        {
            if (mbClient != null)
            {
                UnregisterMbClientCallbacks();
                mbClient = null;
            }
            mbClient = client;
            RegisterMbClientCallbacks();
        }

        protected virtual void UnregisterMbClientCallbacks()
        {
            return;
        }

        public delegate void OnRegisterSimButtonHandler(object sender, ModbusRegisterSimEventArgs e);
        public virtual event OnRegisterSimButtonHandler? OnRegisterSimButtonClick;

        protected virtual void RegisterMbClientCallbacks()
        {
            return;
        }

        #region StartStop ButtonStates

        protected void StartStopRunCyclicUpdateButton(bool start)
        {
            LogTrace($"StartStopRunCyclicUpdateButton({start})");
            // Change Button
            if (start)
            {
                toolStripButton_RunCyclic.Checked = true;
                toolStripButton_RunCyclic.Text = "Stop";
                toolStripButton_RunCyclic.Image = Resources.control_stop_blue;
                toolStripButton_RunCmd.Enabled = false;
            }
            else
            {
                toolStripButton_RunCyclic.Checked = false;
                toolStripButton_RunCyclic.Text = "Run Cyclic";
                toolStripButton_RunCyclic.Image = Resources.control_play_blue;
                toolStripButton_RunCmd.Enabled = true;
            }
        }

        protected void StartStopRunCmdUpdateButton(bool start)
        {
            LogTrace($"StartStopRunCmdUpdateButton({start})");
            // Change Button
            if (start)
            {
                toolStripButton_RunCmd.Checked = true;
                toolStripButton_RunCmd.Text = "Stop";
                toolStripButton_RunCmd.Image = Resources.control_stop_blue;
                toolStripButton_RunCyclic.Enabled = false;
            }
            else
            {
                toolStripButton_RunCmd.Checked = false;
                toolStripButton_RunCmd.Text = "Run Once";
                toolStripButton_RunCmd.Image = Resources.control_play_blue;
                toolStripButton_RunCyclic.Enabled = true;
            }
        }

        protected void StartStopConnectUpdateButton(bool start)
        {
            LogTrace($"StartStopConnectUpdateButton({start})");
            // Change Button
            if (start)
            {
                toolStripButton_Connect.Checked = true;
                toolStripButton_Connect.Text = "Disconnect";
                toolStripButton_Connect.Image = Resources.connect;
            }
            else
            {
                toolStripButton_Connect.Checked = false;
                toolStripButton_Connect.Text = "Connect";
                toolStripButton_Connect.Image = Resources.disconnect;
            }
        }

        #endregion

        protected void AddToPanel(bool left, FormLannevexBase form)
        {
            form.TopLevel = false;
            form.Visible = true;
            form.AutoScroll = true;
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            form.Dock = System.Windows.Forms.DockStyle.Fill;
            if (left)
            {
                splitContainer_Main.Panel1.Controls.Add(form);
                LogDebug("Attached Form '" + form.Text + "' to Main Panel1!");
            }
            else
            {
                splitContainer_Main.Panel2.Controls.Add(form);
                LogDebug("Attached Form '" + form.Text + "' to Main Panel2!");
            }
        }

        protected void HideToolStrip()
        {
            if (!TopLevel)
                toolStrip_Main.Visible = false;
        }

        private object m_lock = new object();

        protected virtual bool ResetTarget()
        {
            if (mbClient == null)
                return false;
            if (mbClient.ReCreateTransport() != ModbusStatusCode.OK)
            {
                LogCritical("Failed to reinitialize Transport object!");
                return false;
            }
            return true;
        }

        protected string BuildWindowMainText(string txt, bool clear = false)
        {
            string ret = this.Text;
            if (clear)
                this.Text = "MB Client [...]";
            else
                this.Text = "MB Client [" + txt + "]";
            return ret;
        }

        #endregion

        #endregion

        #region Methods Form UI Framework

        protected virtual void PanelFormsClosing(object? sender, FormClosingEventArgs e)
        {
        }

        protected virtual void MyFormClosing(object? sender, FormClosingEventArgs e)
        {
            LogInfo($"Closing Command Form {sender}! Reason {e.CloseReason}");

            if (mbClient != null)
            {
                if (mbClient.GetContextThreadStatus() == ExecState.RUN && e.CloseReason == CloseReason.UserClosing)
                {
                    // Stop execution
                    if (MessageBox.Show("Modbus Client still running!" + "\nStopping now?", "Exit Form", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        e.Cancel = true;
                        LogInfo($"Closing Command Form {sender} canceled!");
                        return;
                    }
                    else
                        mbClient.StopContexThread();
                }
                UnregisterMbClientCallbacks();
                mbClient = null;
            }
            PanelFormsClosing(sender, e);

        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.toolStrip_Main = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_RunCyclic = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_RunCmd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Connect = new System.Windows.Forms.ToolStripButton();
            this.splitContainer_Main = new System.Windows.Forms.SplitContainer();
            this.toolStrip_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).BeginInit();
            this.splitContainer_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip_Main
            // 
            this.toolStrip_Main.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_Connect,
            this.toolStripButton_RunCmd,
            this.toolStripButton_RunCyclic});
            this.toolStrip_Main.Location = new System.Drawing.Point(0, 0);
            this.toolStrip_Main.Name = "toolStrip_Main";
            this.toolStrip_Main.Size = new System.Drawing.Size(1216, 27);
            this.toolStrip_Main.TabIndex = 3;
            this.toolStrip_Main.Text = "toolStrip1";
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
            // 
            // toolStripButton_RunCmd
            // 
            this.toolStripButton_RunCmd.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_RunCmd.Image = global::lannevex_app.Properties.Resources.control_play_blue;
            this.toolStripButton_RunCmd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_RunCmd.Name = "toolStripButton_RunCmd";
            this.toolStripButton_RunCmd.Size = new System.Drawing.Size(96, 24);
            this.toolStripButton_RunCmd.Text = "Run Once";
            // 
            // toolStripButton_Connect
            // 
            this.toolStripButton_Connect.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_Connect.Image = global::lannevex_app.Properties.Resources.disconnect;
            this.toolStripButton_Connect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Connect.Name = "toolStripButton_Connect";
            this.toolStripButton_Connect.Size = new System.Drawing.Size(87, 24);
            this.toolStripButton_Connect.Text = "Connect";
            // 
            // splitContainer_Main
            // 
            this.splitContainer_Main.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer_Main.Location = new System.Drawing.Point(0, 27);
            this.splitContainer_Main.Name = "splitContainer_Main";
            // 
            // splitContainer_Main.Panel2
            // 
            this.splitContainer_Main.Panel2.AutoScroll = true;
            this.splitContainer_Main.Size = new System.Drawing.Size(1216, 423);
            this.splitContainer_Main.SplitterDistance = 600;
            this.splitContainer_Main.TabIndex = 4;
            // 
            // FormLannevexCmdBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 450);
            this.Controls.Add(this.splitContainer_Main);
            this.Controls.Add(this.toolStrip_Main);
            this.Name = "FormLannevexCmdBase";
            this.Text = "FormLannevexCommandSet";
            this.toolStrip_Main.ResumeLayout(false);
            this.toolStrip_Main.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).EndInit();
            this.splitContainer_Main.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private ToolStrip toolStrip_Main;
        private ToolStripButton toolStripButton_RunCyclic;
        private ToolStripButton toolStripButton_RunCmd;
        private SplitContainer splitContainer_Main;
        private ToolStripButton toolStripButton_Connect;
        #endregion
    }
}
