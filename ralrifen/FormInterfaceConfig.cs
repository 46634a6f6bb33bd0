/*
 * Shows a dialog for editing one Modbus interface configuration, where the user picks TCP, UDP or
 * COM and edits the matching TCP or serial settings. The config given to the form is kept as
 * initConfig, and all edits go into its deep copy NewConfig, which is public so the caller can
 * read it. On Load the type list is filled, both settings panels are stacked in one spot and
 * filled from initConfig, and only the panel for the current type is shown. After Load, a combo
 * box change or a panel's ConfigChange event writes to NewConfig, sets IsModified and refreshes
 * the summary label. The initialization_done flag keeps selection changes made during Load from
 * counting as edits.
 */
using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;

namespace ralrifen
{
    public partial class FormInterfaceConfig : FormLannevexBase
    {
        /// <summary>
        /// Stays false until Load ends, so IntfType_ConfigurationChange ignores the selection
        /// changes made while the combo box is filled and preselected.
        /// </summary>
        private bool initialization_done = false;
        private bool _isClient = false;
        /// <summary>
        /// The panels and the preselected type are taken from this config.
        /// </summary>
        protected ConfigInterface initConfig;
        /// <summary>
        /// Its IsModified flag is cleared at the end of Load, so it is true only after a change
        /// made once Load is done.
        /// </summary>
        public ConfigInterface NewConfig;
        // constructor for bare bone designed windows only, to meet designer.cs requirements
        public FormInterfaceConfig()
        {
            _logName = "IntfF";
            InitializeComponent();
            _debug = true; // OVERRIDE
            // With no config given, a TCP config named "ConfigIntf" is used so the form still has
            // something to show.
            initConfig = new ConfigInterface(
                ModbusInterfaceType.TCP,
                "ConfigIntf");
            NewConfig = initConfig.DeepCopy();
            this.userControl_InterfaceCom.SetLogger(GetLogger());
            this.userControl_InterfaceTcp.SetLogger(GetLogger());
            // This runs after InitializeComponent because the setter passes the mode to both user
            // controls, which must already exist; it replaces the false the designer gave them.
            IsClient = true;

            LogTrace($"Initialize '{Text}' Components done!");
        }
        public FormInterfaceConfig(ConfigInterface conf, bool client, Logger log) : base(log, "IntfF")
        {
            InitializeComponent();
            _debug = true; // OVERRIDE

            // Load Configuration
            initConfig = conf;
            // Edits are collected in a deep copy rather than in the caller's object.
            NewConfig = initConfig.DeepCopy();
            this.userControl_InterfaceCom.SetLogger(GetLogger());
            this.userControl_InterfaceTcp.SetLogger(GetLogger());
            IsClient = client;

            LogTrace($"Initialize '{Text}' Components done!");
        }

        /// <summary>
        /// Locks the type selector and both panels while is_running is true; the Ok and Cancel
        /// buttons stay usable either way.
        /// </summary>
        public void SetInterfaceToRunningMode(bool is_running)
        {
            if (is_running)
            {
                comboBox_IntfTypeSelect.Enabled = false;
                userControl_InterfaceCom.Enabled = false;
                userControl_InterfaceTcp.Enabled = false;
            }
            else
            {
                comboBox_IntfTypeSelect.Enabled = true;
                userControl_InterfaceCom.Enabled = true;
                userControl_InterfaceTcp.Enabled = true;
            }
        }
        private void initInterfaceForm()
        {
            selectIntfTypeComboBox();
            userControl_InterfaceCom.ComConfig = initConfig.Com;
            userControl_InterfaceTcp.TcpConfig = initConfig.Tcp;
            BuildWindowMainText(initConfig.ToString());
        }
        private void initIntfTypeComboBox()
        {
            comboBox_IntfTypeSelect.Items.Add(new ComboBoxItem("TCP", ModbusInterfaceType.TCP));
            comboBox_IntfTypeSelect.Items.Add(new ComboBoxItem("UDP", ModbusInterfaceType.UDP));
            // The "COM" entry maps to the COM type, which InterfaceChange shows with the serial
            // panel.
            comboBox_IntfTypeSelect.Items.Add(new ComboBoxItem("COM", ModbusInterfaceType.COM));
            comboBox_IntfTypeSelect.SelectedIndex = 0;
        }
        /// <summary>
        /// If no entry matches initConfig.Type, the selection made by initIntfTypeComboBox (index
        /// 0, TCP) stays.
        /// </summary>
        private void selectIntfTypeComboBox()
        {
            foreach (ComboBoxItem item in comboBox_IntfTypeSelect.Items)
            {
                if (item.Value != null && (ModbusInterfaceType)item.Value == initConfig.Type)
                {
                    comboBox_IntfTypeSelect.SelectedItem = item;
                }
            }
        }

        private void RtuPanelHide(bool hide)
        {
            if (hide)
            {
                userControl_InterfaceCom.Hide();
            }
            else
            {
                userControl_InterfaceCom.Show();
            }
        }

        private void TcpPanelHide(bool hide)
        {
            if (hide)
            {
                userControl_InterfaceTcp.Hide();
            }
            else
            {
                userControl_InterfaceTcp.Show();
            }
        }

        /// <summary>
        /// TCP and UDP share the TCP panel. An unknown type is only logged, leaving the panels and
        /// the title as they were.
        /// </summary>
        private void InterfaceChange(ModbusInterfaceType type)
        {
            LogDebug($"InterfaceChange({type})");
            if (type == ModbusInterfaceType.COM)
            {
                RtuPanelHide(false);
                TcpPanelHide(true);
            }
            else if (type == ModbusInterfaceType.TCP || type == ModbusInterfaceType.UDP)
            {
                RtuPanelHide(true);
                TcpPanelHide(false);
            }
            else
            {
                LogDebug($"Unknown Interface Type {type}");
                return;
            }
            // The title and label show NewConfig, so a type switch shows up at once.
            BuildWindowMainText(NewConfig.ToString());

        }
        private void IntfType_ConfigurationChange(object sender, EventArgs e)
        {
            if (!initialization_done)
            { return; }

            LogDebug($"Interface Type Changed! Sender: {sender}");
            var selectedValue = (ComboBoxItem)((ComboBox)sender).SelectedItem;
            // An entry with a null Value is ignored and NewConfig stays unchanged.
            if (selectedValue.Value == null)
            { return; }
            // For example, picking "UDP" sets NewConfig.Type to UDP and IsModified to true, and
            // InterfaceChange then shows the TCP panel.
            NewConfig.Type = (ModbusInterfaceType)selectedValue.Value;
            NewConfig.IsModified = true;
            InterfaceChange(NewConfig.Type);
        }
        protected virtual string BuildWindowMainText(string txt, bool clear = false)
        {
            label_IntfCurrentSelectInfo.Text = txt;
            // The label gets the bare text, and the base helper's result is returned to the
            // caller.
            return BuildWindowMainTextBase("Interface", txt, clear);
        }

        protected virtual void SetOpMode(bool client)
        {
            _isClient = client;
            userControl_InterfaceCom.IsClient = _isClient;
            userControl_InterfaceTcp.IsClient = _isClient;
        }
        private void FormInterfaceConfig_Load(object sender, EventArgs e)
        {
            LogEvent("Load", sender, e);
            SuspendEvents();
            button_Ok.DialogResult = DialogResult.OK;
            button_Cancel.DialogResult = DialogResult.Cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            AcceptButton = button_Ok;        // menghandle keypress enter
            CancelButton = button_Cancel;    // menghandle keypress 
            StartPosition = FormStartPosition.CenterParent;

            initIntfTypeComboBox();
            // The designer puts the TCP panel lower down at (6, 224). Moving it onto the COM
            // panel's spot lets both share one area, and InterfaceChange hides the one not in use.
            userControl_InterfaceTcp.Location = userControl_InterfaceCom.Location;
            initInterfaceForm();
            InterfaceChange(initConfig.Type);
            // Clearing the flag here makes NewConfig start out unmodified, whatever the steps
            // above did.
            NewConfig.IsModified = false;
            initialization_done = true;
            ResumeEvents();
            LogDebug("Loading Config " + initConfig.ToString());
        }

        private void comboBox_IntfTypeSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            LogEvent("SelectedIndexChanged", sender, e);
            IntfType_ConfigurationChange(sender, e);
        }

        private void userControl_InterfaceTcp_ConfigChange(object sender, ConfigTcpEventArgs e)
        {
            LogEvent("ConfigChanged", sender, e);
            // NewConfig.Tcp is replaced only when the panel's config reports itself modified, and
            // only the label is refreshed, not the window title.
            if (e.Config.IsModified)
            {
                NewConfig.Tcp = e.Config;
                NewConfig.IsModified = true;
                label_IntfCurrentSelectInfo.Text = NewConfig.ToString();
            }

        }

        private void userControl_InterfaceCom_ConfigChange(object sender, ConfigComEventArgs e)
        {
            LogEvent("ConfigChanged", sender, e);
            if (e.Config.IsModified)
            {
                // Works like the TCP handler, but for the serial settings.
                NewConfig.Com = e.Config;
                NewConfig.IsModified = true;
                label_IntfCurrentSelectInfo.Text = NewConfig.ToString();
            }
        }

        /// <summary>
        /// Setting goes through the virtual SetOpMode, so a subclass that overrides it changes what
        /// happens on every assignment, including the one in the constructors.
        /// </summary>
        public bool IsClient
        {
            get { return _isClient; }
            set { SetOpMode(value); }
        }
    }
}
