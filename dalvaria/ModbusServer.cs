/*
 * Runs a Modbus server on a background context thread. StartContexThread starts
 * RunContextMainThread, which rebuilds the transport, starts listening, spawns a worker running
 * RunWorkerThread and checks on it once per second until stopped. The worker accepts a connection,
 * receives request frames and passes good ones to RunDoResponseWork, which finds the addressed
 * device, transmits its response and reports through events. All loops poll the shared
 * contextThrRunAbort flag. Both StopContexThread and the exit event clear contextThr. Start,
 * update and exit notifications are queued on the thread pool so their handlers cannot stall the
 * loops.
 */
using System;
using lannevex_core_lib;

namespace dalvaria
{
    public class ModbusServer : ModbusServerBase
    {
        public delegate void OnContextThreadHandler ( object sender, ModbusThreadEventArgs args );
        public delegate void OnContextThrUpdateHandler ( object sender, ModbusThreadEventArgs args );
        public delegate void OnModbusRequestHandler(object sender, ModbusRequestEventArgs args);

        /// <summary>
        /// The running context thread, or null when none exists. Callers read it into a local
        /// before use, because the exit event can set it to null from a pool thread at any moment.
        /// </summary>
        protected System.Threading.Thread contextThr = null;
        /// <summary>
        /// Last known run state. Only the context thread itself sets RUN. GetContextThreadStatus
        /// and StopContexThread only ever move it back to STOP.
        /// </summary>
        protected ExecState contextThrState = ExecState.STOP;
        /// <summary>
        /// Worker threads supervised by the context loop, keyed by name. While any of them is alive
        /// the context loop keeps running. All entries are removed when the loop ends.
        /// </summary>
        protected System.Collections.Generic.IDictionary<string, System.Threading.Thread> workingThread = new System.Collections.Generic.Dictionary<string, System.Threading.Thread>();
        /// <summary>
        /// Stop request shared by the context and worker loops. It starts true so nothing runs
        /// until StartContexThread clears it. Setting it true makes both loops leave at their next
        /// check.
        /// </summary>
        protected bool contextThrRunAbort = true;

        public event OnContextThreadHandler OnContextThreadCallback;
        public event OnContextThrUpdateHandler OnContextThrUpdateCallback;
        public event OnModbusRequestHandler    OnModbusRequestCallback;


        public ModbusServer ( Logger log, string logName = "MbSrvApp") : base (log, logName)
        {
        }

        public ModbusServer ( ConfigMbServer config, Logger log, string logName = "MbSrvApp") : base ( config, log, logName)
        {
            _debug = false;
        }

        /// <summary>
        /// Stops a running context thread before disposing the transport in the base class, so the
        /// worker is not left using a disposed transport. Failures while stopping are ignored so
        /// that disposal always completes.
        /// </summary>
        public override void Dispose()
        {
            if (_disposed)
                return;

            try
            {
                /* Stop Thread */
                if (GetContextThreadStatus() != ExecState.STOP)
                {
                    // A timeout of 1000 ms gives StopContexThread up to 3000 ms per join.
                    StopContexThread(1000);
                }

            }
            catch (Exception)
            {
            }
            
            /* Dispose Transport. */
            base.Dispose();
        }

        /// <summary>
        /// Blocks the caller until the context thread ends, and returns OK once it has.
        /// </summary>
        public ModbusStatusCode RunContext()
        {
            if (!StartContexThread())
            {
                return ModbusStatusCode.ERROR;
            }

            // This branch is reached when the new thread had already ended by the time
            // StartContexThread checked it, because StopContexThread(0) then set contextThr to
            // null.
            if (contextThr == null)
            {
                LogCritical("Invalid Context Thread object!");
                return ModbusStatusCode.ERROR;
            }


            // Joins in 1-second slices and re-reads contextThr each time, so the wait also ends if
            // the exit event clears the reference.
            while( contextThr?.IsAlive == true)
            {
                contextThr?.Join(1000);
            }

            return ModbusStatusCode.OK;
        }

        /// <summary>
        /// Reports STOP whenever there is no thread or the thread has ended, correcting a stale RUN
        /// left by a thread that exited. Otherwise it returns the stored state unchanged.
        /// </summary>
        public ExecState GetContextThreadStatus()
        {
            System.Threading.Thread thr = contextThr;
            if ( thr != null )
            {
                if (thr.IsAlive == false)
                {
                    contextThrState = ExecState.STOP;
                }
            }
            else
            {
                contextThrState = ExecState.STOP;
            }

            LogDebug("Get Context Thread Run Mode=" + contextThrState);
            return contextThrState;
        }

        /// <summary>
        /// Returns true when a new thread was started or one is already running. It returns false
        /// only when an ended thread object is still held. In that case StopContexThread must be
        /// called first to release it.
        /// </summary>
        public bool StartContexThread()
        {
            LogDebug("Starting Context Thread");
            if (contextThr == null)
            {
                // The flag must be cleared before Start, otherwise the new thread's loops would
                // see the stop request and exit at once.
                contextThrRunAbort = false;
                contextThr = new System.Threading.Thread(RunContextMainThread);
                contextThr.Start();
                if (contextThr.IsAlive)
                {
                    LogInfo("Modbus Context Thread Started! ...");
                }
                else
                {
                    LogInfo("Modbus Context Thread Terminated! ...");
                    StopContexThread(0);
                }
            }
            else
            {
                LogCritical("Context Thread already created!");
                if ( contextThr.IsAlive)
                {
                    LogError("Context Thread already running!");
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the stop flag, then waits for the thread in two rounds: a plain join, then an
        /// interrupt and a second join, to wake a thread blocked in Sleep or Join. Returns false
        /// only when no thread exists. In every other case it drops the reference and reports STOP,
        /// even if the thread is still alive.
        /// </summary>
        public bool StopContexThread(int waittimeout)
        {
            LogDebug("Stopping Context Thread ...");
            contextThrRunAbort = true;
            // The wait is never shorter than 1 second and is tripled. For example, 0 gives 3000 ms
            // and 2500 gives 7500 ms per join.
            int waitj = Math.Max( 1000, waittimeout)*3;
            // The exit event may clear contextThr at any time, so the thread is read once.
            System.Threading.Thread thr = contextThr;
            if (thr == null)
            {
                LogError("Invalid Context Thread! Object not found");
                return false;
            }

            if (thr.IsAlive)
            {
                thr.Join(waitj);
            }

            if (thr.IsAlive)
            {
                LogDebug("Thread Still running, try Interrupt()");
                thr.Interrupt();
                thr.Join(waitj);
            }

            if (GetContextThreadStatus() == ExecState.RUN)
                LogCritical("Context Thread not treminated! ");

            contextThr = null;
            contextThrState = ExecState.STOP;
            return true;
        }

        // Main Threads
        protected virtual void RunContextMainThread()
        {
            LogDebug("Starting Main Context working loop!");

            // Cyclic mode makes the worker retry failed accepts instead of ending the whole
            // context.
            cmdExecMode = ModbusCmdExecMode.Cyclic;
            ModbusThreadEventArgs info = new ModbusThreadEventArgs();
            info.CmdExecMode = cmdExecMode;
            System.Threading.Thread self = System.Threading.Thread.CurrentThread;

            // The state is set here, on the thread itself, so GetContextThreadStatus sees RUN only
            // while this thread is actually alive.
            RunState = contextThrState = ExecState.RUN;
            System.Threading.ThreadPool.QueueUserWorkItem((object state) =>
            {
                triggerContextThreadEvent(true, info);
            });

            try
            {
                // The transport is recreated on every start, so each run begins from a fresh
                // transport with the current configuration.
                if (ReCreateTransport() != ModbusStatusCode.OK)
                    throw new Exception("Failed to initialize Transport Object!");

                if (StartAccept()!= ModbusStatusCode.OK)
                    throw new Exception("Starting Socket Listening failed!");

                System.Threading.Thread th1 = null;
                th1 = new System.Threading.Thread(() => { RunWorkerThread();});
                th1.Start();
                // The worker must be registered before the loop below, because an empty map makes
                // the first check see no live thread and leave the loop.
                workingThread.Add("12", th1);


                // The loop ends either on a stop request or as soon as every worker has exited. In
                // the worker, a non-cyclic accept failure sets the flag itself.
                while (contextThrRunAbort == false)
                {
                    bool threadsrunning = false;

                    foreach(var thr in workingThread)
                    {
                        if ( thr.Value.IsAlive)
                        {
                            threadsrunning = true;
                            break;
                        }
                    }

                    if (threadsrunning == false)
                        break;

                    // A progress event is raised roughly every second, carrying the same info
                    // object each time.
                    System.Threading.ThreadPool.QueueUserWorkItem((object state) =>
                    {
                        triggerContextThrUpdateEvent(info);
                    });

                    System.Threading.Thread.Sleep(1000);
                }

                // The flag is set here so that workers still running stop when the loop ended only
                // because every worker had exited. Each worker then gets 1 second to finish before
                // it is interrupted.
                contextThrRunAbort = true;
                foreach( var thr in workingThread.ToList())
                {
                    thr.Value.Join(1000);
                    if ( thr.Value.IsAlive)
                    {
                        thr.Value.Interrupt();
                    }
                    workingThread.Remove(thr.Key);
                }

            }
            catch (Exception err)
            {
                LogException("RunContextMainThread", err, false);
                contextThrRunAbort = true;
            }

            // Runs on both the normal and the exception path, so listening always stops when the
            // context thread ends.
            StopAccept();

            RunState = contextThrState = ExecState.STOP;
            LogDebug("Stopped Main Context Workig Loop!");

            // The exit event is handed to the pool along with this thread's object. The handler
            // can then wait for this thread to finish and clear contextThr only if it still refers
            // to this thread.
            System.Threading.ThreadPool.QueueUserWorkItem((object state) =>
            {
                triggerContextThrExitEvent(info, self);
            });
        }

        /// <summary>
        /// Worker loop that serves one connection at a time. It accepts when not connected, waits
        /// up to IndicationTimeout for a request, and sorts the result by Status. An I/O error
        /// drops the connection so the next pass accepts again. A timeout, no indication or a bad
        /// frame is reported through the request event. A good frame is answered by
        /// RunDoResponseWork. The same req object is reused for every pass, so handlers should not
        /// keep it.
        /// </summary>
        protected virtual void RunWorkerThread()
        {
            LogDebug("Run Main working loop!");
            bool notifiedConnect = false;
            ModbusRequestEventArgs req = new ModbusRequestEventArgs();
            req.CmdExecMode = cmdExecMode;
            req.Interface = Interface;

            try
            {
                while (contextThrRunAbort == false)
                {
                    this.ClearStatus();

                    if (IsConnected() == false)
                    {
                        ModbusStatusCode acc = Accept();
                        if (acc != ModbusStatusCode.OK)
                        {
                            if (cmdExecMode == ModbusCmdExecMode.Cyclic)
                            {
                                LogDebug("Waiting for connection requests! (" + acc + ") retry in " + 1000 + " ms");
                                // A DEV_NOTREADY result keeps the transport as it is. Any other
                                // failure disconnects before the 1-second retry.
                                if (acc != ModbusStatusCode.DEV_NOTREADY)
                                {
                                    Disconnect();
                                }
                                System.Threading.Thread.Sleep(1000);
                                continue;
                            }
                            else
                            {
                                LogWarning("Connecting failed (" + acc +")");
                                Disconnect();
                                contextThrRunAbort = true;
                                break;
                            }

                        }
                    }

                    req.Frame = ReceiveRequest(Interface.IndicationTimeout);

                    // Status is the transport status left by ReceiveRequest, and the checks are
                    // made in this order. For example, a TIMEOUT with a null frame takes the third
                    // branch.
                    if ( Status == ModbusStatusCode.DEV_IOERROR)
                    {
                        Disconnect();
                    }
                    else if ( Status == ModbusStatusCode.NO_INDICATION)
                    {
                        req.SetStatusStr(this);
                        triggerModbusRequestUpdateEvent(req);
                    }
                    else if ( req.Frame == null || Status == ModbusStatusCode.TIMEOUT)
                    {
                        LogTrace("Nothing recevied in " + Interface.IndicationTimeout + " ms");
                        req.SetStatusStr(this);
                        triggerModbusRequestUpdateEvent(req);
                    }
                    else if ( Status != ModbusStatusCode.OK)
                    {
                        // Nothing is answered when the receive failed or the frame fails its checks (CRC, length).
                        req.SetStatusStr(this);
                        triggerModbusRequestUpdateEvent(req);
                    }
                    else
                    {
                        // For UDP the connect event is raised once per worker run, on the first
                        // good frame, with the sender's address.
                        if (Interface.Type == ModbusInterfaceType.UDP && notifiedConnect == false)
                        {
                            req.RemoteConnectionInfo = ConnectionInfoToString(true);
                            triggerConnectEvent(true, req);
                            notifiedConnect = true;
                        }

                        LogDebug("Request [" + req.Frame + "]");
                        req.Status = RunDoResponseWork( req.Frame);

                        // Only failures are reported here, because RunDoResponseWork raises the
                        // event itself after a successful transmission.
                        if (req.Status != ModbusStatusCode.OK)
                        {
                            req.SetStatusStr(this);
                            triggerModbusRequestUpdateEvent(req);
                        }
                    }

                }

            }
            catch (Exception err)
            {
                LogException("WorkingThread: ", err, false);
            }

            // The connection is closed when the loop ends, whether by a stop request or by an
            // exception.
            if (IsConnected())
                Disconnect();

            LogDebug("Stopped Main Workig Loop!");
        }

        /// <summary>
        /// Answers one valid request frame. An unknown device ID yields ERROR, answered with an
        /// exception frame only when ExceptionOnIllegalModbusID is set. A paused device counts down
        /// SkipResponseCounter and sends nothing. Otherwise the device's HandleRequest builds the
        /// response PDU, which is sent after the optional ResponseDelay. The returned status is the
        /// transmit status, or EXCEPTION if anything throws.
        /// </summary>
        protected virtual ModbusStatusCode RunDoResponseWork(LannevexModbusFrame frame)
        {
            ModbusRequestEventArgs args = new ModbusRequestEventArgs();
            args.CmdExecMode = cmdExecMode;
            args.Interface = Interface;

            try
            {
                /* Handle Request. */
                if (DeviceExist(frame.DeviceID) == false)
                {
                    args.Status = ModbusStatusCode.ERROR;
                    args.StatusStr = $"Device ID {frame.DeviceID} does not exist on this server!";
                    LogWarning(args.StatusStr);
                    if (Config.ExceptionOnIllegalModbusID != ModbusException.EX_NONE)
                    {
                        frame.RelatedFrame = DalvaRia.GetExceptionFrameTemplate(MbType, frame.FnCode, Config.ExceptionOnIllegalModbusID, GetLogger());
                        // Copying the device and transaction IDs lets the client match this
                        // exception reply to its request.
                        frame.RelatedFrame.ADU.DeviceID = frame.DeviceID;
                        frame.RelatedFrame.ADU.TransactionId = frame.ADU.TransactionId;

                        if (TransmitResponse(frame.RelatedFrame) == false)
                        {
                            // A failed send replaces the ERROR status with the transport's own
                            // status and text.
                            args.Status = Status;
                            args.StatusStr = StatusStr;
                        }
                    }

                    return args.Status;
                }


                LannevexMbDevice dev = GetDevice(frame.DeviceID);

                dev.UpdateReceiveExec(args);

                // Each request received while paused uses up one skipped reply. For example, with
                // a counter of 2 the first request leaves it at 1, the second brings it to 0 and
                // resumes RUN, and the third is answered.
                if (dev.RunState == ExecState.PAUS)
                {
                    dev.SkipResponseCounter--;
                    LogInfo("Skip Response! SkipResponseCounter " + dev.SkipResponseCounter);
                    if ( dev.SkipResponseCounter <=0)
                    {
                        dev.RunState = ExecState.RUN;
                    }
                    return args.Status;
                }

                // The response frame is linked to the request through RelatedFrame, and it carries
                // the request's device ID and transaction ID.
                frame.RelatedFrame = new LannevexModbusFrame( MbType, (ModbusPdu)dev.HandleRequest(frame.ADU.PDU), GetLogger());
                frame.RelatedFrame.ADU.DeviceID = frame.ADU.DeviceID;
                frame.RelatedFrame.ADU.TransactionId = frame.ADU.TransactionId;

                if (dev.Config.ResponseDelay > 0)
                {
                    LogTrace($"Response Delay set to {dev.Config.ResponseDelay} ms");
                    // The delay runs on the worker thread, so no other request is read during it.
                    System.Threading.Thread.Sleep(dev.Config.ResponseDelay);
                }

                if (TransmitResponse(frame.RelatedFrame) == false)
                {
                    args.Status = Status;
                    args.StatusStr = StatusStr;
                }

                dev.UpdateTransmitExec(args);

                // Raised after every answer, with status OK or the transmit failure, so
                // subscribers see each handled request once.
                triggerModbusRequestUpdateEvent(args);
            }
            catch (Exception err)
            {
                LogException( "RunDoWork", err, false);
                args.Status = ModbusStatusCode.EXCEPTION;
            }


            return args.Status;
        }

        /// <summary>
        /// Event triggers invoke subscribers synchronously on the calling thread and do nothing
        /// when there are none. Callers in this class queue the thread events on the thread pool.
        /// </summary>
        protected virtual void triggerContextThrUpdateEvent(ModbusThreadEventArgs info)
        {
            OnContextThrUpdateCallback?.Invoke(this, info);
        }

        protected virtual void triggerModbusRequestUpdateEvent(ModbusRequestEventArgs info)
        {
            OnModbusRequestCallback?.Invoke(this, info);
        }

        protected virtual void triggerContextThreadEvent( bool start, ModbusThreadEventArgs args)
        {
            // The start and stop notifications share one args object, and only this flag tells
            // them apart.
            args.ThreadStart = start;
            OnContextThreadCallback?.Invoke(this, args);
        }

        // Only the context thread thr is cleared; one started since then is left running.
        protected virtual void triggerContextThrExitEvent(ModbusThreadEventArgs args, System.Threading.Thread thr)
        {
            // The context thread queues this call just before it returns, so it may still be alive
            // briefly. The interrupt and a 2-second join wait for it to finish. CompareExchange
            // clears the field only if no other call has replaced or cleared it in the meantime.
            if ( contextThr == thr)
            {
                if (thr.IsAlive)
                {
                    LogWarning("Working Thread still alive!");
                    thr.Interrupt();
                    thr.Join(2000);
                }

                System.Threading.Interlocked.CompareExchange(ref contextThr, null, thr);
            }

            // The stop notification is raised whether or not contextThr still referred to this
            // thread.
            triggerContextThreadEvent(false, args);
        }
    }
}
