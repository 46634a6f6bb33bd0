namespace lannevex_app
{
    public partial class FormLannevexCmdBase
    {
        /// <summary>
        /// Overridden by the command and command set forms, which hold the target and the commands.
        /// </summary>
        protected virtual bool IsSameTarget()
        {
            LogDebug("IsSameTarget not implemented!");
            return false;
        }

        protected virtual bool SetMbClientWorkingMode()
        {
            LogDebug("SetMbClientWorkingMode not implemented!");
            return false;
        }
    }
}
