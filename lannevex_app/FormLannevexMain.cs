/*
 * Hosts at most one working panel form (a Modbus client, a Modbus server, or a plain fallback
 * form) inside the upper pane of the split container, and sends all logging to the read-only text
 * box in the lower pane. On load it redirects the logger, reads the command-line words "debug",
 * "server" and "client", sets the log level and opens the chosen panel, falling back to the
 * default file MBServerX.lannevex or MBClientX.lannevex when no configuration is given. The New
 * and Open menu items replace the panel through OpenMainPanelForm, which always calls
 * CloseMainPanelForm first. Close, Exit and window closing also depend on CloseMainPanelForm, and
 * closing the window is cancelled whenever the panel refuses to close. A timer refreshes the
 * status label with process usage and the log line count.
 */
using lannevex_core_lib;
using lannevex_core_ui_lib;
using dalvaria;
using System.Text.Json;
using System.Runtime;
using ralrifen;

namespace lannevex_app
{
    public partial class FormLannevexMain : lannevex_core_ui_lib.FormLannevexBase
    {
        private ILogWriter? tempOldLogWriter;
        /// <summary>
        /// Set in the Load handler from the command line; "mb_client" unless a "server" argument
        /// selects "mb_server".
        /// </summary>
        private string startupApp = string.Empty;

        /// <summary>
        /// This constructor sets _logName directly instead of passing a logger to the base, and
        /// does not install the custom ToolStrip renderer.
        /// </summary>
        public FormLannevexMain()
        {
            _logName = "MainW";

            InitializeComponent();
            _debug = true;
        }
        public FormLannevexMain(Logger log) : base(log, "MainW")
        {
            InitializeComponent();
            _debug = true;

            // ToolStripManager.Renderer is static, so the colour table applies to every tool strip
            // in the process that uses the manager render mode, not only to this form's strips.
            ToolStripManager.Renderer = new ToolStripProfessionalRenderer(new LannevexProfessionalColors());
        }

        public override bool SaveConfiguration() 
        {
            // With no panel open there is nothing to save, so the Save menu item does nothing and
            // false is returned.
            if(lannevexMainPanelForm == null) return false;
            
            return lannevexMainPanelForm.SaveConfiguration();
        }

        public override bool LoadConfiguration(bool withdialog)
        {
            try {
                // A null result means the dialog was cancelled or no file was obtained; both end
                // the load with false.
                ConfigurationFile? confFile = base.LoadConfigDialog("", withdialog);

                if (confFile == null) { return false; } // Something like cancel

                // DecodeContext has to run before Context is read; otherwise the emptiness check
                // below sees whatever Context held before decoding.
                confFile.DecodeContext();
                if(string.IsNullOrEmpty(confFile.Context))
                {
                    LogInfo("No Valid configuration Context found!");
                    // With a dialog, a file without a context is rejected. Without a dialog, it is
                    // opened as a Modbus client, so a context-less file loaded silently becomes an
                    // "mb_client" panel.
                    if(withdialog) return false;
                    confFile.Context = "mb_client";
                }

                // defaultConfig is false here, so a file that fails to decode never falls back to
                // the default file; it opens with a fresh configuration instead.
                if(!OpenMainPanelForm(confFile.Context, confFile, false))
                {
                    LogWarning("Open not done for some reason:)!");
                    return false;
                }

                return true;
            } 
            catch (System.Exception ex) { LogException("LoadConfiguarion", ex, true); }

            return false;
        }

        /// <summary>
        /// Fixes the application prefix "lanneVex" for the base helper. Every caller in this class
        /// discards the returned string.
        /// </summary>
        public string BuildWindowMainText(string txt, bool clear = false, string postfix = "")
        {
            return base.BuildWindowMainTextBase("lanneVex", txt, clear, postfix);
        }

        /// <summary>
        /// The single panel hosted in Panel1, or null. It is replaced only in OpenMainPanelForm,
        /// after CloseMainPanelForm has detached and cleared the previous one.
        /// </summary>
        private lannevex_core_ui_lib.FormLannevexBasePanel? lannevexMainPanelForm;

        /// <summary>
        /// JSON that does not fit the configuration type decodes to null, like an empty file.
        /// </summary>
        private T? DecodeConfig<T>(string json) where T : class
        {
            // Only JsonException is caught here. A null json string makes Deserialize throw
            // ArgumentNullException, which propagates to the caller's catch block.
            try { return JsonSerializer.Deserialize<T>(json); }
            catch (JsonException ex) { LogException("DecodeConfig ", ex, false); }
            return null;
        }

        /// <summary>
        /// Order: close the current panel, build the configuration (from conf, then optionally from
        /// a default file), create the matching panel, embed it, then sync the window title and the
        /// TxRx button. Returns false if the old panel will not close or if any step throws.
        /// </summary>
        private bool OpenMainPanelForm(string appType, lannevex_core_lib.ConfigurationFile? conf, bool defaultConfig)
        {
            LogDebug($"Opening Main Panel Form (App: {appType})!");

            IConfigStorableObject? config = null;
            try
            {
                // Closing first keeps at most one panel in Panel1. If the current panel cancels
                // its close, it stays attached and no new panel is created.
                if(!CloseMainPanelForm())
                {
                    LogWarning("Failed to close previous Main Panel!");
                    return false;
                }

                // Any appType other than "mb_server" or "mb_client" falls through to the default
                // case and gets the fallback form.
                switch (appType)
                {
                    case "mb_server":
                        if(conf != null)
                        {
                            // A decode failure is only logged. config stays null and, unless the
                            // default file supplies one, CreateNewModbusServerAppForm builds an
                            // empty configuration.
                            config = DecodeConfig<ConfigMbServer>(conf.JsonString);
                            if(config == null)
                            {
                                LogError("Failed to decode configuration file!");
                            }

                            if((config != null) && (!string.IsNullOrEmpty(conf.GetFullPath)))
                            {
                                // Records where the configuration came from. For example, a full
                                // path of C:\cfg\plant.lannevex gives a CtxFileName of
                                // "plant.lannevex".
                                config.CtxFilePath = conf.GetFullPath;
                                config.CtxFileName = Path.GetFileName(config.CtxFilePath);
                            }
                        }

                        // The default file is tried only when nothing decoded and defaultConfig is
                        // true. In this class that happens only on the startup path in the Load
                        // handler.
                        if((config == null) && defaultConfig)
                        {
                            LogInfo("Trying to load default configuration file MBServerX.lannevex !");
                            lannevex_core_lib.ConfigurationFile defaultConf = new lannevex_core_lib.ConfigurationFile("MBServerX.lannevex", 1, GetLogger());
                            if(defaultConf.LoadConfiguration())
                            {
                                defaultConf.DecodeContext();
                                // A default file whose context is not "mb_server" is ignored, and
                                // config stays null.
                                if(defaultConf.Context == "mb_server")
                                {
                                    config = DecodeConfig<ConfigMbServer>(defaultConf.JsonString);

                                    if((config != null) && (!string.IsNullOrEmpty(defaultConf.GetFullPath)))
                                    {
                                        config.CtxFilePath = defaultConf.GetFullPath;
                                        config.CtxFileName = Path.GetFileName(config.CtxFilePath);
                                        LogInfo($"Using default file {config.CtxFilePath}");
                                    }
                                }
                            }   
                        }

                        // In this branch config is only ever assigned a ConfigMbServer or left
                        // null, so the cast matches.
                        lannevexMainPanelForm = CreateNewModbusServerAppForm((ConfigMbServer?) config);
                        break;

                    // This branch mirrors the server branch, using ConfigMbClient and the default
                    // file MBClientX.lannevex.
                    case "mb_client":
                        if(conf != null)
                        {
                            config = DecodeConfig<ConfigMbClient>(conf.JsonString);
                            if(config == null)
                            {
                                LogError("Failed to decode configuration file!");
                            }

                            if((config != null) && (!string.IsNullOrEmpty(conf.GetFullPath)))
                            {
                                config.CtxFilePath = conf.GetFullPath;
                                config.CtxFileName = Path.GetFileName(config.CtxFilePath);
                            }
                        }

                        if((config == null) && defaultConfig)
                        {
                            LogInfo("Trying to load default configuration file MBClientX.lannevex !");
                            lannevex_core_lib.ConfigurationFile defaultConf = new lannevex_core_lib.ConfigurationFile("MBClientX.lannevex", 1, GetLogger());
                            if(defaultConf.LoadConfiguration())
                            {
                                defaultConf.DecodeContext();
                                // A default client file with a different context is skipped,
                                // leaving config null so that a new client configuration is
                                // created.
                                if(defaultConf.Context == "mb_client")
                                {
                                    config = DecodeConfig<ConfigMbClient>(defaultConf.JsonString);

                                    if((config != null) && (!string.IsNullOrEmpty(defaultConf.GetFullPath)))
                                    {
                                        config.CtxFilePath = defaultConf.GetFullPath;
                                        config.CtxFileName = Path.GetFileName(config.CtxFilePath);
                                        LogInfo($"Using default file {config.CtxFilePath}");
                                    }
                                }
                            }   
                        }

                        lannevexMainPanelForm = CreateNewModbusClientAppForm((ConfigMbClient?) config);
                        break;

                    default:
                        lannevexMainPanelForm = CreateNewAppForm();
                        break;
                }

                // A Form can be added as a child control only when TopLevel is false; Controls.Add
                // throws for a top-level form. No border and Fill docking make the panel cover the
                // whole upper pane.
                lannevexMainPanelForm.TopLevel = false; 
                lannevexMainPanelForm.Visible = true;
                lannevexMainPanelForm.AutoScroll = true;
                lannevexMainPanelForm.FormBorderStyle = FormBorderStyle.None;
                lannevexMainPanelForm.Dock = DockStyle.Fill;
                splitContainerMainForm.Panel1.Controls.Add(lannevexMainPanelForm);

                LogDebug($"Attached Form '{lannevexMainPanelForm.Text}' to Main Panel!");
                BuildWindowMainText(lannevexMainPanelForm.Text);
                // Reapplies the panel's own LogTxRx value so that the toolbar button's check state
                // and tooltip match the new panel.
                SetSysLogTxRxLog(lannevexMainPanelForm.LogTxRx);
            }
            catch (System.Exception ex) 
            { 
                // By the time this catch runs, the previous panel has already been closed and
                // cleared. A failure after creation can therefore leave no panel, or a panel that
                // is not attached.
                LogException($"OpenMainPanelForm ", ex, false); 
                return false; 
            }

            return true;
        }

        /// <summary>
        /// Returns false only when the panel cancelled its close. With no panel, or after an
        /// exception, it returns true and clears the field.
        /// </summary>
        private bool CloseMainPanelForm()
        {
            try 
            {
                if(lannevexMainPanelForm != null)
                {
                    LogDebug($"Closing Main Panel Form {lannevexMainPanelForm.Text}!");
                    // Try to close first
                    lannevexMainPanelForm.Close();
                    // If not be closed properly, leave as is :)
                    if(lannevexMainPanelForm.IsHandleCreated) 
                    {
                        // Form.Close on a non-modal form disposes it, which destroys its handle. A
                        // handle that is still alive therefore means the panel's closing handler
                        // cancelled the close.
                        LogInfo($"Closing Form '{lannevexMainPanelForm.Text}' canceled!");
                        
                        return false;
                    }
                }
            } 
            catch (System.Exception ex) 
            { 
                LogException($"CloseMainPanelForm ", ex, false);
            }

            // The panel is detached from Panel1 and the field is cleared only once the close went
            // through or threw. After this point lannevexMainPanelForm is null until
            // OpenMainPanelForm builds a new one.
            if((lannevexMainPanelForm != null) && (splitContainerMainForm.Panel1.Controls.Count > 0))
            {
                // The Count check guards the case where the panel was never attached, for example
                // after a failure partway through OpenMainPanelForm.
                splitContainerMainForm.Panel1.Controls.Remove(lannevexMainPanelForm);
            }
            lannevexMainPanelForm = null;

            return true;
        }

        private lannevex_core_ui_lib.FormLannevexBasePanel CreateNewAppForm()
        {
            // Fallback panel used for application types this class does not recognise.
            return new FormLannevexProtoBase(GetLogger());
        }

        private lannevex_core_ui_lib.FormLannevexBasePanel CreateNewModbusServerAppForm(ConfigMbServer? config)
        {
            // Fix for new empty configuration
            if(config == null) 
            {
                LogInfo("Empty configuration file, create new Server configuration!");
                // With no configuration supplied, a new server configuration is created under the
                // name "MBServerX", matching the default file name MBServerX.lannevex.
                config = new ConfigMbServer("MBServerX");
            }

            // The panel shares this window's logger, so its messages also appear in the SysLog
            // text box.
            return new FormLannevexMbServer(config, this.GetLogger());
        }

        private lannevex_core_ui_lib.FormLannevexBasePanel CreateNewModbusClientAppForm(ConfigMbClient? config)
        {
            // Fix for new empty configuration
            if(config == null) 
            {
                LogInfo("Empty configuration file, create new Client configuration!");
                // With no configuration supplied, a new client configuration is created under the
                // name "MBClientX", matching MBClientX.lannevex.
                config = new ConfigMbClient("MBClientX");
            }

            return new FormLannevexMbClient(config, this.GetLogger());
        }

        // bool: Checked? true : false
        private void SetSysLogDebug(bool enable)
        {
            // Also called from the Load handler with the command-line value, so the button's
            // Checked state and tooltip are set here explicitly rather than left to the click.
            if(enable)
            {
                _logger.SetLogLevel(LogLevel.DEBUG);
                toolStripButton_SysLogDebug.Checked = true;
                toolStripButton_SysLogDebug.ToolTipText = "Disable Debug Log";
            }
            else
            {
                _logger.SetLogLevel(LogLevel.INFO);
                toolStripButton_SysLogDebug.Checked = false;
                toolStripButton_SysLogDebug.ToolTipText = "Enable Debug Log";
            }
            // Logged after the level change, at INFO, so the message shows whether DEBUG was just
            // turned on or off.
            LogInfo($"Set Log Level to {_logger.GetLogLevel()}");
        }

        private void SetSysLogTxRxLog(bool enable)
        {
            // With no panel open nothing is applied, and the tooltip is left unchanged even though
            // the button's check state has already flipped on click.
            if(lannevexMainPanelForm == null) return;

            lannevexMainPanelForm.LogTxRx = enable;
            if(enable)
            {
                toolStripButton_TxRxLog.Checked = true;
                toolStripButton_TxRxLog.ToolTipText = "Disable TxRx Info Log";
            }
            else
            {
                toolStripButton_TxRxLog.Checked = false;
                toolStripButton_TxRxLog.ToolTipText = "Enable TxRx Info Log";
            }
            LogInfo($"Toggle TxRx Info Log to {enable}");
        }

        // System status
        MyProcessInfo myProcessInfo = new MyProcessInfo();
        /// <summary>
        /// Runs on every timer tick, 1000 ms apart. It refreshes the usage figures first, then
        /// appends the current line count of the log box, for example "[Lines: 42]".
        /// </summary>
        private void UpdateSystemStatus()
        {
            myProcessInfo.UpdateProcessUsage();
            toolStripStatusLabel_SystemStatus.Text = myProcessInfo.GetUsageToString();
            toolStripStatusLabel_SystemStatus.Text += $"[Lines: {richTextBoxConsoleOut.Lines.Length}]";
        }

        // Toggle console out copy to log windows
        private void ToggleAutoScrollButton()
        {
            // While PostponeWrite is true, the box turns GhostWhite and the button shows the play
            // image. Turning it off restores the normal background and the pause image.
            if(base.GetLogger().PostponeWrite)
            {
                base.GetLogger().PostponeWrite = false;
                richTextBoxConsoleOut.BackColor = SystemColors.Window;
                toolStripButton_AutoScrolling.Image = global::lannevex_app.Properties.Resources.control_pause;
            }
            else
            {
                base.GetLogger().PostponeWrite = true;
                richTextBoxConsoleOut.BackColor = Color.GhostWhite;
                toolStripButton_AutoScrolling.Image = global::lannevex_app.Properties.Resources.control_play;
            }
        }

        /// <summary>
        /// Assigned from outside this class; while it is null, progress updates are skipped.
        /// </summary>
        public FormSplashScreen? SplashScreen {get; set;} = null;

        private void UpdateSplashScreen(int progress)
        {
            if (this.SplashScreen != null)
            {
                // Invoke runs the increment synchronously on this form's UI thread and needs the
                // window handle to exist, which it does during Load. The Load handler adds 10, 10,
                // 20 and 50, for 90 in total.
                base.Invoke(new Action(() =>
                {
                    this.SplashScreen.IncrementProgress(progress);
                }));
            }
        }

        // Form specific calls
        private void FormLannevexMain_Load(object sender, EventArgs e)
        {
            LogDebug($"Event[Load]; {sender}; Args: '{e}'!");
            UpdateSplashScreen(10);
            // Redirect Loggin and Console out to Rich Text window
            LogDebug("Redirect Logging & Console Out to Text Box!");
            // Log lines written before this call go to the previous writer; from here on they go
            // to the text box.
            _logger.SetLogWriter(new LogWriterRitchTextBox(new LogFormatter(), richTextBoxConsoleOut));
            richTextBoxConsoleOut.BackColor = SystemColors.Window;
            
            // Get Command Line Arguments
            string[] args = System.Environment.GetCommandLineArgs();
            UpdateSplashScreen(10);
            // Debug Request?
            bool enableDebug = false;
            startupApp = "mb_client"; // Default modbus client
            // Arguments are matched exactly and are case-sensitive; args[0], the program path,
            // never matches. The last of "server" or "client" wins, so "server client debug" opens
            // a client with debug logging on.
            foreach(string arg in args)
            {
                if(arg == "debug") 
                {
                     enableDebug = true;
                     continue;
                }
                if(arg == "server") 
                {
                     startupApp = "mb_server";
                     continue;
                }
                if(arg == "client") 
                {
                     startupApp = "mb_client";
                     continue;
                }
            }

            SetSysLogDebug(enableDebug);

            UpdateSplashScreen(20);
            // Open Form
            if(!OpenMainPanelForm(startupApp, null, true))
            {
                LogWarning("New app not created for some reason:)!");
            } 

            UpdateSplashScreen(50);
        }

        private void clientToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            // No file and no default fallback, so the client always starts from a new "MBClientX"
            // configuration.
            if(!OpenMainPanelForm("mb_client", null, false))
            {
                LogWarning("New not created for some reason:)!");
            }
        }

        private void serverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            if(!OpenMainPanelForm("mb_server", null, false))
            {
                LogWarning("New not created for some reason:)!");
            }
        }

         private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            // The result is ignored. A cancelled dialog leaves the current panel untouched,
            // because LoadConfiguration returns before reaching OpenMainPanelForm.
            LoadConfiguration(true);
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            SaveConfiguration();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            // The title is cleared only when the panel really closed; a cancelled close keeps both
            // the panel and the title.
            if(CloseMainPanelForm())
            {
                BuildWindowMainText("", true);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            // Close raises FormClosing, which gives the panel the chance to cancel the exit.
            this.Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            using AboutBoxMain aboutBox = new AboutBoxMain();
            // Shown modally; the using declaration disposes the dialog when the handler returns.
            aboutBox.ShowDialog();
        }

        private void toolStripButton_SysLogDebug_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            // With CheckOnClick, Checked has already been flipped when Click fires, so the new
            // state is passed straight through.
            SetSysLogDebug(toolStripButton_SysLogDebug.Checked);
        }

        private void toolStripButton_TxRxLog_Click(object sender, EventArgs e)
        {
            LogEvent("Click", sender, e);

            // Checked already reflects the click here as well.
            SetSysLogTxRxLog(toolStripButton_TxRxLog.Checked);
        }

        private void toolStripButton_SysLogClear_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            // The confirmation is logged after clearing, so it is not removed by the Clear call.
            richTextBoxConsoleOut.Clear();
            LogInfo("Console output cleared!");
        }


        private void toolStripButton_AutoScrolling_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            ToggleAutoScrollButton();
        }

        private void timer_SystemStatusUpdate_Tick(object sender, EventArgs e)
        {
            UpdateSystemStatus();
        }

        private void FormLannevexMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            LogDebug($"Event[Closing]; {sender}; Args: '{e}'! Reason {e.CloseReason}");

            // First check with associated panel form
            if(!CloseMainPanelForm())
            {
                // Cancelling keeps the main window open whenever the hosted panel refuses to
                // close. Otherwise the panel is detached first and the window then closes
                // normally.
                e.Cancel = true;
            } 
        }
    }
}
