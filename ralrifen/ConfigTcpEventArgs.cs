namespace ralrifen;

using dalvaria;

/// <summary>
/// MModbus Config event handler
/// </summary>
public class ConfigTcpEventArgs : EventArgs
{
    /// <summary>
    /// App configuration
    /// </summary>
    public ConfigInterfaceTcp Config { get; protected set; }

    /// <summary>
    /// Constructor with params
    /// </summary>
    /// <param name="config">ConfigInterfaceTcp</param>
    public ConfigTcpEventArgs(ConfigInterfaceTcp config)
    {
        // Stores the reference as given; handlers share the sender's config object.
        Config = config;
    }
}
