/*
 * Exercises the Modbus layer without a network: a request built from a client frame template is
 * serialized, parsed by a receiving frame as a server would, handled by a device, and the answer
 * bytes are decoded by the matching response template. Exchange runs this whole round trip; Answer
 * feeds raw PDU bytes behind a hand-built TCP header and returns the raw answer PDU. Further tests
 * check TCP headers, the RTU checksum, exception responses, register tables with offsets,
 * configuration save and load through ConfigurationFile, configuration comparison and counters.
 */
using dalvaria;
using lannevex_core_lib;
using Xunit;

public class DalvariaTests
{
    /// <summary>
    /// One logger instance shared by every frame and device built here.
    /// </summary>
    static readonly Logger Log = Logger.GetSingleton();

    static ConfigMbCommand Command(ModbusFunctionCode fn, ushort address, ushort quantity, ModbusType type = ModbusType.TCP)
    {
        // Every command addresses device 1 and is named Cmd; callers give only function, start
        // address, quantity and transport.
        return new ConfigMbCommand("Cmd", type) { FunctionCode = fn, RegisterAddress = address, Quantity = quantity, DeviceID = 1 };
    }

    /// <summary>
    /// Sends the command's request bytes to the device as a server receives them and decodes the
    /// answer bytes as the client does.
    /// </summary>
    static LannevexModbusFrame Exchange(LannevexMbDevice device, ConfigMbCommand cmd)
    {
        LannevexModbusFrame request = DalvaRia.GetRequestFrameTemplate(cmd, Log);
        // FN_UNDEFINED because the receiving frame takes its function from the bytes given to
        // SetRequestData.
        LannevexModbusFrame received = new LannevexModbusFrame(cmd.MbType, ModbusFunctionCode.FN_UNDEFINED, true, Log);
        // The request passes through its byte form, so encoding and parsing are both tested on the
        // way.
        Assert.Equal(ModbusStatusCode.OK, received.ADU.SetRequestData(request.ToByteArray()));

        // The device's answer PDU is wrapped in a new frame of the same transport type.
        LannevexModbusFrame answer = new LannevexModbusFrame(cmd.MbType, (ModbusPdu)device.HandleRequest(received.ADU.PDU), Log);
        // Copies device ID and transaction ID from the request, so the answer header matches the
        // request.
        answer.SetAduHeaderFields(received.DeviceID, received.TransactionId);

        // Built from the request so the response knows which function and range to expect when it
        // decodes.
        LannevexModbusFrame response = DalvaRia.GetResponseFrameTemplate(request);
        response.ADU.SetResponseData(answer.ToByteArray());
        return response;
    }

    /// <summary>
    /// Built with null as the first argument and a default device configuration; the range tests
    /// expect ten registers per table.
    /// </summary>
    static LannevexMbDevice NewDevice() => new LannevexMbDevice(null, new ConfigMbDevice("Dev"), Log);

    [Fact]
    public void ReadFunctions_ReturnTheDeviceValues()
    {
        var device = NewDevice();
        device.RegHolding.SetRegValue(2, (ushort)0x1234);
        device.RegHolding.SetRegValue(3, (ushort)7);
        device.RegInput.SetRegValue(0, (ushort)500);
        device.RegCoil.SetRegValue(1, (byte)1);
        device.RegCoil.SetRegValue(9, (byte)1);
        device.RegDiscrete.SetRegValue(4, (byte)1);

        var holding = Exchange(device, Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER, 2, 2));
        Assert.Equal(ModbusStatusCode.OK, holding.GetStatus());
        // Values are looked up by register address, not by position in the answer.
        Assert.Equal((ushort)0x1234, holding.GetRegisterValueByUnit(2, true));
        Assert.Equal((ushort)7, holding.GetRegisterValueByUnit(3, true));

        var input = Exchange(device, Command(ModbusFunctionCode.FN_READ_INPUT_REGISTER, 0, 1));
        Assert.Equal((ushort)500, input.GetRegisterValueByUnit(0, true));

        var coils = Exchange(device, Command(ModbusFunctionCode.FN_READ_COILS, 0, 10));
        // One byte per coil, 0 or 1, for coils 0 to 9; only coils 1 and 9 were set.
        Assert.Equal(new byte[] { 0, 1, 0, 0, 0, 0, 0, 0, 0, 1 }, coils.GetRegisterData().GetBytes());

        var discrete = Exchange(device, Command(ModbusFunctionCode.FN_READ_DISCRETE_INPUTS, 3, 3));
        // Discrete inputs 3 to 5, of which only 4 was set.
        Assert.Equal(new byte[] { 0, 1, 0 }, discrete.GetRegisterData().GetBytes());
    }

    [Fact]
    public void UserValue_ConvertsByteTypes_AndDescribesAValueNotReadYet()
    {
        // Byte types come back as byte and sbyte, keeping the sign of -5.
        Assert.Equal((byte)200, new ConfigMbRegValue(RegisterUnitType.BYTE, 0, 200).GetValueByUnitType());
        Assert.Equal((sbyte)-5, new ConfigMbRegValue(RegisterUnitType.SBYTE, 0, -5).GetValueByUnitType());

        var value = new ConfigMbRegValue(RegisterUnitType.UINT16, 3, 0x1234);
        string info = value.ToInfoStr(value.CurrentValue);
        // 0x1234 is 4660 in decimal; the hex text shows the two bytes in the order 34 12.
        Assert.Contains("Config Value : 4660\nHex: 3412 ", info);
        // The actual value is empty because nothing has been read into it yet.
        Assert.Contains("Actual Value : \nHex: \n", info);
    }

    [Fact]
    public void WriteFunctions_ChangeTheDeviceAndEchoTheRequest()
    {
        var device = NewDevice();

        var single = Command(ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER, 4, 1);
        single.SetValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT16, 4, 0xBEEF));
        var answer = Exchange(device, single);
        Assert.Equal(ModbusStatusCode.OK, answer.GetStatus());
        // The single write stores the value at register 4.
        Assert.Equal(0xBEEF, device.RegHolding.GetRegValueUInt16(4));

        var multi = Command(ModbusFunctionCode.FN_WRITE_MULTI_REGISTER, 6, 2);
        // A 32-bit value over registers 6 and 7: the asserts expect the low word 0x0002 in 6 and
        // the high word 0x0001 in 7.
        multi.SetValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT32, 6, 0x00010002));
        answer = Exchange(device, multi);
        Assert.Equal(ModbusStatusCode.OK, answer.GetStatus());
        // The answer echoes the request's start address and quantity.
        Assert.Equal(6, answer.GetRegisterStartAddress());
        Assert.Equal(2, answer.GetRegisterQuantity());
        Assert.Equal(0x0002, device.RegHolding.GetRegValueUInt16(6));
        Assert.Equal(0x0001, device.RegHolding.GetRegValueUInt16(7));

        var coil = Command(ModbusFunctionCode.FN_WRITE_SINGLE_COIL, 3, 1);
        coil.SetValue(new ConfigMbRegValue(ModbusRegisterType.COIL, RegisterUnitType.BOOL, 3, 1));
        Assert.Equal(ModbusStatusCode.OK, Exchange(device, coil).GetStatus());
        Assert.Equal(1, device.RegCoil.GetRegValueByte(3));

        var coils = Command(ModbusFunctionCode.FN_WRITE_MULTI_COILS, 0, 10);
        coils.SetValue(new ConfigMbRegValue(ModbusRegisterType.COIL, RegisterUnitType.BOOL, 8, 1));
        // Values may be added out of address order.
        coils.SetValue(new ConfigMbRegValue(ModbusRegisterType.COIL, RegisterUnitType.BOOL, 0, 1));
        Assert.Equal(ModbusStatusCode.OK, Exchange(device, coils).GetStatus());
        // The write covers all ten coils, so coil 3, set to 1 just above, goes back to 0 because
        // no value was given for it.
        Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 1, 0 }, device.RegCoil.GetBytes());

        device.RegHolding.SetRegValue(2, (ushort)0x12);
        // Quantity 2: the value at register 2 is the AND mask and the value at register 3 the OR
        // mask.
        var mask = Command(ModbusFunctionCode.FN_MASK_WRITE_REGISTER, 2, 2);
        mask.SetValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT16, 2, 0xF2));
        mask.SetValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT16, 3, 0x25));
        answer = Exchange(device, mask);
        Assert.Equal(ModbusStatusCode.OK, answer.GetStatus());
        // The example of the Modbus specification: (0x12 AND 0xF2) OR (0x25 AND NOT 0xF2) = 0x17.
        Assert.Equal(0x17, device.RegHolding.GetRegValueUInt16(2));
        // The answer echoes the OR mask at register 3.
        Assert.Equal((ushort)0x25, answer.GetRegisterValueByUnit(3, true));

        var readWrite = Command(ModbusFunctionCode.FN_READ_WRITE_REGISTER, 0, 2);
        readWrite.SetValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT16, 1, 321));
        answer = Exchange(device, readWrite);
        Assert.Equal(ModbusStatusCode.OK, answer.GetStatus());
        // The write is applied before the read, so the answer already carries 321 at register 1.
        Assert.Equal(321, device.RegHolding.GetRegValueUInt16(1));
        Assert.Equal((ushort)321, answer.GetRegisterValueByUnit(1, true));
    }

    /// <summary>
    /// Decodes a request PDU in a TCP frame as the server receives it and returns the device's answer PDU.
    /// </summary>
    static byte[] Answer(LannevexMbDevice device, params byte[] pdu)
    {
        var received = new LannevexModbusFrame(ModbusType.TCP, ModbusFunctionCode.FN_UNDEFINED, true, Log);
        // Unit 1; the length byte counts the unit byte plus the PDU, so a 5-byte PDU gives 6.
        Assert.Equal(ModbusStatusCode.OK, received.ADU.SetRequestData(new byte[] { 0, 1, 0, 0, 0, (byte)(pdu.Length + 1), 1 }.Concat(pdu).ToArray()));
        return ((ModbusPdu)device.HandleRequest(received.ADU.PDU)).ToByteArray();
    }

    [Fact]
    public void ReadWriteRegisters_WritesTheWriteRangeAndAnswersTheReadRange()
    {
        var device = NewDevice();
        device.RegHolding.SetRegValue(4, (ushort)0x0A0B);
        // Read 4..6, write 0..1.
        Assert.Equal(new byte[] { 0x17, 6, 0x0A, 0x0B, 0, 0, 0, 0 }, Answer(device, 0x17, 0, 4, 0, 3, 0, 0, 0, 2, 4, 0x11, 0x11, 0x22, 0x22));
        // The byte count 6 covers the three read registers; the second written register now holds
        // 0x2222.
        Assert.Equal(0x2222, device.RegHolding.GetRegValueUInt16(1));
        // Read 9..10 lies past the ten registers: exception 02 and nothing written.
        Assert.Equal(new byte[] { 0x97, 2 }, Answer(device, 0x17, 0, 9, 0, 2, 0, 0, 0, 1, 2, 0x33, 0x33));
        // Register 0 still holds 0x1111 from the first request, so the refused request wrote
        // nothing.
        Assert.Equal(0x1111, device.RegHolding.GetRegValueUInt16(0));
    }

    [Fact]
    public void ExceptionStatusDiagnosticsAndDeviceIdentification_Answer()
    {
        var device = NewDevice();

        // Quantity 0, as this function takes no address or count.
        var status = Exchange(device, Command(ModbusFunctionCode.FN_READ_EXCEPTION_STATUS, 0, 0));
        Assert.Equal(ModbusStatusCode.OK, status.GetStatus());
        Assert.Equal(new byte[] { 0xaa }, status.ADU.GetPduData());

        var diagnose = Command(ModbusFunctionCode.FN_DIAGNOSE, 0, 2);
        // The diagnostic data is given as two byte values.
        diagnose.SetValue(new ConfigMbRegValue(ModbusRegisterType.BYTEARRAY, RegisterUnitType.BYTE, 0, 0xA5));
        diagnose.SetValue(new ConfigMbRegValue(ModbusRegisterType.BYTEARRAY, RegisterUnitType.BYTE, 1, 0x37));
        var echo = Exchange(device, diagnose);
        Assert.Equal(ModbusStatusCode.OK, echo.GetStatus());
        // The device echoes the data bytes back unchanged.
        Assert.Equal(new byte[] { 0xA5, 0x37 }, echo.ADU.GetPduData());

        var identification = Exchange(device, Command(ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT, 0, 0));
        Assert.Equal(ModbusStatusCode.OK, identification.GetStatus());
        byte[] objects = identification.ADU.GetPduData();
        // Conformity level 1, no more follows, one object: vendor name (id 0) of five characters.
        Assert.Equal(new byte[] { 0x01, 0x00, 0x00, 0x01, 0x00, 0x05 }, objects.Take(6).ToArray());
        // The bytes after the six-byte header are exactly the five characters of the name.
        Assert.Equal(5, objects.Length - 6);
    }

    [Fact]
    public void OutOfRangeAndUnsupportedRequests_GetExceptionResponses()
    {
        var device = NewDevice();

        // Start 8 with quantity 5 ends at 12, past the last register 9.
        var beyond = Exchange(device, Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER, 8, 5));
        Assert.Equal(ModbusStatusCode.PROTO_EXCEPTION, beyond.GetStatus());
        Assert.Equal(ModbusException.EX_ILLEGAL_DATA_ADDR, beyond.Exception);

        // Writing registers 9 to 11 also runs past register 9.
        var write = Command(ModbusFunctionCode.FN_WRITE_MULTI_REGISTER, 9, 3);
        Assert.Equal(ModbusException.EX_ILLEGAL_DATA_ADDR, Exchange(device, write).Exception);

        var fifo = Exchange(device, Command(ModbusFunctionCode.FN_READ_FIFO_REGISTER, 0, 1));
        Assert.Equal(ModbusStatusCode.PROTO_EXCEPTION, fifo.GetStatus());
        Assert.Equal(ModbusException.EX_ILLEGAL_FUNCTION, fifo.Exception);
        // Each of the three refused requests counts one exception.
        Assert.Equal(3u, device.Counters.Exceptions);

        var exception = DalvaRia.GetExceptionFrameTemplate(ModbusType.TCP, ModbusFunctionCode.FN_WRITE_SINGLE_COIL, ModbusException.EX_ILLEGAL_FUNCTION, Log);
        // The exception function byte is the request's function with the top bit set, 0x05 | 0x80
        // = 0x85, followed by the exception code.
        Assert.Equal(new byte[] { 0x85, 0x01 }, exception.ADU.PDU.ToByteArray());
    }

    [Fact]
    public void TcpAdu_CarriesTheNetworkHeader()
    {
        var cmd = Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER, 0x0102, 3);
        cmd.DeviceID = 17;
        cmd.TransactionID = 0x0A0B;
        byte[] bytes = DalvaRia.GetRequestFrameTemplate(cmd, Log).ToByteArray();
        // Transaction 0x0A0B, protocol 0, length 6 for the unit byte plus a five-byte PDU, unit
        // 17; then function 3, address 0x0102 and quantity 3.
        Assert.Equal(new byte[] { 0x0A, 0x0B, 0, 0, 0, 6, 17, 3, 0x01, 0x02, 0, 3 }, bytes);

        var received = new LannevexModbusFrame(ModbusType.TCP, ModbusFunctionCode.FN_UNDEFINED, true, Log);
        Assert.Equal(ModbusStatusCode.OK, received.ADU.SetRequestData(bytes));
        Assert.Equal(0x0A0B, received.TransactionId);
        Assert.Equal(17, received.DeviceID);
        Assert.Equal(0x0102, received.GetRegisterStartAddress());
        Assert.Equal(3, received.GetRegisterQuantity());
        // Seven bytes hold only the header and unit with no PDU, and are refused as a frame error.
        Assert.Equal(ModbusStatusCode.FRAME_ERROR, received.ADU.SetRequestData(bytes.Take(7).ToArray()));
    }

    [Fact]
    public void DeviceIdentificationRequest_IsFourPduBytes()
    {
        byte[] bytes = DalvaRia.GetRequestFrameTemplate(Command(ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT, 0, 2), Log).ToByteArray();
        // Past transaction and protocol come length 5, unit 1 and a four-byte PDU; the command's
        // quantity 2 does not lengthen the request.
        Assert.Equal(new byte[] { 0, 5, 1, 0x2B, 0x0E, 0x01, 0x00 }, bytes.Skip(4).ToArray());
    }

    [Fact]
    public void RtuAdu_ChecksTheCrc()
    {
        var cmd = Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER, 0, 10, ModbusType.RTU);
        byte[] bytes = DalvaRia.GetRequestFrameTemplate(cmd, Log).ToByteArray();
        // Well-known frame: read 10 holding registers from address 0 of unit 1.
        Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A, 0xC5, 0xCD }, bytes);

        var received = new LannevexModbusFrame(ModbusType.RTU, ModbusFunctionCode.FN_UNDEFINED, true, Log);
        Assert.Equal(ModbusStatusCode.OK, received.ADU.SetRequestData(bytes));
        Assert.Equal(10, received.GetRegisterQuantity());

        // Flipping every bit of the last checksum byte makes the frame fail the check.
        bytes[^1] ^= 0xFF;
        Assert.Equal(ModbusStatusCode.FRAME_CRCERROR, received.ADU.SetRequestData(bytes));
    }

    [Fact]
    public void ServerAndClientConfigurations_SurviveSaveAndLoad()
    {
        var server = new ConfigMbServer("Server A") { ExceptionOnIllegalModbusID = ModbusException.EX_ILLEGAL_DATA_ADDR };
        server.Interface.Tcp.Port = 1502;
        // Non-default values in several nested parts, so each part must survive save and load.
        server.GetDevice(1).RegHolding.RegSize = 20;
        server.GetDevice(1).RegCoil.UserValues = new ConfigMbRegValueSet();
        server.GetDevice(1).RegCoil.UserValues.AddValue(new ConfigMbRegValue(ModbusRegisterType.COIL, RegisterUnitType.BOOL, 3, 1));
        var client = new ConfigMbClient("Client A");
        // A new client config already holds a command under this name, which the test expects to
        // target a COM interface.
        var command = client.CmdSet.Cmds["Command RTU"];
        command.Target.Com.BaudRate = 19200;
        command.FunctionCode = ModbusFunctionCode.FN_WRITE_MULTI_COILS;

        // SaveAndLoad returns the JSON read back after the context check; it is then deserialized
        // with System.Text.Json.
        var loadedServer = System.Text.Json.JsonSerializer.Deserialize<ConfigMbServer>(SaveAndLoad(server.GetAsJsonString(), "mb_server"));
        Assert.Equal(ModbusException.EX_ILLEGAL_DATA_ADDR, loadedServer.ExceptionOnIllegalModbusID);
        Assert.Equal(1502, loadedServer.Interface.Tcp.Port);
        Assert.Equal(20, loadedServer.GetDevice(1).RegHolding.RegSize);
        Assert.Equal(1, loadedServer.GetDevice(1).RegCoil.UserValues.GetValue(3).Value);

        var loadedCommand = System.Text.Json.JsonSerializer.Deserialize<ConfigMbClient>(SaveAndLoad(client.GetAsJsonString(), "mb_client")).CmdSet.Cmds["Command RTU"];
        Assert.Equal(ModbusInterfaceType.COM, loadedCommand.Target.Type);
        Assert.Equal(19200, loadedCommand.Target.Com.BaudRate);
        Assert.Equal(ModbusFunctionCode.FN_WRITE_MULTI_COILS, loadedCommand.FunctionCode);
    }

    [Fact]
    public void RegisterTableNotStartingAtZero_AnswersItsOwnRange()
    {
        var config = new ConfigMbDevice("Dev");
        // Holding registers of this device start at 100.
        config.RegHolding.StartNumber = 100;
        var device = new LannevexMbDevice(null, config, Log);

        // A single write at 100 is echoed and stored.
        Assert.Equal(new byte[] { 0x06, 0, 100, 0x12, 0x34 }, Answer(device, 0x06, 0, 100, 0x12, 0x34));
        // Reading 100 and 101 gives the value just written and a zero.
        Assert.Equal(new byte[] { 0x03, 4, 0x12, 0x34, 0, 0 }, Answer(device, 0x03, 0, 100, 0, 2));
        // Start 98 lies below the table, its end inside: exception 02 for a read, a write and a
        // mask write.
        Assert.Equal(new byte[] { 0x83, 2 }, Answer(device, 0x03, 0, 98, 0, 4));
        Assert.Equal(new byte[] { 0x90, 2 }, Answer(device, 0x10, 0, 98, 0, 4, 8, 1, 1, 2, 2, 3, 3, 4, 4));
        // Mask write at 99, below the table's start.
        Assert.Equal(new byte[] { 0x96, 2 }, Answer(device, 0x16, 0, 99, 0xFF, 0xFF, 0, 0));
        // None of the refused requests touched register 100.
        Assert.Equal(0x1234, device.RegHolding.GetRegValueUInt16(100));
    }

    [Fact]
    public void UserValueJustPastTheTable_IsSkipped()
    {
        // A holding table from 0 with 10 registers, so 9 is its last.
        var config = new ConfigRegisterDB(ModbusRegisterType.HOLDING, 0, 10) { UserValues = new ConfigMbRegValueSet() };
        config.UserValues.AddValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT16, 3, 0x33));
        config.UserValues.AddValue(new ConfigMbRegValue(ModbusRegisterType.HOLDING, RegisterUnitType.UINT16, 10, 0x1010));

        var registers = new ModbusRegisterDB(config, Log);
        Assert.Equal(0x33, registers.GetRegValueUInt16(3));
        // The value at 10 is skipped rather than growing the table, while the value at 3 is
        // applied.
        Assert.False(registers.RegisterNumberExists(10));
    }

    [Fact]
    public void Responses_DecodeAsReceived()
    {
        // A diagnostic echo of sub-function 1 encodes as it was received.
        var diagnose = Command(ModbusFunctionCode.FN_DIAGNOSE, 0, 2);
        var echo = DalvaRia.GetResponseFrameTemplate(DalvaRia.GetRequestFrameTemplate(diagnose, Log));
        byte[] received = { 0, 1, 0, 0, 0, 6, 1, 0x08, 0x00, 0x01, 0xFF, 0x00 };
        Assert.Equal(ModbusStatusCode.OK, echo.ADU.SetResponseData(received));
        // Encoding the decoded response gives back exactly the received bytes.
        Assert.Equal(received, echo.ToByteArray());

        // A read answer with byte count 4 but three data bytes is refused.
        var read = DalvaRia.GetResponseFrameTemplate(DalvaRia.GetRequestFrameTemplate(Command(ModbusFunctionCode.FN_READ_HOLDING_REGISTER, 0, 2), Log));
        // Claims a byte count of 4 but carries only three data bytes.
        Assert.Equal(ModbusStatusCode.FRAME_ERROR, read.ADU.SetResponseData(new byte[] { 0, 1, 0, 0, 0, 6, 1, 0x03, 4, 0, 1, 0 }));
    }

    [Fact]
    public void Configurations_CompareEverySerialSettingAndRefuseATakenDeviceId()
    {
        var com = new ConfigInterface(ModbusInterfaceType.COM);
        // DeepCopy gives separate settings, so each copy can differ from the original in one
        // setting only.
        var sevenBits = com.DeepCopy();
        sevenBits.Com.DataBit = 7;
        var rs485 = com.DeepCopy();
        rs485.Com.Rs485 = true;
        var rs485Manual = com.DeepCopy();
        rs485Manual.Com.Rs485Auto = false;
        // An unchanged copy compares equal; each single change below must make the comparison
        // fail.
        Assert.True(com.IsSameConfig(com.DeepCopy()));
        Assert.False(com.IsSameConfig(sevenBits));
        Assert.False(com.IsSameConfig(rs485));
        Assert.False(com.IsSameConfig(rs485Manual));

        var server = new ConfigMbServer("Server");
        // A new server already has device 1, and the added device is refused for taking that ID.
        Assert.False(server.AddDevice(new ConfigMbDevice("Second")));
        // The refused device does not replace the existing one.
        Assert.Equal("Device", server.GetDevice(1).Name);
    }

    [Fact]
    public void DeviceCounter_ResetsTheRegisterCountersItHas()
    {
        var holding = new RegisterDBCounter();
        var counter = new DeviceCounter();
        // Links the holding counter in, so the device counter can reach it.
        counter.SetRegisterDBRef(ModbusRegisterType.HOLDING, holding);
        counter.UpdateCounter(ModbusRegisterType.HOLDING, true, false);
        counter.UpdateCounterRxTx(true, ModbusStatusCode.TIMEOUT);

        counter.ResetCounter();
        // Resetting the device counter also resets the linked holding counter.
        Assert.Equal(0u, holding.Write);
        Assert.Equal(0u, counter.Errors);
    }

    static string SaveAndLoad(string json, string context)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lannevex");
        // The empty-path instance serves only to write the JSON to the given path.
        Assert.True(new ConfigurationFile(string.Empty, 1, Log).SaveConfiguration(json, path));
        var file = new ConfigurationFile(path, 1, Log);
        Assert.True(file.LoadConfiguration());
        Assert.True(file.DecodeContext());
        // Checks the context carried inside the JSON itself.
        Assert.Equal(context, file.Context);
        File.Delete(path);
        // The JSON text as read from the file.
        return file.JsonString;
    }
}
