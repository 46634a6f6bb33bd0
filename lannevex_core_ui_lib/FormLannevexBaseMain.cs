/*
 * Embeds one child form in the top pane of a split layout and shows log output in a read-only rich
 * text box in the bottom pane. On load, the logger's writer is swapped for one that writes to the
 * text box, the log level is set from the command line, and a panel form is opened. On closing,
 * the panel form is closed first and the earlier writer is restored. Open, Close and form closing
 * all go through CloseMainPanelForm. A one-second timer refreshes the status label with process
 * usage and the log line count.
 */
namespace lannevex_core_ui_lib
{
    using lannevex_core_lib;

    public partial class FormLannevexBaseMain : FormLannevexBase
    {
        /// <summary>
        /// Writer the logger used before Load redirected it to the text box. FormClosing restores
        /// it only when it is set; otherwise the logger stays stopped.
        /// </summary>
        private ILogWriter? tempOldLogWriter;
        private MyProcessInfo myProcessInfo;
        /// <summary>
        /// The form embedded in Panel1, or null when none is open. OpenMainPanelForm sets it and
        /// CloseMainPanelForm clears it.
        /// </summary>
        private FormLannevexBase? lannevexMainPanelForm;

        public FormLannevexBaseMain()
        {
            _logName = "MainW";
            InitializeComponent();

            // Must exist before the first timer tick, because UpdateSystemStatus reads it.
            myProcessInfo = new MyProcessInfo();

            LogTrace($"Initialize '{Text}' Components done!");
        }

        public FormLannevexBaseMain(Logger log, string logName = "MainW")
            : base(log, logName)
        {
            InitializeComponent();

            myProcessInfo = new MyProcessInfo();

            LogTrace($"Initialize '{Text}' Components done!");
        }

        /// <summary>
        /// Delegates to the embedded form and returns false when no form is open.
        /// </summary>
        public override bool SaveConfiguration()
        {
            if (lannevexMainPanelForm != null)
            {
                return lannevexMainPanelForm.SaveConfiguration();
            }

            return false;
        }


        /// <summary>
        /// Returns false only when the child still has a handle after Close, which the code takes
        /// to mean its closing was cancelled. An exception is logged, and the form is still
        /// detached and dropped.
        /// </summary>
        protected virtual bool CloseMainPanelForm()
        {
            // Close
            try
            {
                if (lannevexMainPanelForm != null)
                {
                    LogDebug($"Closing Main Panel Form {lannevexMainPanelForm.Text}!");
                    lannevexMainPanelForm.Close();
                    if (lannevexMainPanelForm.IsHandleCreated)
                    {
                        LogInfo($"Closing Form '{lannevexMainPanelForm.Text}' canceled!");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Not a problem
                LogException("CloseMainPanelForm ", e, false);
            }

            // Detach from Main Panel
            if (lannevexMainPanelForm != null && splitContainerMainForm.Panel1.Controls.Count > 0)
            {
                splitContainerMainForm.Panel1.Controls.Remove(lannevexMainPanelForm);
            }

            // Cleared even when Close threw, so the next open starts from an empty panel.
            lannevexMainPanelForm = null;
            return true;
        }

        /// <summary>
        /// Closes the current child first and creates nothing if that close is cancelled. Any
        /// exception while creating or attaching the new form is logged and makes the method return
        /// false.
        /// </summary>
        protected virtual bool OpenMainPanelForm(string appType)
        {
            LogDebug("Opening Main Panel Form (New Client)!");

            try
            {
                // Close old app
                if (!CloseMainPanelForm())
                {
                    // Closing canceled
                    return false;
                }

                // Open & Attach new one
                lannevexMainPanelForm = CreateNewAppForm();
                // WinForms refuses to add a top-level form to another control's Controls
                // collection, so this must happen before the Add below.
                lannevexMainPanelForm.TopLevel = false; //Set TopLevel to false to embed it.
                lannevexMainPanelForm.Visible = true;
                lannevexMainPanelForm.AutoScroll = true;
                lannevexMainPanelForm.FormBorderStyle = FormBorderStyle.None;
                lannevexMainPanelForm.Dock = DockStyle.Fill;
                splitContainerMainForm.Panel1.Controls.Add(lannevexMainPanelForm);
                LogDebug($"Attached Form '{lannevexMainPanelForm.Text}' to Main Panel!");

                BuildWindowMainText(lannevexMainPanelForm.Text);
            }
            catch (Exception e)
            {
                LogException("OpenMainPanelForm ", e, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Override point that supplies the embedded form. The base version returns a plain
        /// FormLannevexBase that shares this form's logger.
        /// </summary>
        protected virtual FormLannevexBase CreateNewAppForm()
        {
            return new FormLannevexBase(GetLogger(), "BaseF");
        }

        protected virtual string BuildWindowMainText(string txt, bool clear = false)
        {
            return BuildWindowMainTextBase("lanneVex", txt, clear, "");
        }


        // ----------------------------------------------------
        // Event Implementations:

        private void FormLannevexMain_Load(object sender, EventArgs e)
        {
            LogDebug($"Event[Load]; {sender}; Args: '{e}'!");

            LogDebug($"Redirect Logging & Console Out to Text Box!");
            // The writer swap happens while the logger is stopped. The old writer is kept so that
            // FormClosing can put it back.
            _logger.Stop("Logger");
            tempOldLogWriter = _logger.GetLogWriter();
            _logger.SetLogWriter(new LogWriterRitchTextBox(new LogFormatter(), richTextBoxConsoleOut));
            _logger.Start("Logger");

            // Set Default Debug mode from console:
            var cargs = Environment.GetCommandLineArgs();
            // Any argument exactly equal to "debug" (case-sensitive) selects DEBUG; otherwise the
            // level is INFO. For example, "app debug" gives DEBUG and "app Debug" gives INFO.
            var debugOn = false;
            foreach (var carg in cargs)
            {
                if (carg == "debug")
                {
                    debugOn = true;
                }
            }
            SetSysLogDebug(debugOn);

            // Load opens a panel form at once, so the window starts with content.
            if (!OpenMainPanelForm("mb_client"))
            {
                LogWarning("New app not created for some reason:)!");
            }
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // New only logs the click.
            LogTrace($"Event[Click]; {sender}; Args: '{e}'!");
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            if (!OpenMainPanelForm("mb_client"))
            {
                LogWarning("Open not done for some reason:)!");
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");

            SaveConfiguration();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");
            // The title is cleared whatever CloseMainPanelForm returns.
            CloseMainPanelForm();
            BuildWindowMainText("", true);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");
            // Close raises FormClosing, which can still cancel the exit.
            Close();
        }

        private void toolStripButton_SysLogDebug_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");
            // With CheckOnClick, Checked has already flipped before Click fires, so this passes
            // the new state.
            SetSysLogDebug(toolStripButton_SysLogDebug.Checked);
        }

        /// <summary>
        /// Keeps the button's check state in step with the level, whether the level was set from
        /// the command line or from the button.
        /// </summary>
        private void SetSysLogDebug(bool enable)
        {
            if (enable)
            {
                _logger.SetLogLevel(LogLevel.DEBUG);
                toolStripButton_SysLogDebug.Checked = true;
            }
            else
            {
                _logger.SetLogLevel(LogLevel.INFO);
                toolStripButton_SysLogDebug.Checked = false;
            }
            LogInfo($"Set Log Level to {_logger.GetLogLevel()}");
        }

                private void toolStripButton_SysLogClear_Click(object sender, EventArgs e)
        {
            LogDebug($"Event[Click]; {sender}; Args: '{e}'!");
            // The LogInfo below then goes into the emptied box through the redirected writer.
            richTextBoxConsoleOut.Clear();
            LogInfo("Console output cleared!");
        }

        private void timer_SystemStatusUpdate_Tick(object sender, EventArgs e)
        {
            // Update UI
            UpdateSystemStatus();
        }

       private void UpdateSystemStatus()
       {
            // update process info
            myProcessInfo.UpdateProcessUsage();
            // update UI
            toolStripStatusLabel_SystemStatus.Text = myProcessInfo.GetUsageToString();
            // Appends the log box's current line count after the usage text.
            toolStripStatusLabel_SystemStatus.Text += $"[Lines: {richTextBoxConsoleOut.Lines.Length}]";
        }

        private void FormLannevexMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            LogDebug($"Event[Closing]; {sender}; Args: '{e}'! Reason {e.CloseReason}");

            // If the panel form refuses to close, the whole window close is cancelled and the
            // logger is not switched back.
            if (!CloseMainPanelForm())
            {
                // Closing canceled
                e.Cancel = true;
                return;
            }

            // Reset Back Log to console:
            _logger.Stop("Logger");
            if (tempOldLogWriter != null)
            {
                _logger.SetLogWriter(tempOldLogWriter);
                _logger.Start("Logger");
            }
        }

    }
}
