using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using lannevex_core_lib;

namespace dalvaria
{
    /// <summary>
    /// Command Set, together with Interface, Delay, Iteration & Timeout to be executed.
    /// </summary>
    public class ConfigMbCmdSet : lannevex_core_lib.ConfigBaseObject
    {
        /// <summary>
        /// Commands are keyed by Name, so names must be unique within a set.
        /// </summary>
        public ConfigInterface Interface { get; set; }
        public Dictionary<string, ConfigMbCommand> Cmds { get; set; }
        public byte DeviceID { get; set; }
        public int Iteration { get; set; }
        public int Interval { get; set; }
        public int Timeout { get; set; }
        public int InterCmdDelay { get; set; }
        public bool UseDeviceThread { get; set; }
        /// <summary>
        /// Number of commands, not the iteration count.
        /// </summary>
        public int Count { get { return this.Cmds.Count; } }

        public ConfigMbCmdSet(string name = "CmdSet X")
        : base(name)
        {

            this.Cmds = new Dictionary<string, ConfigMbCommand>();
            this.Interface = new ConfigInterface(ModbusInterfaceType.TCP, "ConfigIntf");

            this.Iteration = 1;
            this.Interval = 1000;
            this.Timeout = 1000;
            this.InterCmdDelay = 0;
            this.UseDeviceThread = false;
        }

        public bool CmdExists(string cmdName)
        {
            return this.Cmds.ContainsKey(cmdName);
        }

        /// <summary>
        /// Index is a position in Cmds, valid from 0 to Count-1.
        /// </summary>
        public bool CmdExists(int index)
        {
            if (index < 0 || this.Cmds.Count <= index) { return false; }
            return true;
        }
        /// <summary>
        /// Add a Command to the CmdSet
        /// </summary>
        /// <param name="cmd">Command Value</param>
        /// <returns>True if set success, False if not</returns>
        public bool AddCmd(ConfigMbCommand cmd)
        {
            // Throws on a duplicate name rather than returning false, so the result is always
            // true.
            this.Cmds.Add(cmd.Name, cmd);
            return true;
        }

        /// <summary>
        /// Set an existing Command (with the given id) to the given value 
        /// </summary>
        /// <param name="cmd">Command Value</param>
        /// <returns>True if set success, False if not</returns>
        public bool SetCmd(ConfigMbCommand cmd)
        {
            // if it did not exist, return false 
            if (CmdExists(cmd.Name) == false) { return false; }

            // Renaming a command's Name after adding it leaves it under the old key, and SetCmd
            // then no longer finds it.
            this.Cmds[cmd.Name] = cmd;
            return true;
        }

        /// <summary>
        /// Remove a Command from within the CmdSet
        /// </summary>
        /// <param name="cmd">Cmd to remove</param>
        /// <returns>True on success, False if fail</returns>
        public bool RemoveCmd(ConfigMbCommand cmd)
        {
            // if it did not exist, return false
            if (CmdExists(cmd.Name) == false)
            {
                return false;
            }

            return this.Cmds.Remove(cmd.Name);
        }

        public ConfigMbCommand GetCmd(string name)
        {
            if (this.CmdExists(name))
            {
                return this.Cmds[name];
            }
            return null;
        }

        public ConfigMbCommand GetCmd(int index)
        {
            if (CmdExists(index) == false) { return null; }

            // Position follows the dictionary's enumeration order, which may change after
            // removals.
            KeyValuePair<string, ConfigMbCommand> kv = this.Cmds.ElementAt(index);
            if (kv.Value == null) { return null; }
            else { return kv.Value; }
        }

        /// <summary>
        /// Conduct a shalow copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigMbCmdSet ShallowCopy()
        {
            return ((ConfigMbCmdSet)this.MemberwiseClone());
        }

        /// <summary>
        /// Conduct a deep copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigMbCmdSet DeepCopy()
        {

            ConfigMbCmdSet cf = (ConfigMbCmdSet)this.MemberwiseClone();
            cf.Interface = this.Interface.DeepCopy();

            // Rebuilt rather than cloned so the copy's commands are separate objects; keys come
            // from each command's current Name, so a duplicate name throws here.
            cf.Cmds = new Dictionary<string, ConfigMbCommand>();
            foreach (ConfigMbCommand val in Cmds.Values)
            {
		cf.Cmds.Add(val.Name, val.DeepCopy());
            }

            return cf;
        }

    }
}
