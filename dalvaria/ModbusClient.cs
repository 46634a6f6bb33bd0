using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;

using lannevex_core_lib;

namespace dalvaria
{
    /// <summary>
    /// Runs a working command set on its own threads and reports progress through the three events;
    /// handlers run on thread-pool threads.
    /// </summary>
    public class ModbusClient : ModbusClientBase
    {
        public delegate void OnContextThreadHandler(object sender, ModbusThreadEventArgs args);
        public delegate void OnContextThrUpdateHandler(object sender, ModbusThreadEventArgs args);
        public delegate void OnModbusCommandHandler(object sender, ModbusCommandEventArgs args);
        public event OnContextThreadHandler OnContextThreadCallback;
        public event OnContextThrUpdateHandler OnContextThrUpdateCallback;
        public event OnModbusCommandHandler OnModbusCommandCallback;

        protected ExecState contextThrState;
        protected ConfigMbCmdSet workingCmdSet;
        public ConfigMbCmdSet WorkingCmdSet {
            get { return workingCmdSet; }
            set { workingCmdSet = value; }
        }
        protected Thread contextThr;
        /// <summary>
        /// Starts true, so no worker loop runs until StartContexThread clears it.
        /// </summary>
        protected bool contextThrRunAbort = true;
        protected IDictionary<string, Thread> cmdThread = new Dictionary<string, Thread>();

        public ModbusClient(Logger log, string logName = "MbCliApp")
            : base(log, logName)
        {
            
        }
        public ModbusClient(ConfigMbClient config, Logger log, string logName = "MbCliApp")
            : base(config, log, logName)
        {

        }

        public override void Dispose()
        {
            if (_disposed) { return; }

            try
            {
                if (contextThr != null) { StopContexThread(1000); }
            }
            catch (Exception exc)
            {
                LogException($"Dispose ", exc, false);
            }

            base.Dispose();
        }

        /// <summary>
        /// Blocks the calling console thread. 'c' and 'r' switch between cyclic or one-shot running
        /// and just staying connected; 'q' stops.
        /// </summary>
        public ModbusStatusCode RunContext(ModbusCmdExecMode execMode)
        {
            if (!StartContexThread(execMode)) { return ModbusStatusCode.ERROR; }

            // The thread's exit path sets contextThr to null, so a very short-lived thread can
            // already be gone here.
            if (contextThr == null) { 
                LogCritical("Invalid Context Thread object!");
                return ModbusStatusCode.ERROR;
            }

            while (contextThr?.IsAlive == true)
            {
                if (System.Console.KeyAvailable)
                {
                    ConsoleKeyInfo kinfo = System.Console.ReadKey();
                    LogDebug($"Key {kinfo.KeyChar} pressed");

                    if (kinfo.KeyChar=='c') {
                        if (cmdExecMode != ModbusCmdExecMode.Cyclic) {
                            cmdExecMode = ModbusCmdExecMode.Cyclic;
                        }
                        else {
                            cmdExecMode = ModbusCmdExecMode.Connect;
                        }
                        
                    } else if (kinfo.KeyChar == 'r') {
                        if (cmdExecMode != ModbusCmdExecMode.Once) {
                            cmdExecMode = ModbusCmdExecMode.Once;
                        }
                        else {
                            cmdExecMode = ModbusCmdExecMode.Connect;
                        }

                    } else if (kinfo.KeyChar == 'q') {
                        StopContexThread(1000);
                    }

                }
                else
                {
                    // Join with a timeout keeps key polling responsive while the thread runs.
                    contextThr?.Join(1000);
                }
            }
            
            return ModbusStatusCode.OK;
        }

        public bool StartContexThread(ModbusCmdExecMode execMode)
        {
            LogDebug($"Starting Context Thread (CmdExecMode {execMode};");

            cmdExecMode = execMode;

            // Only one context thread is kept. A second start reports success only if that thread
            // is still alive.
            if (contextThr == null)
            {
                contextThrRunAbort = false;
                contextThr = new Thread(RunContextMainThread);
                contextThr.Start();

                if (contextThr.IsAlive) { 
                    LogInfo("Modbus Context Thread Started! ..."); 
                }
                else {
                    LogInfo("Modbus Context Thread Terminated! ...");
                    StopContexThread(0);
                }
            }
            else
            {
                LogCritical("Context Thread already created!");
                if (contextThr.IsAlive) {
                    LogError("Context Thread already running!"); 
                    return true;
                }
                return false;
            }

            return true;
        }

        public bool StopContexThread(int waittimeout = 1000)
        {
            LogDebug($"Stopping Context Thread ...");

            contextThrRunAbort = true;
            // The wait is at least 3 s; for example, 1000 or less gives 3000 ms per join, and a
            // request of 2000 gives 6000 ms.
            int safe_timeout = Math.Max(1000, waittimeout) * 3;
            // The exit event may clear contextThr at any time, so the thread is read once.
            Thread thr = contextThr;
            if (thr == null)
            {
                LogError("Invalid Context Thread! Object not found");
                return false;
            }

            // Joins first so the loops can see the abort flag; Interrupt is used only if the
            // thread is still running after that.
            if (thr.IsAlive) {
                thr.Join(safe_timeout);
            }
            if (thr.IsAlive) { 
                LogDebug("Thread Still running, try Interrupt()");
                thr.Interrupt();
                thr.Join(safe_timeout); 
            }
            if (GetContextThreadStatus() == ExecState.RUN) { 
                LogCritical("Context Thread not treminated! "); 
            }

            // Cleared even if the thread did not end, so a new start is possible, but the old
            // thread may keep running.
            contextThr = null;
            contextThrState = ExecState.STOP;

            return true;
        }

        public ExecState GetContextThreadStatus()
        {
            Thread thr = contextThr;
            if (thr != null)
            {
                // A finished thread reads as Idle, whatever state was last stored.
                if (!thr.IsAlive) { 
                    contextThrState = ExecState.STOP;
                }
            }
            else { 
                contextThrState = ExecState.STOP; 
            }

            LogDebug($"Get Context Thread Run Mode={contextThrState}");
            return contextThrState;
        }

        protected virtual void RunContextMainThread()
        {
            LogDebug($"Starting Main Context working loop!");
            ModbusThreadEventArgs ti = new ModbusThreadEventArgs() { 
                CmdExecMode = cmdExecMode,
                MainThread = true
            };
            Thread self = Thread.CurrentThread;

            contextThrState = ExecState.RUN;
            // Events are raised on the thread pool so slow handlers do not hold up this loop; the
            // short sleep lets the start event come first.
            ThreadPool.QueueUserWorkItem((state) =>
            {
                triggerContextThreadEvent(true, ti);
            });
            Thread.Sleep(10);

            try
            {
                if (WorkingCmdSet == null) {
                    LogError("Empty workset! Skipp execution!");
                    contextThrState = ExecState.STOP;
                    LogDebug($"Stopped Main Context Workig Loop!");
                    ThreadPool.QueueUserWorkItem((state) =>
                    {
                        triggerContextThrExitEvent(ti, self);
                    });
                    Thread.Sleep(10);
                    return;
                }

                Thread trd = null;

                // Each command set runs on its own worker, tracked by UID, and this loop only
                // watches for workers ending and the abort flag.
                trd = new Thread(() => { RunCmdSetThread(WorkingCmdSet); });
                trd.Start();

                // Add throws if the UID is already present; the outer catch then ends the context.
                cmdThread.Add(WorkingCmdSet.GetUID(), trd);

                while(!contextThrRunAbort)
                {
                    bool anyAlive = false;
                    foreach (KeyValuePair<string, Thread> item in cmdThread) {
                        if (item.Value.IsAlive) { 
                            anyAlive = true;
                            break;
                        }
                    }

                    if (!anyAlive) break;

                    ThreadPool.QueueUserWorkItem((state) =>
                    {
                        triggerContextThrUpdateEvent(ti);
                    });
                    Thread.Sleep(1000);
                }

                // Setting abort before joining makes the workers leave their loops.
                contextThrRunAbort = true;
                foreach (KeyValuePair<string, Thread> item in cmdThread.ToList())
                {
                    item.Value.Join(1000);
                    if (item.Value.IsAlive) { item.Value.Interrupt(); }
                    cmdThread.Remove(item.Key);
                }
            }
            catch (Exception exc)
            {
                LogCritical($"Exception: {exc}");
            }

            contextThrRunAbort = true;
            contextThrState = ExecState.STOP;
            LogDebug($"Stopped Main Context Workig Loop!");
            // The exit event also clears contextThr, which lets StartContexThread create a new
            // thread.
            ThreadPool.QueueUserWorkItem((state) =>
            {
                triggerContextThrExitEvent(ti, self);
            });
        }

        protected virtual void RunCmdSetThread(ConfigMbCmdSet cmdSet)
        {
            LogDebug($"Starting Main Command Set working loop!");
            ModbusThreadEventArgs ti = new ModbusThreadEventArgs() { 
                CmdExecMode = cmdExecMode, 
                MainThread = false 
            };

            try
            {
                // The interface is replaced only when the set's configuration differs, so an open
                // connection is otherwise kept.
                if (!Interface.IsSameConfig(cmdSet.Interface)) {
                    LogDebug($"Interface changed, old {Interface}, new {cmdSet.Interface}");
                    Interface = cmdSet.Interface; 
                }

                LogDebug($"Transport used, {transport}");

                while (!contextThrRunAbort)
                {
                    if (!IsConnected())
                    {
                        ModbusStatusCode stat = Connect();
                        if (stat != ModbusStatusCode.OK)
                        {
                            // In cyclic mode a failed connect retries every second; in any other
                            // mode it aborts the whole context.
                            if (cmdExecMode == ModbusCmdExecMode.Cyclic)
                            {
                                LogWarning($"Connecting failed ({stat}), retry in {1000} ms");
                                Disconnect();
                                Thread.Sleep(1000);
                                continue;
                            }
                            else
                            {
                                LogWarning($"Connecting failed ({stat})");
                                Disconnect(); contextThrRunAbort = true;
                                break;
                            }
                        }
                    }

                    if (cmdExecMode != ModbusCmdExecMode.Connect)
                    {
                        ti.Status = RunDoCmdSetWork(cmdSet);
                        // DEV_NOTREADY, DEV_BUSY and DEV_IOERROR keep the loop alive, since the
                        // command loop disconnected and the next pass will reconnect. Any other
                        // non-OK status stops it.
                        if (ti.Status != ModbusStatusCode.OK && ti.Status != ModbusStatusCode.DEV_NOTREADY &&
                            ti.Status != ModbusStatusCode.DEV_BUSY && ti.Status != ModbusStatusCode.DEV_IOERROR)
                        {
                            LogDebug($"Initiate Context Thread Loop Abort");
                            contextThrRunAbort = true;
                        }
                        ti.CmdExecMode = cmdExecMode;
                        ThreadPool.QueueUserWorkItem((state) =>
                        {
                            triggerContextThrUpdateEvent(ti);
                        });
                    }
                    else
                    {
                        // Connect-only mode keeps the link open and waits for a mode change from
                        // the keyboard.
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception ex)
            {
                LogException($"Cmd Set Worker: ", ex, false);
            }

            if (IsConnected()) { Disconnect();}
            LogDebug($"Stopped Main Command Set Workig Loop!");
        }

        protected virtual ModbusStatusCode RunDoCmdSetWork(ConfigMbCmdSet cmdSet)
        {
            LogDebug($"Starting Command Set working loop!");
            ModbusCommandEventArgs cinfo = new ModbusCommandEventArgs()
            {
                CmdExecMode = cmdExecMode,
                Interface = Interface
            };

            try
            {
                LannevexModbusFrame req;

                int loopCount = 0;
                // The first retry pause uses the interface gap; after each command the larger of
                // the inter-command delay and the interface gap is used.
                int interFrameTimeout = Interface.InterFrameTimeout;
                while (!contextThrRunAbort && IsConnected())
                {
                    loopCount += 1;
                    // A set value of 0 falls back to the command's own interval and timeout; with
                    // several commands, the last enabled one wins.
                    int cmdSetInterval = cmdSet.Interval;
                    int cmdSetTimeout = cmdSet.Timeout;

                    foreach(KeyValuePair<string, ConfigMbCommand> item in cmdSet.Cmds)
                    {
                        /* Cmd disabled? Skipp cmd exec */
                        if (!item.Value.Enable) {
                            LogDebug($"Cmd [{item.Value.Name}] disabled. Skipping exec!");
                            continue; 
                        }
                        
                        cinfo.Command = item.Value;
                        LogDebug($"Loop {loopCount}: Exec Cmd: [{cinfo.Command}]");

                        // Auto transaction IDs change the command config itself, so the count
                        // carries across loops.
                        if (cinfo.Command.AutoTransactionID) { cinfo.Command.TransactionID += 1; }

                        if (cmdSet.Interval == 0) { cmdSetInterval = cinfo.Command.Interval; }

                        req = BuildMbReqFrame(cinfo.Command);
                        if (cmdSet.DeviceID != 0) { req.ADU.DeviceID = cmdSet.DeviceID; }
                        if (cmdSet.Timeout == 0) { cmdSetTimeout = cinfo.Command.Timeout; }

                        int reqIdx = 0;
                        // Runs at least once, so a Retry of 0 or 1 still sends the request once; a
                        // Retry of 3 sends it up to three times.
                        do
                        {
                            cinfo.Frame = RequestAndWait(req, cmdSetTimeout);
                            // RelatedFrame is linked in both directions: the response points back
                            // to its request.
                            cinfo.Frame.RelatedFrame = req;
                            cinfo.SetStatusStr(cinfo.Frame.ADU);

                            if (cinfo.Status == ModbusStatusCode.OK) { break; }

                            reqIdx += 1;
                            LogInfo($"Request: {reqIdx}; Max Retry: {cinfo.Command.Retry}");
                            if(interFrameTimeout>0) { Thread.Sleep(interFrameTimeout); }
                        } while (reqIdx < cinfo.Command.Retry);

                        if (LogTxRx) {
                            LogInfo($"Round Trip {Counter.TxRxRoundTripToString()}"); 
                        }

                        if (cinfo.Status != ModbusStatusCode.OK)
                        {
                            // Device-not-ready, busy and I/O errors report the command, drop the
                            // connection and abandon the rest of this pass; the caller reconnects.
                            if (
                                cinfo.Status == ModbusStatusCode.DEV_NOTREADY ||
                                cinfo.Status == ModbusStatusCode.DEV_BUSY ||
                                cinfo.Status == ModbusStatusCode.DEV_IOERROR)
                            {
                                //DEV_BUSY & DEV_IOERROR kondisi sementara, recovery dg timeout yg lebih lama pada threadloop 
                                triggerModbusCommandUpdateEvent(cinfo);
                                Disconnect();
                                break;
                            }
                        }

                        // Word swapping is applied after the status check and before subscribers
                        // see the values.
                        if (cinfo.Frame.Swap != ModbusRegisterSwapType.NONE) { cinfo.Frame.ADU.SwapRegisterValues(cinfo.Frame.Swap); }

                        triggerModbusCommandUpdateEvent(cinfo);

                        interFrameTimeout = Math.Max(cmdSet.InterCmdDelay, Interface.InterFrameTimeout);
                        if (interFrameTimeout > 0) { Thread.Sleep(interFrameTimeout); }
                    }

                    // Once mode runs the set Iteration times, then falls back to Connect. Any mode
                    // other than Cyclic ends after a single pass.
                    if (cmdExecMode == ModbusCmdExecMode.Once) {
                        if (loopCount >= cmdSet.Iteration)
                        {
                            cmdExecMode = ModbusCmdExecMode.Connect;
                            break;
                        }
                    } else {
                        if(cmdExecMode != ModbusCmdExecMode.Cyclic) { break; } // ModbusCmdExecMode == Once / Connect
                    }

                    // The interval falls back to the command's value when the set's interval is
                    // zero.
                    Thread.Sleep(cmdSetInterval);
                }
            }
            catch (Exception ex)
            {
                LogException($"RunDoCmdSetWork", ex, false);
                // An exception becomes the returned status, which the caller treats as a reason to
                // abort.
                cinfo.SetStatusStr(ModbusStatusCode.EXCEPTION, ex.Message);
            }

            LogDebug($"Stopped Command Set workig Loop! Code {cinfo.Status}: {cinfo.StatusStr}");
            return cinfo.Status;
        }

        public LannevexModbusFrame BuildMbReqFrame(ConfigMbCommand cmd)
        {
            return DalvaRia.GetRequestFrameTemplate(cmd, GetLogger());
        }

        protected virtual void triggerContextThreadEvent(bool start, ModbusThreadEventArgs args)
        {
            args.ThreadStart = start;
            OnContextThreadCallback?.Invoke(this, args);
        }

        protected virtual void triggerContextThrUpdateEvent(ModbusThreadEventArgs info)
        {
            OnContextThrUpdateCallback?.Invoke(this, info);
        }

        /// <summary>
        /// Called from the pool after the context loop of thread thr returns. The thread is
        /// normally already finished, and clearing contextThr allows a restart; a context thread
        /// started since then is left running.
        /// </summary>
        protected virtual void triggerContextThrExitEvent(ModbusThreadEventArgs args, Thread thr)
        {
            if (contextThr == thr)
            {
                if (thr.IsAlive)
                {
                    LogWarning("Working Thread still alive!");
                    thr.Interrupt();
                    thr.Join(2000);
                }
                Interlocked.CompareExchange(ref contextThr, null, thr);
            }

            triggerContextThreadEvent(false, args);
        }

        protected virtual void triggerModbusCommandUpdateEvent(ModbusCommandEventArgs info)
        {
            OnModbusCommandCallback?.Invoke(this, info);
        }
    }
}
