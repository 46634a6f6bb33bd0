/*
 * Edits one Modbus command configuration in a Windows form: it copies the ConfigMbCommand fields
 * into text, numeric and combo box controls, writes each user edit back into that configuration,
 * rebuilds the request frame from it through DalvaRia.GetRequestFrameTemplate and shows the frame
 * as hex text together with CRC, function code and length. The Load handler fills the combo lists,
 * LoadConfig copies the configuration into the controls, and UpdateRequestFrameFields rebuilds the
 * frame and can raise OnCmdConfigChangeCallback. Every method shares cmdConfig, mbReqFrame and the
 * base class flag _userChangeEvent, which EnableUserEvents switches off while code sets controls
 * so that guarded handlers ignore those changes. Outside callers push state in through
 * CmdConfigChange, CmdRegValuesChanged, CmdUpdateFromResponse and StartStopEnable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;

namespace ralrifen;

/// <summary>
/// Modbus Command Editor Form
/// </summary>
public class FormMbCmdRequestEdit : FormLannevexBase {

    #region Properties

    /// <summary>
    /// Candidate targets for the target combo box, keyed by name; while it is null the combo offers
    /// only the command's own Target.
    /// </summary>
    protected IDictionary<string, dalvaria.ConfigInterface> targetList;

    /// <summary>
    /// Modbus Communication Target Configuration
    /// </summary>
    public IDictionary<string, dalvaria.ConfigInterface> TargetList {
        get { return targetList; }
        // Goes through SetTargetList so that assigning a new map also rebuilds the combo box
        // items.
        set { SetTargetList(value); }
    }

    /// <summary>
    /// Modbus Command Configuration
    /// </summary>
    protected ConfigMbCommand cmdConfig;

    /// <summary>
    /// Modbus Protocol Transaction Numbner
    /// </summary>
    public UInt16 TransactionId {
        // Reads the control, not cmdConfig; the control's range of 0 to 0xFFFF keeps the cast to
        // UInt16 lossless.
        get { return (UInt16)this.numericUpDown_TransID.Value; }
        // Setting the control fires its ValueChanged handler, which copies the value into
        // cmdConfig.TransactionID only while user events are enabled.
        set { this.numericUpDown_TransID.Value = (decimal)value; }
    }

    /// <summary>
    /// Modbus Modbus Request (Frame)
    /// </summary>
    protected LannevexModbusFrame mbReqFrame;


    /// <summary>
    /// Change Event Handler for Config Change
    /// </summary>
    public virtual event OnCmdConfigChangeHandler? OnCmdConfigChangeCallback;

    /// <summary>
    /// Handler signature for Config Change
    /// </summary>
    public delegate void OnCmdConfigChangeHandler(object sender, ModbusCmdConfigEventArgs args);

    /// <summary>
    /// The Modbus Frame
    /// </summary>
    public LannevexModbusFrame Frame { get { return mbReqFrame; } }

    /// <summary>
    /// Current Configuration
    /// </summary>
    public ConfigMbCommand Config { get { return cmdConfig; } }
    #endregion

    /// <inerhitdoc/>
    public FormMbCmdRequestEdit() {
        // The parameterless constructor does not pass a log name to the base, so the name is
        // assigned directly here.
        _logName = "MbCmdF";
       
        // Call Initialize Components
        InitializeComponent();

        // enable debug output
        _debug = true;

        // Create a new empty Configuration
        cmdConfig = new ConfigMbCommand();

        // forcket to update all associated field data
        mbReqFrame = DalvaRia.GetRequestFrameTemplate(cmdConfig, GetLogger());

        LogTrace($"Initialize '{this.Text}' Components done!");
    }

    /// <summary>
    /// FormConstructor with properly initialized Data
    /// </summary>
    /// <param name="conf">ConfigMbCommand</param>
    /// <param name="targetList">target interface list</param>
    /// <param name="log">Logger</param>
    public FormMbCmdRequestEdit(ConfigMbCommand conf, IDictionary<string, dalvaria.ConfigInterface> targetList, Logger log)
        : base(log, "MbCmdF") {

        // Call Initialize Components
        InitializeComponent();

        // enable debug output
        _debug = true;

        // Save Configuration
        this.cmdConfig = conf;

        // Save ComboBox Select List over Proprety
        this.TargetList = targetList;

        // forcket to update all associated field data
        this.mbReqFrame = DalvaRia.GetRequestFrameTemplate(cmdConfig, GetLogger());

        // cmdConfig is assigned before TargetList because the TargetList setter rebuilds the combo
        // box, and with a null map that rebuild reads cmdConfig.Target.
        LogTrace($"Initialize '{this.Text}' Components done!");
    }


    /// <summary>
    /// Enable or Disable controls not change-able by running 
    /// </summary>
    /// <param name="start">true if start, false if stop</param>
    public void StartStopEnable(bool start) {
        // While a command runs, the target combo and its config button are locked so the target
        // cannot be swapped mid-run; every other control stays as it is.
        if (start) {
            // disable selection buttons
            comboBox_IntfSelect.Enabled = false;
            button_IntfConfig.Enabled = false;
        } else {
            // enable selection button
            comboBox_IntfSelect.Enabled = true;
            button_IntfConfig.Enabled = true;
        }
    }


    /// <summary>
    /// Update CMD Values from Response
    /// </summary>
    /// <param name="frame"></param>
    public void CmdUpdateFromResponse(LannevexModbusFrame frame) {

        // disable events from commands
        EnableUserEvents(false);

        // update only transaction ID
        TransactionId = frame.TransactionId;
        // Events are off, so the TransID handler returns early and cmdConfig.TransactionID keeps
        // its value; only the existing frame object is patched, and the next BuildRequestFrame
        // rebuilds it from cmdConfig again.
        mbReqFrame.TransactionId = TransactionId;
        updateRequestHexText();

        // re-enable events for commands 
        EnableUserEvents(true);

    }

    /// <summary>
    /// Configuration Change
    /// </summary>
    /// <param name="cmdC"></param>
    public void CmdConfigChange(ConfigMbCommand cmdC) {

        // Replaces the configuration reference but refreshes only the swap and unit combos; the
        // other fields and the frame are not reloaded here.
        LogTrace($"CmdConfigChange({cmdC})");

        // disable events from commands
        bool enableEvents = EnableUserEvents(false);

        // update configuration
        cmdConfig = cmdC;

        // update swap
        selectModbusSwapComboBox();

        // update  unit type
        selectModbusUnitTypeComboBox();

        // re-enable events for commands 
        EnableUserEvents(enableEvents);
    }

    /// <summary>
    /// called if the buffer register values change
    /// </summary>
    public void CmdRegValuesChanged() {

        // Rebuilds the frame from the current cmdConfig and redraws the hex text, but leaves the
        // CRC, function and length fields as they were.
        LogTrace($"CmdRegValuesChanged()");

        // disable events from commands
        bool enableEvents = EnableUserEvents(false);

        // updat frame
        BuildRequestFrame();

        // update Frame Text
        updateRequestHexText();

        // re-enable events for commands 
        EnableUserEvents(enableEvents);
    }


    /// <summary>
    /// Show a dialog to configure Target Interface
    /// </summary>
    public void ConfigureInterfaceDialog() {
        try {
            // Cleared before the dialog opens; after OK, the dialog's NewConfig.IsModified alone
            // decides whether the target is replaced.
            cmdConfig.Target!.IsModified = false;

            using FormInterfaceConfig f = new FormInterfaceConfig(cmdConfig.Target!, true, GetLogger());
            f.SetInterfaceToRunningMode(false);

            // set window position
            f.StartPosition = FormStartPosition.CenterParent;

            if (f.ShowDialog() == DialogResult.OK) {
                if (!f.NewConfig!.IsModified) {
                    LogInfo("Nothing Modified, skip reconfiguration!");
                    return;
                }

                LogInfo("Interface configuration modified!");
                LogDebug($"Old: {cmdConfig.Target}");
                LogDebug($"New: {f.NewConfig}");

                // replace Target with a copy
                cmdConfig.Target = f.NewConfig!.DeepCopy();
                // The command takes a deep copy of the dialog result, not the dialog's own object,
                // and is flagged as modified.
                cmdConfig.IsModified = true;

                // replace it in our collection
                if (TargetList != null) {
                    // The entry is stored under the new target's ToString text, so an edit that
                    // changes that text leaves the entry under the old text in place as well.
                    TargetList[cmdConfig.Target.ToString()] = cmdConfig.Target;
                }

                // User events are still on here, so clearing and reselecting the combo runs its
                // selection handler, which assigns the selected target back to cmdConfig and
                // rebuilds the frame.
                initializeModbusTargetComboBox();
                selectModbusTargetComboBox();

            } else {
                LogInfo("Configuration change canceled!");
            }

        } catch (Exception e) {
            // Any failure, including a null Target or a null NewConfig, is logged here and does
            // not leave this method.
            LogCritical(e.ToString());
        }
    }

    #region Helper functions

    /// <summary>
    /// Update all Edit Fields from Configuration 
    /// </summary>
    /// <param name="triggerEvent">trigger event true/false </param>
    protected void UpdateRequestFrameFields(bool triggerEvent) {
        // Order matters: enableFieldsByFnType may force Quantity to 1 before the frame is rebuilt,
        // and the CRC, function and length fields are then read from the new frame. Setting
        // numericUpDown_FnNum to a different value runs its unguarded handler, which writes the
        // code back into cmdConfig and calls this method again. The events flag is restored
        // outside the try, so an exception cannot leave events switched off, and the change event
        // is raised only after that.
        LogTrace("UpdateRequestFrameFields()");

        // disable Value Change Events
        bool enableEvents = EnableUserEvents(false);

        try {
            // enable only usefull fields
            enableFieldsByFnType();

            // update event
            BuildRequestFrame();
            updateRequestHexText();

            // show CRC
            numericUpDown_CRC.Value = mbReqFrame.GetCRC();

            // show updated FN Code
            numericUpDown_FnNum.Value = (byte)mbReqFrame.FnCode;

            // show calculated aduLength
            numericUpDown_MsgLength.Value = mbReqFrame.GetAduParamLength();

        } catch (Exception e) {
            LogException("UpdateRequestFrameFields", e);
        }

        // reenable Value Change Events
        EnableUserEvents(enableEvents);

        // update Event Output
        if (triggerEvent) {
            TriggerCmdConfigChangeEvent();
        }
    }

    /// <summary>
    /// Build a new Request Frame from the current configuration
    /// </summary>
    protected void BuildRequestFrame() {
        // mbReqFrame becomes a new object, so a caller that kept an earlier Frame reference still
        // holds the old frame.
        LogTrace("BuildRequestFrame()");

        // create a new ModbusFrame
        mbReqFrame = DalvaRia.GetRequestFrameTemplate(cmdConfig, GetLogger());
    }

    /// <summary>
    /// Load Configuration
    /// </summary>
    protected void LoadConfig() {
        // Copies the configuration into the controls with guarded events off. Each value must lie
        // inside its control's range: DeviceID up to 255, Retry up to the NumericUpDown default
        // maximum of 100, most others up to 65535; otherwise the Value setter throws. The
        // unguarded handlers (DeviceID, Timeout, Retry, Interval, address, quantity, function
        // number) still run when a value actually changes and write the same value back.
        LogInfo($"Loading Cmd Configuration {cmdConfig}");

        // disable Value Change Events
        bool enableEvents = EnableUserEvents(false);

        // The function number is display-only; it is chosen through the function combo box and
        // filled in from the built frame.
        this.numericUpDown_FnNum.Enabled = false;

        // Name
        this.textBox_CmdName.Text = cmdConfig.Name!;

        // Numeric Up Down
        this.numericUpDown_DeviceID.Value = cmdConfig.DeviceID;
        this.numericUpDown_Timeout.Value = cmdConfig.Timeout;
        this.numericUpDown_Retry.Value = cmdConfig.Retry;
        this.numericUpDown_Interval.Value = cmdConfig.Interval;
        this.numericUpDown_FnNum.Value = (UInt16)cmdConfig.FunctionCode;
        this.numericUpDown_RegAddress.Value = cmdConfig.RegisterAddress;
        this.numericUpDown_Quantitiy.Value = cmdConfig.Quantity;
        this.numericUpDown_TransID.Value = cmdConfig.TransactionID; ;
        this.numericUpDown_ProtocollID.Value = cmdConfig.ProtocolID;

        // Placeholders until the closing UpdateRequestFrameFields call fills in the computed CRC
        // and length.
        this.numericUpDown_CRC.Value = 0;
        this.numericUpDown_MsgLength.Value = 0;

        // Freeze Frame Content Field
        this.textBox_RequestHexString.Text = "Waiting for initial settings ...";

        // ComboBoxes
        selectModbusTargetComboBox();

        // The selection helpers only search existing items, so the Load handler must fill the
        // lists before this runs.
        selectModbusSwapComboBox();

        selectModbusUnitTypeComboBox();

        selectModbusFunctionComboBox();

        // Title
        BuildWindowMainText(cmdConfig.Name!);

        // reenable change events
        EnableUserEvents(enableEvents);

        // update frame 
        UpdateRequestFrameFields(true);
    }


    /// <summary>
    /// Update Window Text
    /// </summary>
    /// <param name="txt"></param>
    /// <param name="clear"></param>
    /// <returns></returns>
    private string BuildWindowMainText(string txt, bool clear = false) {
        // Every title built here uses the fixed prefix "Cmd".
        return BuildWindowMainTextBase("Cmd", txt, clear);
    }


    #endregion

    #region Method: ComboBox Target Selection

    /// <summary>
    /// Update Target Available List
    /// </summary>
    /// <param name="targets">target interface list</param>
    private void SetTargetList(IDictionary<string, dalvaria.ConfigInterface> targets) {
        // Only the item list is rebuilt; which entry is selected is decided later by
        // selectModbusTargetComboBox.
        this.targetList = targets;
        // update UI
        this.initializeModbusTargetComboBox();
    }

    /// <summary>
    /// Initialize ModbusTarget combo box with data. 
    /// </summary>
    private void initializeModbusTargetComboBox() {
        LogTrace("initializeModbusTargetComboBox()");

        // Null values in the map are skipped; with no map at all, the single item comes from
        // cmdConfig.Target, which must then be set.
        this.comboBox_IntfSelect.Items.Clear();

        ComboBoxItem item;
        if (TargetList != null) {
            foreach (var itt in TargetList) {
                if (itt.Value != null) {
                    dalvaria.ConfigInterface conf = itt.Value;
                    item = new ComboBoxItem(conf.ToString(), conf);
                    this.comboBox_IntfSelect.Items.Add(item);
                }
            }
        } else {
            LogWarning("No Target List available, skipping");

            item = new ComboBoxItem(cmdConfig.Target!.ToString(), cmdConfig.Target);
            this.comboBox_IntfSelect.Items.Add(item);
        }
    }

    /// <summary>
    /// Select Target Type
    /// </summary>
    private void selectModbusTargetComboBox() {
        LogTrace("selectModbusTargetComboBox()");

        foreach (ComboBoxItem item in this.comboBox_IntfSelect.Items) {
            // Matches by IsSameConfig instead of by reference, so a target equal in content but
            // held as another object is still selected; with no match the current selection stays.
            if (item.Value != null && ((dalvaria.ConfigInterface)item.Value).IsSameConfig(cmdConfig.Target)) {
                this.comboBox_IntfSelect.SelectedItem = item;
                LogDebug($"ComboBox: Selecting {comboBox_IntfSelect.SelectedItem}");
                return;
            }
        }
    }
    #endregion

    #region Method: ComboBox Swap Options


    /// <summary>
    /// Initialize ComboBox with data for Swap
    /// </summary>
    private void initializeModbusSwapComboBox() {
        LogTrace("initializeModbusSwapComboBox()");

        this.comboBox_MbSwap.Items.Clear();

        foreach (ModbusRegisterSwapType swap in Enum.GetValues(typeof(ModbusRegisterSwapType))) {
            // Each item shows the enum name followed by its number, so a member named X with value
            // 3 reads "X (3)", and the enum value itself is stored as the item value.
            ComboBoxItem item = new ComboBoxItem($"{Enum.GetName(typeof(ModbusRegisterSwapType), swap)} ({(int)swap})",
                swap);
            this.comboBox_MbSwap.Items.Add(item);
        }
    }


    /// <summary>
    /// Select ComboBox with configurged value
    /// </summary>
    private void selectModbusSwapComboBox() {
        LogTrace("selectModbusSwapComboBox()");

        foreach (ComboBoxItem item in this.comboBox_MbSwap.Items) {
            // The first matching item wins; if none matches, the previous selection is left
            // unchanged.
            if (item.Value != null && (ModbusRegisterSwapType)item.Value == this.cmdConfig.DefaultSwap) {
                comboBox_MbSwap.SelectedItem = item;
                LogDebug($"ComboBox: Selecting {comboBox_MbSwap.SelectedItem}");
                break;
            }
        }
    }
    #endregion

    #region Method: ComboBox Unit Type

    /// <summary>
    /// Initialize Comboboy for Unit Type
    /// </summary>
    private void initializeModbusUnitTypeComboBox() {
        LogTrace("initializeModbusUnitTypeComboBox()");

        this.comboBox_UnitType.Items.Clear();

        foreach (RegisterUnitType unit in Enum.GetValues(typeof(RegisterUnitType))) {
            ComboBoxItem item = new ComboBoxItem($"{Enum.GetName(typeof(RegisterUnitType), unit)} ({(int)unit})",
                unit);
            this.comboBox_UnitType.Items.Add(item);

        }
    }

    /// <summary>
    /// Select current Modbus Unit Type in ComboBox
    /// </summary>
    private void selectModbusUnitTypeComboBox() {
        LogTrace("selectModbusUnitTypeComboBox()");

        foreach (ComboBoxItem item in this.comboBox_UnitType.Items) {
            if (item.Value != null && (RegisterUnitType)item.Value == this.cmdConfig.DefaultUnit) {
                comboBox_UnitType.SelectedItem = item;
                LogDebug($"ComboBox: Selecting {comboBox_UnitType.SelectedItem}");
                break;
            }
        }
    }
    #endregion

    #region Method: ComboBox Modbus Function Types 
    /// <summary>
    /// Initialize ComboBox with Modbus Function Types 
    /// </summary>
    private void initializeModbusFunctionComboBox() {
        LogTrace("initializeModbusFunctionComboBox()");

        this.comboBox_MbFunctions.Items.Clear();

        // Every function code except three excluded ones is offered; a configuration holding one
        // of those three finds no item to select.
        foreach (ModbusFunctionCode fn in Enum.GetValues(typeof(ModbusFunctionCode))) {

            // skip
            if (fn == ModbusFunctionCode.FN_UNDEFINED
                || fn == ModbusFunctionCode.FN_MASK_WRITE_REGISTER
                || fn == ModbusFunctionCode.FN_READ_FIFO_REGISTER) {
                continue;
            }
            ComboBoxItem item = new ComboBoxItem($"{Enum.GetName(typeof(ModbusFunctionCode), fn)} ({(int)fn})", fn);
            this.comboBox_MbFunctions.Items.Add(item);
        }
    }


    /// <summary>
    /// Select Configured MbFunction Code in combobox
    /// </summary>
    private void selectModbusFunctionComboBox() {
        LogTrace("selectModbusFunctionComboBox()");

        foreach (ComboBoxItem item in this.comboBox_MbFunctions.Items) {
            if (item.Value != null && (ModbusFunctionCode)item.Value == this.cmdConfig.FunctionCode) {
                comboBox_MbFunctions.SelectedItem = item;
                LogDebug($"ComboBox: Selecting {comboBox_MbFunctions.SelectedItem}");
                break;
            }
        }
    }
    #endregion

    #region Method: Update Edit Fiedls

    /// <summary>
    /// Update the Frame as HexString Display Element
    /// </summary>
    private void updateRequestHexText() {
        // Shows the current mbReqFrame, so callers rebuild the frame first when the configuration
        // changed.
        LogTrace("updateRequestHexText()");

        // show Normal Frame
        this.textBox_RequestHexString.Text = mbReqFrame.ToHexString();
    }

    /// <summary>
    /// Enable or disable Fields corresponding to FnType (R/W/..) and Protocol (Network/Seriell)
    /// </summary>
    private void enableFieldsByFnType() {
        LogTrace($"enableFieldsByFnType() {cmdConfig.MbType} - {cmdConfig.FunctionCode}");

        // disable Value Change Events
        bool enableEvents = EnableUserEvents(false);

        // The length is always computed from the frame and never edited directly.
        this.numericUpDown_MsgLength.Enabled = false;

        // Transaction and Protocol ID for Modbus TCP only 
        // CRC only for Serial RTU only
        if (cmdConfig.MbType == ModbusType.RTU) {
            this.numericUpDown_TransID.Enabled = false;
            this.numericUpDown_ProtocollID.Enabled = false;
            this.numericUpDown_CRC.Enabled = true;
        } else {
            this.numericUpDown_TransID.Enabled = true;
            this.numericUpDown_ProtocollID.Enabled = true;
            this.numericUpDown_CRC.Enabled = false;
        }

        // disable
        this.numericUpDown_Quantitiy.Enabled = false;
        this.numericUpDown_RegAddress.Enabled = false;

        // Address and quantity start disabled; codes not listed below keep both disabled.
        switch (cmdConfig.FunctionCode) {
        case ModbusFunctionCode.FN_WRITE_SINGLE_COIL:
        case ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER:
            this.numericUpDown_RegAddress.Enabled = true;
            // Setting the control to 1 when it held another value runs the unguarded quantity
            // handler, which calls UpdateRequestFrameFields(true) again; on that nested pass the
            // value is already 1, so no further change event follows.
            this.numericUpDown_Quantitiy.Value = 1;
            this.cmdConfig.Quantity = 1;
            break;
        case ModbusFunctionCode.FN_READ_COILS:
        case ModbusFunctionCode.FN_READ_DISCRETE_INPUTS:
        case ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT:
        case ModbusFunctionCode.FN_READ_INPUT_REGISTER:
        case ModbusFunctionCode.FN_READ_HOLDING_REGISTER:
        case ModbusFunctionCode.FN_WRITE_MULTI_COILS:
        case ModbusFunctionCode.FN_WRITE_MULTI_REGISTER:
        case ModbusFunctionCode.FN_MASK_WRITE_REGISTER:
        case ModbusFunctionCode.FN_READ_WRITE_REGISTER:
            this.numericUpDown_RegAddress.Enabled = true;
            this.numericUpDown_Quantitiy.Enabled = true;
            break;
        }

        // reenable Value Change Events
        EnableUserEvents(enableEvents);
    }

    #endregion Method: Update Edit Fiedls

    #region Event Triggers 

    /// <summary>
    /// Signalling Config Change 
    /// </summary>
    private void TriggerCmdConfigChangeEvent() {
        // Does nothing when no subscriber is attached.
        LogTrace($"TriggerCmdConfigChangeEvent()");

        // Send Event
        OnCmdConfigChangeCallback?.Invoke(this, new ModbusCmdConfigEventArgs(cmdConfig));
    }
    #endregion

    #region Event Handler
    /// <summary>
    /// On Window Load
    /// </summary>
    private void FormMbCmd_Load(object sender, EventArgs e) {
        // Guarded handlers are silenced while limits are set and lists are filled, then re-enabled
        // before LoadConfig, which sets its own event state.
        LogEvent("Load", sender, e);

        // disable Value Change Events
        EnableUserEvents(false);

        // set transaction ID limits to 2 bytes
        numericUpDown_TransID.Minimum = 0;
        // 0xFFFF equals 65535, the largest UInt16, which matches the casts in TransactionId and in
        // the ID handlers.
        numericUpDown_TransID.Maximum = 0xFFFF;
        numericUpDown_ProtocollID.Minimum = 0;
        numericUpDown_ProtocollID.Maximum = 0xFFFF;


        // When the form is not top level it is hosted inside another window, so the save, cancel
        // and run buttons and the response group are hidden.
        if (!this.TopLevel) {
            // disable button save, cancel and run
            button_Cancel.Enabled = false;
            button_Cancel.Visible = false;
            button_OK.Enabled = false;
            button_OK.Visible = false;
            button_Run.Enabled = false;
            button_Run.Visible = false;

            groupBox_ResponseSettings.Visible = false;
        }
        initializeModbusFunctionComboBox();
        initializeModbusSwapComboBox();
        initializeModbusUnitTypeComboBox();
        initializeModbusTargetComboBox();

        // re-enable value change events
        EnableUserEvents(true);

        // update text box and event output
        LoadConfig();
    }

    /// <summary>
    /// Commands Name changed
    /// </summary>
    private void textBox_CmdName_TextChanged(object sender, EventArgs e) {
        LogEvent("TextChanged", sender, e, $"_userChangeEvent={_userChangeEvent}");

        if (!_userChangeEvent) {
            return;
        }

        this.cmdConfig.Name = this.textBox_CmdName.Text;
        // A name change rebuilds the frame and notifies subscribers.
        UpdateRequestFrameFields(true);
    }

    /// <summary>
    /// Transaction ID
    /// </summary>
    private void numericUpDown_TransID_ValueChanged(object sender, EventArgs e) {
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent={_userChangeEvent}");

        if (!_userChangeEvent) {
            return;
        }

        this.cmdConfig.TransactionID = (UInt16)numericUpDown_TransID.Value;
        // Transaction ID, protocol ID, timeout, retry, interval and target changes rebuild the
        // frame without raising the change event; name, device, function, address, quantity, swap
        // and unit changes raise it.
        UpdateRequestFrameFields(false);
    }

    /// <summary>
    /// Protocol ID
    /// </summary>
    private void numericUpDown_ProtocollID_ValueChanged(object sender, EventArgs e) {
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent={_userChangeEvent}");

        if (!_userChangeEvent) {
            return;
        }

        this.cmdConfig.ProtocolID = (UInt16)numericUpDown_ProtocollID.Value;
        UpdateRequestFrameFields(false);
    }

    /// <summary>
    /// Length
    /// </summary>
    private void numericUpDown_MsgLength_ValueChanged(object sender, EventArgs e) {
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent={_userChangeEvent}");

        if (!_userChangeEvent) {
            return;
        }

        // does not allow direct change

        UpdateRequestFrameFields(false);
    }

    /// <summary>
    /// Device ID
    /// </summary>
    private void numericUpDown_DeviceID_ValueChanged(object sender, EventArgs e) {
        // This handler has no _userChangeEvent check, so it also runs when code sets the value,
        // for example in LoadConfig.
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent={_userChangeEvent}");

        this.cmdConfig.DeviceID = (byte)this.numericUpDown_DeviceID.Value;
        UpdateRequestFrameFields(true);
    }

    /// <summary>
    /// Function Number
    /// </summary>
    private void numericUpDown_FnNum_ValueChanged(object sender, EventArgs e) {
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent={_userChangeEvent}");

        // The number is cast straight to the enum; values outside the enum are kept as they are.
        this.cmdConfig.FunctionCode = (ModbusFunctionCode)this.numericUpDown_FnNum.Value;
        UpdateRequestFrameFields(true);
    }

    /// <summary>
    /// Timeout
    /// </summary>
    private void numericUpDown_Timeout_ValueChanged(object sender, EventArgs e) {
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent={_userChangeEvent}");

        // The designer steps this control by 10 per click.
        this.cmdConfig.Timeout = (UInt16)this.numericUpDown_Timeout.Value;
        UpdateRequestFrameFields(false);
    }

    /// <summary>
    /// Retry
    /// </summary>
    private void numericUpDown_Retry_ValueChanged(object sender, EventArgs e) {
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent={_userChangeEvent}");

        this.cmdConfig.Retry = (UInt16)this.numericUpDown_Retry.Value;
        UpdateRequestFrameFields(false);
    }

    /// <summary>
    /// Inetrval 
    /// </summary>
    private void numericUpDown_Interval_ValueChanged(object sender, EventArgs e) {
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent={_userChangeEvent}");

        this.cmdConfig.Interval = (UInt16)this.numericUpDown_Interval.Value;
        UpdateRequestFrameFields(false);
    }

    /// <summary>
    /// Register Address
    /// </summary>
    private void numericUpDown_RegAddress_ValueChanged(object sender, EventArgs e) {
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent= {_userChangeEvent}");

        this.cmdConfig.RegisterAddress = (UInt16)this.numericUpDown_RegAddress.Value;
        UpdateRequestFrameFields(true);
    }

    /// <summary>
    /// quantity 
    /// </summary>
    private void numericUpDown_Quantitiy_ValueChanged(object sender, EventArgs e) {
        LogEvent("ValueChanged", sender, e, $"_userChangeEvent= {_userChangeEvent}");

        this.cmdConfig.Quantity = (UInt16)this.numericUpDown_Quantitiy.Value;
        UpdateRequestFrameFields(true);
    }

    /// <summary>
    /// On Modbus Function Code Selection changed 
    /// </summary>
    private void comboBox_MbFunctions_SelectedIndexChanged(object sender, EventArgs e) {
        LogEvent("SelectedIndexChanged", sender, e, $"_userChangeEvent= {_userChangeEvent}");

        if (!_userChangeEvent) {
            return;
        }

        ComboBoxItem item = (ComboBoxItem)((ComboBox)sender).SelectedItem;

        // An item without a value leaves the configuration untouched.
        if (item.Value == null) {
            return;
        }

        this.cmdConfig.FunctionCode = (ModbusFunctionCode)item.Value;

        // reset any configured register values
        if (cmdConfig.RegValueSet.Count > 0) {
            // Register values set for the previous function code are dropped so they do not end up
            // in the new frame.
            cmdConfig.RegValueSet.Clear();
        }

        UpdateRequestFrameFields(true);
    }


    /// <summary>
    /// On SignalInterface Selection Changed
    /// </summary>
    private void comboBox_IntfSelect_SelectedIndexChanged(object sender, EventArgs e) {
        LogEvent("SelectedIndexChanged", sender, e, $"_userChangeEvent= {_userChangeEvent}");

        if (!_userChangeEvent) {
            return;
        }

        ComboBoxItem? item = (ComboBoxItem?)((ComboBox)sender).SelectedItem;

        // Selection can be null, for example while the item list is being rebuilt.
        if (item == null || item.Value == null) {
            return;
        }

        // Save selected Interface Configuration a valid configuration
        this.cmdConfig.Target = (dalvaria.ConfigInterface)item.Value;
        UpdateRequestFrameFields(false);
    }


    /// <summary>
    /// On Modbus Swap Configuration Change
    /// </summary>
    private void comboBox_MbSwap_SelectedIndexChanged(object sender, EventArgs e) {
        LogEvent("SelectedIndexChanged", sender, e, $"_userChangeEvent= {_userChangeEvent}");

        if (!_userChangeEvent) {
            return;
        }

        ComboBoxItem item = (ComboBoxItem)((ComboBox)sender).SelectedItem;

        if (item.Value == null) {
            return;
        }

        // Save selected Modbus Swap to valid configuration
        cmdConfig.DefaultSwap = (ModbusRegisterSwapType)item.Value;
        UpdateRequestFrameFields(true);
    }


    /// <summary>
    /// On Modbus Register Unit Type change
    /// </summary>
    private void comboBox_UnitType_SelectedIndexChanged(object sender, EventArgs e) {
        LogEvent("SelectedIndexChanged", sender, e, $"_userChangeEvent= {_userChangeEvent}");
        if (!_userChangeEvent) {
            return;
        }

        ComboBoxItem item = (ComboBoxItem)((ComboBox)sender).SelectedItem;
        if (item.Value == null) {
            return;
        }

        // Save selected Modbus Register Unit Data Type
        cmdConfig.DefaultUnit = (RegisterUnitType)item.Value;
        UpdateRequestFrameFields(true);
    }


    /// <summary>
    /// Button to open command configuration dialog 
    /// </summary>
    private void button_IntfConfig_Click(object sender, EventArgs e) {
        LogEvent("Click", sender, e);

        // config target interface in dialog
        ConfigureInterfaceDialog();
    }

    #endregion Event Handler

    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            // components stays null unless designer components are added, so it is checked before
            // disposal.
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout, sets the designer's initial values (mostly 65535, which LoadConfig
    /// overwrites) and attaches each handler after that control's Value has been set, so the
    /// designer values do not fire handlers.
    /// </summary>
    private void InitializeComponent() {
        groupBox_CommandInfo = new GroupBox();
        groupBox1 = new GroupBox();
        numericUpDown_Quantitiy = new NumericUpDown();
        label_Qantity = new Label();
        numericUpDown_RegAddress = new NumericUpDown();
        label_MbAddress = new Label();
        numericUpDown_CRC = new NumericUpDown();
        label2 = new Label();
        numericUpDown_FnNum = new NumericUpDown();
        numericUpDown_MsgLength = new NumericUpDown();
        numericUpDown_ProtocollID = new NumericUpDown();
        numericUpDown_TransID = new NumericUpDown();
        numericUpDown_Retry = new NumericUpDown();
        label_Retry = new Label();
        label1 = new Label();
        label_PID = new Label();
        label_TID = new Label();
        label_CRC = new Label();
        label_Name = new Label();
        label_Response = new Label();
        textBox_RequestHexString = new TextBox();
        comboBox_MbFunctions = new ComboBox();
        numericUpDown_DeviceID = new NumericUpDown();
        label_Function = new Label();
        label_DeviceId = new Label();
        numericUpDown_Interval = new NumericUpDown();
        numericUpDown_Timeout = new NumericUpDown();
        label_Interval = new Label();
        label_Timeout = new Label();
        button_IntfConfig = new Button();
        comboBox_IntfSelect = new ComboBox();
        label_IntfTarget = new Label();
        textBox_CmdName = new TextBox();
        button_OK = new Button();
        button_Cancel = new Button();
        button_Run = new Button();
        label_Swap = new Label();
        comboBox_MbSwap = new ComboBox();
        label_DataType = new Label();
        comboBox_UnitType = new ComboBox();
        groupBox_ResponseSettings = new GroupBox();
        groupBox_CommandInfo.SuspendLayout();
        groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_Quantitiy).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_RegAddress).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_CRC).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_FnNum).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_MsgLength).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_ProtocollID).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_TransID).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_Retry).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_DeviceID).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_Interval).BeginInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_Timeout).BeginInit();
        groupBox_ResponseSettings.SuspendLayout();
        SuspendLayout();
        // 
        // groupBox_CommandInfo
        // 
        groupBox_CommandInfo.Controls.Add(groupBox1);
        groupBox_CommandInfo.Controls.Add(numericUpDown_CRC);
        groupBox_CommandInfo.Controls.Add(label2);
        groupBox_CommandInfo.Controls.Add(numericUpDown_FnNum);
        groupBox_CommandInfo.Controls.Add(numericUpDown_MsgLength);
        groupBox_CommandInfo.Controls.Add(numericUpDown_ProtocollID);
        groupBox_CommandInfo.Controls.Add(numericUpDown_TransID);
        groupBox_CommandInfo.Controls.Add(numericUpDown_Retry);
        groupBox_CommandInfo.Controls.Add(label_Retry);
        groupBox_CommandInfo.Controls.Add(label1);
        groupBox_CommandInfo.Controls.Add(label_PID);
        groupBox_CommandInfo.Controls.Add(label_TID);
        groupBox_CommandInfo.Controls.Add(label_CRC);
        groupBox_CommandInfo.Controls.Add(label_Name);
        groupBox_CommandInfo.Controls.Add(label_Response);
        groupBox_CommandInfo.Controls.Add(textBox_RequestHexString);
        groupBox_CommandInfo.Controls.Add(comboBox_MbFunctions);
        groupBox_CommandInfo.Controls.Add(numericUpDown_DeviceID);
        groupBox_CommandInfo.Controls.Add(label_Function);
        groupBox_CommandInfo.Controls.Add(label_DeviceId);
        groupBox_CommandInfo.Controls.Add(numericUpDown_Interval);
        groupBox_CommandInfo.Controls.Add(numericUpDown_Timeout);
        groupBox_CommandInfo.Controls.Add(label_Interval);
        groupBox_CommandInfo.Controls.Add(label_Timeout);
        groupBox_CommandInfo.Controls.Add(button_IntfConfig);
        groupBox_CommandInfo.Controls.Add(comboBox_IntfSelect);
        groupBox_CommandInfo.Controls.Add(label_IntfTarget);
        groupBox_CommandInfo.Controls.Add(textBox_CmdName);
        groupBox_CommandInfo.Location = new Point(4, 12);
        groupBox_CommandInfo.Name = "groupBox_CommandInfo";
        groupBox_CommandInfo.Size = new Size(576, 333);
        groupBox_CommandInfo.TabIndex = 1;
        groupBox_CommandInfo.TabStop = false;
        groupBox_CommandInfo.Text = "Request";
        // 
        // groupBox1
        // 
        groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupBox1.Controls.Add(numericUpDown_Quantitiy);
        groupBox1.Controls.Add(label_Qantity);
        groupBox1.Controls.Add(numericUpDown_RegAddress);
        groupBox1.Controls.Add(label_MbAddress);
        groupBox1.Location = new Point(6, 192);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new Size(564, 62);
        groupBox1.TabIndex = 41;
        groupBox1.TabStop = false;
        // 
        // numericUpDown_Quantitiy
        // 
        numericUpDown_Quantitiy.Location = new Point(229, 24);
        numericUpDown_Quantitiy.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_Quantitiy.Name = "numericUpDown_Quantitiy";
        numericUpDown_Quantitiy.Size = new Size(65, 27);
        numericUpDown_Quantitiy.TabIndex = 19;
        numericUpDown_Quantitiy.Value = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_Quantitiy.ValueChanged += numericUpDown_Quantitiy_ValueChanged;
        // 
        // label_Qantity
        // 
        label_Qantity.AutoSize = true;
        label_Qantity.ForeColor = SystemColors.WindowText;
        label_Qantity.Location = new Point(158, 26);
        label_Qantity.Name = "label_Qantity";
        label_Qantity.Size = new Size(65, 20);
        label_Qantity.TabIndex = 18;
        label_Qantity.Text = "Quantity";
        // 
        // numericUpDown_RegAddress
        // 
        numericUpDown_RegAddress.Location = new Point(71, 24);
        numericUpDown_RegAddress.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_RegAddress.Name = "numericUpDown_RegAddress";
        numericUpDown_RegAddress.Size = new Size(67, 27);
        numericUpDown_RegAddress.TabIndex = 34;
        numericUpDown_RegAddress.Value = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_RegAddress.ValueChanged += numericUpDown_RegAddress_ValueChanged;
        // 
        // label_MbAddress
        // 
        label_MbAddress.AutoSize = true;
        label_MbAddress.ForeColor = SystemColors.WindowText;
        label_MbAddress.Location = new Point(4, 26);
        label_MbAddress.Name = "label_MbAddress";
        label_MbAddress.Size = new Size(62, 20);
        label_MbAddress.TabIndex = 15;
        label_MbAddress.Text = "Address";
        // 
        // numericUpDown_CRC
        // 
        numericUpDown_CRC.Hexadecimal = true;
        numericUpDown_CRC.Location = new Point(499, 121);
        numericUpDown_CRC.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_CRC.Name = "numericUpDown_CRC";
        numericUpDown_CRC.Size = new Size(60, 27);
        numericUpDown_CRC.TabIndex = 40;
        numericUpDown_CRC.Value = new decimal(new int[] { 65535, 0, 0, 0 });
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(365, 89);
        label2.Name = "label2";
        label2.Size = new Size(28, 20);
        label2.TabIndex = 39;
        label2.Text = "ms";
        // 
        // numericUpDown_FnNum
        // 
        numericUpDown_FnNum.Hexadecimal = true;
        numericUpDown_FnNum.Location = new Point(499, 156);
        numericUpDown_FnNum.Maximum = new decimal(new int[] { 256, 0, 0, 0 });
        numericUpDown_FnNum.Name = "numericUpDown_FnNum";
        numericUpDown_FnNum.Size = new Size(60, 27);
        numericUpDown_FnNum.TabIndex = 38;
        numericUpDown_FnNum.ValueChanged += numericUpDown_FnNum_ValueChanged;
        // 
        // numericUpDown_MsgLength
        // 
        numericUpDown_MsgLength.Location = new Point(383, 122);
        numericUpDown_MsgLength.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_MsgLength.Name = "numericUpDown_MsgLength";
        numericUpDown_MsgLength.Size = new Size(60, 27);
        numericUpDown_MsgLength.TabIndex = 37;
        numericUpDown_MsgLength.Value = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_MsgLength.ValueChanged += numericUpDown_MsgLength_ValueChanged;
        // 
        // numericUpDown_ProtocollID
        // 
        numericUpDown_ProtocollID.Location = new Point(235, 122);
        numericUpDown_ProtocollID.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_ProtocollID.Name = "numericUpDown_ProtocollID";
        numericUpDown_ProtocollID.Size = new Size(65, 27);
        numericUpDown_ProtocollID.TabIndex = 36;
        numericUpDown_ProtocollID.Value = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_ProtocollID.ValueChanged += numericUpDown_ProtocollID_ValueChanged;
        // 
        // numericUpDown_TransID
        // 
        numericUpDown_TransID.Location = new Point(77, 123);
        numericUpDown_TransID.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_TransID.Name = "numericUpDown_TransID";
        numericUpDown_TransID.Size = new Size(67, 27);
        numericUpDown_TransID.TabIndex = 35;
        numericUpDown_TransID.Value = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_TransID.ValueChanged += numericUpDown_TransID_ValueChanged;
        // 
        // numericUpDown_Retry
        // 
        numericUpDown_Retry.Location = new Point(499, 87);
        numericUpDown_Retry.Name = "numericUpDown_Retry";
        numericUpDown_Retry.Size = new Size(60, 27);
        numericUpDown_Retry.TabIndex = 33;
        numericUpDown_Retry.Value = new decimal(new int[] { 99, 0, 0, 0 });
        numericUpDown_Retry.ValueChanged += numericUpDown_Retry_ValueChanged;
        // 
        // label_Retry
        // 
        label_Retry.AutoSize = true;
        label_Retry.ForeColor = Color.Black;
        label_Retry.Location = new Point(449, 89);
        label_Retry.Name = "label_Retry";
        label_Retry.Size = new Size(43, 20);
        label_Retry.TabIndex = 32;
        label_Retry.Text = "Retry";
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(149, 89);
        label1.Name = "label1";
        label1.Size = new Size(28, 20);
        label1.TabIndex = 31;
        label1.Text = "ms";
        // 
        // label_PID
        // 
        label_PID.AutoSize = true;
        label_PID.ForeColor = SystemColors.WindowText;
        label_PID.Location = new Point(160, 125);
        label_PID.Name = "label_PID";
        label_PID.Size = new Size(67, 20);
        label_PID.TabIndex = 30;
        label_PID.Text = "Proto. ID";
        // 
        // label_TID
        // 
        label_TID.AutoSize = true;
        label_TID.ForeColor = SystemColors.WindowText;
        label_TID.Location = new Point(6, 123);
        label_TID.Name = "label_TID";
        label_TID.Size = new Size(69, 20);
        label_TID.TabIndex = 27;
        label_TID.Text = "Transa.ID";
        // 
        // label_CRC
        // 
        label_CRC.AutoSize = true;
        label_CRC.ForeColor = SystemColors.WindowText;
        label_CRC.Location = new Point(457, 125);
        label_CRC.Name = "label_CRC";
        label_CRC.Size = new Size(36, 20);
        label_CRC.TabIndex = 25;
        label_CRC.Text = "CRC";
        // 
        // label_Name
        // 
        label_Name.AutoSize = true;
        label_Name.BackColor = SystemColors.Control;
        label_Name.ForeColor = SystemColors.WindowText;
        label_Name.Location = new Point(7, 23);
        label_Name.Name = "label_Name";
        label_Name.Size = new Size(49, 20);
        label_Name.TabIndex = 1;
        label_Name.Text = "Name";
        // 
        // label_Response
        // 
        label_Response.AutoSize = true;
        label_Response.ForeColor = SystemColors.WindowText;
        label_Response.Location = new Point(323, 123);
        label_Response.Name = "label_Response";
        label_Response.Size = new Size(54, 20);
        label_Response.TabIndex = 22;
        label_Response.Text = "Lenght";
        // 
        // textBox_RequestHexString
        // 
        textBox_RequestHexString.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        textBox_RequestHexString.Location = new Point(6, 260);
        textBox_RequestHexString.Multiline = true;
        textBox_RequestHexString.Name = "textBox_RequestHexString";
        textBox_RequestHexString.ReadOnly = true;
        textBox_RequestHexString.Size = new Size(564, 62);
        textBox_RequestHexString.TabIndex = 21;
        textBox_RequestHexString.Text = "row 1\r\nrow 2";
        // 
        // comboBox_MbFunctions
        // 
        comboBox_MbFunctions.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox_MbFunctions.FormattingEnabled = true;
        comboBox_MbFunctions.Location = new Point(76, 158);
        comboBox_MbFunctions.Name = "comboBox_MbFunctions";
        comboBox_MbFunctions.Size = new Size(414, 28);
        comboBox_MbFunctions.TabIndex = 13;
        comboBox_MbFunctions.SelectedIndexChanged += comboBox_MbFunctions_SelectedIndexChanged;
        // 
        // numericUpDown_DeviceID
        // 
        numericUpDown_DeviceID.Location = new Point(499, 53);
        numericUpDown_DeviceID.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
        numericUpDown_DeviceID.Name = "numericUpDown_DeviceID";
        numericUpDown_DeviceID.Size = new Size(60, 27);
        numericUpDown_DeviceID.TabIndex = 12;
        numericUpDown_DeviceID.ValueChanged += numericUpDown_DeviceID_ValueChanged;
        // 
        // label_Function
        // 
        label_Function.AutoSize = true;
        label_Function.ForeColor = SystemColors.WindowText;
        label_Function.Location = new Point(7, 161);
        label_Function.Name = "label_Function";
        label_Function.Size = new Size(65, 20);
        label_Function.TabIndex = 11;
        label_Function.Text = "Function";
        // 
        // label_DeviceId
        // 
        label_DeviceId.AutoSize = true;
        label_DeviceId.ForeColor = SystemColors.WindowText;
        label_DeviceId.Location = new Point(420, 55);
        label_DeviceId.Name = "label_DeviceId";
        label_DeviceId.Size = new Size(73, 20);
        label_DeviceId.TabIndex = 10;
        label_DeviceId.Text = "Device ID";
        // 
        // numericUpDown_Interval
        // 
        numericUpDown_Interval.Location = new Point(299, 86);
        numericUpDown_Interval.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_Interval.Name = "numericUpDown_Interval";
        numericUpDown_Interval.Size = new Size(60, 27);
        numericUpDown_Interval.TabIndex = 9;
        numericUpDown_Interval.ValueChanged += numericUpDown_Interval_ValueChanged;
        // 
        // numericUpDown_Timeout
        // 
        numericUpDown_Timeout.Increment = new decimal(new int[] { 10, 0, 0, 0 });
        numericUpDown_Timeout.Location = new Point(76, 86);
        numericUpDown_Timeout.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_Timeout.Name = "numericUpDown_Timeout";
        numericUpDown_Timeout.Size = new Size(68, 27);
        numericUpDown_Timeout.TabIndex = 8;
        numericUpDown_Timeout.Value = new decimal(new int[] { 65535, 0, 0, 0 });
        numericUpDown_Timeout.ValueChanged += numericUpDown_Timeout_ValueChanged;
        // 
        // label_Interval
        // 
        label_Interval.AutoSize = true;
        label_Interval.ForeColor = SystemColors.WindowText;
        label_Interval.Location = new Point(235, 89);
        label_Interval.Name = "label_Interval";
        label_Interval.Size = new Size(58, 20);
        label_Interval.TabIndex = 7;
        label_Interval.Text = "Interval";
        // 
        // label_Timeout
        // 
        label_Timeout.AutoSize = true;
        label_Timeout.ForeColor = SystemColors.WindowText;
        label_Timeout.Location = new Point(6, 88);
        label_Timeout.Name = "label_Timeout";
        label_Timeout.Size = new Size(64, 20);
        label_Timeout.TabIndex = 6;
        label_Timeout.Text = "Timeout";
        // 
        // button_IntfConfig
        // 
        button_IntfConfig.ForeColor = SystemColors.WindowText;
        button_IntfConfig.Image = Properties.Resources.cog_edit;
        button_IntfConfig.Location = new Point(365, 52);
        button_IntfConfig.Name = "button_IntfConfig";
        button_IntfConfig.Size = new Size(34, 29);
        button_IntfConfig.TabIndex = 5;
        button_IntfConfig.TextImageRelation = TextImageRelation.TextBeforeImage;
        button_IntfConfig.UseVisualStyleBackColor = true;
        button_IntfConfig.Click += button_IntfConfig_Click;
        // 
        // comboBox_IntfSelect
        // 
        comboBox_IntfSelect.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox_IntfSelect.FormattingEnabled = true;
        comboBox_IntfSelect.Location = new Point(77, 53);
        comboBox_IntfSelect.Name = "comboBox_IntfSelect";
        comboBox_IntfSelect.Size = new Size(282, 28);
        comboBox_IntfSelect.TabIndex = 4;
        comboBox_IntfSelect.SelectedIndexChanged += comboBox_IntfSelect_SelectedIndexChanged;
        // 
        // label_IntfTarget
        // 
        label_IntfTarget.AutoSize = true;
        label_IntfTarget.ForeColor = SystemColors.WindowText;
        label_IntfTarget.Location = new Point(6, 56);
        label_IntfTarget.Name = "label_IntfTarget";
        label_IntfTarget.Size = new Size(50, 20);
        label_IntfTarget.TabIndex = 2;
        label_IntfTarget.Text = "Target";
        // 
        // textBox_CmdName
        // 
        textBox_CmdName.Location = new Point(77, 20);
        textBox_CmdName.Name = "textBox_CmdName";
        textBox_CmdName.Size = new Size(482, 27);
        textBox_CmdName.TabIndex = 0;
        textBox_CmdName.TextChanged += textBox_CmdName_TextChanged;
        // 
        // button_OK
        // 
        button_OK.Location = new Point(368, 428);
        button_OK.Name = "button_OK";
        button_OK.Size = new Size(94, 29);
        button_OK.TabIndex = 3;
        button_OK.Text = "Save";
        button_OK.UseVisualStyleBackColor = true;
        // 
        // button_Cancel
        // 
        button_Cancel.Location = new Point(486, 428);
        button_Cancel.Name = "button_Cancel";
        button_Cancel.Size = new Size(94, 29);
        button_Cancel.TabIndex = 1;
        button_Cancel.Text = "Cancel";
        button_Cancel.UseVisualStyleBackColor = true;
        // 
        // button_Run
        // 
        button_Run.Location = new Point(13, 428);
        button_Run.Name = "button_Run";
        button_Run.Size = new Size(94, 29);
        button_Run.TabIndex = 2;
        button_Run.Text = "Run";
        button_Run.UseVisualStyleBackColor = true;
        // 
        // label_Swap
        // 
        label_Swap.AutoSize = true;
        label_Swap.ForeColor = SystemColors.WindowText;
        label_Swap.Location = new Point(9, 27);
        label_Swap.Name = "label_Swap";
        label_Swap.Size = new Size(45, 20);
        label_Swap.TabIndex = 40;
        label_Swap.Text = "Swap";
        // 
        // comboBox_MbSwap
        // 
        comboBox_MbSwap.FormattingEnabled = true;
        comboBox_MbSwap.Location = new Point(76, 24);
        comboBox_MbSwap.Name = "comboBox_MbSwap";
        comboBox_MbSwap.Size = new Size(151, 28);
        comboBox_MbSwap.TabIndex = 41;
        comboBox_MbSwap.SelectedIndexChanged += comboBox_MbSwap_SelectedIndexChanged;
        // 
        // label_DataType
        // 
        label_DataType.AutoSize = true;
        label_DataType.ForeColor = SystemColors.WindowText;
        label_DataType.Location = new Point(323, 27);
        label_DataType.Name = "label_DataType";
        label_DataType.Size = new Size(76, 20);
        label_DataType.TabIndex = 42;
        label_DataType.Text = "Data Type";
        // 
        // comboBox_UnitType
        // 
        comboBox_UnitType.FormattingEnabled = true;
        comboBox_UnitType.Location = new Point(408, 24);
        comboBox_UnitType.Name = "comboBox_UnitType";
        comboBox_UnitType.Size = new Size(151, 28);
        comboBox_UnitType.TabIndex = 43;
        comboBox_UnitType.SelectedIndexChanged += comboBox_UnitType_SelectedIndexChanged;
        // 
        // groupBox_ResponseSettings
        // 
        groupBox_ResponseSettings.Controls.Add(label_DataType);
        groupBox_ResponseSettings.Controls.Add(comboBox_UnitType);
        groupBox_ResponseSettings.Controls.Add(comboBox_MbSwap);
        groupBox_ResponseSettings.Controls.Add(label_Swap);
        groupBox_ResponseSettings.Location = new Point(10, 351);
        groupBox_ResponseSettings.Name = "groupBox_ResponseSettings";
        groupBox_ResponseSettings.Size = new Size(570, 58);
        groupBox_ResponseSettings.TabIndex = 4;
        groupBox_ResponseSettings.TabStop = false;
        groupBox_ResponseSettings.Text = "Response";
        // 
        // FormMbCmd
        // 
        AcceptButton = button_OK;
        AutoScaleDimensions = new SizeF(8F, 20F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = button_Cancel;
        ClientSize = new Size(595, 487);
        Controls.Add(groupBox_ResponseSettings);
        Controls.Add(button_OK);
        Controls.Add(button_Run);
        Controls.Add(button_Cancel);
        Controls.Add(groupBox_CommandInfo);
        Name = "FormMbCmd";
        Text = "FormMbCmd";
        Load += FormMbCmd_Load;
        groupBox_CommandInfo.ResumeLayout(false);
        groupBox_CommandInfo.PerformLayout();
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_Quantitiy).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_RegAddress).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_CRC).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_FnNum).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_MsgLength).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_ProtocollID).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_TransID).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_Retry).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_DeviceID).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_Interval).EndInit();
        ((System.ComponentModel.ISupportInitialize)numericUpDown_Timeout).EndInit();
        groupBox_ResponseSettings.ResumeLayout(false);
        groupBox_ResponseSettings.PerformLayout();
        ResumeLayout(false);
    }

    /// <summary>
    /// Designer component container, disposed in Dispose when it is not null.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;
    private GroupBox groupBox_CommandInfo;
    private Label label_PID;
    private Label label_TID;
    private Label label_CRC;
    private Label label_Name;
    private Label label_Response;
    /// <summary>
    /// Read-only multi-line display of the request frame as hex text.
    /// </summary>
    private TextBox textBox_RequestHexString;
    private NumericUpDown numericUpDown_Quantitiy;
    private Label label_Qantity;
    private Label label_MbAddress;
    private ComboBox comboBox_MbFunctions;
    private NumericUpDown numericUpDown_DeviceID;
    private Label label_Function;
    private Label label_DeviceId;
    private NumericUpDown numericUpDown_Interval;
    private NumericUpDown numericUpDown_Timeout;
    private Label label_Interval;
    private Label label_Timeout;
    private Button button_IntfConfig;
    private ComboBox comboBox_IntfSelect;
    private Label label_IntfTarget;
    private TextBox textBox_CmdName;
    private Button button_OK;
    private Button button_Cancel;
    private Button button_Run;
    private NumericUpDown numericUpDown_Retry;
    private Label label_Retry;
    private Label label1;
    private NumericUpDown numericUpDown_RegAddress;
    private NumericUpDown numericUpDown_TransID;
    private NumericUpDown numericUpDown_ProtocollID;
    private NumericUpDown numericUpDown_MsgLength;
    /// <summary>
    /// Shown in hexadecimal with a maximum of 256; it always mirrors the function code of the built
    /// frame.
    /// </summary>
    private NumericUpDown numericUpDown_FnNum;
    private Label label2;
    private Label label_Swap;
    private ComboBox comboBox_MbSwap;
    private Label label_DataType;
    private ComboBox comboBox_UnitType;
    private GroupBox groupBox_ResponseSettings;
    /// <summary>
    /// Hexadecimal display of the frame CRC; only enabled for RTU frames.
    /// </summary>
    private NumericUpDown numericUpDown_CRC;
    /// <summary>
    /// Holds the register address and quantity fields.
    /// </summary>
    private GroupBox groupBox1;
    #endregion
}
