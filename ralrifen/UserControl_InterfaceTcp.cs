using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ralrifen;

/// <summary>
/// COnfig TCP user control
/// </summary>
public partial class UserControl_InterfaceTcp : UserControl_LannevexBase
{
    /// <summary>
    /// Config will be invalid until the control is fully initialized
    /// </summary>
    private bool initialization_done = false;

    /// <summary>
    /// Client selected or server
    /// </summary>
    private bool _isClient;

    /// <summary>
    /// Delegate for configuration change
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event args - TcpConfig</param>
    public delegate void OnConfigChangeHandler(object sender, ConfigTcpEventArgs e );

    /// <summary>
    /// Started with this configuration (or the edited one a reload kept)
    /// </summary>
    private ConfigInterfaceTcp initConfig;
    /// <summary>
    /// Last valid configuration
    /// </summary>
    private ConfigInterfaceTcp newConfig;
    /// <summary>
    /// Last valid TCP COnfiguration
    /// </summary>
    public ConfigInterfaceTcp TcpConfig
    {
        // Returns the live working copy, so callers that change its fields change the panel's
        // config directly.
        get { return newConfig; }
        // Setting null keeps the current configs and only reloads the controls from initConfig.
        set { initTcpPanel(value); }
    }

    /// <summary>
    /// Is client?
    /// </summary>
    public bool IsClient
    {
        get { return _isClient; }
        // Only switches the target IP controls; it raises no ConfigChange and does not update
        // TargetIP in the config.
        set { SetOpMode(value); }
    }

    /// <summary>
    /// Selected port number
    /// </summary>
    public int PortNumber { get { return (int) numericUpDown_TcpPortNumber.Value; } }
    /// <summary>
    /// Selected network interface
    /// </summary>
    public string Interface { get { return getSelectedNetIntf(); } }

    /// <summary>
    /// Selected or written target IP
    /// </summary>
    public string TargetIp { get { return fensaLix_iPv4AddressBox.Text; } }

    /// <summary>
    /// Current inter-frame timeout; byte read timetout
    /// </summary>
    public int InterFrameTimeout { get { return (int)RtuInterFrameDelayNumericUpDown.Value; } }

    /// <summary>
    /// Configuration changed event
    /// </summary>
    [Browsable(true)]
    [Category("Action")]
    [Description("Invoked when user changes configuration")]
    public event OnConfigChangeHandler ConfigChange;

    /// <summary>
    /// Default constructor
    /// </summary>
    public UserControl_InterfaceTcp() : base()
    {
        _logName = "IntfTcpC";
        InitializeComponent();

        initConfig = new ConfigInterfaceTcp("ConfigTcp");
        newConfig = new ConfigInterfaceTcp("ConfigTcp");

        LogDebug($"Initialize '{Text}' Components done!");
    }

    /// <summary>
    /// Constructor with Logger
    /// </summary>
    /// <param name="log">Lannevex Logger</param>
    /// <param name="conf">Config with defaults</param>
    public UserControl_InterfaceTcp(Logger log, ConfigInterfaceTcp conf) 
        : base(log, "IntfTcpC")
    {
        InitializeComponent();

        initConfig = conf;
        // Edits go to the copy so initConfig keeps the values the panel started with.
        newConfig = initConfig.DeepCopy();
        newConfig.IsModified = false;
        
        LogDebug($"Initialize '{Text}' Components done!");
    }

    /// <summary>
    /// Initialize COntrol with config
    /// </summary>
    /// <param name="conf">Config</param>
    private void initTcpPanel(ConfigInterfaceTcp conf)
    {
        // A null argument only refreshes the controls from the existing initConfig.
        if (conf != null)
        {
            initConfig = conf;
            newConfig = initConfig.DeepCopy();
            newConfig.IsModified = false;
        }

        // Must run after the combo box is filled, otherwise there is nothing to match LocalIP
        // against.
        selectNetworkComboBox();
        
        fensaLix_iPv4AddressBox.Text = initConfig.TargetIP;

        // NumericUpDown throws if the value is outside Minimum..Maximum (port 1..65535, delay
        // 0..1000).
        numericUpDown_TcpPortNumber.Value = initConfig.Port;
        RtuInterFrameDelayNumericUpDown.Value = (decimal) initConfig.InterFrameTimeout;
    }

    /// <summary>
    /// Create network combox box
    /// </summary>
    private void createNetworkComboBox()
    {
        comboBox_NetworkIFace.Items.Clear();
        // Index 0 is always the wildcard entry, so a selection exists even when no adapter
        // matches.
        comboBox_NetworkIFace.Items.Add(new ComboBoxItem("Any Ethernet Adapter (IP)", "0.0.0.0"));
        comboBox_NetworkIFace.SelectedIndex = 0;

        foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces())
        {
            // Only Wi-Fi and Ethernet adapters with IPv4 addresses are listed; one entry per
            // address.
            if (netInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                netInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
            {
                foreach (var addr in netInterface.GetIPProperties().UnicastAddresses)
                {
                    if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        // The address is left-padded to 16 characters so adapter names line up in
                        // the list.
                        string display = $"IP: {addr.Address,-16}; Adapter: '{netInterface.Name}';";
                        comboBox_NetworkIFace.Items.Add(new ComboBoxItem(display, addr.Address.ToString()));
                        LogDebug($"Intf: {display}; IP: {addr.Address}");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Set network selected
    /// </summary>
    private void selectNetworkComboBox()
    {
        foreach (ComboBoxItem item in comboBox_NetworkIFace.Items)
        {
            // If no item matches LocalIP, the selection stays on the wildcard entry set during
            // creation.
            if (item.Value != null && (string)item.Value == initConfig.LocalIP)
            {
                comboBox_NetworkIFace.SelectedItem = item;
            }
        }
    }

    /// <summary>
    /// Get selected network interface from combo box
    /// </summary>
    /// <returns>Network interface string</returns>
    private string getSelectedNetIntf()
    {
        ComboBoxItem item = (ComboBoxItem)comboBox_NetworkIFace.SelectedItem;
        // Throws if nothing is selected; the list always has a selected wildcard item after
        // creation.
        if (item.Value != null)
        {
            return (string)item.Value;
        }
        else
        {
            return string.Empty;
        }
    }    

    /// <summary>
    /// Calls config event on any change and validation
    /// </summary>
    private void OnConfigChange()
    {
        // Listeners receive the live newConfig, not a snapshot.
        ConfigChange?.Invoke(this, new ConfigTcpEventArgs(TcpConfig) );
    }

    /// <summary>
    /// SetOP mode to client or server
    /// </summary>
    /// <param name="client">Client = true; Server = false</param>
    private void SetOpMode( bool client )
    {
        _isClient = client;
        if (_isClient)
        {
            label_TargetIP.Show();
            fensaLix_iPv4AddressBox.Enabled = true;
            fensaLix_iPv4AddressBox.Show();
        }
        else
        {
            label_TargetIP.Hide();
            fensaLix_iPv4AddressBox.Enabled = false;
            fensaLix_iPv4AddressBox.Hide();
        }
    }

    private void UserControl_InterfaceTcp_Load(object sender, EventArgs e)
    {
        LogTrace($"Event[Load]; {sender}; Args: '{e}'!");

        // The list is built before initTcpPanel so LocalIP can be selected from it.
        createNetworkComboBox();

        initTcpPanel(null);

        // Set last so the ValueChanged and SelectedIndexChanged events fired while filling the
        // controls are ignored.
        initialization_done = true;
        LogDebug($"Loading Config {initConfig}");
    }

    private void configurationChange(object sender, EventArgs e)
    {
        // Skips events raised by InitializeComponent and initTcpPanel before loading finishes.
        if (!initialization_done)
        {
            return;
        }
        
        TcpConfig.LocalIP = getSelectedNetIntf();
        if( IsClient )
        {
            TcpConfig.TargetIP = fensaLix_iPv4AddressBox.Text;
        }
        else
        {
            TcpConfig.TargetIP = TcpConfig.LocalIP;
        }
        TcpConfig.Port = (int) numericUpDown_TcpPortNumber.Value;
        TcpConfig.InterFrameTimeout = (int) RtuInterFrameDelayNumericUpDown.Value;
        TcpConfig.IsModified = true;

        LogInfo($"TCP Config changed! {TcpConfig}");
        OnConfigChange();
    }

    private void button_IntfReload_TCP_Click(object sender, EventArgs e)
    {
        LogDebug($"Event[Index]; {sender}; Args: '{e}'!");

        // The controls are reselected from a copy of the edited config, taken before the list
        // refill overwrites it, so edits not yet confirmed stay.
        initConfig = newConfig.DeepCopy();
        createNetworkComboBox();

        // Reloading restores the edited LocalIP if that address still exists.
        initTcpPanel(null);
    }

    #region  Validation

    private void fensaLix_iPv4AddressBox_IpChanged(object sender, EventArgs e)
    {
        WinFormCCCextLib.FENSALIX_IPv4AddressBox? box = (WinFormCCCextLib.FENSALIX_IPv4AddressBox?)sender;
        if (box != null)
        {
            if (!box.IsRealIP)
            {
                errorProvider_Main.SetError(box, "Invalid IP address format!");
            }
            else
            {
                errorProvider_Main.SetError(box, "");
            }
        }
    }

    private void fensaLix_iPv4AddressBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
        WinFormCCCextLib.FENSALIX_IPv4AddressBox? box = (WinFormCCCextLib.FENSALIX_IPv4AddressBox?)sender;
        if (box != null)
        {
            if (!box.IsRealIP)
            {
                errorProvider_Main.SetError(box, "Invalid IP address format!");
                // Cancelling keeps focus in the box, so Validated, and thus the config update,
                // only runs for a real IP.
                e.Cancel = true;
            }
            else
            {
                errorProvider_Main.SetError(box, "");
            }
        }
    }

    private void fensaLix_iPv4AddressBox_Validated(object sender, EventArgs e)
    {
        // IP edits reach the config only after validation succeeds, not on each keystroke.
        configurationChange(sender, e);
    }

    #endregion Validation
}
