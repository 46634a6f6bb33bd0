/*
 * Lists the execution states a component can be in, as plain values.
 */
namespace lannevex_core_lib
{
    public enum ExecState
    {
        STOP, START, STARTING, PAUS, RUN, STOPPING
    }
}
