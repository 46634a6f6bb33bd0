using lannevex_core_lib;

namespace dalvaria
{
    public interface IModbusClient { }

    /// <summary>
    /// Client side of the core: it sends a request frame and builds the matching response frame
    /// from a template.
    /// </summary>
    public class ModbusClientBase : ModbusCoreBase, IModbusClient
    {
        protected ConfigMbClient clientConf;
        public ConfigMbClient Config { get { return clientConf; } }

        public ModbusClientBase(Logger log, string logName = "MbClient")
            : base(true, log, logName)
        {
            clientConf = new ConfigMbClient("MBClientX");
        }

        public ModbusClientBase(ConfigMbClient config, Logger log, string logName = "MbClient")
            : base(true, log, logName)
        {
            clientConf = config;
        }

        public override void Dispose()
        {
            if (_disposed) { return; }

            base.Dispose();
        }

        /// <summary>
        /// Counters and timestamps are updated even when sending fails, so failed sends still show
        /// up in the statistics.
        /// </summary>
        public bool TransmitRequest(LannevexModbusFrame reqFrame)
        {
            ModbusADU mbadu = reqFrame.ADU;

            bool txStatus = TransmitADU(ref mbadu);

            reqFrame.SetTxRxTimestamp(null);
            reqFrame.UpdateTxRxCounters(true);

            return txStatus;
        }

        public LannevexModbusFrame ReceiveResponse(LannevexModbusFrame reqFrame, int timeout)
        {
            // The response template must start at the request's register address, because the
            // reply itself does not carry it.
            reqFrame.RelatedFrame = DalvaRia.GetResponseFrameTemplate(reqFrame);
            reqFrame.RelatedFrame.ADU.PDU.SetRegisterStartAddress(reqFrame.ADU.PDU.RegStartNumber);
            ModbusADU mbadu = reqFrame.RelatedFrame.ADU;

            // Whether the receive succeeded is recorded in the ADU status, not in a return value.
            ReceiveADU(ref mbadu, timeout);
            reqFrame.RelatedFrame.SetTxRxTimestamp(reqFrame);
            reqFrame.RelatedFrame.UpdateTxRxCounters(false);

            return reqFrame.RelatedFrame;
        }

        /// <summary>
        /// Always returns a response frame. If sending fails, the frame carries the send status and
        /// no receive is attempted.
        /// </summary>
        public LannevexModbusFrame RequestAndWait(LannevexModbusFrame reqFrame, int timeout)
        {
            if (!TransmitRequest(reqFrame)) {
                reqFrame.RelatedFrame = DalvaRia.GetResponseFrameTemplate(reqFrame);
                reqFrame.RelatedFrame.ADU.SetStatusStr(reqFrame.ADU.GetStatus(), reqFrame.ADU.GetStatusStr());
                reqFrame.RelatedFrame.SetTxRxTimestamp(reqFrame);
                reqFrame.RelatedFrame.UpdateTxRxCounters(false);

                return reqFrame.RelatedFrame;
            }

            return ReceiveResponse(reqFrame, timeout);
        }

        protected override void SetInterfaceConfig(ConfigInterface config)
        {
            // The client config keeps its own copy of the interface reference before the base
            // class applies it.
            Config.Interface = config;
            base.SetInterfaceConfig(config);
        }
    }
}
