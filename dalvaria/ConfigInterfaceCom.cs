/*
 * Holds serial-port settings using the System.IO.Ports enums for parity, stop bits and handshake,
 * defaulting to COM1 at 9600 baud, 8 data bits, no parity, one stop bit and no flow control.
 * GetUID packs the line settings into a string but leaves out both timeouts, while IsSameConfig
 * compares them as well. Two instances can therefore share a UID yet not count as the same config.
 * ToString gives a short readable summary, and both copy methods use MemberwiseClone.
 */
using System.IO.Ports;
using System.Text.Json.Serialization;
using lannevex_core_lib;

namespace dalvaria
{
    public class ConfigInterfaceCom : lannevex_core_lib.ConfigBaseObject 
    {  
        public string PortName {get; set;}
        public int BaudRate {get; set; }
        public Parity ParityBit {get; set;}
        public StopBits StopBit {get; set; }
        public int DataBit {get; set;}

        public Handshake FlowControl {get; set;}
        public bool Rs485 {get; set; }
        public bool Rs485Auto {get; set; }

        /// <summary>
        /// Not set by the constructor, so it starts at 0; ConfigInterface.InterFrameTimeout returns
        /// this value when the interface type is COM.
        /// </summary>
        public int InterFrameTimeout {get; set;}
        public int InterCharTimeout {get; set; }

        public ConfigInterfaceCom(string name = "ConfigCom")
            : base(name)
        {
            PortName = "COM1";
            BaudRate = 9600;
            ParityBit = Parity.None;
            StopBit = StopBits.One;
            DataBit = 8;
            FlowControl = Handshake.None;
            Rs485 = false;
            Rs485Auto = true;
        }

        public override string GetUID()
        {
            // Each value follows a one-letter tag. Enums appear by name and bools as True or
            // False, so the defaults give "COMCOM1B9600PNoneSOneD8FNoneRFalserTrue".
            return $"COM{this.PortName}B{this.BaudRate}P{this.ParityBit}S{this.StopBit}D{this.DataBit}F{this.FlowControl}R{this.Rs485}r{this.Rs485Auto}";
        }

        /// <summary>
        /// Compares every setting, the two timeouts included.
        /// </summary>
        public bool IsSameConfig(ConfigInterfaceCom other)
        {
            if (other == null)
            {
                return false;
            }

            if (PortName != other.PortName)
            {
                return false;
            }

            if (BaudRate != other.BaudRate)
            {
                return false;
            }

            if (ParityBit != other.ParityBit)
            {
                return false;
            }

            if (StopBit != other.StopBit)
            {
                return false;
            }

            if (DataBit != other.DataBit)
            {
                return false;
            }

            if (FlowControl != other.FlowControl)
            {
                return false;
            }

            if (Rs485 != other.Rs485)
            {
                return false;
            }

            if (Rs485Auto != other.Rs485Auto)
            {
                return false;
            }

            if (InterFrameTimeout != other.InterFrameTimeout)
            {
                return false;
            }

            if (InterCharTimeout != other.InterCharTimeout)
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            // Stop bits are cast to int, so One prints 1, Two 2 and OnePointFive 3; the defaults
            // give "COM1: 9600 8 None 1 (Flow Control: None)".
            return $"{PortName}: {BaudRate} {DataBit} {ParityBit} {(int)StopBit} (Flow Control: {FlowControl})";
        }

        /// <summary>
        /// Conduct a shalow copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigInterfaceCom ShallowCopy()
        {
            return ((ConfigInterfaceCom)this.MemberwiseClone());
        }

        /// <summary>
        /// Conduct a shalow copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigInterfaceCom DeepCopy()
        {
            // there are no reference type here, can use same shallow copy
            return ((ConfigInterfaceCom)this.MemberwiseClone());
        }
    }
}
