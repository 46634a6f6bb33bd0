/*
 * Displays one Modbus request frame and its response. SetRequestFrame stores the request, drops
 * any earlier response, selects the command's swap and unit type in the toolbar and fills the
 * request register view. SetResponseFrame then stores the response and renders the status text,
 * the decoded values and the response register view. Both frames, and the command configuration
 * reached through the request frame, are state shared by the helpers; while no request frame is
 * known, CmdConfig is null and the steps that need it do nothing. Swap or unit changes in the
 * toolbar are written into that configuration, announced through OnCmdConfigChangeCallback and,
 * where possible, applied to the response on screen.
 */
using dalvaria;
using System;
using System.Windows.Forms;

using lannevex_core_ui_lib;

namespace ralrifen
{
    public partial class FormMbCmdResponseInfo : FormLannevexBase
    {
        /// <summary>
        /// TX Request Frame
        /// </summary>
        protected LannevexModbusFrame _frame;
        /// <summary>
        /// RX Response Frame
        /// </summary>
        protected LannevexModbusFrame? _respFrame;

        /// <summary>
        /// Starts false, so responses are ignored until the Load handler sets it from the toggle
        /// button. After that it stays equal to the inverse of the button's Checked state: the
        /// button flips Checked on click, and the Click handler flips this field.
        /// </summary>
        protected bool _autoUpdate = false;

        #region  MbCmdConfigInfo

        /// <summary>
        /// Configuration of the command behind the current request frame. It is null while no
        /// request frame is set, and the helpers that read or change it check for null first.
        /// </summary>
        public ConfigMbCommand? CmdConfig { get => _frame?.CmdConfig; }

        /// <summary>
        /// Read-only view of whether incoming responses are displayed; only the toolbar toggle and
        /// the Load handler change it.
        /// </summary>
        public bool AutoUpdate { get => _autoUpdate; }

        /// <summary>
        /// Event delegate for OnRegisterValueChange
        /// </summary>
        /// <param name="args"></param>
        public delegate void OnRegisterValueChangeHandler(object sender, ModbusRegValueChangeEventArgs args);

        /// <summary>
        /// OnRegisterValueChange event
        /// </summary>
        public event OnRegisterValueChangeHandler? OnRegisterValueChangeCallback;

        /// <summary>
        /// Event delegate for OnRegisterSimButtonClick
        /// </summary>
        /// <param name="e"></param>
        public delegate void OnRegisterSimButtonHandler(object sender, ModbusRegisterSimEventArgs e);

        /// <summary>
        /// OnRegisterSimButtonClick event
        /// </summary>
        public event OnRegisterSimButtonHandler? OnRegisterSimButtonClick;

        #endregion MbCmdConfigInfo
        #region MbCmdConfigChange

        /// <summary>
        /// Event delegate for OnCmdConfigChange
        /// </summary>
        /// <param name="args"></param>
        public delegate void OnCmdConfigChangeHandler(object sender, ModbusCmdConfigEventArgs args);
        /// <summary>
        /// OnCmdConfigChange event
        /// </summary>
        public event OnCmdConfigChangeHandler? OnCmdConfigChangeCallback;

        #endregion MbCmdConfigChange

        #region Constructor
        /// <summary>
        /// Unlike the logger-sharing constructor, this one subscribes to none of the request view's
        /// events, so register edits in that view raise none of this form's events.
        /// </summary>
        public FormMbCmdResponseInfo()
        {
            _logName = "MbRespF";

            InitializeComponent();

            _debug = true;

            userControl_MbRegister_Request.SetLogger(base.GetLogger());
            userControl_MbRegister_Request.RegisterSizeConfigEnabled(false);

            // The response view gets start/stop enabled and its size configuration and control
            // elements switched off, leaving it as a read-out of the received registers.
            userControl_MbRegister_Response.SetLogger(base.GetLogger());
	        userControl_MbRegister_Response.StartStopEnable(true);
            userControl_MbRegister_Response.RegisterSizeConfigEnabled(false);
            userControl_MbRegister_Response.RegisterControlElementsVisible(false);

            base.LogTrace($"Initialize '{this.Text}' Components done!");

        }

        /// <summary>
        /// Shared Logger instance from parent
        /// </summary>
        /// <param name="log">The shared Logger instance</param>
        /// <param name="logName">Name of logfile if Logger was not initialized!</param>
        public FormMbCmdResponseInfo(lannevex_core_lib.Logger log, string logName = "MbRespF")  : base(log, logName)
        {
            InitializeComponent();

            _debug = true;

            // Both register views share the parent's logger under separate names, so their log
            // lines can be told apart.
            userControl_MbRegister_Request.SetLogger(log, "TxRegV");
	        userControl_MbRegister_Request.RegisterSizeConfigEnabled(false);
            // Register start and size edits in the request view are written into the command
            // configuration. Value changes and simulation button clicks are re-raised to this
            // form's subscribers.
            userControl_MbRegister_Request.OnRegisterConfigChangeCallback += new UserControl_MbRegister.OnRegisterConfigChangeHandler(MbRegisterView_ConfigChange);
            userControl_MbRegister_Request.OnRegisterValueChangeCallback += new UserControl_MbRegister.OnRegisterValueChangeHandler(MbRegisterView_ValueChange);
            userControl_MbRegister_Request.OnRegisterSimButtonClick += new UserControl_MbRegister.OnRegisterSimButtonHandler(MbRegisterView_SimButtonClick);

            userControl_MbRegister_Response.SetLogger(log, "RxRegV");
	        userControl_MbRegister_Response.StartStopEnable(true);
            userControl_MbRegister_Response.RegisterSizeConfigEnabled(false);
            userControl_MbRegister_Response.RegisterControlElementsVisible(false);

            base.LogTrace($"Initialize '{this.Text}' Components done!");

        }

        #endregion Constructor

        #region Public

        public void StartStopEnable(bool start)
        {
        }


        /// <summary>
        /// Show error message
        /// </summary>
        /// <param name="status"></param>
        /// <param name="statusStr"></param>
        public void ShowErrorMsg(ModbusStatusCode status, string statusStr)
        {
            // A null, empty or whitespace message leaves both text boxes unchanged; otherwise the
            // basic view and the full view show the same message.
            if (string.IsNullOrWhiteSpace(statusStr))
                return;

            this.textBox_RespBasic.Text = statusStr;
            this.textBox_RespFull.Text = textBox_RespBasic.Text;
        }

        /// <summary>
        /// Update Request Frame Info
        /// </summary>
        /// <param name="frame">Command frame</param>
        public void SetRequestFrame(LannevexModbusFrame frame)
        {
            LogTrace($"SetRequestFrame( {frame} )");

            // Only request PDUs are accepted; a response frame throws ArgumentOutOfRangeException
            // before any state is touched.
            if (!frame.IsRequestPdu)
                throw new ArgumentOutOfRangeException($"Request Frame expected! Got: {frame}");

            this._frame = frame;
            // The earlier response is dropped so it is never shown against a new request.
            // UpdateResponseView and InitializeResponseRegView do nothing until SetResponseFrame
            // supplies a new one.
            this._respFrame = null;

            InitializeFromCmdConfig();

            this.textBox_RespBasic.Text = "Waiting for Response ...";
            this.textBox_RespFull.Text = textBox_RespBasic.Text;

        }

        /// <summary>
        /// Update Response Info
        /// </summary>
        /// <param name="frame">Response frame</param>
        public void SetResponseFrame(LannevexModbusFrame frame)
        {
            LogTrace($"SetResponseFrame( {frame} )");

            // While auto update is off, the frame is dropped before any check, so the displayed
            // response stays as it is. This also holds before the Load handler has run.
            if (!_autoUpdate) return;

            if (frame.IsRequestPdu)
                throw new ArgumentOutOfRangeException($"Response Frame expected! Got: {frame}");

            // The request linked to the response replaces the stored one, so CmdConfig and the
            // counters follow the command that produced this response. Without a link, the
            // previous request stays.
            if(frame.RelatedFrame != null)
                this._frame = frame.RelatedFrame;

            this._respFrame = frame;

            UpdateCmdCounters();
            UpdateResponseView();
        }

        #endregion Public

        #region Protected

        protected void UpdateResponseView()
        {
            if (_respFrame == null)
                return;

            // The full view starts with the same summary text and then appends the detailed
            // decoding.
            this.textBox_RespBasic.Text = BuildResponseInfoTextBasic(_respFrame);
            this.textBox_RespFull.Text = textBox_RespBasic.Text;
            this.textBox_RespFull.Text += BuildResponseInfoTextDetails(_respFrame);

            InitializeResponseRegView();

            // Write PDUs show both panels, the response on top and the request below; for any
            // other PDU only the response panel stays visible.
            if (_respFrame.ADU.PDU.IsWritePdu)
            {
                this.splitContainer_Main.Panel1Collapsed = false;
                this.splitContainer_Main.Panel2Collapsed = false;
            }
            else
            {
                // Collapse splitter display TxRegisterView
                this.splitContainer_Main.Panel1Collapsed = false;
                this.splitContainer_Main.Panel2Collapsed = true;
            }

        }
        #region  helper

        /// <summary>
        /// Brings the toolbar selections, the request register view, the panel layout and the
        /// counters in line with the current configuration; it does nothing without one.
        /// </summary>
        protected void InitializeFromCmdConfig()
        {
            LogTrace($"InitalizeFromCmdConfig: {CmdConfig}");

            if (CmdConfig == null)
                return;

            // The selections below are made between EnableUserEvents(false) and
            // EnableUserEvents(true); the combo handlers act only while _userChangeEvent is true.
            base.EnableUserEvents(false);

            selectModbusSwapComboBox();
            selectModbusUnitTypeComboBox();

            InitializeRequestRegView();
	        // The response panel stays hidden until a response arrives; UpdateResponseView shows
	        // it again. The request panel is shown first: a panel is not collapsed while the other one is.
	        this.splitContainer_Main.Panel2Collapsed = false;
	        this.splitContainer_Main.Panel1Collapsed = true;

            // Refreshes the title and counter label for the newly set command.
            UpdateCmdCounters();

            base.EnableUserEvents(true);
        }

        protected void InitializeRequestRegView()
        {
            if (_frame == null)
                return;

            // Logs the register type, first register number and length of the request data, then
            // rebuilds the request view from the whole frame.
            LogTrace($"InitializeRequestRegView: {_frame.GetRegisterData().RegisterType} Start {_frame.GetRegisterData().MinRegNumber} Length {_frame.GetRegisterData().Length}");
            this.userControl_MbRegister_Request.RebuildMbRegisterView(_frame);
        }

        protected void InitializeResponseRegView()
        {
            if (_respFrame == null)
                return;

            LogTrace($"InitializeResponseRegView: {_respFrame.GetRegisterData().RegisterType} Start {_respFrame.GetRegisterData().MinRegNumber} Length {_respFrame.GetRegisterData().Length}");
            // The response view is rebuilt from the response frame, so it reflects that frame's
            // current swap and unit type.
            this.userControl_MbRegister_Response.RebuildMbRegisterView(_respFrame);
        }

        /// <summary>
        /// Output response and status information
        /// </summary>
        /// <param name="frameResponse"></param>
        protected string BuildResponseInfoTextBasic(LannevexModbusFrame frameResponse)
        {
            // The first line carries the receive time, transaction id and status. The round trip
            // follows, with the command's average only when a configuration is attached. The
            // status text is added only for non-OK results, and the raw frame hex only when raw
            // bytes exist.
            string output =$"{frameResponse.RxMsgTime} Response [{frameResponse.TransactionId}] {frameResponse.GetStatus()}! ";

            output += $"{System.Environment.NewLine}Round Trip {frameResponse.TxRxRoundTrip} ms ";

            if (frameResponse.CmdConfig != null)
                output += $"({frameResponse.CmdConfig.Counters.TxRxRoundTripAvgToString()})"+System.Environment.NewLine;

            if (frameResponse.GetStatus() != ModbusStatusCode.OK)
                output += $"{frameResponse.GetStatusStr()} " + System.Environment.NewLine;


            if (frameResponse.ADU.RawMbFrameBytes != null)
                output += $"Raw Msg : {frameResponse.ToHexString(frameResponse.ADU.RawMbFrameBytes)} " + System.Environment.NewLine;

            return output;
        }

        protected string BuildResponseInfoTextDetails(LannevexModbusFrame frameResponse)
        {
            // Without raw frame bytes, only a "No response data available!" line is returned.
            string output = "";

            if (frameResponse.ADU.RawMbFrameBytes != null)
            {
                // Frames carrying an exception (other than EX_NONE) get only the exception, device
                // ID and function code; the full decoding of registers and ADU/PDU bytes is shown
                // only for EX_NONE.
                if (frameResponse.Exception != ModbusException.EX_NONE)
                {
                    output += $"Exception: {frameResponse.Exception} ({(int)frameResponse.Exception}) {System.Environment.NewLine}";

                    output += $"Device ID: {frameResponse.ADU.DeviceID}; {System.Environment.NewLine}";
                    output += $"Fn Code : {frameResponse.FnCode} ({(int)frameResponse.FnCode}) {System.Environment.NewLine}";

                }
                else
                {
                    // Response Framework Info: Transaction Id, Data, ...
                    output += $"Swap: {frameResponse.Swap} \r\n";

                    // Full decoding order: swap, register data hex, per-unit values, ADU and PDU
                    // hex with the PDU type, then transaction id, protocol id and message length,
                    // and finally device id and function code.
                    output += $"Register: {frameResponse.ToHexString(frameResponse.ADU.GetPduData())}  " + System.Environment.NewLine;
                    output += BuildResponseTextValues(frameResponse);
                    output += System.Environment.NewLine;

                    output += $"ADU : {frameResponse.AduToHexString()} " + System.Environment.NewLine;
                    output += $"PDU : {frameResponse.PduToHexString()} " + System.Environment.NewLine;
                    output += $"{frameResponse.ADU.PDU.GetType()} {System.Environment.NewLine}";

                    output += $"Tran. ID: {frameResponse.TransactionId}; ";
                    output += $"Prot. ID: {frameResponse.ProtocolId}; ";
                    output += $"Msg Len.: {frameResponse.GetAduParamLength()} {System.Environment.NewLine}";

                    output += $"Device ID: {frameResponse.ADU.DeviceID}; ";
                    output += $"Fn Code : {frameResponse.FnCode} ({(int)frameResponse.FnCode})  {System.Environment.NewLine}";

                }
            }
            else
            {
                output += $"No response data available!";
            }

            return output;
        }

        protected string BuildResponseTextValues(LannevexModbusFrame frame)
        {
            string resultText = string.Empty;

            // Splits the register range into units of regUnitCount registers. For example, start
            // 100, quantity 4 and a two-register unit give the rows [100 - 101] and [102 - 103],
            // each decoded as big-endian, little-endian and native.
            ushort regUnitCount = (ushort)DalvaRia.UnitTypeRegisterCount(frame.UnitType);
            ushort regQuantaty = (ushort)frame.GetRegisterQuantity();
            ushort regOffset = (ushort)frame.GetRegisterStartAddress();
            ushort regUnitEnd = (ushort)(regOffset + regUnitCount);

            resultText += $"Unit Type: {frame.UnitType}; Register count per Unit: {regUnitCount} {Environment.NewLine}";

            // An empty register block gets a note and no value rows.
            if (frame.GetRegisterData().Length <= 0)
            {
                resultText += $"Empty Register Data DB! Nothing to do{Environment.NewLine}";
                return resultText;
            }

            // Any exception while reading a unit is logged as a warning and ends the rows with a
            // note; rows built before it remain in the text.
            try
            {
                // left is the offset within the block and advances one whole unit per row. With
                // quantity 5 and unit size 2 it takes 0, 2 and 4, so the last row covers registers
                // 104 - 105 from start 100.
                for (ushort left= 0; left < regQuantaty; left += regUnitCount)
                {
                    ushort unitRegisterStart = (ushort)(regOffset + left);
                    regUnitEnd = (ushort)(unitRegisterStart + regUnitCount -1);

                    LogDebug($"Register {left}; (Full Reg Size {regQuantaty}) Unit Size ({regUnitCount}) [{unitRegisterStart} - {regUnitEnd}]");
                    resultText += $"Value {left} [{unitRegisterStart} - {regUnitEnd}] [{DalvaRia.ToHexString(frame.ADU.GetRegisterBytes(unitRegisterStart, regUnitCount))}]: {Environment.NewLine}";
                    resultText += $" * Big Endian: [{frame.GetRegisterValueByUnit(unitRegisterStart, true)}]; Little Endian: [{frame.GetRegisterValueByUnit(unitRegisterStart, false)}]; ";
                    resultText += $"Nativ Endian [{frame.GetRegisterValueByUnit(unitRegisterStart)}] {Environment.NewLine}";

                }
            }
            catch (System.Exception e)
            {
                LogWarning(e.Message);
                resultText += $"{Environment.NewLine}Invalid Unit Size for selected registers!{Environment.NewLine}";
            }

            return resultText;
        }

        protected void ResetCmdCounters()
        {
            // The counters are reset only when a configuration exists, but the display is
            // refreshed either way.
            if (CmdConfig != null)
                CmdConfig.Counters.ResetCouterValues(true);

            UpdateCmdCounters();
        }

        protected void UpdateCmdCounters()
        {
            if (_frame == null)
                return;

            if (CmdConfig != null)
            {

                // BuildWindowMainText overwrites the group box caption with the form text, so the
                // last receive time has to be appended after it.
                BuildWindowMainText($"ID: {CmdConfig.DeviceID} (FN {(byte)CmdConfig.FunctionCode}) - {CmdConfig.GetFullName(true)}", false);
                this.groupBox_Stats.Text += $" {CmdConfig.Counters.LastRxMsgTime}";
                this.label_ConCounter.Text = StatsToString(CmdConfig.Counters, true);
            }
            else
            {
                // Without a configuration, the title is cleared and the counter label falls back
                // to its placeholder.
                BuildWindowMainText(String.Empty, true);
                this.label_ConCounter.Text = "[...]";
            }
        }

        protected string StatsToString(TransportCounters stats, bool ecounter)
        {
            string str = "";
            // With ecounter set, the breakdown by receive, transmit, timeout, protocol exception,
            // frame, CRC, sequence and protocol errors is appended only when the error total is
            // non-zero.
            if(ecounter)
            {
                str = $"[TX: {stats.TxMsg}] [RX: {stats.RxMsg}] [Errors: {stats.Errors}] ";

                if (stats.Errors != 0)
                {
                    str += $"E [rx {stats.RxError}, tx {stats.TxError}, t {stats.Timeouts}, e {stats.ProtocolExceptions} - (f {stats.FrameError}, c {stats.CrcError}) - (s {stats.SequenceError}, p {stats.ProtocolError})]";
                }
            }
            else
            {
                str = $"[TX: {stats.TxMsg}] [RX: {stats.RxMsg}] [Errors: {stats.Errors}]";
            }

            return str;
        }

        protected string BuildWindowMainText(string txt, bool clear = false)
        {
            // The title is built by the base class with the "Cmd" prefix; the form's current text
            // is then copied into the group box caption.
            string title = BuildWindowMainTextBase("Cmd", txt, clear);

            this.groupBox_Stats.Text = this.Text;

            return title;
        }


        #endregion helper

        #region  TriggerEvents
        protected void TriggerCmdConfigChangeEvent()
        {
	        // No event is raised while there is no configuration.
	        if (CmdConfig == null)
	            return;

            OnCmdConfigChangeCallback?.Invoke(this, new ModbusCmdConfigEventArgs(CmdConfig));
        }
        #endregion TriggerEvents
        #region  ModbusComboxHelpers
        private void initializeModbusSwapComboBox()
        {
	        LogTrace("initializeModbusSwapComboBox()");

	        // The list is cleared first, so repeated calls do not duplicate entries. Each item
	        // shows the enum name with its number and carries the enum value that the handlers
	        // read back.
	        this.toolStripComboBox_MbSwap.Items.Clear();

	        foreach (ModbusRegisterSwapType swapType in System.Enum.GetValues(typeof(ModbusRegisterSwapType)))
	        {
	            ComboBoxItem CustomIt = new ComboBoxItem($"{System.Enum.GetName(typeof(ModbusRegisterSwapType), swapType)} ({(int)swapType})", swapType);
	            this.toolStripComboBox_MbSwap.Items.Add(CustomIt);
	        }

	        selectModbusSwapComboBox();
        }

        /// <summary>
        /// Select current value in ComboBox
        /// </summary>
        private void selectModbusSwapComboBox()
        {
	        // Without a configuration, the selection is left unchanged, for example when the form
	        // loads before any request frame is set.
	        if (this.CmdConfig == null)
	            return;

	        foreach (ComboBoxItem item in this.toolStripComboBox_MbSwap.Items)
	        {
	            // The first item whose value equals the configured default swap is selected; with
	            // no match the previous selection stays.
	            if (item.Value != null && (ModbusRegisterSwapType)item.Value == CmdConfig.DefaultSwap)
	            {
	                this.toolStripComboBox_MbSwap.SelectedItem = item;
	                LogTrace($"ComboBox: Selecting {this.toolStripComboBox_MbSwap.SelectedItem}");
	                break;
	            }
	        }
	        return;
        }

        private void initializeModbusUnitTypeComboBox()
        {
	        LogTrace("initializeModbusUnitTypeComboBox()");

	        this.toolStripComboBox_UnitType.Items.Clear();
	        foreach (RegisterUnitType utType in System.Enum.GetValues(typeof(RegisterUnitType)))
	        {
	            ComboBoxItem CustomIt = new ComboBoxItem($"{System.Enum.GetName(typeof(RegisterUnitType), utType)} ({(int)utType})", utType);
	            this.toolStripComboBox_UnitType.Items.Add(CustomIt);
	        }

	        selectModbusUnitTypeComboBox();
        }

        /// <summary>
        /// Select current value in ComboBox
        /// </summary>
        private void selectModbusUnitTypeComboBox()
        {
	        if (this.CmdConfig == null)
	            return;

	        foreach (ComboBoxItem item in this.toolStripComboBox_UnitType.Items)
	        {
	            // Same matching as for swap: the first item equal to the configured default unit
	            // is selected, otherwise the selection is kept.
	            if (item.Value != null && (RegisterUnitType)item.Value == CmdConfig.DefaultUnit)
	            {
	                this.toolStripComboBox_UnitType.SelectedItem = item;
	                LogTrace($"ComboBox: Selecting {this.toolStripComboBox_UnitType.SelectedItem}");
	                break;
	            }
	        }
        }

        #endregion ModbusDisplayHelpers

        #endregion Protected

        private void ToggleAutoUpdate()
        {
            // Paused state turns both text boxes GhostWhite and shows the play image. Running
            // state restores the window colour and the pause image, which is also the designer's
            // initial image.
            if (_autoUpdate) {
                _autoUpdate = false;
                this.textBox_RespBasic.BackColor = System.Drawing.Color.GhostWhite;
                this.textBox_RespFull.BackColor = System.Drawing.Color.GhostWhite;
                this.toolStripButton_AutoUpdate.Image = global::ralrifen.Properties.Resources.control_play;

            } else {
                _autoUpdate = true;
                this.textBox_RespBasic.BackColor = System.Drawing.SystemColors.Window;
                this.textBox_RespFull.BackColor = System.Drawing.SystemColors.Window;
                this.toolStripButton_AutoUpdate.Image = global::ralrifen.Properties.Resources.control_pause;
            }
        }

        #region Eventhandler
        /// <summary>
        /// Take over register start and size changed in the request register view
        /// </summary>
        private void MbRegisterView_ConfigChange(object sender, ModbusRegConfigChangeEventArgs e)
        {

            // Called from another thread, the handler re-runs itself on the UI thread through
            // Invoke and returns, so the configuration and the controls are only touched there.
            if (base.InvokeRequired)
                { Action safeAction = delegate { MbRegisterView_ConfigChange(sender, e); }; base.Invoke(safeAction); return; }

            base.LogEvent("ConfigChange",sender, e);

            if(CmdConfig == null)
                return;

            // Start and size from the request view become the command's register address and
            // quantity, cast to ushort.
            CmdConfig.RegisterAddress = (ushort)e.RegisterStart;
            CmdConfig.Quantity = (ushort)e.RegisterSize;

            // Save User settings for multiple cmd repeats
            TriggerCmdConfigChangeEvent();
        }

        private void MbRegisterView_ValueChange(object sender, ModbusRegValueChangeEventArgs e)
        {
            // Same UI-thread marshalling as for config changes.
            if (base.InvokeRequired)
                { Action safeAction = delegate { MbRegisterView_ValueChange(sender, e); }; base.Invoke(safeAction); return; }

            // The original sender, the request register view, is passed on to subscribers rather
            // than this form.
            base.LogEvent("ValueChange",sender, e);
            // Trigger Parent event
            OnRegisterValueChangeCallback?.Invoke(sender, e);
        }

        private void MbRegisterView_SimButtonClick(object sender, ModbusRegisterSimEventArgs e)
        {
            if (base.InvokeRequired)
                { Action safeAction = delegate { MbRegisterView_SimButtonClick(sender, e); }; base.Invoke(safeAction); return; }

            // The click is re-raised to subscribers with the request view as sender.
            base.LogEvent("SimButtonClick",sender, e);
            // Trigger Parent event
            OnRegisterSimButtonClick?.Invoke(sender, e);
        }

        #region RibbonMenuItems
        private void FormMbCmdResponseInfo_Load(object sender, EventArgs e)
        {
            base.LogEvent("Load",sender, e);
            // Both combo lists and the counters are filled with user events disabled.
            base.EnableUserEvents(false);
            BuildWindowMainText(string.Empty, true);

            initializeModbusSwapComboBox();
            initializeModbusUnitTypeComboBox();

            UpdateCmdCounters();

            // The toggle starts unchecked, so auto update is on and responses are displayed from
            // the start.
            _autoUpdate = !this.toolStripButton_AutoUpdate.Checked;

            base.EnableUserEvents(true);
        }

        private void toolStripButton_ResetCounter_Click(object sender, EventArgs e)
        {
            LogEvent("Click",sender, e);
            ResetCmdCounters();
        }

    #endregion RibbonMenuItems

        #region  ComboBox_Events
        private void toolStripComboBox_MbSwap_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns while user events are disabled; otherwise it writes the chosen swap into the
            // configuration and notifies listeners.
            base.LogEvent("SelectedIndexChanged",sender, e, $"_userChangeEvent={_userChangeEvent}");

            if(_userChangeEvent == false)
                return;

            ComboBoxItem comboItem = (ComboBoxItem)((ToolStripComboBox)sender).SelectedItem;

            if(comboItem.Value == null)
                return;

            if(CmdConfig == null)
                return;

            CmdConfig.DefaultSwap = (ModbusRegisterSwapType)comboItem.Value;

            // Save User settings for multiple cmd repeats
            TriggerCmdConfigChangeEvent();

            // The shown response is re-decoded only while auto update is off; with auto update on,
            // it stays until the next response replaces it.
            if(_respFrame == null)
                return;

            // Only response detail view needs update
            if(!_autoUpdate)
            {
                _respFrame.Swap = CmdConfig.DefaultSwap;
                if(_respFrame.ADU.RawMbFrameBytes != null)
                {
                    // Response data are reloaded from the raw frame before swapping, so the new
                    // swap starts from the received bytes.
                    _respFrame.ADU.SetResponseData(_respFrame.ADU.RawMbFrameBytes);
                    _respFrame.ADU.SwapRegisterValues(_respFrame.Swap);
                }

                UpdateResponseView();
            }


        }

        private void toolStripComboBox_UnitType_SelectedIndexChanged(object sender, EventArgs e)
        {
            base.LogEvent("SelectedIndexChanged",sender, e, $"_userChangeEvent={_userChangeEvent}");

            if(_userChangeEvent == false)
                return;

            ComboBoxItem comboItem = (ComboBoxItem)((ToolStripComboBox)sender).SelectedItem;

            if(comboItem.Value == null)
                return;

            if(CmdConfig == null)
                return;

            CmdConfig.DefaultUnit = (RegisterUnitType)comboItem.Value;
            // Save User settings for multiple cmd repeats
            TriggerCmdConfigChangeEvent();

            if(_respFrame == null)
                return;

            // Unlike the swap, a unit change refreshes the shown response regardless of auto
            // update, but only when the unit actually differs.
            if (_respFrame.UnitType != CmdConfig.DefaultUnit)
            {
                _respFrame.UnitType = CmdConfig.DefaultUnit;
                UpdateResponseView();
            }
        }

        #endregion ComboBox_Events

        private void toolStripButton_AutoUpdate_Click(object sender, EventArgs e)
        {
            LogEvent("Click",sender, e);
            // Runs after the click has toggled the button's Checked state, keeping _autoUpdate
            // equal to its inverse.
            this.ToggleAutoUpdate();
        }

        #endregion Eventhandler
    }
}
