/*
 * Edits one Modbus register value setting in a modal dialog. The caller's config is kept as
 * initConfig and every change handler writes only into NewConfig, a copy made by DeepCopy. On Load
 * the combo boxes are filled and the controls are set from initConfig; only then is
 * initialization_done set, so events raised while loading change nothing. Unit type and user value
 * changes refresh the derived labels (byte count, end address, hex register words, type limits).
 * The Ok click and the form's Validating event both run ValidateUserInput, and only a full pass
 * sets DialogResult.OK, leaving the edited result in the public NewConfig.
 */
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using lannevex_core_ui_lib;
using dalvaria;
using lannevex_core_lib;
using WinFormCCCextLib;

namespace ralrifen
{
    public partial class FormMbUserValueConfig : FormLannevexBase
    {
        /// <summary>
        /// False until Load has finished. Every handler that writes NewConfig checks it first, so
        /// values pushed into the controls by InitializeFromConfig neither overwrite the copy nor
        /// mark it modified.
        /// </summary>
        private bool initialization_done = false;

        /// <summary>
        /// Shows a blinking icon (one blink per second) beside the control that a failed check
        /// names; each check clears its icon with an empty string when it passes.
        /// </summary>
        protected ErrorProvider errorProvider;

        /// <summary>
        /// Supplies StartNumber and EndNumber, the address range used for the address control
        /// limits and for the end-address check.
        /// </summary>
        protected ConfigRegisterDB configRegDB;

        /// <summary>
        /// Compared field by field with NewConfig, so each check runs only for fields that changed.
        /// A search result equal to it by != is not treated as an address clash.
        /// </summary>
        protected ConfigMbRegValue initConfig;
        /// <summary>
        /// Handlers write only to this copy, not to initConfig, and it holds the edited values once
        /// the dialog returns.
        /// </summary>
        public ConfigMbRegValue NewConfig;

        /// <summary>
        /// Other configured values, searched for address clashes; when null the overlap check is
        /// skipped.
        /// </summary>
        public ConfigMbRegValueSet UserValueList { get; set; }

        /// <summary>
        /// Builds with a fresh register DB and a default config. It sets _logName itself, where the
        /// other constructor passes the same name to the base.
        /// </summary>
        public FormMbUserValueConfig() {
            _logName = "UserVF";
            InitializeComponent();
            configRegDB = new ConfigRegisterDB();
            initConfig = new ConfigMbRegValue();
            NewConfig = initConfig.DeepCopy();

            errorProvider = new ErrorProvider();
            errorProvider.BlinkRate = 1000;
            errorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
            LogTrace($"Initialize '{this.Text}' Components done!");
        }
        /// <summary>
        /// Keeps conf itself as initConfig, so a later search in UserValueList that returns this
        /// same entry is recognised as the value being edited.
        /// </summary>
        public FormMbUserValueConfig(ConfigMbRegValue conf, ConfigRegisterDB regConf, 
                                 Logger log)
                                 : base(log, "UserVF") {

            InitializeComponent();
            configRegDB = regConf;
            initConfig = conf;
            NewConfig = initConfig.DeepCopy();

            errorProvider = new ErrorProvider();
            errorProvider.BlinkRate = 1000;
            errorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
            LogTrace($"Initialize '{this.Text}' Components done!");

        }

        /// <summary>
        /// Called from Load after both combo boxes are filled and before initialization_done is
        /// set, so the change events raised here return early. The limit and label updates read
        /// NewConfig, which still matches initConfig at this point. The number boxes receive their
        /// type limits and decimals before the min, max and user values are written.
        /// </summary>
        protected void InitializeFromConfig() {
            textBox_Name.Text               = initConfig.Name;
            button_Color.BackColor          = initConfig.GetColor();
            textBox_Name.BackColor          = button_Color.BackColor;
            
            // A null CurrentValue leaves the label blank rather than showing "Reg. Value = ".
            if (initConfig.CurrentValue != null) { 
                label_CurrentRegValue.Text      = $"Reg. Value = {initConfig.CurrentValue}";
            } else {
                label_CurrentRegValue.Text = "";
            }

            selectUnitTypeComboBox();
            selectRegisterTypeComboBox();
            UpdateRegisterAddressLimits();
            // The address goes in after its limits, as the control's default maximum is 100.
            numericUpDown_RegAddress.Value  = initConfig.StartAddress;
            UpdateUnitTypeLimits();
            UpdateUnitTypeByteCount();
            UpdateEndAddressCount();
            UpdateRegisterValuesHex();

            numberBox_MinValue.Value    = initConfig.MinUserValue;
            numberBox_MaxValue.Value    = initConfig.MaxUserValue;
            numberBox_UserValue.Value   = initConfig.Value;

            // The window title is built from the name plus the register type and start address as
            // loaded, and it is not refreshed on later edits.
            BuildWindowMainTextBase(initConfig.Name, $"{initConfig.RegisterType} Address: {initConfig.StartAddress}");
            LogDebug($"Loading Config done! {initConfig}");
        }

        /// <summary>
        /// Both ends of the address range come from configRegDB and are inclusive for the
        /// NumericUpDown.
        /// </summary>
        protected void UpdateRegisterAddressLimits() {
            numericUpDown_RegAddress.Minimum = configRegDB.StartNumber;
            numericUpDown_RegAddress.Maximum = configRegDB.EndNumber;
            LogDebug($"Updating Start/End address range {numericUpDown_RegAddress.Minimum} to {numericUpDown_RegAddress.Maximum}");
        }

        /// <summary>
        /// The printed type minimum and maximum come from NewConfig, so this must run after a unit
        /// type change has been written to NewConfig. The max and user value boxes copy every limit
        /// from numberBox_MinValue, so all three always share one length, precision and range.
        /// </summary>
        protected void UpdateUnitTypeLimits() {

            //Text box limits
            label_TypeMinValue.Text = NewConfig.MinUnitValue.ToString();
            label_TypeMaxValue.Text = NewConfig.MaxUnitValue.ToString();

            // The text length limit is taken from the longer of the printed type minimum and
            // maximum. For example, INT16 gives 6 for -32768, UINT16 gives 5 for 65535.
            numberBox_MinValue.MaxLength = Math.Max(label_TypeMinValue.Text.Length, label_TypeMaxValue.Text.Length);
            // Decimal places follow the unit type, as reported by GetUnitDecimals.
            numberBox_MinValue.DecimalPlaces = NewConfig.GetUnitDecimals();
            numberBox_MinValue.Minimum = Convert.ToDouble(NewConfig.MinUnitValue);
            numberBox_MinValue.Maximum = Convert.ToDouble(NewConfig.MaxUnitValue);

            numberBox_MaxValue.MaxLength = numberBox_MinValue.MaxLength;
            numberBox_MaxValue.DecimalPlaces = numberBox_MinValue.DecimalPlaces;
            numberBox_MaxValue.Minimum = numberBox_MinValue.Minimum;
            numberBox_MaxValue.Maximum = numberBox_MinValue.Maximum;

            numberBox_UserValue.MaxLength = numberBox_MinValue.MaxLength;
            numberBox_UserValue.DecimalPlaces = numberBox_MinValue.DecimalPlaces;
            numberBox_UserValue.Minimum = numberBox_MinValue.Minimum;
            numberBox_UserValue.Maximum = numberBox_MinValue.Maximum;
            LogDebug($"Update Text box max lenght: Min{numberBox_MinValue.MaxLength} Max{numberBox_MaxValue.MaxLength} Value{numberBox_UserValue.MaxLength}");
        }
        /// <summary>
        /// Pluralises only above one: a count of 1 gives "1 Byte", 4 gives "4 Bytes", and 0 gives
        /// "0 Byte".
        /// </summary>
        protected void UpdateUnitTypeByteCount() {
            label_ByteCount.Text = NewConfig.ByteCount.ToString() + " Byte";
            if (NewConfig.ByteCount > 1) {
                label_ByteCount.Text += "s";
            }
            LogDebug($"Update Unit Byte Count to {NewConfig.ByteCount}");
        }
        /// <summary>
        /// For example, an EndAddress of 11 with two registers gives "End Address 11 : 2
        /// Registers"; a single register keeps "Register".
        /// </summary>
        protected void UpdateEndAddressCount() {
            label_EndAddress.Text = $"End Address {NewConfig.EndAddress} : {NewConfig.RegisterCount} Register";
            if (NewConfig.RegisterCount > 1) {
                label_EndAddress.Text += "s";
            }
            LogDebug($"Update End Address {NewConfig.EndAddress} Count {NewConfig.RegisterCount}");
        }
        /// <summary>
        /// For each register index, GetRegValue returns the 16-bit word for the current value, and
        /// its bytes are printed in host memory order. On a little-endian machine the word 0x1234
        /// becomes bytes {0x34, 0x12}, which prints as "3412 ". A RegisterCount of 0 leaves just
        /// "0x ". The endianness label describes the host, not the register layout.
        /// </summary>
        protected void UpdateRegisterValuesHex() {
            label_RegisterValues.Text = "0x ";
            for(int ix = 0; ix < NewConfig.RegisterCount; ix++) {
                ushort val = NewConfig.GetRegValue(ix, NewConfig.Value);
                byte[] bytesReg = BitConverter.GetBytes(val);
                LogDebug($"Full {NewConfig.Value} ix={ix} value={val}");
                label_RegisterValues.Text += BitConverter.ToString(bytesReg).Replace("-", "") + " ";
            }
            label_Endianess.Text = BitConverter.IsLittleEndian ? "Little Endian" : "Big Endian";
            LogDebug($"Update Reg Value Hex {label_RegisterValues.Text}");
        }

        /// <summary>
        /// Adds one item per RegisterUnitType value, with text such as "Name (3)" and the enum
        /// value as Value, then selects the item matching initConfig.
        /// </summary>
        private void initUnitTypeComboBox() {
            comboBox_UnitType.Items.Clear();
            foreach (var suit in Enum.GetValues(typeof(RegisterUnitType))) {
                lannevex_core_ui_lib.ComboBoxItem item = new lannevex_core_ui_lib.ComboBoxItem($"{Enum.GetName(typeof(RegisterUnitType), suit)} ({((int)suit).ToString()})", suit);
                comboBox_UnitType.Items.Add(item);
                LogDebug($"ComboBox: Add {item}[{((int)suit).ToString()}]");
            }
            selectUnitTypeComboBox();
        }

        /// <summary>
        /// Scans every item and selects any whose value equals initConfig.UnitType; when none
        /// matches, the current selection is left unchanged. Items with a null Value are skipped.
        /// </summary>
        private void selectUnitTypeComboBox() {
            foreach (lannevex_core_ui_lib.ComboBoxItem item in comboBox_UnitType.Items) {
                if (item.Value != null) {
                    if ((RegisterUnitType)item.Value == initConfig.UnitType) {
                        comboBox_UnitType.SelectedItem = item;
                    }
                }
            }
        }
        /// <summary>
        /// Works the same way as the unit type list, but for ModbusRegisterType and without logging
        /// each item.
        /// </summary>
        private void initRegisterTypeComboBox() {
            comboBox_RegisterType.Items.Clear();
            foreach (var suit in Enum.GetValues(typeof(ModbusRegisterType))) {
                lannevex_core_ui_lib.ComboBoxItem item = new lannevex_core_ui_lib.ComboBoxItem($"{Enum.GetName(typeof(ModbusRegisterType), suit)} ({((int)suit).ToString()})", suit);
                comboBox_RegisterType.Items.Add(item);
            }
            selectRegisterTypeComboBox();
        }

        /// <summary>
        /// Selects the item equal to initConfig.RegisterType; with no match, the selection stays as
        /// it was.
        /// </summary>
        private void selectRegisterTypeComboBox() {
            foreach (lannevex_core_ui_lib.ComboBoxItem item in comboBox_RegisterType.Items) {
                if (item.Value != null) { 
                    if ((ModbusRegisterType)item.Value == initConfig.RegisterType) {
                            comboBox_RegisterType.SelectedItem = item;
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once if an earlier handler has already cancelled. The checks run in the order
        /// name, address, min/max, then value, and the first one to fail stops the rest, after it
        /// has shown its own message box and icon. DialogResult.None keeps the dialog open. An
        /// exception is logged, shown in full, and treated as a failure.
        /// </summary>
        protected void ValidateUserInput(CancelEventArgs e) {
            LogTrace($"Event[Validating];  Args: '{e}'!");
            if (e.Cancel) {
                return;
            }
            string errorMessage = string.Empty;
            try {

                if (!validateRegisterName(out errorMessage)) {
                    this.DialogResult = DialogResult.None;
                    e.Cancel = true;
                    return;
                }

                if (!validateStartAddress(out errorMessage)) {
                    this.DialogResult = DialogResult.None;
                    e.Cancel = true;
                    return;
                }

                if (!validateRegisterMinMax(out errorMessage)) {
                    this.DialogResult = DialogResult.None;
                    e.Cancel = true;
                    return;
                }

                if (!validateRegisterValueRange(out errorMessage)) {
                    this.DialogResult = DialogResult.None;
                    e.Cancel = true;
                    return;
                }


            } catch (Exception exx) {
                LogException($"ValidateUserInput", exx, false);
                MessageBox.Show(exx.ToString());

                this.DialogResult = DialogResult.None;
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Only a changed name is checked, so a name equal to initConfig.Name passes even if it is
        /// blank. For example, clearing "RegX" to spaces fails, and the icon and message are placed
        /// beside the name box.
        /// </summary>
        private bool validateRegisterName(out string errorMessage) {
            if ((initConfig.Name != NewConfig.Name) &&
                (string.IsNullOrWhiteSpace(NewConfig.Name))) {
                errorMessage = $"Please provide a Register Name (alias) e.g.: RegX)";
                errorProvider.SetIconAlignment(textBox_Name, ErrorIconAlignment.MiddleRight);
                errorProvider.SetIconPadding(textBox_Name, 2);
                errorProvider.SetError(textBox_Name, errorMessage);

                LogError($"Register name empty!");
                MessageBox.Show(errorMessage);
                return false;
            }

            errorProvider.SetError(textBox_Name, string.Empty);
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Runs only when the start address, register type or unit type changed, since those set
        /// EndAddress and RegisterCount. It first requires EndAddress to be no greater than
        /// configRegDB.EndNumber. It then probes each covered address in UserValueList: a start of
        /// 10 with a RegisterCount of 2 probes 10 and 11, and the first address held by another
        /// entry fails the check.
        /// </summary>
        private bool validateStartAddress(out string errorMessage) {

            if ((initConfig.StartAddress != NewConfig.StartAddress) ||
                (initConfig.RegisterType != NewConfig.RegisterType) ||
                (initConfig.UnitType != NewConfig.UnitType)) {

                LogDebug($"Validating Start Address {NewConfig.StartAddress}!");

                if (NewConfig.EndAddress > configRegDB.EndNumber) {
                    errorMessage = $"{NewConfig.RegisterType}: End Address {NewConfig.EndAddress} out of range, max register end address {configRegDB.EndNumber}";
                    errorProvider.SetIconAlignment(numericUpDown_RegAddress, ErrorIconAlignment.MiddleRight);
                    errorProvider.SetIconPadding(numericUpDown_RegAddress, 2);
                    errorProvider.SetError(numericUpDown_RegAddress, errorMessage);

                    LogError(errorMessage);
                    MessageBox.Show(errorMessage);
                    return false;
                }

                if (UserValueList != null) {
                    for (int ix = 0; ix < NewConfig.RegisterCount; ix++) {
                        ConfigMbRegValue? valueProbe = UserValueList.SearchValue((ushort)(NewConfig.StartAddress + ix));

                        // A hit on initConfig is the entry being edited, so its own old addresses
                        // do not count as a clash.
                        if ((valueProbe != null) && (valueProbe != initConfig)) {
                            errorMessage = $"{NewConfig.RegisterType}: Address {NewConfig.StartAddress + ix} already in use by {valueProbe.Name}";
                            errorProvider.SetIconAlignment(numericUpDown_RegAddress, ErrorIconAlignment.MiddleRight);
                            errorProvider.SetIconPadding(numericUpDown_RegAddress, 2);
                            errorProvider.SetError(numericUpDown_RegAddress, errorMessage);

                            LogError($"Address already in use by {valueProbe}");
                            MessageBox.Show(errorMessage);
                            return false;
                        } else {
                            LogDebug($"Register Address {NewConfig.StartAddress} + {ix} not in use!");
                        }
                    }
                }
            }
            errorProvider.SetError(numericUpDown_RegAddress, string.Empty);
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Runs only when min, max or unit type changed. Each bound must first pass
        /// ValidateUnitValueInRange for the current unit type, and then min must be strictly below
        /// max, so a min of 5 with a max of 5 fails. Each failure marks the box it concerns; the
        /// ordering failure marks the max box.
        /// </summary>
        private bool validateRegisterMinMax(out string errorMessage) {
            if ((initConfig.MinUserValue != NewConfig.MinUserValue) ||
                (initConfig.MaxUserValue != NewConfig.MaxUserValue) ||
                (initConfig.UnitType != NewConfig.UnitType)) {
                
                if (!NewConfig.ValidateUnitValueInRange(NewConfig.MinUserValue)) {
                    errorMessage = $"Min Value out of Range for this Unit type! Min {NewConfig.MinUnitValue} Max {NewConfig.MaxUnitValue}";
                    errorProvider.SetIconAlignment(numberBox_MinValue, ErrorIconAlignment.MiddleRight);
                    errorProvider.SetIconPadding(numberBox_MinValue, 2);
                    errorProvider.SetError(numberBox_MinValue, errorMessage);

                    LogError(errorMessage);
                    MessageBox.Show(errorMessage);
                    return false;
                } 
                errorProvider.SetError(numberBox_MinValue, string.Empty);
                errorMessage = string.Empty;

                if (!NewConfig.ValidateUnitValueInRange(NewConfig.MaxUserValue)) {
                    errorMessage = $"Max Value out of Range for this Unit type! Min {NewConfig.MinUnitValue} Max {NewConfig.MaxUnitValue}";
                    errorProvider.SetIconAlignment(numberBox_MaxValue, ErrorIconAlignment.MiddleRight);
                    errorProvider.SetIconPadding(numberBox_MaxValue, 2);
                    errorProvider.SetError(numberBox_MaxValue, errorMessage);

                    LogError(errorMessage);
                    MessageBox.Show(errorMessage);
                    return false;
                }
                errorProvider.SetError(numberBox_MaxValue, string.Empty);
                errorMessage = string.Empty;

                if (NewConfig.MinUserValue >= NewConfig.MaxUserValue) {
                    errorMessage = $"Min Max Value missmatch! (min < max) Min {NewConfig.MinUnitValue} Max {NewConfig.MaxUnitValue}";
                    errorProvider.SetIconAlignment(numberBox_MaxValue, ErrorIconAlignment.MiddleRight);
                    errorProvider.SetIconPadding(numberBox_MaxValue, 2);
                    errorProvider.SetError(numberBox_MaxValue, errorMessage);

                    LogError(errorMessage);
                    MessageBox.Show(errorMessage);
                    return false;
                }
                errorProvider.SetError(numberBox_MaxValue, string.Empty);
                errorMessage = string.Empty;
            }
            // Reached on a pass or when nothing relevant changed; both icons are cleared either
            // way.
            errorProvider.SetError(numberBox_MinValue, string.Empty);
            errorProvider.SetError(numberBox_MaxValue, string.Empty);
            errorMessage = string.Empty;
            return true;
        }
        /// <summary>
        /// Runs when the value, either bound, or the unit type changed. The bounds are inclusive:
        /// with min 0 and max 100, a value of 100 passes and 100.001 fails.
        /// </summary>
        private bool validateRegisterValueRange(out string errorMessage) {
            if ((initConfig.Value != NewConfig.Value) ||
                (initConfig.MinUserValue != NewConfig.MinUserValue) ||
                (initConfig.MaxUserValue != NewConfig.MaxUserValue) ||
                (initConfig.UnitType != NewConfig.UnitType)) {

                if ((NewConfig.Value < NewConfig.MinUserValue) ||
                    (NewConfig.Value > NewConfig.MaxUserValue)) {

                    errorMessage = $"User Value Min/Max missmatch! Min {NewConfig.MinUserValue} Max {NewConfig.MaxUserValue}";
                    errorProvider.SetIconAlignment(numberBox_UserValue, ErrorIconAlignment.MiddleRight);
                    errorProvider.SetIconPadding(numberBox_UserValue, 2);
                    errorProvider.SetError(numberBox_UserValue, errorMessage);

                    LogError(errorMessage);
                    MessageBox.Show(errorMessage);
                    return false;
                }
                errorProvider.SetError(numberBox_UserValue, string.Empty);
                errorMessage = string.Empty;
            }
            errorProvider.SetError(numberBox_UserValue, string.Empty);
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Overrides the designer's OK result on button_Ok with None, so pressing Ok no longer
        /// closes the form on its own; closing waits for button_Ok_Click to set OK after
        /// validation. The register type combo is disabled once it is filled and selected.
        /// IsModified is cleared so the edit starts unmodified, and the flag is set last so the
        /// handlers only react to user changes.
        /// </summary>
        private void FormMbUserValueConfig_Load(object sender, EventArgs e) {
            LogTrace($"Event[Load]; {sender}; Args: '{e}'!");
            button_Ok.DialogResult = DialogResult.None;
            button_Cancel.DialogResult = DialogResult.Cancel;

            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.AcceptButton = button_Ok;
            this.CancelButton = button_Cancel;

            this.StartPosition = FormStartPosition.CenterParent;
            initUnitTypeComboBox();
            initRegisterTypeComboBox();

            InitializeFromConfig();

            comboBox_RegisterType.Enabled = false;
            NewConfig.IsModified = false;
            initialization_done = true;
        }

        /// <summary>
        /// Copies the text into NewConfig.Name on every change; the box limits input to 30
        /// characters.
        /// </summary>
        private void textBox_Name_TextChanged(object sender, EventArgs e) {
            LogTrace($"Event[TextChanged]; {sender}; Args: '{e}'!");
            if (!initialization_done) {
                return;
            }
            NewConfig.Name = ((TextBox)sender).Text;
            NewConfig.IsModified = true;
            LogDebug($"Register Name changed! Old {initConfig.Name}; New {NewConfig.Name}");
        }

        /// <summary>
        /// Opens the colour dialog at the current colour. On OK, the button and the name box are
        /// repainted, and the colour is stored in NewConfig as an HTML colour string, for example
        /// "#FF8000" for an unnamed colour.
        /// </summary>
        private void button_Color_Click(object sender, EventArgs e) {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!");
            ColorDialog MyDialog = new ColorDialog();
            MyDialog.AllowFullOpen = true;
            MyDialog.Color = button_Color.BackColor;
            if (MyDialog.ShowDialog() == DialogResult.OK) {
                button_Color.BackColor = MyDialog.Color;
                textBox_Name.BackColor = MyDialog.Color;
                NewConfig.BackColor = System.Drawing.ColorTranslator.ToHtml(MyDialog.Color);
                NewConfig.IsModified = true;
                LogDebug($"New Value Color: [{NewConfig.BackColor}] - {MyDialog.Color}");
            }
        }

        /// <summary>
        /// Writes the selected enum into NewConfig; unlike the unit type handler it refreshes no
        /// label.
        /// </summary>
        private void comboBox_RegisterType_SelectedIndexChanged(object sender, EventArgs e) {
            LogTrace($"Event[SelectedIndexChanged]; {sender}; Args: '{e}'!");
            if (!initialization_done) {
                return;
            }
            NewConfig.RegisterType = (ModbusRegisterType)((lannevex_core_ui_lib.ComboBoxItem)comboBox_RegisterType.SelectedItem).Value;
            NewConfig.IsModified = true;
            LogDebug($"Register Type changed! Old {initConfig.RegisterType}; New {NewConfig.RegisterType}");
        }

        /// <summary>
        /// Skips a missing selection or an item without a value. After the new unit type is stored,
        /// the byte count, limits, end address and hex words are recomputed from NewConfig in that
        /// order. The min, max and user values already entered are kept and are checked against the
        /// new type only at validation.
        /// </summary>
        private void comboBox_UnitType_SelectedIndexChanged(object sender, EventArgs e) {
            LogTrace($"Event[SelectedIndexChanged]; {sender}; Args: '{e}'!");
            if (!initialization_done) {
                return;
            }
            if (comboBox_UnitType.SelectedItem == null || 
                (((lannevex_core_ui_lib.ComboBoxItem)comboBox_UnitType.SelectedItem).Value == null)) {
                return;
            }

            NewConfig.UnitType = (RegisterUnitType)((lannevex_core_ui_lib.ComboBoxItem)comboBox_UnitType.SelectedItem).Value;
            NewConfig.IsModified = true;
            LogDebug($"Register Value Unite Type changed! Old {initConfig.UnitType}; New {NewConfig.UnitType}");

            UpdateUnitTypeByteCount();
            UpdateUnitTypeLimits();
            UpdateEndAddressCount();
            UpdateRegisterValuesHex();
        }

        /// <summary>
        /// The decimal Value is cast to int and then to ushort. Comparing it with the stored
        /// address first keeps an unchanged value from marking the copy modified. The hex label is
        /// not refreshed because the words depend on the value and type, not the address.
        /// </summary>
        private void numericUpDown_RegAddress_ValueChanged(object sender, EventArgs e) {
            LogTrace($"Event[ValueChanged]; {sender}; Args: '{e}'!");
            if (!initialization_done) {
                return;
            }
            int val = (int)((NumericUpDown)sender).Value;

            if (val != NewConfig.StartAddress) { 
                NewConfig.StartAddress = (ushort)val;
                NewConfig.IsModified = true;
                UpdateEndAddressCount(); //might be updated on a value change, think multiple register
                LogDebug($"Register Address changed! Old {initConfig.StartAddress}. New {val}");
            }
        }

        /// <summary>
        /// Stores the new lower bound in NewConfig; whether it is in range is checked only when Ok
        /// is pressed or the form validates.
        /// </summary>
        private void numberBox_MinValue_ValueChanged(object sender, EventArgs e) {
            LogEvent("ValueChanged", sender, e);
            if (!initialization_done) {
                return;
            }
            NewConfig.MinUserValue = ((FENSALIX_DoubleNumberBox)sender).Value;
            NewConfig.IsModified = true;
            LogDebug($"Register Min Value changed! Old {initConfig.MinUserValue}; New {NewConfig.MinUserValue}");
        }
        /// <summary>
        /// Stores the new upper bound in NewConfig; its check against the type range and against
        /// min also waits for validation.
        /// </summary>
        private void numberBox_MaxValue_ValueChanged(object sender, EventArgs e) {
            LogEvent("ValueChanged", sender, e);
            if (!initialization_done) {
                return;
            }
            NewConfig.MaxUserValue = ((FENSALIX_DoubleNumberBox)sender).Value;
            NewConfig.IsModified = true;
            LogDebug($"Register Max Value changed! Old {initConfig.MaxUserValue}; New {NewConfig.MaxUserValue}");
        }
        /// <summary>
        /// The value is the only input the hex register words depend on besides the unit type, so
        /// they are redrawn here.
        /// </summary>
        private void numberBox_UserValue_ValueChanged(object sender, EventArgs e) {
            LogEvent("ValueChanged", sender, e);
            if (!initialization_done) {
                return;
            }
            NewConfig.Value = ((FENSALIX_DoubleNumberBox)sender).Value;
            NewConfig.IsModified = true;
            LogDebug($"Register Value changed! Old {initConfig.Value}; New {NewConfig.Value}");
            UpdateRegisterValuesHex();
        }

        /// <summary>
        /// Skipped until Load has finished; otherwise it runs the same checks on the event's own
        /// args, so a failure cancels the validation.
        /// </summary>
        private void FormMbUserValueConfig_Validating(object sender, CancelEventArgs e) {
            LogTrace($"Event[Validating]; {sender}; Args: '{e}'!");

            if (!initialization_done) {
                return;
            }
            ValidateUserInput(e);
        }

        private void button_Ok_Click(object sender, EventArgs e) {
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!");
            if (!initialization_done) {
                return;
            }
            // A fresh args object is used, so checks cancelled on an earlier click still run. OK
            // is set only once every check has passed; a failed check keeps the dialog open.
            CancelEventArgs args = new CancelEventArgs();
            ValidateUserInput(args);
            if (!args.Cancel) {
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
