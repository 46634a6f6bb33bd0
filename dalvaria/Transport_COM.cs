/*
 * Serial-line Modbus transport built on SerialPort. Init copies the line settings from the
 * interface configuration and derives the frame-gap timing. Init must run before Open, which opens
 * the port and discards any stale input. RecieveRaw collects one frame by polling at the
 * inter-frame interval and treating a silent poll as the end of the frame. TransmitRaw writes a
 * frame at once. Failures are reported through the status code and text rather than by throwing.
 */
using System;
using System.IO.Ports;
using System.Threading;
using lannevex_core_lib;

namespace dalvaria
{
    public class Transport_COM : Transport, ITransport
    {
        protected SerialPort    serialPort;

        /// <summary>
        /// Inter-character and inter-frame gaps in microseconds. mb_recv rounds the inter-frame
        /// value up to whole milliseconds.
        /// </summary>
        protected int interchar_T1_5;
        protected int interframe_T3_5;
        protected ConfigInterfaceCom comConfig
        {
            get { return intfConfig.Com; }
            set {  }
        }

        public Transport_COM ( ConfigInterface config, bool isclient, Logger log) : base (config, isclient, log, "TpCOM" )
        {
            serialPort = new SerialPort();
        }

        public override ModbusStatusCode Init()
        {
            SetStatusStr(ModbusStatusCode.OK, string.Empty);
            serialPort.PortName = comConfig.PortName;
            serialPort.BaudRate = comConfig.BaudRate;
            serialPort.Parity   = comConfig.ParityBit;
            serialPort.StopBits = comConfig.StopBit;
            serialPort.DataBits = comConfig.DataBit;
            serialPort.Handshake = comConfig.FlowControl;

            // Above 19200 baud fixed gaps are used. At or below it the gaps scale with the baud
            // rate. For example, 9600 baud gives 15000000/9600 = 1562 µs and 35000000/9600 = 3645
            // µs.
            if (serialPort.BaudRate > 19200)
            {
                interchar_T1_5 = 750;
                interframe_T3_5 = 1750;
            }
            else
            {
                /* For less than 19200 it would have to wait 12 bit for one character so interchar limit along at 1750 usec or 35 bit time */
                /* Default modbus Serial communication init is 9600, 8E1 */
                interchar_T1_5 = (15000000 / serialPort.BaudRate);
                interframe_T3_5 = (35000000 / serialPort.BaudRate);
            }

            // These short port timeouts bound a single blocking read or write. The overall receive
            // wait is controlled by mb_recv's polling.
            serialPort.ReadTimeout = 100;
            serialPort.WriteTimeout = 100;

            return ModbusStatusCode.OK;
        }

        public override ModbusStatusCode Open()
        {
            ClearStatus();
            try {
                // A port left open is closed first so that Open always begins from a closed port.
                if ( IsOpen())
                {
                    LogWarning("Serial Port " + comConfig.PortName + " not closed while opening!");
                    serialPort.Close();
                }

                serialPort.Open();

                // Bytes that arrived before opening are dropped so they cannot be taken as the
                // start of the first frame.
                serialPort.DiscardInBuffer();
                _isconnected = serialPort.IsOpen;
                if (_isconnected == false)
                {
                    serialPort.Close();
                    return SetStatusStr( ModbusStatusCode.DEV_NOTREADY,
                            $"Failed to open Serial Port {comConfig.PortName}!"
                            );
                 }
            }
            catch (System.IO.FileNotFoundException err)
            {
                LogException("Open", err, true);
                serialPort.Close();
                return SetStatusStr( ModbusStatusCode.DEV_NOTREADY, err.Message);
            }
            catch (System.IO.IOException err)
            {
                LogException("Open", err, true);
                serialPort.Close();
                return SetStatusStr(ModbusStatusCode.DEV_NOTREADY, err.Message);
            }
            catch (Exception err)
            {
                LogException("Open", err, false);
                serialPort.Close();
                return SetStatusStr(ModbusStatusCode.EXCEPTION, err.Message);
            }

            return ModbusStatusCode.OK;
        }

        public override ModbusStatusCode Close()
        {
            serialPort.Close();
            _isconnected = serialPort.IsOpen;
            return ModbusStatusCode.OK;
        }

        /// <summary>
        /// Refreshes the cached flag from the port on every call, so the base class's IsOpen checks
        /// follow the real port state.
        /// </summary>
        public override bool IsOpen()
        {
            _isconnected = serialPort.IsOpen;
            return _isconnected;
        }

        /// <summary>
        /// Returns the number of bytes that were waiting and discarded.
        /// </summary>
        public override int FlushRx()
        {
            int flushed = serialPort.BytesToRead;
            if (flushed > 0)
            {
                LogWarning("FlushRX " + flushed + " Bytes!");
            }

            serialPort.DiscardInBuffer();
            return flushed;
        }

        /// <summary>
        /// Returns null with DEV_NOTREADY when the port is closed. On a timeout or an oversized
        /// frame it returns null with the status set by mb_recv. On an unexpected exception it
        /// returns null with EXCEPTION.
        /// </summary>
        public override byte[] RecieveRaw(int timeout, int minLength)
        {
            if (IsOpen() == false)
            {
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Serial Port " + serialPort.PortName + " closed!");
                return null;
            }
            SetStatusStr(ModbusStatusCode.OK, String.Empty);

            try
            {
                byte[] rxbuf = mb_recv(timeout, minLength);

                if (rxbuf == null)
                {
                    return null;
                }

                if (LogTxRx)
                {
                    LogInfo("Rx: " + DalvaRia.ToHexString( rxbuf));
                }

                return rxbuf;

            }
            catch (Exception err)
            {
                LogException("Receive: ", err, false);
                SetStatusStr(ModbusStatusCode.EXCEPTION, err.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns the number of bytes written, which is always the full array, or -1 with
        /// DEV_NOTREADY or EXCEPTION status. The write is not confirmed by any reply.
        /// </summary>
        public override int TransmitRaw(byte[] data)
        {
            int count = 0;
            if ( IsOpen() == false)
            {
                SetStatusStr( ModbusStatusCode.DEV_NOTREADY, "Serial Port " + serialPort.PortName + " closed!");
                return -1;
            }

            SetStatusStr(ModbusStatusCode.OK, String.Empty);

            _transmitting = true;

            /* Write to Serial port, do not wait for confirmation */
            try
            {
                serialPort.Write(data, 0, data.Length);
                count = data.Length;
                if (LogTxRx)
                {
                    LogInfo("Tx: " + DalvaRia.ToHexString(data));
                }
            }
            catch (InvalidOperationException err)
            {
                LogException("TransmitRaw", err, true);
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, err.Message);
                count = -1;
            }
            catch (Exception err)
            {
                LogException("TransmitRaw", err, false);
                SetStatusStr(ModbusStatusCode.EXCEPTION, err.Message);
                count = -1;
            }
            _transmitting = false;

            return count;
        }

        public override string ToString()
        {
            return (base.ToString() + " " +
                $"[{comConfig.PortName}] {comConfig.DataBit}:{comConfig.ParityBit}:{comConfig.StopBit}");
        }

        private byte[] recv(int timeout, int length)
        {

            int rt = timeout / 10;
            byte[] rxbuf = new byte[260];
            int rxindex = 0;
            int rxExpect = length;
            int rtcount = 1;
            int rti = 0;

            if ( rt> 0)
            {
                rtcount = timeout / rt;
            }

            _receiving = true;

            while (rti<rtcount)
            {
                while ( serialPort.BytesToRead > 0)
                {
                    LogDebug($"RX[{rti}] index {rxindex} exp {rxExpect}, Available {serialPort.BytesToRead}!");
                    int space = rxbuf.Length - rxindex;
                    if (space <= 0)
                    {
                        int flushed = FlushRx();
                        _receiving = false;
                        SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Frame exceeds {rxbuf.Length} Bytes, {flushed} Bytes discarded!");
                        return null;
                    }
                    int recvlen = serialPort.Read(rxbuf, rxindex, Math.Min(rxExpect, space));
                    rxindex += recvlen;
                }

                if ( rxindex > rxExpect && serialPort.BytesToRead == 0)
                {
                    _receiving = false;
                    Array.Resize(ref rxbuf, rxindex);
                    SetStatusStr(ModbusStatusCode.OK, $"{rxbuf.Length} Bytes Recived!");
                    return rxbuf;
                }

                LogDebug($"RX[{rti}] nothing recv {rxbuf.Length} something still available {serialPort.BytesToRead} to received yet go for sleep!");
                Thread.Sleep(rt);
                rti++;
            }

            SetStatusStr(ModbusStatusCode.TIMEOUT, $"Timeout: {rxindex} Bytes Recived in {timeout} ms");
            _receiving = false;
            return null;
        }

        /// <summary>
        /// Polls every rt ms, giving timeout/rt polls in total. Each poll drains all waiting bytes
        /// into a 256-byte buffer, the largest Modbus RTU frame. The frame is complete when at
        /// least the expected count has arrived and nothing more is waiting. For example, at 9600
        /// baud rt is 4 and a 1000 ms timeout gives 250 polls. With length 8, a poll that finds 5
        /// bytes waits, and the next finds 3 more and returns 8 bytes.
        /// </summary>
        private byte[] mb_recv(int timeout, int length)
        {

            int rt = (interframe_T3_5+999)/ 1000;
            byte[] rxbuf = new byte[256];
            int rxindex = 0;
            int rxExpect = length;
            int rtcount = 1;
            int rti = 0;

            if (rt > 0)
            {
                // A timeout shorter than rt gives zero polls, so the call returns TIMEOUT at once.
                // For example, 1 ms at rt 2 gives 1/2 = 0.
                rtcount = timeout / rt;
            }

            _receiving = true;

            while (rti < rtcount)
            {
                while (serialPort.BytesToRead > 0)
                {
                    LogDebug($"RX[{rti}] index {rxindex} exp {rxExpect}, Available {serialPort.BytesToRead}!");
                    // The expected length grows to the largest count seen waiting, so a reply
                    // longer than minLength is read whole before the silence check.
                    if (rxExpect < serialPort.BytesToRead)
                    {
                        rxExpect = serialPort.BytesToRead;
                    }
                    int space = rxbuf.Length - rxindex;
                    // More than 256 bytes cannot be one frame. The rest is flushed and FRAME_ERROR
                    // is reported, so the next call starts at a clean boundary.
                    if (space <= 0)
                    {
                        int flushed = FlushRx();
                        _receiving = false;
                        SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Frame exceeds {rxbuf.Length} Bytes, {flushed} Bytes discarded!");
                        return null;
                    }
                    int recvlen = serialPort.Read(rxbuf, rxindex, Math.Min(rxExpect, space));
                    rxindex += recvlen;
                }

                if (rxindex >= rxExpect && serialPort.BytesToRead == 0)
                {
                    _receiving = false;
                    Array.Resize(ref rxbuf, rxindex);
                    SetStatusStr(ModbusStatusCode.OK, $"{rxbuf.Length} Bytes Recived!");
                    return rxbuf;
                }
                Thread.Sleep(rt);
                rti++;
            }

            SetStatusStr(ModbusStatusCode.TIMEOUT, $"Timeout: {rxindex} Bytes Recived in {timeout} ms");
            _receiving = false;
            return null;
        }

    }
}
