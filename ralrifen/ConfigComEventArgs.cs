namespace ralrifen;

using dalvaria;

/// <summary>
/// MModbus Config event handler
/// </summary>
public class ConfigComEventArgs : EventArgs
{
    /// <summary>
    /// App configuration
    /// </summary>
    public ConfigInterfaceCom Config { get; protected set; }

    /// <summary>
    /// Constructor with params
    /// </summary>
    /// <param name="config">ConfigInterfaceCom</param>
    public ConfigComEventArgs(ConfigInterfaceCom config)
    {
        // The event args hold this reference, not a copy, so handlers see later changes made to
        // the same config.
        Config = config;
    }
}
