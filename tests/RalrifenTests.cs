/*
 * Drives the ralrifen WinForms dialogs and views the way a user would, then checks the
 * configuration and register data they leave behind. Controls are found by their designer names,
 * either through the control tree or through each ToolStrip's items. To handle a modal dialog, a
 * test first queues an action with WhenShown and then calls ShowDialog or clicks the button that
 * opens the dialog. The action runs from a timer inside the modal loop. A failure inside that
 * action is parked in dialogFailure and the dialog is closed, so ThrowDialogFailure must follow
 * each modal call to rethrow the failure on the test's own path.
 */
using System.IO.Ports;
using dalvaria;
using lannevex_core_lib;
using ralrifen;
using Xunit;
using Timer = System.Windows.Forms.Timer;

public class RalrifenTests
{
    static readonly Logger log = Logger.GetSingleton();
    /// <summary>
    /// Holds the first exception raised inside a WhenShown action. It is static because the timer
    /// callback has no other way back to the test, and ThrowDialogFailure clears it.
    /// </summary>
    static Exception? dialogFailure;

    /// <summary>
    /// Searches the whole subtree of root. If no control has the name, indexing the empty result
    /// throws IndexOutOfRangeException; a control of another type throws InvalidCastException.
    /// </summary>
    static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true)[0];

    /// <summary>
    /// ToolStrip items are not controls, so Controls.Find cannot see them. Each ToolStrip under
    /// root is searched instead, dropdown items included, and the first match wins.
    /// </summary>
    static ToolStripItem Item(Control root, string name)
    {
        foreach (var strip in AllControls(root).OfType<ToolStrip>())
        {
            var found = strip.Items.Find(name, true);
            if (found.Length > 0) return found[0];
        }
        // Naming the missing item makes a renamed designer item show up directly in the failure.
        throw new ArgumentException(name);
    }

    /// <summary>
    /// Yields every descendant in depth-first order, each control before its own children.
    /// </summary>
    static IEnumerable<Control> AllControls(Control root) =>
        root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

    /// <summary>
    /// Matches by prefix on ToString, so the first item in list order that starts with text is
    /// chosen; "INT", for example, skips an item starting "UINT". No match throws from First.
    /// Setting SelectedItem raises the same selection events as a user's choice.
    /// </summary>
    static void Select(ComboBox box, string text) => box.SelectedItem = box.Items.Cast<object>().First(i => i.ToString()!.StartsWith(text));

    /// <summary>
    /// Same prefix match, for a combo box hosted in a tool strip.
    /// </summary>
    static void Select(ToolStripComboBox box, string text) => box.SelectedItem = box.Items.Cast<object>().First(i => i.ToString()!.StartsWith(text));

    /// <summary>Runs act on the next modal dialog of type T once it shows; a failure closes it.</summary>
    static void WhenShown<T>(Action<T> act) where T : Form
    {
        // A WinForms timer ticks on the UI thread's message loop, so it keeps firing while
        // ShowDialog or a clicked button runs its modal loop, and act runs on the thread that owns
        // the dialog. It polls every 20 ms.
        var timer = new Timer { Interval = 20 };
        timer.Tick += (s, e) =>
        {
            // Only a visible form counts, so a dialog that exists but is not yet shown is passed
            // over until a later tick.
            var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (form == null) return;
            // Stopping before act runs makes act fire once; a nested WhenShown queued inside act
            // gets its own timer.
            timer.Stop();
            // Keeping only the first exception preserves the root cause when another follows.
            // Closing the form lets the blocked ShowDialog return instead of waiting forever.
            try { act(form); }
            catch (Exception ex) { dialogFailure ??= ex; form.Close(); }
        };
        timer.Start();
    }

    static void ThrowDialogFailure()
    {
        // The field is cleared before throwing so a failure cannot leak into the next test.
        var ex = dialogFailure;
        dialogFailure = null;
        if (ex != null) throw ex;
    }

    /// <summary>
    /// Gives a user control a shown parent form so layout, focus and validation take place as in
    /// the application; the caller disposes the form.
    /// </summary>
    static Form Host(Control c)
    {
        var form = new Form { Size = new Size(700, 400) };
        c.Dock = DockStyle.Fill;
        form.Controls.Add(c);
        form.Show();
        return form;
    }

    [Fact]
    public void InterfaceDialog_ReturnsTcpAndComSettings()
    {
        var conf = new ConfigInterface(ModbusInterfaceType.TCP);
        using var dlg = new FormInterfaceConfig(conf, true, log);
        string localIp = "";
        WhenShown<FormInterfaceConfig>(f =>
        {
            var nic = Find<ComboBox>(f, "comboBox_NetworkIFace");
            // The last network interface is chosen and its item value kept, so LocalIP can later
            // be compared with what the list really offered on this machine.
            nic.SelectedIndex = nic.Items.Count - 1;
            localIp = (string)((lannevex_core_ui_lib.ComboBoxItem)nic.SelectedItem!).Value!;
            Find<Control>(f, "fensaLix_iPv4AddressBox").Text = "192.168.1.20";
            // Validation commits the typed address to the dialog before the type is switched away
            // from TCP.
            f.ValidateChildren();
            Find<NumericUpDown>(f, "numericUpDown_TcpPortNumber").Value = 1502;

            // Switching to COM swaps the visible settings panel. The TCP values typed above must
            // still reach NewConfig, as the asserts after the dialog check.
            Select(Find<ComboBox>(f, "comboBox_IntfTypeSelect"), "COM");
            Assert.True(Find<Control>(f, "userControl_InterfaceCom").Visible);
            Assert.False(Find<Control>(f, "userControl_InterfaceTcp").Visible);
            var ports = Find<ComboBox>(f, "ComPortIFaceComboBox");
            // A port is picked only when the machine has one, matching the guarded assert below.
            if (ports.Items.Count > 0) ports.SelectedIndex = ports.Items.Count - 1;
            Select(Find<ComboBox>(f, "SerialBaudRateComboBox"), "19200");
            Select(Find<ComboBox>(f, "SerialParityComboBox"), "Even");
            Find<Button>(f, "button_Ok").PerformClick();
        });
        // ShowDialog blocks in the modal loop where the queued action runs; clicking OK ends it
        // with DialogResult.OK.
        var answer = dlg.ShowDialog();
        // Rethrowing before the result check surfaces the real assert failure from inside the
        // dialog, not just a wrong DialogResult.
        ThrowDialogFailure();
        Assert.Equal(DialogResult.OK, answer);

        var result = dlg.NewConfig;
        Assert.True(result.IsModified);
        Assert.Equal(ModbusInterfaceType.COM, result.Type);
        Assert.Equal(localIp, result.Tcp.LocalIP);
        Assert.Equal("192.168.1.20", result.Tcp.TargetIP);
        Assert.Equal(1502, result.Tcp.Port);
        if (SerialPort.GetPortNames().Length > 0) Assert.Equal(SerialPort.GetPortNames().Last(), result.Com.PortName);
        Assert.Equal(19200, result.Com.BaudRate);
        Assert.Equal(Parity.Even, result.Com.ParityBit);
        // The caller's config is left untouched.
        Assert.Equal(ModbusInterfaceType.TCP, conf.Type);
    }

    [Fact]
    public void InterfaceDialog_ComTakesThePortTheListShows()
    {
        using var dlg = new FormInterfaceConfig(new ConfigInterface(ModbusInterfaceType.TCP), true, log);
        object? shown = null;
        WhenShown<FormInterfaceConfig>(f =>
        {
            Select(Find<ComboBox>(f, "comboBox_IntfTypeSelect"), "COM");
            // No port is picked here. The test takes whatever item the list shows after switching
            // to COM, or null when nothing is selected, and requires NewConfig to hold that same
            // port.
            shown = ((lannevex_core_ui_lib.ComboBoxItem?)Find<ComboBox>(f, "ComPortIFaceComboBox").SelectedItem)?.Value;
            Find<Button>(f, "button_Ok").PerformClick();
        });
        Assert.Equal(DialogResult.OK, dlg.ShowDialog());
        ThrowDialogFailure();
        if (SerialPort.GetPortNames().Length > 0) Assert.Equal(shown, dlg.NewConfig.Com.PortName);
    }

    [Fact]
    public void InterfaceDialog_ReloadKeepsTheEditsAndComListsOnlyStopBitsAPortTakes()
    {
        using var dlg = new FormInterfaceConfig(new ConfigInterface(ModbusInterfaceType.TCP), true, log);
        WhenShown<FormInterfaceConfig>(f =>
        {
            var port = Find<NumericUpDown>(f, "numericUpDown_TcpPortNumber");
            port.Value = 1502;
            // Reload must not overwrite the unsaved port 1502 with the stored value.
            Find<Button>(f, "button_IntfReload_TCP").PerformClick();
            Assert.Equal(1502, port.Value);

            Select(Find<ComboBox>(f, "comboBox_IntfTypeSelect"), "COM");
            var baud = Find<ComboBox>(f, "SerialBaudRateComboBox");
            Select(baud, "19200");
            Find<Button>(f, "button_IntfReload_RTU").PerformClick();
            Assert.Equal("19200", baud.SelectedItem!.ToString());
            // Every stop bits entry offered is one a serial port takes.
            foreach (lannevex_core_ui_lib.ComboBoxItem item in Find<ComboBox>(f, "SerialStopBitsComboBox").Items)
                new SerialPort().StopBits = (StopBits)item.Value!;
            Find<Button>(f, "button_Ok").PerformClick();
        });
        var answer = dlg.ShowDialog();
        ThrowDialogFailure();
        Assert.Equal(DialogResult.OK, answer);
        // Both edits survive the reloads and OK, compared as one tuple.
        Assert.Equal((1502, 19200), (dlg.NewConfig.Tcp.Port, dlg.NewConfig.Com.BaudRate));
    }

    [Fact]
    public void RegisterView_ShowsEditsFormatsResetsAndSimulates()
    {
        // Twelve holding registers from address 100, which the grid shows as indices 0 to 11.
        var db = new ModbusRegisterDB(ModbusRegisterType.HOLDING, 100, 12, log);
        db.SetRegValue(100, (ushort)0xFFFF);
        db.SetRegValue(101, (ushort)10);
        var view = new UserControl_MbRegister(log);
        using var host = Host(view);
        var changes = new List<ModbusRegValueChangeEventArgs>();
        var sims = new List<ExecState>();
        view.OnRegisterValueChangeCallback += (s, e) => changes.Add(e);
        view.OnRegisterSimButtonClick += (s, e) => sims.Add(e.RunState);
        view.SetRegisterData(db);

        var grid = Find<DataGridView>(view, "dataGridView");
        // The grid lays out ten registers per row, so index ix sits at row ix/10, column ix%10.
        // Register 111, for example, is index 11: row 1, column 1.
        string Cell(int ix) => (string)grid.Rows[ix / 10].Cells[ix % 10].Value;
        // The default HEX format shows four digits, so 0xFFFF appears as FFFF and 10 as 000A.
        Assert.Equal(new[] { "FFFF", "000A", "0000" }, new[] { Cell(0), Cell(1), Cell(2) });

        // Editing cell 2 types hex text for register 102: 1F becomes 0x1F in the table, and the
        // change event names 102 as its start.
        grid.CurrentCell = grid.Rows[0].Cells[2];
        grid.BeginEdit(true);
        grid.EditingControl.Text = "1F";
        grid.EndEdit();
        Assert.Equal(0x1F, db.GetRegValueUInt16(102));
        Assert.Equal(102, changes.Last().RegisterStart);

        var format = (ToolStripComboBox)Item(view, "toolStripComboBox_DataFormat");
        Select(format, "INT");
        // As INT the same bits read signed, so 0xFFFF shows -1 and 0x1F shows 31; as UINT it shows
        // 65535.
        Assert.Equal(new[] { "-1", "10", "31" }, new[] { Cell(0), Cell(1), Cell(2) });
        Select(format, "UINT");
        Assert.Equal("65535", Cell(0));
        Select(format, "BOOL");
        // BOOL shows On for any nonzero register and Off for zero; index 3, register 103, is still
        // 0.
        Assert.Equal(new[] { "On", "On", "Off" }, new[] { Cell(0), Cell(1), Cell(3) });
        // Returning to HEX makes the four-digit cell texts checked below valid again.
        Select(format, "HEX");

        var reset = (ToolStripSplitButton)Item(view, "toolStripSplitButton_Reset");
        // Regs reads registers 100 to 111 straight from the table, so the reset checks do not
        // depend on the grid's format.
        ushort[] Regs() => Enumerable.Range(100, 12).Select(n => db.GetRegValueUInt16(n)).ToArray();
        // Menu entries are matched on their text with surrounding spaces trimmed.
        void Reset(string text) => reset.DropDownItems.Cast<ToolStripItem>().First(i => i.Text.Trim() == text).PerformClick();
        Reset("RegNr+");
        // RegNr+ fills the registers with 1 to 12 in address order and RegNr- with 12 down to 1;
        // the grid follows, as Cell(0) shows.
        Assert.Equal(Enumerable.Range(1, 12).Select(i => (ushort)i), Regs());
        Assert.Equal("0001", Cell(0));
        Reset("RegNr-");
        Assert.Equal(Enumerable.Range(1, 12).Reverse().Select(i => (ushort)i), Regs());
        Reset("On");
        Assert.All(Regs(), v => Assert.Equal(0xFFFF, v));
        Reset("Alt");
        Assert.All(Regs(), v => Assert.Equal(0x00FF, v));
        Reset("Zero");
        Assert.All(Regs(), v => Assert.Equal(0, v));
        var values = new ConfigMbRegValueSet();
        values.SetValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT16, 105, 4321));
        db.SetUserValues(values, false);
        // Config writes the table's user values over the zeroed registers: 105 gets 4321, while
        // 104, outside any value, stays 0.
        Reset("Config");
        Assert.Equal(4321, db.GetRegValueUInt16(105));
        Assert.Equal(0, db.GetRegValueUInt16(104));
        // A reset reports its change with RegisterStart -1 instead of a single register number.
        Assert.Equal(-1, changes.Last().RegisterStart);

        var sim = Item(view, "toolStripButton_Sim");
        // The first click reports START; once the view is told the simulation runs, the same
        // button reports STOP.
        sim.PerformClick();
        view.StartStopRunSimButton(true);
        sim.PerformClick();
        Assert.Equal(new[] { ExecState.START, ExecState.STOP }, sims.ToArray());
    }

    [Fact]
    public void RegisterView_SizeTypedIsKeptInTheRegisterConfig()
    {
        var db = new ModbusRegisterDB(new ConfigRegisterDB(ModbusRegisterType.HOLDING, 0, 10), log);
        var view = new UserControl_MbRegister(log);
        using var host = Host(view);
        view.SetRegisterData(db);
        var size = (ToolStripTextBox)Item(view, "toolStripTextBox_Size");
        size.Focus();
        size.Text = "16";
        // Typing alone does not resize the table. Moving focus to the grid makes the text box give
        // up focus, and DoEvents pumps the queued focus messages so the size is applied before the
        // assert.
        Find<DataGridView>(view, "dataGridView").Focus();
        Application.DoEvents();
        Assert.Equal(16, db.Length);
        // A table built again from the config, as a saved file is opened, keeps the new size.
        Assert.Equal(16, new ModbusRegisterDB(db.Config, log).Length);
    }

    [Fact]
    public void RegisterView_UserValueReachingPastTheTableEnd_ColoursItsCellInTheTable()
    {
        // A two-register value at the last register, as after the table was made one shorter.
        var db = new ModbusRegisterDB(ModbusRegisterType.HOLDING, 100, 10, log);
        var values = new ConfigMbRegValueSet();
        values.SetValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT32, 109, 1));
        db.SetUserValues(values, false);
        var view = new UserControl_MbRegister(log);
        using var host = Host(view);
        view.SetRegisterData(db);
        var grid = Find<DataGridView>(view, "dataGridView");
        // Registers 100 to 109 fill row 0, so register 109 is cell 9. Its UINT32 value would also
        // need register 110, which the table lacks, yet the cell still takes the value's colour.
        Assert.Equal(values.GetValue(109)!.GetColor(), grid.Rows[0].Cells[9].Style.BackColor);
    }

    [Fact]
    public void UserValue_AddedThenEditedAndDeletedInManageDialog()
    {
        var db = new ModbusRegisterDB(ModbusRegisterType.HOLDING, 100, 12, log);
        var view = new UserControl_MbRegister(log);
        using var host = Host(view);
        view.SetRegisterData(db);
        var grid = Find<DataGridView>(view, "dataGridView");
        // The current cell sets the address the add dialog starts with; column 5 of row 0 is
        // register 105.
        grid.CurrentCell = grid.Rows[0].Cells[5];

        WhenShown<FormMbUserValueConfig>(f =>
        {
            Find<TextBox>(f, "textBox_Name").Text = "Speed";
            Select(Find<ComboBox>(f, "comboBox_UnitType"), "UINT32");
            Find<TextBox>(f, "numberBox_MaxValue").Text = "100000";
            Find<TextBox>(f, "numberBox_UserValue").Text = "70000";
            Find<Button>(f, "button_Ok").PerformClick();
        });
        Item(view, "toolStripButton_AddUserValue").PerformClick();
        ThrowDialogFailure();
        var added = view.UserValues.GetValue(105)!;
        Assert.Equal(("Speed", RegisterUnitType.UINT32, 70000.0), (added.Name, added.UnitType, added.Value));
        // 70000 = 0x00011170, low word first
        Assert.Equal(new ushort[] { 0x1170, 1 }, new[] { db.GetRegValueUInt16(105), db.GetRegValueUInt16(106) });

        // A value reaching into Speed's registers is refused: the dialog says so and stays open.
        grid.CurrentCell = grid.Rows[0].Cells[4];
        // OK on an overlapping value opens a message box modally inside the button click, so a
        // second timer is started first to close it. The box is found by its type name, and
        // f.Close then ends the refused dialog.
        WhenShown<FormMbUserValueConfig>(f =>
        {
            var closer = new Timer { Interval = 20 };
            closer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(m => m.GetType().Name == "MessageBoxForm");
                if (box != null) { closer.Stop(); box.Close(); }
            };
            closer.Start();
            Find<TextBox>(f, "textBox_Name").Text = "Overlap";
            Select(Find<ComboBox>(f, "comboBox_UnitType"), "UINT32");
            Find<TextBox>(f, "numberBox_MaxValue").Text = "100000";
            Find<Button>(f, "button_Ok").PerformClick();
            f.Close();
        });
        Item(view, "toolStripButton_AddUserValue").PerformClick();
        ThrowDialogFailure();
        // A UINT32 at register 104 would span 104 and 105, which Speed already holds, so nothing
        // is added.
        Assert.Null(view.UserValues.GetValue(104));

        // Editing the first row opens the value dialog nested inside the manage dialog. It is
        // queued from within this action, so it fires only after the manage dialog is shown.
        WhenShown<FormMbManageUserValues>(m =>
        {
            var list = Find<DataGridView>(m, "dataGridView");
            Assert.Equal("Speed", list.Rows[0].Cells[0].Value);
            list.CurrentCell = list.Rows[0].Cells[0];
            WhenShown<FormMbUserValueConfig>(f =>
            {
                Find<NumericUpDown>(f, "numericUpDown_RegAddress").Value = 108;
                Find<TextBox>(f, "numberBox_UserValue").Text = "5";
                Find<Button>(f, "button_Ok").PerformClick();
            });
            Item(m, "toolStripButton_Edit").PerformClick();
            // The list shows the new address 108 in column 3 before OK; only OK applies it to the
            // view.
            Assert.Equal(108, Convert.ToInt32(list.Rows[0].Cells[3].Value));
            Find<Button>(m, "button_Ok").PerformClick();
        });
        Item(view, "toolStripButton_UserValue").PerformClick();
        ThrowDialogFailure();
        // The move frees register 105, and the new value 5 is stored at 108.
        Assert.False(view.UserValues.ValueExists(105));
        Assert.Equal(5.0, view.UserValues.GetValue(108)!.Value);

        WhenShown<FormMbManageUserValues>(m =>
        {
            var list = Find<DataGridView>(m, "dataGridView");
            list.CurrentCell = list.Rows[0].Cells[0];
            Item(m, "toolStripButton_Delete").PerformClick();
            Assert.Equal(0, list.Rows.Count);
            // Cancel discards the deletion, so the one value remains.
            Find<Button>(m, "button_Cancel").PerformClick();
        });
        Item(view, "toolStripButton_UserValue").PerformClick();
        ThrowDialogFailure();
        Assert.Equal(1, view.UserValues.Count);

        WhenShown<FormMbManageUserValues>(m =>
        {
            var list = Find<DataGridView>(m, "dataGridView");
            list.CurrentCell = list.Rows[0].Cells[0];
            Item(m, "toolStripButton_Delete").PerformClick();
            Find<Button>(m, "button_Ok").PerformClick();
        });
        Item(view, "toolStripButton_UserValue").PerformClick();
        ThrowDialogFailure();
        // Deleting the last value and pressing OK leaves the view with no user value set at all,
        // not an empty one.
        Assert.Null(view.UserValues);
    }

    [Fact]
    public void RequestEditor_BuildsTheCommandAndKeepsFieldsInRange()
    {
        var cmd = new ConfigMbCommand("Cmd");
        // The form is shown modeless, so its controls are driven directly without WhenShown.
        using var form = new FormMbCmdRequestEdit(cmd, null!, log);
        var events = new List<ConfigMbCommand>();
        form.OnCmdConfigChangeCallback += (s, e) => events.Add(e.Command);
        form.Show();

        // A multi-register write enables both the address and the quantity fields.
        Select(Find<ComboBox>(form, "comboBox_MbFunctions"), "FN_WRITE_MULTI_REGISTER");
        var address = Find<NumericUpDown>(form, "numericUpDown_RegAddress");
        var quantity = Find<NumericUpDown>(form, "numericUpDown_Quantitiy");
        Assert.True(address.Enabled && quantity.Enabled);
        address.Value = 0x64;
        quantity.Value = 2;
        Find<NumericUpDown>(form, "numericUpDown_DeviceID").Value = 7;
        cmd.SetValue(new ConfigMbRegValue(RegisterUnitType.UINT16, 0x64, 0x1234));
        cmd.SetValue(new ConfigMbRegValue(RegisterUnitType.UINT16, 0x65, 0xABCD));
        // The values are set on the command itself, and CmdRegValuesChanged tells the form so it
        // rebuilds the frame and raises its change event.
        form.CmdRegValuesChanged();

        // The event carries the caller's own command object.
        Assert.Same(cmd, events.Last());
        Assert.Equal((ModbusFunctionCode.FN_WRITE_MULTI_REGISTER, (ushort)0x64, (ushort)2, (byte)7),
                     (cmd.FunctionCode, cmd.RegisterAddress, cmd.Quantity, cmd.DeviceID));
        var adu = form.Frame.ToByteArray();
        // Skipping the six header bytes leaves unit 7, function 0x10, address 0x0064, quantity 2,
        // byte count 4 and the two register values, high byte first.
        Assert.Equal(new byte[] { 7, 0x10, 0, 0x64, 0, 2, 4, 0x12, 0x34, 0xAB, 0xCD }, adu.Skip(6));

        // Out of range text is clamped to the field's limit, empty text keeps the last value.
        address.Text = "70000";
        // ValidateChildren commits the typed text; 70000 is above the 16-bit limit and lands as
        // 65535.
        form.ValidateChildren();
        Assert.Equal(65535, cmd.RegisterAddress);
        quantity.Text = "";
        form.ValidateChildren();
        Assert.Equal(2, cmd.Quantity);
        Find<NumericUpDown>(form, "numericUpDown_Timeout").Text = "70000";
        Find<NumericUpDown>(form, "numericUpDown_Interval").Text = "70000";
        form.ValidateChildren();
        Assert.Equal((65535, 65535), (cmd.Timeout, cmd.Interval));

        // A single write carries exactly one item.
        Select(Find<ComboBox>(form, "comboBox_MbFunctions"), "FN_WRITE_SINGLE_REGISTER");
        // Switching to a single-register write forces quantity to 1, disables the field and clears
        // the command's register values.
        Assert.Equal((1, false), (cmd.Quantity, quantity.Enabled));
        Assert.Empty(cmd.RegValueSet.ValueList);
    }

    [Fact]
    public void ResponseView_DecodesRegistersByUnitTypeAndSwap()
    {
        // Two registers at address 10, decoded as one UINT32.
        var cmd = new ConfigMbCommand("Cmd") { RegisterAddress = 10, Quantity = 2, DefaultUnit = RegisterUnitType.UINT32 };
        var request = DalvaRia.GetRequestFrameTemplate(cmd, log);
        using var form = new FormMbCmdResponseInfo(log);
        form.Show();
        form.SetRequestFrame(request);

        // The first six bytes are the header, whose length byte 7 counts the bytes after it. Then
        // come unit 1, function 3, byte count 4 and the data 0x12345678, which reads as 305419896
        // when decoded as a big-endian UINT32.
        byte[] raw = { 0, 0, 0, 0, 0, 7, 1, 3, 4, 0x12, 0x34, 0x56, 0x78 };
        var response = DalvaRia.GetResponseFrameTemplate(request);
        // The raw bytes are stored and also parsed, so the frame holds both its bytes and the
        // decoded data the view shows.
        response.ADU.RawMbFrameBytes = raw;
        Assert.Equal(ModbusStatusCode.OK, response.ADU.SetResponseData(raw));
        form.SetResponseFrame(response);
        var text = Find<TextBox>(form, "textBox_RespFull");
        Assert.Contains("Big Endian: [305419896]", text.Text);

        // Paused, the shown response is decoded again with the chosen unit type and swap.
        Item(form, "toolStripButton_AutoUpdate").PerformClick();
        // As UINT16 the data splits into 0x1234 = 4660 and 0x5678 = 22136, and the choice is
        // written back to the command's DefaultUnit.
        Select((ToolStripComboBox)Item(form, "toolStripComboBox_UnitType"), "UINT16");
        Assert.Contains("Big Endian: [4660]", text.Text);
        Assert.Contains("Big Endian: [22136]", text.Text);
        Assert.Equal(RegisterUnitType.UINT16, cmd.DefaultUnit);
        // A WORD swap exchanges the two registers, so 22136 now comes first in the text.
        Select((ToolStripComboBox)Item(form, "toolStripComboBox_MbSwap"), "WORD");
        Assert.True(text.Text.IndexOf("Big Endian: [22136]") < text.Text.IndexOf("Big Endian: [4660]"));
    }
}
