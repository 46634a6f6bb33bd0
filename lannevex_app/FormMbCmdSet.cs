/*
 * Provides an editor panel for one Modbus command set, working on a ConfigMbCmdSet that the caller
 * passes in and that is edited in place. The Load handler first looks up the target list through
 * the parent chain if none was given, then loadConfig fills the numeric fields, the interface
 * combo box and the command list view. After loading, each control's change handler writes its
 * value straight back into the set and sets IsModified, apart from the list's checkboxes, which
 * switch individual commands on or off. While a set runs, StartStopEnable locks the interface
 * choice, and incoming response frames update a command's row, matched by command name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;
using ralrifen;


namespace lannevex_app
{
    public class FormMbCmdSet : FormLannevexBase
    {
		#region Fields 

        /// <summary>
        /// The set being edited, shared by reference with whoever created the form; every handler
        /// below writes into it.
        /// </summary>
        private ConfigMbCmdSet configCmdSet;
        /// <summary>
        /// The command of the currently selected list row, or null; only
        /// listView_MbCmds_SelectedIndexChanged assigns it.
        /// </summary>
        private ConfigMbCommand activeCmd;

        /// <summary>
        /// Interfaces offered as targets, keyed by each interface's ToString(); may stay null, in
        /// which case the combo box offers only the set's own interface.
        /// </summary>
        public IDictionary<string, ConfigInterface>? TargetList;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label_Name;
        private System.Windows.Forms.TextBox textBox_Name;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDown_InterCmdDelay;
        private System.Windows.Forms.Label label_Retry;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDown_DeviceID;
        private System.Windows.Forms.Label label_DeviceId;
        private System.Windows.Forms.NumericUpDown numericUpDown_Interval;
        private System.Windows.Forms.NumericUpDown numericUpDown_Timeout;
        private System.Windows.Forms.Label label_Interval;
        private System.Windows.Forms.Label label_Timeout;
        private System.Windows.Forms.Button button_IntfConfig;
        private System.Windows.Forms.ComboBox comboBox_IntfSelect;
        private System.Windows.Forms.Label label_IntfTarget;
        private System.Windows.Forms.ListView listView_MbCmds;
        private System.Windows.Forms.CheckBox checkBox_UseDeviceThread;

		#endregion Fields 

		#region Properties (1) 

        /// <summary>
        /// Read-only view of the selected command; null whenever no row is selected.
        /// </summary>
        public ConfigMbCommand? ActiveCmd
        {
            get { return activeCmd; } 
        }

		#endregion Properties 

		#region Constructors (2) 

        /// <summary>
        /// This constructor creates a placeholder configuration and no target list. The target list
        /// may still be found from the parent chain on load.
        /// </summary>
        public FormMbCmdSet()
            : base()
        {
            // The parameterless base constructor receives no log name, so it is assigned here; the
            // other constructor hands the same name to base instead.
            _logName = "MbCmdSetF";

            InitializeComponent();
            _debug = true;
            // Placeholder set with a fixed name; TargetList stays null unless the Load handler
            // finds one through the parents.
            configCmdSet = new ConfigMbCmdSet("CmdSet X");

            LogTrace($"Initialize '{Text}' Components done!");
        }

        /// <summary>
        /// The passed configuration is edited in place, not copied.
        /// </summary>
        public FormMbCmdSet(ConfigMbCmdSet conf, IDictionary<string, ConfigInterface> targetList, Logger log)
            : base(log, "MbCmdSetF")
        {
            InitializeComponent();
            _debug = true;
            // Stored by reference, so changes made in the form are visible to the caller without
            // any save step.
            configCmdSet = conf;
            TargetList = targetList;

            LogTrace($"Initialize '{Text}' Components done!");
        }

		#endregion Constructors 

		#region Methods 

		// Public Methods 

        public void StartStopEnable(bool start)
        {
            // While polling runs, the target and its settings are locked, so the connection cannot
            // change under a running set.
            if (start)
            {
                // Only the target selector and its config button are locked; the name, timing
                // fields and command checkboxes stay editable while running.
                comboBox_IntfSelect.Enabled = false;
                button_IntfConfig.Enabled = false;
            }
            else
            {
                comboBox_IntfSelect.Enabled = true;
                button_IntfConfig.Enabled = true;
            }
        }

        /// <summary>
        /// Frames without a command config carry nothing to show and are ignored.
        /// </summary>
        public void CmdUpdateFromResponse(LannevexModbusFrame frame)
        {
            if (frame.CmdConfig is null) { return; }

            // Rows are found by the command's Name, so a frame for a command not in this set
            // changes nothing.
            UpdateCommandResponse(frame.CmdConfig);
        }

        /// <summary>
        /// Opens a modal FormInterfaceConfig on the set's current interface. Only an OK with real
        /// changes replaces the interface, registers it in the target list and rebuilds the combo
        /// box. Also called by the config button's click handler.
        /// </summary>
        public void ConfigureInterfaceDialog()
        {
            try
            {
                // The flag is cleared before the dialog opens. A modified state read afterwards
                // then comes from this dialog session rather than earlier edits.
                configCmdSet.Interface.IsModified = false;

                using FormInterfaceConfig ConfigF = new FormInterfaceConfig(configCmdSet.Interface, true, GetLogger());
                ConfigF.SetInterfaceToRunningMode(false);
                ConfigF.StartPosition = FormStartPosition.CenterParent;

                if (ConfigF.ShowDialog() == DialogResult.OK)
                {
                    // OK without changes returns before anything is written, so the set's
                    // IsModified is left as it was.
                    if (! ConfigF.NewConfig.IsModified)
                    {
                        LogInfo("Nothing Modified, skip reconfiguration!");
                        return;
                    }

                    LogInfo("Interface configuration modified!");
                    LogDebug($"Old: {configCmdSet.Interface}");
                    LogDebug($"New: {ConfigF.NewConfig}");

                    // The set keeps its own copy, so later edits to the dialog's object do not
                    // reach this set.
                    configCmdSet.Interface = ConfigF.NewConfig.DeepCopy();
                    // Marks the whole set as changed so its owner can tell that the interface
                    // differs from what was loaded.
                    configCmdSet.IsModified = true;

                    // The target list is keyed by the interface's ToString(). A new interface is
                    // added only when no entry has that text, so an existing entry with the same
                    // key stays as it is.
                    if ( TargetList != null && ! TargetList.ContainsKey(configCmdSet.Interface.ToString()))
                    {
                        TargetList.Add(configCmdSet.Interface.ToString(), configCmdSet.Interface);
                    }

                    // Rebuilding the combo box also reselects the entry matching the new
                    // interface.
                    initializeModbusTargetComboBox();
                }
                else
                {
                    LogInfo("Configuration change canceled!");
                }
            }
            catch(System.Exception e)
            {
                // Failures here are logged and swallowed, so the set keeps whatever interface it
                // held before the failing step.
                LogCritical(e.ToString());
            }
        }

        /// <summary>
        /// Scans every row of the list view, so its cost grows with the number of commands; rows
        /// whose Name does not match are left alone.
        /// </summary>
        protected void UpdateCommandResponse(ConfigMbCommand cmd)
        {
            foreach (ListViewItem item in listView_MbCmds.Items)
            {
                // Items are matched by Name, which CmdToListViewItem sets to cmd.Name. Commands
                // sharing a name all get the same values.
                if (item.Name == cmd.Name)
                {
                    // SubItems 2 and 3 are the " ms " and "Counter" columns, in the order
                    // InitializeCmdsListView adds them. Reordering the headers there must move
                    // these indexes too.
                    item.SubItems[2].Text = cmd.Counters.TxRxRoundTrip().ToString();
                    // Same ToStringMin text that CmdToListViewItem uses at load, so a row keeps
                    // one counter format before and after responses arrive.
                    item.SubItems[3].Text = cmd.Counters.ToStringMin();
                }
            }
        }


		// Private Methods 

        private void initializeModbusTargetComboBox()
        {
            // Called from loadConfig and again after an interface dialog; TargetList must already
            // be settled when it runs.
            LogTrace("initializeModbusTargetComboBox()");

            // The combo box is rebuilt from scratch on every call, then the current interface is
            // selected again.
            if (comboBox_IntfSelect.Items.Count > 0)
            {
                comboBox_IntfSelect.Items.Clear();
            }
                
            if (TargetList != null)
            {
                foreach(KeyValuePair<string, ConfigInterface> t in TargetList)
                {
                    // A null entry is skipped, so the combo box can hold fewer items than
                    // TargetList has keys.
                    if (t.Value == null)
                    {
                        LogWarning("Missing Value in Target List!");
                        continue;
                    }

                    ConfigInterface intf = t.Value;
                    // The item keeps a reference to the listed interface, which the selection
                    // handler later assigns to the set.
                    ComboBoxItem x = new ComboBoxItem(intf.ToString(), intf);
                    comboBox_IntfSelect.Items.Add(x);
                    LogDebug($"ComboBox: Add {x}");
                }
            }
            else
            {
                // Without a target list, the set's own interface is the only choice offered.
                LogWarning("No Target List available, skipping");
                // Fallback so the combo box is never empty and the current interface can still be
                // selected.
                ComboBoxItem x = new ComboBoxItem(configCmdSet.Interface.ToString(), configCmdSet.Interface);
                comboBox_IntfSelect.Items.Add(x);
            }

            selectModbusTargetComboBox();
        }

        /// <summary>
        /// Picks the first combo item whose interface IsSameConfig with the set's interface; if
        /// none matches, the combo box stays without a selection after the rebuild.
        /// </summary>
        private void selectModbusTargetComboBox()
        {
            LogTrace("selectModbusTargetComboBox()");

            foreach(ComboBoxItem item in comboBox_IntfSelect.Items)
            {
                // Target.Value contains object 
                if (item.Value != null)
                {
                    LogDebug($"ComboBox: Select {(ConfigInterface)item.Value}: Other {configCmdSet.Interface}");

                    // Matching uses IsSameConfig, not reference equality, because the set may hold
                    // a deep copy of the listed object. The first match wins.
                    if (((ConfigInterface)item.Value).IsSameConfig(configCmdSet.Interface))
                    {
                        // Setting SelectedItem raises SelectedIndexChanged, whose handler assigns
                        // this listed instance to the set and marks it modified, so after
                        // selection the set holds the list's object rather than its own copy.
                        comboBox_IntfSelect.SelectedItem = item;
                        LogDebug($"ComboBox: Selecting {comboBox_IntfSelect.SelectedItem}");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the command table from scratch on each load: six fixed columns, then one row
        /// per command.
        /// </summary>
        private void InitializeCmdsListView()
        {
            // Clear() also removes the columns, so the headers below must be added again on every
            // load.
            listView_MbCmds.Clear();
            listView_MbCmds.Items.Clear();

            ColumnHeader header1 = new ColumnHeader();
            header1.Text = "Name";
            header1.TextAlign = HorizontalAlignment.Left;
            header1.Width = 150; 

            ColumnHeader header2 = new ColumnHeader();
            header2.Text = "ID [FN]";
            header2.TextAlign = HorizontalAlignment.Center;
            header2.Width = 70;

            ColumnHeader header3 = new ColumnHeader();
            header3.Text = " ms ";
            header3.TextAlign = HorizontalAlignment.Center;
            header3.Width = 60;

            ColumnHeader header4 = new ColumnHeader();
            header4.Text = "Counter";
            header4.TextAlign = HorizontalAlignment.Center;
            header4.Width = 200;

            ColumnHeader header5 = new ColumnHeader();
            header5.Text = "Address";
            header5.TextAlign = HorizontalAlignment.Center;
            header5.Width = 70;

            ColumnHeader header6 = new ColumnHeader();
            header6.Text = "Quantity";
            header6.TextAlign = HorizontalAlignment.Center;
            header6.Width = 70;

            // The add order fixes the column indexes 0 to 5 that CmdToListViewItem fills and
            // UpdateCommandResponse writes to.
            listView_MbCmds.Columns.Add(header1);
            listView_MbCmds.Columns.Add(header2);
            listView_MbCmds.Columns.Add(header3);
            listView_MbCmds.Columns.Add(header4);
            listView_MbCmds.Columns.Add(header5);
            listView_MbCmds.Columns.Add(header6);

            // Items follow the order of configCmdSet.Cmds.
            foreach(KeyValuePair<string, ConfigMbCommand> t in configCmdSet.Cmds)
            {
                ListViewItem x = CmdToListViewItem(t.Value);
                listView_MbCmds.Items.Add(x);
            }
        }

        /// <summary>
        /// Builds one row whose cell texts follow the column order. The ID column joins device ID
        /// and function code, so DeviceID 17 with function code 3 shows "17 [3]".
        /// </summary>
        private ListViewItem CmdToListViewItem(ConfigMbCommand cmd, bool all = false)
        {
            var items = new List<string>
            {
                cmd.Name,
                $"{cmd.DeviceID} [{((int)cmd.FunctionCode).ToString()}]",
                $"{cmd.Counters.TxRxRoundTrip()}",
                $"{cmd.Counters.ToStringMin()}",
                cmd.RegisterAddress.ToString(),
                cmd.Quantity.ToString()
            };

			// The array becomes the row text followed by its subitems, index 0 being the Name
			// column.
			var lvi = new ListViewItem(items.ToArray());
            if (cmd.Enable)
            {
                // Checked is set before the item is added to the list, so ItemChecked does not
                // fire for this initial state.
                lvi.Checked = true;
            }
            // The row's Name is the lookup key used by UpdateCommandResponse.
            lvi.Name = cmd.Name;
            // Tag holds the command object itself, so checkbox changes write straight into the
            // configured command.
            lvi.Tag = cmd;

            return lvi;
        }

        /// <summary>
        /// Copies the set into the controls in a fixed order: scalar fields, then the target combo
        /// box, then the command table. Runs only from the Load handler.
        /// </summary>
        private void loadConfig()
        {
            textBox_Name.Text = configCmdSet.Name;
            // Assigning these values raises the ValueChanged handlers whenever a value differs
            // from the control's current one. Those handlers mark the set as modified while it is
            // merely loading.
            numericUpDown_DeviceID.Value = configCmdSet.DeviceID;
            numericUpDown_Interval.Value = configCmdSet.Interval;
            numericUpDown_Timeout.Value = configCmdSet.Timeout;
            numericUpDown_InterCmdDelay.Value = configCmdSet.InterCmdDelay;

            // Multiple connections not supported at the moment!
            checkBox_UseDeviceThread.Checked = true;
            // Disabled, so the user cannot change this choice; only code can raise its
            // CheckedChanged.
            checkBox_UseDeviceThread.Enabled = false;

            // The target list must be settled before this runs; the Load handler resolves it
            // first.
            initializeModbusTargetComboBox();

            // Built last, so the rows reflect the command list as it is after the fields above
            // were loaded.
            InitializeCmdsListView();
        }


        /// <summary>
        /// Resolves the target list if needed and then fills the controls; runs once, when the form
        /// first loads.
        /// </summary>
        private void FormMbCmdSet_Load(object sender, EventArgs e)
        {
            LogTrace($"Event[Load]; {sender};  Args {e}");

            // Layout is suspended while all controls and list items are filled, then resumed once.
            SuspendLayout();

            // When no target list came in through the constructor, it is taken from the
            // grandparent form. This works only when the form is hosted inside a
            // FormLannevexCommandSet within a FormLannevexMbClient.
            if (TargetList is null && Parent is FormLannevexCommandSet && Parent.Parent is FormLannevexMbClient)
            {
                // Replaces only a null list, so a list given to the constructor always takes
                // precedence over the parent's.
                TargetList = ((FormLannevexMbClient)Parent.Parent).CmdTargetList;
                LogDebug($"Found Parent with TargetList {TargetList}");
            }

            loadConfig();

            // Matches the SuspendLayout above; any layout skipped during filling is done here at
            // once.
            ResumeLayout();
        }

        /// <summary>
        /// Runs on every keystroke, and also when loadConfig assigns a name that differs from the
        /// box's current text.
        /// </summary>
        private void textBox_Name_TextChanged(object sender, EventArgs e)
        {
            LogTrace($"Event[TextChanged]; {sender}; Args: '{e}'!");

            configCmdSet.Name = textBox_Name.Text;
            configCmdSet.IsModified = true;
        }

        private void comboBox_IntfSelect_SelectedIndexChanged(object? sender, EventArgs e)
        {
            LogTrace($"Event[SelectedIndexChanged]; {sender}; Args: '{e}'!");

            // The sender is cast to ComboBox, so this handler only suits the combo box it is wired
            // to.
            ComboBoxItem x = (ComboBoxItem)((ComboBox)sender).SelectedItem;
            // An item without an interface object leaves the set's interface unchanged and not
            // marked modified.
            if (x.Value == null) { return; }

            // The selected interface object is assigned directly, so the set and the target list
            // share one instance.
            configCmdSet.Interface = (ConfigInterface)x.Value;

            configCmdSet.IsModified = true;
        }
        
        private void button_IntfConfig_Click(object? sender, EventArgs e)
        {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!");

            ConfigureInterfaceDialog();
        }

        private void numericUpDown_DeviceID_ValueChanged(object? sender, EventArgs e)
        {
            LogTrace($"Event[ValueChanged]; {sender}; Args: '{e}'!");

            // The control's Maximum of 255 keeps this byte cast in range. A fractional value such
            // as 12.9 is truncated to 12.
            configCmdSet.DeviceID = (byte)numericUpDown_DeviceID.Value;
            configCmdSet.IsModified = true;
        }
        
        private void numericUpDown_Interval_ValueChanged(object? sender, EventArgs e)
        {
            LogTrace($"Event[ValueChanged]; {sender}; Args: '{e}'!");

            // The control's Maximum of 100000 fits in int; any fraction is dropped, so 250.5
            // becomes 250.
            configCmdSet.Interval = (int)numericUpDown_Interval.Value;
            configCmdSet.IsModified = true;
        }

        private void numericUpDown_Timeout_ValueChanged(object? sender, EventArgs e)
        {
            LogTrace($"Event[ValueChanged]; {sender}; Args: '{e}'!");

            // Same range and truncation as Interval; the designer's starting value of 99999 is
            // replaced by the set's Timeout on load.
            configCmdSet.Timeout = (int)numericUpDown_Timeout.Value;
            configCmdSet.IsModified = true;
        }
        
        private void numericUpDown_InterCmdDelay_ValueChanged(object? sender, EventArgs e)
        {
            LogTrace($"Event[ValueChanged]; {sender}; Args: '{e}'!");

            // The decimal is truncated to ushort before widening to int. The control's Maximum of
            // 1000 keeps it well inside ushort, so a value like 999.7 is stored as 999.
            configCmdSet.InterCmdDelay = (int)(ushort)numericUpDown_InterCmdDelay.Value;
            configCmdSet.IsModified = true;
        }

        /// <summary>
        /// Keeps ActiveCmd in step with the list's selection; it fires for both selecting and
        /// deselecting a row.
        /// </summary>
        private void listView_MbCmds_SelectedIndexChanged(object? sender, EventArgs e)
        {
            LogTrace($"Event[SelectedIndexChanged]; {sender}; Args: '{e}'!");

            // This is reset first, so an empty selection leaves ActiveCmd null. With MultiSelect
            // off, at most one item is considered.
            activeCmd = null;

            foreach(ListViewItem x in listView_MbCmds.SelectedItems)
            {
                // Rows whose Tag is not a ConfigMbCommand are passed over, and the loop stops at
                // the first one that is.
                if (x.Tag != null && x.Tag is ConfigMbCommand)
                {
                    activeCmd = x.Tag as ConfigMbCommand;
                    break;
                }
            }
                
            LogDebug($"Active Command Changed to {activeCmd}");
        }

        /// <summary>
        /// Writes the row's checked state into the tagged command's Enable flag; rows checked
        /// before they are added do not pass through here.
        /// </summary>
        private void listView_MbCmds_ItemChecked(object? sender, ItemCheckedEventArgs e)
        {
            LogTrace($"Event[SelectedIndexChanged]; {sender}; Args: '{e}'!");

            // Only items tagged with a ConfigMbCommand change a command. Unlike the other editors,
            // this does not set IsModified on the set.
            if (e.Item.Tag == null) { return; }

            // The check state decides the value, so checking and unchecking a row map to Enable
            // true and false.
            if (e.Item.Tag is ConfigMbCommand)
            {
                if (e.Item.Checked)
                {
                    LogInfo($"Enable command {e.Item.Tag}");
                    ((ConfigMbCommand)e.Item.Tag).Enable = true;
                }
                else
                {
                    LogInfo($"Disable command {e.Item.Tag}");
                    ((ConfigMbCommand)e.Item.Tag).Enable = false;
                }
            }
        }

        /// <summary>
        /// Copies the checkbox state into the set; since loadConfig disables the box, only code
        /// that changes Checked reaches this.
        /// </summary>
        private void checkBox_UseDeviceThread_CheckedChanged(object? sender, EventArgs e)
        {
            LogTrace($"Event[CheckedChanged]; {sender}; Args: '{e}'!");

            configCmdSet.UseDeviceThread = checkBox_UseDeviceThread.Checked;
            configCmdSet.IsModified = true;
        }
		#endregion Methods 

        /// <summary>
        /// Releases the designer's component container when it exists, then lets the base form
        /// dispose the controls.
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
        /// Designer setup that creates and places the controls and wires every event handler used
        /// above. It sets the ranges the casts depend on: DeviceID up to 255, Interval and Timeout
        /// up to 100000, and InterCmdDelay up to 1000. The list view uses Details view with
        /// checkboxes and single selection. Both constructors call this before touching any
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_Name = new System.Windows.Forms.Label();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDown_InterCmdDelay = new System.Windows.Forms.NumericUpDown();
            this.label_Retry = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown_DeviceID = new System.Windows.Forms.NumericUpDown();
            this.label_DeviceId = new System.Windows.Forms.Label();
            this.numericUpDown_Interval = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Timeout = new System.Windows.Forms.NumericUpDown();
            this.label_Interval = new System.Windows.Forms.Label();
            this.label_Timeout = new System.Windows.Forms.Label();
            this.button_IntfConfig = new System.Windows.Forms.Button();
            this.comboBox_IntfSelect = new System.Windows.Forms.ComboBox();
            this.label_IntfTarget = new System.Windows.Forms.Label();
            this.listView_MbCmds = new System.Windows.Forms.ListView();
            this.checkBox_UseDeviceThread = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_InterCmdDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DeviceID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Interval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Timeout)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Name
            // 
            this.label_Name.AutoSize = true;
            this.label_Name.Location = new System.Drawing.Point(12, 17);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(49, 20);
            this.label_Name.TabIndex = 0;
            this.label_Name.Text = "Name";
            // 
            // textBox_Name
            // 
            this.textBox_Name.Location = new System.Drawing.Point(80, 14);
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size(322, 27);
            this.textBox_Name.TabIndex = 1;
            this.textBox_Name.TextChanged += new System.EventHandler(this.textBox_Name_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(338, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(28, 20);
            this.label2.TabIndex = 52;
            this.label2.Text = "ms";
            // 
            // numericUpDown_InterCmdDelay
            // 
            this.numericUpDown_InterCmdDelay.Location = new System.Drawing.Point(498, 79);
            this.numericUpDown_InterCmdDelay.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDown_InterCmdDelay.Name = "numericUpDown_InterCmdDelay";
            this.numericUpDown_InterCmdDelay.Size = new System.Drawing.Size(60, 27);
            this.numericUpDown_InterCmdDelay.TabIndex = 51;
            this.numericUpDown_InterCmdDelay.Value = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numericUpDown_InterCmdDelay.ValueChanged += new System.EventHandler(this.numericUpDown_InterCmdDelay_ValueChanged);
            // 
            // label_Retry
            // 
            this.label_Retry.AutoSize = true;
            this.label_Retry.ForeColor = System.Drawing.Color.Black;
            this.label_Retry.Location = new System.Drawing.Point(410, 81);
            this.label_Retry.Name = "label_Retry";
            this.label_Retry.Size = new System.Drawing.Size(82, 20);
            this.label_Retry.TabIndex = 50;
            this.label_Retry.Text = "Cmd Delay";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(152, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 20);
            this.label1.TabIndex = 49;
            this.label1.Text = "ms";
            // 
            // numericUpDown_DeviceID
            // 
            this.numericUpDown_DeviceID.Location = new System.Drawing.Point(498, 15);
            this.numericUpDown_DeviceID.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDown_DeviceID.Name = "numericUpDown_DeviceID";
            this.numericUpDown_DeviceID.Size = new System.Drawing.Size(60, 27);
            this.numericUpDown_DeviceID.TabIndex = 48;
            this.numericUpDown_DeviceID.ValueChanged += new System.EventHandler(this.numericUpDown_DeviceID_ValueChanged);
            // 
            // label_DeviceId
            // 
            this.label_DeviceId.AutoSize = true;
            this.label_DeviceId.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label_DeviceId.Location = new System.Drawing.Point(423, 17);
            this.label_DeviceId.Name = "label_DeviceId";
            this.label_DeviceId.Size = new System.Drawing.Size(73, 20);
            this.label_DeviceId.TabIndex = 47;
            this.label_DeviceId.Text = "Device ID";
            // 
            // numericUpDown_Interval
            // 
            this.numericUpDown_Interval.Location = new System.Drawing.Point(272, 78);
            this.numericUpDown_Interval.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDown_Interval.Name = "numericUpDown_Interval";
            this.numericUpDown_Interval.Size = new System.Drawing.Size(60, 27);
            this.numericUpDown_Interval.TabIndex = 46;
            this.numericUpDown_Interval.ValueChanged += new System.EventHandler(this.numericUpDown_Interval_ValueChanged);
            // 
            // numericUpDown_Timeout
            // 
            this.numericUpDown_Timeout.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown_Timeout.Location = new System.Drawing.Point(79, 78);
            this.numericUpDown_Timeout.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDown_Timeout.Name = "numericUpDown_Timeout";
            this.numericUpDown_Timeout.Size = new System.Drawing.Size(68, 27);
            this.numericUpDown_Timeout.TabIndex = 45;
            this.numericUpDown_Timeout.Value = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numericUpDown_Timeout.ValueChanged += new System.EventHandler(this.numericUpDown_Timeout_ValueChanged);
            // 
            // label_Interval
            // 
            this.label_Interval.AutoSize = true;
            this.label_Interval.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label_Interval.Location = new System.Drawing.Point(208, 81);
            this.label_Interval.Name = "label_Interval";
            this.label_Interval.Size = new System.Drawing.Size(58, 20);
            this.label_Interval.TabIndex = 44;
            this.label_Interval.Text = "Interval";
            // 
            // label_Timeout
            // 
            this.label_Timeout.AutoSize = true;
            this.label_Timeout.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label_Timeout.Location = new System.Drawing.Point(9, 80);
            this.label_Timeout.Name = "label_Timeout";
            this.label_Timeout.Size = new System.Drawing.Size(64, 20);
            this.label_Timeout.TabIndex = 43;
            this.label_Timeout.Text = "Timeout";
            // 
            // button_IntfConfig
            // 
            this.button_IntfConfig.ForeColor = System.Drawing.SystemColors.WindowText;
            this.button_IntfConfig.Image = global::lannevex_app.Properties.Resources.cog_edit;
            this.button_IntfConfig.Location = new System.Drawing.Point(368, 44);
            this.button_IntfConfig.Name = "button_IntfConfig";
            this.button_IntfConfig.Size = new System.Drawing.Size(34, 29);
            this.button_IntfConfig.TabIndex = 42;
            this.button_IntfConfig.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button_IntfConfig.UseVisualStyleBackColor = true;
            this.button_IntfConfig.Click += new System.EventHandler(this.button_IntfConfig_Click);
            // 
            // comboBox_IntfSelect
            // 
            this.comboBox_IntfSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_IntfSelect.FormattingEnabled = true;
            this.comboBox_IntfSelect.Location = new System.Drawing.Point(80, 45);
            this.comboBox_IntfSelect.Name = "comboBox_IntfSelect";
            this.comboBox_IntfSelect.Size = new System.Drawing.Size(282, 28);
            this.comboBox_IntfSelect.TabIndex = 41;
            this.comboBox_IntfSelect.SelectedIndexChanged += new System.EventHandler(this.comboBox_IntfSelect_SelectedIndexChanged);
            // 
            // label_IntfTarget
            // 
            this.label_IntfTarget.AutoSize = true;
            this.label_IntfTarget.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label_IntfTarget.Location = new System.Drawing.Point(9, 48);
            this.label_IntfTarget.Name = "label_IntfTarget";
            this.label_IntfTarget.Size = new System.Drawing.Size(50, 20);
            this.label_IntfTarget.TabIndex = 40;
            this.label_IntfTarget.Text = "Target";
            // 
            // listView_MbCmds
            // 
            this.listView_MbCmds.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_MbCmds.CheckBoxes = true;
            this.listView_MbCmds.Location = new System.Drawing.Point(9, 120);
            this.listView_MbCmds.MultiSelect = false;
            this.listView_MbCmds.Name = "listView_MbCmds";
            this.listView_MbCmds.Size = new System.Drawing.Size(549, 318);
            this.listView_MbCmds.TabIndex = 53;
            this.listView_MbCmds.UseCompatibleStateImageBehavior = false;
            this.listView_MbCmds.View = System.Windows.Forms.View.Details;
            this.listView_MbCmds.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_MbCmds_ItemChecked);
            this.listView_MbCmds.SelectedIndexChanged += new System.EventHandler(this.listView_MbCmds_SelectedIndexChanged);
            // 
            // checkBox_UseDeviceThread
            // 
            this.checkBox_UseDeviceThread.AutoSize = true;
            this.checkBox_UseDeviceThread.Checked = true;
            this.checkBox_UseDeviceThread.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_UseDeviceThread.Location = new System.Drawing.Point(421, 47);
            this.checkBox_UseDeviceThread.Name = "checkBox_UseDeviceThread";
            this.checkBox_UseDeviceThread.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox_UseDeviceThread.Size = new System.Drawing.Size(137, 24);
            this.checkBox_UseDeviceThread.TabIndex = 55;
            this.checkBox_UseDeviceThread.Text = "One Connection";
            this.checkBox_UseDeviceThread.UseVisualStyleBackColor = true;
            this.checkBox_UseDeviceThread.CheckedChanged += new System.EventHandler(this.checkBox_UseDeviceThread_CheckedChanged);
            // 
            // FormMbCmdSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 450);
            this.Controls.Add(this.checkBox_UseDeviceThread);
            this.Controls.Add(this.listView_MbCmds);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDown_InterCmdDelay);
            this.Controls.Add(this.label_Retry);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericUpDown_DeviceID);
            this.Controls.Add(this.label_DeviceId);
            this.Controls.Add(this.numericUpDown_Interval);
            this.Controls.Add(this.numericUpDown_Timeout);
            this.Controls.Add(this.label_Interval);
            this.Controls.Add(this.label_Timeout);
            this.Controls.Add(this.button_IntfConfig);
            this.Controls.Add(this.comboBox_IntfSelect);
            this.Controls.Add(this.label_IntfTarget);
            this.Controls.Add(this.textBox_Name);
            this.Controls.Add(this.label_Name);
            this.Name = "FormMbCmdSet";
            this.Text = "FormMbCmdSet";
            this.Load += new System.EventHandler(this.FormMbCmdSet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_InterCmdDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DeviceID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Interval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Timeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
