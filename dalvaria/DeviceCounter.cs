/*
 * Keeps message statistics for one Modbus device. It tracks direction counts (received,
 * transmitted), kind counts (read, write, other), and error and exception counts. It also holds a
 * table of per-register-type counters that the device links in. UpdateCounter forwards each read
 * or write to the linked counter for that type, if there is one, and then counts it at device
 * level. ResetCounter clears both levels.
 */
using System;

using lannevex_core_lib;

namespace dalvaria
{
    public class DeviceCounter
    {
        public uint RxMsg;
        public uint TxMsg;
        public uint WriteMsg;
        public uint ReadMsg;
        public uint OtherMsg;
        public uint Errors;
        public uint Exceptions;

        /// <summary>
        /// Starts empty, and a type's entry exists only after SetRegisterDBRef. Until then, the
        /// matching property below throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<ModbusRegisterType, RegisterDBCounter> regCounter = new Dictionary<ModbusRegisterType, RegisterDBCounter>();

        public RegisterDBCounter Holding { get => regCounter[ModbusRegisterType.HOLDING]; }
        public RegisterDBCounter Input { get => regCounter[ModbusRegisterType.INPUT]; }
        public RegisterDBCounter Coil { get => regCounter[ModbusRegisterType.COIL]; }
        public RegisterDBCounter Discrete { get => regCounter[ModbusRegisterType.DISCRETE]; }

        public DeviceCounter()
        {
        }

        public void SetRegisterDBRef(ModbusRegisterType type, RegisterDBCounter counter)
        {
            // Only the four table types are accepted, and any other value, such as UNDEFINED,
            // throws. Linking a type a second time replaces the earlier counter.
            switch (type)
            {
                case ModbusRegisterType.HOLDING:
                    regCounter[ModbusRegisterType.HOLDING] = counter;
                    break;
                case ModbusRegisterType.INPUT:
                    regCounter[ModbusRegisterType.INPUT] = counter;
                    break;
                case ModbusRegisterType.COIL:
                    regCounter[ModbusRegisterType.COIL] = counter;
                    break;
                case ModbusRegisterType.DISCRETE:
                    regCounter[ModbusRegisterType.DISCRETE] = counter;
                    break;
                default:
                    throw new ArgumentException($"Register Type {type} not supported!");
            }
        }

        public void UpdateCounter(ModbusRegisterType type, bool isWrite, bool other)
        {
            if (regCounter.ContainsKey(type))
            {
                regCounter[type].UpdateCounterReadWrite(isWrite);
            }
            UpdateCounterReadWrite(isWrite, other);
        }

        public void UpdateCounterReadWrite(bool isWrite, bool other)
        {
            // The other flag takes precedence over isWrite, so a call with both set to true raises
            // only OtherMsg.
            if (other)
            {
                OtherMsg++;
                return;
            }
            if (isWrite)
            {
                WriteMsg++;
            }
            else
            {
                ReadMsg++;
            }
        }

        public void UpdateCounterRxTx(bool isRx, ModbusStatusCode status)
        {
            // Direction is counted for every message whatever its status. A status of EXCEPTION
            // raises both Errors and Exceptions, and any other non-OK status raises Errors alone.
            if (status != ModbusStatusCode.OK)
            {
                Errors++;
                if (status == ModbusStatusCode.EXCEPTION)
                {
                    Exceptions++;
                }
            }
            if (isRx)
            {
                RxMsg++;
            }
            else
            {
                TxMsg++;
            }
        }

        public void ResetCounter(bool all = true)
        {
            RxMsg = TxMsg = ReadMsg = WriteMsg = OtherMsg = 0;
            // Only the register types set by SetRegisterDBRef have a counter to reset.
            foreach (RegisterDBCounter counter in regCounter.Values)
            {
                counter.ResetCounter(all);
            }
            // With all set to false, the error and exception totals survive the reset while the
            // message counts go back to zero.
            if (all)
            {
                Errors = Exceptions = 0;
            }
        }

        public override string ToString()
        {
            return $"[Rx {RxMsg} | Tx {TxMsg}] [Read {ReadMsg} | Write {WriteMsg} | Other {OtherMsg}] [Errors {Errors} | Exceptions {Exceptions}]";
        }
    }
}
