/*
 * Root storable configuration that holds one Modbus client config, built with that client's sample
 * defaults.
 */
using lannevex_core_lib;
namespace dalvaria
{
    public class ConfigModbus : lannevex_core_lib.ConfigStorableObject
    {
        public ConfigMbClient   Client;

        public ConfigModbus()
        : base("ConfigStoreBase")
        {
            Client = new ConfigMbClient("MBClientX");
        }
    }
}
