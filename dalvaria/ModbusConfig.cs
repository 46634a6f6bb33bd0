/*
 * Describes configured Modbus values and the set that holds them. ConfigMbRegValue stores one
 * value as a double, together with its register table, unit type and start address. It converts
 * that double into the unit's CLR type, splits it into 16-bit register words, checks ranges, steps
 * a simulation value, and builds display text and a color. The register count per unit type comes
 * from DalvaRia.UnitTypeRegisterCount, and it drives EndAddress, the span checks and the word
 * splitting. ConfigMbRegValueSet keeps entries in a dictionary keyed by start address. It finds a
 * register number either by exact start or by falling inside an entry's span, and SetValue and
 * AddValue use that search to refuse starts that land in an existing span.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Drawing;
using lannevex_core_lib;

namespace dalvaria
{

    /// <summary>
    /// Enity representing a Modbus Register for configuration setup.
    /// </summary>
    public class ConfigMbRegValue : ConfigBaseObject
    {
        /// <summary>
        /// Backing store for Value. Every setter path goes through SetValue, so it holds a double
        /// whatever the unit type; the unit type is applied only when a value is read out.
        /// </summary>
        protected double _value;
        /// <summary>
        /// Display texts for a boolean. ToInfoStr and ToBool compare against these exact strings,
        /// so "on" or "ON" don't match.
        /// </summary>
        public const string BoolTrueToStr = "On";
        public const string BoolFalseToStr = "Off";

        public ModbusRegisterType RegisterType { get; set; }
        /// <summary>
        /// Defaults to UINT16 when not given, which sets RegisterCount, the range limits and how
        /// GetRegValue splits the value.
        /// </summary>
        public RegisterUnitType UnitType { get; set; } = RegisterUnitType.UINT16;
        public ushort StartAddress { get; set; }
        public double Value { get => _value; set => SetValue(value); }
        /// <summary>
        /// Wrap bounds for GetSimValue. Both default to 0, and with 0 and 0 every stepped value
        /// wraps back to 0.
        /// </summary>
        public double MaxUserValue { get; set; }
        public double MinUserValue { get; set; }
        /// <summary>
        /// HTML color text for GetColor; when it yields no color, the unit-type color is used
        /// instead.
        /// </summary>
        public string BackColor { get; set; } = string.Empty;
        public int Decimals { get; set; } = 4;

        /// <summary>
        /// The members below derive from UnitType and StartAddress or hold runtime state, and are
        /// left out of JSON, so a saved config keeps only the stored settings.
        /// </summary>
        [JsonIgnore]
        public object MinUnitValue => GetUnitMinValue();
        [JsonIgnore]
        public object MaxUnitValue => GetUnitMaxValue();
        /// <summary>
        /// ByteCount and EndAddress both derive from this per-unit register count.
        /// </summary>
        [JsonIgnore]
        public int RegisterCount => DalvaRia.UnitTypeRegisterCount(UnitType);
        [JsonIgnore]
        public int ByteCount => RegisterCount * sizeof(ushort);
        /// <summary>
        /// Last register the value covers, inclusive. It is an int, so StartAddress 65535 with a
        /// two-register type gives 65536 without wrapping.
        /// </summary>
        [JsonIgnore]
        public int EndAddress => StartAddress + (RegisterCount - 1);

        /// <summary>
        /// Will be used as a temporary value buffer during simulation
        /// </summary>
        [JsonIgnore]
        public double? SimValue { get; set; }


        /// <summary>
        /// Runtime value shown next to the configured one in ToInfoStr; not persisted.
        /// </summary>
        [JsonIgnore]
        public object? CurrentValue { get; set; }

        public ConfigMbRegValue()
        {

            // StartAddress is still 0 here, so the name is Reg_0. Assigning StartAddress
            // afterwards, as object initialisers and JSON loading do, doesn't rename it.
            Name = $"Reg_{StartAddress}";
            SetValue(0);
        }

        public ConfigMbRegValue(ushort start_addr, double value)
        {
            this.StartAddress = start_addr;
            SetValue(value);
            // Name is built after StartAddress is set, so start address 40 gives Reg_40.
            Name = $"Reg_{StartAddress}";
        }

        public ConfigMbRegValue(RegisterUnitType type, ushort start_addr, double value)
        {
            this.UnitType = type;
            this.StartAddress = start_addr;
            SetValue(value);
            Name = $"Reg_{StartAddress}";
        }

        public ConfigMbRegValue(ModbusRegisterType reg_type, RegisterUnitType unit_type, ushort start_addr, double value)
        {
            this.RegisterType = reg_type;
            this.UnitType = unit_type;
            this.StartAddress = start_addr;
            SetValue(value);
            Name = $"Reg_{StartAddress}";
        }

        /// <summary>
        /// Set the Value
        /// </summary>
        public void SetValue(object value)
        {
            _value = Convert.ToDouble(value);
        }

        /// <summary>
        /// Get Value as object type based on UnitType, if value is null then Value will be used for the conversion
        /// </summary>
        /// <param name="value">Value to convert to UnitValue</param>
        public object GetValue(double? value)
        {
            // A null argument falls back to the stored value.
            if (!value.HasValue) value = _value;
            if (value.HasValue)
            {
                // Integer conversions round to the nearest whole number, ties to even, and throw
                // OverflowException when out of range: for BYTE, 2.5 gives 2, 3.5 gives 4 and 256
                // throws.
                switch (UnitType)
                {
                    case RegisterUnitType.BYTE:
                        return Convert.ToByte(value);
                    case RegisterUnitType.SBYTE:
                        return Convert.ToSByte(value);
                    case RegisterUnitType.UINT16:
                        return Convert.ToUInt16(value);
                    case RegisterUnitType.INT16:
                        return Convert.ToInt16(value);
                    case RegisterUnitType.UINT32:
                        return Convert.ToUInt32(value);
                    case RegisterUnitType.INT32:
                        return Convert.ToInt32(value);
                    case RegisterUnitType.UINT64:
                        return Convert.ToUInt64(value);
                    case RegisterUnitType.INT64:
                        return Convert.ToInt64(value);
                    case RegisterUnitType.FLOAT32:
                        return Convert.ToSingle(value);
                    case RegisterUnitType.FLOAT64:
                        return Convert.ToDouble(value);
                    case RegisterUnitType.BOOL:
                        // Any non-zero number converts to true. The result here is a one-byte 0 or
                        // 1, whereas GetValueByUnitType returns a ushort for BOOL.
                        try
                        {
                            bool v = Convert.ToBoolean(value);
                            if (v) return (byte)0x01;
                            else return (byte)0x00;
                        }
                        catch (Exception)
                        {
                            var v = Convert.ToUInt16(value);
                            if (v > 0)
                                return (ushort)0x01;

                            return (ushort)0x00;
                        }
                    default:
                        throw new ArgumentException($"Invalid Unit Type {UnitType}");
                }
            }
            else throw new ArgumentOutOfRangeException("Value is null");
        }


        /// <summary>
        /// Unlike GetValue, this takes any convertible object, such as text, and routes each unit
        /// type through its matching GetValueX helper.
        /// </summary>
        public object GetValueByUnitType(object? value = null)
        {
            // Passing no argument converts the stored Value.
            if (value == null) value = Value;

            if (value != null)
            {
                switch (UnitType)
                {
                    case RegisterUnitType.BYTE:
                        return GetValueByte(value);
                    case RegisterUnitType.SBYTE:
                        return GetValueSByte(value);
                    case RegisterUnitType.UINT16:
                        return GetValueUInt16(value);
                    case RegisterUnitType.INT16:
                        return GetValueInt16(value);
                    case RegisterUnitType.UINT32:
                        return GetValueUInt32(value);
                    case RegisterUnitType.INT32:
                        return GetValueInt32(value);
                    case RegisterUnitType.UINT64:
                        return GetValueUInt64(value);
                    case RegisterUnitType.INT64:
                        return GetValueInt64(value);
                    case RegisterUnitType.FLOAT32:
                        return GetValueSingle(value);
                    case RegisterUnitType.FLOAT64:
                        return GetValueDouble(value);
                    // Text such as "True" parses directly. Text that isn't a boolean, such as "5",
                    // makes ToBoolean throw and is retried as a number, so "5" gives 1 and "0"
                    // gives 0.
                    case RegisterUnitType.BOOL:
                        try
                        {
                            bool v = Convert.ToBoolean(value);
                            if (v) return (ushort)0x01;
                            else return (ushort)0x00;
                        }
                        catch (Exception)
                        {
                            var v = Convert.ToUInt16(value);
                            if (v > 0)
                                return (ushort)0x01;

                            return (ushort)0x00;
                        }
                    default:
                        throw new ArgumentException($"Invalid Unit Type {UnitType}");
                }
            }
            else throw new ArgumentOutOfRangeException(nameof(value));
        }

        /// <summary>
        /// Get the unit type minimum
        /// </summary>
        public object GetUnitMinValue()
        {
            object minvalue;
            switch (UnitType)
            {
                case RegisterUnitType.BYTE:
                    minvalue = byte.MinValue;
                    break;
                case RegisterUnitType.SBYTE:
                    minvalue = sbyte.MinValue;
                    break;
                case RegisterUnitType.UINT16:
                    minvalue = ushort.MinValue;
                    break;
                case RegisterUnitType.INT16:
                    minvalue = short.MinValue;
                    break;
                case RegisterUnitType.UINT32:
                    minvalue = uint.MinValue;
                    break;
                case RegisterUnitType.INT32:
                    minvalue = int.MinValue;
                    break;
                case RegisterUnitType.UINT64:
                    minvalue = ulong.MinValue;
                    break;
                case RegisterUnitType.INT64:
                    minvalue = long.MinValue;
                    break;
                case RegisterUnitType.FLOAT32:
                    minvalue = float.MinValue;
                    break;
                case RegisterUnitType.FLOAT64:
                    minvalue = double.MinValue;
                    break;
                case RegisterUnitType.BOOL:
                    minvalue = 0;
                    break;
                default:
                    throw new ArgumentException($"Invalid Unit Type {UnitType}");
            }
            return minvalue;
        }

        /// <summary>
        /// Gets the Unit Type Max Value for Modbus Value
        /// </summary>
        public object GetUnitMaxValue()
        {
            // Mirrors GetUnitMinValue: BOOL tops out at a boxed int 1, and the float types at
            // their largest finite value.
            object maxvalue;
            switch (UnitType)
            {
                case RegisterUnitType.BYTE:
                    maxvalue = byte.MaxValue;
                    break;
                case RegisterUnitType.SBYTE:
                    maxvalue = sbyte.MaxValue;
                    break;
                case RegisterUnitType.UINT16:
                    maxvalue = ushort.MaxValue;
                    break;
                case RegisterUnitType.INT16:
                    maxvalue = short.MaxValue;
                    break;
                case RegisterUnitType.UINT32:
                    maxvalue = uint.MaxValue;
                    break;
                case RegisterUnitType.INT32:
                    maxvalue = int.MaxValue;
                    break;
                case RegisterUnitType.UINT64:
                    maxvalue = ulong.MaxValue;
                    break;
                case RegisterUnitType.INT64:
                    maxvalue = long.MaxValue;
                    break;
                case RegisterUnitType.FLOAT32:
                    maxvalue = float.MaxValue;
                    break;
                case RegisterUnitType.FLOAT64:
                    maxvalue = double.MaxValue;
                    break;
                case RegisterUnitType.BOOL:
                    maxvalue = 1;
                    break;
                default:
                    throw new ArgumentException($"Invalid Unit Type {UnitType}");
            }
            return maxvalue;
        }


        /// <summary>
        /// Get the Unit Type Dezimals
        /// </summary>
        public int GetUnitDecimals()
        {
            // Integer types always report 0 decimals, so Decimals affects only FLOAT32 and
            // FLOAT64.
            switch (UnitType)
            {
                case RegisterUnitType.FLOAT32:
                case RegisterUnitType.FLOAT64:
                    return Decimals;
                default:
                    return 0;
            }
        }

        public bool IsUnitSingedValue()
        {
            // Only BYTE and the three unsigned integer types count as unsigned; SBYTE, the signed
            // types, both floats and BOOL report true.
            switch (UnitType)
            {
                case RegisterUnitType.BYTE:
                case RegisterUnitType.UINT16:
                case RegisterUnitType.UINT32:
                case RegisterUnitType.UINT64:
                    return false;
                default: return true;
            }
        }


        /// <summary>
        /// Get the value for simulation purpose.
        /// </summary>
        public double GetSimValue()
        {
            // SimValue is seeded from Value on the first call only. Later calls step on from the
            // previous result, so changing Value has no effect on the sequence until SimValue is
            // set back to null.
            if (SimValue == null) SimValue = Value;
            switch (UnitType)
            {
                case RegisterUnitType.BOOL:
                    // BOOL alternates: a value above 0 becomes 0, anything else becomes 1.
                    SimValue = SimValue > 0 ? 0 : 1;
                    break;
                case RegisterUnitType.BYTE:
                case RegisterUnitType.SBYTE:
                case RegisterUnitType.UINT16:
                case RegisterUnitType.INT16:
                case RegisterUnitType.UINT32:
                case RegisterUnitType.INT32:
                case RegisterUnitType.UINT64:
                case RegisterUnitType.INT64:
                case RegisterUnitType.FLOAT32:
                case RegisterUnitType.FLOAT64:
                    // Steps by 1 and wraps. With MinUserValue 0, MaxUserValue 3 and Value 2,
                    // successive calls return 3, 0, 1, 2, 3. A start below the minimum is lifted
                    // to it, so Value -5 gives 0 on the first call.
                    SimValue++;
                    if (SimValue > MaxUserValue) SimValue = MinUserValue;
                    if (SimValue < MinUserValue) SimValue = MinUserValue;
                    break;
                default:
                    throw new ArgumentException("Invalid Unit Type " + UnitType.ToString());
            }
            return (double)SimValue;
        }

        /// <summary>
        /// These helpers wrap Convert, so each rounds and range-checks as GetValue does and throws
        /// on text that doesn't parse.
        /// </summary>
        public byte GetValueByte(object value)
        {
            return Convert.ToByte(value);
        }

        public sbyte GetValueSByte(object value)
        {
            return Convert.ToSByte(value);
        }

        public Int16 GetValueInt16(object value)
        {
            return Convert.ToInt16(value);
        }

        public UInt16 GetValueUInt16(object value)
        {
            return Convert.ToUInt16(value);
        }

        public Int32 GetValueInt32(object value)
        {
            return Convert.ToInt32(value);
        }

        public UInt32 GetValueUInt32(object value)
        {
            return Convert.ToUInt32(value);
        }

        public Int64 GetValueInt64(object value)
        {
            return Convert.ToInt64(value);
        }

        public UInt64 GetValueUInt64(object value)
        {
            return Convert.ToUInt64(value);
        }

        public float GetValueSingle(object value)
        {
            return Convert.ToSingle(value);
        }

        public double GetValueDouble(object value)
        {
            return Convert.ToDouble(value);
        }

        /// <exception cref="ArgumentException"></exception>
        public UInt16 GetRegValue(int reg_nb, double sval)
        {
            // Returns one 16-bit word of the value's bytes in host byte order. On a little-endian
            // machine a UINT32 of 0x12345678 is laid out 78 56 34 12, so reg_nb 0 gives 0x5678 and
            // reg_nb 1 gives 0x1234.
            UInt16 retNum = 0;

            // A reg_nb at or above the register count throws before any conversion. A negative
            // index isn't rejected here; it ends in the catch below and returns 0.
            if (reg_nb >= RegisterCount)
            {
                throw new ArgumentException($"Invalid Register number {reg_nb} for Unit Type {UnitType} Max {RegisterCount}");
            }
            try
            {
                byte[] bytearr;

                switch (UnitType)
                {
                    case RegisterUnitType.BOOL:
                        bytearr = BitConverter.GetBytes(GetValueUInt16(sval));
                        break;
                    case RegisterUnitType.BYTE:
                        // BYTE and SBYTE are widened to a two-byte Int16 so there are always two
                        // bytes to read; SBYTE -1 becomes FF FF.
                        bytearr = BitConverter.GetBytes((Int16)GetValueByte(sval));
                        break;
                    case RegisterUnitType.SBYTE:
                        bytearr = BitConverter.GetBytes((Int16)GetValueSByte(sval));
                        break;
                    case RegisterUnitType.UINT16:
                        bytearr = BitConverter.GetBytes(GetValueUInt16(sval));
                        break;
                    case RegisterUnitType.INT16:
                        bytearr = BitConverter.GetBytes(GetValueInt16(sval));
                        break;
                    case RegisterUnitType.UINT32:
                        bytearr = BitConverter.GetBytes(GetValueUInt32(sval));
                        break;
                    case RegisterUnitType.INT32:
                        bytearr = BitConverter.GetBytes(GetValueInt32(sval));
                        break;
                    case RegisterUnitType.UINT64:
                        bytearr = BitConverter.GetBytes(GetValueUInt64(sval));
                        break;
                    case RegisterUnitType.INT64:
                        bytearr = BitConverter.GetBytes(GetValueInt64(sval));
                        break;
                    case RegisterUnitType.FLOAT32:
                        bytearr = BitConverter.GetBytes(GetValueSingle(sval));
                        break;
                    case RegisterUnitType.FLOAT64:
                        bytearr = BitConverter.GetBytes(GetValueDouble(sval));
                        break;
                    default:
                        throw new ArgumentException("Invalid Unit Type " + UnitType.ToString());

                }
                // reg_nb * 2 is the byte offset of the word. Any exception inside the try is
                // swallowed and the method returns 0, whether from an overflowing conversion, an
                // unknown unit type or an offset past the end of the bytes.
                retNum = BitConverter.ToUInt16(bytearr, reg_nb * 2);
            }
            catch (Exception) { }

            return retNum;
        }

        public int GetRegNumber(int reg_nb)
        {
            // Absolute register number of the reg_nb-th word: StartAddress 100 and reg_nb 1 give
            // 101.
            return StartAddress + reg_nb;
        }

        public bool RegisterNumberInRange(int reg_nb)
        {
            // Both ends are inclusive: with StartAddress 100 and a two-register type, 100 and 101
            // are in range and 102 is not.
            if (reg_nb >= StartAddress &&
                reg_nb <= EndAddress) return true;

            return false;
        }


        public bool ValidateUnitValueInRange(object value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            // Everything is compared as a double, so a value past the unit's limits, such as 70000
            // for UINT16 or -1 for BYTE, returns false.
            double dval = Convert.ToDouble(value);
            double min = Convert.ToDouble(MinUnitValue);
            double max = Convert.ToDouble(MaxUnitValue);

            if (dval < min || dval > max)
            {
                return false;
            }
            return true;
        }

        public System.Drawing.Color GetColor()
        {
            // FromHtml returns an empty color for an empty string, which is the BackColor default,
            // and that case falls back to the unit-type color.
            var retcol = System.Drawing.ColorTranslator.FromHtml(BackColor);
            if (retcol.IsEmpty)
                retcol = GetColorByUnitType();

            return retcol;
        }

        public System.Drawing.Color GetColorByUnitType()
        {
            switch (UnitType)
            {
                case RegisterUnitType.INT16:
                case RegisterUnitType.UINT16:
                    return Color.Aqua;
                case RegisterUnitType.INT32:
                case RegisterUnitType.UINT32:
                    return Color.Coral;
                case RegisterUnitType.INT64:
                case RegisterUnitType.UINT64:
                    return Color.Crimson;
                case RegisterUnitType.FLOAT32:
                case RegisterUnitType.FLOAT64:
                    return Color.BlueViolet;
                // The default label shares the BOOL case, so BYTE and SBYTE also get LightBlue.
                default:
                case RegisterUnitType.BOOL:
                    return Color.LightBlue;
            }
        }

        public string UniqueStr()
        {
            // Register type is part of the key, so the same start address in two register tables
            // gives two different strings.
            return $"{RegisterType}_{StartAddress}";
        }

        public string ToInfoStr(Object? currentValue)
        {
            string info;

            // Each word below comes from GetRegValue and is turned back into bytes by BitConverter
            // in host byte order, so on a little-endian machine the word 0x1234 prints as 3412.
            // The closing line names that order.
            info = $"{Name}\n" +
                   $"({RegisterType}:{UnitType})\n" +
                   $"Reg. Span[{RegisterCount}]: {StartAddress} - {EndAddress}\n" +
                   $"Config Value : {Value}\nHex: ";

            for (int n = 0; n < RegisterCount; n++)
            {
                byte[] bytearr;
                bytearr = BitConverter.GetBytes(GetRegValue(n, Value));

                info += BitConverter.ToString(bytearr).Replace("-", "") + " ";
            }

            info += $"\nActual Value : {currentValue}\nHex: ";
            // A null currentValue (nothing read yet) leaves the hex section empty. The "On" and
            // "Off" texts are shown as a single boolean byte instead of register words.
            if (currentValue?.ToString() == BoolTrueToStr)
            {
                info += "01";
            }
            else
            if (currentValue?.ToString() == BoolFalseToStr)
            {
                info += "00";
            }
            else if (currentValue != null)
            {
                try
                {
                    for (int n = 0; n < RegisterCount; n++)
                    {
                        byte[] bytearr;
                        bytearr = BitConverter.GetBytes(GetRegValue(n, Convert.ToDouble(currentValue)));

                        info += BitConverter.ToString(bytearr).Replace("-", "") + " ";
                    }
                }
                catch (Exception) { }
            }


            if (BitConverter.IsLittleEndian)
            {
                info += "\nLittle Endian";
            }
            else
            {
                info += "\nBig Endian";
            }

            return info;
        }


        public ConfigMbRegValue ShallowCopy()
        {
            // Both copies use MemberwiseClone. The value-type and string members need no further
            // copying, but an object held in CurrentValue is shared between the source and the
            // copy.
            return (ConfigMbRegValue)this.MemberwiseClone();
        }

        public ConfigMbRegValue DeepCopy()
        {
            return (ConfigMbRegValue)this.MemberwiseClone();
        }

        private bool ToBool(string value)
        {
            // Only the exact On text maps to true; Off and any other text map to false.
            if (value == BoolFalseToStr) return false;
            if (value == BoolTrueToStr) return true;
            return false;
        }
    }


    public class ConfigMbRegValueSet : ConfigBaseObject
    {
        /// <summary>
        /// Keyed by each entry's StartAddress, so an entry spanning several registers is stored
        /// once, under its first address.
        /// </summary>
        public IDictionary<UInt16, ConfigMbRegValue> ValueList { get; set; }

        public int Count => ValueList.Count;

        public ConfigMbRegValueSet()
        {

            ValueList = new Dictionary<UInt16, ConfigMbRegValue>();
        }

        public void Clear()
        {
            ValueList.Clear();
        }

        public bool ValueExists(UInt16 reg_nr)
        {
            return ValueList.ContainsKey(reg_nr);
        }

        /// <summary>
        /// Sets the modbus register value, if the adddress does not exists then it will be added. 
        /// Use AddValue() if you want to make sure that no exising address is attempted to be added.
        /// </summary>
        public bool SetValue(ConfigMbRegValue value)
        {
            try
            {

                // An entry stored at the same start address is replaced outright, even when the
                // new one has a different unit type and span.
                if (ValueList.ContainsKey(value.StartAddress))
                {
                    ValueList[value.StartAddress] = value;
                    return true;
                }
                else
                if (SearchValue(value.StartAddress) == null)
                {
                    // Otherwise the entry is added only when no existing span covers its start
                    // address. Only that start is tested; the new entry's own span isn't checked
                    // against later starts.
                    ValueList.Add(value.StartAddress, value);
                    return true;
                }
            }
            catch (Exception)
            {

            }
            // Reached when the start lies inside another entry's span, or when an exception was
            // caught, such as for a null value.
            return false;
        }

        public bool AddValue(ConfigMbRegValue value)
        {
            // Unlike SetValue, an existing entry is never replaced. With an entry at 100 spanning
            // 100-101, a start of 100 or 101 returns false and 102 is added. A null value throws
            // here.
            if (SearchValue(value.StartAddress) != null) return false;

            ValueList.Add(value.StartAddress, value);
            return true;

        }

        /// <summary>
        /// Get the value by start address. Note: If value does not exists null will be returned.
        /// </summary>
        public ConfigMbRegValue? GetValue(UInt16 reg_nb, bool exactMatch = true)
        {
            // Exact mode finds an entry only by its start address. With exactMatch false, an
            // address inside a span, such as 101 for an entry at 100-101, also finds it.
            if (exactMatch)
            {
                if (ValueList.ContainsKey(reg_nb))
                    return ValueList[reg_nb];
            }
            else
                return SearchValue(reg_nb);

            return null;
        }

        public bool Remove(ConfigMbRegValue value)
        {
            return Remove(value.StartAddress);
        }


        public bool Remove(UInt16 start_addr)
        {
            // Only a start address removes anything; an address inside a span returns false.
            return ValueList.Remove(start_addr);
        }

        /// <summary>
        ///  Search for a value by exact match for start address or in its address range if (reg_nb is between start and end span)
        /// </summary>
        public ConfigMbRegValue? SearchValue(UInt16 reg_nb)
        {
            if (ValueList.ContainsKey(reg_nb)) return ValueList[reg_nb];
            // Falls back to a linear scan in dictionary enumeration order and returns the first
            // entry whose span covers reg_nb.
            foreach (var item in ValueList)
            {
                if (item.Value.RegisterNumberInRange(reg_nb)) return item.Value;
            }
            return null;
        }

        public ConfigMbRegValueSet ShallowCopy()
        {
            // The clone shares the same ValueList instance, so adding or removing on either set
            // changes both.
            return (ConfigMbRegValueSet)this.MemberwiseClone();
        }

        public ConfigMbRegValueSet DeepCopy()
        {
            var cf = (ConfigMbRegValueSet)this.MemberwiseClone();

            // The copy always gets a plain Dictionary, whatever IDictionary the source held.
            // Entries are re-added through AddValue and its false result is ignored, so an entry
            // whose start lies in an earlier-added span is left out.
            cf.ValueList = new Dictionary<UInt16, ConfigMbRegValue>();
            foreach (var item in ValueList)
            {
                cf.AddValue(item.Value.DeepCopy());
            }
            return cf;
        }
    }
}
