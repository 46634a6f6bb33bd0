/*
 * Runs a ModbusServer and a ModbusClient over TCP loopback and checks request handling,
 * reconnecting, cyclic command sets, device lifetime and transport edge cases. The constructor
 * starts a fresh server whose device 1 holds 1234 in register 0, and builds target, the interface
 * every client connects through. NewClient and Command then build the client side for each test.
 * Some tests stop the server's context thread to free the port or leave it unanswered.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using dalvaria;
using lannevex_core_lib;
using Xunit;

/// <summary>
/// A ModbusServer with one device and a ModbusClient talking over 127.0.0.1 on a free port.
/// </summary>
public class TcpTests : IDisposable
{
    static readonly Logger Log = Logger.GetSingleton();
    readonly ModbusServer server;
    readonly ConfigInterface target;

    public TcpTests()
    {
        // Binding to port 0 lets the OS pick an unused port; the listener is stopped at once so
        // the server can bind that number.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        // With this set, a request for a unit the server lacks gets an illegal data address
        // exception back, which the unknown-unit read checks.
        var config = new ConfigMbServer("Server") { ExceptionOnIllegalModbusID = ModbusException.EX_ILLEGAL_DATA_ADDR };
        config.Interface.Tcp.LocalIP = "127.0.0.1";
        config.Interface.Tcp.Port = port;
        server = new ModbusServer(config, Log);
        server.Initialize();
        server.GetDevice(1).RegHolding.SetRegValue(0, (ushort)1234);
        // The first connect event comes when the server listens.
        var listening = new ManualResetEventSlim();
        server.OnContextConnectCallback += (sender, args) => listening.Set();
        server.StartContexThread();
        Assert.True(listening.Wait(5000));

        target = new ConfigInterface(ModbusInterfaceType.TCP);
        target.Tcp.LocalIP = "127.0.0.1";
        target.Tcp.Port = port;
    }

    public void Dispose()
    {
        server.StopContexThread(1000);
        server.Dispose();
    }

    ModbusClient NewClient()
    {
        var client = new ModbusClient(new ConfigMbClient("Client"), Log);
        client.Initialize();
        client.Interface = target;
        return client;
    }

    static ConfigMbCommand Command(ModbusFunctionCode fn, byte unit = 1)
    {
        // Every command covers two items with a 3 s timeout; the unit defaults to 1, the one
        // device the server has.
        return new ConfigMbCommand("Cmd") { FunctionCode = fn, Quantity = 2, DeviceID = unit, Timeout = 3000 };
    }

    [Fact]
    public void Client_ReadsAndWritesTheServerDevice()
    {
        var client = NewClient();
        Assert.Equal(ModbusStatusCode.OK, client.Connect());

        var read = client.RequestAndWait(client.BuildMbReqFrame(Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER)), 3000);
        Assert.Equal(ModbusStatusCode.OK, read.GetStatus());
        Assert.Equal((ushort)1234, read.GetRegisterValueByUnit(0, true));

        var write = Command(ModbusFunctionCode.FN_WRITE_MULTI_REGISTER);
        write.SetValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT16, 1, 4321));
        Assert.Equal(ModbusStatusCode.OK, client.RequestAndWait(client.BuildMbReqFrame(write), 3000).GetStatus());
        Assert.Equal(4321, server.GetDevice(1).RegHolding.GetRegValueUInt16(1));

        // Unit 9 has no device on the server, so the reply is a protocol exception carrying the
        // configured code.
        var unknownUnit = client.RequestAndWait(client.BuildMbReqFrame(Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER, 9)), 3000);
        Assert.Equal(ModbusStatusCode.PROTO_EXCEPTION, unknownUnit.GetStatus());
        Assert.Equal(ModbusException.EX_ILLEGAL_DATA_ADDR, unknownUnit.Exception);

        Assert.Equal(ModbusStatusCode.OK, client.Disconnect());
        Assert.False(client.IsConnected());
        Assert.Equal(ModbusStatusCode.OK, client.Connect());
        Assert.Equal(ModbusStatusCode.OK, client.RequestAndWait(client.BuildMbReqFrame(Command(ModbusFunctionCode.FN_READ_COILS)), 3000).GetStatus());
        // The counters show two connects and four received replies: the read, the write, the
        // exception answer and the coil read.
        Assert.Equal(2u, client.Counter.Connects);
        Assert.Equal(4u, client.Counter.RxMsg);
        client.Dispose();
    }

    [Fact]
    public void CommandSet_RunsOnceAndCyclicallyUntilStopped()
    {
        var client = NewClient();
        var answers = new BlockingCollection<ModbusCommandEventArgs>();
        client.OnModbusCommandCallback += (sender, args) => answers.Add(args);
        var ended = new AutoResetEvent(false);
        // The thread callback fires at start and at exit; only the exit, with ThreadStart false,
        // releases ended.
        client.OnContextThreadCallback += (sender, args) => { if (!args.ThreadStart) ended.Set(); };
        client.WorkingCmdSet = new ConfigMbCmdSet("Set") { Interface = target, Interval = 100, Timeout = 3000 };
        client.WorkingCmdSet.AddCmd(Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER));

        Assert.True(client.StartContexThread(ModbusCmdExecMode.Once));
        // Once sends the set's single command a single time.
        Assert.True(answers.TryTake(out var once, 10000));
        Assert.Equal(ModbusStatusCode.OK, once.Status);
        Assert.Equal((ushort)1234, once.Frame.GetRegisterValueByUnit(0, true));
        // Once falls back to staying connected without sending.
        Assert.False(answers.TryTake(out _, 1500));
        client.StopContexThread(1000);
        Assert.True(ended.WaitOne(5000));

        Assert.True(client.StartContexThread(ModbusCmdExecMode.Cyclic));
        for (int i = 0; i < 3; i++)
        {
            Assert.True(answers.TryTake(out var cyclic, 10000));
            Assert.Equal(ModbusStatusCode.OK, cyclic.Status);
        }
        client.StopContexThread(1000);
        // Replies still in flight at the stop are drained; one more second with nothing then shows
        // the cycle has ended.
        while (answers.TryTake(out _, 500)) { }
        Assert.False(answers.TryTake(out _, 1000));
        // The server saw at least the one single-run request plus the three cyclic ones.
        Assert.True(server.GetDevice(1).Counters.RxMsg >= 4);
        client.Dispose();
    }

    /// <summary>
    /// A Modbus TCP peer that closes its first connection unanswered and answers the holding
    /// register reads of the later ones with 1234s.
    /// </summary>
    static Thread DroppingPeer(TcpListener listener) => new Thread(() =>
    {
        // Stopping the listener at the end of the test makes AcceptTcpClient throw, and the catch
        // lets the thread end quietly. IsBackground keeps it from holding the process open.
        try
        {
            // The first connection's request is read, then the using closes the connection without
            // an answer, which the client sees as an I/O error.
            using (var first = listener.AcceptTcpClient()) first.GetStream().Read(new byte[260], 0, 260);
            while (true)
            {
                using var tcp = listener.AcceptTcpClient();
                var stream = tcp.GetStream();
                var request = new byte[12];
                // Each request is read as 12 bytes, the size of a read request with its header. A
                // short read, such as 0 when the client closes, ends the connection and the peer
                // accepts the next one.
                while (stream.Read(request, 0, 12) == 12)
                {
                    // The byte count is twice the low byte of the quantity: for quantity 2 it is
                    // 4, the answer is 13 bytes and its length field is 7.
                    byte count = (byte)(request[11] * 2);
                    var answer = new byte[9 + count];
                    // The transaction id is echoed so the client can pair the answer with its
                    // request; the unit id comes from byte 6.
                    Array.Copy(request, answer, 2);
                    answer[5] = (byte)(3 + count);
                    answer[6] = request[6];
                    answer[7] = 3;
                    answer[8] = count;
                    for (int i = 9; i < answer.Length; i += 2) { answer[i] = 0x04; answer[i + 1] = 0xD2; }
                    stream.Write(answer, 0, answer.Length);
                }
            }
        }
        catch (Exception) { }
    }) { IsBackground = true };

    [Fact]
    public void CommandSet_KeepsRunningAfterADroppedConnectionAndAQuickRestart()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        DroppingPeer(listener).Start();
        var peer = new ConfigInterface(ModbusInterfaceType.TCP);
        peer.Tcp.LocalIP = "127.0.0.1";
        peer.Tcp.Port = ((IPEndPoint)listener.LocalEndpoint).Port;

        var client = NewClient();
        var statuses = new BlockingCollection<ModbusStatusCode>();
        client.OnModbusCommandCallback += (sender, args) => statuses.Add(args.Status);
        client.WorkingCmdSet = new ConfigMbCmdSet("Set") { Interface = peer, Interval = 100, Timeout = 3000 };
        client.WorkingCmdSet.AddCmd(Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER));

        // The dropped connection is an I/O error; the cyclic run connects again.
        Assert.True(client.StartContexThread(ModbusCmdExecMode.Cyclic));
        Assert.True(statuses.TryTake(out var dropped, 10000));
        Assert.Equal(ModbusStatusCode.DEV_IOERROR, dropped);
        Assert.True(statuses.TryTake(out var again, 10000));
        Assert.Equal(ModbusStatusCode.OK, again);

        // Busy pool threads hold back the stopped context thread's exit event until the new
        // context thread runs.
        var gate = new ManualResetEventSlim();
        for (int i = 0; i < 20; i++) ThreadPool.QueueUserWorkItem(state => gate.Wait());
        client.StopContexThread(1000);
        Assert.True(client.StartContexThread(ModbusCmdExecMode.Cyclic));
        gate.Set();
        // After the held-back pool work has run, the new context thread must still be running and
        // answering OK; statuses from the wait are drained first.
        Thread.Sleep(3000);
        while (statuses.TryTake(out _)) { }
        Assert.Equal(ExecState.RUN, client.GetContextThreadStatus());
        Assert.True(statuses.TryTake(out var restarted, 5000));
        Assert.Equal(ModbusStatusCode.OK, restarted);

        client.StopContexThread(1000);
        client.Dispose();
        listener.Stop();
    }

    [Fact]
    public void Devices_KeepRunningUnderANewId_AndAreAllReleasedOnDispose()
    {
        var device = server.GetDevice(1);
        // Reassigning the id moves the same device object to 5 without disposing it.
        Assert.True(server.ReAssingDeviceID(1, 5));
        Assert.Same(device, server.GetDevice(5));
        Assert.False(device.IsDisposed);

        var second = server.AddDevice(2);
        server.StopContexThread(1000);
        // Dispose must release both the renumbered device and the added one, and leave Devices
        // empty.
        server.Dispose();
        Assert.Empty(server.Devices);
        Assert.True(device.IsDisposed);
        Assert.True(second.IsDisposed);
    }

    [Fact]
    public void UnsupportedFunctionWithData_GetsIllegalFunction()
    {
        using var tcp = new TcpClient("127.0.0.1", target.Tcp.Port);
        var stream = tcp.GetStream();
        stream.ReadTimeout = 3000;
        // A header with transaction id 1 and length 5, then unit 1, function 0x41 and three data
        // bytes.
        stream.Write(new byte[] { 0, 1, 0, 0, 0, 5, 1, 0x41, 1, 2, 3 }, 0, 11);
        var answer = new byte[9];
        Assert.Equal(9, stream.Read(answer, 0, 9));
        // The answer echoes the transaction id, has length 3, and carries 0x41 with its top bit
        // set, 0xC1, followed by code 1.
        Assert.Equal(new byte[] { 0, 1, 0, 0, 0, 3, 1, 0xC1, 0x01 }, answer);
    }

    [Fact]
    public void RemoteInfo_OfAConnectionItsPeerHasReset_DoesNotThrow()
    {
        // The running server is stopped so this transport can take the same port.
        server.StopContexThread(1000);
        var transport = new Transport_TCP(target, false, Log);
        Assert.Equal(ModbusStatusCode.OK, transport.Init());
        Assert.Equal(ModbusStatusCode.OK, transport.Open());
        Assert.Equal(ModbusStatusCode.OK, transport.StartAccept());
        var peer = new TcpClient("127.0.0.1", target.Tcp.Port);
        Assert.Equal(ModbusStatusCode.OK, transport.Accept());
        // Seen from the accepting side, the remote endpoint is the peer's local one.
        Assert.Equal(peer.Client.LocalEndPoint.ToString(), transport.ConnectionInfoToString(true));

        // A reset leaves the accepted socket unconnected before the transport reads from it.
        peer.LingerState = new LingerOption(true, 0);
        peer.Close();
        // The pause lets the reset arrive before the connection info is read.
        Thread.Sleep(200);
        Assert.Equal("NotConnected", transport.ConnectionInfoToString(true));
        transport.Dispose();
    }

    [Fact]
    public void Connect_WithoutServerFailsWithAStatus()
    {
        // With the server's thread stopped nothing accepts on the port, so the connect fails with
        // DEV_NOTREADY and counts one connect error.
        server.StopContexThread(1000);
        var client = NewClient();
        Assert.Equal(ModbusStatusCode.DEV_NOTREADY, client.Connect());
        Assert.False(client.IsConnected());
        Assert.Equal(1u, client.Counter.ConnectError);
        client.Dispose();
    }
}
