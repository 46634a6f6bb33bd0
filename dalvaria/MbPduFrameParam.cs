/*
 * Describes the fixed parameter part of a Modbus PDU for each function code: how many bytes come
 * before the register data in a request and in a response, and which register type the code
 * addresses. Assigning FnCode, in the constructor or later, runs setFnCode. setFnCode looks up the
 * register type through DalvaRia.GetRegisterTypeByFnCode and sets both byte lengths. Length then
 * returns the one that matches the direction fixed at construction. Subclasses add the fields of
 * particular request kinds: start addresses and quantities for read and write codes, a
 * sub-function for diagnostics, MEI fields for encapsulated transport, and an exception code for
 * error replies.
 */
namespace dalvaria
{
    /// <summary>
    /// Common view of a parameter set used by ModbusPdu; in MbPduFrameParam, assigning FnCode also
    /// changes RegisterType and Length.
    /// </summary>
    public interface IMbPduFrameParam
    {
        ModbusFunctionCode FnCode { get; set; }
        ModbusRegisterType RegisterType { get; }
        UInt16 Length { get; }
        bool IsFnCode(ModbusFunctionCode fn);
    }

    public class MbPduFrameParam : IMbPduFrameParam
    {
        /// <summary>
        /// The direction is set once in the constructor and decides which of the two lengths below
        /// Length reports.
        /// </summary>
        protected bool pdu_req_frame = false;
        protected UInt16 paramReqByteLength = 0;
        protected UInt16 paramRespByteLength = 0;
        protected ModbusFunctionCode fn_code;

        public ModbusFunctionCode FnCode { get => fn_code; set => setFnCode(value);}
        public ModbusRegisterType RegisterType { get; set; }
        public UInt16 Length { get => IsRequestPdu ? paramReqByteLength : paramRespByteLength; }
        public bool IsRequestPdu { get => pdu_req_frame; }

        public MbPduFrameParam(ModbusFunctionCode fn, bool request)
        {
            pdu_req_frame = request;
            setFnCode(fn);
        }

        public bool IsFnCode(ModbusFunctionCode fn)
        {
            if (fn == FnCode) return true;
            return false;
        }

        /// <summary>
        /// A plain cast with no check, so a byte with no listed member, such as a function code
        /// with the exception high bit set, yields an unnamed enum value.
        /// </summary>
        public static ModbusFunctionCode GeModbusFunctionFromByte(byte fn)
        {
            return (ModbusFunctionCode)fn;
        }

        public override string ToString()
        {
            return $"{this.GetType()}; Fn[{FnCode}({Length})][{RegisterType}]";
        }

        /// <summary>
        /// The lengths count the function code byte as well as the fixed fields, because ModbusPdu
        /// adds Length to the data length for its size and writes the code at index 0. A read
        /// request is 1 + 2 address + 2 quantity = 5 bytes, and its response is 1 + 1 byte count =
        /// 2 bytes. The method returns true only for codes that are listed with their own sizes.
        /// </summary>
        bool setHeaderLengthFromFn()
        {
            switch (FnCode)
            {
                case ModbusFunctionCode.FN_READ_COILS:
                case ModbusFunctionCode.FN_READ_DISCRETE_INPUTS:
                case ModbusFunctionCode.FN_READ_HOLDING_REGISTER:
                case ModbusFunctionCode.FN_READ_INPUT_REGISTER:
                    paramReqByteLength = 5;     // Address (2 byte) + Quantity of Register (2 bytes)
                    paramRespByteLength = 2;    // Byte Count  (Build automatically)
                    return true;
                case ModbusFunctionCode.FN_WRITE_MULTI_COILS:
                case ModbusFunctionCode.FN_WRITE_MULTI_REGISTER:
                    paramReqByteLength = 6;     // Address (2 byte) + Quantity of Register (2 bytes) + Byte Count
                    paramRespByteLength = 5; ;  // Address (2 byte) + Quantity of Register (2 bytes) + Byte Count
                    return true;
                case ModbusFunctionCode.FN_READ_WRITE_REGISTER:
                    paramReqByteLength = 10;    // ReadAddr(2) + ReadQuantity(2) + WriteAddr(2) + WriteCount(2) + WriteBytes(1) + DATA Bytes(271 Max)
                    paramRespByteLength = 2;    // Byte Count  (Build automatically)
                    return true;
                case ModbusFunctionCode.FN_WRITE_SINGLE_COIL:
                case ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER:
                case ModbusFunctionCode.FN_MASK_WRITE_REGISTER:
                    paramReqByteLength = 3;     // Address (2 byte) + Value (2 byte)
                    paramRespByteLength = 3;    // Address (2 byte) + Value (2 byte)
                    return true;
                case ModbusFunctionCode.FN_DIAGNOSE:
                    paramReqByteLength = 3; // FNNB(1) + DATA(max 252);
                    paramRespByteLength = 3;// FNNB(1) + DATA(max 252);
                    return true;
                case ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT:
                    paramReqByteLength =  4;    // (Byte) MEI Type + (Byte) Device ID Code + (Bytes) Object ID
                    paramRespByteLength = 3;    // (Byte) MEI Type + (Byte) Device ID Code, then Data: Byte(Conformity Level) + (Byte) More Follows + (Byte) Next Object ID [+ Objects ]
                    return true;

                // Unlisted codes, among them FN_READ_EXCEPTION_STATUS and FN_READ_FIFO_REGISTER,
                // get 1 byte each way, only the function code, and the method returns false.
                case ModbusFunctionCode.FN_UNDEFINED:
                case ModbusFunctionCode.FN_READ_FIFO_REGISTER:
                default:
                    paramReqByteLength = 1;
                    paramRespByteLength = 1;
                    return false;
            }
        }

        /// <summary>
        /// fn_code is stored first because setHeaderLengthFromFn switches on FnCode, which reads
        /// it.
        /// </summary>
        void setFnCode(ModbusFunctionCode fn)
        {
            fn_code = fn;
            RegisterType = DalvaRia.GetRegisterTypeByFnCode(fn);
            setHeaderLengthFromFn();
        }
    }

    /// <summary>
    /// An exception reply is always a response, so the base is built with request false, and Length
    /// is the response length of the failed code.
    /// </summary>
    public class MbPduExeptionParam : MbPduFrameParam
    {
        protected ModbusException fn_exception;
        public ModbusException ExceptionCode { get { return fn_exception; } }
        public MbPduExeptionParam(ModbusFunctionCode fn, ModbusException exception) : base(fn, false)
        {
            fn_exception = exception;
        }

        public override string ToString()
        {
            return $"{this.GetType()}; Fn[{FnCode}({Length})][{RegisterType}] Exception [{ExceptionCode}]";
        }
    }

    /// <summary>
    /// Keeps separate read and write ranges so one type serves reads, writes and the combined
    /// read/write code; both quantity setters go through virtual hooks that subclasses override to
    /// restrict the value.
    /// </summary>
    public class MbPduFrameParamFnRW : MbPduFrameParam
    {
        public UInt16 readStartAddress;
        public UInt16 readQuantity;
        public UInt16 writeStartAddress;
        public UInt16 writeQuantity;

        public UInt16 WriteStartAddress { get => writeStartAddress;  set => writeStartAddress = value; }
        public UInt16 WriteQuantity { get => writeQuantity; set => setWriteQuantity(value); }
        public UInt16 ReadStartAddress { get => readStartAddress;  set => readStartAddress = value; }
        public UInt16 ReadQuantity { get => readQuantity; set => setReadQuantity(value); }

        /// <summary>
        /// One address and quantity seed both ranges; when the two sides differ, the caller sets
        /// the other side through the properties.
        /// </summary>
        public MbPduFrameParamFnRW(ModbusFunctionCode fn, bool request, UInt16 addr, UInt16 quantity) : base(fn, request)
        {
            ReadStartAddress = addr;
            ReadQuantity = quantity;
            WriteStartAddress = addr;
            WriteQuantity = quantity;
        }
        public MbPduFrameParamFnRW(ModbusFunctionCode fn, bool request) : base(fn, request) { }

        public override string ToString()
        {
            // The format depends on what DalvaRia.IsReadPdu and IsWritePdu report for the code:
            // both ranges for a code that is both, the matching range for one that is either, and
            // a fallback text otherwise.
            if (DalvaRia.IsReadPdu(FnCode) && DalvaRia.IsWritePdu(FnCode))
                return base.ToString()+$"Read[A:{ReadStartAddress}][Q:{ReadQuantity}]Write[A:{WriteStartAddress}][Q:{WriteQuantity}]";
            else if(DalvaRia.IsReadPdu(FnCode))
                return base.ToString() + $"Read[A:{ReadStartAddress}][Q:{ReadQuantity}]";
            else if(DalvaRia.IsWritePdu(FnCode))
                return base.ToString() + $"Write[A:{WriteStartAddress}][Q:{WriteQuantity}]";
            return base.ToString() + $"Unknowon PDU type {FnCode}";
        }

        protected virtual void setReadQuantity(UInt16 value)
        {
            readQuantity = value;
        }
        protected virtual void setWriteQuantity(UInt16 value)
        {
            writeQuantity = value;
        }
    }

    public class MbPduFrameParamFnRead : MbPduFrameParamFnRW
    {
        public MbPduFrameParamFnRead(ModbusFunctionCode fn, bool request, UInt16 addr, UInt16 quantity) : base(fn, request, addr, quantity)
        { }
        public MbPduFrameParamFnRead(ModbusFunctionCode fn, bool request) : base(fn, request) { }

    }
    public class MbPduFrameParamFnWrite : MbPduFrameParamFnRW
    {
        public Byte ByteCount;
        public MbPduFrameParamFnWrite(ModbusFunctionCode fn, bool request, UInt16 addr, UInt16 quantity) : base(fn, request, addr, quantity)       { }
        public MbPduFrameParamFnWrite(ModbusFunctionCode fn, bool request) : base(fn, request) { }
    }
    public class MbPduFrameParamFnReadWrite : MbPduFrameParamFnWrite
    {
        public MbPduFrameParamFnReadWrite(ModbusFunctionCode fn, bool request, UInt16 addr, UInt16 quantity) : base(fn, request, addr, quantity) { }
        public MbPduFrameParamFnReadWrite(ModbusFunctionCode fn, bool request) : base(fn, request) { }
    }

    /// <summary>
    /// A single write carries one value, so the four-argument constructor does not pass its
    /// quantity argument on and the base gets 1.
    /// </summary>
    public class MbPduFrameParamFnWriteSingle : MbPduFrameParamFnRW
    {
        public MbPduFrameParamFnWriteSingle(ModbusFunctionCode fn, bool request, UInt16 addr, UInt16 quantity) : base(fn, request, addr,1)   { }
        public MbPduFrameParamFnWriteSingle(ModbusFunctionCode fn, bool request) : base(fn, request) { }

        /// <summary>
        /// Whatever value is given, the stored write quantity stays 1.
        /// </summary>
        protected override void setWriteQuantity(ushort value)
        {
            writeQuantity = 1;
            if (writeQuantity != 1 ) 
                throw new ArgumentOutOfRangeException($"Try to set Quantity to more then 1 ({value})");
        }
    }
    /// <summary>
    /// Adds only a data size, starting at 1, to the base parameters.
    /// </summary>
    public class MbPduFrameParamFnReadExceptionStatus : MbPduFrameParam
    {
        public UInt16 DataSize
        {
            get { return dataSize; }
            set { dataSize = value; }
        }
        protected UInt16 dataSize = 1;
        public MbPduFrameParamFnReadExceptionStatus(ModbusFunctionCode fn, bool request) : base(fn, request) { }
    }

    /// <summary>
    /// Sub-function code and data size for the diagnostic function; the two constants name
    /// sub-function values 0 and 1, and the data size starts at 1.
    /// </summary>
    public class MbPduFrameParamFnDiagnostic : MbPduFrameParam
    {
        public const UInt16 SubFnCode_ReturnQueryData = 0x0000;
        public const UInt16 SubFnCode_RestartCommunicationsOption = 0x0001;
        protected UInt16 subFnCode;
        public UInt16 SubFnCode
        {
            get { return subFnCode; }
            set { subFnCode = value; }
        }

        public UInt16 DataSize
        {
            get { return dataSize; }
            set { dataSize = value; }
        }
      
        protected UInt16 dataSize = 1;

        public MbPduFrameParamFnDiagnostic(ModbusFunctionCode fn, bool request) : base(fn, request)
        {
        }
    }
    /// <summary>
    /// Fields of an encapsulated interface transport request, which match its 4-byte request length
    /// of function code plus three bytes. MEI type, ID code and object id default to 0x0E, 0x01 and
    /// 0x00 until set, and DataSize starts at 0.
    /// </summary>
    public class MbPduFrameParamFnEIT : MbPduFrameParam
    {
        protected Byte meiType = 0x0E;
        protected Byte idCode = 0x01;
        protected Byte objectId = 0x00;
        protected UInt16 dataSize = 0;
        public Byte MeiType
        {
            get { return meiType; }
            set { meiType = value; }
        }
        public Byte IdCode
        {
            get { return idCode; }
            set { idCode = value; }
        }
        public Byte ObjectId
        {
            get { return objectId; }
            set { objectId = value; }
        }
        public UInt16 DataSize
        {
            get { return dataSize; }
            set { dataSize = value; }
        }
        public MbPduFrameParamFnEIT(ModbusFunctionCode fn, bool request) : base(fn, request)
        {
        }
    }
}
