/*
 * Holds a Modbus client configuration: the interface for reaching a target, a current command set,
 * a dictionary of other named command sets, and a list of target interfaces keyed by UID. The
 * constructor seeds sample data: a set with one TCP and one RTU command, the TCP one also held as
 * WorkingCmd, plus an experimental set with one command. Members marked JsonIgnore, TargetList
 * among them, are left out of GetAsJsonString's output.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Text.Json;
using System.Text.Json.Serialization;
using lannevex_core_lib;

namespace dalvaria
{
   
    /// ---- client ------

    /// <summary>
    /// Represents Client
    /// </summary>
    public class ConfigMbClient : lannevex_core_lib.ConfigStorableObject
    {
        public ConfigInterface Interface;
        public ConfigMbCmdSet CmdSet { get; set; }
        public IDictionary<string, ConfigMbCmdSet> CmdSetDict { get; set; }


        [JsonIgnore]
        public ConfigMbCommand WorkingCmd { get; set; }

        [JsonIgnore]
        public ConfigMbCmdSet WorkingCmdSet { get; set; }

        [JsonIgnore]
        public IDictionary<string, ConfigInterface> TargetList { get; set; }

        public ConfigMbClient(string name = "MBClientX")
            : base(name)
        {
            this.Context = "mb_client";

            //config interface to talk with "target"
            this.Interface = new ConfigInterface(ModbusInterfaceType.TCP, "ConfigIntf");

            this.CmdSet = new ConfigMbCmdSet("CmdSet X");

            // initialize this one
            this.TargetList = new Dictionary<string, ConfigInterface>();
            this.CmdSetDict = new Dictionary<string, ConfigMbCmdSet>();
            this.WorkingCmd = new ConfigMbCommand("Command TCP", ModbusType.TCP);

            // WorkingCmd is the same object that is stored in CmdSet, so edits through either
            // reference are seen by both.
            this.CmdSet.AddCmd(WorkingCmd);
            this.CmdSet.AddCmd(new ConfigMbCommand("Command RTU", ModbusType.RTU));

            ConfigMbCmdSet mbCmdSet1 = new ConfigMbCmdSet("CmdSet Experiment");
            mbCmdSet1.AddCmd(new ConfigMbCommand("Command 1", ModbusType.TCP));
            // Keyed by the set's Name; Dictionary.Add throws if that name is already present.
            this.CmdSetDict.Add(mbCmdSet1.Name, mbCmdSet1);

        }

        public bool AddTarget(ConfigInterface intf)
        {
            // A second interface with an equal UID is rejected with false. The key is taken from
            // the settings at this moment, so changing the interface later leaves it under its old
            // key, and a UDP interface throws from GetUID.
            if(TargetExists(intf.GetUID())) { return false; }
            this.TargetList.Add(intf.GetUID(), intf);
            return true;
        }

        /// <summary>
        /// Returns def, which is null unless given, for an unknown uid.
        /// </summary>
        public ConfigInterface GetTarget(string uid, ConfigInterface def = null)
        {
            if (this.TargetList.ContainsKey(uid) == true)
            {
                return this.TargetList[uid];
            }
            return def;
        }

        public bool TargetExists(string uid)
        {
            return(this.TargetList.ContainsKey(uid));
        }

        public override string GetAsJsonString(bool withnull = false)
        {
            return JsonSerializer.Serialize<ConfigMbClient>(this, GetAsJsonStringOptions(withnull));
        }
    }
}
