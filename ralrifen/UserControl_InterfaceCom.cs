/*
 * Edits a serial port configuration in a WinForms panel, holding the config it was opened with and
 * a working copy that edits go into. On Load the lists are filled with fixed defaults and the
 * detected ports, then selected from the opened config, and only after that is initialization_done
 * set, so change events raised while filling are ignored. From then on every combo box and numeric
 * change, wired in the designer to configurationChanged, copies all controls into the working
 * copy, marks it modified and raises ConfigChange. Assigning ComConfig or pressing reload reruns
 * the selection against a new starting config.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;

namespace ralrifen
{
    /// <summary>
	/// Panel for editing a serial (COM) interface configuration.
	/// </summary>
    public partial class UserControl_InterfaceCom : UserControl_LannevexBase
    {
        /// <summary>
        /// Signature of ConfigChange; the args carry the object returned by ComConfig, the working
        /// copy.
        /// </summary>
        public delegate void OnConfigChangeHandler(object sender, ConfigComEventArgs e);

        /// <summary>
        /// Stays false until the Load handler has filled and selected every list;
        /// configurationChanged returns early while it is false.
        /// </summary>
        private bool initialization_done;
        private bool _isClient;
        /// <summary>
        /// Values the panel reselects from; the select methods and the numeric assignments read
        /// only this object, never newConfig.
        /// </summary>
        private ConfigInterfaceCom initConfig;
        /// <summary>
        /// Working copy that configurationChanged writes into and that ComConfig returns.
        /// </summary>
        private ConfigInterfaceCom newConfig;

        public ConfigInterfaceCom ComConfig {
            get { return newConfig; }
            // Setting null keeps the current initConfig and only reselects the controls from it.
            set { initComPanel(value); }
        }

        public bool IsClient {
            get { return _isClient; }
            // Only stores the flag in _isClient; no control is changed by it.
            set { SetOpMode(value); }
        }

        [Browsable(true)]
        [Category("Action")]
        [Description("Invoked when user changes configuration")]
        public event OnConfigChangeHandler ConfigChange;

        /// <summary>
        /// Parameterless constructor used by the designer: both configs start as separate fresh
        /// objects named "ConfigCom".
        /// </summary>
        public UserControl_InterfaceCom()
        {
            _logName = "IntfComC";
            InitializeComponent();
            initConfig = new ConfigInterfaceCom("ConfigCom");
            newConfig = new ConfigInterfaceCom("ConfigCom");
            LogDebug("Initialize '" + this.Text + "' Components done!");
        }

        /// <summary>
        /// The passed config becomes initConfig and edits go to a deep copy; IsModified is cleared
        /// on the copy so it starts unmodified.
        /// </summary>
        public UserControl_InterfaceCom(Logger log, ConfigInterfaceCom conf) : base(log, "IntfComC")
        {
            InitializeComponent();
            initConfig = conf;
            newConfig = initConfig.DeepCopy();
            newConfig.IsModified = false;
            LogDebug("Initialize '" + this.Text + "' Components done!");
        }

        private void initComPanel(ConfigInterfaceCom conf)
        {
            if (conf != null) {
                initConfig = conf;
                // Edits go to a deep copy, so initConfig keeps the values the panel was opened
                // with (or a reload kept) and the select methods below can restore them.
                newConfig = initConfig.DeepCopy();
                newConfig.IsModified = false;
            }
            // The select methods match against initConfig; when nothing matches, the earlier
            // selection stays, which after createComPanel is that list's default. A port shown
            // that way is taken into newConfig below.
            selectComPortIFaceComboBox();
            selectBaudRateComboBox();
            selectDataBitsComboBox();
            selectParityComboBox();
            selectStopBitsComboBox();
            selectFlowControlComboBox();
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // InterCharTimeout must lie in 0..500 and InterFrameTimeout in 0..1000 (Minimum is
            // left at its default of 0). After Load, each of these assignments can also fire
            // configurationChanged.
            RtuInterCharacterTimeoutNumericUpDown.Value = initConfig.InterCharTimeout;
            RtuInterFrameDelayNumericUpDown.Value = initConfig.InterFrameTimeout;
            ComboBoxItem port = (ComboBoxItem)ComPortIFaceComboBox.SelectedItem;
            if (port != null && (string)port.Value != newConfig.PortName) {
                configurationChanged(this, EventArgs.Empty);
            }
        }

        private void createComPanel()
        {
            // Each init method clears its list before refilling, so calling this again on reload
            // does not duplicate items; it also resets every selection to its default before
            // initComPanel reselects.
            initComPortIFaceComboBox();
            initBaudRateComboBox();
            initDataBitsComboBox();
            initParatyComboBox();
            initStopBitsComboBox();
            initFlowControlComboBox();
        }

        private void initComPortIFaceComboBox()
        {
            ComPortIFaceComboBox.Items.Clear();
            // Items show the port name and carry it as Value. An empty result leaves the list
            // empty with no selection, which configurationChanged and initComPanel handle by
            // checking for a null SelectedItem.
            foreach (string port in SerialPort.GetPortNames()) {
                string name = port ?? "";
                ComPortIFaceComboBox.Items.Add(new ComboBoxItem(name, port));
                LogDebug("Intf: " + name + ": Port: " + port);
            }
            if (ComPortIFaceComboBox.Items.Count <= 0) {
                LogInfo("No Serial Ports found!");
                return;
            }
            ComPortIFaceComboBox.SelectedIndex = 0;
        }

        private void selectComPortIFaceComboBox()
        {
            // Matches on the displayed text, unlike the other select methods, which compare Value.
            // The loop does not stop at a match, so with duplicate names the last one wins.
            foreach (ComboBoxItem item in ComPortIFaceComboBox.Items) {
                if (item.Text == initConfig.PortName) {
                    ComPortIFaceComboBox.SelectedItem = item;
                }
            }
        }

        private void initBaudRateComboBox()
        {
            SerialBaudRateComboBox.Items.Clear();
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("110", 110));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("300", 300));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("600", 600));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("1200", 1200));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("2400", 2400));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("4800", 4800));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("9600", 9600));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("14400", 14400));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("19200", 19200));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("38400", 38400));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("57600", 57600));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("115200", 115200));
            SerialBaudRateComboBox.Items.Add(new ComboBoxItem("921600", 921600));
            // Index 6 of the list above is 9600 baud, the default when initConfig.BaudRate matches
            // no entry (for example 250000).
            SerialBaudRateComboBox.SelectedIndex = 6;
        }

        private void selectBaudRateComboBox()
        {
            foreach (ComboBoxItem item in SerialBaudRateComboBox.Items) {
                if (item.Value != null && (int)item.Value == initConfig.BaudRate) {
                    SerialBaudRateComboBox.SelectedItem = item;
                }
            }
        }

        private void initDataBitsComboBox()
        {
            SerialDataBitsComboBox.Items.Clear();
            // Adds 8, 7, 6, 5 in that order, so index 0 selects 8 data bits by default.
            for (int bits = 8; bits >= 5; bits--) {
                SerialDataBitsComboBox.Items.Add(new ComboBoxItem(bits.ToString(), bits));
            }
            SerialDataBitsComboBox.SelectedIndex = 0;
        }

        private void selectDataBitsComboBox()
        {
            foreach (ComboBoxItem item in SerialDataBitsComboBox.Items) {
                // Value is boxed as int, so the unboxing cast matches the int stored in init.
                if (item.Value != null && (int)item.Value == initConfig.DataBit) {
                    SerialDataBitsComboBox.SelectedItem = item;
                }
            }
        }

        private void initParatyComboBox()
        {
            SerialParityComboBox.Items.Clear();
            // Only None, Even and Odd are offered; a config with Mark or Space matches nothing and
            // keeps the default None at index 0.
            SerialParityComboBox.Items.Add(new ComboBoxItem(Parity.None.ToString(), Parity.None));
            SerialParityComboBox.Items.Add(new ComboBoxItem(Parity.Even.ToString(), Parity.Even));
            SerialParityComboBox.Items.Add(new ComboBoxItem(Parity.Odd.ToString(), Parity.Odd));
            SerialParityComboBox.SelectedIndex = 0;
        }

        private void selectParityComboBox()
        {
            foreach (ComboBoxItem item in SerialParityComboBox.Items) {
                if (item.Value != null && (Parity)item.Value == initConfig.ParityBit) {
                    SerialParityComboBox.SelectedItem = item;
                }
            }
        }

        private void initStopBitsComboBox()
        {
            SerialStopBitsComboBox.Items.Clear();
            // StopBits.None is not listed: a serial port rejects it.
            SerialStopBitsComboBox.Items.Add(new ComboBoxItem(StopBits.One.ToString(), StopBits.One));
            SerialStopBitsComboBox.Items.Add(new ComboBoxItem(StopBits.Two.ToString(), StopBits.Two));
            // Index 0 is StopBits.One, the default.
            SerialStopBitsComboBox.SelectedIndex = 0;
        }

        private void selectStopBitsComboBox()
        {
            foreach (ComboBoxItem item in SerialStopBitsComboBox.Items) {
                // A config with a stop bits value not in this list, such as OnePointFive, keeps
                // the default One.
                if (item.Value != null && (StopBits)item.Value == initConfig.StopBit) {
                    SerialStopBitsComboBox.SelectedItem = item;
                }
            }
        }

        private void initFlowControlComboBox()
        {
            SerialFlowControlComboBox.Items.Clear();
            SerialFlowControlComboBox.Items.Add(new ComboBoxItem(Handshake.None.ToString(), Handshake.None));
            SerialFlowControlComboBox.Items.Add(new ComboBoxItem(Handshake.XOnXOff.ToString(), Handshake.XOnXOff));
            SerialFlowControlComboBox.Items.Add(new ComboBoxItem(Handshake.RequestToSend.ToString(), Handshake.RequestToSend));
            SerialFlowControlComboBox.Items.Add(new ComboBoxItem(Handshake.RequestToSendXOnXOff.ToString(), Handshake.RequestToSendXOnXOff));
            // Index 0 is Handshake.None, the default when no entry matches initConfig.FlowControl.
            SerialFlowControlComboBox.SelectedIndex = 0;
        }

        private void selectFlowControlComboBox()
        {
            foreach (ComboBoxItem item in SerialFlowControlComboBox.Items) {
                if (item.Value != null && (Handshake)item.Value == initConfig.FlowControl) {
                    SerialFlowControlComboBox.SelectedItem = item;
                }
            }
        }

        private void SetOpMode(bool client)
        {
            _isClient = client;
        }

        private void triggerConfigChangeEvent()
        {
            // With no subscribers the null-conditional call does nothing.
            ConfigChange?.Invoke(this, new ConfigComEventArgs(ComConfig));
        }

        private void UserControl_InterfaceCom_Load(object sender, EventArgs e)
        {
            LogTrace($"Event[Load]; {sender}; Args: '{e}'!");
            // Lists must be filled before initComPanel, since the select methods can only pick
            // from existing items.
            createComPanel();
            initComPanel(null);
            // Set last so that the SelectedIndex assignments made while filling and selecting do
            // not write into newConfig or raise ConfigChange.
            initialization_done = true;
            LogDebug("Loading Config " + initConfig.ToString());
        }

        private void button_IntfReload_RTU_Click(object sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!");
            // Rebuilding the port list picks up ports added or removed since the panel loaded.
            // The lists are reselected from a copy of the edited config, taken before the refill
            // overwrites it, so edits not yet confirmed stay.
            initConfig = newConfig.DeepCopy();
            createComPanel();
            initComPanel(null);
        }

        private void configurationChanged(object sender, EventArgs e)
        {
            // Designer handlers fire during InitializeComponent and while the lists are filled;
            // ignoring them here keeps newConfig equal to the opened values until the user edits.
            if (!initialization_done) {
                return;
            }
            LogTrace($"Event[Changed]; {sender}; Args: '{e}'!");
            // The port list may be empty when no serial ports exist, so the port is written only
            // when one is selected.
            ComboBoxItem port = (ComboBoxItem)ComPortIFaceComboBox.SelectedItem;
            if (port != null && port.Value != null) {
                ComConfig.PortName = (string)port.Value;
            }
            if (((ComboBoxItem)SerialBaudRateComboBox.SelectedItem).Value != null) {
                ComConfig.BaudRate = (int)((ComboBoxItem)SerialBaudRateComboBox.SelectedItem).Value;
            }
            // Every control's value is copied on each change, not just the one that fired, so
            // newConfig always mirrors the whole panel.
            ComConfig.DataBit = (int)((ComboBoxItem)SerialDataBitsComboBox.SelectedItem).Value;
            ComConfig.ParityBit = (Parity)((ComboBoxItem)SerialParityComboBox.SelectedItem).Value;
            ComConfig.StopBit = (StopBits)((ComboBoxItem)SerialStopBitsComboBox.SelectedItem).Value;
            ComConfig.FlowControl = (Handshake)((ComboBoxItem)SerialFlowControlComboBox.SelectedItem).Value;
            // The decimal values are truncated to int; with an increment of 10 from 0 they stay
            // whole, e.g. 250 becomes 250.
            ComConfig.InterCharTimeout = (int)RtuInterCharacterTimeoutNumericUpDown.Value;
            ComConfig.InterFrameTimeout = (int)RtuInterFrameDelayNumericUpDown.Value;
            // Marks the working copy as edited; initComPanel clears this flag only when it is
            // given a new config.
            ComConfig.IsModified = true;
            LogInfo("CÓM Config changed! " + ComConfig.ToString());
            triggerConfigChangeEvent();
        }
    }
}
