/*
 * Wraps one Modbus application data unit, picking an RTU or TCP implementation at construction,
 * and forwards status, header, parameter and register access to it. Header fields that only one
 * transport has (TCP transaction and protocol ids, RTU CRC) are reached through type checks, which
 * return zero when the wrapped unit lacks the field. A request frame and its response frame share
 * timing through SetTxRxTimestamp: the request records its send time, and the response copies it
 * and writes its receive time back to the request. Counter updates and config matching go through
 * the optional CmdConfig, and these steps are skipped or report false when it is null.
 */
using lannevex_core_lib;

namespace dalvaria;

public enum ModbusType
{
    TCP, RTU
}

/// <summary>
/// Acts as Facade for Modbus ADU/PDU parsing.
/// Hides Modbus RTU/TCP implementation specific checking and validation.
/// </summary>
public class LannevexModbusFrame : LannevexBase
{
    private ModbusType mbProtoType;
    /// <summary>
    /// Assigned by both constructors to the subclass that matches mbProtoType; the TCP casts in
    /// SetAduHeaderFields depend on this pairing.
    /// </summary>
    private ModbusADU adu;

    public ConfigMbCommand CmdConfig;
    public LannevexModbusFrame RelatedFrame;
    public ModbusRegisterSwapType Swap;
    public long TxTimestamp;
    public long RxTimestamp;

    public bool IsRequestPdu => adu.IsRequestPdu;
    public ModbusType MbType => mbProtoType;
    public ModbusADU ADU => adu;

    public ushort TransactionId
    {
        get => adu.TransactionId;
        set => adu.TransactionId = value;
    }
    public ushort ProtocolId => GetProtocolId();
    public byte DeviceID => adu.DeviceID;

    public ModbusRegisterType RegisterType => adu.RegisterType;
    public ModbusFunctionCode FnCode => adu.FnCode;
    public ModbusException Exception => adu.Exception;

    /// <summary>
    /// Falls back to the current local time when no command config is attached.
    /// </summary>
    public DateTime LastRxMsgTime => CmdConfig == null ? DateTime.Now : CmdConfig.Counters.LastRxMsgTime;
    /// <summary>
    /// RxTimestamp holds Unix milliseconds, so a value of 0 maps to 1970-01-01 00:00.
    /// </summary>
    public DateTime RxMsgTime => DateTimeOffset.FromUnixTimeMilliseconds(RxTimestamp).DateTime;
    public long TxRxRoundTrip => calcRoundTrip();

    /// <summary>
    /// Decides how many consecutive registers GetRegisterValueByUnit reads and how their bytes are
    /// converted.
    /// </summary>
    public RegisterUnitType UnitType = RegisterUnitType.UINT16;
    public int RxTxTimeout = 1000;


    /// <summary>
    /// Any type other than RTU gets a TCP unit, so the two enum values map one to one onto the two
    /// subclasses.
    /// </summary>
    public LannevexModbusFrame(ModbusType type, ModbusFunctionCode fncode, bool request, Logger log) : base(log, "MbFrame")
    {
        mbProtoType = type;

        if (mbProtoType == ModbusType.RTU)
        {
            adu = new LannevexModbus_RTU_ADU(fncode, request, log);
        }
        else
        {
            adu = new LannevexModbus_TCP_ADU(fncode, request, log);
        }
    }
    public LannevexModbusFrame(ModbusType type, ModbusPdu pdu, Logger log) : base(log, "MbFrame")
    {
        mbProtoType = type;
        if (mbProtoType == ModbusType.RTU)
        {
            adu = new LannevexModbus_RTU_ADU(pdu, log);
        }
        else
        {
            adu = new LannevexModbus_TCP_ADU(pdu, log);
        }
    }


    public ModbusStatusCode GetStatus()
    {
        return ADU.GetStatus();
    }

    public string GetStatusStr()
    {
        return ADU.GetStatusStr();
    }

    public ModbusStatusCode SetStatusStr(ModbusStatusCode status, string statusStr)
    {
        return ADU.SetStatusStr(status, statusStr);
    }

    public void ClearStatus()
    {
         ADU.ClearStatus();
    }
    /// <summary>
    /// Matches only on device id and function code. A null argument falls back to CmdConfig, and
    /// when both are null the result is false.
    /// </summary>
    public bool IsSameConfig(ConfigMbCommand cmd = null)
    {
        if (cmd == null) {
            cmd = CmdConfig;    
        }
        if (cmd == null) {
            return false;
        }
        if (ADU.DeviceID != cmd.DeviceID)
        {
            return false;
        }
        if (ADU.PDU.FnCode != cmd.FunctionCode)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// On a request, pass null to stamp the send time. On a response, pass the request frame. For
    /// example, a request sent at 1000 ms with a response at 1250 ms leaves both frames with Tx
    /// 1000 and Rx 1250, giving a round trip of 250. Always returns true.
    /// </summary>
    public bool SetTxRxTimestamp(LannevexModbusFrame reqFrame)
    {
        if (reqFrame != null) {
            RxTimestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            TxTimestamp = reqFrame.TxTimestamp;
            reqFrame.RxTimestamp = RxTimestamp;
        }
        else {
            TxTimestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }
        return true;
    }

    /// <summary>
    /// The tx flag picks which counter is updated; the ADU length and current status go with it.
    /// </summary>
    public void UpdateTxRxCounters(bool tx)
    {
        if (CmdConfig == null) {
            LogDebug("UpdateTxRxCounters: Command config not set!");
            return;
        }

        CmdConfig.Counters.UpdateTxRxCounter(
            tx, ADU.Length,
            ADU.GetStatus(), ADU.GetStatusStr());
    }
    public ModbusRegisterDB GetRegisterData()
    {
        return adu.GetRegisterData();
    }

    /// <summary>
    /// For RTU, tranid and protoid are ignored and only the device id is written.
    /// </summary>
    public void SetAduHeaderFields(byte id, ushort tranid = 0, ushort protoid = 0)
    {
        if (adu == null) {
            throw new System.Exception("ADU not set!");
        }
        adu.DeviceID = id;
        if (mbProtoType == ModbusType.TCP)
        {
            ((LannevexModbus_TCP_ADU)adu).TransactionId = tranid;
            ((LannevexModbus_TCP_ADU)adu).ProtocolId = protoid;
        }
    }

    /// <summary>
    /// Create request PDU and map parameters to register values
    /// at respective Modbus Register Addresses.
    /// </summary>
    public void SetFrameFnParam(IMbPduFrameParam param)
    {
        if (adu == null) {
            throw new System.Exception("ADU not set!");
        }

        adu.SetFrameFnParam(param);
    }

    public IMbPduFrameParam GetFrameFnParam()
    {
        if (adu == null) {
            throw new System.Exception("ADU not set!");
        }

        return adu.GetFrameFnParam();
    }

    public bool RegisterNumberExists(ushort reg_nb)
    {
        return adu.RegisterNumberExists(reg_nb);
    }

    public void SetFrameRegValue(ushort reg_nb, ushort value)
    {
        if (adu == null) {
            throw new System.Exception("ADU not set!");
        }
        adu.SetRegisterValue(reg_nb, value);
    }

    /// <summary>
    /// Only reg_nb is range-checked. The read then spans as many registers as UnitType needs,
    /// starting there, and converts those bytes with the given byte order.
    /// </summary>
    public object GetRegisterValueByUnit(ushort reg_nb, bool bigEndian = true)
    {
        if (! RegisterNumberExists(reg_nb)) {
            throw new ArgumentOutOfRangeException($"{GetType()}.GetRegisterValueByUnit({reg_nb}) Register Number out of range for {RegisterType}");
        }

        ushort reg_count = (ushort) DalvaRia.UnitTypeRegisterCount(UnitType);
        byte[] bytes = ADU.GetRegisterBytes(reg_nb, reg_count);
        LogDebug("Bytes used to convert 0x" + DalvaRia.ToHexString(bytes));
        return DalvaRia.RegisterValueByUnitType(bytes, UnitType, bigEndian);
    }

    /// <summary>
    /// A call with one argument binds to this overload rather than the one with a defaulted
    /// bigEndian, because C# prefers the candidate that needs no default. Byte order is then left
    /// to RegisterValueByUnitType.
    /// </summary>
    public object GetRegisterValueByUnit(ushort reg_nb)
    {
        if (! RegisterNumberExists(reg_nb)) {
            throw new ArgumentOutOfRangeException($"{GetType()}.GetRegisterValueByUnit({reg_nb}) Register Number out of range for {RegisterType}");
        }

        ushort reg_count = (ushort) DalvaRia.UnitTypeRegisterCount(UnitType);
        byte[] bytes = ADU.GetRegisterBytes(reg_nb, reg_count);
        LogDebug("Bytes used to convert 0x" + DalvaRia.ToHexString(bytes));
        return DalvaRia.RegisterValueByUnitType(bytes, UnitType);
    }

    public int GetRegisterQuantity()
    {
        return adu.GetRegisterQuantity();
    }

    public int GetRegisterStartAddress()
    {
        return adu.GetRegisterStartAddress();
    }
    /// <summary>
    /// Get Calculated CRC for RTU, zero for TCP
    /// </summary>
    public ushort GetCRC()
    {
        if (adu is LannevexModbus_RTU_ADU) {
            return ((LannevexModbus_RTU_ADU)adu).GetCRC(false);
        }
        return 0;
    }

    /// <summary>
    /// Get Protocol Identifier for TCP, zero for RTU
    /// </summary>
    public ushort GetProtocolId()
    {
        if (adu is LannevexModbus_TCP_ADU) {
            return ((LannevexModbus_TCP_ADU)adu).ProtocolId;
        }
        return 0;
    }

    public ushort GetAduParamLength()
    {
        return adu.GetAduParamLength();
    }
    public ushort GetAduLength()
    {
        return adu.GetAduSize();
    }

    public byte[] ToByteArray()
    {
        return adu.ToByteArray();
    }

    /// <summary>
    /// Gives the same output as AduToHexString, the whole unit rather than just the PDU.
    /// </summary>
    public string ToHexString()
    {
        return adu.ToHexString();
    }

    public string AduToHexString()
    {
        return adu.ToHexString();
    }
    public string PduToHexString()
    {
        return adu.PduToHexString();
    }

    /// <summary>
    /// Works only on the given bytes: BitConverter yields "01-A2", which becomes "01 A2".
    /// </summary>
    public string ToHexString(byte[] data)
    {
        return BitConverter.ToString(data).Replace("-", " ");
    }

    public override string ToString()
    {
        return $"Frame {ADU.GetStatus()}: {adu}";
    }
    /// <summary>
    /// Result is in milliseconds. While RxTimestamp is still zero, it comes out as minus the send
    /// time.
    /// </summary>
    protected virtual long calcRoundTrip()
    {
        return RxTimestamp - TxTimestamp;
    }

}
