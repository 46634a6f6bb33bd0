/*
 * Measures the current process's CPU and memory use through Windows performance counters. The
 * constructor finds the counter instance name belonging to this process by matching process IDs
 * and creates the CPU and Private Bytes counters for it. UpdateProcessUsage then samples them into
 * fields that GetUsageToString formats. When sampling throws InvalidOperationException, the
 * counters are rebuilt from a fresh lookup.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace lannevex_core_lib
{
    public class MyProcessInfo : LannevexBase
    {
        protected double processCpuLoad = 0d;
        protected double processMemoryLoad = 0d;
        /// <summary>
        /// Captured once at construction; its Id is what the instance lookup matches.
        /// </summary>
        private Process process = Process.GetCurrentProcess();
        private string tempProcessName = string.Empty;
        private PerformanceCounter cpu;
        private PerformanceCounter ram;

        // Public Methods
        // -------------------------------------------------------------

        public MyProcessInfo()
        {
            CreateMyProcessCounters();
        }

        public string GetUsageToString()
        {
            return string.Format("{0} [CPU: {1,2:F2} %][Memory: {2,3} MB]", tempProcessName, processCpuLoad, processMemoryLoad);
        }

        public void UpdateProcessUsage()
        {
            try
            {
                if (cpu != null)
                {
                    // The counter sums time over all cores, so it is divided by the core count:
                    // 200 on four cores gives 50 % of the machine. -1 marks a missing counter.
                    processCpuLoad = Math.Round((cpu.NextValue() / Environment.ProcessorCount), 2);
                }
                else
                {
                    processCpuLoad = -1d;
                }

                if (ram != null)
                {
                    // Private Bytes is in bytes, so 52428800 becomes 50 MB.
                    processMemoryLoad = Math.Round(ram.NextValue() / 1024 / 1024, 2);
                }
                else
                {
                    processMemoryLoad = -1d;
                }

            }
            catch (InvalidOperationException e)
            {
                LogException("UpdateProcessUsage", e, true);
                CreateMyProcessCounters();
            }
            catch (Exception e)
            {
                LogException("UpdateProcessUsage", e, false);
            }
        }

        // -------------------------------------------------------------
        protected void CreateMyProcessCounters2()
        {
            try
            {
                // Uses the process name itself as the instance name, without the ID check done by
                // CreateMyProcessCounters.
                this.tempProcessName = process.ProcessName;
                cpu = new PerformanceCounter("Process", "% Processor Time", tempProcessName, true);
                ram = new PerformanceCounter("Process", "Private Bytes", tempProcessName, true);
                cpu.NextValue();
                ram.NextValue();
            }
            catch (Exception e)
            {
                LogException("MyProcessInfo", e, false);
                cpu = null;
                ram = null;
            }
        }

        /// <summary>
        /// The return statements still run the finally block, which disposes the old counters and
        /// builds new ones only when a name was found, leaving both null otherwise. Exceptions
        /// raised while building them in finally are not caught here.
        /// </summary>
        protected void CreateMyProcessCounters()
        {
            try
            {
                this.tempProcessName = GetProcessInstanceName();
                return;
            }
            catch (Exception e)
            {
                LogException("MyProcessInfo", e, false);
                // A failed lookup leaves no name, so the counters are cleared, not rebuilt on a
                // name that may be gone.
                this.tempProcessName = string.Empty;
                return;
            }
            finally
            {
                cpu?.Dispose();
                ram?.Dispose();
                if (string.IsNullOrEmpty(tempProcessName) == false)
                {
                    cpu = new PerformanceCounter("Process", "% Processor Time", tempProcessName, true);
                    ram = new PerformanceCounter("Process", "Private Bytes", tempProcessName, true);
                    // A rate counter's first NextValue has no earlier sample to compare against,
                    // so one call is made here to let the next read give a real value.
                    cpu.NextValue();
                    ram.NextValue();
                }
                else
                {
                    cpu = null;
                    ram = null;
                }
            }
        }

        protected string GetProcessInstanceName()
        {
            PerformanceCounterCategory cat = new PerformanceCounterCategory("Process");

            string[] instances = cat.GetInstanceNames();

            // Windows names instances of same-named processes "name", "name#1" and so on, so every
            // candidate starting with the name is checked and the one whose ID Process value
            // equals this process's Id is returned.
            foreach (string instance in instances.Where(name => name.StartsWith(process.ProcessName)))
            {
                using (PerformanceCounter cnt = new PerformanceCounter("Process",
                    "ID Process", instance, true))
                {
                    int val = (int)cnt.RawValue;
                    if (process.Id == val)
                    {
                        LogDebug($"Current Process Name by Name = {instance}");
                        return instance;
                    }
                }
            }

            LogError($"Could not find performance counter instance name ({tempProcessName}) for current process. This is truly strange ...");
            // An empty result makes CreateMyProcessCounters leave the counters null, so usage then
            // reads -1.
            return string.Empty;
        }

        /// <summary>
        /// Scans every instance in the category rather than only those sharing this process's name,
        /// returning the one whose ID equals pid or an empty string.
        /// </summary>
        protected string GetProcessInstanceNameById(int pid)
        {
            PerformanceCounterCategory cat = new PerformanceCounterCategory("Process");

            string[] instances = cat.GetInstanceNames();

            foreach (string instance in instances)
            {
                using (PerformanceCounter cnt = new PerformanceCounter("Process",
                    "ID Process", instance, true))
                {
                    int val = (int)cnt.RawValue;
                    if (val == pid)
                    {
                        LogDebug($"Current Process Name by ID {instance}");
                        return instance;
                    }
                }
            }

            LogError($"Could not find performance counter instance name ({tempProcessName}) for current process. This is truly strange ...");
            return string.Empty;
        }
    }
}
