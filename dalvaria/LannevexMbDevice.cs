/*
 * Simulates a Modbus device that answers request PDUs from four register tables (holding, input,
 * coil, discrete) built from its configuration. HandleRequest picks a handler by function code.
 * Each handler counts the request, checks the address range, reads or writes the table, returns a
 * response or exception PDU and raises the register-update event. Optional background tasks, one
 * per register type, change table values at a fixed delay; the run-mode, token and task
 * dictionaries track them and are kept in step by the start, stop and status methods.
 */
using System.Collections.Concurrent;
using lannevex_core_lib;

namespace dalvaria
{
    public interface ILannevexMbDevice { }

    #region class LannevexMbDevice
    public class LannevexMbDevice : LannevexMbBase, ILannevexMbDevice
    {
        #region Declaration: Public

        public delegate void OnRunStateChangeHandler(object sender, ModbusRunStateChangeArgs args);
        public event OnRunStateChangeHandler? OnRunStateChangeCallback;

        public delegate void OnMessageReciveHandler(object sender, ModbusRequestEventArgs args);
        public event OnMessageReciveHandler? OnMessageReciveCallback;

        public delegate void OnMessageTransmitHandler(object sender, ModbusRequestEventArgs args);
        public event OnMessageTransmitHandler? OnMessageTransmitCallback;

        public delegate void OnRegisterUpdateHandler(object sender, ModbusRegisterEventArgs args);
        public event OnRegisterUpdateHandler? OnRegisterUpdateCallback;

        public delegate void OnSimulatorUpdateHandler(object sender, ModbusRegisterSimEventArgs args);
        public event OnSimulatorUpdateHandler? OnSimulatorUpdateCallback;

        #endregion

        #region Field: Protected

        protected ExecState runState = ExecState.STOP;
        protected ConfigMbDevice deviceConfig;
        protected IModbusServer parentServer;

        /// <summary>
        /// Simulation bookkeeping is keyed by register type; the three dictionaries are accessed
        /// from the caller and from each simulation task, so they are concurrent dictionaries.
        /// </summary>
        protected IDictionary<ModbusRegisterType, ExecState> simRunMode = new ConcurrentDictionary<ModbusRegisterType, ExecState>();
        protected IDictionary<ModbusRegisterType, CancellationTokenSource> simCancelToken = new ConcurrentDictionary<ModbusRegisterType, CancellationTokenSource>();
        protected IDictionary<ModbusRegisterType, Task> simRunTask = new ConcurrentDictionary<ModbusRegisterType, Task>();

        /// <summary>
        /// Filled with all four types by Initialize, which the constructor calls, so the RegHolding
        /// to RegDiscrete properties find their entry once construction is done.
        /// </summary>
        protected IDictionary<ModbusRegisterType, ModbusRegisterDB> regData = new Dictionary<ModbusRegisterType, ModbusRegisterDB>();
        /// <summary>
        /// Its per-type counters are the tables' own Counter objects, linked in Initialize, so
        /// resets and updates made here also reach those table counters.
        /// </summary>
        protected DeviceCounter deviceCounter = new DeviceCounter();

        #endregion

        #region Properties: Public

        public IModbusServer ParentServer { get { return parentServer; } set { parentServer = value; } }
        public ConfigMbDevice Config { get { return deviceConfig; } }
        public int DeviceID { get => Config.DeviceID; }
        public DeviceCounter Counters { get { return deviceCounter; } }

        public ModbusRegisterDB RegHolding { get => regData[ModbusRegisterType.HOLDING]; }
        public ModbusRegisterDB RegInput { get => regData[ModbusRegisterType.INPUT]; }
        public ModbusRegisterDB RegCoil { get => regData[ModbusRegisterType.COIL]; }
        public ModbusRegisterDB RegDiscrete { get => regData[ModbusRegisterType.DISCRETE]; }

        /// <summary>
        /// Setting this property goes through SetRunState, so it raises the run-state event.
        /// </summary>
        public ExecState RunState { get { return runState; } set { SetRunState(value); } }

        public int SkipResponseCounter { get; set; } = 0;
        #endregion

        #region Constructor

        public LannevexMbDevice(IModbusServer parent,
            ConfigMbDevice config,
            Logger log, string logName = "MbDevice") : base(log, logName)
        {
            this.parentServer = parent;
            this.deviceConfig = config;
            // The tables are built here, before any request or simulation can reach the device.
            // The parent and config are assigned first because Initialize reads Config.
            Initialize();
        }

        #endregion

        #region ILannevexMbDevice
        public override void Initialize()
        {
            // The constructor has already run Initialize once, so a later call only logs and
            // leaves the existing tables and counters in place.
            if (_initialized)
            {
                LogCritical("Device already initialized!");
                return;
            }

            // Each table is created from its configuration section, and its Counter is linked into
            // the device counters right away.
            regData[ModbusRegisterType.HOLDING] = new ModbusRegisterDB(Config.RegHolding, GetLogger());
            Counters.SetRegisterDBRef(ModbusRegisterType.HOLDING, RegHolding.Counter);

            regData[ModbusRegisterType.INPUT] = new ModbusRegisterDB(Config.RegInput, GetLogger());
            Counters.SetRegisterDBRef(ModbusRegisterType.INPUT, RegInput.Counter);

            regData[ModbusRegisterType.COIL] = new ModbusRegisterDB(Config.RegCoil, GetLogger());
            Counters.SetRegisterDBRef(ModbusRegisterType.COIL, RegCoil.Counter);

            regData[ModbusRegisterType.DISCRETE] = new ModbusRegisterDB(Config.RegDiscrete, GetLogger());
            Counters.SetRegisterDBRef(ModbusRegisterType.DISCRETE, RegDiscrete.Counter);

            _initialized = true;
        }

        public override void Dispose()
        {
            // Stop all simulation background tasks
            foreach (ModbusRegisterType reg in Enum.GetValues(typeof(ModbusRegisterType)))
            {
                // UNDEFINED is skipped. Each other type whose simulation is not reported as STOP
                // is stopped with a delay of 1000 ms. That stop sleeps 1.5 s and, if the task
                // still reports Running, waits up to 1 s more.
                if (reg == ModbusRegisterType.UNDEFINED) continue;

                if (StatusSimulationThread(reg) != ExecState.STOP)
                {
                    StopSimulationThread(reg, 1000);
                }
            }
            // Call Base dispose
            base.Dispose();
        }

        /// <summary>
        /// Writes into the config object this device holds, so DeviceID reflects the new value at
        /// once.
        /// </summary>
        public void SetDeviceID(int deviceID)
        {
            Config.DeviceID = deviceID;
        }

        /// <summary>
        /// Get device register pointer
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ModbusRegisterDB GetRegister(ModbusRegisterType type)
        {
            // Throws ArgumentException naming the device ID, instead of letting the dictionary
            // indexer throw KeyNotFoundException.
            if (!regData.ContainsKey(type))
            {
                throw new ArgumentException($"Register {type} not supported on this device {DeviceID}");
            }
            return regData[type];
        }


        /// <summary>
        /// This is the main Function for generating the response to the Request PDU
        /// </summary>
        /// <param name="reqPdu">The Request PDU</param>
        /// <returns>The Resonse PDU</returns>
        public IModbusPDU HandleRequest(IModbusPDU reqPdu)
        {
            IModbusPDU retPdu;
            // Each case passes the register table that the function code works on. The casts below
            // require the request to be the matching concrete PDU class. An unlisted code gets an
            // illegal-function exception PDU, which also raises the Exceptions count.
            switch (reqPdu.FnCode)
            {
                case ModbusFunctionCode.FN_READ_HOLDING_REGISTER:
                    retPdu = HandleFC_ReadRegister(reqPdu, ModbusRegisterType.HOLDING);
                    break;
                case ModbusFunctionCode.FN_READ_INPUT_REGISTER:
                    retPdu = HandleFC_ReadRegister(reqPdu, ModbusRegisterType.INPUT);
                    break;
                case ModbusFunctionCode.FN_READ_COILS:
                    retPdu = HandleFC_ReadRegister(reqPdu, ModbusRegisterType.COIL);
                    break;
                case ModbusFunctionCode.FN_READ_DISCRETE_INPUTS:
                    retPdu = HandleFC_ReadRegister(reqPdu, ModbusRegisterType.DISCRETE);
                    break;

                case ModbusFunctionCode.FN_WRITE_SINGLE_COIL:
                case ModbusFunctionCode.FN_WRITE_MULTI_COILS:
                    retPdu = HandleFC_WriteRegister(reqPdu, ModbusRegisterType.COIL);
                    break;
                case ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER:
                case ModbusFunctionCode.FN_WRITE_MULTI_REGISTER:
                    retPdu = HandleFC_WriteRegister(reqPdu, ModbusRegisterType.HOLDING);
                    break;

                case ModbusFunctionCode.FN_MASK_WRITE_REGISTER:
                    retPdu = HandleFC_MaskWriteRegister((ModbusPdu_FN_RW)reqPdu);
                    break;

                case ModbusFunctionCode.FN_READ_WRITE_REGISTER:
                    // Read-write updates the write range, then returns the read range.
                    retPdu = HandleFC_ReadWriteRegister(reqPdu, ModbusRegisterType.HOLDING);
                    break;

                case ModbusFunctionCode.FN_READ_EXCEPTION_STATUS:
                    retPdu = HandleFC_ReadExceptionStatus((ModbusPdu_FN_ReadExceptionStatus)reqPdu);
                    break;
                case ModbusFunctionCode.FN_DIAGNOSE:
                    retPdu = HandleFC_Diagnose((ModbusPdu_FN_Diagnostic)reqPdu);
                    break;
                case ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT:
                    retPdu = HandleFC_EncapsulatedInterfaceTransport((ModbusPdu_FN_EncapInterfaceTransport)reqPdu);
                    break;

                default:
                    LogWarning($"Unsupported Function code {reqPdu.FnCode}!");
                    retPdu = BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_FUNCTION);
                    break;
            }
            return retPdu;
        }

        /// <summary>
        /// Method will sta Simutlation background Task for the requested register.
        /// </summary>
        /// <param name="type">Register identifier</param>
        /// <returns>True if started successfully else false</returns>
        public bool StartSimulationThread(ModbusRegisterType type, int taskDelay)
        {
            // A task entry marks a started simulation, and a new task is created only when none
            // exists. The token source is replaced first so the loop reads the fresh token.
            if (!simRunTask.ContainsKey(type))
            {
                LogDebug($"Starting Simulation Thread for Register {type}!");
                simCancelToken[type] = new CancellationTokenSource();
                simRunTask[type] = Task.Run(() => SimulationLoop(type, taskDelay));
            }
            else
            {
                LogCritical($"{type} Simulation Thread already created!");
                // If a task entry already exists, no new task is started. The method returns true
                // if that task is Running and false otherwise, so a finished task must be removed
                // by StopSimulationThread before the type can start again.
                if (simRunTask[type].Status == TaskStatus.Running)
                {
                    LogWarning($"{type} Simulation Thread already running!");
                    return true;
                }
                return false;
            }

            LogInfo($"{type} Simulation task started!");
            return true;
        }

        /// <summary>
        /// Method will stop Simutlation background Task for the requested register.
        /// Method will try to close existing Task.
        /// </summary>
        /// <param name="type">Register identifier</param>
        /// <returns>True if stopped successfully else false</returns>
        public bool StopSimulationThread(ModbusRegisterType type, int taskDelay)
        {
            // Check if thread has been started before
            if (simRunTask.ContainsKey(type))
            {
                LogDebug($"Stopping Simulation Thread for Register {type}...");
                // Setting STOP makes the loop leave at its next check, which comes after its
                // current delay. Sleeping 1.5 times the delay gives it that time; for example, a
                // 200 ms delay sleeps 300 ms.
                simRunMode[type] = ExecState.STOP;
                Thread.Sleep((int)(taskDelay * 1.5));

                // The token is cancelled only if the task still reports Running. Cancelling ends
                // the pending Task.Delay early, and the method then waits up to one more delay
                // period.
                if (simRunTask[type].Status == TaskStatus.Running)
                {
                    simCancelToken[type].Cancel();
                    simRunTask[type].Wait(taskDelay);

                    LogDebug($"{type} Simulation Task status {simRunTask[type].Status}");

                    if (simRunTask[type].Status == TaskStatus.Running)
                    {
                        LogWarning($"Failed to stop simulation Task for {type}");
                    }
                    simRunMode[type] = ExecState.STOP;
                }
                LogInfo($"{type} Simulation task stoped!");
            }
            else
            {
                LogError($"{type} Simulation Thread not started before!");
                return false;
            }

            // StatusSimulationThread reports RUN here only if the task still runs. The entries
            // below are removed in either case.
            if (StatusSimulationThread(type) == ExecState.RUN)
            {
                LogCritical($"{type} Simulation Thread not treminated! Remove resouces anyway!");
            }

            // The token source is disposed here; the next start puts a new one in its place.
            simCancelToken[type].Dispose();
            // The event reports the mode stored at this point. Removing the task and mode entries
            // afterwards lets a later StartSimulationThread create a new task.
            TriggerSimulatorUpdateEvent(type, simRunMode[type]);
            simRunTask.Remove(type);
            simRunMode.Remove(type);
            return true;
        }

        /// <summary>
        /// Method will provide status information about the simulation Task
        /// </summary>
        /// <param name="type">Register identifier</param>
        /// <returns>Current run state of the simulation Task</returns>
        public ExecState StatusSimulationThread(ModbusRegisterType type)
        {
            // Set initial return value
            ExecState state = ExecState.STOP;

            // Get current simulation thread stetes
            if (simRunMode.ContainsKey(type))
            {
                state = simRunMode[type];
            }

            // No thread excist ( may it was stopped by system )
            if (!simRunTask.ContainsKey(type))
            {
                // With no task for the type, any stored mode is dropped and the answer is STOP.
                simRunMode.Remove(type);
                state = ExecState.STOP;
            }
            else
            {// Thread exists
                if (simRunMode.ContainsKey(type))
                {// Known thread
                    // A running task is stored and reported as RUN unless its mode is STOPPING,
                    // which keeps the state set by the loop's exception handlers. Otherwise the
                    // stored mode is returned unchanged. For example, mode STOP with its task
                    // still Running becomes RUN.
                    if (simRunTask[type].Status == TaskStatus.Running && simRunMode[type] != ExecState.STOPPING)
                    {
                        state = simRunMode[type] = ExecState.RUN;
                    }
                }
                else
                {// Unknown thread
                    // A task with no stored mode gets one only if it is running. Otherwise the
                    // initial STOP is returned and nothing is stored.
                    if (simRunTask[type].Status == TaskStatus.Running)
                    {
                        state = simRunMode[type] = ExecState.RUN;
                    }
                }
            }
            LogDebug($"{type} Simulation Thread Run Mode {state}");
            return state;
        }

        /// <summary>
        /// Method for Updating Counters by Receive Event
        /// </summary>
        /// <param name="args"></param>
        public void UpdateReceiveExec(ModbusRequestEventArgs args)
        {
            // Counts the message as received, including any error or exception in its status,
            // before the receive event is raised, so handlers see the updated counts.
            Counters.UpdateCounterRxTx(true, args.Status);
            TriggerRxTxUpdateEvent(true, args);
        }

        /// <summary>
        /// Method for Updating Counters by Transmit Event
        /// </summary>
        /// <param name="args"></param>
        public void UpdateTransmitExec(ModbusRequestEventArgs args)
        {
            // Same as UpdateReceiveExec, but for the transmit direction and its event.
            Counters.UpdateCounterRxTx(false, args.Status);
            TriggerRxTxUpdateEvent(false, args);
        }

        #endregion

        #region Method: Protected

        protected IModbusPDU BuildExceptionPdu(ModbusFunctionCode fnCode, ModbusException ex)
        {
            // Every exception PDU built here raises Counters.Exceptions directly, separately from
            // the status-based count in UpdateCounterRxTx.
            IModbusPDU retPDU = new ModbusPdu_Exception(new MbPduExeptionParam(fnCode, ex), false, GetLogger());
            Counters.Exceptions++;
            return retPDU;
        }

        /// <summary>
        /// A request range fits the table when its start is a register of the table and its
        /// exclusive end is at most one past the last register.
        /// </summary>
        protected bool RegisterRangeExists(ModbusRegisterType type, int start, int end)
        {
            // Only the two end points are checked, not each register between them.
            return regData[type].RegisterNumberExists(start) && regData[type].IsRegisterNumberInRange(end);
        }

        protected IModbusPDU HandleFC_ReadRegister(IModbusPDU reqPdu, ModbusRegisterType type)
        {
            // The read is counted before any check, so requests that end in an exception still
            // raise the read counts.
            Counters.UpdateCounter(type, false, false);

            IModbusPDU retPDU;

            if (regData.ContainsKey(type))
            {
                ushort startAddress = ((ModbusPdu_FN_RW)reqPdu).ReadStartAddress;
                ushort regQuantity = ((ModbusPdu_FN_RW)reqPdu).ReadQuantity;

                // The response is a fresh PDU with the same function code. Its RegEndNumber, read
                // once quantity and start are set, is the end used by the range check.
                retPDU = DalvaRia.GetNewFnPdu(reqPdu.FnCode, false, GetLogger());
                retPDU.SetRegisterQuantity(regQuantity);
                retPDU.SetRegisterStartAddress(startAddress);

                LogTrace($"Check Register End Number {retPDU.RegEndNumber}");

                // The start must be a register of the table and the exclusive end may be one
                // past its last register; for example, start 10 with quantity 5 checks 10 and 15.
                if (!RegisterRangeExists(type, startAddress, retPDU.RegEndNumber))
                {
                    return BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_DATA_ADDR);
                }

                // Data is read from the table only after the range check passes: quantity
                // registers, starting at the start number.
                retPDU.SetPduData(regData[type].GetBytesByNumber(startAddress, regQuantity));
                LogDebug($"Response PDU: {retPDU}");
                return retPDU;
            }
            else
            {
                LogWarning($"Register Type [{type}] does not exist on this device");
            }

            // Reached only when the table type is missing. That case answers illegal function
            // rather than illegal data address.
            retPDU = BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_FUNCTION);
            return retPDU;
        }


        protected IModbusPDU HandleFC_WriteRegister(IModbusPDU reqPdu, ModbusRegisterType type)
        {
            // Counted as a write before any check, in the same way as reads in
            // HandleFC_ReadRegister.
            Counters.UpdateCounter(type, true, false);

            IModbusPDU retPDU;

            if (regData.ContainsKey(type))
            {
                ushort startAddress = ((ModbusPdu_FN_RW)reqPdu).WriteStartAddress;
                ushort writeQuantity = ((ModbusPdu_FN_RW)reqPdu).WriteQuantity;

                retPDU = DalvaRia.GetNewFnPdu(reqPdu.FnCode, false, GetLogger());
                retPDU.SetRegisterQuantity(writeQuantity);
                retPDU.SetRegisterStartAddress(startAddress);

                LogTrace($"Check Register End Number {reqPdu.RegEndNumber}");

                if (!RegisterRangeExists(type, startAddress, reqPdu.RegEndNumber))
                {
                    return BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_DATA_ADDR);
                }

                // The request's data bytes are written first, and the response data is then read
                // back from the table, so the reply carries the stored values.
                regData[type].SetBytesByNumber(startAddress, reqPdu.GetPduData());
                retPDU.SetPduData(regData[type].GetBytesByNumber(startAddress, writeQuantity));

                // Raised only after a successful write, because the early returns above skip it.
                TriggerRegisterChangeEvent(type);
                LogDebug($"Response PDU: {retPDU}");
                return retPDU;
            }
            else
            {
                LogWarning($"Register Type [{type}] does not exist on this device");
            }

            retPDU = BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_FUNCTION);
            return retPDU;
        }

        protected IModbusPDU HandleFC_ReadWriteRegister(IModbusPDU reqPdu, ModbusRegisterType type)
        {
            // A read-write request counts once as a write and once as a read, both before any
            // check.
            Counters.UpdateCounter(type, true, false);
            Counters.UpdateCounter(type, false, false);

            IModbusPDU retPDU;

            if (regData.ContainsKey(type))
            {
                ushort startAddress = ((ModbusPdu_FN_RW)reqPdu).WriteStartAddress;
                ushort readStartAddress = ((ModbusPdu_FN_RW)reqPdu).ReadStartAddress;
                ushort readQuantity = ((ModbusPdu_FN_RW)reqPdu).ReadQuantity;

                retPDU = DalvaRia.GetNewFnPdu(reqPdu.FnCode, false, GetLogger());
                retPDU.SetRegisterQuantity(readQuantity);
                retPDU.SetRegisterStartAddress(readStartAddress);

                LogTrace($"Check Register End Number {reqPdu.RegEndNumber}");

                // Both ranges must fit: the write range from the request and the read range from
                // the response PDU, which carries the read start and quantity. If either fails,
                // the answer is illegal data address and nothing is written.
                if (!RegisterRangeExists(type, startAddress, reqPdu.RegEndNumber) || !RegisterRangeExists(type, readStartAddress, retPDU.RegEndNumber))
                {
                    return BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_DATA_ADDR);
                }

                // Writing before reading means an overlapping read returns the new values. For
                // example, writing 2 registers at 10 and reading 4 from 9 returns old 9, new 10
                // and 11, then old 12.
                regData[type].SetBytesByNumber(startAddress, reqPdu.GetPduData());
                retPDU.SetPduData(regData[type].GetBytesByNumber(readStartAddress, readQuantity));

                TriggerRegisterChangeEvent(type);
                LogDebug($"Response PDU: {retPDU}");
                return retPDU;
            }
            else
            {
                LogWarning($"Register Type [{type}] does not exist on this device");
            }

            retPDU = BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_FUNCTION);
            return retPDU;
        }

        /// <summary>
        /// Holding register = (current AND and-mask) OR (or-mask AND NOT and-mask); the answer
        /// echoes the request.
        /// </summary>
        protected IModbusPDU HandleFC_MaskWriteRegister(ModbusPdu_FN_RW reqPdu)
        {
            // Counted as a holding-register write before the checks below.
            Counters.UpdateCounter(ModbusRegisterType.HOLDING, true, false);

            ushort address = reqPdu.WriteStartAddress;
            ModbusRegisterDB holding = regData[ModbusRegisterType.HOLDING];
            // Only the target address is checked against the table. A request RegLength below 2
            // answers illegal data value, since both masks are read below.
            if (!holding.RegisterNumberExists(address))
            {
                return BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_DATA_ADDR);
            }
            if (reqPdu.RegLength < 2)
            {
                return BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_DATA_VAL);
            }

            ushort andMask = reqPdu.GetRegisterValue(address);
            ushort orMask = reqPdu.GetRegisterValue((ushort)(address + 1));
            // For example, a current value of 0x12 with and-mask 0xF2 and or-mask 0x25 gives (0x12
            // & 0xF2) | (0x25 & 0x0D) = 0x12 | 0x05 = 0x17.
            holding.SetRegValue(address, (ushort)((holding.GetRegValueUInt16(address) & andMask) | (orMask & ~andMask)));

            IModbusPDU retPDU = DalvaRia.GetNewFnPdu(reqPdu.FnCode, false, GetLogger());
            retPDU.SetRegisterStartAddress(address);
            retPDU.SetPduData(reqPdu.GetPduData());

            TriggerRegisterChangeEvent(ModbusRegisterType.HOLDING);
            LogDebug($"Response PDU: {retPDU}");
            return retPDU;
        }

        protected IModbusPDU HandleFC_Diagnose(ModbusPdu_FN_Diagnostic reqPdu)
        {
            // Diagnostics are counted as other messages, which leaves the read and write counts
            // alone.
            Counters.UpdateCounterReadWrite(false, true);

            IModbusPDU retPDU;

            ushort subFN = reqPdu.SubFnCode;
            switch (subFN)
            {
                // Only the return-query-data sub-function is answered, by echoing the request data
                // under the same sub-function code. Any other code gets illegal data value.
                case MbPduFrameParamFnDiagnostic.SubFnCode_ReturnQueryData:
                    retPDU = DalvaRia.GetNewFnPdu(reqPdu.FnCode, false, GetLogger());
                    ((MbPduFrameParamFnDiagnostic)retPDU.GetFrameFnParam()).SubFnCode = subFN;
                    retPDU.SetPduData(reqPdu.GetPduData());
                    break;
                default:
                    LogWarning($"Diagnose Type [{subFN}] does not exist on this device");
                    retPDU = BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_DATA_VAL);
                    break;
            }

            // Raised for every diagnostic request, including the exception case, with the
            // request's register type.
            TriggerRegisterChangeEvent(reqPdu.RegisterType);
            LogDebug($"Response PDU: {retPDU}");
            return retPDU;
        }

        protected IModbusPDU HandleFC_ReadExceptionStatus(ModbusPdu_FN_ReadExceptionStatus reqPdu)
        {
            Counters.UpdateCounterReadWrite(false, true);

            IModbusPDU retPDU;

            retPDU = DalvaRia.GetNewFnPdu(reqPdu.FnCode, false, GetLogger());
            // The reply is always the same single data byte, and no table is read.
            retPDU.SetPduData(new byte[] { 0xaa });

            TriggerRegisterChangeEvent(reqPdu.RegisterType);
            LogDebug($"Response PDU: {retPDU}");
            return retPDU;
        }

        protected IModbusPDU HandleFC_EncapsulatedInterfaceTransport(ModbusPdu_FN_EncapInterfaceTransport reqPdu)
        {

            Counters.UpdateCounterReadWrite(false, true);

            IModbusPDU retPDU;
            // The response is built first, and each request field is copied into it before that
            // field is checked. The checks run in order (MEI type, ID code, object ID), and the
            // first mismatch replaces the response with an illegal-data-value exception.
            retPDU = DalvaRia.GetNewFnPdu(reqPdu.FnCode, false, GetLogger());

            ((MbPduFrameParamFnEIT)retPDU.GetFrameFnParam()).MeiType = reqPdu.MeiType;
            if (reqPdu.MeiType != 0x0E)
            {
                LogWarning($"MeiType [{reqPdu.MeiType}] Not supported, only MeiType 14 (0x0E)");
                retPDU = BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_DATA_VAL);
                return retPDU;
            }

            ((MbPduFrameParamFnEIT)retPDU.GetFrameFnParam()).IdCode = reqPdu.IdCode;
            if (reqPdu.IdCode != 0x01)
            {
                LogWarning($"ID Code [{reqPdu.IdCode}] Not supported, only ID Code {0x01}");
                retPDU = BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_DATA_VAL);
                return retPDU;
            }

            ((MbPduFrameParamFnEIT)retPDU.GetFrameFnParam()).ObjectId = reqPdu.ObjectId;
            if (reqPdu.ObjectId != 0x00)
            {
                LogWarning($"Object ID [{reqPdu.ObjectId}] Not supported, only Object ID {0x00}");
                retPDU = BuildExceptionPdu(reqPdu.FnCode, ModbusException.EX_ILLEGAL_DATA_VAL);
                return retPDU;
            }

            // Vendor Name
            retPDU.SetPduData(new byte[] { 0x01, 0x00, 0x00, 0x01, 0x00, 0x05, 0x72, 0x61, 0x4d, 0x42, 0x75 });

            // Raised only when all three fields match, because the early returns skip it.
            TriggerRegisterChangeEvent(reqPdu.RegisterType);
            LogDebug($"Response PDU: {retPDU}");
            return retPDU;
        }

        protected virtual async Task SimulationLoop(ModbusRegisterType regType, int taskDelay)
        {
            uint iterations = 0;
            LogDebug($"{regType} Starting simulation loop!");
            // Without a table for the type, the loop ends at once, drops the mode entry and
            // reports STOP. The task entry stays until StopSimulationThread removes it.
            if (!regData.ContainsKey(regType))
            {
                LogError($"{regType} Modbus Register not configured!");
                simRunMode.Remove(regType);
                TriggerSimulatorUpdateEvent(regType, ExecState.STOP);
                return;
            }

            // RUN is stored here, inside the task, and reported through the simulator event before
            // the first change.
            simRunMode[regType] = ExecState.RUN;
            TriggerSimulatorUpdateEvent(regType, simRunMode[regType]);

            // Each pass changes the table, raises the register event and waits taskDelay ms. The
            // mode is checked only after each wait, and the loop ends once it is no longer RUN:
            // STOP set from outside, or STOPPING set below.
            while (simRunMode[regType] == ExecState.RUN)
            {
                try
                {
                    iterations++;

                    // Calculate register MbPDU simulation space ( count Differences )
                    regData[regType].RegValueChangeSimulation(RegSimulationType.Increment);

                    // Pass unique change event for consumer!
                    TriggerRegisterChangeEvent(regType);

                    // Loop with cancelation
                    await Task.Delay(taskDelay, simCancelToken[regType].Token);
                }
                catch (TaskCanceledException)
                {
                    // Cancelling the token ends the pending delay with this exception. STOPPING
                    // makes the while condition fail and keeps StatusSimulationThread from
                    // reporting RUN.
                    LogWarning($"SimulationLoop {regType} canceled by token!");
                    simRunMode[regType] = ExecState.STOPPING;
                }
                catch (Exception ex)
                {
                    // Any other failure in a pass, such as from the table change or an event
                    // handler, also ends the loop; the pass is not retried.
                    LogCritical("SimulationLoop", ex.ToString());
                    simRunMode[regType] = ExecState.STOPPING;
                }
            }

            // STOP is stored whatever the reason for leaving, which also re-adds the entry if
            // StopSimulationThread has already removed it.
            simRunMode[regType] = ExecState.STOP;
            LogDebug($"Exit {regType} Register simulation loop! {simRunMode[regType]}");
            // The final notification runs on a thread pool thread, so handlers must not expect to
            // be called on the simulation thread. It reports the STOP set above and does not read
            // the mode entry, which StopSimulationThread may have removed by then.
            ThreadPool.QueueUserWorkItem(delegate
            {
                TriggerSimulatorUpdateEvent(regType, ExecState.STOP);
            });
        }

        protected virtual void SetRunState(ExecState state)
        {
            // The old state is read before assigning, so the event carries both. No comparison is
            // made, so setting the same state again still raises the event.
            ExecState oldState = RunState;
            runState = state;

            // Notify change
            TriggerRunStateChangeEvent(state, oldState);
        }

        /// <summary>
        /// Handlers run on the caller's thread: the simulation task, the thread calling
        /// StopSimulationThread, or a thread pool thread for the final STOP.
        /// </summary>
        protected virtual void TriggerSimulatorUpdateEvent(ModbusRegisterType type, ExecState status)
        {

            // Context
            ModbusRegisterSimEventArgs args = new ModbusRegisterSimEventArgs(type, status);

            // Notify
            OnSimulatorUpdateCallback?.Invoke(this, args);
        }

        protected virtual void TriggerRxTxUpdateEvent(bool receive, ModbusRequestEventArgs args)
        {
            // Handlers run synchronously on the thread that called UpdateReceiveExec or
            // UpdateTransmitExec.
            if (receive)
            {
                OnMessageReciveCallback?.Invoke(this, args);
            }
            else
            {
                OnMessageTransmitCallback?.Invoke(this, args);
            }
        }

        /// <summary>
        /// Called from request handlers and from each simulation pass on its own task, so handlers
        /// may be invoked from several threads at once.
        /// </summary>
        protected virtual void TriggerRegisterChangeEvent(ModbusRegisterType regType)
        {

            // Context
            ModbusRegisterEventArgs args = new ModbusRegisterEventArgs(regType);

            // Notify
            OnRegisterUpdateCallback?.Invoke(this, args);
        }

        protected virtual void TriggerRunStateChangeEvent(ExecState newState, ExecState oldState)
        {
            // The arguments go new state first, then old state, in the order the
            // ModbusRunStateChangeArgs constructor takes them.
            ModbusRunStateChangeArgs args = new ModbusRunStateChangeArgs(newState, oldState);
            // Notify
            OnRunStateChangeCallback?.Invoke(this, args);
        }
        #endregion
    }
    #endregion
}
