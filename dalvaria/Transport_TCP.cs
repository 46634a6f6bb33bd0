/*
 * Carries Modbus frames over TCP, in client or server role as the isclient flag given to the
 * constructor decides. Init checks the configured addresses. Open then either connects a client
 * within ResponseTimeout or creates a server's listener, which StartAccept starts and Accept polls
 * for one connection. RecieveRaw and TransmitRaw then move bytes through the shared client and
 * stream fields. Any IO failure or remote close runs Close, which clears those fields, so IsOpen
 * turns false and the next call reports DEV_NOTREADY. Close leaves the listener in place, so a
 * server can accept again without opening anew.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using lannevex_core_lib;

namespace dalvaria
{
    /// <summary>
    /// Modbus over a TCP connection: a client connects from LocalIP to TargetIP:Port, a server
    /// listens on LocalIP:Port and serves one accepted connection at a time.
    /// </summary>
    public class Transport_TCP : Transport, ITransport
    {
        /// <summary>
        /// Network header up to and including the length field; the length counts the bytes after it.
        /// </summary>
        protected const int MbapLengthEnd = 6;

        /// <summary>
        /// Set only in server role, by Open. Close never clears it, and StopAccept only stops it.
        /// </summary>
        protected TcpListener? listener;
        /// <summary>
        /// client and stream are set together by Open or Accept and cleared together by Close.
        /// Reads and writes use them only while IsOpen holds.
        /// </summary>
        protected TcpClient? client;
        protected NetworkStream? stream;

        protected ConfigInterfaceTcp tcpConfig
        {
            // Read on every access, so it always follows what intfConfig holds at the time.
            get { return intfConfig.Tcp; }
        }

        public Transport_TCP(ConfigInterface config, bool isclient, Logger log) : base(config, isclient, log, "TpTCP")
        {
        }

        public override ModbusStatusCode Init()
        {
            ClearStatus();
            // Only LocalIP must parse as an IP address. TargetIP is only checked for being
            // non-blank, because BeginConnect takes it as a host string.
            if (!IPAddress.TryParse(tcpConfig.LocalIP, out _) || (_isclient && string.IsNullOrWhiteSpace(tcpConfig.TargetIP)))
            {
                return SetStatusStr(ModbusStatusCode.DEV_NOTREADY, $"Invalid address {tcpConfig.LocalIP} / {tcpConfig.TargetIP}!");
            }
            // Marks the transport ready; Init opens no socket.
            _initialized = true;
            return ModbusStatusCode.OK;
        }

        /// <summary>
        /// A client connects, waiting at most ResponseTimeout; a server creates its listener.
        /// </summary>
        public override ModbusStatusCode Open()
        {
            ClearStatus();
            try
            {
                // A client binds to port 0 so the operating system picks a free local port; a
                // server binds the configured port.
                IPEndPoint local = new IPEndPoint(IPAddress.Parse(tcpConfig.LocalIP), _isclient ? 0 : tcpConfig.Port);
                if (!_isclient)
                {
                    // Only creates the listener; nothing listens until StartAccept starts it.
                    listener = new TcpListener(local);
                    return ModbusStatusCode.OK;
                }

                // Drops any earlier connection, so its client and stream are not left open when
                // the fields are replaced.
                Close();
                client = new TcpClient(local);
                IAsyncResult connecting = client.BeginConnect(tcpConfig.TargetIP, tcpConfig.Port, null, null);
                // BeginConnect with a wait on its handle bounds the connect to ResponseTimeout ms,
                // which a plain Connect call does not.
                if (!connecting.AsyncWaitHandle.WaitOne(Interface.ResponseTimeout))
                {
                    // Closing the client abandons the pending connect.
                    Close();
                    return SetStatusStr(ModbusStatusCode.TIMEOUT, $"No connection to {tcpConfig} in {Interface.ResponseTimeout} ms!");
                }
                // Throws if the connect failed, for example when it was refused; the catch turns
                // that into DEV_NOTREADY.
                client.EndConnect(connecting);
                stream = client.GetStream();
                _isconnected = true;
            }
            catch (Exception err)
            {
                LogException("Open", err, true);
                // Any failure, including a LocalIP that does not parse, leaves client and stream
                // cleared.
                Close();
                return SetStatusStr(ModbusStatusCode.DEV_NOTREADY, err.Message);
            }
            return ModbusStatusCode.OK;
        }

        /// <summary>
        /// Closes the connection; a server's listener stays until StopAccept.
        /// </summary>
        public override ModbusStatusCode Close()
        {
            stream?.Close();
            client?.Close();
            stream = null;
            client = null;
            _isconnected = false;
            return ModbusStatusCode.OK;
        }

        public override void Dispose()
        {
            // Stops the listener before base.Dispose runs.
            StopAccept();
            base.Dispose();
        }

        public override ModbusStatusCode StartAccept()
        {
            ClearStatus();
            if (listener == null)
            {
                return SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Listener not created!");
            }
            try
            {
                // MaxWaitingQueue is the backlog of requests the system queues until Accept takes
                // them. A port already in use throws here.
                listener.Start(tcpConfig.MaxWaitingQueue);
            }
            catch (SocketException err)
            {
                LogException("StartAccept", err, true);
                return SetStatusStr(ModbusStatusCode.DEV_NOTREADY, err.Message);
            }
            return base.StartAccept();
        }

        /// <summary>
        /// Waits up to IndicationTimeout for a connection; none gives DEV_NOTREADY.
        /// </summary>
        public override ModbusStatusCode Accept()
        {
            ClearStatus();
            Stopwatch waited = Stopwatch.StartNew();
            // Polls instead of blocking in AcceptTcpClient, so the wait can end after
            // IndicationTimeout. Pending throws if the listener has not been started.
            while (!Pending())
            {
                if (waited.ElapsedMilliseconds >= Interface.IndicationTimeout)
                {
                    return SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "No connection request!");
                }
                // With 10 ms steps, an IndicationTimeout of 1000 gives about 100 polls.
                Thread.Sleep(10);
            }

            // Pending just reported a queued request, so this call finds a connection waiting.
            client = listener!.AcceptTcpClient();
            stream = client.GetStream();
            _isconnected = true;
            LogInfo($"Accept connection from {ConnectionRemoteInfo()}!");
            return ModbusStatusCode.OK;
        }

        public override bool Pending()
        {
            if (!_islinstening || listener == null)
            {
                throw new InvalidOperationException("Listener not started");
            }
            return listener.Pending();
        }

        public override ModbusStatusCode StopAccept()
        {
            ClearStatus();
            // The current connection, if any, stays open; only new requests stop being taken.
            listener?.Stop();
            return base.StopAccept();
        }

        public override int FlushRx()
        {
            int flushed = 0;
            byte[] buf = new byte[256];
            // Only bytes that have already arrived are discarded; the loop never waits for more.
            while (stream != null && stream.DataAvailable)
            {
                flushed += stream.Read(buf, 0, buf.Length);
            }
            if (flushed > 0)
            {
                LogWarning($"FlushRX {flushed} Bytes!");
            }
            return flushed;
        }

        public override bool IsOpen()
        {
            // client.Connected only reflects the last socket operation, so a remote close is found
            // by the poll in RecieveRaw rather than here.
            return _isconnected && client != null && client.Connected;
        }

        /// <summary>
        /// Reads one frame: at least minLength bytes, and when the network header has arrived,
        /// exactly the length it gives. A closed connection gives DEV_IOERROR, no frame in timeout
        /// ms gives TIMEOUT.
        /// </summary>
        public override byte[] RecieveRaw(int timeout, int minLength)
        {
            if (!IsOpen())
            {
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, $"Connection {tcpConfig} closed!");
                return null;
            }
            ClearStatus();

            // 260 bytes bounds a frame, because every expected length below is capped at this
            // size.
            byte[] rxbuf = new byte[260];
            int rxindex = 0;
            // At least one byte is always awaited. A minLength under MbapLengthEnd can end the
            // loop before the length field is in: minLength 1 returns after the first one-byte
            // read.
            int rxExpect = Math.Max(minLength, 1);
            Stopwatch waited = Stopwatch.StartNew();
            // _receiving is true only while the loop runs; the finally resets it on every exit.
            _receiving = true;
            try
            {
                while (rxindex < rxExpect)
                {
                    if (stream!.DataAvailable)
                    {
                        // Asks only for the bytes still expected, so a following frame already in
                        // the stream stays there for the next call.
                        rxindex += stream.Read(rxbuf, rxindex, rxExpect - rxindex);
                        if (rxindex >= MbapLengthEnd)
                        {
                            // Once the header's six bytes are in, the length field fixes the frame
                            // size: a length of 6 gives 6 + 6 = 12 bytes. A larger minLength still
                            // wins, and the cap of 260 keeps any length inside the buffer.
                            rxExpect = Math.Min(rxbuf.Length, Math.Max(rxExpect, MbapLengthEnd + DalvaRia.ReverseEndiannessUInt16(rxbuf, LannevexModbus_TCP_ADU.IndexParamLenght)));
                        }
                        continue;
                    }
                    // A socket that polls readable but has no bytes available has been closed by
                    // the remote side.
                    if (client!.Client.Poll(0, SelectMode.SelectRead) && client.Available == 0)
                    {
                        Close();
                        SetStatusStr(ModbusStatusCode.DEV_IOERROR, "Connection closed by remote!");
                        return null;
                    }
                    // The timeout counts from the start of the call, not from the last byte.
                    if (waited.ElapsedMilliseconds >= timeout)
                    {
                        SetStatusStr(ModbusStatusCode.TIMEOUT, $"Timeout: {rxindex} Bytes Recived in {timeout} ms");
                        return null;
                    }
                    // The 1 ms sleep keeps the wait from spinning.
                    Thread.Sleep(1);
                }
            }
            catch (Exception err) when (err is System.IO.IOException || err is SocketException || err is ObjectDisposedException)
            {
                LogException("RecieveRaw", err, true);
                // The connection is closed on these errors, so the caller must run Open or Accept
                // again.
                Close();
                SetStatusStr(ModbusStatusCode.DEV_IOERROR, err.Message);
                return null;
            }
            finally
            {
                _receiving = false;
            }

            // Trims the buffer to the bytes actually read.
            Array.Resize(ref rxbuf, rxindex);
            if (LogTxRx)
            {
                LogInfo("Rx: " + DalvaRia.ToHexString(rxbuf));
            }
            SetStatusStr(ModbusStatusCode.OK, $"{rxbuf.Length} Bytes Recived!");
            return rxbuf;
        }

        public override int TransmitRaw(byte[] data)
        {
            if (!IsOpen())
            {
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, $"Connection {tcpConfig} closed!");
                return -1;
            }
            ClearStatus();
            _transmitting = true;
            try
            {
                // Write returns only after the stream has taken all bytes. The result is then
                // always data.Length, and -1 on failure.
                stream!.Write(data, 0, data.Length);
                if (LogTxRx)
                {
                    LogInfo("Tx: " + DalvaRia.ToHexString(data));
                }
                return data.Length;
            }
            catch (Exception err) when (err is System.IO.IOException || err is SocketException || err is ObjectDisposedException)
            {
                LogException("TransmitRaw", err, true);
                Close();
                SetStatusStr(ModbusStatusCode.DEV_IOERROR, err.Message);
                return -1;
            }
            finally
            {
                _transmitting = false;
            }
        }

        public override string ToString()
        {
            return base.ToString() + $" [{tcpConfig.LocalIP}]";
        }

        protected override string ConnectionRemoteInfo()
        {
            try
            {
                // A null anywhere along the chain gives Undefined; a disposed socket throws, which
                // gives NotConnected.
                return client?.Client?.RemoteEndPoint?.ToString() ?? "Undefined";
            }
            catch (Exception err) when (err is SocketException || err is ObjectDisposedException)
            {
                return "NotConnected";
            }
        }
    }
}
