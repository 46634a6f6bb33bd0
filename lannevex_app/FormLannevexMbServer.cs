using lannevex_core_ui_lib;
using lannevex_core_lib;
using dalvaria;
using System.Text.Json;
using ralrifen;
using WinFormCCCextLib;

namespace lannevex_app
{
    /// <summary>
    /// WinForm Modbus Server Panel
    ///  Acting as dynamic instantiable View/Controller for Server connection
    ///
    /// A FormLannevexMbServer represents a single Modbus Server instance and is
    /// built off underlying ModbusServer object. While the ModbusServer
    /// provides the logic and state the Panel provides the GUI representation for it.
    /// They are separate objects to help prevent leaking form contexts.
    /// Example: old delegate users, events etc... as Form contexts are hard to close sometimes.
    ///
    /// As Modbus Server are limited to TCP no Serial or UDP implementation
    /// For additional Notes and information see the FormLannevexMbClient
    /// </summary>
    public class FormLannevexMbServer : FormLannevexBasePanel
    {
        /// <summary> Main Configuration for Modbus Server </summary>
        private ConfigMbServer _configServer;

        /// <summary> Modbus Database and Interface configuration </summary>
        public ConfigMbServer Config { get => mbServer.Config; }

        /// <summary> Underlying Thread Context for Modbus Server </summary>
        protected ModbusServer mbServer;

        /// <summary> Current open Sub-Panels for all active Devices ID </summary>
        protected Dictionary<int, FormLannevexMbDevice> formMbDevice;

        /// <summary> Lock for Start/Stop of the Server Thread context </summary>
        private object m_lock = new object();

        /// <summary>
        ///     Get if Modbus Data frames should be logged by the Modbus Server
        ///         - Will forward to Server context
        /// </summary>
        public override bool LogTxRx
        {
            get { return (mbServer.LogTxRx); }
            set { mbServer.LogTxRx = value; }
        }

        /// <summary>
        /// Create Panel with contexts
        /// </summary>
        public FormLannevexMbServer() : base()
        {
            _logName = "MbServerF";
            InitializeComponent();
            _debug = true;

            // The parameterless constructor builds a default config named "MBServerX". The real
            // server is rebuilt from config on Load.
            _configServer = new ConfigMbServer("MBServerX");
            // This server is replaced in LoadServerFromConfig during Load, so callbacks are only
            // ever registered on the replacement.
            mbServer = new ModbusServer(_configServer, GetLogger(), "MbSrvApp");
            formMbDevice = new Dictionary<int, FormLannevexMbDevice>();
        }

        public FormLannevexMbServer(ConfigMbServer config, Logger log) :
            base(log, "MbServerF")
        {
            InitializeComponent();
            _debug = true;
            _configServer = config;
            mbServer = new ModbusServer(_configServer, GetLogger(), "MbSrvApp");
            formMbDevice = new Dictionary<int, FormLannevexMbDevice>();
        }

        #region Public_Methods

        /// <summary>
        /// Clear Statistics
        /// </summary>
        /// <param name="errors">Reset all values, including errors</param>
        public void ClearStats(bool errors)
        {
            LogTrace($"Clear Statistic information! Including Error {errors}");
            // With errors set every counter is cleared. Otherwise the reset call receives false
            // and error values are kept.
            if (errors)
            {
                mbServer.Counter.ResetAllValues();
            }
            else
            {
                mbServer.Counter.ResetCouterValues(false);
            }
        }

        /// <summary>
        /// Save Current Configuration as new Modbus Server Data
        /// </summary>
        /// <returns></returns>
        public override bool SaveConfiguration()
        {
            return saveConfiguration();
        }

        /// <summary>
        /// Load new Configuration for Modbus Server
        /// </summary>
        /// <param name="withdialog"> Open file select dialog before load </param>
        /// <returns> True if loaded, else check log </returns>
        public override bool LoadConfiguration(bool withdialog)
        {
            // Short-circuit order matters. The server is rebuilt only when the file was read and
            // parsed. On failure the running server and its panels stay as they were.
            return (loadConfiguration(withdialog) &&
                LoadServerFromConfig(_configServer)
                );
        }

        #endregion

        #region Internal_Methods

        /// <summary>
        /// Internal Helper to build formated Form window text and write to form instance
        /// </summary>
        public string BuildWindowMainText(string txt, bool clear = false, string postfix = "")
        {
            string formText = this.BuildWindowMainTextBase(
                "MB Server",
                txt,
                clear,
                postfix);

            // The parent main window mirrors this panel's title, but only when hosted in
            // FormLannevexMain. Any other parent or none just keeps the local text.
            if (ParentForm != null)
            {
                if (ParentForm is FormLannevexMain)
                {
                    ((FormLannevexMain)ParentForm).BuildWindowMainText(this.Text, clear);
                }
            }

            return formText;
        }

        /// <summary>
        /// Add/Remove sign to Form and File name if Configuration dirty / has changes
        /// </summary>
        /// <param name="clear">Flag to clear the Dirty Status</param>
        public override void SetIsModifiedText(bool clear = false)
        {
            base.SetIsModifiedText(clear);

            // Forward status to underlying config, allows external form edding to Thread context
            Config.IsModified = _isModified;
            // The save button is enabled exactly while there are unsaved changes.
            toolStripButton_SaveConfig.Enabled = (_isModified);

            if (ParentForm != null)
            {
                if (ParentForm is FormLannevexMain)
                {
                    ((FormLannevexMain)ParentForm).SetIsModifiedText(clear);
                }
            }
        }

        /// <summary>
        /// Load configuration into GUI and Server context
        /// </summary>
        /// <returns></returns>
        protected bool LoadServerFromConfig(ConfigMbServer config)
        {
            LogTrace($"Loading Server Configuration {config}!");
            try
            {
                // Validate previous server ...
                if (mbServer.IsInitialized == true)
                {
                    LogWarning("Previous Server already in use! Killing now!");

                    // Close all active device Forms
                    RemoveModbusDevices();

                    // Unregister CB routines
                    UnregisterMbServerCallbacks();

                    // Kill Server ...
                    mbServer.Dispose();
                }

                // Assume migration of server Panel due to different Host Context
                _configServer = config;
                // Config reads through mbServer, so from here on Config and every later GUI step
                // refer to the new server, not the disposed one.
                mbServer = new ModbusServer(_configServer, GetLogger(), "MbSrvApp");

                // Setup Server Callbacks
                RegisterMbServerCallbacks();

                // Reinitialize Server Context
                mbServer.Initialize();
                // Frame logging is forced on for every server built here, whatever LogTxRx held
                // before.
                mbServer.LogTxRx = (true);

                // Attach config and update GUI
                textBox_Name.Text = Config.Name;

                // This must run after the new server exists, because the combo box selection is
                // matched against the new Config value.
                selectModbusExceptionComboBox();

                // Check for already created Modbus Device Forms ...
                LoadModbusDevices();

                BuildWindowMainText(Config.Name);
                UpdateConnectionInfo();
                // The new server is stopped; the old one was killed without a stop event
                StartStopEnable(false);

                // A freshly loaded configuration counts as unchanged, so saving stays disabled
                // until the next edit.
                toolStripButton_SaveConfig.Enabled = false;
            }
            catch (Exception ex)
            {
                LogException($"LoadServerFromConfig({config})", ex);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Load all Modbus Device Form Panels 
        /// </summary>
        /// <returns></returns>
        protected bool LoadModbusDevices()
        {
            LogTrace($"Loading {mbServer.Devices.Count} Modbus Devices for Server {Config}!");
            foreach (KeyValuePair<int, LannevexMbDevice> item in mbServer.Devices)
            {
                OpenModbusDeviceForm(item.Value);
            }

            return true;

        }

        /// <summary>
        /// Remove all Modbus Device Form Panels 
        /// </summary>
        /// <returns></returns>
        protected bool RemoveModbusDevices()
        {
            LogTrace($"Loading {mbServer.Devices.Count} Modbus Devices for Server {Config}!");
            foreach (KeyValuePair<int, LannevexMbDevice> item in mbServer.Devices.ToList())
            {
                CloseModbusDeviceForm(item.Key, true);
            }

            return true;
        }

        /// <summary>
        /// Open Modbus Device Form Panel and associate with existing Device object
        /// </summary>
        /// <param name="device"> The existing Device object with or without any runtime configuration </param>
        /// <returns></returns>
        protected bool OpenModbusDeviceForm(LannevexMbDevice device)
        {
            LogTrace($"Add Modbus Device Form [{device}] !");
            // The panel is embedded as a child control, so it must not be top level. The docking
            // settings let it fill its tab page.
            FormLannevexMbDevice newForm = new FormLannevexMbDevice(device, GetLogger(), "MbDevF")
            {
                TopLevel = false,
                Visible = true,
            };
            newForm.AutoScroll = true;
            newForm.FormBorderStyle = FormBorderStyle.None;
            newForm.Dock = DockStyle.Fill;

            // Add to the underlying Form List
            formMbDevice.Add(device.DeviceID, newForm);

            // Add new Form to Tab view
            TabPage newPage = new TabPage(device.Config.GetFullName(true))
            {
                Tag = device.DeviceID
            };
            newPage.TextChanged += tabControl_Devices.TabPageTextChanged;
            newPage.Controls.Add(newForm);
            tabControl_Devices.TabPages.Add(newPage);
            // A newly opened device becomes the visible tab. When loading several devices, the
            // last one ends up selected.
            tabControl_Devices.SelectedTab = newPage;
            LogDebug($"Attached Form '{newForm.Text}' to Tab Control!");

            return (true);
        }

        /// <summary>
        /// Clean Modbus Device Form Panel and remove from object list
        /// </summary>       
        /// <returns></returns>
        public bool CloseModbusDeviceForm(int deviceId, bool removeDevice)
        {
            LogTrace($"Remove Modbus Device Form [{deviceId}] !");

            // Check for known Device Form
            if (formMbDevice.ContainsKey(deviceId) == false)
            {
                LogError($"Device ID {deviceId} not found!");
                return false;
            }

            // Give form chance to self cleanup here
            //  - This either will kill the form or cancel if not allowed to shutdown
            formMbDevice[deviceId].Close();

            // Check is close event was cancled
            if (formMbDevice[deviceId].IsHandleCreated)
            {
                LogInfo($"Closing Form '{formMbDevice[deviceId].Text}' canceled! Ignoring");
                return false;
            }

            // Fully removed Form
            formMbDevice.Remove(deviceId);

            // Cleanup from Tab control
            foreach (TabPage item in tabControl_Devices.TabPages)
            {
                // Every device tab is created with an int Tag, so this cast holds for the tabs
                // this class adds.
                if ((int)item.Tag == deviceId)
                {
                    tabControl_Devices.TabPages.Remove(item);
                    break;
                }
            }

            // Cleaup Device Handler
            if (removeDevice == true)
            {
                // The server takes device IDs as bytes, so IDs here stay within 0 to 255.
                mbServer.RemoveDevice((byte)deviceId);
            }

            return (true);
        }

        /// <summary>
        /// File a Modbus Device Form Panel and its Tab under the new ID of its Device
        /// </summary>
        /// <param name="form"> The Device Form Panel whose Device ID was changed </param>
        public void ReAssingDeviceForm(FormLannevexMbDevice form)
        {
            formMbDevice.Remove(formMbDevice.First(item => item.Value == form).Key);
            formMbDevice.Add(form.Device.DeviceID, form);
            form.Parent.Tag = form.Device.DeviceID;
        }

        /// <summary>
        /// Update Display information for connection status
        /// </summary>
        /// <param name="counter"> Current saved counter structure </param>
        /// <returns> Connection Status </returns>
        public virtual bool UpdateConnectionStatus(TransportCounters counter)
        {
            // A null counter is reported in the status bar and returns false rather than throwing
            // from the timer tick.
            if (counter is not null)
            {
                // Transfer/Reconnect status indication
                if (counter.CurrentConnects <= 0)
                {
                    toolStripStatusLabel_ConnectionStatus.Text =
                        $"Disconnected ({counter.Disconnects}) [{counter.ConnectModifiedTimeToString("H:m:s")}]";
                }
                else
                {
                    toolStripStatusLabel_ConnectionStatus.Text =
                        $"{counter.CurrentConnects} Connected ({counter.Connects}) [{counter.ConnectModifiedTimeToString("H:m:s")}, UpTime: {counter.ConnectUpTimeToString()}]";
                }

                // Update Modbus Counter
                toolStripStatusLabel_CounterStats.Text =
                    $"Tx[{counter.TxMsg}] Rx[{counter.RxMsg}] E[{counter.Errors}]";

                // Update Error/Status interface
                if (counter.LastError != ModbusStatusCode.OK)
                {
                    toolStripStatusLabel_LastIntfStatus.ForeColor = System.Drawing.Color.Red;
                    toolStripStatusLabel_LastIntfStatus.Text = $"Error: {counter.LastError} : ";

                    toolStripStatusLabel_LastIntfStatusStr.ForeColor = System.Drawing.Color.Red;
                    toolStripStatusLabel_LastIntfStatusStr.Text = counter.LastErrorStr;
                    toolStripStatusLabel_LastIntfStatus.ToolTipText = counter.LastErrorStr;
                }
                else
                {
                    toolStripStatusLabel_LastIntfStatus.ForeColor = System.Drawing.SystemColors.WindowText;
                    toolStripStatusLabel_LastIntfStatusStr.ForeColor = System.Drawing.SystemColors.WindowText;

                    // When the status is Ok and carries no message, the previous status text stays
                    // visible and only its colour returns to normal.
                    if (counter.LastErrorStr != "")
                    {
                        toolStripStatusLabel_LastIntfStatus.Text = $"Status: {counter.LastError} : ";
                        toolStripStatusLabel_LastIntfStatusStr.Text = counter.LastErrorStr;
                    }
                }

                return (true);
            }
            else
            {
                toolStripStatusLabel_ConnectionStatus.Text =
                    $"Missing Counter Information!";
                return (false);
            }            
        }

        /// <summary>
        /// Update Connection Information group
        /// </summary>
        protected void UpdateConnectionInfo()
        {
            // Update Server Info
            groupBox_General.Text = "Server: " + mbServer.ConnectionInfoToString(false);

            // Update Client info
            if (mbServer.RunState != ExecState.RUN)
            {
                label_ConnInfo.Text = "Server not running!";
            }
            else
            {
                if (mbServer.IsConnected() == true)
                {
                    label_ConnInfo.Text = "Client: " + mbServer.ConnectionInfoToString(true);
                }
                else
                {
                    label_ConnInfo.Text = "Waiting for connection requests ...";
                }
            }
        }

        /// <summary>
        /// Update the connection information on TCP connection errors
        /// </summary>
        /// <param name="status"></param>
        /// <param name="statusStr"></param>
        protected void ShowErrorMsg(ModbusStatusCode status, string statusStr)
        {
            // Only TCP connection errors refresh the connection group. Other status codes are not
            // shown by this method.
            if (status == ModbusStatusCode.DEV_IOERROR)
            {
                UpdateConnectionInfo();
            }
        }

        /// <summary>
        /// Add Device to GUI and configs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void AddNewDevice(object sender, EventArgs e)
        {
            LogDebug($"Adding new Device! Current {mbServer.Devices.Count}");
            // The device is requested with ID Byte.MinValue. A null result means the server
            // refused it, which the message below reports as an ID already in use.
            LannevexMbDevice device = mbServer.AddDevice(Byte.MinValue);

            if (device == null)
            {
                MessageBox.Show(
                    "Maybe Modbus Device already in use!"
                    );
                return;
            }

            // The config is marked modified before the panel opens, because adding a device counts
            // as an unsaved change even if the panel is closed again.
            SetIsModifiedText();

            // Forward to create sub-window dialog
            OpenModbusDeviceForm(device);
        }

        /// <summary>
        /// Setup Callbacks for Modbus Server context updates
        /// </summary>
        protected void RegisterMbServerCallbacks()
        {
            mbServer.OnContextThrUpdateCallback += new ModbusServer.OnContextThrUpdateHandler(OnContextThrUpdateCallback);
            mbServer.OnContextConnectCallback += new ModbusCoreBase.OnContextConnectHandler(OnContextConnectCallback);
            mbServer.OnContextThreadCallback += new ModbusServer.OnContextThreadHandler(OnContextThreadCallback);
            mbServer.OnModbusRequestCallback += new ModbusServer.OnModbusRequestHandler(OnModbusRequestCallback);
        }

        /// <summary>
        /// Remove Callbacks for Modbus Server context updates
        /// </summary>
        protected void UnregisterMbServerCallbacks()
        {
            mbServer.OnContextThrUpdateCallback -= new ModbusServer.OnContextThrUpdateHandler(OnContextThrUpdateCallback);
            mbServer.OnContextConnectCallback -= new ModbusCoreBase.OnContextConnectHandler(OnContextConnectCallback);
            mbServer.OnContextThreadCallback -= new ModbusServer.OnContextThreadHandler(OnContextThreadCallback);
            mbServer.OnModbusRequestCallback -= new ModbusServer.OnModbusRequestHandler(OnModbusRequestCallback);
        }

        /// <summary>
        /// Start or Stop Server in Thread context
        ///     Toggle State based on Context current state ( Stopped / Running / ... )
        /// </summary>
        /// <returns> True if toggled, else check log </returns>
        protected virtual bool StartStop_WorkerThread()
        {
            LogTrace($"StartStop_Thread!");

            // Serializes toggle requests so two clicks cannot both see Stopped and start the
            // context twice.
            lock (m_lock)
            {
                try
                {
                    // Any state other than Stopped counts as running, so a click on a starting or
                    // stopping context requests a stop.
                    if (mbServer.GetContextThreadStatus() == ExecState.STOP)
                    {
                        mbServer.StartContexThread();
                    }
                    else
                    {
                        // The stop waits up to 1000 ms for the context thread. Server callbacks
                        // use the blocking Invoke onto this UI thread. Stopping on the thread pool
                        // therefore keeps the UI thread free to run those callbacks instead of
                        // stalling both sides.
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            mbServer.StopContexThread(1000);
                        });
                    }

                    return (true);
                }
                catch (Exception ex)
                {
                    LogException($"StartStop_Thread", ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Update Start/Stop Interface Control Button text and checked state based on current 
        ///     Context Thread Run State
        /// </summary>
        /// <param name="start"> Direction/Mode Indicator </param>
        protected void StartStopRunServerUpdateButton(Boolean start)
        {
            if (start == true)
            {
                LogDebug("Starting ...");
                toolStripButton_RunServer.Text = "Stop Server";
                toolStripButton_RunServer.Checked = true;
                toolStripButton_RunServer.Image = Properties.Resources.control_stop_blue;
            }
            else
            {
                LogDebug("Stopping ...");
                toolStripButton_RunServer.Text = "Start Server";
                toolStripButton_RunServer.Checked = false;
                toolStripButton_RunServer.Image = Properties.Resources.control_play_blue;
            }
        }

        protected void StartStopEnable(Boolean start)
        {
            // Update Start/Stop Interface Control Button text and checked state based on current state
            StartStopRunServerUpdateButton(start);

            if (start == true)
            {
                // While running, the name and interface cannot be edited, and the status timer
                // polls once a second.
                textBox_Name.Enabled = (false);
                toolStripButton_ConfigInterface.Enabled = false;
                timer_UpdateConnectionStatus.Enabled = true;
            }
            else
            {
                textBox_Name.Enabled = (true);
                toolStripButton_ConfigInterface.Enabled = true;
                timer_UpdateConnectionStatus.Enabled = false;
            }

            UpdateConnectionInfo();

            // Set Read only on all known Device Panels
            StartStopEnableDevices(start);
        }

        protected void StartStopEnableDevices(Boolean start)
        {
            foreach (KeyValuePair<int, FormLannevexMbDevice> item in formMbDevice)
            {
                // Device panels follow the same running or stopped lock as the server panel.
                item.Value.StartStopEnable(start);
            }
        }

        /// <summary>
        /// My version of a Form Closing method to Handle all cleanup before form destruction
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns> True if pass, else form closing will abort </returns>
        protected virtual bool ClosingThisForm(Object sender, FormClosingEventArgs e)
        {
            LogTrace($"Event[Closing]; {sender}; Args: '{e}'! Reason {e.CloseReason}");
            try
            {
                // Validate Config state
                if (Config.IsModified == true)
                {
                    DialogResult result = MessageBox.Show(
                            "Modbus Server Modified!\nAll changes will be lost if closed?",
                            "Exit Server",
                            MessageBoxButtons.YesNo);

                    if (result == DialogResult.No)
                    {
                        e.Cancel = true;
                        LogInfo($"Closing Device Form {sender} canceled!");
                        return false;
                    }
                }

                // Check all open Device Panels for modified configs
                foreach (KeyValuePair<int, FormLannevexMbDevice> item in formMbDevice)
                {
                    if (item.Value.Config.IsModified == true)
                    {
                        DialogResult result = MessageBox.Show(
                                $"Modbus Server - Device {item.Value.Config.Name} Modified!\nAll changes will be lost if closed?",
                                "Exit Server",
                                MessageBoxButtons.YesNo);

                        if (result == DialogResult.No)
                        {
                            e.Cancel = true;
                            LogInfo($"Closing Device Form {sender} canceled!");
                            return false;
                        }
                    }
                }

                // Check if context is busy with communication
                if (mbServer.GetContextThreadStatus() != ExecState.STOP)
                {
                    DialogResult result = MessageBox.Show(
                            "Modbus Server still running!\nStopping now?",
                            "Exit Server",
                            MessageBoxButtons.YesNo);

                    if (result == DialogResult.No)
                    {
                        e.Cancel = true;
                        LogInfo($"Closing Server Form {sender} canceled!");
                        return false;
                    }
                }

                // Clean Thread Callbacks to prevent shutdown exceptions
                UnregisterMbServerCallbacks();

                // Clean all Device Form Panels
                //  - before the thread stops, so no device run state event reaches a form
                //    or a device list that is being changed
                foreach (KeyValuePair<int, FormLannevexMbDevice> item in formMbDevice.ToList())
                {
                    if (!CloseModbusDeviceForm(item.Value.Device.DeviceID, true)) 
                    {
                        LogInfo($"Closing Form '{item.Value.Text}' canceled! Ignoring");
                    }
                }

                // Shutdown thread
                mbServer.StopContexThread(1000);

                // Finnally clean context
                mbServer.Dispose();
            }
            catch (Exception ex)
            {
                LogCritical($"Exception: \n{ex}");
                return false;
            }

            return (true);
        }

        /// <summary>
        /// Hide the Split Container Panel1 from Tree View (Modbus Devices)
        /// </summary>
        protected virtual void SplitContainerToggleTreePanel(Boolean hide)
        {
            if (hide == true)
            {
                LogDebug($"Hide Tree Panel ...");
                splitContainer_Main.Panel1Collapsed = true;
                toolStripButton_HidePanel1.Image = Properties.Resources.application_side_expand;
            }
            else
            {
                LogDebug($"Show Tree Panel ...");
                splitContainer_Main.Panel1Collapsed = false;
                toolStripButton_HidePanel1.Image = Properties.Resources.application_side_contract;
            }
        }

        #endregion

        #region Private_Methods

        /// <summary>
        /// Handler for Loading Modbus Configuration 
        /// </summary>
        /// <param name="withdialog"> Open file select dialog before load </param>
        private bool loadConfiguration(bool withdialog = true)
        {
            LogTrace($"loadConfiguration({withdialog})");

            // With withdialog false the file is taken from the stored context path without asking
            // the user.
            ConfigurationFile? file = LoadConfigDialog(Config.CtxFilePath, withdialog);

            // A missing file and an empty JSON text are both rejected before deserializing, so the
            // serializer never sees an empty string.
            if (file == null || string.IsNullOrEmpty(file.JsonString) == true)
            {
                LogError($"Failed to load configuration file!");
                return false;
            }

            try
            {
                ConfigMbServer? newConf_ = System.Text.Json.JsonSerializer.Deserialize<ConfigMbServer>(file.JsonString);

                if (newConf_ == null)
                {
                    LogError($"Failed to decode configuration file!");
                    return false;
                }

                // Update context
                if (string.IsNullOrEmpty(file.GetFullPath) == false)
                {
                    newConf_.CtxFilePath = file.GetFullPath;
                    newConf_.CtxFileName = Path.GetFileName(newConf_.CtxFilePath);
                }

                // Recreate server from stored configuration
                _configServer = newConf_;
            }
            catch (Exception ex)
            {
                LogException($"loadConfiguration", ex);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Handler for Saving current Modbus Configuration to file asked by dialog
        /// </summary>
        private bool saveConfiguration()
        {
            LogTrace($"saveConfiguration()");
            // The panel name, title and dirty flag are updated only after the dialog reports a
            // successful save. A cancelled dialog leaves the modified state set.
            if (SaveConfigDialog(Config, Config.GetAsJsonString(false), string.Empty) == false)
            {
                return false;
            }

            // Update status text with new file config
            BuildWindowMainText(Config.Name);
            // Passing true clears the dirty mark, which also disables the save button and
            // propagates to the parent window.
            SetIsModifiedText(true);

            return (true);
        }

        /// <summary>
        /// Populate Control with pre-defined Modbus Exceptions
        /// </summary>
        private void initializeModbusExceptionComboBox()
        {
            LogTrace($"initializeModbusExceptionComboBox()");
            comboBox_UnknownIDExeptions.Items.Clear();

            // Every enum value becomes an entry labelled "<name> (<numeric value>)" and carries
            // the value itself for the selection handler.
            Array values = Enum.GetValues(typeof(ModbusException));
            string name = "";

            foreach (ModbusException val in values)
            {
                name = $"{Enum.GetName(typeof(ModbusException), val)} ({(int)val})";
                comboBox_UnknownIDExeptions.Items.Add(new ComboBoxItem(name, val));
            }

            // Setting index 0 raises SelectedIndexChanged. During Load, events are suspended, so
            // this default does not overwrite the configured exception or mark the config dirty.
            comboBox_UnknownIDExeptions.SelectedIndex = 0;
        }

        /// <summary>
        /// Search Control items for match with Config value
        /// </summary>
        private void selectModbusExceptionComboBox()
        {
            LogTrace($"selectModbusExceptionComboBox()");

            // There is no break, so if several items carry the configured value the last one stays
            // selected. With no match the previous selection remains.
            foreach (ComboBoxItem item in comboBox_UnknownIDExeptions.Items)
            {
                if (item.Value != null)
                {
                    if ((ModbusException)item.Value == Config.ExceptionOnIllegalModbusID)
                    {
                        comboBox_UnknownIDExeptions.SelectedItem = item;
                        LogDebug($"ComboBox: Selecting {comboBox_UnknownIDExeptions.SelectedItem}");
                    }
                }
            }
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Function that will be called by Modbus Server context for establishing new Connection
        /// </summary>
        /// <param name="e"></param>
        public void OnContextConnectCallback(object sender, ModbusConnectEventArgs e)
        {
            try
            {
                // Check for Thread Invoke needs
                if (this.InvokeRequired)
                {
                    // Invoke blocks the server thread until the UI thread has run the handler
                    // again, so events reach the controls in the order they were raised.
                    this.Invoke(new Action(() =>
                    {
                        OnContextConnectCallback(sender, e);
                    }));
                    return;
                }

                LogEvent($"OnContextConnectCallback", sender, e);

                // Check if Context returned Errors to be presented ...
                if (e.Status != ModbusStatusCode.OK)
                {
                    // Forward to GUI update
                    ShowErrorMsg(e.Status, e.StatusStr);
                }

                // Show updated connection info
                UpdateConnectionStatus(mbServer.Counter);
                UpdateConnectionInfo();
            }
            catch (Exception ex)
            {
                LogException($"OnContextConnectCallback", ex);
            }
        }

        /// <summary>
        /// Function that will be called by Modbus Server context on thread updates
        /// </summary>
        /// <param name="e"></param>
        public void OnContextThrUpdateCallback(object sender, ModbusThreadEventArgs e)
        {
            try
            {
                // Check for Thread Invoke needs
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        OnContextThrUpdateCallback(sender, e);
                    }));
                    return;
                }

                // Check if Context returned Errors to be presented ...
                if (e.Status != ModbusStatusCode.OK)
                {
                    // Forward to GUI update
                    ShowErrorMsg(e.Status, e.StatusStr);
                }
            }
            catch (Exception ex)
            {
                LogException($"OnContextThrUpdateCallback", ex);
            }
        }

        /// <summary>
        /// Function that will be called on any incoming Thread Start or Exit
        /// </summary>
        /// <param name="e"></param>
        public void OnContextThreadCallback(object sender, ModbusThreadEventArgs e)
        {
            try
            {
                // Check for Thread Invoke needs
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        OnContextThreadCallback(sender, e);
                    }));
                    return;
                }

                LogEvent($"OnContextThreadCallback", sender, e);

                // Check if Context returned Errors to be presented ...
                if (e.Status != ModbusStatusCode.OK)
                {
                    // Forward to GUI update
                    ShowErrorMsg(e.Status, e.StatusStr);
                }

                // Thread start and exit events are the only place the run button, edit locks and
                // refresh timer switch. A button click only requests the change.
                if (e.ThreadStart == true)
                {
                    StartStopEnable(true);
                }
                else
                {
                    StartStopEnable(false);
                }
            }
            catch (Exception ex)
            {
                LogException($"OnContextThreadCallback", ex);
            }
        }

        /// <summary>
        /// Function that will be called by received Modbus Messages
        /// </summary>
        /// <param name="e"></param>
        public void OnModbusRequestCallback(object sender, ModbusRequestEventArgs e)
        {
            try
            {
                // Check for Thread Invoke needs
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        OnModbusRequestCallback(sender, e);
                    }));
                    return;
                }

                LogEvent($"OnModbusRequestCallback", sender, e);

                // Check if Context returned Warning/Errors to be presented ...
                if (e.Status != ModbusStatusCode.OK)
                {
                    // Forward to GUI update
                    ShowErrorMsg(e.Status, e.StatusStr);
                }

                if (string.IsNullOrEmpty(e.RemoteConnectionInfo) == false)
                {
                    UpdateConnectionInfo();
                }
            }
            catch (Exception ex)
            {
                LogException($"OnModbusRequestCallback", ex);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Handler for Form Load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLannevexMbServer_Load(object sender, EventArgs e)
        {
            LogEvent("Load", sender, e);

            // Events are suspended while the loaded values are pushed into the controls, so
            // filling the name box and combo box does not mark the config modified.
            SuspendEvents();

            // Load and setup Modbus Exception combo box
            initializeModbusExceptionComboBox();

            // Run prepared updates ...
            LoadServerFromConfig(_configServer);

            // Disable Start Server button
            StartStopRunServerUpdateButton(false);
            UpdateConnectionInfo();

            ResumeEvents();
        }

        /// <summary>
        /// Handler for Name/Alias field Changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Name_TextChanged(object sender, EventArgs e)
        {
            LogEvent("TextChanged", sender, e);
            // Programmatic text changes during load are ignored, so only user edits reach the
            // config.
            if (EventsSuspended() == true) { return; }

            Config.Name = textBox_Name.Text;
            SetIsModifiedText();
        }

        /// <summary>
        /// Handler for Save Configuration button update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_SaveConfig_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);

            SaveConfiguration();
        }

        /// <summary>
        /// Handler for Configuration Load button 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_LoadConfig_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);

            LoadConfiguration(true);
        }

        /// <summary>
        /// Handler for Interface Configuration Button, update existing Interface Configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_ConfigInterface_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            try
            {
                // Reset the flag
                Config.Interface.IsModified = false;

                using FormInterfaceConfig interfaceDlg = new FormInterfaceConfig(Config.Interface, false, GetLogger());

                // Disable fields not allowed at Device Server Mode ...
                interfaceDlg.SetInterfaceToRunningMode(false);

                interfaceDlg.StartPosition = FormStartPosition.CenterParent;
                if (interfaceDlg.ShowDialog() == DialogResult.OK)
                {
                    // Validate for change ... 
                    if (interfaceDlg.NewConfig.IsModified == false)
                    {
                        LogInfo($"Nothing Modified, skip reconfiguration!");
                        return;
                    }

                    LogInfo($"Interface configuration modified!");
                    LogDebug($"Old: {Config.Interface}");
                    LogDebug($"New: {interfaceDlg.NewConfig}");

                    // Reconfigure Modbus context
                    mbServer.Interface = interfaceDlg.NewConfig.DeepCopy();
                    // SetIsModifiedText marks the config dirty and refreshes the title mark and save
                    // button.
                    SetIsModifiedText();

                    UpdateConnectionInfo();
                }
                else
                {
                    LogInfo($"Configuration change canceled!");
                    return;
                }
            }
            catch (Exception ex)
            {
                LogCritical(ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Button handler for Thread state toggle 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_RunServer_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            StartStop_WorkerThread();
        }

        /// <summary>
        /// Handler for Status connection update timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_UpdateConnectionStatus_Tick(object sender, EventArgs e)
        {
            // The timer runs only while the context thread is running, so the counters are polled
            // once per second only during a run.
            UpdateConnectionStatus(mbServer.Counter);
            UpdateConnectionInfo();
        }

        /// <summary>
        /// Button handler for hide/unhide of Form Panel 1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_HidePanel1_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            // The new state is the inverse of the current collapse state, so each click toggles
            // the panel.
            SplitContainerToggleTreePanel(!splitContainer_Main.Panel1Collapsed);
        }

        /// <summary>
        /// Button handler for Statistic Clear/Reset event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_ClearStats_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            // The toolbar resets only the traffic counters. Error values are kept.
            ClearStats(false);
        }

        /// <summary>
        /// Button handler for Add Device item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_Add_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            AddNewDevice(sender, e);
        }

        /// <summary>
        /// Handler for Selection Change in Exception on unkown Modbus ID Combobox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_UnknownIDExeptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            LogEvent("SelectedIndexChanged", sender, e);
            // This uses the same suspension counter as EventsSuspended, so changes made while
            // loading are ignored.
            if (_suspendEvents > 0) { return; }

            ComboBoxItem item = (ComboBoxItem)comboBox_UnknownIDExeptions.SelectedItem;
            // Items without a value are skipped, which leaves the configured exception unchanged.
            if (item.Value == null)
            {
                return;
            }

            Config.ExceptionOnIllegalModbusID = (ModbusException)item.Value;

            SetIsModifiedText();
        }

        private void tabControl_Devices_CloseTabClick(object sender, TabCloseEventArgs e)
        {
            LogEvent("CloseTabClick", sender, e);

            // Tabs without a Tag were not created by this panel and are left to close normally.
            if (e.TabToClose == null) { return; }
            if (e.TabToClose.Tag == null) { return; }

            // Attach Close Function to Tab Close Button
            if (formMbDevice.ContainsKey((int)e.TabToClose.Tag))
            {
                // Although an close form process this function is used to catch the 
                //  close tab event first and only canceled if the form shutdown is aborted
                if (CloseModbusDeviceForm((int)e.TabToClose.Tag, true) == false)
                {
                    e.Cancel = true;
                    return;
                }

                // Start Modifier routine on success
                SetIsModifiedText();
            }
        }

        /// <summary>
        /// Handler for Forms [Closing] event, sender may be ToolStrip or Nullable Form
        /// </summary>
        /// <param name="e"></param>
        private void FormLannevexMbServer_FormClosing(object sender, FormClosingEventArgs e)
        {
            LogEvent("Closing", sender, e, $"Reason {e.CloseReason}");

            ClosingThisForm(sender, e);
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.ToolStrip toolStripMain;
        protected System.Windows.Forms.ToolStripButton toolStripButton_HidePanel1;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected System.Windows.Forms.ToolStripButton toolStripButton_SaveConfig;
        protected System.Windows.Forms.ToolStripButton toolStripButton_LoadConfig;
        protected System.Windows.Forms.ToolStripButton toolStripButton_ConfigInterface;
        protected System.Windows.Forms.ToolStripButton toolStripButton_RunServer;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        protected System.Windows.Forms.ToolStripButton toolStripButton_AddCmd;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        protected System.Windows.Forms.ToolStripButton toolStripButton_ClearStats;
        protected System.Windows.Forms.StatusStrip statusStripMain;
        protected System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_ConnectionStatus;
        protected System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_CounterStats;
        protected System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_LastIntfStatus;
        protected System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_LastIntfStatusStr;
        protected System.Windows.Forms.Timer timer_UpdateConnectionStatus;
        protected System.Windows.Forms.SplitContainer splitContainer_Main;
        private System.Windows.Forms.GroupBox groupBox_General;
        private System.Windows.Forms.ComboBox comboBox_UnknownIDExeptions;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_Name;
        private System.Windows.Forms.Label label_ConnInfo;
        private WinFormCCCextLib.FENSALIX_CloseableTabControl tabControl_Devices;
        private System.Windows.Forms.GroupBox groupBox_ClientInfo;
        private System.Windows.Forms.Label label1;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_HidePanel1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_SaveConfig = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_LoadConfig = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ConfigInterface = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_RunServer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_AddCmd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_ClearStats = new System.Windows.Forms.ToolStripButton();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel_ConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_CounterStats = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_LastIntfStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_LastIntfStatusStr = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer_UpdateConnectionStatus = new System.Windows.Forms.Timer(this.components);
            this.splitContainer_Main = new System.Windows.Forms.SplitContainer();
            this.groupBox_General = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox_ClientInfo = new System.Windows.Forms.GroupBox();
            this.label_ConnInfo = new System.Windows.Forms.Label();
            this.comboBox_UnknownIDExeptions = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.tabControl_Devices = new WinFormCCCextLib.FENSALIX_CloseableTabControl();
            this.toolStripMain.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).BeginInit();
            this.splitContainer_Main.Panel1.SuspendLayout();
            this.splitContainer_Main.Panel2.SuspendLayout();
            this.splitContainer_Main.SuspendLayout();
            this.groupBox_General.SuspendLayout();
            this.groupBox_ClientInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripMain
            // 
            this.toolStripMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_HidePanel1,
            this.toolStripSeparator1,
            this.toolStripButton_SaveConfig,
            this.toolStripButton_LoadConfig,
            this.toolStripButton_ConfigInterface,
            this.toolStripButton_RunServer,
            this.toolStripSeparator2,
            this.toolStripButton_AddCmd,
            this.toolStripSeparator3,
            this.toolStripButton_ClearStats});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(1115, 27);
            this.toolStripMain.TabIndex = 2;
            this.toolStripMain.Text = "toolStrip1";
            // 
            // toolStripButton_HidePanel1
            // 
            this.toolStripButton_HidePanel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_HidePanel1.Image = global::lannevex_app.Properties.Resources.application_side_contract;
            this.toolStripButton_HidePanel1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_HidePanel1.Name = "toolStripButton_HidePanel1";
            this.toolStripButton_HidePanel1.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_HidePanel1.Text = "Toggle Tree Panel";
            this.toolStripButton_HidePanel1.Click += new System.EventHandler(this.toolStripButton_HidePanel1_Click);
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
            // toolStripButton_RunServer
            // 
            this.toolStripButton_RunServer.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_RunServer.CheckOnClick = true;
            this.toolStripButton_RunServer.Image = global::lannevex_app.Properties.Resources.control_play_blue;
            this.toolStripButton_RunServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_RunServer.Name = "toolStripButton_RunServer";
            this.toolStripButton_RunServer.Size = new System.Drawing.Size(109, 24);
            this.toolStripButton_RunServer.Text = "Start Server";
            this.toolStripButton_RunServer.ToolTipText = "Start/Stop Server";
            this.toolStripButton_RunServer.Click += new System.EventHandler(this.toolStripButton_RunServer_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton_AddCmd
            // 
            this.toolStripButton_AddCmd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_AddCmd.Image = global::lannevex_app.Properties.Resources.brick_add;
            this.toolStripButton_AddCmd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_AddCmd.Name = "toolStripButton_AddCmd";
            this.toolStripButton_AddCmd.Size = new System.Drawing.Size(29, 24);
            this.toolStripButton_AddCmd.Text = "Add Modbus Device";
            this.toolStripButton_AddCmd.Click += new System.EventHandler(this.toolStripButton_Add_Click);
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
            // statusStripMain
            // 
            this.statusStripMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel_ConnectionStatus,
            this.toolStripStatusLabel_CounterStats,
            this.toolStripStatusLabel_LastIntfStatus,
            this.toolStripStatusLabel_LastIntfStatusStr});
            this.statusStripMain.Location = new System.Drawing.Point(0, 424);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.ShowItemToolTips = true;
            this.statusStripMain.Size = new System.Drawing.Size(1115, 26);
            this.statusStripMain.TabIndex = 3;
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
            // timer_UpdateConnectionStatus
            // 
            this.timer_UpdateConnectionStatus.Interval = 1000;
            this.timer_UpdateConnectionStatus.Tick += new System.EventHandler(this.timer_UpdateConnectionStatus_Tick);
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
            this.splitContainer_Main.Panel1.AutoScroll = true;
            this.splitContainer_Main.Panel1.Controls.Add(this.groupBox_General);
            // 
            // splitContainer_Main.Panel2
            // 
            this.splitContainer_Main.Panel2.Controls.Add(this.tabControl_Devices);
            this.splitContainer_Main.Size = new System.Drawing.Size(1115, 397);
            this.splitContainer_Main.SplitterDistance = 338;
            this.splitContainer_Main.TabIndex = 4;
            // 
            // groupBox_General
            // 
            this.groupBox_General.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_General.Controls.Add(this.label1);
            this.groupBox_General.Controls.Add(this.groupBox_ClientInfo);
            this.groupBox_General.Controls.Add(this.comboBox_UnknownIDExeptions);
            this.groupBox_General.Controls.Add(this.label2);
            this.groupBox_General.Controls.Add(this.textBox_Name);
            this.groupBox_General.Location = new System.Drawing.Point(3, 3);
            this.groupBox_General.Name = "groupBox_General";
            this.groupBox_General.Size = new System.Drawing.Size(328, 217);
            this.groupBox_General.TabIndex = 0;
            this.groupBox_General.TabStop = false;
            this.groupBox_General.Text = "Server";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "Name";
            // 
            // groupBox_ClientInfo
            // 
            this.groupBox_ClientInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_ClientInfo.Controls.Add(this.label_ConnInfo);
            this.groupBox_ClientInfo.Location = new System.Drawing.Point(7, 113);
            this.groupBox_ClientInfo.Name = "groupBox_ClientInfo";
            this.groupBox_ClientInfo.Size = new System.Drawing.Size(315, 87);
            this.groupBox_ClientInfo.TabIndex = 5;
            this.groupBox_ClientInfo.TabStop = false;
            this.groupBox_ClientInfo.Text = "Client Info";
            // 
            // label_ConnInfo
            // 
            this.label_ConnInfo.AutoSize = true;
            this.label_ConnInfo.Location = new System.Drawing.Point(6, 33);
            this.label_ConnInfo.Name = "label_ConnInfo";
            this.label_ConnInfo.Size = new System.Drawing.Size(177, 20);
            this.label_ConnInfo.TabIndex = 4;
            this.label_ConnInfo.Text = "Connection  <remote ip>";
            // 
            // comboBox_UnknownIDExeptions
            // 
            this.comboBox_UnknownIDExeptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_UnknownIDExeptions.FormattingEnabled = true;
            this.comboBox_UnknownIDExeptions.Location = new System.Drawing.Point(7, 79);
            this.comboBox_UnknownIDExeptions.Name = "comboBox_UnknownIDExeptions";
            this.comboBox_UnknownIDExeptions.Size = new System.Drawing.Size(315, 28);
            this.comboBox_UnknownIDExeptions.TabIndex = 3;
            this.comboBox_UnknownIDExeptions.SelectedIndexChanged += new System.EventHandler(this.comboBox_UnknownIDExeptions_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(232, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Resp. to unknown IDs (MB Excep.)";
            // 
            // textBox_Name
            // 
            this.textBox_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Name.Location = new System.Drawing.Point(62, 26);
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size(260, 27);
            this.textBox_Name.TabIndex = 1;
            this.textBox_Name.TextChanged += new System.EventHandler(this.textBox_Name_TextChanged);
            // 
            // tabControl_Devices
            // 
            this.tabControl_Devices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_Devices.Location = new System.Drawing.Point(0, 0);
            this.tabControl_Devices.Name = "tabControl_Devices";
            this.tabControl_Devices.Size = new System.Drawing.Size(769, 393);
            this.tabControl_Devices.TabIndex = 0;
            this.tabControl_Devices.TabPageImage = global::lannevex_app.Properties.Resources.brick_delete;
            this.tabControl_Devices.CloseTabClick += new WinFormCCCextLib.FENSALIX_CloseableTabControl.TabCloseEventHandler(this.tabControl_Devices_CloseTabClick);
            // 
            // FormLannevexMbServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1115, 450);
            this.Controls.Add(this.splitContainer_Main);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.toolStripMain);
            this.Name = "FormLannevexMbServer";
            this.Text = "MB Server [...]";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLannevexMbServer_FormClosing);
            this.Load += new System.EventHandler(this.FormLannevexMbServer_Load);
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.splitContainer_Main.Panel1.ResumeLayout(false);
            this.splitContainer_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).EndInit();
            this.splitContainer_Main.ResumeLayout(false);
            this.groupBox_General.ResumeLayout(false);
            this.groupBox_General.PerformLayout();
            this.groupBox_ClientInfo.ResumeLayout(false);
            this.groupBox_ClientInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }


}
