using System;
using lannevex_core_lib;

namespace dalvaria
{
    public interface IRegisterDB { }

    /// <summary>
    /// Unit a register value is read as.
    /// </summary>
    public enum RegisterUnitType
    {
        BOOL, BYTE, SBYTE, UINT16, INT16, UINT32, INT32, UINT64, INT64, FLOAT32, FLOAT64
    }

    /// <summary>
    /// How ResetRegisterValues fills the registers.
    /// </summary>
    public enum RegisterResetType
    {
        CONFIG, DEC, INC, ALT, ON, ZERO
    }

    /// <summary>
    /// Byte and word order applied by SwapRegisterValues.
    /// </summary>
    public enum ModbusRegisterSwapType
    {
        NONE, BYTE, WORD, BYTEWORD
    }

    
    /// <summary>
    /// Database to store Modbus Data by Registers
    /// Overridable Constructor for proper passing in derived Databases for: 
    /// Register Size, Register Start Number and Length
    /// </summary>
    public class RegisterDB : LannevexBase, IRegisterDB
    {
        /// <summary>
        /// Supported Byte size for Modbus Data Transport of one Register
        /// </summary>
        public const int MaxRegisterDataLength = UInt16.MaxValue;

        /// <summary>
        /// Protected access to Register Counter
        /// </summary>
        public RegisterDBCounter Counter { get => regCounter; }

        /// <summary>
        /// Protected access to boolean information if registers are byte or word sized
        /// </summary>
        public bool IsByteRegType { get => isByteRegType; }

        /// <summary>
        /// Register count of the Register Database
        /// </summary>
        public int Length { get => getLength(); }
        /// <summary>
        /// Size in bytes of the storage; for word registers this is twice Length.
        /// </summary>
        public int ByteLength { get => byteDB.Length; }

        /// <summary>
        /// Access to the first Register's Number 
        /// </summary>
        public int RegStartNumber { get => startNumber; set => startNumber = value; }

        /// <summary>
        /// Access to the Register Database's Minimum allowed Register ID
        /// </summary>
        public int MinRegNumber { get => RegStartNumber; }

        /// <summary>
        /// Access to the Register Database's Maximum allowed Register ID
        /// </summary>
        public int MaxRegNumber { get => RegStartNumber + Length; }
        
        /// <summary>
        /// Access to the User Configurable Value Set of Modbus Registers
        /// </summary>
        public ConfigMbRegValueSet UserValues { get => userValues; set => userValues = value; }

        /// <summary>
        /// Allocate storage for Register information as pure byte definition!
        /// </summary>
        protected byte[] byteDB = new byte[0];

        /// <summary>
        /// Access to the User Configurable Value Set for Register Database RunState Change
        /// </summary>
        public ConfigMbRegValueSet userValues;

        /// <summary>
        /// Definition, if the Register Type only consists byte values
        /// </summary>
        protected bool isByteRegType = true;

        /// <summary>
        /// Single Register size
        /// </summary>
        protected byte byteRegCount = 1;

        /// <summary>
        /// Register Database Counting Information
        /// </summary>
        protected RegisterDBCounter regCounter = new RegisterDBCounter();

        /// <summary>
        /// Modbus Register starting number
        /// </summary>
        protected int startNumber;

        /// <summary>
        /// Initialize new Register Database, consisting all Register Information of Modbus Data
        /// </summary>
        /// <param name="byteSize">Emulated Data Size of one Register! Size of one Modbus Register! Valid values 1 (8 Bit, Coils) or 2 (16 Bit, Holding/Discrete) - Anything else will be thrown as Exception!</param>
        /// <param name="regStartNumber">Index Offset for Register Number; Register database consists only of register with no gaps; If no Offset (Modbus starting at 0), passed 0!</param>
        /// <param name="size">Emulation Register Count</param>
        /// <exception cref="ArgumentOutOfRangeException">Throws when passed Data Size for Register other then 1 or 2!</exception>
        public RegisterDB(byte byteSize, int regStartNumber, ushort size, Logger log, string log_name = "RegDB")
            : base(log, log_name)
        {
            // Register numbers map to indexes as number minus this start, e.g. with start 100,
            // register 103 is index 3.
            startNumber = regStartNumber;
            if (byteSize == 1)
            {
                byteRegCount = 1;
                isByteRegType = true;
            }
            else if (byteSize == 2)
            {
                byteRegCount = byteSize;
                isByteRegType = false;
            }
            else
            {
                // Only 1-byte or 2-byte registers are supported; any other size fails here, before
                // any storage is allocated.
                throw new ArgumentOutOfRangeException("Byte size <= 1 and size > 2 not supported!");
            }
           
           if (size * byteRegCount != byteDB.Length)
            {
                // Storage is size * byteRegCount bytes, e.g. 10 words give 20 bytes.
                Array.Resize(ref byteDB, size * byteRegCount);
            }
        }

        /// <summary>
        /// Resize the Register Database by the amount of Registers to emulate Data Block!
        /// </summary>
        /// <param name="newSize">Register Count</param>
        /// <returns>True, if Serice had an effect, false if already allocated storage space fits the resize!</returns>
        /// <exception cref="ArgumentOutOfRangeException">Throws if newSize is smaller 0 or greater Register Database's Configured Max Length! </exception>
        public bool ResizeRegister(int newSize)
        {
            // The limit counts registers, not bytes, so a word database can hold up to 131070
            // bytes.
            if (newSize < 0 || newSize > MaxRegisterDataLength)
            {
                throw new ArgumentOutOfRangeException(nameof(newSize), $"Min Length: 0; Max Length: {MaxRegisterDataLength}");
            }

            // Length is worked out from the current byte count and byteRegCount, so it depends on
            // byteRegCount being set right.
            if (Length == newSize)
            {
                return false;
            }

            LogTrace($"New Register [Byte {IsByteRegType}] Size {newSize}! Old Size {Length}");
            // Array.Resize keeps the existing bytes up to the new size and zeroes any new ones.
            Array.Resize(ref byteDB, newSize * byteRegCount ); 
            return true;
        }

        /// <summary>
        /// Check if the Modbus Register exists
        /// </summary>
        /// <param name="reg_nb">Modbus Register Number</param>
        /// <returns>True if exists / false otherwise!</returns>
        public bool RegisterNumberExists(int reg_nb)
        {
            return RegisterIndexExists(RegisterNumberToIndex(reg_nb));
        }

        /// <summary>
        /// Check if the Register Index exsits
        /// </summary>
        public bool RegisterIndexExists(int reg_ix)
        {
            if(reg_ix < 0)
            {
                return false;
            }

            if (byteDB.Length / byteRegCount > reg_ix)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if a register exists, its not the last boundary of a possible unit type (e.g. uint64 would have 4 register size) 
        /// </summary>
        public bool IsRegisterNumberInRange(int reg_nr)
        {
            // MaxRegNumber is start plus Length, one past the last stored register, and it is
            // accepted here.
            if (reg_nr < MinRegNumber || reg_nr > MaxRegNumber)
            {
                return false; 
            }
            return true;
        }

        /// <summary>
        /// Check if a given Register Number exists, for a given reqested Unit Data Type. 
        /// Requesting for Types bigger then 1 Register needs to take care of unallocated memory space!
        /// </summary>
        /// <param name="reg_nr">register number</param>
        /// <param name="type">reqested unit type</param>
        /// <returns>True if exists / false otherwise</returns>
        public bool IsRegisterNumberInRange(int reg_nr, RegisterUnitType type)
        {
            int reg_ix = RegisterNumberToIndex(reg_nr);
            // The value's last register must also exist, e.g. a 2-register type at index 4 needs
            // index 5 to exist.
            if (!RegisterIndexExists(reg_ix + DalvaRia.UnitTypeRegisterCount(type) - 1))
            {
                return false;
            }

            // Then checks that the bytes from the start index are enough to hold the whole type.
            if (!hasTypeSizeLength(type, reg_ix))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Register Number to Byte Index
        /// </summary>
        /// <param name="reg_nr">Register Number</param>
        /// <returns>Byte Index</returns>
        public int RegisterNumberToIndex(int reg_nr)
        {
            // No range check here; numbers below the start give negative indexes.
            return reg_nr - RegStartNumber;
        }

        /// <summary>
        /// Convert an Byte Index to a Modbus Register Number (No checks done!)
        /// </summary>
        /// <param name="reg_ix">Register Index</param>
        /// <returns>Number representation</returns>
        public int RegisterIndexToNumber(int reg_ix)
        {
            return RegStartNumber + reg_ix;
        }

        /// <summary>
        /// Configuration of the User Values to manipulate on several execution conditions such as Start or Timer Event
        /// </summary>
        /// <param name="confValues">User Value Configuration</param>
        /// <param name="resetData">If true, user values assigned will reset each actual value stored on the matching register immediately.</param>
        public bool SetUserValues(ConfigMbRegValueSet confValues, bool resetData)
        {
            userValues = confValues;
            if (resetData)
            {
                // With resetData set, only registers covered by the user values are rewritten. All
                // other registers keep their contents.
                ResetRegisterValues(userValues);
            }

            return true;
        }

        /// <summary>
        /// Access the byte array containing the Register Database Configuration 
        /// </summary>
        /// <returns>Address of Register Database / Byte Array</returns>
        public byte[] GetBytes()
        {
            // Returns the backing array itself, so writes to it change the database directly.
            return byteDB;
        }

        /// <summary>
        /// Access part of the byte array containing the Register Database Configuration 
        /// </summary>
        /// <param name="reg_ix">Start Index of data to retrieve</param>
        /// <param name="quantity">Number of Registers</param>
        /// <returns>Ref of Database part</returns>
        /// <exception cref="ArgumentOutOfRangeException">Throws if Register Index for Start or Length are out of range;</exception>
        public byte[] GetBytes(int reg_ix, int quantity)
        {
            if(!RegisterIndexExists(reg_ix))
            {
                throw new ArgumentOutOfRangeException($"GetBytes({reg_ix},{quantity}) Start Register Index out of range!", nameof(reg_ix));
            }

            // Exclusive end. It is cast to ushort, so starts plus counts beyond 65535 wrap.
            ushort end_ix = (ushort)(reg_ix + quantity);
            if(end_ix > Length)
            {
                throw new ArgumentOutOfRangeException($"GetBytes({reg_ix},{quantity}) End Register Number {end_ix} out of range!", nameof(reg_ix));
            }
            LogDebug($"Get Bytes Register Index Start {reg_ix} to End {end_ix}");
            LogDebug($"Get Bytes Register Index Start {reg_ix} to End {end_ix}; byte count {byteRegCount} regdb byte size {byteDB.Length}");
            // Register indexes are turned into byte offsets for the slice, e.g. word registers
            // 2..4 cover bytes 4..8. The range operator returns a copy.
            return byteDB[toDBIndex(reg_ix)..toDBIndex(end_ix)];
        }

        /// <summary>
        /// Access part of the byte array containing the Register Database Configuration 
        /// </summary>
        /// <param name="reg_nb">Modbus Start Reg Number</param>
        /// <param name="quantity">Number of Registers</param>
        /// <returns>Ref of Database part</returns>
        /// <exception cref="ArgumentOutOfRangeException">Throws if Register Index for Start or Length are out of range;</exception>
        public byte[] GetBytesByNumber(int reg_nb, int quantity)
        {
            int reg_ix = RegisterNumberToIndex(reg_nb);
            return GetBytes(reg_ix, quantity);

        }

        /// <summary>
        /// Set Bytes of Register Database from Big-Endian format (Modbus)
        /// </summary>
        public void SetBytes(byte[] newData)
        {
            // Data shorter than the database fills only the first bytes and leaves the rest
            // unchanged.
            if(newData.Length > byteDB.Length)
            {
                throw new ArgumentOutOfRangeException($"New Data size {newData.Length} out of range for {byteDB.Length}", nameof(newData));
            }
            // Buffer based on Byte Size!
            Buffer.BlockCopy(newData, 0, byteDB , 0, newData.Length);
            
        }

        /// <summary>
        /// Set part of the Register Database Bytes from Big-Endian format (Modbus)
        /// </summary>
        /// <param name="newData">Big-Endian Byte Data</param>
        /// <param name="reg_ix">Register Index</param>
        public void SetBytes(int reg_ix, byte[] newData)
        {
            if (!RegisterIndexExists(reg_ix))
            {
                throw new ArgumentOutOfRangeException($"SetBytes({reg_ix},{newData.Length}) Start Register Index out of range!", nameof(reg_ix));
            }

            // The limit is counted in bytes from the start offset, so the data may cover several
            // registers.
            if (newData.Length > byteDB.Length - toDBIndex(reg_ix))
            {
                throw new ArgumentOutOfRangeException($"New Data size {newData.Length} out of range for {byteDB.Length}", nameof(newData));
            }
            Buffer.BlockCopy(newData, 0, byteDB, toDBIndex(reg_ix), newData.Length);
        }

        /// <summary>
        /// Set part of the Register Database Bytes from Big-Endian format (Modbus)
        /// </summary>
        /// <param name="newData">Big-Endian Byte Data</param>
        /// <param name="reg_nb">Register Number</param>
        public void SetBytesByNumber(int reg_nb, byte[] newData)
        {
            int reg_ix = RegisterNumberToIndex(reg_nb);
            SetBytes(reg_ix, newData);
        }

        /// <summary>
        /// Set Register value by index (little endian, natural machine type!) 
        /// </summary>
        /// <param name="reg_ix">Index of Register to set</param>
        /// <param name="value">Value to set register to</param>
        /// <exception cref="ArgumentOutOfRangeException">Throws, if Register Index does not exist!</exception>
        public void SetRegValueByIndex(int reg_ix, ushort value)
        {
            if (!RegisterIndexExists(reg_ix))
            {
                throw new ArgumentOutOfRangeException($"SetRegValueByIndex({reg_ix}, {value}) Register out of range!", nameof(reg_ix));
            }
            // BitConverter gives host byte order, the same order the Get methods read back.
            byte[] newArr = BitConverter.GetBytes(value);
            // On a byte-register database this writes two bytes and so also changes the next
            // register.
            Array.ConstrainedCopy(newArr, 0, byteDB, toDBIndex(reg_ix), newArr.Length);
        }
        public void SetRegValue(int reg_nb, byte value)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"SetRegValue({reg_nb}, {value}) Register out of range!", nameof(reg_nb));
            }

            // Writes exactly one byte, so on a word database it changes only one half of the word.
            byteDB[toDBIndex(RegisterNumberToIndex(reg_nb))] = value;
        }
        public void SetRegValue(int reg_nb, ushort value)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"SetRegValue({reg_nb}, {value}) Register out of range!", nameof(reg_nb));
            }
            int db_ix = toDBIndex(RegisterNumberToIndex(reg_nb));
            // Both bytes of the word must lie within storage; otherwise this throws instead of
            // writing part of the value.
            if (!hasTypeSizeLength(2, db_ix))
            {

                throw new ArgumentOutOfRangeException($"SetRegValue({reg_nb}) Register size does not match unit type {typeof(ushort)}!", nameof(reg_nb));
            }

            Array.ConstrainedCopy(BitConverter.GetBytes(value), 0, byteDB, toDBIndex(RegisterNumberToIndex(reg_nb)), 2);
        }

        public ushort GetRegValueByIndex(int reg_ix)
        {
            // Converts the index to a number first, because the read methods all take register
            // numbers.
            return GetRegValueUInt16(RegisterIndexToNumber(reg_ix));
        }

        /// <summary>
        /// Access Register Value of any type!
        /// </summary>
        public object GetRegValue(int reg_nb, RegisterUnitType type)
        {
            switch (type)
            {
                case RegisterUnitType.BOOL:
                    // Any non-zero byte reads as true.
                    return Convert.ToBoolean(byteDB[toDBIndex(RegisterNumberToIndex(reg_nb))]);
                case RegisterUnitType.BYTE:
                    return GetRegValueByte(reg_nb);
                case RegisterUnitType.SBYTE:
                    return GetRegValueSByte(reg_nb);
                case RegisterUnitType.INT16:
                    return GetRegValueInt16(reg_nb);
                case RegisterUnitType.INT32:
                    return GetRegValueInt32(reg_nb); 
                case RegisterUnitType.INT64:
                    return GetRegValueInt64(reg_nb); 
                case RegisterUnitType.UINT16:
                    return GetRegValueUInt16(reg_nb);
                case RegisterUnitType.UINT32:
                    return GetRegValueUInt32(reg_nb); 
                case RegisterUnitType.UINT64:
                    return GetRegValueUInt64(reg_nb);
                case RegisterUnitType.FLOAT32:
                    return GetRegValueSingle(reg_nb);
                case RegisterUnitType.FLOAT64:
                    return GetRegValueDouble(reg_nb);
                default:
                    throw new ArgumentException($"Unknown Unit Type {type}", nameof(type));
            }
        }

        /// <summary>
        /// Specified Access Methods for Each Data Type as defined in Bitfield!
        /// Expects Caller to know his Type!
        /// </summary>
        public byte GetRegValueByte(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            return byteDB[toDBIndex(RegisterNumberToIndex(reg_nb))];
        }
        public sbyte GetRegValueSByte(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            return (sbyte)GetRegValueByte(reg_nb);
        }
        public Int16 GetRegValueInt16(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            int db_ix = toDBIndex(RegisterNumberToIndex(reg_nb));
            if (!hasTypeSizeLength(2, db_ix))
            {

                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register size does not match unit type {typeof(ushort)}!", nameof(reg_nb));
            }
            // Read in host byte order, to match how SetRegValue stores words.
            return BitConverter.ToInt16(byteDB, db_ix);
        }
        public UInt16 GetRegValueUInt16(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            int reg_ix = RegisterNumberToIndex(reg_nb);
            int db_ix = toDBIndex(reg_ix);
            if (!hasTypeSizeLength(2, db_ix))
            {

                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register size {byteDB.Length} does not match unit type {typeof(ushort)}! ix = {db_ix}", nameof(reg_nb));
            }
            return BitConverter.ToUInt16(byteDB, db_ix);
        }
        public Int32 GetRegValueInt32(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            // Wide types read consecutive bytes from the register's offset, e.g. Int32 on word
            // register 3 reads bytes 6 to 9.
            return BitConverter.ToInt32(byteDB, toDBIndex(RegisterNumberToIndex(reg_nb)));
        }
        public UInt32 GetRegValueUInt32(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            return BitConverter.ToUInt32(byteDB, toDBIndex(RegisterNumberToIndex(reg_nb)));
        }
        public Int64 GetRegValueInt64(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            return BitConverter.ToInt64(byteDB, toDBIndex(RegisterNumberToIndex(reg_nb)));
        }
        public UInt64 GetRegValueUInt64(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            return BitConverter.ToUInt64(byteDB, toDBIndex(RegisterNumberToIndex(reg_nb)));
        }
        public Single GetRegValueSingle(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            return BitConverter.ToSingle(byteDB, toDBIndex(RegisterNumberToIndex(reg_nb)));
        }
        public Double GetRegValueDouble(int reg_nb)
        {
            if (!RegisterNumberExists(reg_nb))
            {
                throw new ArgumentOutOfRangeException($"GetRegValueXXX({reg_nb}) Register out of range!", nameof(reg_nb));
            }

            return BitConverter.ToDouble(byteDB, toDBIndex(RegisterNumberToIndex(reg_nb)));
        }

        /// <summary>
        /// Reset Modbus Database Values, Depends on configured User Values!
        /// </summary>
        /// <param name="resetType">How to Reset, CUSTOM_VALUES needs confValue</param>
        /// <param name="confValues">User Values</param>
        public void ResetRegisterValues(RegisterResetType resetType, ConfigMbRegValueSet? confValues = null)
        {
            switch (resetType)
            {
                case RegisterResetType.CONFIG:
                    // CONFIG only works with a value set; without one this throws and leaves the
                    // registers unchanged.
                    if (confValues != null)
                    {
                        ResetRegisterValues(confValues);
                    }
                    else
                    {
                        throw new ArgumentNullException($"{nameof(confValues)}");
                    }
                    break;
                case RegisterResetType.DEC:
                    ResetRegisterValuesToDecrement();
                    break;
                case RegisterResetType.INC:
                    ResetRegisterValuesToIncrement();
                    break;
                case RegisterResetType.ALT:
                    ResetRegisterValuesToAlternate();
                    break;
                case RegisterResetType.ON:
                    ResetRegisterValuesToOn();
                    break;
                // Any reset type not listed, including unknown ones, clears everything to zero.
                default:
                    ResetRegisterValuesToZero();
                    break;
            }
        }

        /// <summary>
        /// Configured User Values 
        /// </summary>
        /// <param name="confValues">Configured User Values</param>
        public void ResetRegisterValues(ConfigMbRegValueSet confValues)
        {
            foreach (var userValue in confValues.ValueList)
            {
                // Entries whose start lies outside this database are skipped with a warning, so
                // one bad entry does not stop the others.
                if (!RegisterNumberExists(userValue.Value.StartAddress))
                {
                    LogWarning($"Register Number {userValue.Value.StartAddress} does not exist in current configuration! Min: {MinRegNumber} Max: {MaxRegNumber}");
                    continue;
                }

                // Multi-byte values cannot go into a byte database, so those entries are skipped.
                if (IsByteRegType && (DalvaRia.GetRegisterByteLength(userValue.Value.RegisterType) > 1))
                {
                    LogWarning($"Register Type {userValue.Value.RegisterType} does not match with Byte Type {IsByteRegType}!");
                    continue;
                }

                ConfigMbRegValue val = userValue.Value;
                for (int i = 0; i < val.RegisterCount; i++)
                {
                    // A multi-register value writes each of its registers one after another, using
                    // the numbers the entry reports.
                    ushort regNr = (ushort)val.GetRegNumber(i);
                    if (IsByteRegType)
                    {
                        // Convert.ToByte throws if a slice is above 255.
                        byte newValue = Convert.ToByte(val.GetRegValue(i, val.Value));
                        SetRegValue(regNr, newValue);
                        LogDebug($"Set User Value {val.Value} for Register {regNr} content {newValue}");
                    }
                    else
                    {
                        ushort newValue = val.GetRegValue(i, val.Value);
                        SetRegValue(regNr, newValue);
                        LogDebug($"Set User Value {val.Value} for Register {regNr} content {newValue}");
                    }
                }
            }
        }
  
        /// <summary>
        /// Swap Register Contents as configured (Default: None)
        /// </summary>
        public void SwapRegisterValues(ModbusRegisterSwapType swapType)
        {
            // Bit and byte databases are never swapped.
            if(byteRegCount == 1) { return; } // No need for Bit Registers (Coil, Discrete)

            switch (swapType)
            {
                case ModbusRegisterSwapType.NONE:
                    break;
                case ModbusRegisterSwapType.BYTE:
                    SwapRegisterValuesByBytes();
                    break;
                case ModbusRegisterSwapType.WORD:
                    SwapRegisterValuesByWords();
                    break;
                case ModbusRegisterSwapType.BYTEWORD:
                    SwapRegisterValuesByByteAndWords();
                    break;
                default:
                    break;
            }
        }

        public override string ToString()
        {
            return $"RegisterDB; isByte={isByteRegType} Length {Length} Start {MinRegNumber} End {MaxRegNumber} ";
        }

        /// <summary>
        /// In place Swap Register Contents as configured (Default: None)
        /// </summary>
        protected void SwapRegisterValuesByBytes()
        {
            for (int i = 0; i < this.Length; i++)
            {
                // Reverses the two bytes of each word, e.g. 0x1234 becomes 0x3412.
                ushort val = GetRegValueUInt16(RegisterIndexToNumber(i));
                SetRegValueByIndex(i, System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(val));
            }
        }

        /// <summary>
        /// In Place register word swap
        /// </summary>
        protected void SwapRegisterValuesByWords()
        {
            ushort tmp;
            int j = 0;
            // Swaps neighbouring pairs (0,1), (2,3) and so on. With an odd Length the last
            // register stays in place.
            for (int i = 0; i < this.Length / 2; i++)
            {
                tmp = GetRegValueUInt16(RegisterIndexToNumber(j));
                SetRegValueByIndex(j, GetRegValueUInt16(RegisterIndexToNumber(j + 1)));
                SetRegValueByIndex(j + 1, tmp);
                j += 2;
                if (j > this.Length)
                    break;
            }
        }

        /// <summary>
        /// Swap Register Bytes and Words by Applying Reverse Endianess on all data and then swap words!
        /// E.g. memory organized by high byte and low word
        /// </summary>
        protected void SwapRegisterValuesByByteAndWords()
        {
            // The byte swap runs first, then the word swap, so 32-bit values end up fully
            // reversed: bytes A B C D become D C B A.
            this.SwapRegisterValuesByBytes();
            this.SwapRegisterValuesByWords();
        }

        /// <summary>
        /// In-Place Register Contents Manipulation
        /// 0xFF on bit registers only; Progression on all types for each register byte value!
        /// </summary>
        protected void ResetRegisterValuesToOn()
        {
            // Sets every byte, so each word becomes 0xFFFF.
            for (int i = 0; i < byteDB.Length; i++) byteDB[i] = 0xFF;
        }

        /// <summary>
        /// In-Place Register Contents Manipulation
        /// Decrement on all types for each register by 1; Progression for each 8 bit representation
        /// </summary>
        protected void ResetRegisterValuesToDecrement()
        {
            if(IsByteRegType)
            {
                // Byte databases get the alternating pattern instead of a count.
                ResetRegisterValuesToAlternate();
                return;
            }

            for (int i = 0; i < Length; i++)
            {
                // Counts down to 1, e.g. Length 4 gives 4, 3, 2, 1.
                SetRegValueByIndex(i, (ushort)(Length - i));
            }
        }

        /// <summary>
        /// In-Place Register Contents Manipulation
        /// Increment on all types for each register by 1; Progression for each 8 bit representation
        /// </summary>
        protected void ResetRegisterValuesToIncrement()
        {
            if (IsByteRegType)
            {
                ResetRegisterValuesToAlternate();
                return;
            }

            for (int i = 0; i < Length; i++)
            {
                // Counts up from 1, e.g. 1, 2, 3, 4.
                SetRegValueByIndex(i, (ushort)(i + 1));
            }
        }

        /// <summary>
        /// In-Place Register Contents Manipulation
        /// Alternate on all types for each register by 0x00 and 0xFF; Progression for each 8 bit representation
        /// </summary>
        protected void ResetRegisterValuesToAlternate()
        {
            // The flag is flipped before each write, so the first byte is 0xFF. A word database
            // then reads 0x00FF on a little-endian host.
            UInt16 tmp = 0;
            for (int i = 0; i < byteDB.Length; i++)
            {
                if (tmp == 0x00)
                {
                    tmp = 0xFF;
                }
                else
                {
                    tmp = 0x00;
                }
                byteDB[i] = (byte) tmp;
            }
        }

        /// <summary>
        /// In-Place Register Contents Manipulation
        /// 0x00 on all types for each register; Progression for each 8 bit representation
        /// </summary>
        protected void ResetRegisterValuesToZero()
        {
            Array.Clear(byteDB, 0, byteDB.Length);
        }

        private bool hasTypeSizeLength(RegisterUnitType type, int index)
        {
            switch (type)
            {
                case RegisterUnitType.BOOL:
                case RegisterUnitType.BYTE:
                case RegisterUnitType.SBYTE:
                    return hasTypeSizeLength(1, index);
                case RegisterUnitType.INT16:
                case RegisterUnitType.UINT16:
                    return hasTypeSizeLength(2, index);
                case RegisterUnitType.INT32:
                case RegisterUnitType.UINT32:
                case RegisterUnitType.FLOAT32:
                    return hasTypeSizeLength(4, index);
                case RegisterUnitType.INT64:
                case RegisterUnitType.UINT64:
                case RegisterUnitType.FLOAT64:
                    return hasTypeSizeLength(8, index);
                default:
                    // Should never be reached!
                    throw new ArgumentException($"Register Unit Type {type} not supported!");
            }
        }

        private bool hasTypeSizeLength(int typeSize, int index)
        {
            // True when at least typeSize bytes remain from the byte index, e.g. 20 bytes at index
            // 18 fit a 2-byte type but not a 4-byte one.
            if(byteDB.Length - index < typeSize)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Helper to Calculate Byte Array Index out of specified Register Index
        /// </summary>
        /// <param name="reg_ix">Register Index; no checks performed!</param>
        /// <returns>Byte Index</returns>
        private int toDBIndex(int reg_ix)
        {
            // Word registers take two bytes, e.g. register index 3 starts at byte 6.
            return reg_ix * byteRegCount;
        }

        /// <summary>
        /// Registerdatabase length (Register Count, not bytes!) 
        /// </summary>
        /// <returns>Length of Register Database based on the byte size definition and number of bytes in Database</returns>
        private int getLength()
        {
            // Integer division, so a trailing odd byte in a word database does not count as a
            // register.
            return byteDB.Length / byteRegCount;
        }
    }
}
