namespace ralrifen
{
    /// <summary>
    /// How UserControl_MbRegister shows and reads register values in its grid.
    /// </summary>
    public enum ModbusRegisterDisplayFormat
    {
        BOOL, HEX, INT, UINT
    }
}
