using lannevex_core_lib;
using System;

namespace dalvaria
{
    /// <summary>
    /// Shared Modbus helpers: PDU, transport and frame factories, the RTU CRC, byte order, unit and
    /// register type tables.
    /// </summary>
    public static class DalvaRia
    {
        /// <summary>
        /// Bytes as space-separated hex pairs, e.g. {0x01, 0x0A} gives "01 0A".
        /// </summary>
        public static string ToHexString(byte[] data)
        {
            return data == null ? string.Empty : BitConverter.ToString(data).Replace("-", " ");
        }

        /// <summary>
        /// Reads the two bytes at offset as a big-endian (Modbus) word.
        /// </summary>
        public static UInt16 ReverseEndiannessUInt16(byte[] data, int offset)
        {
            return (UInt16)((data[offset] << 8) | data[offset + 1]);
        }

        /// <summary>
        /// Number of 16-bit registers a value of the unit type takes.
        /// </summary>
        public static int UnitTypeRegisterCount(RegisterUnitType type)
        {
            switch (type)
            {
                case RegisterUnitType.UINT32:
                case RegisterUnitType.INT32:
                case RegisterUnitType.FLOAT32:
                    return 2;
                case RegisterUnitType.UINT64:
                case RegisterUnitType.INT64:
                case RegisterUnitType.FLOAT64:
                    return 4;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Bytes one register of the table takes: 2 for holding and input registers, 1 otherwise.
        /// </summary>
        public static UInt16 GetRegisterByteLength(ModbusRegisterType type)
        {
            return (UInt16)(type == ModbusRegisterType.HOLDING || type == ModbusRegisterType.INPUT ? 2 : 1);
        }

        public static bool IsReadPdu(ModbusFunctionCode fn)
        {
            switch (fn)
            {
                case ModbusFunctionCode.FN_READ_COILS:
                case ModbusFunctionCode.FN_READ_DISCRETE_INPUTS:
                case ModbusFunctionCode.FN_READ_HOLDING_REGISTER:
                case ModbusFunctionCode.FN_READ_INPUT_REGISTER:
                case ModbusFunctionCode.FN_READ_WRITE_REGISTER:
                case ModbusFunctionCode.FN_READ_FIFO_REGISTER:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsWritePdu(ModbusFunctionCode fn)
        {
            switch (fn)
            {
                case ModbusFunctionCode.FN_WRITE_SINGLE_COIL:
                case ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER:
                case ModbusFunctionCode.FN_WRITE_MULTI_COILS:
                case ModbusFunctionCode.FN_WRITE_MULTI_REGISTER:
                case ModbusFunctionCode.FN_MASK_WRITE_REGISTER:
                case ModbusFunctionCode.FN_READ_WRITE_REGISTER:
                    return true;
                default:
                    return false;
            }
        }

        public static ModbusRegisterType GetRegisterTypeByFnCode(ModbusFunctionCode fn)
        {
            switch (fn)
            {
                case ModbusFunctionCode.FN_READ_COILS:
                case ModbusFunctionCode.FN_WRITE_SINGLE_COIL:
                case ModbusFunctionCode.FN_WRITE_MULTI_COILS:
                    return ModbusRegisterType.COIL;
                case ModbusFunctionCode.FN_READ_DISCRETE_INPUTS:
                    return ModbusRegisterType.DISCRETE;
                case ModbusFunctionCode.FN_READ_HOLDING_REGISTER:
                case ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER:
                case ModbusFunctionCode.FN_WRITE_MULTI_REGISTER:
                case ModbusFunctionCode.FN_MASK_WRITE_REGISTER:
                case ModbusFunctionCode.FN_READ_WRITE_REGISTER:
                    return ModbusRegisterType.HOLDING;
                case ModbusFunctionCode.FN_READ_INPUT_REGISTER:
                    return ModbusRegisterType.INPUT;
                case ModbusFunctionCode.FN_READ_EXCEPTION_STATUS:
                case ModbusFunctionCode.FN_DIAGNOSE:
                case ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT:
                    return ModbusRegisterType.BYTEARRAY;
                default:
                    return ModbusRegisterType.UNDEFINED;
            }
        }

        /// <summary>
        /// Discrete inputs and input registers can only be read.
        /// </summary>
        public static bool GetRegisterReadOnlyByFnCode(ModbusFunctionCode fn)
        {
            return fn == ModbusFunctionCode.FN_READ_DISCRETE_INPUTS || fn == ModbusFunctionCode.FN_READ_INPUT_REGISTER;
        }

        public static ModbusInterfaceType MapModbusTypeToInterfaceType(ModbusType type)
        {
            return type == ModbusType.RTU ? ModbusInterfaceType.COM : ModbusInterfaceType.TCP;
        }

        public static ModbusType MapInterfaceTypeToModbusType(ModbusInterfaceType type)
        {
            return type == ModbusInterfaceType.COM ? ModbusType.RTU : ModbusType.TCP;
        }

        /// <summary>
        /// Modbus CRC-16 (polynomial 0xA001, start 0xFFFF) of the first length bytes; the low byte
        /// goes first on the wire.
        /// </summary>
        public static ushort CalculateRtuCRC(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// Decodes register bytes as they lie in memory (host order) as a value of the unit type.
        /// </summary>
        public static object RegisterValueByUnitType(byte[] bytes, RegisterUnitType type)
        {
            return unitValue(bytes, type, !BitConverter.IsLittleEndian);
        }

        /// <summary>
        /// Decodes register bytes (words in host order) as a value of the unit type, reading the
        /// words in Modbus byte order; with bigEndian the first byte is the most significant.
        /// </summary>
        public static object RegisterValueByUnitType(byte[] bytes, RegisterUnitType type, bool bigEndian)
        {
            byte[] wire = (byte[])bytes.Clone();
            for (int i = 0; BitConverter.IsLittleEndian && i + 1 < wire.Length; i += 2)
            {
                (wire[i], wire[i + 1]) = (wire[i + 1], wire[i]);
            }
            return unitValue(wire, type, bigEndian);
        }

        /// <summary>
        /// A unit narrower than the bytes takes their least significant part.
        /// </summary>
        private static object unitValue(byte[] bytes, RegisterUnitType type, bool bigEndian)
        {
            int width = type == RegisterUnitType.BOOL || type == RegisterUnitType.BYTE || type == RegisterUnitType.SBYTE
                ? 1 : UnitTypeRegisterCount(type) * 2;
            // Little-endian copy of the value, least significant byte first.
            byte[] value = new byte[8];
            for (int i = 0; i < width && i < bytes.Length; i++)
            {
                value[i] = bigEndian ? bytes[bytes.Length - 1 - i] : bytes[i];
            }
            if (!BitConverter.IsLittleEndian) Array.Reverse(value, 0, width);

            switch (type)
            {
                case RegisterUnitType.BOOL: return value[0] != 0;
                case RegisterUnitType.BYTE: return value[0];
                case RegisterUnitType.SBYTE: return (sbyte)value[0];
                case RegisterUnitType.UINT16: return BitConverter.ToUInt16(value, 0);
                case RegisterUnitType.INT16: return BitConverter.ToInt16(value, 0);
                case RegisterUnitType.UINT32: return BitConverter.ToUInt32(value, 0);
                case RegisterUnitType.INT32: return BitConverter.ToInt32(value, 0);
                case RegisterUnitType.UINT64: return BitConverter.ToUInt64(value, 0);
                case RegisterUnitType.INT64: return BitConverter.ToInt64(value, 0);
                case RegisterUnitType.FLOAT32: return BitConverter.ToSingle(value, 0);
                default: return BitConverter.ToDouble(value, 0);
            }
        }

        /// <summary>
        /// Creates the PDU class of the function code with its parameter class; function codes
        /// without one get a plain ModbusPdu.
        /// </summary>
        public static ModbusPdu GetNewFnPdu(ModbusFunctionCode fn, bool request, Logger log)
        {
            switch (fn)
            {
                case ModbusFunctionCode.FN_READ_COILS:
                    return new ModbusPdu_FN_ReadCoils(new MbPduFrameParamFnRead(fn, request), request, log);
                case ModbusFunctionCode.FN_READ_DISCRETE_INPUTS:
                    return new ModbusPdu_FN_ReadDiscreteInputs(new MbPduFrameParamFnRead(fn, request), request, log);
                case ModbusFunctionCode.FN_READ_HOLDING_REGISTER:
                    return new ModbusPdu_FN_ReadHoldingRegister(new MbPduFrameParamFnRead(fn, request), request, log);
                case ModbusFunctionCode.FN_READ_INPUT_REGISTER:
                    return new ModbusPdu_FN_ReadInputRegister(new MbPduFrameParamFnRead(fn, request), request, log);
                case ModbusFunctionCode.FN_WRITE_SINGLE_COIL:
                    return new ModbusPdu_FN_WriteSingleCoil(new MbPduFrameParamFnWriteSingle(fn, request), request, log);
                case ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER:
                    return new ModbusPdu_FN_WriteSingleRegister(new MbPduFrameParamFnWriteSingle(fn, request), request, log);
                case ModbusFunctionCode.FN_READ_EXCEPTION_STATUS:
                    return new ModbusPdu_FN_ReadExceptionStatus(new MbPduFrameParamFnReadExceptionStatus(fn, request), request, log);
                case ModbusFunctionCode.FN_DIAGNOSE:
                    return new ModbusPdu_FN_Diagnostic(new MbPduFrameParamFnDiagnostic(fn, request), request, log);
                case ModbusFunctionCode.FN_WRITE_MULTI_COILS:
                    return new ModbusPdu_FN_WriteMultiCoils(new MbPduFrameParamFnWrite(fn, request), request, log);
                case ModbusFunctionCode.FN_WRITE_MULTI_REGISTER:
                    return new ModbusPdu_FN_WriteMultiRegister(new MbPduFrameParamFnWrite(fn, request), request, log);
                case ModbusFunctionCode.FN_MASK_WRITE_REGISTER:
                    return new ModbusPdu_FN_MaskWriteRegister(new MbPduFrameParamFnWrite(fn, request), request, log);
                case ModbusFunctionCode.FN_READ_WRITE_REGISTER:
                    return new ModbusPdu_FN_ReadWriteRegister(new MbPduFrameParamFnReadWrite(fn, request), request, log);
                case ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT:
                    return new ModbusPdu_FN_EncapInterfaceTransport(new MbPduFrameParamFnEIT(fn, request), request, log);
                default:
                    return new ModbusPdu(new MbPduFrameParam(fn, request), request, log);
            }
        }

        /// <summary>
        /// Serial interfaces get the COM transport, TCP and UDP the TCP transport.
        /// </summary>
        public static Transport GetNewTransport(ConfigInterface config, bool isClient, Logger log)
        {
            if (config.Type == ModbusInterfaceType.COM)
            {
                return new Transport_COM(config, isClient, log);
            }
            return new Transport_TCP(config, isClient, log);
        }

        /// <summary>
        /// Request frame of a command: header fields, register address and quantity (functions 7
        /// and 43 have none), and the command's register values that fall inside the frame.
        /// </summary>
        public static LannevexModbusFrame GetRequestFrameTemplate(ConfigMbCommand cmd, Logger log)
        {
            LannevexModbusFrame frame = new LannevexModbusFrame(cmd.MbType, cmd.FunctionCode, true, log)
            {
                CmdConfig = cmd,
                Swap = cmd.DefaultSwap,
                UnitType = cmd.DefaultUnit,
                RxTxTimeout = cmd.Timeout
            };
            frame.SetAduHeaderFields(cmd.DeviceID, cmd.TransactionID, cmd.ProtocolID);

            if (cmd.FunctionCode != ModbusFunctionCode.FN_READ_EXCEPTION_STATUS && cmd.FunctionCode != ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT)
            {
                frame.ADU.PDU.SetRegisterStartAddress(cmd.RegisterAddress);
                frame.ADU.PDU.SetRegisterQuantity(cmd.Quantity);
            }

            ModbusRegisterDB regs = frame.GetRegisterData();
            foreach (ConfigMbRegValue value in cmd.RegValueSet.ValueList.Values)
            {
                for (int i = 0; i < value.RegisterCount; i++)
                {
                    int regNr = value.GetRegNumber(i);
                    if (regNr < regs.MinRegNumber || regNr >= regs.MaxRegNumber) continue;

                    if (regs.IsByteRegType)
                        regs.SetRegValue(regNr, Convert.ToByte(value.GetRegValue(i, value.Value)));
                    else
                        regs.SetRegValue(regNr, value.GetRegValue(i, value.Value));
                }
            }
            return frame;
        }

        /// <summary>
        /// Empty response frame for a request, sized and addressed as the request so the reply can
        /// be decoded into it.
        /// </summary>
        public static LannevexModbusFrame GetResponseFrameTemplate(LannevexModbusFrame request)
        {
            LannevexModbusFrame frame = new LannevexModbusFrame(request.MbType, request.FnCode, false, request.GetLogger())
            {
                CmdConfig = request.CmdConfig,
                Swap = request.Swap,
                UnitType = request.UnitType,
                RxTxTimeout = request.RxTxTimeout
            };
            frame.SetAduHeaderFields(request.DeviceID, request.TransactionId, request.ProtocolId);
            frame.ADU.PDU.SetRegisterQuantity(request.GetRegisterQuantity());
            frame.ADU.PDU.SetRegisterStartAddress((UInt16)request.GetRegisterStartAddress());
            return frame;
        }

        /// <summary>
        /// Exception response frame: function code with the high bit set and the exception code.
        /// </summary>
        public static LannevexModbusFrame GetExceptionFrameTemplate(ModbusType type, ModbusFunctionCode fn, ModbusException exception, Logger log)
        {
            return new LannevexModbusFrame(type, new ModbusPdu_Exception(new MbPduExeptionParam(fn, exception), false, log), log);
        }
    }
}
