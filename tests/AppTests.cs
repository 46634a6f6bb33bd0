/*
 * Drives the real main window in-process through its menus, toolbar buttons and dialogs, and twice
 * starts the built program under mono to see which window a start-up word opens. Helpers find
 * controls by name or type anywhere in the control tree, click menu paths or toolstrip items, and
 * pump the message loop so the clicks take effect. Modal dialogs are answered by timers armed
 * before the click that opens them, because that click blocks until the dialog closes. A handler's
 * exception is parked in a shared static field and thrown by ThrowDialogFailure once control is
 * back in the test, so each step arms a handler, clicks, then calls it before asserting.
 */
using System.Diagnostics;
using System.Reflection;
using lannevex_app;
using lannevex_core_lib;
using lannevex_core_ui_lib;
using WinFormCCCextLib;
using Xunit;
using Timer = System.Windows.Forms.Timer;

public class AppTests
{
    /// <summary>
    /// Holds only the first failure, because of the ??= in WhenShown, until ThrowDialogFailure
    /// reads and clears it; being static, it is shared by every test in the class.
    /// </summary>
    static Exception? dialogFailure;

    /// <summary>The main window as Program builds it, shown.</summary>
    static FormLannevexMain Start()
    {
        var splash = new FormSplashScreen();
        var main = new FormLannevexMain(Logger.GetSingleton()) { SplashScreen = splash };
        // Closing the splash from Shown keeps it up until the main window is actually on screen.
        main.Shown += (s, e) => splash.Close();
        splash.Show();
        main.Show();
        // Lets Shown fire and the splash close before the caller looks at any control.
        Pump();
        return main;
    }

    static void Pump()
    {
        // Ten rounds of DoEvents with 10 ms sleeps take roughly 100 ms, enough for several 20 ms
        // timer ticks and for posted events such as Shown to run.
        for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(10); }
    }

    /// <summary>
    /// Depth first, each control before its children; the root itself is not included.
    /// </summary>
    static IEnumerable<Control> AllControls(Control root) =>
        root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

    /// <summary>
    /// Single fails unless exactly one panel is hosted, so every switch through File &gt; New must
    /// replace the old panel rather than add one.
    /// </summary>
    static FormLannevexBasePanel Panel(Form main) => AllControls(main).OfType<FormLannevexBasePanel>().Single();

    /// <summary>
    /// Searches all descendants; [0] throws when nothing has that name, and the cast throws when
    /// the first match is of another type.
    /// </summary>
    static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true)[0];

    /// <summary>
    /// Toolstrip items are not controls, so every ToolStrip in the tree is searched, a MenuStrip
    /// included, down through drop-down items; First throws when none matches.
    /// </summary>
    static ToolStripItem Item(Control root, string name) =>
        AllControls(root).OfType<ToolStrip>().SelectMany(s => s.Items.Find(name, true)).First();

    static void Menu(Form main, params string[] path)
    {
        // Falls back to the first MenuStrip in the tree when the form has no MainMenuStrip set.
        ToolStripItemCollection items = main.MainMenuStrip?.Items ?? AllControls(main).OfType<MenuStrip>().First().Items;
        // With an empty path the loop never runs and PerformClick below throws on the null item,
        // so a path needs at least one caption.
        ToolStripMenuItem item = null!;
        foreach (string text in path)
        {
            // Captions must match exactly, ampersands included; each level's drop-down items
            // become the search list for the next caption.
            item = items.OfType<ToolStripMenuItem>().First(i => i.Text == text);
            items = item.DropDownItems;
        }
        // Only the last item is clicked; its parents are never opened. If the click opens a modal
        // dialog, this call returns only after the dialog closes, which is why dialog handlers are
        // armed before Menu is called.
        item.PerformClick();
        Pump();
    }

    /// <summary>Runs act on the next shown form that matches; a failure closes it.</summary>
    static void WhenShown(Func<Form, bool> match, Action<Form> act)
    {
        // A Forms timer ticks on the UI thread through whatever message loop is running, so it
        // keeps ticking inside a modal dialog's loop.
        var timer = new Timer { Interval = 20 };
        timer.Tick += (s, e) =>
        {
            // Invisible forms are skipped, so a dialog that exists but is not shown yet is not
            // acted on too early.
            var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
            // Polling has no limit: if no matching form ever shows, the handler stays armed and
            // acts on a matching form opened later in the test.
            if (form == null) return;
            // Stopped before act runs, so the handler fires once even when act opens another
            // dialog or pumps messages itself.
            timer.Stop();
            try { act(form); }
            catch (Exception ex) { dialogFailure ??= ex; form.Close(); }
        };
        timer.Start();
    }

    /// <summary>
    /// Matches with is, so forms derived from T are taken too.
    /// </summary>
    static void WhenShown<T>(Action<T> act) where T : Form => WhenShown(f => f is T, f => act((T)f));

    /// <summary>Runs the program itself in dir with the word given; returns the X window tree once a
    /// window titled title shows (or after 15 s).</summary>
    static string RunProgram(string dir, string word, string title)
    {
        // Starts the same assembly the tests load, under mono, with the start word as its only
        // argument; the quotes keep a path with spaces as one argument.
        var info = new ProcessStartInfo("mono", $"\"{typeof(FormLannevexMain).Assembly.Location}\" {word}")
        { UseShellExecute = false, WorkingDirectory = dir, RedirectStandardOutput = true };
        using var app = Process.Start(info)!;
        try
        {
            // Polls up to 150 times every 100 ms, the 15 s of the summary; the loop ends early
            // once title appears anywhere in the tree text.
            string windows = "";
            for (int i = 0; i < 150 && !windows.Contains(title); i++)
            {
                Thread.Sleep(100);
                // xwininfo -root -tree prints every X window with its name in double quotes, which
                // is why callers look for a quote before the title.
                using var xwininfo = Process.Start(new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true })!;
                windows = xwininfo.StandardOutput.ReadToEnd();
            }
            // Returns the last listing even when the title never appeared, so the caller's
            // Contains fails instead of this helper throwing.
            return windows;
        }
        finally { if (!app.HasExited) app.Kill(); }
    }

    /// <summary>Mono's file dialog: types the path and presses Open/Save; then closes the "saved" message box.</summary>
    static void WhenFileDialog(string path, bool thenMessageBox)
    {
        // Matched by type name because the dialog's form type cannot be named here.
        WhenShown(f => f.GetType().Name == "DialogForm", f =>
        {
            // The exact ComboBox type in DropDown style is the editable file-name box; combo boxes
            // of derived types fail the GetType check.
            AllControls(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            // One helper serves both open and save dialogs by taking whichever of the two captions
            // is present.
            AllControls(f).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
        });
        // Armed at the same time as the dialog handler; both timers poll together, and this one
        // just closes the box.
        if (thenMessageBox) WhenShown(f => f.GetType().Name == "MessageBoxForm", f => f.Close());
    }

    /// <summary>Clicks the close button the tab control placed on the page's tab.</summary>
    static void ClickCloseButton(FENSALIX_CloseableTabControl tabs, TabPage page) =>
        ((Button)typeof(FENSALIX_CloseableTabControl)
            .GetMethod("CloseButton", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(tabs, new object[] { page })!).PerformClick();

    /// <summary>Answers Yes to every message box until the returned timer is disposed.</summary>
    static Timer AnswerYes()
    {
        var timer = new Timer { Interval = 20 };
        // Presses Yes on every visible message box on every tick and never stops itself, so it
        // covers several questions in a row; boxes without a Yes button stay open.
        timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList()
            .ForEach(f => AllControls(f).OfType<Button>().FirstOrDefault(b => b.Text.Contains("Yes"))?.PerformClick());
        timer.Start();
        // The caller disposes it, with using, to stop the ticking.
        return timer;
    }

    static void ThrowDialogFailure()
    {
        var ex = dialogFailure;
        // Cleared before throwing, so a failure is reported once and does not fail a later check
        // or test.
        dialogFailure = null;
        if (ex != null) throw ex;
    }

    [Fact]
    public void Start_OpensClientPanel_ServerWordOpensServer_FileNewSwitches()
    {
        using (var main = Start())
        {
            // A freshly started window hosts a client panel.
            Assert.IsType<FormLannevexMbClient>(Panel(main));
            Menu(main, "File", "New", "Server");
            Assert.IsType<FormLannevexMbServer>(Panel(main));
            Assert.StartsWith("lanneVex - MB Server", main.Text);
            Menu(main, "File", "New", "Client");
            Assert.IsType<FormLannevexMbClient>(Panel(main));
        }

        // The start reads its words from the process command line, so the program runs itself.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        // A fresh, empty directory holds no saved configuration; the expected name starts with a
        // quote, as xwininfo prints it, and ends in a default configuration name.
        Assert.Contains("\"lanneVex - MB Server - MBServerX", RunProgram(dir, "server", "lanneVex - MB Server"));
    }

    [Fact]
    public void ClientConfig_SavedAndOpened_RestoresInterfaceAndCommands()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lannevex");
        using var main = Start();
        var client = (FormLannevexMbClient)Panel(main);

        // Armed before the toolbar click below, since the interface dialog is modal.
        WhenShown<ralrifen.FormInterfaceConfig>(f =>
        {
            Find<Control>(f, "fensaLix_iPv4AddressBox").Text = "192.168.1.20";
            // Runs the children's validation before OK, as leaving the address box would.
            f.ValidateChildren();
            Find<NumericUpDown>(f, "numericUpDown_TcpPortNumber").Value = 1502;
            Find<Button>(f, "button_Ok").PerformClick();
        });
        Item(client, "toolStripButton_ConfigInterface").PerformClick();
        WhenShown<FormLannevexSaveCommand>(f =>
        {
            Find<TextBox>(f, "textBox_CmdName").Text = "Pump";
            Find<Button>(f, "button_Ok").PerformClick();
        });
        Item(client, "toolStripButton_AddCmd").PerformClick();
        // Rethrows anything a dialog handler failed on before the assertions run.
        ThrowDialogFailure();
        Assert.True(client.Config.CmdSet.CmdExists("Pump"));

        // Saving shows a message box afterwards, so the helper also closes that.
        WhenFileDialog(path, true);
        Menu(main, "File", "Save");
        ThrowDialogFailure();
        Assert.True(File.Exists(path));

        Menu(main, "File", "New", "Client");
        // A new client starts without the command, so the values checked after opening must come
        // from the file.
        Assert.False(((FormLannevexMbClient)Panel(main)).Config.CmdSet.CmdExists("Pump"));

        // Opening shows no message box, hence false.
        WhenFileDialog(path, false);
        Menu(main, "File", "Open");
        ThrowDialogFailure();
        var opened = (FormLannevexMbClient)Panel(main);
        // Opening a file builds a new panel rather than refilling the old one.
        Assert.NotSame(client, opened);
        var target = opened.Config.CmdSet.GetCmd("Pump").Target;
        // The command added after the interface dialog carries that address and port as its
        // target.
        Assert.Equal("192.168.1.20", target.Tcp.TargetIP);
        Assert.Equal(1502, target.Tcp.Port);
        // The opened panel's target list also holds an equal target.
        Assert.Contains(opened.CmdTargetList.Values, t => t.IsSameConfig(target));
        // The first root node of the tree lists the commands.
        var commands = Find<TreeView>(opened, "treeView_TreePanel").Nodes[0];
        Assert.Contains(commands.Nodes.Cast<TreeNode>(), n => n.Text == "Pump");
        File.Delete(path);
    }

    [Fact]
    public void ConfigFile_ThatDoesNotFitTheConfig_LeavesAWorkingPanel()
    {
        // Well-formed JSON with a known context whose Name is a number: the context decodes, the
        // client configuration does not.
        string bad = "{\"Context\":\"mb_client\",\"Name\":5}";
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lannevex");
        File.WriteAllText(path, bad);
        using (var main = Start())
        {
            WhenFileDialog(path, false);
            Menu(main, "File", "Open");
            ThrowDialogFailure();
            // The failed decode leaves a client panel in place.
            Assert.IsType<FormLannevexMbClient>(Panel(main));
        }
        File.Delete(path);

        // The same content as the default file the start reads from its working directory.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "MBClientX.lannevex"), bad);
        // Started in a directory holding that file, the program must still show its client window
        // with the default name.
        Assert.Contains("\"lanneVex - MB Client - MBClientX", RunProgram(dir, "client", "lanneVex - MB Client"));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ClientCommand_SavedToSetKeepsItsValues_DeleteRemovesItFromTheSet()
    {
        using var main = Start();
        var client = (FormLannevexMbClient)Panel(main);
        WhenShown<FormLannevexSaveCommand>(f =>
        {
            Find<TextBox>(f, "textBox_CmdName").Text = "Pump";
            // Saves into a new set, which the test expects under the name CmdSet X.
            Find<RadioButton>(f, "radioButton_NewCommandSet").Checked = true;
            Find<Button>(f, "button_Ok").PerformClick();
        });
        Item(client, "toolStripButton_AddCmd").PerformClick();
        ThrowDialogFailure();
        var set = client.Config.CmdSetDict["CmdSet X"];

        // The work form goes on editing its own command; the saved one keeps its values.
        AllControls(client).OfType<FormLannevexCommand>().Single().CmdConfig.SetValue(new dalvaria.ConfigMbRegValue(0, 55));
        // Editing the command still open in the work form leaves the saved copy without a value at
        // register 0, so saving stores a separate object.
        Assert.Null(set.GetCmd("Pump").GetValue(0));

        var tree = Find<TreeView>(client, "treeView_TreePanel");
        // The second root node holds the command sets, each with its commands as children.
        var setNode = tree.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text == set.Name);
        tree.SelectedNode = setNode.Nodes[0];
        ((ToolStripMenuItem)typeof(FormLannevexMbClient).GetField("toolStripMenuItem_DeleteCmd", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(client)!).PerformClick();
        Assert.False(set.CmdExists("Pump"));
        Assert.Empty(setNode.Nodes);
    }

    [Fact]
    public void ServerDevice_AddOpensTab_CloseButtonRemovesDevice()
    {
        using var main = Start();
        Menu(main, "File", "New", "Server");
        var server = (FormLannevexMbServer)Panel(main);
        var tabs = Find<FENSALIX_CloseableTabControl>(server, "tabControl_Devices");
        // The server panel may already hold tabs, so the count is taken as a baseline.
        int count = tabs.TabPages.Count;

        Item(server, "toolStripButton_AddCmd").PerformClick();
        Pump();
        Assert.Equal(count + 1, tabs.TabPages.Count);
        var page = tabs.SelectedTab;
        // Each device tab stores its device ID in Tag.
        int id = (int)page.Tag;
        Assert.True(server.Config.DeviceExists(id));

        // Closing an unchanged device asks nothing, so no handler is armed.
        ClickCloseButton(tabs, page);
        Pump();
        Assert.Equal(count, tabs.TabPages.Count);
        Assert.DoesNotContain(page, tabs.TabPages.Cast<TabPage>());
        Assert.False(server.Config.DeviceExists(id));
    }

    [Fact]
    public void ServerDevice_IdChangedThenTabClosed_RemovesTheDevice()
    {
        using var main = Start();
        Menu(main, "File", "New", "Server");
        var server = (FormLannevexMbServer)Panel(main);
        var tabs = Find<FENSALIX_CloseableTabControl>(server, "tabControl_Devices");
        Item(server, "toolStripButton_AddCmd").PerformClick();
        Pump();
        var page = tabs.SelectedTab;
        Find<NumericUpDown>(page, "numericUpDown_DeviceID").Value = 10;
        // The config is keyed by the new ID as soon as the control's value changes.
        Assert.True(server.Config.DeviceExists(10));

        // The changed device asks before it closes.
        WhenShown(f => f.GetType().Name == "MessageBoxForm", f => AllControls(f).OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick());
        ClickCloseButton(tabs, page);
        Pump();
        ThrowDialogFailure();
        Assert.DoesNotContain(page, tabs.TabPages.Cast<TabPage>());
        Assert.False(server.Config.DeviceExists(10));
    }

    [Fact]
    public void ServerDevice_IdChanged_AddAndToolbarLoadFindTheirPanels()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lannevex");
        using var main = Start();
        Menu(main, "File", "New", "Server");
        var server = (FormLannevexMbServer)Panel(main);
        var tabs = Find<FENSALIX_CloseableTabControl>(server, "tabControl_Devices");
        IEnumerable<int> ids() => tabs.TabPages.Cast<TabPage>().Select(p => (int)p.Tag).OrderBy(id => id);
        // With device 1 present from the start this adds device 2; closing the first tab then
        // leaves only device 2.
        Item(server, "toolStripButton_AddCmd").PerformClick();
        ClickCloseButton(tabs, tabs.TabPages[0]);
        Pump();

        // Device 2 takes ID 1, so the next device gets ID 2 again.
        Find<NumericUpDown>(tabs.TabPages[0], "numericUpDown_DeviceID").Value = 1;
        Item(server, "toolStripButton_AddCmd").PerformClick();
        Pump();
        // ids() reads the tab tags sorted, so the order of the tabs does not matter.
        Assert.Equal(new[] { 1, 2 }, ids());

        WhenFileDialog(path, true);
        Menu(main, "File", "Save");
        ThrowDialogFailure();
        // Changing an ID after saving makes the panel differ from the file, so the load asks
        // before replacing it.
        Find<NumericUpDown>(tabs.SelectedTab, "numericUpDown_DeviceID").Value = 10;
        // The load may ask several questions, so the repeating AnswerYes is used instead of a
        // one-shot handler.
        using (AnswerYes())
        {
            WhenFileDialog(path, false);
            Item(server, "toolStripButton_LoadConfig").PerformClick();
            Pump();
        }
        ThrowDialogFailure();
        // The file restores IDs 1 and 2, and the tabs must agree with the config's device keys.
        Assert.Equal(new[] { 1, 2 }, ids());
        Assert.Equal(ids(), server.Config.Devices.Keys.OrderBy(id => id));
        File.Delete(path);
    }

    [Fact]
    public void ServerRunning_ToolbarLoad_ShowsTheServerStopped()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lannevex");
        // Port 0 lets the system pick a free port; the listener is stopped again so the server can
        // bind that port.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        using var main = Start();
        Menu(main, "File", "New", "Server");
        var server = (FormLannevexMbServer)Panel(main);
        WhenShown<ralrifen.FormInterfaceConfig>(f =>
        {
            Find<NumericUpDown>(f, "numericUpDown_TcpPortNumber").Value = port;
            Find<Button>(f, "button_Ok").PerformClick();
        });
        Item(server, "toolStripButton_ConfigInterface").PerformClick();
        WhenFileDialog(path, true);
        Menu(main, "File", "Save");
        ThrowDialogFailure();

        var run = Item(server, "toolStripButton_RunServer");
        run.PerformClick();
        // The caption changes only once the server runs, so up to 50 pumps, about 5 s, are
        // allowed.
        for (int i = 0; i < 50 && run.Text != "Stop Server"; i++) Pump();
        Assert.Equal("Stop Server", run.Text);

        WhenFileDialog(path, false);
        Item(server, "toolStripButton_LoadConfig").PerformClick();
        Pump();
        ThrowDialogFailure();
        // Loading a configuration stops the running server and enables editing again.
        Assert.Equal("Start Server", run.Text);
        Assert.True(Find<TextBox>(server, "textBox_Name").Enabled);
        Assert.True(Item(server, "toolStripButton_ConfigInterface").Enabled);
        File.Delete(path);
    }
}
