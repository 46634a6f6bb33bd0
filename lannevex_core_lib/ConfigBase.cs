/*
 * Defines the base for named configuration objects and a storable variant that serializes itself
 * to indented JSON. ConfigBaseObject holds the name, a modification flag that JSON skips, and
 * virtual hooks for identity, naming and copying. ConfigStorableObject adds Version and Context,
 * which are written, and file context paths, which are not. The Context property written here is
 * what ConfigurationFile.DecodeContext reads back from a loaded file.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace lannevex_core_lib
{
    // -------------------------------------------------------------
    public interface IConfigObject
    {
        public string Name { get; set; } 

        public string GetUID();

        public string GetFullName(bool space = true);

        public bool IsSameConfig(ConfigBaseObject other);

        public ConfigBaseObject ShallowCopy();
        public ConfigBaseObject DeepCopy();
    }

    public interface IConfigStorableObject
    {
        public string CtxFileName { get; set; }
        public string CtxFilePath { get; set; }
    }

    public abstract class ConfigBaseObject : IConfigObject
    {
        public string Name { get; set; }

        [JsonIgnore]
        public bool IsModified { get; set; }

        /// <summary>
        /// A plain new of a derived type binds to this parameterless constructor rather than the
        /// one below, since C# prefers the overload that needs no default argument; both give the
        /// same state.
        /// </summary>
        public ConfigBaseObject()
        {
            IsModified = false;
            Name = "ConfigBase";
        }

        public ConfigBaseObject(string name = "ConfigBase")
        {
            IsModified = false;
            Name = name;
        }

        virtual public string GetUID()
        {
            return Name + ":Undefined";
        }
        /// <summary>
        /// With space false, spaces become underscores, so the name "Main Config" gives
        /// "Main_Config"; a null Name gives an empty string either way.
        /// </summary>
        virtual public string GetFullName(bool space = true)
        {
            if(space)
            {
                return Name ?? "";
            }
            return Name?.Replace(" ", "_") ?? "";
        }

        /// <summary>
        /// Relies on Equals, which compares references unless a derived type overrides it.
        /// </summary>
        virtual public bool IsSameConfig(ConfigBaseObject other)
        {
            if (!this.Equals(other))
            {
                return false;
            }
            return true;
        }
        virtual public ConfigBaseObject ShallowCopy()
        {
            return (ConfigBaseObject)this.MemberwiseClone();
        }

        virtual public ConfigBaseObject DeepCopy()
        {
            return (ConfigBaseObject)this.MemberwiseClone(); ;
        }

        public override string ToString()
        {
            return "Config[" + GetFullName(false) + "]";
        }
    }

    public class ConfigStorableObject : ConfigBaseObject, IConfigObject, IConfigStorableObject
    {
        public string Version { get; set; } = "1.0.0";
        public string Context { get; set; } = "lanneVex";

        [JsonIgnore]
        public string CtxFileName { get; set; } = string.Empty;
        [JsonIgnore]
        public string CtxFilePath { get; set; } = string.Empty;

        public ConfigStorableObject(string name = "ConfigStoreBase") : base(name)
        {
        }
        static public JsonSerializerOptions GetAsJsonStringOptions(bool withnull = false)
        {
            var opt = new JsonSerializerOptions()
            {
                WriteIndented = true,
            };
            if (withnull == false)
            {
                opt.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
            }

            return opt;
        }

        /// <summary>
        /// Serialize infers ConfigStorableObject as its type argument, so the JSON holds the
        /// properties visible on that type: Name, Version and Context, with IsModified and the two
        /// Ctx paths left out by JsonIgnore.
        /// </summary>
        virtual public string GetAsJsonString(bool withnull = false)
        {
            return JsonSerializer.Serialize(
                this,
                GetAsJsonStringOptions(withnull));
        }
    }
    // -------------------------------------------------------------
}
