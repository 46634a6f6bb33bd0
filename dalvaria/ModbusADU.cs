using lannevex_core_lib;
using System;

namespace dalvaria
{
    public interface IModbusADU { }

    /// <summary>
    /// Base class for all Modbus types
    /// </summary>
    public abstract class ModbusADU : LannevexMbBase, IModbusADU
    {
        protected bool dataSetDone = false;

        /// <summary>
        /// Transaction identifier
        /// </summary>
        protected ushort transactionId;

        /// <summary>
        /// Unit type ID
        /// </summary>
        protected byte deviceID;

        /// <summary>
        /// Modbus Protocol Data Unit
        /// </summary>
        protected ModbusPdu pdu;

        //For Debug
        public byte[]? RawMbFrameBytes;

        /// <summary>
        /// Device ID of Register data
        /// </summary>
        public byte DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        /// <summary>
        /// Checks if frame is a Request frame
        /// </summary>
        public bool IsRequestPdu => pdu.IsRequestPdu;

        /// <summary>
        /// Checks if frame is a Read frame.
        /// </summary>
        public bool IsReadPdu => pdu.IsReadPdu;

        /// <summary>
        /// Gets the Register Type if avalabile
        /// </summary>
        public ModbusRegisterType RegisterType => pdu.RegisterType;

        /// <summary>
        /// Function code.
        /// </summary>
        public ModbusFunctionCode FnCode => pdu.FnCode;

        /// <summary>
        /// Exception code.
        /// </summary>
        public ModbusException Exception => pdu.Exception;

        /// <summary>
        /// Transaction identifier.
        /// </summary>
        public ushort TransactionId { get => transactionId; set => transactionId = value; }

        /// <summary>
        /// Total length of the ADU (in bytes).
        /// </summary>
        public int Length => GetAduSize();

        /// <summary>
        /// Modbus Protocol Data Unit.
        /// </summary>
        public ModbusPdu PDU => pdu;



        public ModbusADU(ModbusFunctionCode fncode, bool request, Logger log) : base(log, "MbADU")
        {
            this.pdu = DalvaRia.GetNewFnPdu(fncode, request, log);
        }

        public ModbusADU(ModbusPdu custompdu, Logger log) : base(log, "MbADU")
        {
            this.pdu = custompdu;
        }

        public int GetRegisterQuantity()
        {
            // Start address and quantity come from the read or write fields only for PDUs derived
            // from ModbusPdu_FN_RW. Any other PDU type, or one that is neither read nor write,
            // falls back to RegLength and RegStartNumber.
            if (LannevexBase.IsSameOrSubclass(typeof(ModbusPdu_FN_RW), pdu.GetType()))
            {
                if (pdu.IsReadPdu) return ((ModbusPdu_FN_RW)pdu).ReadQuantity;
                if (pdu.IsWritePdu) return ((ModbusPdu_FN_RW)pdu).WriteQuantity;                
            }
            LogDebug($"Frame type does not support Register Quantity! {pdu.GetType()}");
            return pdu.RegLength;
        }
        
        public int GetRegisterStartAddress()
        {
            if (LannevexBase.IsSameOrSubclass(typeof(ModbusPdu_FN_RW), pdu.GetType()))
            {
                if (pdu.IsReadPdu) return ((ModbusPdu_FN_RW)pdu).ReadStartAddress;
                if (pdu.IsWritePdu) return ((ModbusPdu_FN_RW)pdu).WriteStartAddress;
            }
            LogDebug($"Frame type does not support Register Address! {pdu.GetType()}");
            return pdu.RegStartNumber;
        }


        /// <summary>
        /// Gets the data bytes.
        /// </summary>
        public byte[] GetPduData()
        {
            return pdu.GetPduData();
        }

        public ModbusRegisterDB GetRegisterData()
        {
            return pdu.GetRegisterData();
        }

        public void SwapRegisterValues(ModbusRegisterSwapType swapType)
        {
            pdu.SwapRegisterValues(swapType);
        }



        /// <exception cref="Exception"></exception>
        public void SetFrameFnParam(IMbPduFrameParam param)
        {
            // pdu is set by both constructors, but a subclass may replace it, as the RTU request
            // parser does.
            if (pdu == null) throw new Exception("PDU not set!");

            pdu.SetFrameFnParam(param);
        }

        /// <exception cref="Exception"></exception>
        public IMbPduFrameParam GetFrameFnParam()
        {
            if (pdu == null) throw new Exception("PDU not set!");

            return pdu.GetFrameFnParam();
        }

        public bool RegisterNumberExists(ushort reg_nb)
        {
            return pdu.RegisterNumberExists(reg_nb);
        }

        public void SetRegisterValue(ushort reg_nb, ushort value)
        {
            if (pdu == null) throw new Exception("PDU not set!");
            pdu.SetRegisterValue(reg_nb, value);
        }

        public ushort GetRegisterValue(ushort reg_nb)
        {
            if (pdu == null) throw new Exception("PDU not set!");
            return pdu.GetRegisterValue(reg_nb);
        }

        public byte[] GetRegisterBytes(ushort reg_nb, ushort quantity)
        {
            if (pdu == null) throw new Exception("PDU not set!");
            return pdu.GetRegisterBytes(reg_nb, quantity);
        }

        public byte GetFnCode()
        {
            return pdu.GetFnCode();
        }

        /// <summary>
        /// Set the Data from a Modbus Response Frame data.
        /// </summary>
        public abstract ModbusStatusCode SetResponseData(byte[] data);

        /// <summary>
        /// Used by Modbus slave devices to parse a Request data frame.
        /// </summary>
        public abstract ModbusStatusCode SetRequestData(byte[] data);

        public abstract int GetMinReceiveLength();

        public abstract int GetMaxReceiveLength();

        public abstract int GetHeaderLength();

        public abstract ushort GetAduSize();

        public abstract ushort GetAduParamLength();

        public abstract byte[] ToByteArray();

        public string ToHexString()
        {
            return BitConverter.ToString(ToByteArray()).Replace("-", " ");
        }

        public string PduToHexString()
        {
            return pdu.ToHexString();
        }

        public override string ToString()
        {
            // Subclasses override this with their own transport prefix; the base form uses a
            // placeholder prefix.
            string info = "???";

            if (IsRequestPdu) info += "[TX]-";
            else info += "[RX]-";

            info += $"ID[{DeviceID}] ";

            return info + pdu.ToString();
        }

        protected ushort ByteToUInt16(byte[] data, bool endian_swap = true)
        {
            // Reads the first two bytes, as a big-endian word when endian_swap is true; the
            // caller's array is left as it is.
            if (endian_swap && BitConverter.IsLittleEndian) return System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(data, 0));
            return BitConverter.ToUInt16(data, 0);
        }
    }
}
