/*
 * Describes a block of Modbus registers of one type by start number and size, with optional user
 * values. The parameterless constructor leaves the type UNDEFINED, the start at 0 and the size at
 * 0.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace dalvaria
{
    /// <summary>
    /// Representation of Modbus Register DB for Server
    /// </summary>
    public class ConfigRegisterDB : lannevex_core_lib.ConfigBaseObject
    {
        public int StartNumber { get; set; }
        public int RegSize { get; set; }

        [JsonIgnore]
        public int EndNumber { get { return StartNumber + RegSize; } }

        public ModbusRegisterType RegisterType { get; set; }
        /// <summary>
        /// Neither constructor sets this, so it stays null until assigned.
        /// </summary>
        public ConfigMbRegValueSet UserValues { get; set; }

        public ConfigRegisterDB()
        : base("ConfigRegDB")
        {
            this.RegisterType = ModbusRegisterType.UNDEFINED;
            this.StartNumber = 0;
            this.RegSize = 0;
        }

        public ConfigRegisterDB(ModbusRegisterType regType, int startNumber, int size, string name = "ConfigRegDB")
        : base(name)
        {
            this.RegisterType = regType;
            this.StartNumber = startNumber;
            this.RegSize = size;
        }
    }
}
