/*
 * Builds and parses Modbus TCP frames: a 7-byte header (transaction id, protocol id, length field,
 * unit id) followed by a ModbusPdu held by the base class. SetResponseData reads the header fields
 * and hands the remaining bytes to the PDU already held. SetRequestData reads the same header
 * fields, then replaces the PDU with one made for the received function code before handing the
 * body over. ToByteArray goes the other way, writing the header words high byte first and
 * appending the PDU bytes. The length field is derived from the PDU size the first time it is
 * needed and then kept.
 */
using lannevex_core_lib;
using System.Collections.Immutable;
using System.Data;
using System.IO.Ports;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using static dalvaria.DalvaRia;

namespace dalvaria
{
    public class LannevexModbus_TCP_ADU : ModbusADU
    {
        /// <summary>
        /// Byte offsets of the header fields within the frame; IndexFnCode, 7, is the first byte
        /// after the 7-byte header, where the PDU and its function code begin.
        /// </summary>
        public const int IndexTransactionId = 0;
        public const int IndexProtocolId = 2;
        public const int IndexParamLenght = 4;
        public const int IndexDeviceId = 6;
        public const int IndexFnCode = 7;

        protected UInt16 protocolId;
        /// <summary>
        /// Cached header length field; 0 means it is not yet known, and GetAduParamLength then
        /// derives it from the PDU.
        /// </summary>
        protected UInt16 aduParamLength;

        /// <summary>
        /// Reading goes through GetAduParamLength, so a read may fill the cache; setting 0 makes
        /// the next read recompute it from the current PDU.
        /// </summary>
        public UInt16 AduParamLenght { get { return GetAduParamLength(); } set { aduParamLength = value; } }
        public UInt16 ProtocolId { get { return protocolId; } set { protocolId = value; } }

        public LannevexModbus_TCP_ADU(ModbusFunctionCode fncode, bool request, Logger log) : base(fncode, request, log) { }
        public LannevexModbus_TCP_ADU(ModbusPdu custompdu, Logger log) : base(custompdu, log) { }
        //======================================================================
        public override int GetMinReceiveLength()
        {
            //Minmal Lenght:
            // Transacction ID + Protocol ID + Param Length + Device ID + Minimal FN + DATA Length
            //   2 Bytes      + 2 Bytes       + 2 Bytes     +  1 Byte   +  1 Byte  + 0 Byte
            // 6 Bytes Rute Header * 1 Byte unit ID + 0 Bytes of Data
            return 6; 
        }

        public override int GetMaxReceiveLength()
        {
            return 260; // 7 Bytes header + 253 Bytes PDU, the most SetResponseData and SetRequestData accept
        }

        public override ModbusStatusCode SetResponseData(byte[] data)
        {
            ClearStatus();
            // A response may be exactly the 7-byte header; the PDU then gets an empty array, and
            // its own check for at least 2 bytes reports the frame error.
            if (data.Length < GetHeaderLength() || data.Length > GetMaxReceiveLength())
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Invalid Data Lenght {data.Length}! Expected Max {GetAduSize()}");
                LogError(_statusStr);
                return _status;
            }
            LogTrace("Rx ADU Raw: " + DalvaRia.ToHexString(data));
            transactionId = ByteToUInt16(data[..2]);
            protocolId    = ByteToUInt16(data[2..4]);
            aduParamLength= ByteToUInt16(data[4..6]);
            deviceID = data[IndexDeviceId];
            // Everything after the header, function code first, goes to the PDU already held, and
            // the PDU's status and text become this frame's status.
            _status = pdu.SetResponseData(data[(GetHeaderLength())..]);
            SetStatusStr(pdu.GetStatus(), pdu.GetStatusStr());
            return _status;
        }

        public override ModbusStatusCode SetRequestData(byte[] data)
        {
            ClearStatus();
            // The <= test means a request needs at least the function code after the header, so
            // the shortest accepted request is 8 bytes.
            if (data.Length <= GetHeaderLength() || data.Length > GetMaxReceiveLength())
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Invalid Data Lenght {data.Length}! Expected Max {GetAduSize()}");
                LogError(_statusStr);
                return _status;
            }
            LogTrace("Rx ADU Raw: " + DalvaRia.ToHexString(data));
            transactionId = ByteToUInt16(data[..2]);
            protocolId = ByteToUInt16(data[2..4]);
            aduParamLength = ByteToUInt16(data[4..6]);
            deviceID = data[IndexDeviceId];

            ModbusFunctionCode fn = (ModbusFunctionCode) data[IndexFnCode];
            // The held PDU is disposed and replaced by one built by DalvaRia.GetNewFnPdu for the
            // received function code, so the matching PDU type parses the body; any outside
            // reference to the old PDU now points at a disposed object.
            pdu.Dispose();
            pdu = DalvaRia.GetNewFnPdu(fn, IsRequestPdu, GetLogger());
            _status = pdu.SetRequestData(data[(GetHeaderLength())..]);
            SetStatusStr(pdu.GetStatus(), pdu.GetStatusStr());
            return _status;
        }
        
        public override int GetHeaderLength()
        {
            // Transacction ID + Protocol ID + Param Length + Device ID
            //   2 Bytes      + 2 Bytes       + 2 Bytes     +  1 Byte
            return 7;
        }

        public override UInt16 GetAduSize()
        {
            return (UInt16)(pdu.GetPduSize() + GetHeaderLength());
        }

        public override UInt16 GetAduParamLength()
        {
            // aduParamLength is unsigned, so this is the zero case. The value is computed once and
            // kept: a PDU of 5 bytes gives 5 + 1 = 6, counting the unit id byte, and later changes
            // to the PDU do not update it.
            if(aduParamLength <= 0 )
            {
                // DEVICE ID (Byte) + PDU Length
                aduParamLength = (UInt16)(pdu.GetPduSize() + 1);
            }
            return aduParamLength;
        }
        public override byte[] ToByteArray()
        {
            byte[] arr = new byte[GetAduSize()];
            // Modbus TCP sends header words high byte first, but on a little-endian host
            // BitConverter yields the low byte first, so each pair is reversed; transaction id
            // 0x0102 is written as 01 02 at offsets 0 and 1.
            if (BitConverter.IsLittleEndian)
            {
                var x = BitConverter.GetBytes(transactionId);
                Array.Reverse(x);
                x.CopyTo(arr, IndexTransactionId);

                var p = BitConverter.GetBytes(protocolId);
                Array.Reverse(p);
                p.CopyTo(arr, IndexProtocolId);

                var p2 = BitConverter.GetBytes(GetAduParamLength());
                Array.Reverse(p2);
                p2.CopyTo(arr, IndexParamLenght);
            }
            else
            {
                BitConverter.GetBytes(transactionId).CopyTo(arr, IndexTransactionId);
                BitConverter.GetBytes(protocolId).CopyTo(arr, IndexProtocolId);
                BitConverter.GetBytes(aduParamLength).CopyTo(arr, IndexParamLenght);
            }

            arr[IndexDeviceId] = DeviceID;
            // The PDU bytes follow the unit id at offset 7, which fills the array that GetAduSize
            // sized as the PDU size plus 7.
            pdu.ToByteArray().CopyTo(arr, IndexFnCode);
            return arr;
        }
        public override string ToString()
        {
            string ret = "TCP";
            if(IsRequestPdu)
            {
                ret += "[TX]-";
            }
            else
            {
                ret += "[RX]-";
            }
            ret += $"TID[{TransactionId}]-ID[{DeviceID}] ";
            return ret + pdu;
        }
    }
}
