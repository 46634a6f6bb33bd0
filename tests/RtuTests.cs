/*
 * Runs a Modbus RTU server and client against each other over a pseudo-terminal pair, so serial
 * framing, CRC checking and the server's counters are exercised without hardware. The constructor
 * gives each test a fresh temporary directory, socat process, server and client, and Dispose tears
 * them down in reverse.
 */
using System.Diagnostics;
using dalvaria;
using lannevex_core_lib;
using Xunit;

/// <summary>
/// A ModbusServer and a ModbusClient on the two ends of a socat pty pair (Modbus RTU); the test
/// host runs with stubs' libptyshim.so preloaded, see tests/lannevex_tests.csproj.
/// </summary>
public class RtuTests : IDisposable
{
    static readonly Logger Log = Logger.GetSingleton();
    readonly string dir = Path.Combine(Path.GetTempPath(), "rtu-" + Guid.NewGuid().ToString("N"));
    readonly Process socat;
    readonly ModbusServer server;
    readonly ModbusClient client;
    readonly ConfigInterface target = new ConfigInterface(ModbusInterfaceType.COM);

    public RtuTests()
    {
        Directory.CreateDirectory(dir);
        socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={dir}/ttyA pty,raw,echo=0,link={dir}/ttyB") { UseShellExecute = false });
        // socat creates the links asynchronously; the loop waits at most 50 × 100 ms for both to
        // appear.
        for (int i = 0; i < 50 && !(File.Exists($"{dir}/ttyA") && File.Exists($"{dir}/ttyB")); i++)
            Thread.Sleep(100);

        var config = new ConfigMbServer("Server");
        config.Interface.Type = ModbusInterfaceType.COM;
        config.Interface.Com.PortName = $"{dir}/ttyA";
        server = new ModbusServer(config, Log);
        server.Initialize();
        server.GetDevice(1).RegHolding.SetRegValue(0, (ushort)1234);
        var listening = new ManualResetEventSlim();
        server.OnContextConnectCallback += (sender, args) => listening.Set();
        server.StartContexThread();
        // The connect callback is how the test learns the server has opened ttyA, so the client
        // does not open ttyB before the server side is ready.
        Assert.True(listening.Wait(5000));
        Assert.True(server.IsConnected(), server.StatusStr);

        client = new ModbusClient(new ConfigMbClient("Client"), Log);
        client.Initialize();
        target.Com.PortName = $"{dir}/ttyB";
        client.Interface = target;
        Assert.Equal(ModbusStatusCode.OK, client.Connect());
    }

    public void Dispose()
    {
        client.Dispose();
        // The client closes first and the server thread is stopped with a 1000 ms limit. Only then
        // is socat killed and the directory holding the links removed.
        server.StopContexThread(1000);
        server.Dispose();
        socat.Kill();
        socat.WaitForExit();
        Directory.Delete(dir, true);
    }

    ConfigMbCommand Command(ModbusFunctionCode fn)
    {
        return new ConfigMbCommand("Cmd") { Target = target, FunctionCode = fn, Quantity = 2, DeviceID = 1, Timeout = 3000 };
    }

    [Fact]
    public void Client_ReadsAndWritesTheServerDeviceOverRtu()
    {
        var read = client.RequestAndWait(client.BuildMbReqFrame(Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER)), 3000);
        Assert.Equal(ModbusStatusCode.OK, read.GetStatus());
        Assert.Equal((ushort)1234, read.GetRegisterValueByUnit(0, true));

        var write = Command(ModbusFunctionCode.FN_WRITE_MULTI_REGISTER);
        write.SetValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT16, 1, 4321));
        Assert.Equal(ModbusStatusCode.OK, client.RequestAndWait(client.BuildMbReqFrame(write), 3000).GetStatus());
        Assert.Equal(4321, server.GetDevice(1).RegHolding.GetRegValueUInt16(1));
    }

    [Fact]
    public void Server_CountsAFrameWithABadCrcAndDoesNotAnswer()
    {
        // Read holding registers 0..1 of unit 1, with the CRC's last byte spoilt.
        byte[] frame = { 1, 3, 0, 0, 0, 2, 0xC4, 0x0B ^ 0xFF };
        // XOR with 0xFF flips every bit of the last CRC byte. The server counts the frame as
        // received and as an error but sends nothing, so the client's read returns null and its
        // status is TIMEOUT.
        Assert.Equal(frame.Length, client.WriteRaw(frame));
        Assert.Null(client.ReadRaw(1000, 5));
        Assert.Equal(ModbusStatusCode.TIMEOUT, client.Status);
        Assert.Equal(1u, server.Counter.RxMsg);
        Assert.Equal(1u, server.Counter.RxError);
        Assert.Equal(0u, server.Counter.TxMsg);
    }
}
