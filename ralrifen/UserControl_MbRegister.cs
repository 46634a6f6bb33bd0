/*
 * Shows a block of Modbus registers from a ModbusRegisterDB as a grid of at most ten columns per
 * row, and lets the user edit, increment, reset and colour-tag those registers. The owner sets
 * FnCode and then calls RebuildMbRegisterView or SetRegisterData; these store the start address,
 * quantity and register type, then call CreateGridView, which builds the columns and rows, fills
 * them through RefreshRegisterView and paints user-value cells. A cell edit goes from the cell
 * text through dataGridView_GetCellValueUInt16 into SetRegisterByIndex, which writes regData and
 * raises OnRegisterValueChangeCallback. Changes to size, start address or user values raise
 * OnRegisterConfigChangeCallback instead. The text-box, combo, reset-menu and cell-edit handlers
 * return early until the Load handler has set _initialized.
 */
using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ralrifen
{
    /// <summary>
    /// Register values live only in regData, while the start address, quantity and display format
    /// are kept in this control's own fields and mirrored into the toolbar text boxes. A grid cell
    /// index is the register number minus StartAddress, counted row by row.
    /// </summary>
    public class UserControl_MbRegister : UserControl_LannevexBase
    {
        #region Event Handling

        // Event declaration
        public delegate void OnRegisterValueChangeHandler(object sender, ModbusRegValueChangeEventArgs args);
        /// <summary>
        /// Used for changes to the start address, size or user values. The arguments carry the
        /// current start, quantity and user value set.
        /// </summary>
        public delegate void OnRegisterConfigChangeHandler(object sender, ModbusRegConfigChangeEventArgs args);
        /// <summary>
        /// Receives START when the Sim button is clicked while unchecked and STOP while checked;
        /// the button itself is flipped only by StartStopRunSimButton.
        /// </summary>
        public delegate void OnRegisterSimButtonHandler(object sender, ModbusRegisterSimEventArgs e);

        // Event raiser
        public event OnRegisterValueChangeHandler? OnRegisterValueChangeCallback;
        /// <summary>
        /// Raised by triggerRegisterConfigChangeEvent after the start address is edited, after a
        /// resize succeeds, and after a user value is added, edited or deleted.
        /// </summary>
        public event OnRegisterConfigChangeHandler? OnRegisterConfigChangeCallback;
        /// <summary>
        /// The handler only reports the request; it does not change the button's look, so the owner
        /// is expected to call StartStopRunSimButton.
        /// </summary>
        public event OnRegisterSimButtonHandler? OnRegisterSimButtonClick;

        #endregion //Event Handling

        #region Class variables

        /// <summary>
        /// False while the Load handler runs; the guarded handlers check it so that filling the
        /// combo box or the text boxes during set-up does not trigger refreshes or resizes.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// Written only by setRegisterType, which also refreshes the tooltips, the byte length, the
        /// format combo box, the toolbar text and the grid Tag.
        /// </summary>
        protected ModbusRegisterType register_type;

        /// <summary>
        /// Derived from the function code in setFnCode. createRowRecordNo applies it to every cell,
        /// regReadOnlyViewEnable uses it for the action buttons, and double-click increments and
        /// resets skip their writes while it is set.
        /// </summary>
        protected bool register_read_only = false;

        /// <summary>
        /// Empty register cell data denominator;
        /// </summary>
        protected char empty_data_char = '*';

        /// <summary>
        /// FunctionCode of owning LannevexModbusFrame
        /// Used to determine register type
        /// </summary>
        protected ModbusFunctionCode fn_code = ModbusFunctionCode.FN_READ_HOLDING_REGISTER;

        /// <summary>
        /// Register Byte lenght used to determine read/write length in transene
        /// </summary>
        protected ushort register_byte_length = 2;

        /// <summary>
        /// number of Columns displayed per row in dataGridView
        /// </summary>
        protected int gridview_column_count = 10;

        /// <summary>
        /// Number of grid cells mapped to registers. A value of 0 or less makes CreateGridView
        /// clear the grid completely.
        /// </summary>
        protected int register_quantity = 0;
        /// <summary>
        /// Register number shown at grid index 0. It is used to name the columns and to convert
        /// between cell positions and register numbers.
        /// </summary>
        protected int register_start_address = 0;

        /// <summary>
        /// Used both to render values and to parse edited cell text, so a change must be followed
        /// by a refresh, as the combo handler does.
        /// </summary>
        protected ModbusRegisterDisplayFormat displayFormat = ModbusRegisterDisplayFormat.HEX;

        /// <summary>
        /// Null means no data is attached. In that case the value accessors throw, the exists
        /// checks return false, and refreshes show only placeholder text.
        /// </summary>
        protected ModbusRegisterDB regData;

        #endregion // Class variables

        #region Properties


        /// <summary>
        /// Setting the type does not rebuild the grid; it only updates the type-dependent toolbar
        /// parts and the grid Tag.
        /// </summary>
        public ModbusRegisterType RegisterType { get { return register_type; } set { setRegisterType(value); } }

        /// <summary>
        /// Looked up from DalvaRia each time the register type is set.
        /// </summary>
        public ushort RegisterByteLength { get { return (register_byte_length); } }
        
        public bool RegisterReadOnly { get { return (register_read_only); } }

        /// <summary>
        /// FunctionCode of owning LannevexModbusFrame
        /// Used to determine register type
        /// Must be set! Use ModbusProtocolConfig.FunctionCode
        /// </summary>
        public ModbusFunctionCode FnCode { get { return (fn_code); } set { setFnCode(value); } }


        public int StartAddress { get { return (register_start_address); } }

        public int Quantity { get { return (register_quantity); } }

        /// <summary>
        /// Used as the lower bound in IsRegisterNumberInRange.
        /// </summary>
        public int MinRegNumber { get { return (StartAddress); } }

        public int MaxRegNumber { get { return (StartAddress + Quantity); } }

        /// <summary>
        /// Null when no data is attached or the data has no user values, so every caller checks for
        /// null before use.
        /// </summary>
        public ConfigMbRegValueSet UserValues { get => regData?.UserValues;}

        #endregion // Properties

        #region Control raiser and member functions

        /// <summary>
        /// Designer path: the log name is set before InitializeComponent so that logging during
        /// set-up uses it.
        /// </summary>
        public UserControl_MbRegister() : base()
        {
            _logName = "RegViewC";
            InitializeComponent();
            _debug = true;
        }

        /// <summary>
        /// Passes the logger and name to the base class; the optional name defaults to the same log
        /// name as the parameterless constructor.
        /// </summary>
        public UserControl_MbRegister(Logger log, string name = "RegViewC") : base(log, name)
        {
            InitializeComponent();
            _debug = true;
        }

        /// <summary>
        /// While running (start is true) the address and size boxes are locked so the register
        /// block cannot be reshaped; stopping unlocks them. This matches
        /// RegisterSizeConfigEnabled(!start).
        /// </summary>
        public void StartStopEnable(bool start)
        {
            if (start)
            {
                toolStripTextBox_AddressStart.Enabled = false;
                toolStripTextBox_Size.Enabled = false;
            }
            else
            {
                toolStripTextBox_AddressStart.Enabled = true;
                toolStripTextBox_Size.Enabled = true;
            }
        }

        public void RegisterSizeConfigEnabled(bool enable)
        {
            toolStripTextBox_AddressStart.Enabled = enable;
            toolStripTextBox_Size.Enabled = enable;
        }

        /// <summary>
        /// Only the four action buttons are affected; the address and size boxes and the format
        /// combo box stay visible.
        /// </summary>
        public void RegisterControlElementsVisible(bool visible)
        {
            toolStripSplitButton_Reset.Visible = visible;
            toolStripButton_AddUserValue.Visible = visible;
            toolStripButton_UserValue.Visible = visible;
            toolStripButton_Sim.Visible = visible;
        }

        /// <summary>
        /// Connect RegisterDB to DataGridView for display
        /// If no data -> remove!
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SetRegisterData(ModbusRegisterDB reg_data)
        {
            LogTrace($"SetRegisterData({reg_data})");
            
            // regData must be assigned first because CreateGridView reads values and UserValues
            // through it.
            regData = reg_data;

            // The private setters update only the fields and the text boxes. The grid is rebuilt
            // once by CreateGridView after all three are set, so it never draws with a mix of old
            // and new values. The method always returns true.
            setRegisterStartNumber(regData.RegStartNumber);
            setRegisterQuantity(regData.Length);
            setRegisterType(reg_data.RegisterType);

            CreateGridView();

            return true;
        }

        /// <summary>
        /// Clear RegisterDB to DataGridView
        /// </summary>
        /// <param name="data"></param>
        public bool RemoveRegisterData(int quantity = 0, int start_nb = 0)
        {
            // Detaches the data but keeps a grid of the given size, so with a quantity above zero
            // every cell shows the placeholder text.
            LogTrace($"RemoveRegisterData({regData})");

            regData = null;

            setRegisterStartNumber(start_nb);
            setRegisterQuantity(quantity);
            CreateGridView();

            return true;
        }

        public void RebuildMbRegisterView(LannevexModbusFrame frame)
        {
            // FnCode is set first so that the read-only flag, the register type and the default
            // display format are current before the buttons are enabled and the grid is built.
            FnCode = frame.FnCode;
            regReadOnlyViewEnable();
            // There are three cases. If the frame has register data, it is shown. Otherwise, if a
            // command config exists, its quantity and address give an empty grid (quantity 8 and
            // address 200 give eight placeholder cells starting at 200). Otherwise the quantity is
            // 0 and the grid is cleared.
            if (frame.GetRegisterData().Length > 0)
            {
                SetRegisterData(frame.GetRegisterData());
            }
            else if (frame.CmdConfig != null)
            {
                RemoveRegisterData(frame.CmdConfig.Quantity, frame.CmdConfig.RegisterAddress);
            }
            else
            {
                RemoveRegisterData();
            }
        }

        public void StartStopRunSimButton(bool start)
        {
            // Changes only the checked state, icon and text; no event is raised. The checked state
            // decides whether the next click sends START or STOP.
            if(start)
            {
                LogDebug("Starting Simulation ...");

                toolStripButton_Sim.Checked = true;
                toolStripButton_Sim.Image = Properties.Resources.clock_stop;
                toolStripButton_Sim.Text = "Sim [...]";
            }
            else
            {
                LogDebug("Stopping Simulation ...");

                toolStripButton_Sim.Checked = false;
                toolStripButton_Sim.Image = Properties.Resources.clock_play;
                toolStripButton_Sim.Text = "Sim";
            }
        }

        /// <summary>
        /// Update Data Value from RegisterDB to DataGridView
        /// </summary>
        public void RefreshRegisterView()
        {
            // Refreshes every index from 0 up to Quantity.
            RefreshRegisterView(0, Quantity);
        }

        #endregion // Control raiser and member functions

        #region Member Functions

        protected bool InitializeMbRegisterView()
        {
            LogTrace($"Initialize Register View for {RegisterType}");

            // The flag is cleared around the rebuild and set again afterwards.
            _initialized = false;
            
            CreateGridView();
            
            _initialized = true;
            
            return true;
        }
       
        /// <summary>
        /// Checks if reg_nr is within range of register_start_number and register_end_number
        /// </summary>
        /// <param name="reg_nr"></param>
        /// <returns></returns>
        protected bool IsRegisterNumberInRange(int reg_nr)
        {
            // Both bounds are inclusive.
            if (reg_nr < MinRegNumber || reg_nr > MaxRegNumber) { return false; }
            return true;
        }

        /// <summary>
        /// Calculates the lis index from the register number
        /// </summary>
        /// <param name="reg_nr"></param>
        /// <returns></returns>
        protected int RegisterNumberToIndex(int reg_nr)
        {
            // For example, start 100 and register 103 give index 3. Register numbers below the
            // start give a negative index.
            return reg_nr - StartAddress;
        }

        protected bool RegisterNumberExists(int reg_nr)
        {
            // With no data every register counts as missing, so callers fall back to placeholders
            // or skip.
            if (regData == null) return false;
            return regData.RegisterNumberExists(reg_nr);
        }

        protected bool RegisterIndexExists(int reg_ix)
        {
            if (regData == null) return false;
            return regData.RegisterIndexExists(reg_ix);
        }

        protected ushort GetRegisterByIndex(int reg_ix)
        {
            // Throws ArgumentException when no data is attached. Byte registers are read as bytes
            // and widened, so they always return a value from 0 to 255.
            if (regData == null) { throw new ArgumentException("Register Data not set!"); }

            if (regData.IsByteRegType) { return regData.GetRegValueByte(regData.RegisterIndexToNumber(reg_ix)); }
            else { return regData.GetRegValueUInt16(regData.RegisterIndexToNumber(reg_ix)); }
        }

        /// <summary>
        /// Write the value of register reg_ix converted to dispaly format
        /// to the datagrid_view
        /// </summary>
        /// <param name="reg_ix"></param>
        /// <param name="reg_value"></param>
        protected ushort SetRegisterByIndex(int reg_ix, ushort reg_value)
        {
            if (regData == null) { throw new ArgumentException("Register Data not set!"); }

            // regData converts the grid index to the register number, and that number is what is
            // stored and reported.
            int reg_nr = regData.RegisterIndexToNumber(reg_ix);

            // For byte registers the value is cut to its low 8 bits before it is stored, and the
            // event below reports that stored value.
            if (regData.IsByteRegType) { reg_value = (byte)reg_value; regData.SetRegValue(reg_nr, (byte)reg_value); }
            else { regData.SetRegValue(reg_nr, reg_value); }

            // The event carries the register number, not the grid index, with a size of 1.
            triggerRegisterValueChangeEvent( reg_nr, reg_value);

            // Returns the stored value. For example, 0x1234 written to a byte register stores and
            // returns 0x34.
            return reg_value;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="startReg">0 -> DataViewSize-1</param>
        /// <param name="endReg">1 -> max registers</param>
        protected void RefreshRegisterView(int startReg, int endReg)
        {
            // The placeholder width follows the current display format, see EmptyDataString.
            UpdateRegisterGridViewValue(dataGridView, startReg, endReg, EmptyDataString(empty_data_char));
        }   

        /// <summary>
        /// sets the register start number and modifies the dataGridView Start number
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        protected void SetRegisterStartAddress(int address, bool rebuild = true)
        {
            // Range checks are removed as register with only reception have special ranges

            if (!rebuild && register_start_address == address)
            {
                LogTrace($"New {RegisterType} Register Start address same as old, skipping!");
                return;
            }
            // The same-value skip above applies only when rebuild is false. With rebuild true the
            // address is always stored and the grid is rebuilt, so the column names follow the new
            // start.
            register_start_address = address;
            toolStripTextBox_AddressStart.Text = register_start_address.ToString();

            if (rebuild) { CreateGridView(); }
        }

        /// <summary>
        /// sets the register quantity and ouput on TextBox
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        protected void SetRegisterQuantity(int quantity, bool rebuild = true)
        {
            // Range checks are removed as register with only reception have special ranges

            if (!rebuild && register_quantity == quantity)
            {
                LogTrace($"New {RegisterType} Register Quantity same as old, skipping!");
                return;
            }
            // The size Leave handler calls this with rebuild false, so only the field and the text
            // box change and ResizeRegisterData decides whether the grid is rebuilt.
            register_quantity = quantity;
            toolStripTextBox_Size.Text = register_quantity.ToString();
            if (rebuild) { CreateGridView(); }
        }

        /// <summary>
        /// Checks register quantity and recreates table only if changed from Textbox!
        /// Suppose to be used by Textbox input
        /// </summary>
        protected void ResizeRegisterData(int newSize)
        {
            // A resize needs attached data; without it only a warning is logged.
            if(regData == null)
            {
                LogWarning("Register Data not set! Skipping resize event!");
                return;
            }
            
            // The grid is rebuilt and the config event raised only when regData accepts the new
            // size; the config RegSize is kept in step with it.
            if(regData.ResizeRegister(newSize))
            {
                regData.Config.RegSize = newSize;
                CreateGridView();
                triggerRegisterConfigChangeEvent();
            }
        }

        /// <summary>
        /// Fills the ToolStripComboBox items
        /// containing sensible values for viewing
        /// </summary>
        protected void createDisplayFormatComboBox()
        {
            // The combo box is cleared and refilled in the fixed order BOOL, HEX, INT, UINT, then
            // the current displayFormat is selected. setRegisterType repeats this on each type
            // change.
            toolStripComboBox_DataFormat.Items.Clear();

            toolStripComboBox_DataFormat.Items.Add(new ComboBoxItem(ModbusRegisterDisplayFormat.BOOL.ToString(), ModbusRegisterDisplayFormat.BOOL));
            toolStripComboBox_DataFormat.Items.Add(new ComboBoxItem(ModbusRegisterDisplayFormat.HEX.ToString(), ModbusRegisterDisplayFormat.HEX));
            toolStripComboBox_DataFormat.Items.Add(new ComboBoxItem(ModbusRegisterDisplayFormat.INT.ToString(), ModbusRegisterDisplayFormat.INT));
            toolStripComboBox_DataFormat.Items.Add(new ComboBoxItem(ModbusRegisterDisplayFormat.UINT.ToString(), ModbusRegisterDisplayFormat.UINT));

            selectDisplayFormatComboBox();
        }

        protected void selectDisplayFormatComboBox()
        {
            foreach(ComboBoxItem cbi in toolStripComboBox_DataFormat.Items)
            {
                if (cbi == null) continue;
                if (cbi.Value == null) continue;

                // SelectedItem is assigned only when it differs, so re-selecting does not fire
                // SelectedIndexChanged again. If no item matches, the selection is left unchanged.
                if ((ModbusRegisterDisplayFormat)cbi.Value == displayFormat && toolStripComboBox_DataFormat.SelectedItem != cbi)
                {
                    toolStripComboBox_DataFormat.SelectedItem = cbi;
                }
            }
        }

        protected void CreateToolTipInfo()
        {
            // The tooltips name the current register type, so they are rebuilt whenever the type
            // is set.
            toolStripTextBox_AddressStart.ToolTipText = $"Start Number for {RegisterType} Register";
            toolStripTextBox_Size.ToolTipText = $"Quantity of {RegisterType} Registers";
            toolStripComboBox_DataFormat.ToolTipText = $"Display Format for {RegisterType} Register content";
        }

        /// <summary>
        /// Creates the DataGridView based on the RegisterType
        /// </summary>
        protected void CreateGridView()
        {
            LogTrace($"CreateGridView(): with {register_quantity} {RegisterType} Register!");
            // A cell still in edit mode is ended before its columns are cleared.
            dataGridView.EndEdit();

            // Determine column_count from set register_quantity
            int column_count = (gridview_column_count > register_quantity) ? register_quantity : gridview_column_count;

            // Single selection keeps CurrentCell unambiguous for the increment and user-value
            // handlers.
            dataGridView.MultiSelect = false;
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // A quantity of zero or less removes all columns and rows and skips value filling and
            // user-value colouring.
            if (register_quantity <= 0)
            {
                LogDebug($"Register Quantity set to {register_quantity}! Clear current view!");
                dataGridView.Columns.Clear();
                dataGridView.Rows.Clear();
                return;
            }

            // The column count is the smaller of gridview_column_count and the quantity: a
            // quantity of 4 gives 4 columns, and 25 gives 10 columns and 3 rows.
            createGridViewColumn( dataGridView, column_count);
            createGridViewRow( dataGridView, register_quantity);
            RefreshRegisterView();
            // User-value colours are applied after the values so that they overlay the default
            // cell style set while the columns were built.
            if (UserValues != null)
            {
                UpdateRegisterUserValueGridViewStyle(dataGridView, UserValues);
            }
        }

        protected void createGridViewColumn(DataGridView gridView, int column_count)
        {
            // Columns are rebuilt from scratch, so earlier per-column settings do not carry over.
            gridView.Columns.Clear();
            gridView.ColumnCount = column_count;

            // Set row Header cell style:
            gridView.ColumnHeadersDefaultCellStyle.BackColor = Color.AliceBlue;
            gridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            gridView.DefaultCellStyle.BackColor = Color.AliceBlue;
            gridView.DefaultCellStyle.ForeColor = Color.Black;
            gridView.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            for (int cix = 0; cix < gridView.ColumnCount; cix++)
            {
                // With the Fill mode set in CreateGridView the columns share the width, but none
                // becomes narrower than 60.
                gridView.Columns[cix].MinimumWidth = 60;
                // Each column is named after the register number of its first-row cell: start 100
                // gives names 100 to 109.
                gridView.Columns[cix].Name = (register_start_address + cix).ToString();
                gridView.Columns[cix].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        protected void createGridViewRow(DataGridView gridView, int maxReg)
        {
            gridView.Rows.Clear();

            if(gridView.ColumnCount <= 0)
            {
                LogInfo($"Register Quantity set to {gridView.ColumnCount}! Stopping creating register rows!");
                return;
            }

            // The row count is the quantity divided by the column count, rounded up: 25 registers
            // in 10 columns give 2 rows with a remainder of 5, so 3 rows.
            int rowSize = maxReg / gridView.ColumnCount;
            int missingRegCount = maxReg % gridView.ColumnCount;

            if (missingRegCount > 0) { rowSize++; }
            gridView.RowCount = rowSize;

            // deactivate Cells which are not mapped to registers
            if (missingRegCount > 0)
            {
                // Only the last row can be partial. With a remainder of 5, its cells in columns 5
                // to 9 map to no register and are painted ControlDark.
                int rix = rowSize - 1;
                for (int cix = 0; cix < gridView.ColumnCount; cix++)
                {
                    // Not part of grid -> deactivate
                    if (RegisterReadOnly == true)
                    {
                        gridView.Rows[rix].Cells[cix].Style.BackColor = Color.Cyan;
                        gridView.Rows[rix].Cells[cix].ReadOnly = true;
                    }

                    if (cix >= missingRegCount && gridView.Rows[rix].Cells.Count > cix)
                    {
                        gridView.Rows[rix].Cells[cix].ReadOnly = true;
                        gridView.Rows[rix].Cells[cix].Style.BackColor = SystemColors.ControlDark;
                    }
                }
            }

            // Row headers and the per-cell read-only flag are set after the rows exist.
            createRowRecordNo( gridView);
        }

        protected void createRowRecordNo(DataGridView gridView)
        {
            for (int row = 0; row < gridView.Rows.Count; row++)
            {
                // The header shows the grid index of the row's first cell (0, 10, 20 with ten
                // columns), not its register number.
                gridView.Rows[row].HeaderCell.Value = (row * gridView.ColumnCount).ToString();

                // All cells writable?
                for (int col = 0; col < gridView.ColumnCount; col++)
                {
                    // Every cell gets the register-wide read-only flag.
                    gridView.Rows[row].Cells[col].ReadOnly = RegisterReadOnly;
                }
            }
        }

        /// <summary>
        /// Walks the cells row by row, one index per cell, and stops at maxReg. At the first index
        /// missing from regData, that cell and every later cell get the placeholder. For example,
        /// quantity 12 with only 10 stored registers shows the placeholder in cells 10 and 11.
        /// </summary>
        protected void UpdateRegisterGridViewValue(DataGridView gridView, int startReg, int maxReg, string def_value)
        {
            int rowCount = gridView.RowCount;
            int colCount = gridView.ColumnCount;
            int reg_ix = startReg;
            bool defaultValue = false;

            for (int rix = 0; rix < rowCount; rix++)
            {
                for (int cix = 0; cix < colCount; cix++)
                {
                    if (reg_ix >= maxReg) { break; }

                    // ignore of value is marked as default anyway
                    if (!defaultValue)
                    {
                        if ( RegisterIndexExists(reg_ix))
                        {
                            UpdateRegisterGridViewValue(gridView, reg_ix, rix, cix);
                        }
                        else
                        {
                            defaultValue = true;
                        }
                    }
                    //do not make this else realted to defaultValue change or brake up above!
                    if(defaultValue)
                    {
                        gridView.Rows[rix].Cells[cix].Value = def_value;
                    }

                    reg_ix++;
                }
            }
        }

        /// <summary>
        /// Updates the viewport of RegisterView DataGridView on row x column with regiter value to display_format
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <param name="display_format"></param>
        protected void UpdateRegisterGridViewValue(DataGridView gridView, int reg_ix, int row, int col)
        {
            // The stored value is formatted with the current displayFormat, see
            // dataDisplayFormatString.
            gridView.Rows[row].Cells[col].Value = dataDisplayFormatString(GetRegisterByIndex(reg_ix), displayFormat);
        }

        protected void UpdateRegisterUserValueGridViewStyle(DataGridView gridView, ConfigMbRegValueSet userValues)
        {
            // Every entry in the set is painted; none is reset.
            foreach (var keyValuePair in userValues.ValueList)
            {
                UpdateRegisterUserValueGridViewStyle(gridView, keyValuePair.Value, false);
            }
        }

        protected void UpdateRegisterUserValueGridViewStyle(DataGridView gridView, ConfigMbRegValue userValue, bool resetToDefault)
        {
            // A user value whose start register is not in this data is not painted at all.
            if (!RegisterNumberExists(userValue.StartAddress))
            {
                LogDebug($"Register Number {userValue.StartAddress} does not exist in this View");
                return;
            }

            // One colour covers every register the value spans.
            Color color = userValue.GetColor();

            // User Values are always mapped to meaningfull HRs, never IRs, always UInt16.
            for (int i = 0; i < userValue.RegisterCount; i++)
            {
                // The start address of a user value is absolute, so it is turned into a grid index
                // before the row and column are worked out. Registers of a multi-register value
                // that lie past the end of this view have no cell and are skipped.
                int reg_ix = RegisterNumberToIndex(userValue.StartAddress + i);
                if (reg_ix >= register_quantity) { break; }
                // For example, index 13 in a ten-column grid gives row 1, column 3.
                int row = CalcGridViewRowByRegNb(gridView, reg_ix);
                int column = CalcGridViewColumnByRegNb(gridView, reg_ix);

                // The edit/delete context menu is attached only to user-value cells, so it opens
                // only there.
                gridView.Rows[row].Cells[column].ContextMenuStrip = contextMenuStrip_GridViewCell;

                if (resetToDefault)
                {
                    // On delete the cell goes back to the grid's default style and its tooltip is
                    // cleared.
                    gridView.Rows[row].Cells[column].Style = gridView.DefaultCellStyle;
                    gridView.Rows[row].Cells[column].ToolTipText = string.Empty;
                }
                else
                {
                    gridView.Rows[row].Cells[column].Style = new DataGridViewCellStyle()
                    {
                        ForeColor = Color.Black,
                        BackColor = color
                    };
                }
            }
        }

        /// <summary>
        /// Tooltips are built each time the mouse enters a cell. Header cells, which have negative
        /// indexes, are ignored.
        /// </summary>
        private void CellTooTipTextFormatting(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dView = (DataGridView)sender;

            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            // The cell position is turned into an absolute register number before the user-value
            // lookup.
            int reg_nb = CalcRegNbByRowColumn(dView, e.ColumnIndex, e.RowIndex);
            if (regData == null ) return;
            if (!RegisterNumberExists(reg_nb)) return;

            ConfigMbRegValue cfg_reg;

            DataGridViewCell cell = dView.Rows[e.RowIndex].Cells[e.ColumnIndex];

            if (UserValues != null)
            {
                // The lookup is by register number. The tooltip text comes from ToInfoStr, with
                // "n/a" when the value's start register is missing, "N/A" when the unit-type range
                // check fails, and otherwise the value read for that unit type.
                cfg_reg = UserValues.SearchValue((ushort)reg_nb);
                if (cfg_reg != null)
                {
                    if (!regData.RegisterNumberExists(cfg_reg.StartAddress))
                    {
                        cell.ToolTipText = cfg_reg.ToInfoStr("n/a");
                    }
                    else if (!regData.IsRegisterNumberInRange(cfg_reg.StartAddress, cfg_reg.UnitType))
                    {
                        cell.ToolTipText = cfg_reg.ToInfoStr("N/A");
                    }
                    else
                    {
                        object value =  regData.GetRegValue(cfg_reg.StartAddress, cfg_reg.UnitType);
                        cell.ToolTipText = cfg_reg.ToInfoStr(value);
                    }
                }
            }
        }

        #endregion //Member Functions

        #region GridView functions

        /// <summary>
        /// Each placeholder has the width of the longest text in that format: 65535 has five
        /// characters, FFFF four, -32768 six and Off three.
        /// </summary>
        private string EmptyDataString(char c)
        {
            switch (displayFormat)
            {
                case ModbusRegisterDisplayFormat.UINT:
                    return (new string(c, 5));

                case ModbusRegisterDisplayFormat.HEX:
                    return (new string(c, 4));

                case ModbusRegisterDisplayFormat.INT:
                    return (new string(c, 6));

                case ModbusRegisterDisplayFormat.BOOL:
                    return (new string(c, 3));

                default:
                    return (new string(c, 1));
            }
        }

        /// <summary>
        /// HEX uses two digits for BYTEARRAY registers and four otherwise. INT reads the same bits
        /// as signed, so 0xFFFF shows as -1. BOOL shows any nonzero value as On.
        /// </summary>
        private string dataDisplayFormatString(ushort value, ModbusRegisterDisplayFormat format)
        {
            switch (format)
            {
                case ModbusRegisterDisplayFormat.UINT:
                    return value.ToString();

                case ModbusRegisterDisplayFormat.HEX:
                    if (RegisterType == ModbusRegisterType.BYTEARRAY) { return value.ToString("X2"); }
                    else { return value.ToString("X4"); }

                case ModbusRegisterDisplayFormat.INT:
                    return ((short)value).ToString();

                case ModbusRegisterDisplayFormat.BOOL:
                    if (value == 0) { return "Off"; }
                    else { return "On"; }

                default:
                    return (value.ToString());
            }
        }

        private int CalcGridViewRowByRegNb(DataGridView dView, int reg_ix)
        {
            // Row is index divided by column count; the column is the remainder. Both need a grid
            // with at least one column.
            return (reg_ix) / dView.ColumnCount;
        }

        private int CalcGridViewColumnByRegNb(DataGridView dView, int reg_ix)
        {
            return (reg_ix) % dView.ColumnCount;
        }

        /// <summary>
        /// The register number is column + row × columns + start: row 2, column 3 with ten columns
        /// and start 100 gives 123.
        /// </summary>
        private int CalcRegNbByRowColumn(DataGridView dView, int column, int row)
        {
            return CalcRegIxByRowColumn( dView, column, row) + StartAddress;
        }

        private int CalcRegIxByRowColumn(DataGridView dView, int column, int row)
        {
            return column + (row * dView.ColumnCount);
        }

        /// <summary>
        /// Get register number of current selected cell
        /// </summary>
        /// <param name="dView"></param>
        /// <returns></returns>
        private int GetCurrentCellRegNumber(DataGridView dView)
        {
            int reg_nb = -1;
            if (dataGridView.CurrentCell != null)
            {
                reg_nb = CalcRegNbByRowColumn(dataGridView, dataGridView.CurrentCell.ColumnIndex, dataGridView.CurrentCell.RowIndex);
                if (!RegisterNumberExists( reg_nb))
                    return -1;
                return reg_nb;
            }
            return reg_nb;
        }
        #endregion // GridView functions

        #region GUI functions

        /// <summary>
        /// Sets the Register View GUI Elements into correct state for ReadOnly Environment
        /// such as 
        /// Input Registers
        /// Discret Input Registers
        /// </summary>
        private void regReadOnlyViewEnable()
        {
            // Changes only the enabled state of the four action buttons. Their visibility is set
            // by RegisterControlElementsVisible.
            if (RegisterReadOnly == true)
            {
                toolStripSplitButton_Reset.Enabled = false;
                toolStripButton_Sim.Enabled = false;
                toolStripButton_UserValue.Enabled = false;
                toolStripButton_AddUserValue.Enabled = false;
            }
            else
            {
                toolStripSplitButton_Reset.Enabled = true;
                toolStripButton_Sim.Enabled = true;
                toolStripButton_UserValue.Enabled = true;
                toolStripButton_AddUserValue.Enabled = true;
            }
        }

        private void setRegisterStartNumber(int reg_nb)
        {
            // Unlike SetRegisterStartAddress, this sets the field and the text box only, with no
            // rebuild and no event.
            register_start_address = reg_nb;
            toolStripTextBox_AddressStart.Text = register_start_address.ToString();
        }

        private void setRegisterQuantity(int quantity)
        {
            // Sets the field and the text box only; the grid is not rebuilt here.
            register_quantity = (quantity);
            toolStripTextBox_Size.Text = register_quantity.ToString();
        }

        private bool setRegisterType(ModbusRegisterType type)
        {
            // The type is stored before the tooltips and the combo box are rebuilt, because both
            // read RegisterType.
            register_type = type;
            CreateToolTipInfo();
            // The byte length is looked up again for the new type.
            register_byte_length = DalvaRia.GetRegisterByteLength(register_type);
            createDisplayFormatComboBox();
            toolStrip_Main.Text = register_type.ToString();

            // tag will be checked in Modify() for control
            dataGridView.Tag = register_type;
            // Always returns true.
            return true;
        }

        private bool setFnCode(ModbusFunctionCode fn)
        {
            // if differenz -> create first the initial default Display Format based on new FnCode
            if (fn != fn_code)
            {
                // The default format is applied only when the function code changes, so re-setting
                // the same code keeps the user's chosen format. Because fn_code starts as
                // FN_READ_HOLDING_REGISTER, setting that code first leaves the initial HEX format
                // unchanged.
                setDefaultDisplayFormatByFnCode(fn);
            }

            fn_code = fn;
            // The read-only flag and the register type both come from DalvaRia for the new
            // function code; setRegisterType then refreshes the toolbar.
            register_read_only = DalvaRia.GetRegisterReadOnlyByFnCode(fn_code);
            return setRegisterType(DalvaRia.GetRegisterTypeByFnCode(fn_code));
        }

        private void setDefaultDisplayFormatByFnCode(ModbusFunctionCode fn_code)
        {
            // FC01 - FC02 - FC05 - FC15 = BOOL
            if ( fn_code == ModbusFunctionCode.FN_READ_COILS ||
                 fn_code == ModbusFunctionCode.FN_READ_DISCRETE_INPUTS ||
                 fn_code == ModbusFunctionCode.FN_WRITE_SINGLE_COIL ||
                 fn_code == ModbusFunctionCode.FN_WRITE_MULTI_COILS)
            {
                // The four coil and discrete function codes default to On/Off display; every other
                // code defaults to HEX.
                displayFormat = ModbusRegisterDisplayFormat.BOOL;
            }
            else
            {
                displayFormat = ModbusRegisterDisplayFormat.HEX;
            }

            // If the combo box has not been filled yet, no item is selected and the format applies
            // once createDisplayFormatComboBox runs.
            selectDisplayFormatComboBox();
        }

        #endregion // GUI functions

        #region EventRaiser

        protected void triggerRegisterValueChangeEvent(int reg_nb, object value)
        {
            // The event is raised only when data is attached; otherwise an error is logged.
            // resetButton_Click passes -1 and a null value after resetting the whole block.
            if (regData != null)
            {
                ModbusRegValueChangeEventArgs arg = new ModbusRegValueChangeEventArgs(RegisterType, regData);
                arg.RegisterStart = reg_nb;
                arg.RegisterSize = 1;
                arg.RegisterValue = value;

                OnRegisterValueChangeCallback?.Invoke(this, arg);
            }
            else
            {
                LogError("Triggered Register Change event without Register content!", "triggerRegisterValueChangeEvent");
            }
        }

        protected void triggerRegisterConfigChangeEvent()
        {
            // The arguments carry the current start, quantity and UserValues, which may be null.
            ModbusRegConfigChangeEventArgs arg = new ModbusRegConfigChangeEventArgs(RegisterType, register_start_address, register_quantity);
            arg.UserValues = UserValues;
            OnRegisterConfigChangeCallback?.Invoke(this, arg);
        }
        #endregion // EventRaiser

        #region Utilities for input handling
        
        private bool TextBox_InputValidation(ushort value, ToolStripTextBox sender)
        {
            //check if max field length is exceeded
            sender.Text = TextBox_NumberValidation(sender.Text, 0, UInt16.MaxValue, 0).ToString();

            if (UInt16.TryParse(sender.Text, out value))
            {
                // limit = 65535
                if (value > UInt16.MaxValue)
                    return (false);

                // limit = 1
                if (value <= 0)
                    return (false);

                return true;
            }

            return (false);
        }

        /// <summary>
        /// Stay in range of Text of TextBox, deal with empty string as missing input -> use Default value
        /// </summary>
        /// <param name="text_value"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        private long TextBox_NumberValidation(string text_value, int min, int max, int default_value)
        {
            // Parseable text is clamped to [min, max] and anything unparseable, including empty
            // text, gives default_value. For example, "-5" with min 0 gives 0.
            long value = 0;

            if (Int64.TryParse(text_value, out value) == true)
            {
                if (value > max) { value = max; }
                else if (value < min) { value = (min); }
            }
            else
            {
                value = default_value;
            }

            LogDebug($"TextBox_NumberValidation; {text_value} -> {value}");
            return value;
        }

        private ushort TextBox_GetValue_UInt16(string number, int default_value)
        {
            // The clamp to 0..65535 keeps the cast to ushort lossless.
            return ((ushort)TextBox_NumberValidation(number, 0, UInt16.MaxValue, default_value));
        }

        private ushort dataGridView_GetCellValueUInt16(DataGridView dView, ModbusRegisterDisplayFormat dFormat, int eRowIndex, int eColumnIndex)
        {
            ushort return_value;
            // A cell with a null value is parsed as "0", while an empty string returns 0 at once
            // with an error.
            string value = "0";

            if (eRowIndex < 0 || eColumnIndex < 0)
            {
                LogError($"DataGridView Index out of range!");
                return (0);
            }

            if (dView.Rows[eRowIndex].Cells[eColumnIndex].Value != null)
            {
                value = dView.Rows[eRowIndex].Cells[eColumnIndex].Value.ToString();

                if (String.IsNullOrEmpty(value))
                {
                    LogError("DataGridView Cell Value empty!");
                    return (0);
                }
            }

            // User can provide wrong value
            switch (dFormat)
            {
                case ModbusRegisterDisplayFormat.HEX:
                    // HEX text is parsed without a 0x prefix, so "ff" gives 0x00FF. Text that
                    // fails, such as "0x10" or "10000", shows a message and gives 0xFFFF.
                    if (ushort.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out return_value) == false)
                    {
                        System.Windows.Forms.MessageBox.Show("HEX Value [" + value + "] out of range");
                        return_value = 0xFFFF;
                    }
                    break;
                case ModbusRegisterDisplayFormat.INT:
                    short temp = 0;
                    // INT accepts -32768..32767 and stores the same bits, so "-1" becomes 0xFFFF.
                    // A failed parse shows a message and gives 0x7FFF.
                    if (short.TryParse(value, out temp) == false)
                    {
                        System.Windows.Forms.MessageBox.Show("INT Value [" + value + "] out of range");
                        temp = short.MaxValue;
                    }
                    return_value = (ushort)temp;
                    break;
                case ModbusRegisterDisplayFormat.BOOL:
                    // BOOL accepts only the exact spellings 0/Off/OFF and 1/On/ON. Anything else
                    // shows a message and gives 0.
                    if (value == "0" || value=="Off" || value=="OFF")
                    {
                        return_value = 0;
                    }
                    else if (value == "1" || value == "On" || value == "ON")
                    {
                        return_value = 1;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("BOOL Value [" + value + "] out of range");
                        return_value = 0;
                    }
                    break;
                default: //UINT
                    // UINT and any other format accept 0..65535. A failed parse shows a message
                    // and gives 0xFFFF.
                    if (ushort.TryParse(value, out return_value) == false)
                    {
                        System.Windows.Forms.MessageBox.Show("UINT Value [" + value + "] out of range");
                        return_value = 0xFFFF;
                    }
                    break;
            }

            return return_value;
        }
        #endregion // Utilities

        #region Event Handling GridView
        private void dataGridView_CellValueIncrement(object sender, DataGridViewCellEventArgs e)
        {
            LogEvent("CellValueIncrement", sender, e);

            DataGridView dView = (DataGridView)sender;
            int reg_ix = CalcRegIxByRowColumn( dView, e.ColumnIndex, e.RowIndex);

            // Cells past the stored registers, such as the dark tail of a partial last row, are
            // ignored with a warning.
            if (!RegisterIndexExists( reg_ix))
            {
                LogWarning($"Register index [{reg_ix}] out of rannge! max {register_quantity - 1}");
                return;
            }

            // A cell edit still open would write its old text back over the new value
            dView.EndEdit();

            LogDebug($"Trying to increment Value on Register Index {reg_ix}!");

            // The current value is read back from the cell text in the display format, not from
            // regData.
            ushort value = dataGridView_GetCellValueUInt16(dView, displayFormat, e.RowIndex, e.ColumnIndex);

            // Coils and discrete inputs toggle between 0 and 1. Other types add 1 and wrap from
            // 0xFFFF to 0. On a byte register 0xFF becomes 0x100, which SetRegisterByIndex stores
            // as 0x00.
            if (register_type == ModbusRegisterType.DISCRETE || register_type == ModbusRegisterType.COIL)
            {
                if (value != 0)
                    value = 0;
                else
                    value = 1;
            }
            else
            {
                value++;
            }

            // The value is stored and the change event raised, then the cell is redrawn from
            // regData in the current format.
            SetRegisterByIndex(reg_ix, value);
            UpdateRegisterGridViewValue(dView, reg_ix, e.RowIndex, e.ColumnIndex);

            //GUI cleanup
            dView.CurrentCell.Selected = false;
            // Clearing the current cell drops the highlight after the increment.
            dView.CurrentCell = null;
        }

        private void dataGridView_ManageUserValue(object sender, EventArgs e)
        {
            LogEvent("ManageUserValue", sender, e);
            try
            {
                // A selected cell mapped to a stored register is required, otherwise only an info
                // message is logged.
                int reg_nb = GetCurrentCellRegNumber(dataGridView);
                if(reg_nb < 0)
                {
                    LogInfo($"Select a register first. Selected Register {reg_nb}!");
                    return;
                }

                if (regData == null)
                {
                    LogError($"Register {reg_nb}; DataDB not set! {regData}");
                    return;
                }

                // A cell edit still open would write its old text back over the user value
                dataGridView.EndEdit();

                ConfigMbRegValue cfg_reg = null;
                if (UserValues != null)
                {
                    // An existing user value is found by register number; if there is none, a new
                    // INT16 value starting at this register is prepared.
                    cfg_reg = UserValues.SearchValue((ushort)reg_nb);
                }
                if (cfg_reg == null)
                {
                    cfg_reg = new ConfigMbRegValue(regData.RegisterType, RegisterUnitType.INT16, (ushort)reg_nb, 0);
                }

                // The dialog is seeded with the value currently held in regData for the value's
                // unit type.
                cfg_reg.CurrentValue = regData.GetRegValue(cfg_reg.StartAddress, cfg_reg.UnitType);

                using FormMbUserValueConfig NewCfg = new FormMbUserValueConfig(cfg_reg, regData.Config, GetLogger());
                NewCfg.UserValueList = UserValues;
                NewCfg.StartPosition = FormStartPosition.CenterParent;
                if (NewCfg.ShowDialog() == DialogResult.OK)
                {
                    // Nothing happens when the dialog is cancelled or the config is unchanged.
                    // With an existing set, the value is added or replaced and the registers are
                    // reset from the set. Without a set, a new set holding only this value is
                    // given to regData with a data reset. Both paths refresh, colour the cells and
                    // raise the config event.
                    if (UserValues != null && NewCfg.NewConfig.IsModified)
                    {
                        UserValues.SetValue(NewCfg.NewConfig);
                        UserValues.IsModified = true;
                        regData.ResetRegisterValues(UserValues);

                        RefreshRegisterView();
                        UpdateRegisterUserValueGridViewStyle(dataGridView, NewCfg.NewConfig, false);
                        triggerRegisterConfigChangeEvent();
                    }
                    else if (NewCfg.NewConfig.IsModified)
                    {
                        ConfigMbRegValueSet values = new ConfigMbRegValueSet();
                        values.SetValue(NewCfg.NewConfig);
                        values.IsModified = true;
                        regData.SetUserValues(values, resetData: true);

                        RefreshRegisterView();
                        UpdateRegisterUserValueGridViewStyle(dataGridView, NewCfg.NewConfig, false);
                        triggerRegisterConfigChangeEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the dialog or the data update is only logged, and
                // the view is left as it was.
                LogException("ManageUserValue", ex);
            }
        }

        private void dataGridView_ManageUserValueDB(object sender, EventArgs e)
        {
            LogEvent("ManageUserValueDB", sender, e);
            try
            {
                if (regData == null)
                {
                    LogError($"Register DataDB not set! {regData}");
                    return;
                }

                if (regData.UserValues == null)
                {
                    LogError("Register DataDB has no User Values");
                    return;
                }

                using FormMbManageUserValues NewCfg = new FormMbManageUserValues(regData.UserValues, GetLogger());
                NewCfg.StartPosition = FormStartPosition.CenterParent;
                if (NewCfg.ShowDialog() == DialogResult.OK)
                {
                    if (NewCfg.UserValueControl.UserValues == null)
                    {
                        LogError($"No User Values found, skipping");
                        return;
                    }

                    // A non-empty result is stored as a deep copy, and an empty result removes the
                    // set from regData by setting it to null.
                    if (NewCfg.UserValueControl.UserValues.ValueList.Count > 0)
                    {
                        LogInfo("User Values modified, reassing new config!");
                        regData.UserValues = NewCfg.UserValueControl.UserValues.DeepCopy();
                    }
                    else
                    {
                        LogInfo($"All User Values deleted!");
                        regData.UserValues = null;
                    }

                    // The grid is fully rebuilt so that colours of removed values disappear, then
                    // the owner is told.
                    regData.Config.IsModified = true;
                    CreateGridView();
                    triggerRegisterConfigChangeEvent();
                }
            }
            catch (Exception ex)
            {
                LogException("ManageUserValueDB", ex);
            }
        }

        #endregion // Event Handling GridView

        #region Event Handling GUI

        private void resetButton_Click( RegisterResetType resetType)
        {
            try
            {
                if (regData != null)
                {
                    LogInfo($"Clear Registers {register_type}! Reset Type {resetType};");

                    // A CONFIG reset with no user values does nothing, so it neither redraws nor
                    // sends an event.
                    if (resetType == RegisterResetType.CONFIG && UserValues == null)
                    {
                        LogWarning("No User Values available!");
                        return;
                    }

                    // Read-only registers keep their data, but the view is still refreshed and the
                    // event still raised.
                    if (!RegisterReadOnly)
                    {
                        // A cell edit still open would write its old text back over the reset
                        dataGridView.EndEdit();
                        regData.ResetRegisterValues(resetType, UserValues);
                    }
                    RefreshRegisterView();

                    // -1 and null stand for the whole block rather than one register.
                    triggerRegisterValueChangeEvent( -1, null);
                }
            }
            catch (Exception e)
            {
                LogException( "Reset Register: ", e);
            }
        }
        #endregion // Event Handling GUI

        #region GUI Event Handlers

        private void UserControl_MbRegister_Load(object sender, EventArgs e)
        {
            LogEvent("Load", sender);

            // Handlers stay inert until the whole set-up below has finished.
            _initialized = false;

            // Restore default on newly connected device
            ToolStripMenuItem tsi = new ToolStripMenuItem(" Zero "); tsi.Tag = RegisterResetType.ZERO;
            toolStripSplitButton_Reset.DropDownItems.Add(tsi); toolStripSplitButton_Reset.DefaultItem = tsi;
            toolStripSplitButton_Reset.Text = tsi.Text; toolStripSplitButton_Reset.ToolTipText = "Reset Register to " + tsi.Text;

            tsi = new ToolStripMenuItem(" On  "); tsi.Tag = RegisterResetType.ON;
            toolStripSplitButton_Reset.DropDownItems.Add(tsi);
            tsi = new ToolStripMenuItem(" Alt "); tsi.Tag = RegisterResetType.ALT;
            toolStripSplitButton_Reset.DropDownItems.Add(tsi);

            tsi = new ToolStripMenuItem("RegNr+"); tsi.Tag = RegisterResetType.INC;
            toolStripSplitButton_Reset.DropDownItems.Add(tsi);
            tsi = new ToolStripMenuItem("RegNr-"); tsi.Tag = RegisterResetType.DEC;
            toolStripSplitButton_Reset.DropDownItems.Add(tsi);
            tsi = new ToolStripMenuItem("Config"); tsi.Tag = RegisterResetType.CONFIG;
            toolStripSplitButton_Reset.DropDownItems.Add(tsi);

            // The text boxes are filled from the fields, which may already have been set before
            // the control was loaded.
            toolStripTextBox_AddressStart.Text = register_start_address.ToString();
            toolStripTextBox_Size.Text = register_quantity.ToString();

            // The Sim button starts in its stopped look, so the first click requests START.
            StartStopRunSimButton(false);

            createDisplayFormatComboBox();
            // Builds the grid from the current fields; InitializeMbRegisterView also sets the flag
            // again at its end.
            InitializeMbRegisterView();

            _initialized = true;
        }

        private void toolStripSplitButton_Reset_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (!_initialized) return;
            LogEvent("DropDownItemClicked", sender, e);

            ((ToolStripSplitButton)sender).DefaultItem = e.ClickedItem;
            ((ToolStripSplitButton)sender).Text = e.ClickedItem.Text;
            ((ToolStripSplitButton)sender).ToolTipText = "Reset Register to " + e.ClickedItem.Text;

            foreach (ToolStripMenuItem tsi in ((ToolStripSplitButton)sender).DropDownItems)
            {
                if (tsi.Checked)
                {
                    tsi.Checked = false;
                }
            }
            ((ToolStripMenuItem)e.ClickedItem).Checked = true;

            LogInfo($"Set Register Reset Mode to " + e.ClickedItem.Text);
            // Choosing an item also performs that reset at once.
            resetButton_Click((RegisterResetType)e.ClickedItem.Tag);
        }

        private void toolStripTextBox_Size_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!_initialized) return;
            LogEvent("KeyPress", sender, e);

            // Only digits and control keys such as Backspace reach the box; minus signs and
            // letters are dropped.
            e.Handled = !(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar));
        }

        private void toolStripTextBox_Size_KeyUp(object sender, KeyEventArgs e)
        {
            if (!_initialized) return;
            LogEvent("KeyUp", sender, e);

            // Return or Tab commits the input at once through the Leave logic, without waiting for
            // focus to move.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                toolStripTextBox_Size_Leave(sender, e);
            }
        }

        private void toolStripTextBox_Size_Leave(object sender, EventArgs e)
        {
            if (!_initialized) return;
            LogEvent("Leave", sender, e);

            ToolStripTextBox ctsb = (ToolStripTextBox)sender;

            // Both text boxes share these handlers, so the branch is chosen by control name.
            if (ctsb.Name == "toolStripTextBox_AddressStart")
            {
                try
                {
                    // Unparseable text keeps the current start, and other input is clamped to
                    // 0..65535. Only the view's start and the text change, the grid is rebuilt,
                    // and the owner is told.
                    ushort reg_nb = TextBox_GetValue_UInt16(ctsb.Text, register_start_address);
                    SetRegisterStartAddress(reg_nb);
                    triggerRegisterConfigChangeEvent();
                }
                catch (Exception)
                {
                    ctsb.Text = register_start_address.ToString();
                }
            }
            else if (ctsb.Name == "toolStripTextBox_Size")
            {
                ushort value = 0;

                // A size of 0 or a size equal to the current quantity does nothing. Otherwise the
                // field and text are set without a rebuild, and ResizeRegisterData resizes the
                // data, rebuilds and raises the config event.
                if (UInt16.TryParse(((ToolStripTextBox)sender).Text, out value))
                {
                    if (!TextBox_InputValidation(value, (ToolStripTextBox)sender) )
                    {
                        LogError($"Invalid Size input: {value}");
                        return;
                    }

                    if (value == register_quantity)
                    {
                        LogDebug($"New size {value} same like old size {register_quantity} Nothing to do!");
                        return;
                    }

                    SetRegisterQuantity(value, false);
                    ResizeRegisterData(value);

                }
                else
                {
                    LogError("Invalid number format " + ((ToolStripTextBox)sender).Text);
                }
            }
            else
            {
                LogError("Invalid Text box received " + ctsb.Name);
            }
        }

        private void toolStripComboBox_DataFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initialized) return;
            LogEvent("SelectedIndexChanged", sender, e);

            ToolStripComboBox? cb = (ToolStripComboBox)sender;
            if (cb == null) { return; }
            if (cb.SelectedItem == null) { return; }

            ComboBoxItem? cbItem = (ComboBoxItem)cb.SelectedItem;
            if (cbItem.Value == null) { return; }

            // Existing cells are redrawn in the new format, and later edits are parsed in it.
            displayFormat = (ModbusRegisterDisplayFormat)cbItem.Value;

            RefreshRegisterView();
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!_initialized) return;
            LogEvent("CellEndEdit", sender, e, $"Column {e.ColumnIndex},  Row  {e.RowIndex}");

            DataGridView dView = (DataGridView)sender;
            // The cell position gives the grid index into the stored registers.
            int reg_ix = CalcRegIxByRowColumn(dView, e.ColumnIndex, e.RowIndex);

            // An edit on a cell with no stored register is discarded and its value cleared.
            if (!RegisterIndexExists( reg_ix))
            {
                LogWarning($"Register [{reg_ix}] out of rannge! max {register_quantity - 1}");
                dView.CurrentCell.Selected = false;
                dView.CurrentCell.Value = null;
                return;
            }

            // The typed text is parsed in the current format, stored, and then redrawn in
            // canonical form: "ff" in HEX on a word register becomes "00FF".
            ushort value = dataGridView_GetCellValueUInt16(dView, displayFormat, e.RowIndex, e.ColumnIndex);

            SetRegisterByIndex(reg_ix, value);
            UpdateRegisterGridViewValue(dView, reg_ix, e.RowIndex, e.ColumnIndex);

            //GUI cleanup
            dView.CurrentCell.Selected = false;
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            LogEvent("CellDoubleClick", sender, e, $"Column {e.ColumnIndex},  Row  {e.RowIndex}");
            // Read-only registers ignore the double-click increment.
            if(RegisterReadOnly)
            {
                LogInfo($"Register in readonly mode!");
                return;
            }

            // A double-click on a writable register toggles a coil or discrete input, and adds one
            // to any other value.
            dataGridView_CellValueIncrement( sender, e);
        }

        private void dataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Tooltips are built only on mouse enter, so they always show the current stored
            // value.
            CellTooTipTextFormatting( sender, e);
        }

        private void toolStripButton_Sim_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);
            if (sender == null) { return; }

            // The unchecked state asks for START and the checked state asks for STOP.
            if(((ToolStripButton)sender).Checked == false)
            {
                OnRegisterSimButtonClick?.Invoke(this, new ModbusRegisterSimEventArgs(RegisterType, ExecState.START));
            }
            else
            {
                OnRegisterSimButtonClick?.Invoke(this, new ModbusRegisterSimEventArgs(RegisterType, ExecState.STOP));
            }
        }

        /// <summary>
        /// Handling Event from Context MenuStrip Element "Edit User Value"
        /// </summary>
        private void editUserValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);

            // Opens the same single-value dialog as the Add User Value button.
            dataGridView_ManageUserValue(sender, e);
        }

        /// <summary>
        /// Handling Event from Context MenuStrip Element "Delete User Value"
        /// </summary>
        private void deleteUserValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);

            // Nothing happens when no mapped cell is selected, no data is attached, no user-value
            // set exists, or no value matches the register.
            int reg_nb = GetCurrentCellRegNumber(dataGridView);
            if (reg_nb < 0)
            {
                return;
            }
            if (regData == null)
            {
                return;
            }

            if (UserValues != null)
            {
                ConfigMbRegValue cfg_reg = UserValues.SearchValue((ushort)reg_nb);
                if (cfg_reg != null)
                {
                    // This removes the value, clears its colour and tells the owner, as an edit does.
                    UserValues.Remove(cfg_reg);
                    // Only the configuration and the cell style change; the register values in
                    // regData are left as they are.
                    UpdateRegisterUserValueGridViewStyle(dataGridView, cfg_reg, true);
                    UserValues.IsModified = true;
                    triggerRegisterConfigChangeEvent();
                }
            }
        }

        private void toolStripButton_UserValue_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);

            // Opens the dialog for the whole user-value set.
            dataGridView_ManageUserValueDB(sender, e);
        }

        private void toolStripButton_AddUserValue_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);

            // Adds a user value for the selected cell, or edits the one already there.
            dataGridView_ManageUserValue(sender, e);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Owns the context menu created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip_Main;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_Size;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox_Size;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton_Reset;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox_DataFormat;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_DataFormat;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_AddressStart;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox_AddressStart;
        private System.Windows.Forms.ToolStripButton toolStripButton_Sim;
        private System.Windows.Forms.ToolStripButton toolStripButton_UserValue;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_GridViewCell;
        private System.Windows.Forms.ToolStripMenuItem editUserValueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteUserValueToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton_AddUserValue;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit dispose, then the base class cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both text boxes are wired to the same Leave, KeyPress and KeyUp handlers, and the grid
        /// to the double-click, end-edit and mouse-enter handlers. The default cell style set here
        /// is the one user-value cells return to on delete.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip_Main = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel_AddressStart = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox_AddressStart = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel_Size = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox_Size = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSplitButton_Reset = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripComboBox_DataFormat = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel_DataFormat = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton_AddUserValue = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_UserValue = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Sim = new System.Windows.Forms.ToolStripButton();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip_GridViewCell = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editUserValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUserValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.contextMenuStrip_GridViewCell.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip_Main
            // 
            this.toolStrip_Main.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel_AddressStart,
            this.toolStripTextBox_AddressStart,
            this.toolStripLabel_Size,
            this.toolStripTextBox_Size,
            this.toolStripSplitButton_Reset,
            this.toolStripComboBox_DataFormat,
            this.toolStripLabel_DataFormat,
            this.toolStripButton_AddUserValue,
            this.toolStripButton_UserValue,
            this.toolStripButton_Sim});
            this.toolStrip_Main.Location = new System.Drawing.Point(0, 0);
            this.toolStrip_Main.Name = "toolStrip_Main";
            this.toolStrip_Main.Size = new System.Drawing.Size(530, 28);
            this.toolStrip_Main.TabIndex = 0;
            this.toolStrip_Main.Text = "toolStrip1";
            // 
            // toolStripLabel_AddressStart
            // 
            this.toolStripLabel_AddressStart.Name = "toolStripLabel_AddressStart";
            this.toolStripLabel_AddressStart.Size = new System.Drawing.Size(40, 25);
            this.toolStripLabel_AddressStart.Text = "Start";
            // 
            // toolStripTextBox_AddressStart
            // 
            this.toolStripTextBox_AddressStart.Name = "toolStripTextBox_AddressStart";
            this.toolStripTextBox_AddressStart.Size = new System.Drawing.Size(50, 28);
            this.toolStripTextBox_AddressStart.Text = "0";
            this.toolStripTextBox_AddressStart.Leave += new System.EventHandler(this.toolStripTextBox_Size_Leave);
            this.toolStripTextBox_AddressStart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolStripTextBox_Size_KeyPress);
            this.toolStripTextBox_AddressStart.KeyUp += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBox_Size_KeyUp);
            // 
            // toolStripLabel_Size
            // 
            this.toolStripLabel_Size.ForeColor = System.Drawing.SystemColors.WindowText;
            this.toolStripLabel_Size.Name = "toolStripLabel_Size";
            this.toolStripLabel_Size.Size = new System.Drawing.Size(36, 25);
            this.toolStripLabel_Size.Text = "Size";
            // 
            // toolStripTextBox_Size
            // 
            this.toolStripTextBox_Size.Name = "toolStripTextBox_Size";
            this.toolStripTextBox_Size.Size = new System.Drawing.Size(50, 28);
            this.toolStripTextBox_Size.Text = "0";
            this.toolStripTextBox_Size.Leave += new System.EventHandler(this.toolStripTextBox_Size_Leave);
            this.toolStripTextBox_Size.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolStripTextBox_Size_KeyPress);
            this.toolStripTextBox_Size.KeyUp += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBox_Size_KeyUp);
            // 
            // toolStripSplitButton_Reset
            // 
            this.toolStripSplitButton_Reset.ForeColor = System.Drawing.SystemColors.WindowText;
            this.toolStripSplitButton_Reset.Image = global::ralrifen.Properties.Resources.arrow_rotate_anticlockwise;
            this.toolStripSplitButton_Reset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton_Reset.Name = "toolStripSplitButton_Reset";
            this.toolStripSplitButton_Reset.Size = new System.Drawing.Size(107, 25);
            this.toolStripSplitButton_Reset.Text = "Reset [...]";
            this.toolStripSplitButton_Reset.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSplitButton_Reset_DropDownItemClicked);
            // 
            // toolStripComboBox_DataFormat
            // 
            this.toolStripComboBox_DataFormat.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripComboBox_DataFormat.Name = "toolStripComboBox_DataFormat";
            this.toolStripComboBox_DataFormat.Size = new System.Drawing.Size(80, 28);
            this.toolStripComboBox_DataFormat.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox_DataFormat_SelectedIndexChanged);
            // 
            // toolStripLabel_DataFormat
            // 
            this.toolStripLabel_DataFormat.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel_DataFormat.ForeColor = System.Drawing.SystemColors.WindowText;
            this.toolStripLabel_DataFormat.Name = "toolStripLabel_DataFormat";
            this.toolStripLabel_DataFormat.Size = new System.Drawing.Size(58, 25);
            this.toolStripLabel_DataFormat.Text = "Display";
            // 
            // toolStripButton_AddUserValue
            // 
            this.toolStripButton_AddUserValue.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_AddUserValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_AddUserValue.Image = global::ralrifen.Properties.Resources.note_add;
            this.toolStripButton_AddUserValue.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_AddUserValue.Name = "toolStripButton_AddUserValue";
            this.toolStripButton_AddUserValue.Size = new System.Drawing.Size(29, 25);
            this.toolStripButton_AddUserValue.Text = "Add User Value";
            this.toolStripButton_AddUserValue.Click += new System.EventHandler(this.toolStripButton_AddUserValue_Click);
            // 
            // toolStripButton_UserValue
            // 
            this.toolStripButton_UserValue.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_UserValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_UserValue.Image = global::ralrifen.Properties.Resources.database_edit;
            this.toolStripButton_UserValue.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_UserValue.Name = "toolStripButton_UserValue";
            this.toolStripButton_UserValue.Size = new System.Drawing.Size(29, 25);
            this.toolStripButton_UserValue.Text = "Manage User Value";
            this.toolStripButton_UserValue.Click += new System.EventHandler(this.toolStripButton_UserValue_Click);
            // 
            // toolStripButton_Sim
            // 
            this.toolStripButton_Sim.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_Sim.Image = global::ralrifen.Properties.Resources.clock_play;
            this.toolStripButton_Sim.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Sim.Name = "toolStripButton_Sim";
            this.toolStripButton_Sim.Size = new System.Drawing.Size(58, 24);
            this.toolStripButton_Sim.Text = "Sim";
            this.toolStripButton_Sim.ToolTipText = "Value change Simulation";
            this.toolStripButton_Sim.Click += new System.EventHandler(this.toolStripButton_Sim_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllHeaders;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(0, 28);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.dataGridView.RowTemplate.Height = 29;
            this.dataGridView.Size = new System.Drawing.Size(530, 72);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellMouseEnter);
            // 
            // contextMenuStrip_GridViewCell
            // 
            this.contextMenuStrip_GridViewCell.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip_GridViewCell.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editUserValueToolStripMenuItem,
            this.deleteUserValueToolStripMenuItem});
            this.contextMenuStrip_GridViewCell.Name = "contextMenuStrip_GridView";
            this.contextMenuStrip_GridViewCell.Size = new System.Drawing.Size(200, 56);
            // 
            // editUserValueToolStripMenuItem
            // 
            this.editUserValueToolStripMenuItem.Image = global::ralrifen.Properties.Resources.note_edit;
            this.editUserValueToolStripMenuItem.Name = "editUserValueToolStripMenuItem";
            this.editUserValueToolStripMenuItem.Size = new System.Drawing.Size(199, 26);
            this.editUserValueToolStripMenuItem.Text = "Edit User Value";
            this.editUserValueToolStripMenuItem.Click += new System.EventHandler(this.editUserValueToolStripMenuItem_Click);
            // 
            // deleteUserValueToolStripMenuItem
            // 
            this.deleteUserValueToolStripMenuItem.Image = global::ralrifen.Properties.Resources.note_delete;
            this.deleteUserValueToolStripMenuItem.Name = "deleteUserValueToolStripMenuItem";
            this.deleteUserValueToolStripMenuItem.Size = new System.Drawing.Size(199, 26);
            this.deleteUserValueToolStripMenuItem.Text = "Delete User Value";
            this.deleteUserValueToolStripMenuItem.Click += new System.EventHandler(this.deleteUserValueToolStripMenuItem_Click);
            // 
            // UserControl_MbRegister
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.toolStrip_Main);
            this.Name = "UserControl_MbRegister";
            this.Size = new System.Drawing.Size(530, 100);
            this.Load += new System.EventHandler(this.UserControl_MbRegister_Load);
            this.toolStrip_Main.ResumeLayout(false);
            this.toolStrip_Main.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.contextMenuStrip_GridViewCell.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
