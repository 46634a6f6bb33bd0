/*
 * Defines the Modbus function and exception codes, plus ModbusPdu, the function code and data part
 * of a frame, with a variant for exception replies. A PDU pairs a frame parameter object with a
 * ModbusRegisterDB that holds the register values. The parameter object gives the function code,
 * the register type and the byte length of the fixed fields. Received bytes enter through
 * SetRequestData or SetResponseData, which check the direction and the 253-byte limit, take the
 * function code, strip the fixed fields through virtual decode hooks, load the rest with
 * SetPduData and swap word bytes to host order. GetPduSize and ToByteArray build the outgoing
 * frame from the function code and the register bytes.
 */
using lannevex_core_lib;
using dalvaria;
using System;
using System.Collections.Immutable;
using System.IO.Ports;
using System.Text;
using static dalvaria.DalvaRia;

namespace dalvaria
{
    /// <summary>
    /// Modbus function codes with their wire values.
    /// </summary>
    public enum ModbusFunctionCode : byte
    {
        FN_UNDEFINED = 0,
        FN_READ_COILS = 1,
        FN_READ_DISCRETE_INPUTS = 2,
        FN_READ_HOLDING_REGISTER = 3,
        FN_READ_INPUT_REGISTER = 4,
        FN_WRITE_SINGLE_COIL = 5,
        FN_WRITE_SINGLE_REGISTER = 6,
        FN_READ_EXCEPTION_STATUS = 7,
        FN_DIAGNOSE = 8,
        FN_WRITE_MULTI_COILS = 15,
        FN_WRITE_MULTI_REGISTER = 16,
        FN_MASK_WRITE_REGISTER = 22,
        FN_READ_WRITE_REGISTER = 23,
        FN_READ_FIFO_REGISTER = 24,
        FN_ENCAP_INTERFACE_TRANSPORT = 43
    }

    /// <summary>
    /// Modbus exception codes with their wire values.
    /// </summary>
    public enum ModbusException : byte
    {
        EX_NONE = 0,
        EX_ILLEGAL_FUNCTION = 1,
        EX_ILLEGAL_DATA_ADDR = 2,
        EX_ILLEGAL_DATA_VAL = 3
    }

    /// <summary>
    /// The minimal contract that frame code can use on any PDU type: the function code, the raw
    /// register bytes, the parameter object and the register range.
    /// </summary>
    public interface IModbusPDU
    {
        ModbusFunctionCode FnCode { get; }
        int RegEndNumber { get; }
        ModbusStatusCode SetPduData(byte[] data);
        byte[] GetPduData();
        IMbPduFrameParam GetFrameFnParam();
        UInt16 SetRegisterStartAddress(UInt16 startAddress);
        bool SetRegisterQuantity(int quantity);
    }

    public class ModbusPdu : LannevexMbBase, IModbusPDU
    {

        public const int IndexFnCode = 0;
        /// <summary>
        /// Fixed in the constructor and checked by SetRequestData and SetResponseData, so each of
        /// them parses only its own direction.
        /// </summary>
        protected bool pdu_req_frame = true;
        protected IMbPduFrameParam pdu_Param;
        /// <summary>
        /// Register values of this PDU, created empty at start 0 and resized by SetPduData and
        /// SetRegisterQuantity.
        /// </summary>
        protected ModbusRegisterDB pdu_RegData;
        /// <summary>
        /// Set from the total length in SetResponseData, then replaced by the base decoder with the
        /// byte count field of the response.
        /// </summary>
        protected byte responseByteCount;

        protected ModbusException mb_exception_code;
        public ModbusRegisterSwapType Swap;

        //------------------------------------------------------------------------------------------
        // INTERFACE
        public bool IsRequestPdu { get => pdu_req_frame; }
        public bool IsReadPdu { get => DalvaRia.IsReadPdu(FnCode); }
        public bool IsWritePdu { get => DalvaRia.IsWritePdu(FnCode); }
        /// <summary>
        /// FnCode and RegisterType are read from the parameter object, so changing its function
        /// code changes both.
        /// </summary>
        public ModbusFunctionCode FnCode { get { return pdu_Param.FnCode; } }
        public ModbusRegisterType RegisterType { get { return pdu_Param.RegisterType; } }
        public int PduDataLength { get { return calcPduDataLength(); } }
        public int PduHeaderLength { get { return pdu_Param.Length; } }
        public UInt16 RegisterByteLength { get { return DalvaRia.GetRegisterByteLength(RegisterType); } }
        public ModbusException Exception { get => mb_exception_code; }
        public IMbPduFrameParam Param { get => pdu_Param; }
        public UInt16 RegStartNumber { get => (UInt16)pdu_RegData.RegStartNumber; }
        public int RegEndNumber { get => pdu_RegData.MaxRegNumber; }
        public UInt16 RegLength { get => (UInt16)pdu_RegData.Length; }


        /// <summary>
        /// validateParamType runs first because RegisterType, used to create the register store,
        /// reads pdu_Param.
        /// </summary>
        public ModbusPdu(IMbPduFrameParam param, bool request, Logger log) : base(log, "MbPDU") 
        {
            pdu_Param = validateParamType(param);
            pdu_req_frame = request;
            pdu_RegData = new ModbusRegisterDB(RegisterType, 0, 0, log);
        }

        public virtual bool SetFrameFnParam(IMbPduFrameParam param)
        {
            LogDebug($"SetFrameFnParam: {param}");
            // Only a parameter object of the exact same runtime type and the same function code
            // may replace the current one; anything else throws ArgumentException.
            if(pdu_Param.GetType() != param.GetType() || !param.IsFnCode(FnCode))
            {
                throw new ArgumentException($"Expected Frame Param [{pdu_Param}] Got [{param}]");
            }
            pdu_Param = param;
            return true;
        }

        public virtual IMbPduFrameParam GetFrameFnParam()
        {
            return pdu_Param;
        }


        #region Interface Register Manipulation
        public virtual bool SetRegisterQuantity(int quantity)
        {
            return pdu_RegData.ResizeRegister(quantity);
        }

        /// <summary>
        /// Returns the start number that was in effect before the change.
        /// </summary>
        public virtual UInt16 SetRegisterStartAddress(UInt16 startAddress)
        {
            UInt16 before = (UInt16)pdu_RegData.RegStartNumber;
            pdu_RegData.RegStartNumber = startAddress;
            return before;
        }

        public virtual void SetRegisterValue(UInt16 reg_nb, UInt16 value)
        {
            pdu_RegData.SetRegValue(reg_nb, value);
        }
        public virtual UInt16 GetRegisterValue(UInt16 reg_nb)
        {
            return pdu_RegData.GetRegValueUInt16(reg_nb);
        }
        public virtual byte[] GetRegisterBytes(UInt16 reg_nb, UInt16 quantity)
        {
            return pdu_RegData.GetBytesByNumber(reg_nb, quantity);
        }

        public virtual bool RegisterNumberExists(UInt16 reg_nb)
        {
            return pdu_RegData.RegisterNumberExists(reg_nb);
        }
        #endregion

        #region Interface PDU Data manipulation
        public virtual ModbusStatusCode SetRequestData(byte[] data)
        {
            LogTrace("SetRequestData PDU Raw: " + DalvaRia.ToHexString(data));
            ClearStatus();
            if (!IsRequestPdu)
            {
                SetStatusStr(ModbusStatusCode.ERROR, "Try to set RX data on response PDU!");
                LogCritical(_statusStr);
                return _status;
            }
            // 253 bytes is the Modbus PDU limit, function code included.
            if (data.Length > 253)
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Invalid Data Lenght {data.Length}! Expected Max {253}");
                LogError(_statusStr);
                return _status;
            }
            if(data.Length < 1)
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Invalid Data Lenght {data.Length}! Expected Min 1 Bytes (Fn Code)");
                LogError(_statusStr);
                return _status;
            }
            // Assigning FnCode through the parameter object also recomputes its register type and
            // fixed lengths for the received code.
            pdu_Param.FnCode = (ModbusFunctionCode)data[IndexFnCode];

            // A request of only the function code leaves the register data unchanged and returns
            // the status as ClearStatus left it.
            if (data.Length > 1)
            {
                // The base decoder drops one byte after the function code, and subclasses override
                // decodeRequestData to read their own fixed fields; a null result skips loading
                // data.
                byte[] pduData = decodeRequestData(data[1..]);
                if (pduData != null)
                {
                    _status = SetPduData(pduData);
                    SetStatusStr(_status, "");
                    swapToHostOrder();
                }
            }
            return _status;
        }

        public virtual ModbusStatusCode SetResponseData(byte[] data)
        {
            LogTrace("SetResponseData PDU Raw: " + DalvaRia.ToHexString(data));
            ClearStatus();
            if (IsRequestPdu) 
            { 
                SetStatusStr(ModbusStatusCode.ERROR, "Try to set RX data on request PDU!"); 
                LogCritical(_statusStr);
                return _status; 
            }
            if (data.Length > 253)
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Invalid Data Lenght {data.Length}! Expected Max {253}");
                LogError(_statusStr);
                return _status;
            }
            if (data.Length < 2)
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Invalid Data Lenght {data.Length}! Expected Min 2 Bytes (FN Code + ...)");
                LogError(_statusStr);
                return _status;
            }

            // The high bit marks an exception reply: 0x83 0x02 gives function code 3 with the flag
            // set and exception code 2, and the method returns PROTO_EXCEPTION without touching
            // the register data.
            byte fncode = (byte) (data[IndexFnCode] & 0x7F);
            int pdu_exception = (data[IndexFnCode] & 0x80) == 0x80 ? 1 : 0;
            pdu_Param.FnCode = (ModbusFunctionCode)fncode;
            // This provisional value is the number of bytes after the function code; the base
            // decoder then replaces it with the byte count field.
            responseByteCount = (byte)(data.Length - 1);
            if (pdu_exception != 0)
            {
                mb_exception_code = (ModbusException)data[1];
                SetStatusStr(ModbusStatusCode.PROTO_EXCEPTION, $"Rx PDU Exception {mb_exception_code} received!");
                LogWarning(_statusStr);
                return _status;
            }

            // Example with the base decoder: 03 04 00 0A 00 0B gives byte count 4 and data 00 0A
            // 00 0B; with a two-byte register type, SetPduData makes 2 registers, and
            // swapToHostOrder then puts them in host order as 0x000A and 0x000B.
            byte[] pduData = decodeResponseData(data[1..]);
            if(pduData!=null)
            {
                SetPduData(pduData);
                swapToHostOrder();
            }
            return _status;
        }

        /// <summary>
        /// data starts after the function code; its first byte is the response byte count, and the
        /// bytes after it are register data.
        /// </summary>
        protected virtual byte[] decodeResponseData(byte[] data)
        {
            responseByteCount = data[0];
            int offset = 1;
            return data[offset..];
        }

        /// <summary>
        /// The base version treats the first byte after the function code as a fixed field and
        /// returns the bytes after it.
        /// </summary>
        protected virtual byte[] decodeRequestData(byte[] data)
        {
            int offset = 1;
            return data[offset..];
        }
        #endregion
   

        #region Utility to work with data
        public ModbusRegisterDB GetRegisterData()
        {
            return pdu_RegData; 
        }

        public void SwapRegisterValues(ModbusRegisterSwapType swapType)
        {
            pdu_RegData.SwapRegisterValues(swapType);
        }

        public byte [] GetPduData()
        {
            return pdu_RegData.GetBytes();
        }

        /// <summary>
        /// More than 253 bytes is rejected with FRAME_ERROR and leaves the registers as they were;
        /// otherwise the register store is resized to fit and the bytes are copied in.
        /// </summary>
        public ModbusStatusCode SetPduData(byte [] data)
        {
            if (data.Length > 253)
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Max PDU Size is {253} given {data.Length}");
                LogCritical(_statusStr);
                return _status;
            }
            // Byte-type registers take one byte each. Other registers take the byte length of their
            // type, so an odd trailing byte of a word register does not get its own register.
            if(pdu_RegData.IsByteRegType)
            {
                pdu_RegData.ResizeRegister(data.Length);
            }
            else
            {
                pdu_RegData.ResizeRegister(data.Length / DalvaRia.GetRegisterByteLength(pdu_RegData.RegisterType));
            }
            pdu_RegData.SetBytes(data);
            LogDebug($"New PDU Data[{data.Length} Bytes]: {BitConverter.ToString(pdu_RegData.GetBytes()).Replace("-", " ")}");
            return ModbusStatusCode.OK;
        }
        #endregion

        #region Factory
        public byte GetFnCode()
        {
            return (byte)this.FnCode;
        }

        /// <summary>
        /// The fixed-field length from the parameter object, which counts the function code byte,
        /// plus the data length for this code and direction.
        /// </summary>
        public virtual UInt16 GetPduSize()
        {
            return (UInt16)(PduDataLength + PduHeaderLength);
        }

        /// <summary>
        /// Writes the function code at index 0 and copies PduDataLength register bytes starting at
        /// index 1; ConstrainedCopy throws if the register store holds fewer bytes than that.
        /// </summary>
        public virtual byte[] ToByteArray()
        {
            byte[] ret = new byte[GetPduSize()];
            ret[IndexFnCode] = GetFnCode();
            if (PduDataLength > 0)
            {
                Array.ConstrainedCopy(pdu_RegData.GetBytes(), 0, ret, 1, PduDataLength);
            }
            return ret;
        }
        public string ToHexString()
        {
            return BitConverter.ToString(ToByteArray()).Replace("-", " ");
        }
        public override string ToString()
        {
            return $"FN[{GetFnCode()}]:[{pdu_Param}]Length[{GetPduSize()}]";
        }
        #endregion

        #region protected Methodes

        /// <summary>
        /// Write-multiple responses carry no register data, because their address and quantity are
        /// part of the fixed fields; every other case uses the frame byte length of the stored
        /// register bytes.
        /// </summary>
        protected virtual int calcPduDataLength()
        {
            switch (this.FnCode)
            {
                case ModbusFunctionCode.FN_READ_COILS:
                case ModbusFunctionCode.FN_READ_DISCRETE_INPUTS:
                case ModbusFunctionCode.FN_READ_HOLDING_REGISTER:
                case ModbusFunctionCode.FN_READ_INPUT_REGISTER:
                    return pdu_RegData.MbFrameByteLength(pdu_RegData.ByteLength, false);
                case ModbusFunctionCode.FN_WRITE_MULTI_COILS:
                case ModbusFunctionCode.FN_WRITE_MULTI_REGISTER:
                    if (this.IsRequestPdu) 
                        return pdu_RegData.MbFrameByteLength(pdu_RegData.ByteLength, false);
                    else 
                        return 0;
                default:// Uncnowen FN
                    return pdu_RegData.MbFrameByteLength(pdu_RegData.ByteLength, false);
            }
        }

        /// <summary>
        /// Received words come in Modbus byte order, high byte first; the register data keeps them
        /// in host order, as ToByteArray expects.
        /// </summary>
        protected void swapToHostOrder()
        {
            // On a big-endian host the bytes already match host order, so nothing is swapped.
            if (BitConverter.IsLittleEndian)
            {
                pdu_RegData.SwapRegisterValues(ModbusRegisterSwapType.BYTE);
            }
        }

        /// <summary>
        /// Accepts MbPduFrameParam or any type that LannevexBase.IsSameOrSubclass relates to it;
        /// any other IMbPduFrameParam implementation throws ArgumentException.
        /// </summary>
        protected virtual IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            if(!LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParam), param.GetType()))
            {
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base { this.GetType() }");
            }
            return param;
        }

        /// <summary>
        /// Returns false with FRAME_ERROR when the expected minimum is zero or less, logged as an
        /// error, or when data is shorter than the minimum, logged as a warning; returns true
        /// otherwise.
        /// </summary>
        protected bool validteRxDataMinLenght(byte[] data, int min_length)
        {
            if(min_length <=0 )
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Expected Register byte length invalid! Shall be more then {min_length}");
                LogError(_statusStr);
                return false;
            }
            if ( data.Length < min_length)
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Register byte length too short {data.Length}, Expected {min_length} bytes!");
                LogWarning(_statusStr);
                return false;
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// PDU for an exception reply; its parameter must be an MbPduExeptionParam, because
    /// ExceptionCode casts to that type.
    /// </summary>
    public class ModbusPdu_Exception : ModbusPdu
    {
        public ModbusException ExceptionCode { get { return ((MbPduExeptionParam)pdu_Param).ExceptionCode; } }

        public ModbusPdu_Exception(IMbPduFrameParam param, bool request,Logger log) : base(param, request, log) 
        { 
        }
        /// <summary>
        /// Sets the high bit on the function code and follows it with the exception code.
        /// </summary>
        public override byte[] ToByteArray()
        {
            // Any failure here, such as the cast in ExceptionCode meeting another parameter type,
            // is logged and turns into an empty array.
            try
            {
                byte[] ret = new byte[GetPduSize()];
                ret[IndexFnCode] = (byte)(0x80 | GetFnCode());
                ret[1] = (byte)ExceptionCode;
                return ret;
            }
            catch (Exception ex)
            {
                LogException($"{this.GetType()}.ToByteArray() ", ex, false);
                return new byte[0];
            }
        }

        /// <summary>
        /// An exception reply is always the function code and the exception code.
        /// </summary>
        public override UInt16 GetPduSize()
        {
            return 2;
        }

        public override string ToString()
        {
            return $"FN[{GetFnCode()}]-Length[{GetPduSize()}]-[{pdu_Param.ToString()}]";
        }
    }
}
