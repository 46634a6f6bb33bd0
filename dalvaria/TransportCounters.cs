/*
 * Collects statistics for one transport: message and error counts, connection events, the last
 * status and message times, and round-trip times in milliseconds. UpdateTxRxCounter records each
 * sent or received message, stamps its time and sorts non-OK statuses into error categories. On
 * receive it also measures the gap since the last send. UpdateConnectionCounter tracks connects
 * and disconnects. The reset methods clear these in three nested levels.
 */
using System;
using System.Linq;

namespace dalvaria
{
    public class TransportCounters
    {
        private DateTime connectStatusModifiedTime = DateTime.Now;
        DateTime lastTxMsgTime = DateTime.Now;
        DateTime lastRxMsgTime = DateTime.Now;

        /// <summary>
        /// Round-trip minimum and maximum use -1 to mean no sample yet, and the average is 0 until
        /// the first sample.
        /// </summary>
        private int roundTripCurrent = -1;
        private int roundTripMin = -1;
        private int roundTripMax = -1;
        private uint roundTripAvg = 0;     //< Average round trip time in milliseconds (not counting timeouts).
        private UInt64 roundTripSum = 0;   //< Sum of round trip times in milliseconds
        private UInt64 roundTripCount = 0; //< Counter of measured round trips (not counting timeouts).

        public uint TxMsg = 0;
        public uint RxMsg = 0;
        public uint TxError = 0;
        public uint RxError = 0;
        public uint Timeouts = 0;
        public uint ProtocolExceptions = 0;
        public uint FrameError = 0;      /// <summary> number of wrong frame, length to short.</summary>
        public uint CrcError = 0;   /// <summary> number of frames dut to wrong CRC.</summary>
        public uint SequenceError = 0;    /// <summary> number of answers from slave that havn't correspond to the right request or that are out of sequence. Inly used in client mode</summary>
        public uint ProtocolError = 0;
        public uint ConnectError = 0;
        public bool IsConnected = false;
        public uint CurrentConnects = 0;
        public uint Connects = 0;
        public uint Disconnects = 0;
        public ModbusStatusCode LastError = ModbusStatusCode.OK;
        public string LastErrorStr = String.Empty;


        /// <summary>
        /// The sum of receive, transmit and connect errors. Category counters such as Timeouts or
        /// CrcError count the same failures again and are not added.
        /// </summary>
        public uint Errors
        {
            get { return (RxError + TxError + ConnectError); }
        }

        public DateTime ConnectStatusModifiedTime
        {
            get { return connectStatusModifiedTime; }
        }

        public DateTime LastRxMsgTime
        {
            get { return lastRxMsgTime; }
        }

        public DateTime LastTxMsgTime
        {
            get { return lastTxMsgTime; }
        }

        public TransportCounters()
        {
            ResetAllValues();
        }

        /// <summary>
        /// The default format gives unpadded hours, minutes and seconds, for example 9:5:3.
        /// </summary>
        public string ConnectModifiedTimeToString( string format = "H:m:s")
        {
            return this.connectStatusModifiedTime.ToString(format);
        }

        public string TxMsgTimeToString( string format = "H:m:s")
        {
            return this.lastTxMsgTime.ToString(format);
        }

        public string RxMsgTimeToString(string format = "H:m:s")
        {
            return this.lastRxMsgTime.ToString(format);
        }

        /// <summary>
        /// Time since the connection status last changed, whether to connected or to disconnected.
        /// The day count appears only from one day upward. For example, 1 day 2 h 3 min 4 s gives "
        /// 1 02:03:04", and 5 h 7 min 9 s gives " 5:07:09".
        /// </summary>
        public string ConnectUpTimeToString()
        {
            TimeSpan uptime = (DateTime.Now - this.connectStatusModifiedTime);
            if ( uptime.Days>0)
            {
                return String.Format("{0,2} {1,2:D2}:{2,2:D2}:{3,2:D2}", uptime.Days, uptime.Hours, uptime.Minutes, uptime.Seconds);
            }
            return String.Format("{0,2}:{1,2:D2}:{2,2:D2}", uptime.Hours, uptime.Minutes, uptime.Seconds);
        }

        /// <summary>
        /// File times count 100-nanosecond units, so dividing by 10000 gives milliseconds. For
        /// example, a send at 12:00:00.000 and a receive at 12:00:00.045 differ by 450000 units,
        /// which gives 45. The result is negative when the last send is newer than the last
        /// receive.
        /// </summary>
        public int TxRxRoundTrip()
        {
            long rxl = this.lastRxMsgTime.ToFileTime();
            long txl = this.lastTxMsgTime.ToFileTime();

            return (int)((rxl-txl)/10000);
        }

        public string TxRxRoundTripToString()
        {
            string val;

            val = roundTripCurrent + " ms (" + TxRxRoundTripAvgToString() +")";

            return val;
        }

        public string TxRxRoundTripAvgToString()
        {
            string val;

            val = "min: " + roundTripMin + ", avg: " + roundTripAvg + ", max: " + roundTripMax + " (ms)";

            return val;
        }

        /// <summary>
        /// Every call stamps the change time and stores the status. A connect with a non-OK status
        /// still counts as a connect and also adds a ConnectError. CurrentConnects never drops
        /// below zero.
        /// </summary>
        public void UpdateConnectionCounter( bool connected, ModbusStatusCode status, string statusStr)
        {
            this.connectStatusModifiedTime = DateTime.Now;
            this.LastError = status;
            this.LastErrorStr = statusStr;

            if ( connected)
            {
                Connects++;
                CurrentConnects++;
                IsConnected = true;
                if ( status != ModbusStatusCode.OK)
                {
                    ConnectError++;
                }
            }
            else
            {
                Disconnects++;
                if (CurrentConnects > 0)
                    CurrentConnects--;
                IsConnected = false;
            }
        }

        /// <summary>
        /// Stamps the send or receive time, counts the message and counts non-OK results as TxError
        /// or RxError. The status is then also counted in its category, for either direction.
        /// </summary>
        public void UpdateTxRxCounter(bool tx, int bytecount, ModbusStatusCode status, string statusStr)
        {
            this.LastError = status;
            this.LastErrorStr = statusStr;

            if ( tx)
            {
                this.lastTxMsgTime = DateTime.Now;
                TxMsg++;
                if (status != ModbusStatusCode.OK)
                {
                    TxError++;
                }
            }
            else
            {
                this.lastRxMsgTime = DateTime.Now;
                RxMsg++;
                if ( status != ModbusStatusCode.OK)
                {
                    RxError++;
                }
            }

            switch (status)
            {
                case ModbusStatusCode.DEV_NOTREADY:
                case ModbusStatusCode.DEV_BUSY:
                case ModbusStatusCode.DEV_IOERROR:
                case ModbusStatusCode.FRAME_ERROR:
                case ModbusStatusCode.FRAME_IDERROR:
                    FrameError++;
                    break;
                case ModbusStatusCode.FRAME_CRCERROR:
                    CrcError++;
                    break;
                case ModbusStatusCode.TIMEOUT:
                    Timeouts++;
                    break;
                case ModbusStatusCode.EXCEPTION:
                    ProtocolExceptions++;
                    break;
             }

            if (tx == false)
            {
                // The current round trip is updated even on a timeout, but timeouts are kept out
                // of min, max and average.
                roundTripCurrent = TxRxRoundTrip();

                if (status == ModbusStatusCode.TIMEOUT)
                    return;

                if (roundTripMin == -1)
                {
                    roundTripMin = roundTripCurrent;
                }
                else
                {
                    roundTripMin = Math.Min(roundTripCurrent, roundTripMin);
                }

                if (roundTripMax == -1)
                {
                    roundTripMax = roundTripCurrent;
                }
                else
                {
                    roundTripMax = Math.Max(roundTripCurrent, roundTripMax);
                }

                roundTripCount++;
                roundTripSum += (uint)roundTripCurrent;
                // Integer division. For example, samples of 40, 30 and 30 ms give a sum of 100, a
                // count of 3 and an average of 33.
                roundTripAvg = (uint)(roundTripSum / roundTripCount);
            }

        }

        public override string ToString()
        {
            string val;

            // Abbreviations follow the argument order: t timeouts, e protocol exceptions, f frame
            // errors, c CRC errors, s sequence errors, p protocol errors.
            val = String.Format("[Msg: RX {0}; TX: {1}] - [Error: {2}; (rx {3}, tx {4}, t {5}, e {6}) - (f {7}, c {8}) - (s {9}, p {10})]",
                RxMsg, TxMsg, Errors, RxError, TxError, 
                Timeouts, ProtocolExceptions,FrameError, CrcError,
                SequenceError, ProtocolError);

            return val;
        }

        public string ToStringMin()
        {
            string val;

            val = String.Format("RX {0}; TX: {1}; E {2}",
                RxMsg, TxMsg, Errors);
            return val;
        }

        /// <summary>
        /// Clears the connection counts, the last error and every traffic and error counter.
        /// IsConnected and the stored timestamps are kept.
        /// </summary>
        public void ResetAllValues()
        {
            this.LastErrorStr = string.Empty;
            this.LastError = ModbusStatusCode.OK;
            CurrentConnects = 0;
            Connects = 0;
            Disconnects = 0;

            ResetCouterValues(true);
        }
        /// <summary>
        /// By default only message counts and round-trip figures are cleared, and the error
        /// counters are kept.
        /// </summary>
        public void ResetCouterValues(bool errors = false)
        {
            TxMsg = 0;
            RxMsg = 0;
            roundTripCurrent = -1;
            roundTripMin = -1;
            roundTripMax = -1;
            roundTripAvg = 0;    
            roundTripSum = 0;  
            roundTripCount = 0;
            if (errors == true)
                ResetErrorCounterValues();
        }

        public void ResetErrorCounterValues()
        {
            this.ConnectError = 0;
            this.TxError = 0;
            this.RxError = 0;
            Timeouts = 0;
            ProtocolExceptions = 0;
            FrameError = 0;
            CrcError = 0;
            SequenceError = 0;
            ProtocolError = 0;
        }
    }
}
