using System;
using lannevex_core_lib;

namespace dalvaria {
    /// <summary>
    /// Modbus register tables; the names are the keys of ConfigMbDevice.ConfigReg in JSON.
    /// </summary>
    public enum ModbusRegisterType
    {
        UNDEFINED, COIL, DISCRETE, HOLDING, INPUT, BYTEARRAY
    }

    public enum RegSimulationType
    {
        Increment
    }

    /// <summary>
    /// Modbus Register Database used to store and control Modbus Register Emulation data
    /// </summary>
    public class ModbusRegisterDB : RegisterDB
    {
        /// <summary>
        /// Access Register Database Configuration
        /// </summary>
        public ConfigRegisterDB Config { get { return regConfig; } }
        /// <summary>
        /// Protected access of the Modbus Register Type
        /// </summary>
        public ModbusRegisterType RegisterType { get => Config.RegisterType; set => Config.RegisterType = value; }

        /// <summary>
        /// Modbus Configuration part of the Register Database Object,
        /// holding User Value Configuration
        /// </summary>
        protected ConfigRegisterDB regConfig;

        /// <summary>
        /// Initialize a new Modbus Register Database by Register Type and initial Register Database 
        /// </summary>
        /// <param name="regType">Modbus Register Type (Coil, Data Byte...)</param>
        /// <param name="regStartNumber">Initial Starting Register of the Data Base, usefull for Databases different from 0</param>
        /// <param name="size">Number of Registers = Emulated Data Size (Remember! Word = 1, Double Word = 2, ...)</param>
        /// <param name="log">Reference to common Log System</param>
        public ModbusRegisterDB(ModbusRegisterType regType, int regStartNumber, ushort size, Logger log)
            : base(1, regStartNumber, size, log, "RegDB")
        {
            // The configuration object must exist before anything else here, because RegisterType
            // reads through it.
            regConfig = new ConfigRegisterDB(regType, regStartNumber,size, "ConfigRegDB");
            // Must be set before ResizeRegister: the base constructor sized the array with one
            // byte per register, and the resize multiplies the register count by this value.
            byteRegCount = (byte)DalvaRia.GetRegisterByteLength(RegisterType);
            isByteRegType = isByteRegisterType();
            // With byteRegCount now set for the real type, this allocates size * byteRegCount
            // bytes, e.g. 10 word registers give 20 bytes.
            ResizeRegister(size);
        }

        /// <summary>
        /// Initialize a new Modbus Register Database by an existing Modbus Register Database configuration
        /// </summary>
        /// <param name="conf">Register Database Configuration</param>
        /// <param name="log">Reference to common Log System</param>
        public ModbusRegisterDB(ConfigRegisterDB conf, Logger log)
            : base(1, conf.StartNumber, 0, log, "RegDB")
        {
            regConfig = conf;
            // Same order as the other constructor: the byte width has to be known before
            // ResizeRegister allocates storage.
            byteRegCount = (byte)DalvaRia.GetRegisterByteLength(RegisterType);
            isByteRegType = isByteRegisterType();
            // Resize will also init the register
            ResizeRegister(Config.RegSize);

            // Set User Values if configured
            if (regConfig.UserValues != null)
            {

                // Passing true writes the configured values into the registers straight away, so
                // they are in place before the first read.
                SetUserValues(regConfig.UserValues, true);
            }
        }

        /// <summary>
        /// Access Register Database Modbus formatted Byte Stream
        /// </summary>
        /// <returns>Byte Array in Modbus Format</returns>
        public byte[] GetMbFrameBytes()
        {
            return GetMbFrameBytes(0, Length);
        }

        /// <summary>
        /// Access Register Database Modbus Frame Bytes for a particular range
        /// </summary>
        /// <param name="reg_ix">Starting Index</param>
        /// <param name="len">Length (Max. Register Size for read)</param>
        public byte[] GetMbFrameBytes(int reg_ix, int len)
        {
            // Exclusive end index; reg_ix is a zero-based index and not a Modbus register number.
            int upperIndex = reg_ix + len;
            if (upperIndex > Length)
            {
                throw new ArgumentOutOfRangeException($"Start {reg_ix} or Length {len} out of Register Max Lenght {Length} range!");
            }

            if (IsByteRegType)
            {
                if (this.RegisterType == ModbusRegisterType.BYTEARRAY)
                {
                    // Byte arrays go out one byte per register, with no packing or byte
                    // reordering.
                    return GetBytes(reg_ix, len);
                }
                else
                {
                    byte[] result;
                    // Bit fields have byte size / transfer for all. Therefore, multiple bits have to be packed into a byte!
                    int resultLen;
                    int regCtr;
                    // Coils and discrete inputs are packed eight to a byte, e.g. 10 coils need 2
                    // frame bytes.
                    resultLen = MbFrameByteLength(len);
                    result = new byte[resultLen];
                    for (int i = 0; i < resultLen; i++)
                    {
                        for (int k = 0; k < 8; k++)
                        {

                            // Register reg_ix + i*8 + k goes to bit k of frame byte i, so the
                            // first register of each group of eight lands in the lowest bit.
                            regCtr = reg_ix + (i * 8) + k;
                            if (regCtr >= upperIndex)
                            {
                                // All requested registers packed
                                return result;
                            }

                            // Any non-zero stored byte counts as a set bit, so both 1 and 0xFF
                            // pack to 1.
                            if (byteDB[regCtr] != 0)
                            {
                                result[i] |= (byte)(0x1 << k);
                            }
                        }

                    }

                    return result;
                }
            }
            else
            {
                // Words are kept in host byte order, but Modbus sends the high byte first. On a
                // little-endian host each word is reversed, e.g. 0x1234 stored as 34 12 goes out
                // as 12 34.
                if (BitConverter.IsLittleEndian)
                {
                    ushort[] tmpData = new ushort[len];
                    for (int i = 0; i < len; i++)
                    {
                        tmpData[i] = System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(this.GetRegValueUInt16((ushort)RegisterIndexToNumber(reg_ix + i)));
                    }

                    byte[] resultBytes = new byte[System.Buffer.ByteLength(tmpData)];
                    Buffer.BlockCopy(tmpData, 0, resultBytes, 0, resultBytes.Length);
                    return resultBytes;
                }
                else
                {
                    // On a big-endian host the stored bytes already match the frame order and are
                    // copied as they are.
                    return GetBytes(reg_ix, len);
                }
            }
        }
        /// <summary>
        /// Request the Length depending on Register Database length (not allocated byte size) an register type
        /// Required to support access on Bit/Coil, which is not byte addressable by Modbus Standard! 
        /// </summary>
        /// <param name="length">Length of Modbus Data to Transmit</param>
        /// <param name="single">Single Bit Length to return</param>
        public int MbFrameByteLength(int length, bool single = false)
        {
            switch (this.RegisterType)
            {
                case ModbusRegisterType.COIL:
                case ModbusRegisterType.DISCRETE:
                    if (single)
                    {
                        // With single set, a bit register always gives 2 no matter what length is
                        // passed.
                        return 2;
                    }
                    else
                    {
                        // Rounds up to whole bytes: 8 bits give 1, 9 bits give 2.
                        int resultLen = length / 8;
                        if ((length % 8) != 0)
                        {
                            return resultLen + 1;
                        }
                        else
                        {
                            return resultLen;
                        }
                    }
                default:
                    // Word and byte-array types pass the length through unchanged.
                    return length;
            }
        }

        /// <summary>
        /// Simulate Modbus Register Contents
        /// </summary>
        /// <returns>success</returns>
        public bool RegValueChangeSimulation(RegSimulationType simType)
        {
            // Each call moves the simulation one step: configured user values first, otherwise
            // toggle bytes or add one to each word.
            LogTrace($"Simulate Register {this.RegisterType}, Sim Type {simType}! Register count {this.Length}");
            for (int i = 0; i < this.Length; i++)
            {
                ushort reg_nb = (ushort)RegisterIndexToNumber(i);
                // Support a defined User Simulation list in the RegisterDB Configuration!
                if (UserValues != null && UserValues.ValueExists(reg_nb))
                {
                    // The true argument is passed on to GetValue along with the register number.
                    ConfigMbRegValue regSim = UserValues.GetValue(reg_nb, true);
                    if (regSim != null)
                    {

                        // UserValue Simulation found
                        double regSimValue = regSim.GetSimValue();
                        if (IsByteRegType)
                        {
                            // Single byte register!
                            SetRegValue(reg_nb, (byte)regSimValue);
                        }
                        else
                        {
                            // A user value can cover several consecutive word registers, e.g. a
                            // 32-bit value fills two, and each one gets its own slice of the
                            // simulated value.
                            for (int c = 0; c < regSim.RegisterCount; c++)
                            {
                                ushort usrValue = regSim.GetRegValue(c, regSimValue);
                                int regNumber = regSim.GetRegNumber(c);
                                SetRegValue(regNumber, usrValue);
                            }
                            // Skips the registers this user value has just written, so the
                            // increment step below does not change them again in this pass.
                            i += (regSim.RegisterCount - 1);
                        }
                    }
                }
                else if (IsByteRegType)
                {
                    // Byte Type Register -> Alternate between 0 and 1
                    byte value = GetRegValueByte(reg_nb);
                    if (value > 0)
                    {
                        value = 0;
                    }
                    else
                    {
                        // Toggles between 0 and 255 rather than 0 and 1. Packing treats any
                        // non-zero byte as a set bit.
                        value = 255;
                    }
                    SetRegValue(reg_nb, value);
                }
                else
                {
                    // Single counting Word!
                    SetRegValueByIndex(i, (ushort)(GetRegValueByIndex(i) + 1));
                }
            }

            return true;
        }

        public override string ToString()
        {
            return $"MbRegisterDB; {RegisterType} Length {Length}; Start {MinRegNumber}; End {MaxRegNumber};";
        }

        private bool isByteRegisterType()
        {
            // These types keep one byte per register. Every other type is handled as 16-bit words.
            if (RegisterType == ModbusRegisterType.BYTEARRAY || RegisterType == ModbusRegisterType.COIL || RegisterType == ModbusRegisterType.DISCRETE)
            {
                return true;
            }
            return false;
        }
    }
}
