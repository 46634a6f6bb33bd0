/*
 * Locates, reads and writes a JSON configuration file and extracts its top-level Context value.
 * The constructor resolves the given path, first as given and then under the current directory,
 * and records whether it was found. LoadConfiguration then reads the whole file into JsonString,
 * and DecodeContext parses that text. SaveConfiguration works on its own path argument and falls
 * back to the current directory when the target directory is missing. Problems are logged through
 * the base class rather than thrown, except for empty save arguments.
 */
using System;
using System.Text.Json;
using System.IO;

namespace lannevex_core_lib
{
    // -------------------------------------------------------------
    public class ConfigurationFile : LannevexBase
    {
        bool isvalid = false;
        public bool IsValid { get => isvalid; set { } }
        private int version;
        private string jsonString;
        public string JsonString { get => jsonString; set { } }
        public string Context { get; set; }

        // File handling
        private string fileName;
        private string fileDirectory;
        private string fileCWD;
        private string fileFullPath;
        private string fileExt;
        private bool exists;
        public string GetFullPath { get => fileFullPath; set { } }
        public string GetFilePath { get => Path.Combine(fileDirectory, fileName); set { } }

        public ConfigurationFile(string file, int ver, Logger log) : base(log, "ConfFile")
        {
            version = ver;
            fileName = string.Empty;
            fileDirectory = string.Empty;
            fileFullPath = string.Empty;
            // The extension defaults to "lannevex" until a file is split. After splitFilePath it
            // includes the leading dot.
            fileExt = "lannevex";
            exists = false;
            isvalid = false;
            jsonString = string.Empty;

            // An empty path leaves the object with no file, so LoadConfiguration will report
            // failure.
            if (string.IsNullOrEmpty(file))
            {
                return;
            }

            splitFilePath(file);
            // FileExists returns null when the file is found nowhere, and exists then stays false.
            fileFullPath = FileExists(file);

            if (string.IsNullOrEmpty(fileFullPath) == false)
            {
                exists = true;
            }
        }

        /// <summary>
        /// A path that names an existing file is kept; otherwise only its file name is kept and
        /// placed in the current directory, so "conf/app.lannevex" becomes that name under the
        /// current directory when the file is absent.
        /// </summary>
        static public string BuildDefaultFullPath(string file)
        {
            if (File.Exists(file))
            {
                return file;
            }
            string fileName = Path.GetFileName(file);
            string fileCWD = Environment.CurrentDirectory;
            if (string.IsNullOrEmpty(fileCWD) == true)
            {
                fileCWD = AppContext.BaseDirectory;
            }
            file = Path.Combine(fileCWD, fileName);
            return file;
        }

        protected void setDefaults()
        {
            jsonString = string.Empty;
            fileName = string.Empty;
            fileDirectory = string.Empty;
            fileFullPath = string.Empty;
            fileExt = "lannevex";
            exists = false;
            isvalid = false;
        }

        protected void splitFilePath(string file)
        {
            fileName = Path.GetFileName(file);
            fileDirectory = Path.GetDirectoryName(file);
            fileExt = Path.GetExtension(file);
            LogDebug($"Config File Name [{fileName}] Directory [{fileDirectory}] Ext. [{fileExt}]");
        }

        public string FileExistsCWD(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }
            // The current directory is also stored in fileCWD, which LoadConfiguration's error
            // message reports; AppContext.BaseDirectory is used when it is empty.
            fileCWD = Environment.CurrentDirectory;
            if (string.IsNullOrEmpty(fileCWD) == true)
            {
                fileCWD = AppContext.BaseDirectory;
            }
            // Path.Combine returns file unchanged when file is rooted, so an absolute path is
            // tested as given.
            var temp = Path.Combine(fileCWD, file);
            if (string.IsNullOrEmpty(temp))
            {
                throw new Exception("Empty File provided!");
            }

            if (File.Exists(temp))
            {
                LogDebug($"File Path exists: {temp}");
                return temp;
            }
            else
            {
                LogDebug($"Invalid File Path: [{temp}] !");
                return null;
            }
        }

        public string FileExists(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }

            if (File.Exists(file))
            {
                return file;
            }
            return FileExistsCWD(file);
        }

        /// <summary>
        /// Succeeds only when the constructor found the file; the text is read but not parsed, and
        /// a read failure is logged as unexpected and yields false.
        /// </summary>
        public bool LoadConfiguration()
        {
            if ((exists == false) || (fileFullPath == null))
            {
                LogError($"File Name [{fileName}] in [{fileDirectory}] does not exist. [{fileCWD}]");
                return false;
            }

            try
            {
                this.jsonString = File.ReadAllText(fileFullPath);
                return true;
            }
            catch (Exception e)
            {
                LogException("LoadConfiguration", e, false);
            }
            return false;
        }

        public bool SaveConfiguration(string content, string file)
        {
            if (string.IsNullOrEmpty(content))
            {
                throw new Exception("Configuration empty");
            }
            if (string.IsNullOrEmpty(file))
            {
                throw new Exception("Configuration File name not provided!");
            }

            // The path is split first so fileDirectory can be checked; a bare name such as
            // "app.lannevex" has an empty directory, which Directory.Exists rejects, so it is
            // written into the current directory.
            fileFullPath = file;
            splitFilePath(file);

            if (Directory.Exists(fileDirectory) == false)
            {
                LogError($"Directory does not exist: {fileDirectory}");
                fileFullPath = BuildDefaultFullPath(file);
                splitFilePath(fileFullPath);
            }

            // All good so far
            try
            {
                File.WriteAllText(fileFullPath, content);
            }
            catch (Exception e)
            {
                LogException("SaveConfiguration", e, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses JsonString and reads the root's "Context" string. A missing property, an empty or
        /// non-JSON text, a root that is not an object or a non-string value throws, is logged as
        /// expected, and leaves Context null with false returned; a JSON null value gives a null
        /// Context but returns true.
        /// </summary>
        public bool DecodeContext()
        {
            try
            {
                using var jdoc = JsonDocument.Parse(this.JsonString);
                JsonElement jele = jdoc.RootElement;
                jele = jele.GetProperty("Context");
                Context = jele.GetString();
                return true;
            }
            catch (Exception ex)
            {
                LogException("DecodeContext", ex, true);
                Context = null;
            }
            return false;
        }
    }
    // -------------------------------------------------------------
}
