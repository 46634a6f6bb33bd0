/*
 * A Windows Forms base form that sends its log calls to a shared Logger under a per-form name, and
 * offers dialogs to save and load configuration files. SaveConfigDialog finds a target path from
 * its argument, a SaveFileDialog or the config's stored path or name, and writes the text through
 * ConfigurationFile. On success it stores the path and file name back in the config and clears its
 * modified flag. LoadConfigDialog finds a path the same way and returns a loaded
 * ConfigurationFile, or null on cancel, an empty path or an exception. The window title is kept in
 * _FormNameText by BuildWindowMainTextBase, and SetIsModifiedText rebuilds the title from it, so
 * the title has to be built before the marker is set.
 */
using lannevex_core_lib;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace lannevex_core_ui_lib
{
    public class FormLannevexBase : Form, ILannevexBase
    {
        /// <summary>
        /// Only LogEvent reads this flag; while it is false, events are not logged.
        /// </summary>
        protected bool _debug;
        protected Logger _logger;
        protected string _logName;
        /// <summary>
        /// Nesting count of SuspendEvents calls; EventsSuspended is true while it is above zero.
        /// </summary>
        protected int _suspendEvents;
        /// <summary>
        /// True while changes are treated as user input; EnableUserEvents swaps it and returns the
        /// old value.
        /// </summary>
        protected bool _userChangeEvent = true;
        /// <summary>
        /// Window title without the modified marker, written by BuildWindowMainTextBase and reused
        /// by SetIsModifiedText.
        /// </summary>
        protected string _FormNameText = string.Empty;
        protected char _modifiedChar = '*';
        protected bool _isModified;
        private IContainer components;

        /// <summary>
        /// Without arguments the form logs to the Logger singleton under the name "BaseF".
        /// </summary>
        public FormLannevexBase()
        {
            _logName = "BaseF";
            _logger = Logger.GetSingleton();
            InitializeComponent();
        }

        public FormLannevexBase(Logger log, string logName = "BaseF")
        {
            _logName = logName;
            _logger = log;
            InitializeComponent();
        }

        /// <summary>
        /// Both stubs log an error and return false, so a form that can save or load must override
        /// them.
        /// </summary>
        public virtual bool SaveConfiguration()
        {
            LogError("Save Configuration not implemented!");
            return false;
        }

        public virtual bool LoadConfiguration(bool withdialog)
        {
            LogError("Load Configuration not implemented!");
            return false;
        }

        /// <summary>
        /// A non-empty filepath skips both the dialog and the derived name. Returns true only after
        /// the write succeeded, and false on cancel, an empty dialog name, a failed write or an
        /// exception.
        /// </summary>
        public bool SaveConfigDialog(ConfigStorableObject config, string content, string filepath = "", bool withDialog = true)
        {
            LogTrace($"SaveConfigDialog({config}, ..., {filepath}, {withDialog})");
            try
            {
                if (string.IsNullOrEmpty(filepath))
                {
                    if (withDialog)
                    {
                        LogDebug("Saveing Configuration with Dialog");
                        using SaveFileDialog saveFileDialog = new SaveFileDialog();
                        saveFileDialog.Filter = "lanneVex Config files (*.lannevex)|*.lannevex|All files (*.*)|*.*";
                        saveFileDialog.FilterIndex = 1;
                        saveFileDialog.RestoreDirectory = true;
                        saveFileDialog.DefaultExt = "lannevex";
                        // A config with no file name yet offers its full name in the dialog;
                        // otherwise the dialog starts from its stored full path.
                        if (string.IsNullOrWhiteSpace(config.CtxFileName))
                            saveFileDialog.FileName = config.GetFullName(false);
                        else
                            saveFileDialog.FileName = config.CtxFilePath;

                        DialogResult result = saveFileDialog.ShowDialog();
                        if (result == DialogResult.Cancel)
                        {
                            return false;
                        }
                        else if (result == DialogResult.OK)
                        {
                            if (saveFileDialog.FileName != "")
                            {
                                filepath = saveFileDialog.FileName;
                            }
                            else
                            {
                                MessageBox.Show("Empty File Name for configuration file!");
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Without a dialog the stored path is reused; if there is none, a name
                        // such as "Pump1" becomes "Pump1.lannevex" in the working directory.
                        if (string.IsNullOrWhiteSpace(config.CtxFilePath))
                            filepath = config.GetFullName(false) + ".lannevex";
                        else
                            filepath = config.CtxFilePath;
                    }
                }

                // The file object gets an empty path because the target path is passed to
                // SaveConfiguration itself.
                ConfigurationFile configuration = new ConfigurationFile(string.Empty, 1, GetLogger());

                if (!configuration.SaveConfiguration(content, filepath))
                {
                    LogError("Failed to save configuration!");
                    MessageBox.Show("Configuration failed to save.\n" + filepath + "!");
                    return false;
                }

                // The path, name and modified flag are updated only after a good write, so a
                // failed save leaves the config's earlier location unchanged.
                LogDebug(content);
                config.CtxFilePath = filepath; // update the config paths!
                config.CtxFileName = Path.GetFileName(filepath);
                MessageBox.Show("Configuration saved successfuly to \"" + config.CtxFileName + "\"" + "\nFull Path:\n" + filepath);
                config.IsModified = false;

            }
            catch (Exception e)
            {
                // Exceptions are logged as unexpected and reported only as false, with no message
                // box.
                LogException("SaveConfigDialog", e, false);
                return false;
            }
            return true;
        }


        /// <summary>
        /// With withDialog false, filepath is used exactly as given.
        /// </summary>
        public ConfigurationFile LoadConfigDialog(string filepath, bool withDialog)
        {
            LogTrace($"LoadConfigDialog({filepath}, {withDialog})");

            try
            {
                if (withDialog)
                {
                    LogDebug($"Loading configuration with Dialog!");
                    using OpenFileDialog of = new OpenFileDialog();
                    of.Filter = "lanneVex Config files (*.lannevex)|*.lannevex|All files (*.*)|*.*";
                    of.FilterIndex = 1;
                    of.RestoreDirectory = true;
                    of.DefaultExt = "lannevex";
                    // With no path given, the dialog opens with a "*.lannevex" pattern as its file
                    // name.
                    if (string.IsNullOrWhiteSpace(filepath))
                        of.FileName = "*.lannevex";
                    else
                        of.FileName = filepath;
                    DialogResult result = of.ShowDialog();

                    // OK with a blank name keeps the filepath that was passed in, which the empty
                    // check below then catches.
                    if (result == DialogResult.OK)
                    {
                        if (!string.IsNullOrWhiteSpace(of.FileName))
                        {
                            filepath = of.FileName;
                        }
                    }
                    else
                    {
                        LogInfo("Load operation canceled!");
                        return null;
                    }
                }

                // This check covers both the dialog and the no-dialog path.
                if (string.IsNullOrWhiteSpace(filepath))
                {
                    LogError("Configuration file path empty!");
                    MessageBox.Show("Configuration file path empty!");
                    return null;
                }

                ConfigurationFile configuration = new ConfigurationFile(filepath, 1, GetLogger());
                configuration.LoadConfiguration();
                return configuration;
            }
            catch (Exception e)
            {
                LogException("", e, false);
            }

            return null;
        }

        /// <summary>
        /// Returns the previous title. For example, prefix "Editor", txt "Pump1" and an empty
        /// postfix give "Editor - Pump1 " with a trailing space, and clear gives "Editor - [...] ".
        /// </summary>
        protected virtual string BuildWindowMainTextBase(string prefix, string txt, bool clear = false, string postfix = "")
        {
            string oldText = this.Text;
            if (clear)
            {
                _FormNameText = $"{prefix} - [...] {postfix}";
                this.Text = _FormNameText;
            }
            else
            {
                _FormNameText = $"{prefix} - {txt} {postfix}";
                this.Text = _FormNameText;
            }

            return oldText;
        }

        /// <summary>
        /// Setting the marker appends a space and _modifiedChar to the stored title, so "Editor -
        /// Pump1 " becomes "Editor - Pump1  *". Clearing puts the stored title back.
        /// </summary>
        public virtual void SetIsModifiedText(bool clear = false)
        {
            if (clear)
            {
                _isModified = false;
                this.Text = _FormNameText;//remove asteriks
            }
            else
            {
                _isModified = true;
                this.Text = $"{_FormNameText} {_modifiedChar}";
            }
        }

        /// <summary>
        /// Each call should be paired with ResumeEvents. ResumeEvents sets the user flag back to
        /// true on every call, even while outer suspends keep the counter above zero, so
        /// EventsSuspended reads the counter instead of the flag.
        /// </summary>
        protected bool SuspendEvents()
        {
            _suspendEvents++;
            return EnableUserEvents(false);
        }

        protected bool ResumeEvents()
        {
            _suspendEvents--;
            return EnableUserEvents(true);
        }

        protected bool EventsSuspended()
        {
            return _suspendEvents > 0;
        }

        /// <summary>
        /// Returns the old value so the caller can restore it afterwards.
        /// </summary>
        protected bool EnableUserEvents(bool enable)
        {
            bool res = _userChangeEvent;// save old
            _userChangeEvent = enable;
            return res;
        }

        #region LoggerWhaterver

        public Logger GetLogger()
        {
            return _logger;
        }

        public void SetLogger(Logger log)
        {
            _logger = log;
        }

        public void SetLogger(Logger log, string name)
        {
            _logger = log;
            _logName = name;
        }

        /// <summary>
        /// Events are written at trace level, together with the sender and event arguments, and
        /// only when _debug is set.
        /// </summary>
        public void LogEvent(string msg, object source, EventArgs e, string info = "",
            [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            if (_debug)
                _logger.LogTrace($"Event[{msg}]: [{source}] [{e}] {info}", _logName, sourceMethod, sourceLineNum);
        }

        /// <summary>
        /// The compiler fills in the caller's member name and line at each call site, so log
        /// entries name the method in the form and not this wrapper.
        /// </summary>
        public void LogTrace(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogTrace(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogDebug(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogDebug(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogInfo(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogInfo(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogWarning(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogWarning(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogError(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogError(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogCritical(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogCritical(msg, _logName, sourceMethod, sourceLineNum);
        }

        /// <summary>
        /// The expected flag is passed on to the logger unchanged.
        /// </summary>
        public void LogException(string msg, Exception ex, bool expected = false,
            [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogException(msg, ex, expected, _logName, sourceMethod, sourceLineNum);
        }

        #endregion

        /// <summary>
        /// Frees the designer component container, if one was created, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default size and font-based scaling; both constructors call it after the logger
        /// is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Name = "FormLannevexBase";
            this.Text = "FormLannevexBase";
            this.ResumeLayout(false);
        }

    }
}
