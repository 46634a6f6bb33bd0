using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;
using ralrifen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace lannevex_app
{
    public partial class FormLannevexMbDevice : FormLannevexBase
    {
        /// <summary> Event handler for a callback on Register configuration changed </summary>
        /// <param name="sender">the Register source of the event</param>
        /// <param name="args">the event argument structure</param>
        public delegate void OnRegisterConfigChangeHandler(object sender, ModbusRegConfigChangeEventArgs args);
        /// <summary> Delegate to event handler for register configuration changed</summary>
        public event OnRegisterConfigChangeHandler? OnRegisterConfigChangeCallback;
        /// <summary> modbus device instance </summary>
        protected LannevexMbDevice mbDevice;
        /// <summary> Mapping between register type and UI user control </summary>
        /// <remarks> allow for Form-code reuse </remarks>
        protected Dictionary<ModbusRegisterType, UserControl_MbRegister> registerView = new();
        private bool _initialized;

        /// <summary> Configuration data structure of modbus device owned </summary>
        public ConfigMbDevice Config {  get { return mbDevice.Config; } }
        /// <summary> access to modbus device owned </summary>
        public LannevexMbDevice Device { get { return mbDevice; } }

        /// <summary> Class construstor </summary>
        public FormLannevexMbDevice()
        {
            // _logName is set before InitializeComponent in this parameterless constructor, which
            // does not pass a logger to the base. The device here is a default "DeviceX" with no
            // parent server.
            _logName = "MbDevF";
            InitializeComponent();

            _debug = true;
            mbDevice = new LannevexMbDevice(null, new ConfigMbDevice("DeviceX"), GetLogger(), "MbDevice");
        }

        /// <summary> Class construstor with specific parameters </summary>
        /// <param name="device">modbus device underlying this form</param>
        /// <param name="log">logger reference</param>
        /// <param name="logName">logger identification</param>
        public FormLannevexMbDevice(LannevexMbDevice device, Logger log, string logName = "MbDevF") : base(log, logName)
        {
            InitializeComponent();

            // The supplied device is shared with the caller. The form reads and writes its Config
            // directly instead of holding a copy.
            mbDevice = device;
            _debug = true;
        }

        /// <summary>
        /// When running, the pause button is enabled, and name and ID editing are locked. When
        /// stopped, it is the reverse. Each register view receives the same flag.
        /// </summary>
        public void StartStopEnable(bool start)
        {
            if (start)
            {
                toolStripSplitButton_Pause.Enabled = true;
                textBox_DeviceName.Enabled = false;
                numericUpDown_DeviceID.Enabled = false;
            }
            else
            {
                toolStripSplitButton_Pause.Enabled = false;
                textBox_DeviceName.Enabled = true;
                numericUpDown_DeviceID.Enabled = true;
            }

            foreach(var rv in registerView)
            {
                rv.Value.StartStopEnable(start);
            }
        }

        public void UpdateConnectionState(bool clear)
        {
            // The "[...]" suffix marks the initial, not-yet-updated state. Runtime state changes
            // pass false.
            if (clear)
                groupBox_Main.Text = $"{mbDevice.RunState} [...]";
            else
                groupBox_Main.Text = $"{mbDevice.RunState}";
        }

        protected bool InitializeFromConfig()
        {
            LogInfo($"Initialize Device {Config.DeviceID} [{Config.Name}]");

            // The flag is cleared first because setting the controls below raises their change
            // handlers. Left set, those handlers would write to Config and mark the device as
            // modified during a plain load.
            _initialized = false;

            // name and device id
            textBox_DeviceName.Text = Config.Name;
            // NumericUpDown.Value throws ArgumentOutOfRangeException for values outside
            // Minimum..Maximum. Those bounds are 1..255 for the device ID and 0..10000 for the
            // response delay.
            numericUpDown_DeviceID.Value = Config.DeviceID;
            numericUpDown_ResponseDelay.Value = Config.ResponseDelay;
            BuildWindowMainText(Config.GetFullName(true));

            // setup tab pages to hold everything
            BuildRegisterTabs();

            // counters
            UpdateDeviceCounter();

            // conntcion state
            UpdateConnectionState(true);

            // Device callbacks are attached after the views exist, because the handlers index
            // registerView by register type.
            RegisterDeviceCallbacks();

            StartStopEnable(false);

            _initialized = true;

            return true;
        }

        /// <summary> Prepare the Defive user register tabs form back-end register database </summary>
        /// <returns>bool to indicate sucess or failure</returns>
        protected virtual bool BuildRegisterTabs()
        {
            // Each of the four register types gets its own view, wired to the same three handlers.
            // The event args carry RegisterType, so the handlers can tell the sources apart.
            // Calling this twice would create new views and add them to the tab pages again.
            registerView[ModbusRegisterType.HOLDING] = new UserControl_MbRegister(GetLogger(), "RegViewC") { Dock = DockStyle.Fill };
            registerView[ModbusRegisterType.HOLDING].SetRegisterData(mbDevice.RegHolding);
            registerView[ModbusRegisterType.HOLDING].OnRegisterSimButtonClick += MbRegisterView_SimButtonClick;
            registerView[ModbusRegisterType.HOLDING].OnRegisterConfigChangeCallback += MbRegisterView_ConfigChange;
            registerView[ModbusRegisterType.HOLDING].OnRegisterValueChangeCallback += MbRegisterView_ValueChange;
            registerView[ModbusRegisterType.INPUT] = new UserControl_MbRegister(GetLogger(), "RegViewC") { Dock = DockStyle.Fill };
            registerView[ModbusRegisterType.INPUT].SetRegisterData(mbDevice.RegInput);
            registerView[ModbusRegisterType.INPUT].OnRegisterSimButtonClick += MbRegisterView_SimButtonClick;
            registerView[ModbusRegisterType.INPUT].OnRegisterConfigChangeCallback += MbRegisterView_ConfigChange;
            registerView[ModbusRegisterType.INPUT].OnRegisterValueChangeCallback += MbRegisterView_ValueChange;
            registerView[ModbusRegisterType.COIL] = new UserControl_MbRegister(GetLogger(), "RegViewC") { Dock = DockStyle.Fill };
            registerView[ModbusRegisterType.COIL].SetRegisterData(mbDevice.RegCoil);
            registerView[ModbusRegisterType.COIL].OnRegisterSimButtonClick += MbRegisterView_SimButtonClick;
            registerView[ModbusRegisterType.COIL].OnRegisterConfigChangeCallback += MbRegisterView_ConfigChange;
            registerView[ModbusRegisterType.COIL].OnRegisterValueChangeCallback += MbRegisterView_ValueChange;
            registerView[ModbusRegisterType.DISCRETE] = new UserControl_MbRegister(GetLogger(), "RegViewC") { Dock = DockStyle.Fill };
            registerView[ModbusRegisterType.DISCRETE].SetRegisterData(mbDevice.RegDiscrete);
            registerView[ModbusRegisterType.DISCRETE].OnRegisterSimButtonClick += MbRegisterView_SimButtonClick;
            registerView[ModbusRegisterType.DISCRETE].OnRegisterConfigChangeCallback += MbRegisterView_ConfigChange;
            registerView[ModbusRegisterType.DISCRETE].OnRegisterValueChangeCallback += MbRegisterView_ValueChange;

            tabPage_HoldingReg.Controls.Add(registerView[ModbusRegisterType.HOLDING]);
            tabPage_InputReg.Controls.Add(registerView[ModbusRegisterType.INPUT]);
            tabPage_CoilReg.Controls.Add(registerView[ModbusRegisterType.COIL]);
            tabPage_DiscreteReg.Controls.Add(registerView[ModbusRegisterType.DISCRETE]);
            // initialize tab text
            tabPage_HoldingReg.Text = "Holding [...]";
            tabPage_DiscreteReg.Text = "Discrete [...]";
            tabPage_InputReg.Text = "Input [...]";
            tabPage_CoilReg.Text = "Coil [...]";

            return true;
        }

        protected virtual string BuildWindowMainText(string txt, bool clear = false, string postfix = "")
        {
            string rtn = BuildWindowMainTextBase(Config.Name, txt, clear, postfix);

            // When the form is hosted inside a TabPage, the tab caption also shows the window
            // title.
            if (Parent != null && Parent is TabPage)        // display title in tabcontrol tab...
                Parent.Text = this.Text;

            return rtn;
        }

        public override void SetIsModifiedText(bool clear = false)
        {
            base.SetIsModifiedText(clear);

            // This mirrors the form's modified flag into Config, because FormClosing checks
            // Config.IsModified. It then propagates to a hosting FormLannevexMbServer so the server's
            // title reflects the change.
            Config.IsModified = this._isModified;

            if (ParentForm != null && ParentForm is FormLannevexMbServer)      // call parent...
                ((FormLannevexMbServer)ParentForm).SetIsModifiedText(clear);
        }

        /// <summary> Update counter in on form </summary>
        protected void UpdateDeviceCounter()
        {
            toolStripStatusLabel_Counter.Text = mbDevice.Counters.ToString();

            // The tab captions are overwritten with the per-register counters. This also replaces
            // the designer captions and the "[...]" placeholders.
            tabPage_HoldingReg.Text = "Holding [" + mbDevice.RegHolding.Counter.GetInfoString() + "]";
            tabPage_InputReg.Text = "Input [" + mbDevice.RegInput.Counter.GetInfoString() + "]";
            tabPage_CoilReg.Text = "Coil [" + mbDevice.RegCoil.Counter.GetInfoString() + "]";
            tabPage_DiscreteReg.Text = "Discrete [" + mbDevice.RegDiscrete.Counter.GetInfoString() + "]";
        }

        protected void StartStopPausClientUpdateButton(bool start)
        {
            if (start)
            {
                // Starting a pause shows a play icon labelled "Restart". Stopping it restores the
                // pause icon with the current DefaultItem text.
                LogInfo($"Start Response Pause {Config.Name} State {mbDevice.RunState} => {mbDevice.SkipResponseCounter}");
                toolStripSplitButton_Pause.Image = Properties.Resources.control_play;
                toolStripSplitButton_Pause.Text = $"Restart";
            }
            else
            {
                LogInfo($"Stop Response Pause {Config.Name} State {mbDevice.RunState}");
                toolStripSplitButton_Pause.Image = Properties.Resources.control_pause;
                toolStripSplitButton_Pause.Text = $"Pause [{toolStripSplitButton_Pause.DefaultItem.Text}]";
            }
        }

        protected void triggerRegisterConfigChangeEvent(ModbusRegConfigChangeEventArgs args)
        {
            OnRegisterConfigChangeCallback?.Invoke(this, args);
        }

        /// <summary> Attach modbus server call back notifications </summary>
        protected void RegisterDeviceCallbacks()
        {
            // setup device/server event receivers
            mbDevice.OnRunStateChangeCallback += MbDevice_RunStateChange;
            mbDevice.OnMessageReciveCallback += MbDevice_MsgUpdate;
            mbDevice.OnMessageTransmitCallback += MbDevice_MsgUpdate;
            mbDevice.OnRegisterUpdateCallback += MbDevice_RegUpdate;
            mbDevice.OnSimulatorUpdateCallback += MbDevice_SimUpdate;
        }
        /// <summary> Detatch modbus server call back notifications </summary>
        protected void UnregisterDeviceCallbacks()
        {
            // setup device/server event receivers
            mbDevice.OnRunStateChangeCallback -= MbDevice_RunStateChange;
            mbDevice.OnMessageReciveCallback -= MbDevice_MsgUpdate;
            mbDevice.OnMessageTransmitCallback -= MbDevice_MsgUpdate;
            mbDevice.OnRegisterUpdateCallback -= MbDevice_RegUpdate;
            mbDevice.OnSimulatorUpdateCallback -= MbDevice_SimUpdate;
        }

        /// <summary> Event handle from registerview - Config has changed </summary>
        /// <param name="sender">The register generating the event</param>
        /// <param name="e">Event structure with register and new data info</param>
        protected void MbRegisterView_ConfigChange(object sender, ModbusRegConfigChangeEventArgs e)
        {
            // Register-view and device events can arrive on non-UI threads. Each handler re-enters
            // itself on the UI thread through Invoke, which blocks the caller until the UI has
            // handled the event.
            if (InvokeRequired) { Invoke(new Action(delegate { MbRegisterView_ConfigChange(sender, e); })); return; }

            LogEvent("ConfigChange", sender, e);

            SetIsModifiedText();

            switch (e.RegisterType)
            {
                case ModbusRegisterType.HOLDING:
                    // Only the user values are copied into the matching register config.
                    // Afterwards the event is forwarded to subscribers of
                    // OnRegisterConfigChangeCallback, including for an unmanaged type.
                    Config.RegHolding.UserValues = e.UserValues; break;
                case ModbusRegisterType.INPUT:
                    Config.RegInput.UserValues = e.UserValues; break;
                case ModbusRegisterType.DISCRETE:
                    Config.RegDiscrete.UserValues = e.UserValues; break;
                case ModbusRegisterType.COIL:
                    Config.RegCoil.UserValues = e.UserValues; break;
                default:
                    LogWarning($"Configuration change for Register Type {e.RegisterType} not managed");
                    break;
            }

            triggerRegisterConfigChangeEvent(e);

        }

        /// <summary> Event handle from registerview - Value has changed </summary>
        /// <param name="sender">The register generating the event</param>
        /// <param name="e">Event structure with register and new data info</param>
        protected void MbRegisterView_ValueChange(object sender, EventArgs e)
        {
            if (InvokeRequired) { Invoke(new Action(delegate { MbRegisterView_ValueChange(sender, e); })); return; }

            LogEvent("ValueChange", sender, e);

        }

        /// <summary> Event handle from registerview - SimulatorState has changed </summary>
        /// <param name="sender">The register owner generating the event</param>
        /// <param name="e">Event structure with register and sim start/stop data info</param>
        protected void MbRegisterView_SimButtonClick(object sender, ModbusRegisterSimEventArgs e)
        {
            if (InvokeRequired) { Invoke(new Action(delegate { MbRegisterView_SimButtonClick(sender, e); })); return; }

            LogEvent("SimButtonClick", sender, e);

            // A click starts the simulator only when it is STOPPED and the request is STARTED.
            // Every other combination stops it. The 1000 passed to both calls is forwarded
            // unchanged.
            if (mbDevice.StatusSimulationThread(e.RegisterType) == ExecState.STOP && e.RunState == ExecState.START)
                mbDevice.StartSimulationThread(e.RegisterType, 1000);
            else
                mbDevice.StopSimulationThread(e.RegisterType, 1000);
        }

        /// <summary> Modbus device callback for Device runstate change by client or server </summary>
        /// <param name="sender">The device object surfacing event</param>
        /// <param name="e">A ModbusRunStateChangeArgs object with old and new run state </param>
        protected void MbDevice_RunStateChange(object sender, ModbusRunStateChangeArgs e)
        {
            // The whole handler is wrapped in try/catch, so a failure in the marshalled call or in
            // the UI update is logged rather than thrown back to the device that raised the event.
            try
            {
                if (InvokeRequired) { Invoke(new Action(delegate { MbDevice_RunStateChange(sender, e); })); return; }

                LogEvent("RunStateChange", sender, e);

                UpdateConnectionState(false);

                // Only a transition out of PAUS (the pause has ended, or the server stopped)
                // resets the pause button. Other transitions refresh only the group box caption.
                if (e.OldRunState == ExecState.PAUS && e.NewRunState != ExecState.PAUS)
                {
                    StartStopPausClientUpdateButton(false);
                }
                
            }
            catch(Exception exp)
            {
                LogException("MbDevice_RunStateChange", exp);
            }
        }

        /// <summary> Event has occurred in device register simulator </summary>
        /// <param name="sender">The Register owner of the simulator</param>
        /// <param name="e">Event args describting the event state</param>
        /// <remarks> mostly IDLE updates from StatusStop, and START/STOP requests from UI/user </remarks>
        protected void MbDevice_SimUpdate(object sender, ModbusRegisterSimEventArgs e)
        {
            if (InvokeRequired) { Invoke(new Action(delegate { MbDevice_SimUpdate(sender, e); })); return; }

            LogEvent("SimUpdate", sender, e);

            // Events for a register type with no view are logged and then dropped, which avoids a
            // KeyNotFoundException.
            if(registerView.ContainsKey(e.RegisterType) == false)
            {
                LogCritical($"Register View {e.RegisterType} invalid on this device");
                return;
            }

            // RUN, START and PAUS count as running for the button, and STOP and STOPPING
            // count as stopped. Any other state leaves the button as it is.
            if (e.RunState == ExecState.RUN || e.RunState == ExecState.START || e.RunState == ExecState.PAUS)
                registerView[e.RegisterType].StartStopRunSimButton(true);
            if (e.RunState == ExecState.STOP || e.RunState == ExecState.STOPPING)
                registerView[e.RegisterType].StartStopRunSimButton(false);

        }

        /// <summary> Event has occurred on device register update </summary>
        /// <param name="sender">The Register owner of the simulator</param>
        /// <param name="e">Event args describting the event state</param>
        protected void MbDevice_RegUpdate(object sender, ModbusRegisterEventArgs e)
        {
            if (InvokeRequired) { Invoke(new Action(delegate { MbDevice_RegUpdate(sender, e); })); return; }

            LogEvent("RegUpdate", sender, e);

            if (registerView.ContainsKey(e.RegisterType) == false)
            {
                LogCritical($"Register View {e.RegisterType} invalid on this device");
                return;
            }

            registerView[e.RegisterType].RefreshRegisterView();
        }

        /// <summary> Update callback from modbus Device on Request and Response messages </summary>
        /// <param name="sender">The queue object surfacing event</param>
        /// <param name="e">A ModbusRequestEventArgs object with data </param>
        protected void MbDevice_MsgUpdate(object sender, ModbusRequestEventArgs e)
        {
            if (InvokeRequired) { Invoke(new Action(delegate { MbDevice_MsgUpdate(sender, e); })); return; }

            LogEvent("MsgUpdate", sender, e);

            UpdateDeviceCounter();
        }
        private void FormLannevexMbDevice_Load(object sender, EventArgs e)
        {
            LogEvent("Load", sender, e);

            ToolStripMenuItem tsbi;
            
            // The dropdown is filled here rather than in the designer, and it must be filled
            // before InitializeFromConfig runs. StartStopPausClientUpdateButton(false) reads
            // DefaultItem.Text, which would throw on a null DefaultItem.
            toolStripSplitButton_Pause.DefaultItem = tsbi = new ToolStripMenuItem("...");
            tsbi.Tag = 1000;
            tsbi.Checked = true;
            toolStripSplitButton_Pause.DropDownItems.Add(tsbi);
            toolStripSplitButton_Pause.DropDownItems.Add(tsbi = new ToolStripMenuItem("1x"));
            tsbi.Tag = 1;
            toolStripSplitButton_Pause.DropDownItems.Add(tsbi = new ToolStripMenuItem("2x"));
            tsbi.Tag = 2;
            toolStripSplitButton_Pause.DropDownItems.Add(tsbi = new ToolStripMenuItem("3x"));
            tsbi.Tag = 3;

            // This runs last so that _initialized only becomes true after every control has taken
            // its config value. Until then, the ValueChanged and TextChanged handlers return early
            // and do not write back to Config.
            InitializeFromConfig();
        }

        private void textBox_DeviceName_TextChanged(object sender, EventArgs e)
        {
            if (!_initialized) return;

            LogEvent("TextChanged", sender, e);

            Config.Name = textBox_DeviceName.Text;

            SetIsModifiedText();
            BuildWindowMainText($"ID {Config.DeviceID}");
        }

        private void numericUpDown_DeviceID_ValueChanged(object sender, EventArgs e)
        {
            if (!_initialized) return;

            LogEvent("ValueChanged", sender, e);

            // The control's range of 1..255 keeps this byte cast from truncating.
            byte newID = (byte)numericUpDown_DeviceID.Value;
            // With a parent server, the ID is only changed through the server, so duplicates on
            // that server are rejected. On a rejection or a failed reassign, the control is rolled
            // back to Config.DeviceID.
            if (mbDevice.ParentServer != null)
            {
                if (mbDevice.ParentServer.DeviceExist(newID))
                {
                    LogInfo($"Device ID {newID} already exists on this server, skipping!");
                    // Resetting Value raises this handler again. With the old ID, DeviceExist is
                    // expected to find the device itself and return early, so the rollback does
                    // not loop.
                    numericUpDown_DeviceID.Value = Config.DeviceID;
                    return;
                }
                else if (!(mbDevice.ParentServer.ReAssingDeviceID((byte)Config.DeviceID, newID)))
                {
                    LogWarning($"Re-assigning Device ID {newID} failed!");
                    numericUpDown_DeviceID.Value = Config.DeviceID;
                    return;
                }
                // The server panel files this panel and its tab under the new ID
                if (ParentForm != null && ParentForm is FormLannevexMbServer)
                    ((FormLannevexMbServer)ParentForm).ReAssingDeviceForm(this);
            }
            else
            {
                LogWarning($"Device is not registered with a Server!");
                // Without a server there is no duplicate check, and the ID is set on the device
                // directly.
                mbDevice.SetDeviceID(newID);
            }

            SetIsModifiedText();
            BuildWindowMainText($"ID {Config.DeviceID}");
        }

        private void numericUpDown_ResponseDelay_ValueChanged(object sender, EventArgs e)
        {
            if (!_initialized) return;

            LogEvent("ValueChanged", sender, e);

            // The response delay is only stored in Config, within the control range of 0..10000
            // ms. The device is not called here.
            Config.ResponseDelay = (int)numericUpDown_ResponseDelay.Value;

            SetIsModifiedText();
        }

        private void toolStripButton_ResetCounter_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);

            mbDevice.Counters.ResetCounter();

            UpdateDeviceCounter();  
        }

        private void toolStripSplitButton_Pause_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            LogEvent("DropDownItemClicked", sender, e);

            ((ToolStripSplitButton) sender).DefaultItem = e.ClickedItem;

            ((ToolStripSplitButton)sender).Text =  $"Pause [{e.ClickedItem.Text}]";

            // The chosen item's Tag becomes the skip count: the default "..." item carries 1000,
            // and the "1x", "2x" and "3x" items carry 1, 2 and 3. Convert.ToInt32 unboxes the int
            // stored in the Tag by the Load handler.
            mbDevice.SkipResponseCounter = Convert.ToInt32(e.ClickedItem.Tag);
            foreach (ToolStripMenuItem tbsi in ((ToolStripSplitButton)sender).DropDownItems)
            {
                if (tbsi.Checked)
                    tbsi.Checked = false;
            }
            ((ToolStripMenuItem)e.ClickedItem).Checked = true;

            LogInfo($"Set Response Pause for device {Config.Name} to {mbDevice.SkipResponseCounter}");

            // Picking an item also toggles the pause: PAUS goes back to RUN and RUN goes to
            // PAUS. In any other run state only the button face is reset, and the state
            // is left unchanged.
            if (mbDevice.RunState == ExecState.PAUS)
            {
                mbDevice.RunState = ExecState.RUN;
                StartStopPausClientUpdateButton(false);
            }
            else if (mbDevice.RunState == ExecState.RUN)
            {
                mbDevice.RunState = ExecState.PAUS;
                StartStopPausClientUpdateButton(true);
            }
            else 
            {
                StartStopPausClientUpdateButton(false);
            }
        }

        private void FormLannevexMbDevice_FormClosing(object sender, FormClosingEventArgs e)
        {
            LogEvent("FormClosing", sender, e);

            // Answering No cancels the close and leaves the callbacks and simulators untouched.
            if (Config.IsModified)
            {
                if (MessageBox.Show("Modbus Device Modified!\nAll changes will be lost if closed?",
                        "Close Modbus Device Form", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    e.Cancel = true;
                    LogInfo($"Closing Device Form {sender} canceled!");
                    return;
                }
            }

            // Callbacks are detached before the simulators are stopped. That way, events raised
            // during shutdown do not Invoke onto a closing form.
            UnregisterDeviceCallbacks();

            // ensure simulator are shut down
            foreach (ModbusRegisterType rt in Enum.GetValues(typeof(ModbusRegisterType)))
            {
                // UNDEFINED is skipped because it has no simulator. Every other register type that
                // is not STOP is stopped.
                if (rt == ModbusRegisterType.UNDEFINED)
                    continue;

                if (mbDevice.StatusSimulationThread(rt) != ExecState.STOP)
                    mbDevice.StopSimulationThread(rt, 1000);
            }
        }
    }
}
