using System;
using System.IO;
using System.Linq;
using System.Threading;
using VelreFen.ViCom.StandIn;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V1-V5 through CViComTsmxLoaderCW against the stand-in.</summary>
    public class SharedPathTests
    {
        [Fact]
        public void V1_ConnectGetInterfacesAndDisconnect()
        {
            using (CViComTsmxLoaderCW loader = new CViComTsmxLoaderCW())
            {
                Assert.Equal(ViComErrorCode.CW_INTERFACE_NOT_FOUND, Cw.Code(() => loader.GetInterface()));
                Assert.Equal(ViComErrorCode.NO_DEVICE, Cw.Code(() => loader.GetBasicInterface()));

                loader.Connect(Cw.Address, null);
                Assert.IsAssignableFrom<CW.ICViComCWInterface>(loader.GetInterface());
                ICViComBasicInterface basic = loader.GetBasicInterface();
                Assert.Equal(Receiver.Type.TSML_CW, basic.GetConnectedReceivers(1000).Receivers[0].eReceiver);

                Assert.True(loader.Disconnect());
                Assert.False(loader.Disconnect());
                Assert.Equal(ViComErrorCode.NO_DEVICE, Cw.Code(() => basic.GetVersionInfo()));

                // connects again after a disconnect, with the listener overload
                CViComError error = null;
                Assert.True(loader.Connect(Cw.Address, ref error, new RecordingReceiverListener()));
                Assert.Null(error);
            }
        }

        [Fact]
        public void V1_V2_FailedConnectReportsItsErrorAndTellsTheListener()
        {
            using (CViComTsmxLoaderCW loader = new CViComTsmxLoaderCW())
            {
                RecordingReceiverListener listener = new RecordingReceiverListener();
                CViComError error = null;
                Assert.False(loader.Connect("no-scanner.test", ref error, listener));
                Assert.Equal(ViComErrorCode.CONNECT_FAILED, error.ErrorCode);
                Assert.Contains("no-scanner.test", error.ErrorString);
                Assert.Equal(CViComReceiverListener.Error.Type.ConnectionLost, Assert.Single(listener.Errors));

                Assert.Equal(ViComErrorCode.CONNECT_FAILED, Cw.Code(() => loader.Connect("no-scanner.test", null)));
                Assert.Equal(ViComErrorCode.CW_INTERFACE_NOT_FOUND, Cw.Code(() => loader.GetInterface()));
            }
        }

        [Fact]
        public void V2_ReceiverListenerGetsProgressWarningsAndErrors()
        {
            using (CViComTsmxLoaderCW loader = new CViComTsmxLoaderCW())
            {
                RecordingReceiverListener listener = new RecordingReceiverListener();
                loader.Connect(Cw.Address, listener);
                Assert.Equal(new[] { 0f, 50f, 100f }, listener.Progress);
                Assert.Contains("TSML_CW", listener.ProgressTexts[1]);

                Scanner.RaiseWarning(VelreFen.ViCom.CViComReceiverListener.Warning.Type.FirmwareOutdated, "firmware 1.0");
                Assert.Equal(CViComReceiverListener.Warning.Type.FirmwareOutdated, Assert.Single(listener.Warnings));

                ICViComBasicInterface basic = loader.GetBasicInterface();
                Scanner.LoseConnection();
                Assert.Equal(CViComReceiverListener.Error.Type.ConnectionLost, Assert.Single(listener.Errors));
                Assert.Equal(ViComErrorCode.NO_DEVICE, Cw.Code(() => basic.IsMeasurementStarted()));
            }
        }

        [Fact]
        public void V3_BasicInterfaceReceiverTableSelectionAndSettings()
        {
            using (CViComTsmxLoaderCW loader = new CViComTsmxLoaderCW())
            {
                loader.Connect(Cw.Address, null);
                ICViComBasicInterface basic = loader.GetBasicInterface();

                SVersionInfo version = basic.GetVersionInfo();
                Assert.True(version.dwVersionMajor > 0);
                SConnectedReceiverTable table = basic.GetConnectedReceivers(1000);
                Assert.Equal(1u, table.dwCountOfReceivers);
                SConnectedReceiverTable.SReceiver receiver = table.Receivers[0];
                Assert.Equal(new byte[] { 127, 0, 0, 1 }, receiver.bIpAddress);
                Assert.NotEqual(0ul, receiver.dwAvailableMeasurementMask & SConnectedReceiverTable.SReceiver.dwFlagForCwMeasurement);
                Assert.Contains(receiver.dwSerialNumber.ToString(), basic.GetVersionInfoText());
                Assert.Equal(2, receiver.ListOfTemperatures.Count);
                Assert.Equal("CW", receiver.ListOfDeviceOptions[0].pcOptionType);

                basic.SelectReceiver(0);
                Assert.Equal(0u, basic.GetSelectedReceiverIndex());
                Assert.Equal(ViComErrorCode.RECEIVER_INDEX_OUT_OF_RANGE, Cw.Code(() => basic.SelectReceiver(1)));
                Assert.Equal(ViComErrorCode.FUNCTION_NOT_SUPPORTED_BY_DEVICE, Cw.Code(() => basic.SetPortConfiguration(new STSMPort())));
                Assert.Equal(ViComErrorCode.FUNCTION_NOT_SUPPORTED_BY_DEVICE, Cw.Code(() => basic.SetPreSelection(SPreSelection.Type.ON)));
                Assert.Equal(ViComErrorCode.RESULT_BUFFER_DEPTH_OUT_OF_RANGE, Cw.Code(() => basic.SetResultBufferDepth(new SResultBufferDepth { dwValue = 0 })));

                string missing = Path.Combine(Path.GetTempPath(), "vicom-no-such-transducer.xml");
                Assert.Equal(ViComErrorCode.TRANSDUCER_FILE_NOT_FOUND, Cw.Code(() => basic.LoadTransducerFile(missing)));
                string file = Path.GetTempFileName();
                try
                {
                    File.WriteAllText(file, "not xml");
                    Assert.Equal(ViComErrorCode.TRANSDUCER_FILE_INVALID_XML, Cw.Code(() => basic.LoadTransducerFile(file)));
                    File.WriteAllText(file, "<transducer><node f='100e6' db='1.5'/></transducer>");
                    basic.LoadTransducerFile(file);
                    basic.LoadTransducerFile();
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void V3_StartStopMessagesAndCounters()
        {
            using (CViComTsmxLoaderCW loader = new CViComTsmxLoaderCW())
            {
                loader.Connect(Cw.Address, null);
                CW.ICViComCWInterface cw = (CW.ICViComCWInterface)loader.GetInterface();
                ICViComBasicInterface basic = cw.GetBasicInterface();

                // nothing configured: the start is refused
                Assert.Equal(ViComErrorCode.CW_FREQ_COUNT_OUT_OF_RANGE, Cw.Code(() => basic.StartMeasurement()));
                Assert.False(basic.IsMeasurementStarted());

                cw.SetConfiguration(Cw.Channels(935.2));
                basic.SetResultBufferDepth(new SResultBufferDepth { dwValue = 2 });
                basic.SetTimebaseSynchronisationMode(TimeBaseSynchronisationMode.Type.PPS);
                basic.StartMeasurement();
                Assert.True(basic.IsMeasurementStarted());
                Assert.Equal(ViComErrorCode.STATE_MEASUREMENT, Cw.Code(() => basic.StartMeasurement()));
                var messages = basic.GetMessagesDuringStartMeasurement();
                Assert.Contains(messages, m => m.eMessageType == SMessage.MessageType.Type.WARNING && m.pcszMessageText.Contains("PPS"));
                Assert.Contains(messages, m => m.eMessageType == SMessage.MessageType.Type.INFO && m.pcszMessageText.Contains("1 frequencies"));

                Thread.Sleep(100);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                Assert.False(basic.IsMeasurementStarted());
                SResultCounters counters = basic.GetResultCounters();
                // a depth of two keeps two results and thrashes the others
                Assert.Equal(2u, counters.dwCountOfBufferedResults);
                Assert.True(counters.dwCountOfThrashedResults > 0);
                Assert.Equal(ViComErrorCode.STATE_IDLE, Cw.Code(() => basic.StopMeasurement()));
            }
        }

        [Fact]
        public void V4_RawDataListenerGetsTheResultsBytes()
        {
            using (CViComTsmxLoaderCW loader = new CViComTsmxLoaderCW())
            {
                loader.Connect(Cw.Address, null);
                CW.ICViComCWInterface cw = (CW.ICViComCWInterface)loader.GetInterface();
                ICViComBasicInterface basic = cw.GetBasicInterface();
                cw.SetConfiguration(Cw.Channels(935.2, 1000.0, 1842.6));
                RecordingRawProcessor raw = new RecordingRawProcessor();
                basic.RegisterRawDataListener(raw);
                Assert.Equal(ViComErrorCode.LISTENER_IS_ALREADY_REGISTERED, Cw.Code(() => basic.RegisterRawDataListener(new RecordingRawProcessor())));

                basic.StartMeasurement();
                Thread.Sleep(100);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                basic.UnregisterRawDataListener(raw);
                Assert.Equal(ViComErrorCode.LISTENER_IS_NOT_REGISTERED, Cw.Code(() => basic.UnregisterRawDataListener(raw)));

                Assert.Equal(CViComRawDataProcessor.RawDataInfo.Type.Begin, raw.Blocks[0].Key);
                var data = raw.Blocks.Where(b => b.Key == CViComRawDataProcessor.RawDataInfo.Type.Data).ToList();
                Assert.NotEmpty(data);
                // device time, then index and power of each of the three frequencies
                Assert.Equal(8 + 3 * 4, data[0].Value.Length);
                Assert.Equal(2, BitConverter.ToUInt16(data[0].Value, 16));
                Assert.Equal(raw.Registered, raw.Removed);
                Assert.Single(raw.Registered);
            }
        }

        class Handler : LowLevelErrorHandler, ViComMessageTracer
        {
            public readonly System.Collections.Generic.List<string> Texts = new System.Collections.Generic.List<string>();
            public void OnLowLevelError(string text, string caption, uint nType) { lock (Texts) Texts.Add(caption + ": " + text); }
            public void OnMessage(string text) { lock (Texts) Texts.Add(text); }
        }

        [Fact]
        public void V5_LowLevelErrorHandlerAndMessageTracer()
        {
            Handler handler = new Handler();
            using (LowLevelErrorHandlerRegistry registry = new LowLevelErrorHandlerRegistry())
            using (CViComTsmxLoaderCW loader = new CViComTsmxLoaderCW())
            {
                registry.Register(handler);
                ViComMessageTracerHandler.Set(handler);
                try
                {
                    loader.Connect(Cw.Address, null);
                    loader.GetBasicInterface().Identify();
                    Scanner.LoseConnection();
                }
                finally
                {
                    ViComMessageTracerHandler.Set(null);
                }
                Assert.Contains(handler.Texts, t => t.StartsWith("connect Tsmx/CW to 127.0.0.1"));
                Assert.Contains(handler.Texts, t => t.StartsWith("identify:"));
                Assert.Contains("ViCom: connection to 127.0.0.1 lost", handler.Texts);
            }
        }

        static unsafe void ConvertNativeException(string what)
        {
            std.exception exception = new std.exception();
            for (int i = 0; i < what.Length; i++)
                exception.what[i] = (sbyte)what[i];
            using (new CViComErrorConverter(&exception))
            {
            }
        }

        [Fact]
        public void V5_NativeExceptionBecomesInternalError()
        {
            CViComError error = Assert.Throws<CViComError>(() => ConvertNativeException("bad_alloc"));
            Assert.Equal(ViComErrorCode.INTERNAL, error.ErrorCode);
            Assert.Equal("bad_alloc", error.Message);
        }
    }
}
