/*
 * Hosts a whole command set in a window with a set panel and a response viewer, both created in
 * Load. The set itself becomes the client's working set, and ResetTarget copies the set's
 * interface to the client. cmdConfig starts as the set's first command, or an empty command if
 * there is none. The viewer's ConfigChange event replaces it, and register edits from the viewer
 * are written into it. Every response goes to the set panel. The base class gets a response only
 * when it matches the panel's active command by name, or when either command is missing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using lannevex_core_lib;
using dalvaria;
using ralrifen;

namespace lannevex_app
{
    public partial class FormLannevexCommandSet : FormLannevexCmdBase
    {
        /// <summary>
        /// Set panel; it stays null until Load runs.
        /// </summary>
        private FormMbCmdSet formMbCmdSet = null;

        public ConfigMbCmdSet CmdSetConfig
        {
            get { return cmdSetConfig; }
        }
        /// <summary>
        /// Whole command set; it is handed to the client by SetMbClientWorkingMode and to the set
        /// panel in Load.
        /// </summary>
        protected ConfigMbCmdSet cmdSetConfig;

        public ConfigMbCommand CmdConfig
        {
            get { return cmdConfig; }
        }
        /// <summary>
        /// Command that receives register edits from the viewer; viewer ConfigChange events replace
        /// it.
        /// </summary>
        protected ConfigMbCommand cmdConfig;

        public override event OnRegisterSimButtonHandler OnRegisterSimButtonClick;

        public FormLannevexCommandSet()
        {
            _logName = "MbCmdSF";
            InitializeComponent();

            cmdSetConfig = new ConfigMbCmdSet("CmdSet X");
            // The set's first command, or an empty command when index 0 does not exist.
            cmdConfig = CmdSetConfig.CmdExists(0) ? CmdSetConfig.GetCmd(0) : new ConfigMbCommand();
        }

        public FormLannevexCommandSet(ConfigMbCmdSet conf, IDictionary<string, ConfigInterface> targetList, Logger log)
            : base(targetList, log, "MbCmdSF")
        {
            // TargetList is assigned here even though the same list was also passed to the base
            // constructor.
            TargetList = targetList;
            InitializeComponent();

            cmdSetConfig = conf;
            cmdConfig = cmdSetConfig.CmdExists(0) ? cmdSetConfig.GetCmd(0) : new ConfigMbCommand();
        }

        public override void CmdUpdateFromResponse(LannevexModbusFrame frame, TransportCounters counters)
        {
            // Before Load, responses are dropped entirely, including the base-class update.
            if (formMbCmdSet != null)
            {
                formMbCmdSet.CmdUpdateFromResponse(frame);
                if (frame.CmdConfig != null && formMbCmdSet.ActiveCmd != null)
                {
                    // For example, if the active command is named "A" and the frame belongs to
                    // "B", only the set panel updates. The base update runs only for "A".
                    if (formMbCmdSet.ActiveCmd.Name == frame.CmdConfig.Name)
                    {
                        base.CmdUpdateFromResponse(frame, counters);
                    }
                }
                else
                {
                    base.CmdUpdateFromResponse(frame, counters);
                }
            }
        }

        public override void StartStopEnable(bool start, ModbusCmdExecMode execMode)
        {
            base.StartStopEnable(start, execMode);

            // Update  values ...
            formMbCmdSet?.StartStopEnable(start);
        }

        public override void ConfigureInterfaceDialog()
        {
            if (formMbCmdSet == null) {
                LogWarning("Command Edit Form not available at this point!");
                return;
            }

            // Unlike the single-command form, this does not change the client's interface;
            // ResetTarget copies it from the set instead.
            formMbCmdSet.ConfigureInterfaceDialog();
        }

        protected override bool IsSameTarget()
        {
            if (mbClient == null) return false;

            // The comparison is against the set's interface, not against the target of any one
            // command.
            return mbClient.Interface.IsSameConfig(CmdSetConfig.Interface);
        }

        protected override bool SetMbClientWorkingMode()
        {
            if (mbClient == null) return false;

            // Uses the set as it is configured and keeps its iteration, interval, timeout and
            // device ID, where the single-command form zeroes them.
            mbClient.WorkingCmdSet = CmdSetConfig;

            return true;
        }

        protected override bool ResetTarget()
        {
            if (mbClient == null) return false;

            // The client's interface is set before the transport is checked and recreated.
            mbClient.Interface = CmdSetConfig.Interface;
            if (mbClient.Transport != null && mbClient.Transport.IsInitialized) {
                if (mbClient.ReCreateTransport() != ModbusStatusCode.OK) {
                    LogCritical("Failed to reinitialize Transport object!");
                    return false;
                }
            }

            return true;
        }

        private void formMbCmdResponseInfo_ConfigChange(object sender, ModbusCmdConfigEventArgs e)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke((Action)(() => formMbCmdResponseInfo_ConfigChange(sender, e)));
                return;
            }

            LogEvent("ConfigChange", sender, e);
            // Only cmdConfig is updated here; no other panel is notified.
            cmdConfig = e.Command;
        }

        private void formMbCmdResponseInfo_ValueChange(object sender, ModbusRegValueChangeEventArgs e)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke((Action)(() => formMbCmdResponseInfo_ValueChange(sender, e)));
                return;
            }

            LogEvent("ValueChange", sender, e);

            // Uses the same three cases as the single-command form: one register, all registers
            // (start -1), or a warning. No panel is refreshed afterwards.
            if (e.RegisterStart != -1 && e.RegisterSize == 1)
            {
                if (!e.RegData.RegisterNumberExists((UInt16)e.RegisterStart))
                {
                    LogError($"No value found for Start Address {e.RegisterStart}");
                    return;
                }
                ConfigMbRegValue rv;
                if (e.RegData.IsByteRegType)
                    rv = new ConfigMbRegValue(e.RegisterType, RegisterUnitType.BYTE, (UInt16)e.RegisterStart, e.RegData.GetRegValueByte((UInt16)e.RegisterStart));
                else
                    rv = new ConfigMbRegValue(e.RegisterType, RegisterUnitType.UINT16, (UInt16)e.RegisterStart, e.RegData.GetRegValueUInt16((UInt16)e.RegisterStart));

                cmdConfig.SetValue(rv);
            }
            else if (e.RegisterStart == -1)
            {
                for (int i = 0; i < e.RegData.Length; i++)
                {
                    int ai = e.RegData.RegisterIndexToNumber(i);
                    ConfigMbRegValue rv;
                    if (e.RegData.IsByteRegType)
                        rv = new ConfigMbRegValue(e.RegisterType, RegisterUnitType.BYTE, (UInt16)ai, e.RegData.GetRegValueByte((UInt16)ai));
                    else
                        rv = new ConfigMbRegValue(e.RegisterType, RegisterUnitType.UINT16, (UInt16)ai, e.RegData.GetRegValueUInt16((UInt16)ai));
                    cmdConfig.SetValue(rv);
                }
            }
            else
            {
                LogWarning("Nothing to do, skipp register settings.");
                return;
            }
        }

        private void formMbCmdResponseInfo_SimButtonClick(object sender, ModbusRegisterSimEventArgs e)
        {
            if (this.InvokeRequired == true)
            {
                // Runs itself again on the UI thread and waits, then forwards the sender and
                // arguments unchanged.
                Action method = delegate {
                    formMbCmdResponseInfo_SimButtonClick(sender, e);
                };
                this.Invoke(method);
                return;
            }

            LogEvent("SimButtonClick", sender, e);

            // forward event
            OnRegisterSimButtonClick?.Invoke(sender, e);
        }

        protected override void PanelFormsClosing(object sender, FormClosingEventArgs e)
        {
            if (formMbCmdResponseInfo != null)
            {
                formMbCmdResponseInfo.OnCmdConfigChangeCallback -= formMbCmdResponseInfo_ConfigChange;
                formMbCmdResponseInfo.OnRegisterValueChangeCallback -= formMbCmdResponseInfo_ValueChange;
                formMbCmdResponseInfo.OnRegisterSimButtonClick -= formMbCmdResponseInfo_SimButtonClick;
                formMbCmdResponseInfo.Close();
            }
            // No handlers are subscribed on the set panel, so it is only closed.
            formMbCmdSet?.Close();
        }

        private void FormLannevexCmdSet_Load(object sender, EventArgs e)
        {
            // The viewer is created and wired first; then the set panel is built from cmdSetConfig
            // and added with the true flag.
            LogTrace($"Event[Load]; {sender}; Args: '{e}'!");

            this.SuspendLayout();

            HideToolStrip();

            // Response Info View
            formMbCmdResponseInfo = new FormMbCmdResponseInfo(GetLogger(), "MbRespF");
            formMbCmdResponseInfo.OnCmdConfigChangeCallback += formMbCmdResponseInfo_ConfigChange;
            formMbCmdResponseInfo.OnRegisterValueChangeCallback += formMbCmdResponseInfo_ValueChange;
            formMbCmdResponseInfo.OnRegisterSimButtonClick += formMbCmdResponseInfo_SimButtonClick;
            AddToPanel(false, formMbCmdResponseInfo);

            // Command Set View 
            formMbCmdSet = new FormMbCmdSet(cmdSetConfig, TargetList, GetLogger());
            AddToPanel(true, formMbCmdSet); // Assume to be MASTER ...

            // The window title comes from the set's full name.
            BuildWindowMainText(CmdSetConfig.GetFullName(space: true));

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Overload OnClosing 
        /// </summary>
        private void FormLannevexCmdSet_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Logs the close reason, then passes the event to MyFormClosing.
            LogInfo($"Closing Command Form {sender}! Reason {e.CloseReason}");
            MyFormClosing(sender, e);
        }
    }
}
