/*
 * Runs a Modbus client session inside a panel. A tree on the left lists the saved plain commands
 * and command sets of the client configuration, and the right panel embeds one editor form that
 * runs commands through the current ModbusClient. Loading a file deserializes JSON into
 * _configClient, and LoadClientFromConfig then stops and disposes any initialized client, builds a
 * new one, registers its callbacks and refills the tree. Client callbacks are marshalled to the UI
 * thread with Invoke and drive the toolbar buttons, the status bar and the embedded editor. The
 * Add button stores the editor's command or set into the configuration and the tree, and closing
 * the form stops and disposes the client.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Windows.Forms;
using FENSALIX = WinFormCCCextLib;

using RAD = lannevex_core_lib;
using RLOG = lannevex_core_lib.Logger;
using RUI = lannevex_core_ui_lib;

using dalvaria;

namespace lannevex_app
{
    public partial class FormLannevexMbClient : RUI.FormLannevexBasePanel
    {
        /// <summary>
        /// Configuration most recently handed in or loaded from file; Load and LoadConfiguration
        /// pass it to LoadClientFromConfig to build a client. The Config property does not read
        /// this field but the current client's own configuration.
        /// </summary>
        ConfigMbClient _configClient;

        /// <summary>
        /// The live client. LoadClientFromConfig disposes it and assigns a new instance, so any
        /// reference kept across a configuration load points at a disposed object; the embedded
        /// editor is handed the new instance through its MbClient property.
        /// </summary>
        protected ModbusClient mbClient = null;

        /// <summary>
        /// Root of the plain commands from Config.CmdSet. Null until Load creates it;
        /// LoadModbusCommands and the Add methods check for null before use. Its Tag is null, so
        /// the double-click, right-click and delete handlers ignore it.
        /// </summary>
        protected TreeNode treeViewCommandNode = null;
        /// <summary>
        /// Root of the command sets from Config.CmdSetDict; each child node holds one set, and that
        /// set's commands are its own children.
        /// </summary>
        protected TreeNode treeViewCmdSetNode = null;

        /// <summary>
        /// The single editor form embedded in the right split panel, either a FormLannevexCommand
        /// or a FormLannevexCommandSet. Running, connecting, interface configuration and response
        /// display all go through it; it stays null until Load opens a blank command.
        /// </summary>
        protected FormLannevexCmdBase formLannevexWorkCommand;

        // Public ...

        public ConfigMbClient Config { get => mbClient.Config; }

        /// <summary>
        /// Forwards to the current client, so the setting belongs to that instance;
        /// LoadClientFromConfig sets it to true on every new client regardless of the value set
        /// before.
        /// </summary>
        public override bool LogTxRx
        {
            get => mbClient.LogTxRx;
            set => mbClient.LogTxRx = value;

        }

        /// <summary>
        /// Targets collected from loaded commands, checked by GetUID before adding; handed to each
        /// editor form when it is opened.
        /// </summary>
        public IDictionary<string, ConfigInterface> CmdTargetList { get => Config.TargetList; }

        /// <summary>
        /// Stand-alone constructor: builds a default configuration named "MBClientX" and a client
        /// for it. No callbacks are registered on this client; Load replaces it through
        /// LoadClientFromConfig.
        /// </summary>
        public FormLannevexMbClient() : base()
        {
            // The parameterless base constructor receives no log name, so the name is assigned
            // directly here.
            _logName = "MbClientF";

            InitializeComponent();
            _debug = true;

            _configClient = new ConfigMbClient("MBClientX");
            mbClient = new ModbusClient(_configClient, GetLogger(), "MbTmpApp");


            formLannevexWorkCommand = null;

        }
        /// <summary>
        /// Hosted constructor: uses the caller's logger, log name and configuration. As with the
        /// other constructor, the client built here has no callbacks and is replaced in Load.
        /// </summary>
        public FormLannevexMbClient(ConfigMbClient config, RLOG log, string logName = "MbClientF") : base(log, logName)
        {

            InitializeComponent();

            _debug = true;

            _configClient = config;

            mbClient = new ModbusClient(_configClient, GetLogger(), "MbTmpApp");


            formLannevexWorkCommand = null;

        }

        // ---------------------------
        // INTERNAL METHODES
        // ---------------------------

        public void ClearStats(bool errors)
        {
            // With errors true ResetAllValues is called; with false only ResetCouterValues, the
            // variant the Clear Counter button uses.
            LogTrace("Clear Statistic information! Including Error " + errors, "ClearStats");

            if (errors)
            {
                mbClient.Counter.ResetAllValues();
            }
            else
            {
                mbClient.Counter.ResetCouterValues();
            }
        }

        public override bool SaveConfiguration()
        {

            // Writes the current Config through the save dialog; see saveConfiguration.
            return saveConfiguration();
        }
        public override bool LoadConfiguration(bool withdialog)
        {

            // The && short-circuits: if reading or decoding the file fails, the running client is
            // left untouched; only on success is it torn down and rebuilt from the newly
            // deserialized _configClient.
            return loadConfiguration(withdialog) && LoadClientFromConfig(_configClient);
        }

        public string BuildWindowMainText(string txt, bool clear = false, string postfix = "")
        {
            // The title is composed by the base class with the "MB Client" prefix; the composed
            // string is returned to the caller whether or not a parent exists.
            var ret = BuildWindowMainTextBase("MB Client", txt, clear, postfix);

            if (ParentForm != null)
            {


                // A hosting FormLannevexMain rebuilds its own title from this form's Text, not
                // from ret; a parent of any other type gets no update.
                if (ParentForm is FormLannevexMain)
                {
                    ((FormLannevexMain)ParentForm).BuildWindowMainText(Text, clear);
                }
            }

            return ret;
        }

        /// <summary>
        /// Keeps three things in step: the base modified flag, Config.IsModified, which
        /// closingMbClientForm checks before asking to discard, and the Save button, which is
        /// enabled only while modified. A hosting FormLannevexMain is then told to refresh its own
        /// marker.
        /// </summary>
        public override void SetIsModifiedText(bool clear = false)
        {
            base.SetIsModifiedText(clear);

            // Config reads through mbClient, so the flag lands on the current client's
            // configuration; after a reload the new configuration carries its own value.
            Config.IsModified = _isModified;
            toolStripButton_SaveConfig.Enabled = _isModified;

            if (ParentForm != null)
            {
                if(ParentForm is FormLannevexMain)
                {
                    ((FormLannevexMain)ParentForm).SetIsModifiedText(clear);
                }

            }
        }


        /// <summary>
        /// Rebuilds the client session from config: stops and disposes an initialized client,
        /// builds a new ModbusClient with callbacks, hands it to the open editor, refills both tree
        /// roots and retitles the window. Returns false only when an exception escapes these steps;
        /// steps already done before the exception are not undone.
        /// </summary>
        protected bool LoadClientFromConfig(ConfigMbClient config)
        {
            
            LogTrace("Loading Client Configuration " + config + "!", "LoadClientFromConfig");

            // A failure in this block is logged and returns false, so LoadConfiguration does not
            // report success when the client was not rebuilt.
            try
            {
                //Clear old Connection !!
                if (mbClient.IsInitialized)
                {
                    LogWarning("Previous Client already in use! Killing now!", "LoadClientFromConfig");

                    // Only a thread in RUN is stopped here, waiting up to 1000 for it; any other
                    // state goes straight to Dispose.
                    if (mbClient.GetContextThreadStatus() == RAD.ExecState.RUN)
                    {
                        mbClient.StopContexThread(1000);
                    }

                    // Handlers are detached from the old client before Dispose, so the old
                    // instance no longer holds references to this form's methods.
                    UnregisterMbClientCallbacks();
                    mbClient.Dispose();

                }

                // From here on, Config reads through the new client, because Config returns
                // mbClient.Config. Until mbClient is replaced below it still returns the old
                // client's configuration.
                _configClient = config;

                // Setting the text raises textBox_Name_TextChanged when the value differs; that
                // handler returns at once while events are suspended, as they are during Load.
                textBox_Name.Text = config.Name;

                // The new client must exist before RegisterMbClientCallbacks, because that method
                // attaches to whatever mbClient holds at the time of the call.
                mbClient = new ModbusClient(_configClient, GetLogger(), "MbApp");
                RegisterMbClientCallbacks();
                mbClient.LogTxRx = true;
                // The editor keeps its own client reference; without this line it would go on
                // using the disposed instance.
                if (formLannevexWorkCommand != null)
                {
                    formLannevexWorkCommand.MbClient = mbClient;
                }


                // als tree anzeigen .. und add ..
                LoadModbusCommands();


                // Config now reads the new client's configuration, so the title shows the loaded
                // name.
                BuildWindowMainText(Config.Name);

                // A freshly loaded configuration starts with Save disabled; SetIsModifiedText
                // enables it again on the next change.
                toolStripButton_SaveConfig.Enabled = false;
            }
            catch (Exception e)
            {
                LogException("LoadClientFromConfig(" + config + ")", e);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Clears and refills both tree roots from Config: the entries of Config.CmdSet.Cmds under
        /// Commands, and each set of Config.CmdSetDict with its commands under Command Set. A root
        /// that is still null is skipped, and the method returns true in every case.
        /// </summary>
        protected bool LoadModbusCommands()
        {
            LogTrace("LoadModbusCommands()", "LoadModbusCommands");

            if (treeViewCommandNode != null)
            {
                // Clearing first means a reload does not leave nodes from the previous
                // configuration next to the new ones.
                treeViewCommandNode.Nodes.Clear();

                foreach (KeyValuePair<string, ConfigMbCommand> kvp in Config.CmdSet.Cmds)
                {
                    ConfigMbCommand cmd = kvp.Value;

                    // A command whose name is already under this root is not added a second time;
                    // treeViewAddCommand logs a warning and returns false, which is ignored here.
                    treeViewAddCommand(treeViewCommandNode, cmd);
                    // Targets are checked by GetUID, and only a UID not yet listed is added, so
                    // several commands on the same target add it once.
                    if (!Config.TargetExists(cmd.Target.GetUID()))
                    {
                        LogDebug("Adding Command Target to list: " + cmd.Target, "LoadModbusCommands");
                        Config.AddTarget(cmd.Target);
                    }
                }
                LogDebug("Command Target List: " + Config.TargetList, "LoadModbusCommands");

                treeViewCommandNode.ExpandAll();
            }

            if (treeViewCmdSetNode != null)
            {
                treeViewCmdSetNode.Nodes.Clear();

                foreach (KeyValuePair<string, ConfigMbCmdSet> kvp in Config.CmdSetDict)
                {
                    treeViewAddCmdSet(treeViewCmdSetNode, kvp.Value);
                }

                treeViewCmdSetNode.ExpandAll();
            }

            return true;
        }

        /// <summary>
        /// Refreshes the three status areas from the given client's counters; the parameter hides
        /// the field, so callbacks pass their sender and other callers pass the field. Times use
        /// the "H:m:s" format without padding, e.g. 09:05:07 shows as 9:5:7. Disconnected shows the
        /// disconnect count; connected shows current and total connects plus up time.
        /// </summary>
        protected void UpdateConnectionStatus(ModbusClientBase mbClient)
        {
            LogTrace("UpdateConnectionStatus(" + mbClient + ")", "UpdateConnectionStatus");

            if (!mbClient.IsConnected())
            {
                toolStripStatusLabel_ConnectionStatus.Text =
                    "Disconnected (" + mbClient.Counter.Disconnects + ")"
                    + " ["
                    + mbClient.Counter.ConnectModifiedTimeToString("H:m:s")
                    + "]"
                    ;
            }
            else
            {
                toolStripStatusLabel_ConnectionStatus.Text =
                    mbClient.Counter.CurrentConnects + " Connected (" + mbClient.Counter.Connects + ")"
                    + " ["
                    + mbClient.Counter.ConnectModifiedTimeToString("H:m:s")
                    + ", UpTime: "
                    + mbClient.Counter.ConnectUpTimeToString()
                    + "]";
            }

            // Example: 12 sent, 11 received and 1 error gives "Tx[12] Rx[11] E[1]".
            toolStripStatusLabel_CounterStats.Text =
                "Tx[" + mbClient.Counter.TxMsg + "]"
                + " Rx[" + mbClient.Counter.RxMsg + "]"
                + " E[" + mbClient.Counter.Errors + "]";

            // A status of OK is drawn in normal colours. Its text is replaced only when a status
            // string exists; otherwise the previous text stays.
            if (mbClient.Counter.LastError != ModbusStatusCode.OK)
            {
                toolStripStatusLabel_LastIntfStatus.ForeColor = System.Drawing.Color.Red;
                toolStripStatusLabel_LastIntfStatus.Text = "Error: " + mbClient.Counter.LastError + " : ";
                toolStripStatusLabel_LastIntfStatusStr.ForeColor = System.Drawing.Color.Red;
                toolStripStatusLabel_LastIntfStatusStr.Text = "" + mbClient.Counter.LastErrorStr;

                toolStripStatusLabel_LastIntfStatus.ToolTipText = "" + mbClient.Counter.LastErrorStr;
            }
            else
            {
                toolStripStatusLabel_LastIntfStatus.ForeColor = System.Drawing.SystemColors.WindowText;
                toolStripStatusLabel_LastIntfStatusStr.ForeColor = System.Drawing.SystemColors.WindowText;

                if (!string.IsNullOrEmpty(mbClient.Counter.LastErrorStr))
                {
                    toolStripStatusLabel_LastIntfStatus.Text = "Status: " + mbClient.Counter.LastError + " : ";
                    toolStripStatusLabel_LastIntfStatusStr.Text = "" + mbClient.Counter.LastErrorStr;
                }
            }
        }

        /// <summary>
        /// The status bar is redrawn first, then the status goes to the embedded editor when one is
        /// open; before Load the ?. makes the second step a no-op.
        /// </summary>
        protected void ShowErrorMsg(ModbusStatusCode status, string statusStr)
        {
            LogTrace("ShowErrorMsg(" + status + ", " + statusStr + ")", "ShowErrorMsg");
            UpdateConnectionStatus(mbClient);
            formLannevexWorkCommand?.ShowErrorMsg(status, statusStr);
        }


        /// <summary>
        /// Depth-first search for the node whose command IsSameConfig as cmd. Only the children of
        /// rootNode and of command nodes below it are examined; nodes with any other tag, such as
        /// set nodes, are neither matched nor descended into. Returns null when nothing matches.
        /// </summary>
        private TreeNode TreeNodeFindCmdNode(ConfigMbCommand cmd, TreeNode rootNode)
        {
            foreach (TreeNode tn in rootNode.Nodes)
            {
                if (tn.Tag != null && tn.Tag is RUI.WindowTagRefInfo)
                {
                    RUI.WindowTagRefInfo kvs = (RUI.WindowTagRefInfo)tn.Tag;
                    if (kvs.Tag != null && kvs.Tag is ConfigMbCommand)
                    {
                        if (((ConfigMbCommand)kvs.Tag).IsSameConfig(cmd))
                        {
                            return tn;
                        }
                        else
                        {
                            TreeNode stn = TreeNodeFindCmdNode(cmd, tn);
                            if (stn != null) { return stn; }
                        }
                    }
                }

            }

            return null;
        }
        /// <summary>
        /// Same walk as TreeNodeFindCmdNode, matching on Name only; this is how command names are
        /// kept unique under one parent. Given a root it scans that root's commands, given a set
        /// node it scans that set's commands.
        /// </summary>
        private TreeNode treeNodeFindCmdByName(ConfigMbCommand cmd, TreeNode rootNode)
        {
            foreach (TreeNode tn in rootNode.Nodes)
            {
                if (tn.Tag != null && tn.Tag is RUI.WindowTagRefInfo)
                {
                    RUI.WindowTagRefInfo kvs = (RUI.WindowTagRefInfo)tn.Tag;
                    if (kvs.Tag != null && kvs.Tag is ConfigMbCommand)
                    {
                        if (((ConfigMbCommand)kvs.Tag).Name == cmd.Name)
                        {
                            return tn;
                        }
                        else
                        {
                            TreeNode stn = treeNodeFindCmdByName(cmd, tn);
                            if (stn != null) { return stn; }
                        }
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Name match for set nodes; it descends only into set nodes, never into command children.
        /// Two sets count as the same when their names are equal, the same key Config.CmdSetDict
        /// uses.
        /// </summary>
        private TreeNode treeNodeFindCmdSetByName(ConfigMbCmdSet cmdSet, TreeNode rootNode)
        {
            foreach (TreeNode tn in rootNode.Nodes)
            {
                if (tn.Tag != null && tn.Tag is RUI.WindowTagRefInfo)
                {
                    RUI.WindowTagRefInfo kvs = (RUI.WindowTagRefInfo)tn.Tag;
                    if (kvs.Tag != null && kvs.Tag is ConfigMbCmdSet)
                    {
                        if (((ConfigMbCmdSet)kvs.Tag).Name == cmdSet.Name)
                        {
                            return tn;
                        }
                        else
                        {
                            TreeNode stn = treeNodeFindCmdSetByName(cmdSet, tn);
                            if (stn != null) { return stn; }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the typed finders, this walks every child at every depth and compares each Tag
        /// with Equals, so every node it reaches needs a non-null Tag.
        /// </summary>
        private TreeNode TreeNodeFindNode(Object tag, TreeNode rootNode)
        {
            foreach (TreeNode tn in rootNode.Nodes)
            {
                if (tn.Tag.Equals(tag))
                {
                    return tn;
                }
                else
                {
                    TreeNode stn = TreeNodeFindNode(tag, tn);
                    if (stn != null) { return stn; }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a child for cmd under nodeCmd unless a command with the same Name is found there,
        /// in which case it returns false. The tag's WindowTagRefInfo holds cmd itself, so the tree
        /// and whatever collection also stores cmd share one object.
        /// </summary>
        private bool treeViewAddCommand(TreeNode nodeCmd, ConfigMbCommand cmd)
        {
            TreeNode newTn = treeNodeFindCmdByName(cmd, nodeCmd);
            if (newTn != null)
            {
                LogWarning("Command [" + cmd.Name + "] already available! Change Name to add to list.", "treeViewAddCommand");
                return false;
            }

            newTn = new TreeNode(cmd.Name);
            newTn.Tag = new RUI.WindowTagRefInfo() { Tag = cmd };

            nodeCmd.Nodes.Add(newTn);
            return true;
        }

        /// <summary>
        /// Finds the node by cmd.Name and points its tag at cmd; the node text already equals that
        /// name and is left as is. Returns false, tree unchanged, when no node matches or its tag
        /// is not a WindowTagRefInfo.
        /// </summary>
        private bool treeViewUpdateCommand(TreeNode nodeCmd, ConfigMbCommand cmd)
        {
            TreeNode old = treeNodeFindCmdByName(cmd, nodeCmd);
            if (old == null)
            {
                LogWarning("Command [" + cmd.Name + "] not available! Add it instead of updating.", "treeViewUpdateCommand");
                return false;
            }

            if (!(old.Tag is RUI.WindowTagRefInfo))
            {
                LogWarning("Tree Node [" + cmd.Name + "] not configured! Something went wrong.", "treeViewUpdateCommand");
                return false;
            }

            ((RUI.WindowTagRefInfo)old.Tag).Tag = cmd;
            return true;
        }


        /// <summary>
        /// Adds a set node named after cmdSet with one child per command in it, and registers each
        /// command target not yet listed. Returns false when a set of that name already exists;
        /// duplicate command names inside the set are dropped by treeViewAddCommand.
        /// </summary>
        private bool treeViewAddCmdSet(TreeNode nodeCmd, ConfigMbCmdSet cmdSet)
        {
            TreeNode newTn = treeNodeFindCmdSetByName(cmdSet, nodeCmd);
            if (newTn != null)
            {
                LogWarning("Command Set [" + cmdSet.Name + "] already available! Change Name to add to list.", "treeViewAddCmdSet");
                return false;
            }

            newTn = new TreeNode(cmdSet.Name);
            RUI.WindowTagRefInfo tag = new RUI.WindowTagRefInfo();
            tag.Tag = cmdSet;
            newTn.Tag = tag;

            nodeCmd.Nodes.Add(newTn);

            //  to add all commands that the currnet command set holds
            foreach (KeyValuePair<string, ConfigMbCommand> kvp in cmdSet.Cmds)
            {
                ConfigMbCommand cmd = kvp.Value;

                treeViewAddCommand(newTn, cmd);
                if (!Config.TargetExists(cmd.Target.GetUID()))
                {
                    LogDebug("Adding Command Target to list: " + cmd.Target, "treeViewAddCmdSet");
                    Config.AddTarget(cmd.Target);
                }
            }

            return true;
        }

        /// <summary>
        /// Puts cmd under the set node named like cmdSet: added when no command of that name is
        /// there, otherwise its tag is repointed. Only the tree and the target list change;
        /// AddCommandToConfig updates Config.CmdSetDict itself after a true result, and false comes
        /// only from a missing set node.
        /// </summary>
        private bool treeViewUpdateCmdSet(TreeNode nodeCmd, ConfigMbCmdSet cmdSet, ConfigMbCommand cmd)
        {
            TreeNode newTn = treeNodeFindCmdSetByName(cmdSet, nodeCmd);

            if (newTn == null)
            {
                LogWarning("Command Set [" + cmdSet.Name + "] not available! Add it instead of updating.", "treeViewUpdateCmdSet");
                return false;
            }

            if (treeNodeFindCmdByName(cmd, newTn) == null)
            {
                treeViewAddCommand(newTn, cmd);
            }
            else
            {
                treeViewUpdateCommand(newTn, cmd);
            }

            if (!Config.TargetExists(cmd.Target.GetUID()))
            {
                LogDebug("Adding Command Target to list: " + cmd.Target, "treeViewUpdateCmdSet");
                Config.AddTarget(cmd.Target);
            }

            return true;
        }


        /// <summary>
        /// Replaces the embedded editor with a new FormLannevexCommand for config, wired to the
        /// current client and target list.
        /// </summary>
        private void OpenCommandWorkItem(ConfigMbCommand config)
        {
            if (formLannevexWorkCommand != null)
            {
                CloseCommandWorkItem();
            }

            formLannevexWorkCommand = new FormLannevexCommand(config, CmdTargetList, GetLogger(), "MbCmdMF");

            // A Form needs TopLevel false before it can be added to another control's Controls;
            // without a border and with Dock Fill it covers the right split panel.
            formLannevexWorkCommand.TopLevel = false;
            formLannevexWorkCommand.Visible = true;

            formLannevexWorkCommand.AutoScroll = true;
            formLannevexWorkCommand.FormBorderStyle = FormBorderStyle.None;
            formLannevexWorkCommand.Dock = DockStyle.Fill;
            // The editor runs commands on this form's client; LoadClientFromConfig repoints it
            // when the client is replaced.
            formLannevexWorkCommand.MbClient = mbClient;
            splitContainer_Main.Panel2.Controls.Add(formLannevexWorkCommand);

            // Redraws the status bar at once rather than waiting for the timer, which runs only
            // while a client thread runs.
            UpdateConnectionStatus(mbClient);

            LogDebug("Attached Form '" + formLannevexWorkCommand.Text + "' to Main Panel!", "OpenCommandWorkItem");
        }
        /// <summary>
        /// Same embedding as OpenCommandWorkItem, for a FormLannevexCommandSet; when the open
        /// editor refuses to close, it stays and nothing new is opened.
        /// </summary>
        private void OpenCmdSetWorkItem(ConfigMbCmdSet config)
        {
            if (formLannevexWorkCommand != null)
            {
                if (!CloseCommandWorkItem()) { return; }
            }

            formLannevexWorkCommand = new FormLannevexCommandSet(config, CmdTargetList, GetLogger());

            formLannevexWorkCommand.TopLevel = false;
            formLannevexWorkCommand.Visible = true;

            formLannevexWorkCommand.AutoScroll = true;
            formLannevexWorkCommand.FormBorderStyle = FormBorderStyle.None;
            formLannevexWorkCommand.Dock = DockStyle.Fill;
            formLannevexWorkCommand.MbClient = mbClient;
            splitContainer_Main.Panel2.Controls.Add(formLannevexWorkCommand);

            UpdateConnectionStatus(mbClient);

            LogDebug("Attached Form '" + formLannevexWorkCommand.Text + "' to Main Panel!", "OpenCmdSetWorkItem");
        }


        /// <summary>
        /// Returns true when no editor is open or the open one was closed, removed from the panel,
        /// disposed and cleared. Returns false, leaving the editor in place, when its own closing
        /// logic cancels Close.
        /// </summary>
        private bool CloseCommandWorkItem()
        {
            if (formLannevexWorkCommand == null)
            {
                LogDebug("Close Work Command: Nothing to do!", "CloseCommandWorkItem");
                return true;
            }

            LogDebug("Close Work Command '" + formLannevexWorkCommand.Text + "'!", "CloseCommandWorkItem");
            formLannevexWorkCommand.Close();

            // A window handle still present after Close is treated as a cancelled close.
            if (formLannevexWorkCommand.IsHandleCreated)
            {
                LogInfo("Closing Work Command '" + formLannevexWorkCommand.Text + "' canceled!", "CloseCommandWorkItem");
                return false;
            }

            splitContainer_Main.Panel2.Controls.Remove(formLannevexWorkCommand);
            formLannevexWorkCommand.Dispose();
            formLannevexWorkCommand = null;
            return true;
        }

        private void updateRemoteConnectionInfo()
        {
        }


        /// <summary>
        /// Switches the UI between running and idle. Running disables the interface button and the
        /// tree, turns on the status timer (1000 ms in the designer) and marks the buttons for the
        /// mode; idle reverses all of it. The embedded editor then gets the same call.
        /// </summary>
        private void StartStopEnable(bool start ,ModbusCmdExecMode execMode)
        {
            LogDebug("StartStopEnable(" + start + ", " + execMode + ")", "StartStopEnable");

            if (start)
            {
                toolStripButton_ConfigInterface.Enabled = false;
                treeView_TreePanel.Enabled = false;

                timer_UpdateConnectionStatus.Enabled = true;

                // Connect marks only the Connect button; Cyclic and Once also mark their own run
                // button, which disables the other run button.
                if (execMode == ModbusCmdExecMode.Connect)
                {
                    StartStopConnectUpdateButton(true);
                }
                else if(execMode == ModbusCmdExecMode.Cyclic)
                {
                    StartStopRunCyclicUpdateButton(true);
                    StartStopConnectUpdateButton(true);
                }
                else if (execMode == ModbusCmdExecMode.Once)
                {
                    StartStopRunCmdUpdateButton(true);
                    StartStopConnectUpdateButton(true);
                }
            }
            else
            {
                toolStripButton_ConfigInterface.Enabled = true;
                treeView_TreePanel.Enabled = true;

                timer_UpdateConnectionStatus.Enabled = false;

                // Idle resets all three buttons, which re-enables both run buttons.
                StartStopRunCmdUpdateButton(false);
                StartStopRunCyclicUpdateButton(false);
                StartStopConnectUpdateButton(false);
            }

            if (formLannevexWorkCommand != null)
            {
                formLannevexWorkCommand.StartStopEnable(start, execMode);
            }
        }

        /// <summary>
        /// While cyclic runs, its button reads Stop and Run Once is disabled, so only one run mode
        /// is started from the toolbar at a time; the stop branch enables Run Once again.
        /// </summary>
        private void StartStopRunCyclicUpdateButton(bool start)
        {
            LogTrace("StartStopRunCyclicUpdateButton(" + start + ")", "StartStopRunCyclicUpdateButton");

            if (start)
            {
                toolStripButton_RunCyclic.Checked = true;
                toolStripButton_RunCyclic.Text = "Stop";
                toolStripButton_RunCyclic.Image = Properties.Resources.control_stop_blue;


                toolStripButton_RunCmd.Enabled = false;
            }
            else
            {
                toolStripButton_RunCyclic.Checked = false;
                toolStripButton_RunCyclic.Text = "Run Cyclic";
                toolStripButton_RunCyclic.Image = Properties.Resources.control_play_blue;


                toolStripButton_RunCmd.Enabled = true;
            }
        }

        /// <summary>
        /// Mirror of StartStopRunCyclicUpdateButton: while a single run is active, Run Cyclic is
        /// disabled.
        /// </summary>
        private void StartStopRunCmdUpdateButton(bool start)
        {
            LogTrace("StartStopRunCmdUpdateButton(" + start + ")", "StartStopRunCmdUpdateButton");

            if (start)
            {
                toolStripButton_RunCmd.Checked = true;
                toolStripButton_RunCmd.Text = "Stop";
                toolStripButton_RunCmd.Image = Properties.Resources.control_stop_blue;


                toolStripButton_RunCyclic.Enabled = false;
            }
            else
            {
                toolStripButton_RunCmd.Checked = false;
                toolStripButton_RunCmd.Text = "Run Once";
                toolStripButton_RunCmd.Image = Properties.Resources.control_play_blue;


                toolStripButton_RunCyclic.Enabled = true;
            }
        }


        /// <summary>
        /// Only checked state, text and icon change; the button stays enabled in both states, and
        /// its click goes to the same startStop_ClientThread call either way.
        /// </summary>
        private void StartStopConnectUpdateButton(bool start)
        {
            LogTrace("StartStopConnectUpdateButton(" + start + ")", "StartStopConnectUpdateButton");

            if (start)
            {
                toolStripButton_Connect.Checked = true;
                toolStripButton_Connect.Text = "Disconnect";
                toolStripButton_Connect.Image = Properties.Resources.connect;
            }
            else
            {
                toolStripButton_Connect.Checked = false;
                toolStripButton_Connect.Text = "Connect";
                toolStripButton_Connect.Image = Properties.Resources.disconnect;
            }
        }

        /// <summary>
        /// hide true collapses the tree panel and shows the expand icon, false restores it; the
        /// toolbar click passes the negated current state, so each click flips it.
        /// </summary>
        void SplitContainerToggleTreePanel(bool hide)
        {
            if (hide)
            {
                LogDebug("Hide Tree Panel ...", "SplitContainerToggleTreePanel");
                splitContainer_Main.Panel1Collapsed = true;

                toolStripButton_HideTreePanel.Image = Properties.Resources.application_side_expand;

            }
            else
            {
                LogDebug("Show Tree Panel ...", "SplitContainerToggleTreePanel");
                splitContainer_Main.Panel1Collapsed = false;

                toolStripButton_HideTreePanel.Image = Properties.Resources.application_side_contract;
            }
        }


        // Callback handling
        protected void RegisterMbClientCallbacks()
        {
            // Attaches the four handlers to the current mbClient, so it has to run after a new
            // client is assigned.
            mbClient.OnContextConnectCallback += new ModbusCoreBase.OnContextConnectHandler(mbClient_Connect);
            mbClient.OnContextThreadCallback += new ModbusClient.OnContextThreadHandler(mbClient_Thread);
            mbClient.OnContextThrUpdateCallback += new ModbusClient.OnContextThrUpdateHandler(mbClient_ThrUpdate);

            mbClient.OnModbusCommandCallback += new ModbusClient.OnModbusCommandHandler(mbClient_CmdUpdate);

        }

        protected void UnregisterMbClientCallbacks()
        {
            // Removing through new delegate instances works because delegates for the same method
            // on the same object compare equal. It acts on the current mbClient, so it must run
            // before the field is replaced.
            mbClient.OnContextConnectCallback -= new ModbusCoreBase.OnContextConnectHandler(mbClient_Connect);
            mbClient.OnContextThreadCallback -= new ModbusClient.OnContextThreadHandler(mbClient_Thread);
            mbClient.OnContextThrUpdateCallback -= new ModbusClient.OnContextThrUpdateHandler(mbClient_ThrUpdate);

            mbClient.OnModbusCommandCallback -= new ModbusClient.OnModbusCommandHandler(mbClient_CmdUpdate);

        }

        /// <summary>
        /// Connect or disconnect event. Off the UI thread it calls itself again through Invoke,
        /// which waits until the UI thread has run it; on the UI thread it flips the Connect
        /// button, shows a non-OK status and redraws the status bar from the sender. Exceptions are
        /// logged and not passed back to the client.
        /// </summary>
        private void mbClient_Connect(object sender, ModbusConnectEventArgs e)
        {
            try
            {
                if (InvokeRequired && !IsDisposed)
                {
                    Action<object, ModbusConnectEventArgs> action = mbClient_Connect;
                    Invoke(action, new object[] { sender, e });
                }
                else
                {
                    if (e.Connected)
                    {
                        LogEvent("Connect", sender, e);
                        StartStopConnectUpdateButton(true);
                    }
                    else
                    {
                        LogEvent("Disconnect", sender, e);
                        StartStopConnectUpdateButton(false);
                    }

                    // The sender is cast to ModbusClientBase; any other sender type throws
                    // InvalidCastException, which the catch below logs.
                    ModbusClientBase state = (ModbusClientBase)sender;

                    if (e.Status != ModbusStatusCode.OK)
                    {
                        ShowErrorMsg(e.Status, e.StatusStr);
                    }

                    UpdateConnectionStatus(state);
                }
            }
            catch (Exception ex)
            {
                LogException("mbClient_Connect", ex);
            }
        }

        /// <summary>
        /// Thread start or stop event, marshalled like mbClient_Connect: StartStopEnable switches
        /// the whole UI for the event's mode, then the status bar is redrawn from the sender.
        /// </summary>
        public void mbClient_Thread(object sender, ModbusThreadEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Action<object, ModbusThreadEventArgs> action = mbClient_Thread;
                    Invoke(action, new object[] { sender, e });
                }
                else
                {
                    LogEvent("Thread", sender, e);
                    ModbusClientBase state = (ModbusClientBase)sender;

                    if (e.ThreadStart)
                    {
                        StartStopEnable(true, e.CmdExecMode);
                    }
                    else
                    {
                        StartStopEnable(false, e.CmdExecMode);
                    }

                    UpdateConnectionStatus(state);
                }
            }
            catch (Exception ex)
            {
                LogException("mbClient_Thread", ex);
            }
        }

        /// <summary>
        /// Update from the client thread. When MainThread is false and the mode is Connect, both
        /// run buttons go back to idle while the Connect button keeps its state; a non-OK status is
        /// shown through ShowErrorMsg.
        /// </summary>
        public void mbClient_ThrUpdate(object sender, ModbusThreadEventArgs e)
        {
            try
            {
                if (InvokeRequired && !IsDisposed)
                {
                    Action<object, ModbusThreadEventArgs> action = mbClient_ThrUpdate;
                    Invoke(action, new object[] { sender, e });
                }
                else
                {
                    LogEvent("ThrUpdate", sender, e);

                    if (!e.MainThread )
                    {
                        if (e.CmdExecMode == ModbusCmdExecMode.Connect)
                        {
                            StartStopRunCmdUpdateButton(false);
                            StartStopRunCyclicUpdateButton(false);
                        }
                    }

                    if (e.Status != ModbusStatusCode.OK)
                    {
                        ShowErrorMsg(e.Status, e.StatusStr);
                    }
                }
                
            }
            catch (Exception ex)
            {
                LogException("mbClient_ThrUpdate", ex);
            }
        }

        /// <summary>
        /// Passes a received frame and the sender's counters to the embedded editor. Events without
        /// a frame, or arriving while no editor is open, are dropped.
        /// </summary>
        private void mbClient_CmdUpdate(object sender, ModbusCommandEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Action<object, ModbusCommandEventArgs> action = mbClient_CmdUpdate;
                    Invoke(action, new object[] { sender, e });
                }
                else
                {
                    LogEvent("CmdUpdate", sender, e);

                    ModbusClient state = (ModbusClient)sender;
                    if (e.Frame == null) { return; }


                    if (formLannevexWorkCommand == null) { return; }

                    formLannevexWorkCommand.CmdUpdateFromResponse(e.Frame, state.Counter);
                }

            }
            catch (Exception ex)
            {
                LogException("mbClient_CmdUpdate", ex);
            }
        }

        /// <summary>
        /// Starting and stopping are both left to the editor's StartStopClient with the requested
        /// mode. Without an editor the request is only logged as an error.
        /// </summary>
        private void startStop_ClientThread(ModbusCmdExecMode execMode)
        {
            if (formLannevexWorkCommand == null)
            {
                LogError("No valid Command Form selected!", "startStop_ClientThread");
                return;
            }

            formLannevexWorkCommand.StartStopClient(execMode);
        }

        /// <summary>
        /// Close sequence, in order: a modified configuration can be kept with a No answer; the
        /// embedded editor can refuse its own close; only then are callbacks detached and the
        /// client stopped and disposed. Either refusal sets e.Cancel and leaves the client
        /// untouched, and an exception is logged as critical without cancelling the close.
        /// </summary>
        private void closingMbClientForm(object sender, FormClosingEventArgs e)
        {
            LogTrace("Event[Closing]; " + sender + "; Args: '" + e + "'! Reason " + e.CloseReason, "closingMbClientForm");

            try
            {
                if (Config.IsModified
                    && MessageBox.Show("Configuration modified!\nClosing anyway?", "Configuration Modified", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    e.Cancel = true;
                    LogInfo("Closing Command Form " + sender + " canceled!", "closingMbClientForm");
                    return;
                }

                if (formLannevexWorkCommand != null)
                {
                    // A handle still present after Close is taken as the editor's refusal, the
                    // same test CloseCommandWorkItem uses.
                    formLannevexWorkCommand.Close();

                    if (formLannevexWorkCommand.IsHandleCreated)
                    {
                        LogInfo("Closing Form '" + formLannevexWorkCommand.Text + "' canceled!", "closingMbClientForm");
                        e.Cancel = true;
                        return;
                    }
                }

                if (mbClient != null)
                {
                    UnregisterMbClientCallbacks();

                    // Any thread state other than STOP is stopped, with a 1000 ms wait, before
                    // Dispose. LoadClientFromConfig stops the thread only while it is in RUN.
                    if (mbClient.GetContextThreadStatus() != RAD.ExecState.STOP)
                    {
                        mbClient.StopContexThread(1000);
                    }

                    mbClient.Dispose();
                }
            }
            catch (Exception ex)
            {
                LogCritical("Exception: \n" + ex, "closingMbClientForm");
            }
        }


        // File IO methodes

        private bool loadConfiguration(bool withdialog = true)
        {
            // Reads a file through LoadConfigDialog, starting from the current file path, and
            // deserializes it into _configClient. The running client is not touched here;
            // LoadConfiguration rebuilds it afterwards only when this returns true.
            LogTrace("loadConfiguration(" + withdialog + ")", "loadConfiguration");

            RAD.ConfigurationFile cfgFile = LoadConfigDialog(Config.CtxFilePath, withdialog);
            // No file or empty content returns false before any parsing.
            if (cfgFile == null || String.IsNullOrEmpty(cfgFile.JsonString))
            {
                LogError("Failed to load configuration file!", "loadConfiguration");
                return false;
            }

            try
            {
                // The JSON text null deserializes to null, hence the check below; malformed JSON
                // throws JsonException, caught and logged further down.
                ConfigMbClient data = JsonSerializer.Deserialize<ConfigMbClient>(cfgFile.JsonString);
                if (data == null)
                {
                    LogError("Failed to decode configuration file!", "loadConfiguration");
                    return false;
                }

                // Update Filename ...
                if (!String.IsNullOrEmpty(cfgFile.GetFullPath))
                {
                    // The path the file was really read from replaces the one stored in the JSON;
                    // e.g. cfg/a.json gives CtxFileName a.json.
                    data.CtxFilePath = cfgFile.GetFullPath;

                    data.CtxFileName = System.IO.Path.GetFileName(data.CtxFilePath);
                }

                // Reached only on success, so a failed load keeps the previous _configClient.
                _configClient = data;

            }
            catch (Exception ex)
            {
                LogException("loadConfiguration", ex);
                return false;
            }

            return true;
        }

        private bool saveConfiguration()
        {
            // Serializes Config without null members and hands it to SaveConfigDialog; a false
            // result returns false before SetIsModifiedText(true) is called.
            LogTrace("saveConfiguration()", "saveConfiguration");


            if (!SaveConfigDialog(Config,
                    Config.GetAsJsonString(withnull: false)))
            {
                return false;
            }

            // To assign file nameb ..
            SetIsModifiedText(true);

            return true;
        }

        /// <summary>
        /// Stores the set edited in the embedded set form into Config.CmdSetDict and the tree. An
        /// existing name replaces the dictionary entry and relinks the node's tag, a new name adds
        /// both entry and node. The modified flag takes in the copy's own IsModified, and a new
        /// entry forces it to true.
        /// </summary>
        private void AddCommandSetToConfig()
        {
            if (formLannevexWorkCommand == null)
            {
                LogInfo("No Command opened, nothing to do!", "AddCommandSetToConfig");
                return;
            }

            if (treeViewCmdSetNode == null)
            {
                LogError("Tree View Command Node does not exist!", "AddCommandSetToConfig");
                return;
            }


            // This cast assumes the open form is a FormLannevexCommandSet. The caller checks that
            // before calling. The deep copy keeps later edits in the form from changing the stored
            // set.
            ConfigMbCmdSet newConfigCmdSet = ((FormLannevexCommandSet)formLannevexWorkCommand).CmdSetConfig.DeepCopy();

            // Presence is judged by the tree, not the dictionary, so both need to hold the same
            // set names.
            TreeNode treeNodeExist = treeNodeFindCmdSetByName(newConfigCmdSet, treeViewCmdSetNode);
            if (treeNodeExist != null)
            {
                Config.IsModified |= newConfigCmdSet.IsModified;
                // Remove followed by Add puts the copy under the same name; the child command
                // nodes of that set node are not rebuilt here.
                Config.CmdSetDict.Remove(newConfigCmdSet.Name);
                Config.CmdSetDict.Add(newConfigCmdSet.Name, newConfigCmdSet);

                //  only set link ...
                if ((treeNodeExist.Tag is RUI.WindowTagRefInfo) && ((RUI.WindowTagRefInfo)treeNodeExist.Tag).Tag is ConfigMbCmdSet)
                {
                    ((RUI.WindowTagRefInfo)treeNodeExist.Tag).Tag = newConfigCmdSet;
                }
            }
            else
            {
                Config.IsModified |= newConfigCmdSet.IsModified;

                // A name absent from the tree but already in the dictionary adds nothing, and the
                // modified flag keeps only the copy's own value.
                if (!Config.CmdSetDict.ContainsKey(newConfigCmdSet.Name))
                {
                    Config.CmdSetDict.Add(newConfigCmdSet.Name, newConfigCmdSet);
                    treeViewAddCmdSet(treeViewCmdSetNode, newConfigCmdSet);

                    Config.IsModified = true;
                }
            }

            if (Config.IsModified)
            {
                SetIsModifiedText();
            }
        }

        /// <summary>
        /// Stores the command from the embedded editor after FormLannevexSaveCommand asks for a
        /// name and a destination: a new set, an existing set, overwrite of a plain command, or a
        /// new plain command. The object returned by GetCurrentCommandCopy is the one placed in
        /// both tree and configuration.
        /// </summary>
        private void AddCommandToConfig()
        {
            if (formLannevexWorkCommand == null)
            {
                LogInfo("No Command opened, nothing to do!", "AddCommandToConfig");
                return;
            }

            if (treeViewCommandNode == null)
            {
                LogError("Tree View Command Node does not exist!", "AddCommandToConfig");
                return;
            }


            ConfigMbCommand newConfigCmd = formLannevexWorkCommand.GetCurrentCommandCopy();

            FormLannevexSaveCommand frmSaveCmd = new FormLannevexSaveCommand(newConfigCmd, GetLogger());
            frmSaveCmd.CmdSetDict = Config.CmdSetDict;

            frmSaveCmd.StartPosition = FormStartPosition.CenterParent;

            // Disable Override on new commandss
            if (treeNodeFindCmdByName(newConfigCmd, treeViewCommandNode) != null)
            {
                // Overwrite is enabled only when a plain command of this name is already in the
                // Commands tree.
                frmSaveCmd.EnableOverride = true;
            }

            if (frmSaveCmd.ShowDialog() == DialogResult.OK)
            {
                // The rename is applied before any check below, so duplicates are judged by the
                // new name.
                if (!String.IsNullOrEmpty(frmSaveCmd.GetNewCmdName()))
                {
                    newConfigCmd.Name = frmSaveCmd.GetNewCmdName();
                }

                switch (frmSaveCmd.CurrentRadioButtonValue)
                {
                    // A new set named by the dialog holding only this command. When that name is
                    // empty or already a set, nothing is stored and the modified flag is not set
                    // here.
                    case AddCmdOption.NewCommandSet:
                        if (treeViewCmdSetNode == null)
                        {
                            LogError("Tree View Command Node does not exist!", "AddCommandToConfig");
                            return;
                        }

                        string newSetName = frmSaveCmd.GetNewCmdSetName();
                        if (!String.IsNullOrEmpty(newSetName))
                        {
                            ConfigMbCmdSet newCmdSet = new ConfigMbCmdSet(newSetName);
                            newCmdSet.AddCmd(newConfigCmd);

                            if (!Config.CmdSetDict.ContainsKey(newCmdSet.Name))
                            {
                                Config.CmdSetDict.Add(newSetName, newCmdSet);
                                treeViewAddCmdSet(treeViewCmdSetNode, newCmdSet);
                                
                                Config.IsModified = true;
                            }
                        }
                        break;
                    // Adds or replaces the command in the chosen set: the tree first, then, only
                    // when that succeeds, the dictionary entry, with AddCmd for a new name and
                    // SetCmd otherwise. The same object ends up in the tree tag and in the set.
                    case AddCmdOption.AddCommandSet:
                        if (treeViewCmdSetNode == null)
                        {
                            LogError("Tree View Command Node does not exist!", "AddCommandToConfig");
                            return;
                        }

                        if ((frmSaveCmd.CmdSet != null) && treeViewUpdateCmdSet(treeViewCmdSetNode, frmSaveCmd.CmdSet, newConfigCmd))
                        {
                            if (Config.CmdSetDict.ContainsKey(frmSaveCmd.CmdSet.Name))
                            {
                                if (!Config.CmdSetDict[frmSaveCmd.CmdSet.Name].CmdExists(newConfigCmd.Name))
                                {
                                    Config.CmdSetDict[frmSaveCmd.CmdSet.Name].AddCmd(newConfigCmd);
                                }
                                else
                                {
                                    Config.CmdSetDict[frmSaveCmd.CmdSet.Name].SetCmd(newConfigCmd);
                                }
                            }

                            // Set after a successful tree update even when the chosen set is not a
                            // key of the dictionary.
                            Config.IsModified = true;
                        }
                        break;
                    case AddCmdOption.OverWrite:
                        // Overwrite changes the tree tag and then Config.CmdSet; when SetCmd
                        // returns false the tree has already changed and only an error is logged.
                        if (treeViewUpdateCommand(treeViewCommandNode, newConfigCmd))
                        {
                            if (!Config.CmdSet.SetCmd(newConfigCmd))
                            {
                                LogError("Tryed to update [" + newConfigCmd.Name + "] but not in list yet", "AddCommandToConfig");
                            }
                            else
                            {
                                Config.IsModified = true;
                            }
                        }
                        break;
                    // A plain new command; a name already under Commands is refused by
                    // treeViewAddCommand and the configuration stays unchanged.
                    case AddCmdOption.AddCommand:
                    default:

                        if (treeViewAddCommand(treeViewCommandNode, newConfigCmd))
                        {

                            if (!Config.CmdSet.CmdExists(newConfigCmd.Name))
                            {
                                Config.CmdSet.AddCmd(newConfigCmd);

                                Config.IsModified = true;
                            }

                        }

                        break;

                }

                if (Config.IsModified)
                {
                    SetIsModifiedText();
                }
            }
        }


        // START MAIN EVENT HANDLING METHODS ------------------------------------

        // Form Event Windows Main

        private void FormLannevexMbClient_Load(object sender, EventArgs e)
        {
            // Builds the tree roots, loads the client and opens a blank editor with events
            // suspended, so textBox_Name_TextChanged does not mark the configuration modified
            // during setup.
            LogEvent("Load", sender, e);

            SuspendEvents();

            // Removes the two designer-built root nodes; the roots created here, with null tags,
            // are the ones the fields point at.
            treeView_TreePanel.Nodes.Clear();

            treeViewCommandNode = new TreeNode("Commands");
            treeView_TreePanel.Nodes.Add(treeViewCommandNode);

            treeViewCmdSetNode = new TreeNode("Command Set");
            treeView_TreePanel.Nodes.Add(treeViewCmdSetNode);

            
            // The false result is not checked here; a failure is already logged inside
            // LoadClientFromConfig.
            LoadClientFromConfig(_configClient);

            // Open a blank command at start-up, so that formLannevexWorkCommand is never null once
            // the form is loaded.
            OpenCommandWorkItem(new ConfigMbCommand());



            ResumeEvents();
        }

        private void textBox_Name_TextChanged(object sender, EventArgs e)
        {
            LogEvent("TextChanged", sender, e);

            if (EventsSuspended()) { return; }

            // Each change of the text box renames the configuration and marks it modified.
            Config.Name = textBox_Name.Text;
            SetIsModifiedText();
        }

        private void toolStripButton_SaveConfig_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_SaveConfig_Click");

            SaveConfiguration();
        }

        private void toolStripButton_LoadConfig_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_LoadConfig_Click");

            // Passes withdialog true through to LoadConfigDialog via loadConfiguration.
            LoadConfiguration(true);
        }

        private void toolStripButton_ConfigInterface_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_ConfigInterface_Click");

            // Exceptions from the editor's interface dialog are logged as critical and do not
            // leave this handler.
            try
            {
                if (formLannevexWorkCommand == null)
                {
                    LogDebug("No Form found!", "toolStripButton_ConfigInterface_Click");
                    return;
                }

                formLannevexWorkCommand.ConfigureInterfaceDialog();
            }
            catch (Exception ex)
            {
                LogCritical(ex.ToString(), "toolStripButton_ConfigInterface_Click");
            }
        }

        /// <summary>
        /// The button shows Stop right after the request, whether the click started or stopped the
        /// thread; the thread callbacks set the final state through StartStopEnable.
        /// </summary>
        private void toolStripButton_RunCyclic_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_RunCyclic_Click");


            startStop_ClientThread(ModbusCmdExecMode.Cyclic);
            StartStopRunCyclicUpdateButton(true);

        }

        private void toolStripButton_RunCmd_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_RunCmd_Click");


            // Same pattern as Run Cyclic, for a single run.
            startStop_ClientThread(ModbusCmdExecMode.Once);
            StartStopRunCmdUpdateButton(true);
        }


        private void toolStripButton_Connect_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_Connect_Click");

            // Connect and disconnect both go through this call; the button is redrawn by
            // mbClient_Connect.
            startStop_ClientThread(ModbusCmdExecMode.Connect);

        }

        private void timer_UpdateConnectionStatus_Tick(object sender, EventArgs e)
        {
            // Fires every 1000 ms while enabled; StartStopEnable turns it on when a thread starts
            // and off when it stops.
            UpdateConnectionStatus(mbClient);
        }

        // Tollbar Click Events
        private void toolStripButton_HideTreePanel_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_HideTreePanel_Click");

            SplitContainerToggleTreePanel(!splitContainer_Main.Panel1Collapsed);
        }

        private void toolStripButton_ClearStats_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_ClearStats_Click");

            // false selects ResetCouterValues rather than ResetAllValues; the status bar is
            // redrawn at once instead of on the next timer tick.
            ClearStats(false);
            UpdateConnectionStatus(mbClient);
        }

        private void button_ClearStats_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "button_ClearStats_Click");
        }

        private void toolStripButton_AddCmd_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_AddCmd_Click");

            // The set form is tested first; any other type, or no form at all, logs an error and
            // stores nothing.
            if (formLannevexWorkCommand is FormLannevexCommandSet)
            {
                AddCommandSetToConfig();
            }
            else if (formLannevexWorkCommand is FormLannevexCommand)
            {
                AddCommandToConfig();
            }
            else
            {
                LogError("Invalid Command (Set) Form!", "toolStripButton_AddCmd_Click");
            }

        }

        private void toolStripButton_TreeExpand_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_TreeExpand_Click");
            treeView_TreePanel.ExpandAll();
        }

        private void toolStripButton_TreeCollaps_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripButton_TreeCollaps_Click");
            treeView_TreePanel.CollapseAll();
        }


        /// <summary>
        /// Opens the double-clicked command or set in the editor as a deep copy, so edits leave the
        /// object held by the tree and configuration alone until Add stores them. Nodes without a
        /// WindowTagRefInfo, such as the roots, are ignored.
        /// </summary>
        private void treeView_TreePanel_DoubleClick(object sender, EventArgs e)
        {
            LogTrace("Event[DoubleClick]; " + sender + "; Args: '" + e + "'!", "treeView_TreePanel_DoubleClick");
            if (sender == null) { return; }

            TreeView tv = (TreeView)sender;
            if ((tv.SelectedNode.Tag == null) || !(tv.SelectedNode.Tag is RUI.WindowTagRefInfo)) { return; }

            RUI.WindowTagRefInfo tag = (RUI.WindowTagRefInfo)tv.SelectedNode.Tag;

            if (tag.Tag == null) { return; }
            if (tag.Tag is ConfigMbCommand)
            {
                ConfigMbCommand cmd = (ConfigMbCommand)tag.Tag;

                LogDebug("Event[DoubleClick]; " + cmd + ";!", "treeView_TreePanel_DoubleClick");

                // The new editor opens only when the current one agreed to close.
                if (CloseCommandWorkItem())
                {
                    ConfigMbCommand copy = cmd.DeepCopy();

                    OpenCommandWorkItem(copy);
                }
            }
            else if (tag.Tag is ConfigMbCmdSet)
            {
                ConfigMbCmdSet cmdSet = (ConfigMbCmdSet)tag.Tag;

                LogDebug("Event[DoubleClick]; " + cmdSet + ";!", "treeView_TreePanel_DoubleClick");

                // Unlike the command branch, this branch does not check the result of
                // CloseCommandWorkItem. OpenCmdSetWorkItem closes the current form itself and
                // keeps it when it refuses to close.
                ConfigMbCmdSet newSet = cmdSet.DeepCopy();
                OpenCmdSetWorkItem(newSet);
            }
            else
            {
                LogDebug("Event[DoubleClick]; " + tag.Tag + ";! Nothing to do", "treeView_TreePanel_DoubleClick");
                return;
            }

        }


        /// <summary>
        /// Shows the Delete menu on a right-click over a command or set node. The node under the
        /// pointer must already be the selected node, because toolStripMenuItem_DeleteCmd_Click
        /// acts on SelectedNode.
        /// </summary>
        private void treeView_TreePanel_MouseUp(object sender, MouseEventArgs e)
        {
            LogTrace("Event[MouseUp]; " + sender + "; Args: '" + e + "'!", "treeView_TreePanel_MouseUp");

            if (sender == null) { return; }

            if (e.Button == MouseButtons.Right)
            {

                TreeView tv = (TreeView)sender;
                System.Drawing.Point location = new System.Drawing.Point(e.X, e.Y);
                TreeNode node = tv.GetNodeAt(location);

                if (node != tv.SelectedNode)
                {
                    return;
                }

                // A click on empty space with nothing selected passes the check above with both
                // null and stops here.
                if (node == null || !(node.Tag is RUI.WindowTagRefInfo)) { return; }

                RUI.WindowTagRefInfo narg = (RUI.WindowTagRefInfo)node.Tag;
                if (narg.Tag == null) { return; }
                if (narg.Tag is ConfigMbCommand
                    || narg.Tag is ConfigMbCmdSet)
                {
                    LogDebug("Event[MouseUp]; " + narg.Tag + ";!", "treeView_TreePanel_MouseUp");
                }
                else
                {
                    return;
                }

                // The mouse point is in tree coordinates; going through screen coordinates
                // converts it to this form's, which Show(this, ...) expects.
                System.Drawing.Point screenTvLocation = tv.PointToScreen(location);
                System.Drawing.Point formPoint = PointToClient(screenTvLocation);

                contextMenuStrip_TreeView.Show(this, formPoint);
            }

        }

        /// <summary>
        /// Deletes the selected command or set from the configuration and the tree. An editor
        /// showing a copy of it stays open.
        /// </summary>
        private void toolStripMenuItem_DeleteCmd_Click(object sender, EventArgs e)
        {
            LogTrace("Event[Click]; " + sender + "; Args: '" + e + "'!", "toolStripMenuItem_DeleteCmd_Click");

            if ((treeView_TreePanel.SelectedNode.Tag == null) || !(treeView_TreePanel.SelectedNode.Tag is RUI.WindowTagRefInfo)) { return; }

            RUI.WindowTagRefInfo tag = (RUI.WindowTagRefInfo)treeView_TreePanel.SelectedNode.Tag;

            if (tag.Tag == null) { return; }

            if (tag.Tag is ConfigMbCommand)
            {
                // A command node under a set is removed from that set, any other from Config.CmdSet.
                ((treeView_TreePanel.SelectedNode.Parent?.Tag as RUI.WindowTagRefInfo)?.Tag as ConfigMbCmdSet ?? Config.CmdSet).RemoveCmd((ConfigMbCommand)tag.Tag);
                // The node leaves the collection it sits in, which is not the tree's root one.
                treeView_TreePanel.SelectedNode.Remove();
            }
            else if (tag.Tag is ConfigMbCmdSet)
            {
                // Removes the set by name from the dictionary; its command nodes go with its tree
                // node.
                Config.CmdSetDict.Remove(((ConfigMbCmdSet)tag.Tag).Name);
                treeView_TreePanel.SelectedNode.Remove();
            }

            // Reached for both branches and also when the tag holds neither type.
            SetIsModifiedText();

        }

        // closting of the form ..
        private void FormLannevexMbClient_FormClosing(object sender, FormClosingEventArgs e)
        {
            LogTrace("Event[Closing]; " + sender + "; Args: '" + e + "'! Reason " + e.CloseReason, "FormLannevexMbClient_FormClosing");

            // Only forwards; the whole close sequence is in closingMbClientForm.
            closingMbClientForm(sender, e);
        }

    }
}
