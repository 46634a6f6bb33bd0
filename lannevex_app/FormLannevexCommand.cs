/*
 * Hosts one Modbus command in a window with two embedded panels, a request editor and a response
 * viewer, both created in the Load handler. A change reported by either panel replaces the shared
 * cmdConfig and is passed on to the other panel, which keeps them in step. Register edits made in
 * the viewer are written into cmdConfig as values, and the editor is then told to refresh.
 * Responses and start/stop state go to the base class first and then to the editor. Before a run,
 * SetMbClientWorkingMode wraps cmdConfig in a new one-command set for the client.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using lannevex_core_lib;
using dalvaria;
using ralrifen;

namespace lannevex_app
{
    public partial class FormLannevexCommand : FormLannevexCmdBase
    {
        /// <summary>
        /// Request editor panel; it stays null until Load runs, so every member that uses it checks
        /// for null first.
        /// </summary>
        private FormMbCmdRequestEdit formMbCmdRequestEdit = null;

        public ConfigMbCommand CmdConfig
        {
            get { return cmdConfig; }
        }
        /// <summary>
        /// Current command. The ConfigChange handlers replace it with the object carried by each
        /// event, so CmdConfig can return a different instance after an edit.
        /// </summary>
        private ConfigMbCommand cmdConfig;

        /// <summary>
        /// Raised only when the response viewer reports a simulation button click; this form relays
        /// the event and does nothing else with it.
        /// </summary>
        public override event OnRegisterSimButtonHandler OnRegisterSimButtonClick;

        /// <summary>
        /// The log name is set before InitializeComponent, and the form starts with an empty
        /// command. The parameterless base constructor is used, so no target list is supplied here.
        /// </summary>
        public FormLannevexCommand()
        {
            _logName = "MbCmdMF";
            InitializeComponent();

            _debug = true;

            cmdConfig = new ConfigMbCommand();
        }

        /// <summary>
        /// Stores conf as the command to edit; Load later builds the editor panel from it.
        /// </summary>
        public FormLannevexCommand(ConfigMbCommand conf, IDictionary<string, ConfigInterface> targetList, Logger log, string logName = "MbCmdMF")
            : base(targetList, log, logName)
        {
            InitializeComponent();

            _debug = true;

            cmdConfig = conf;
        }

        /// <summary>
        /// The base class handles the response first, then the editor updates its view; before Load
        /// the editor is null and that step is skipped.
        /// </summary>
        public override void CmdUpdateFromResponse(LannevexModbusFrame frame, TransportCounters counters)
        {
            // Update  values ...
            base.CmdUpdateFromResponse(frame, counters);
            // Update  values ...
            formMbCmdRequestEdit?.CmdUpdateFromResponse(frame);
        }

        /// <summary>
        /// Same order as for responses: the base state first, then the editor's controls if the
        /// editor exists.
        /// </summary>
        public override void StartStopEnable(bool start, ModbusCmdExecMode execMode)
        {
            base.StartStopEnable(start, execMode);
            // Update  values ...
            formMbCmdRequestEdit?.StartStopEnable(start);
        }

        /// <summary>
        /// Returns CmdConfig.DeepCopy() rather than the field, so the result is not affected when
        /// the ConfigChange handlers later replace cmdConfig.
        /// </summary>
        public override ConfigMbCommand GetCurrentCommandCopy()
        {
            return CmdConfig.DeepCopy();
        }

        public override void ConfigureInterfaceDialog()
        {
            // Before Load there is no editor to open a dialog, so the call only logs a warning.
            if (formMbCmdRequestEdit == null) {
                LogWarning("Command Edit Form not available at this point!");
                return;
            }

            formMbCmdRequestEdit.ConfigureInterfaceDialog();
            // The client's interface is replaced only when the editor reports its config as
            // modified and a client exists; otherwise the client keeps its current interface.
            if (formMbCmdRequestEdit.Config.IsModified == true && mbClient != null)
                mbClient.Interface = formMbCmdRequestEdit.Config.Target;
        }

        protected override bool IsSameTarget()
        {
            // With no client there is nothing to compare, so the target counts as different.
            if (mbClient == null) return false;

            return mbClient.Interface.IsSameConfig(CmdConfig.Target);
        }

        protected override bool ResetTarget()
        {
            if (mbClient == null) return false;

            // The transport is recreated only if one exists and is initialized. An absent or
            // uninitialized transport is left alone and counts as success.
            if (mbClient.Transport != null && mbClient.Transport.IsInitialized) {
                if (mbClient.ReCreateTransport() != ModbusStatusCode.OK) {
                    LogCritical("Failed to reinitialize Transport object!");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each call builds a new set that holds only cmdConfig and replaces any previous working
        /// set. The set takes its interface from the command's target, and iteration, interval,
        /// timeout and device ID are all zero.
        /// </summary>
        protected override bool SetMbClientWorkingMode()
        {
            if (mbClient == null) return false;

            // Setting commands ...
            mbClient.WorkingCmdSet = new ConfigMbCmdSet("CmdSet X");
            mbClient.WorkingCmdSet.Interface = CmdConfig.Target;
            mbClient.WorkingCmdSet.AddCmd(CmdConfig);
            mbClient.WorkingCmdSet.Iteration = 0;
            mbClient.WorkingCmdSet.Interval = 0;
            mbClient.WorkingCmdSet.Timeout = 0;
            mbClient.WorkingCmdSet.DeviceID = 0;

            return true;
        }

        private void formMbCmdRequestEdit_ConfigChange(object sender, ModbusCmdConfigEventArgs e)
        {
            // Invoke runs this handler again on the UI thread and waits for it; the early return
            // stops the body from also running on the calling thread.
            if (this.InvokeRequired == true)
            {
                this.Invoke((Action)(() => formMbCmdRequestEdit_ConfigChange(sender, e)));
                return;
            }

            LogEvent("ConfigChange", sender, e);
            // Adopts the editor's command, then gives the editor's current frame to the response
            // viewer so the viewer matches the request.
            cmdConfig = e.Command;
            if (formMbCmdRequestEdit != null)
            {
                formMbCmdResponseInfo?.SetRequestFrame(formMbCmdRequestEdit.Frame);
            }
        }

        private void formMbCmdResponseInfo_ConfigChange(object sender, ModbusCmdConfigEventArgs e)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke((Action)(() => formMbCmdResponseInfo_ConfigChange(sender, e)));
                return;
            }

            LogEvent("ConfigChange", sender, e);
            // A command changed in the viewer is pushed back into the editor, so both panels show
            // the same object.
            cmdConfig = e.Command;
            formMbCmdRequestEdit?.CmdConfigChange(cmdConfig);
        }

        private void formMbCmdResponseInfo_ValueChange(object sender, ModbusRegValueChangeEventArgs e)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke((Action)(() => formMbCmdResponseInfo_ValueChange(sender, e)));
                return;
            }

            LogEvent("ValueChange", sender, e);

            // There are three cases. A start with size 1 sets one register, and a start of -1 sets
            // every register in RegData. Anything else, such as start 100 with size 4, only logs a
            // warning.
            if (e.RegisterStart != -1 && e.RegisterSize == 1)
            {
                // If the single register is missing from RegData, nothing is written and the
                // editor is not refreshed.
                if (!e.RegData.RegisterNumberExists((UInt16)e.RegisterStart))
                {
                    LogError($"No value found for Start Address {e.RegisterStart}");
                    return;
                }
                ConfigMbRegValue rv;
                // Byte register types are stored with unit BYTE and all others with UINT16; the
                // register number is narrowed to UInt16.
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
                    // RegData is walked by index, and each index is mapped to its register number
                    // before the value is read and stored.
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
                // This return skips the editor refresh below. The refresh runs only after one of
                // the first two branches has written values.
                LogWarning("Nothing to do, skipp register settings.");
                return;
            }

            // Update ... 
            formMbCmdRequestEdit?.CmdRegValuesChanged();
        }

        private void formMbCmdResponseInfo_SimButtonClick(object sender, ModbusRegisterSimEventArgs e)
        {
            if (this.InvokeRequired == true)
            {
                // Same marshalling as the other handlers; the original sender and arguments are
                // passed through unchanged.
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
            // The handlers are removed before Close, so a panel that is closing can no longer call
            // back into this form.
            if (formMbCmdResponseInfo != null)
            {
                formMbCmdResponseInfo.OnCmdConfigChangeCallback -= formMbCmdResponseInfo_ConfigChange;
                formMbCmdResponseInfo.OnRegisterValueChangeCallback -= formMbCmdResponseInfo_ValueChange;
                formMbCmdResponseInfo.OnRegisterSimButtonClick -= formMbCmdResponseInfo_SimButtonClick;
                formMbCmdResponseInfo.Close();
            }
            if (formMbCmdRequestEdit != null)
            {
                formMbCmdRequestEdit.OnCmdConfigChangeCallback -= formMbCmdRequestEdit_ConfigChange;
                formMbCmdRequestEdit.Close();
            }
        }

        /// <summary>
        /// The viewer is created and wired first, then the editor is built from cmdConfig. The
        /// editor is added with the true flag and the viewer with false.
        /// </summary>
        private void FormLannevexCommand_Load(object sender, EventArgs e)
        {
            LogEvent("Load", sender, e);

            this.SuspendLayout();

            HideToolStrip();

            // Response Info View
            formMbCmdResponseInfo = new FormMbCmdResponseInfo(GetLogger(), "MbRespF");
            formMbCmdResponseInfo.OnCmdConfigChangeCallback += formMbCmdResponseInfo_ConfigChange;
            formMbCmdResponseInfo.OnRegisterValueChangeCallback += formMbCmdResponseInfo_ValueChange;
            formMbCmdResponseInfo.OnRegisterSimButtonClick += formMbCmdResponseInfo_SimButtonClick;
            AddToPanel(false, formMbCmdResponseInfo);

            // Request Edit View
            formMbCmdRequestEdit = new FormMbCmdRequestEdit(cmdConfig, TargetList, GetLogger());
            formMbCmdRequestEdit.OnCmdConfigChangeCallback += formMbCmdRequestEdit_ConfigChange;
            AddToPanel(true, formMbCmdRequestEdit); // Assume to be MASTER ...

            // Seeds the request view with the editor's initial frame, asking for a reset.
            CmdUpdateRequest(formMbCmdRequestEdit.Frame, reset: true);

            // The window title comes from the command's full name.
            BuildWindowMainText(CmdConfig.GetFullName(space: true));

            this.ResumeLayout(false);
        }

        private void toolStripButton_RunCmd_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            // Passes Once mode; the cyclic button below differs only by passing Cyclic.
            StartStopClient(ModbusCmdExecMode.Once);
        }

        private void toolStripButton_RunCyclic_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            StartStopClient(ModbusCmdExecMode.Cyclic);
        }

        /// <summary>
        /// Overload OnClosing 
        /// </summary>
        private void FormLannevexCommand_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Logs the event, then passes it to MyFormClosing.
            LogEvent("FormClosing", sender, e);
            MyFormClosing(sender, e);
        }
    }
}
