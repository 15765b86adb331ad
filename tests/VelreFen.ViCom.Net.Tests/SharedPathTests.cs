/*
 * Checks the shared CW loader path. Receiver-listener progress, warnings and errors are covered
 * first, then basic-interface queries, receiver selection and transducer loading. The tests also
 * cover start/stop messages with result counters, the raw-data listener, the low-level error
 * handler with the message tracer, and the conversion of a native exception into `CViComError`.
 * Each test opens its own `CViComTsmxLoaderCW` in a `using` block and connects it to `Cw.Address`.
 * The static `Scanner` calls then raise events from the scanner side while the loader is still
 * connected. `Cw.Code` runs a failing call and yields the error code it threw with.
 */
using System;
using System.IO;
using VelreFen.ViCom.StandIn;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V2-V5 through CViComTsmxLoaderCW against the stand-in.</summary>
    public class SharedPathTests
    {
        [Fact]
        public void V2_ReceiverListenerGetsProgressWarningsAndErrors()
        {
            using (CViComTsmxLoaderCW loader = new CViComTsmxLoaderCW())
            {
                RecordingReceiverListener listener = new RecordingReceiverListener();
                // Only the listener passed to `Connect` is notified: it must see exactly the
                // progress steps 0, 50 and 100, and the middle text must name TSML_CW.
                loader.Connect(Cw.Address, listener);
                Assert.Equal(new[] { 0f, 50f, 100f }, listener.Progress);
                Assert.Contains("TSML_CW", listener.ProgressTexts[1]);

                // `Assert.Single` requires exactly one warning, so a duplicated notification fails
                // the test.
                Scanner.RaiseWarning(VelreFen.ViCom.CViComReceiverListener.Warning.Type.FirmwareOutdated, "firmware 1.0");
                Assert.Equal(CViComReceiverListener.Warning.Type.FirmwareOutdated, Assert.Single(listener.Warnings));

                // The connection is dropped while the loader is still inside the `using`, and
                // exactly one `ConnectionLost` error must reach the listener.
                Scanner.LoseConnection();
                Assert.Equal(CViComReceiverListener.Error.Type.ConnectionLost, Assert.Single(listener.Errors));
            }
        }

        [Fact]
        public void V3_V5_BasicInterfaceReceiverTableSelectionAndTransducer()
        {
            using (CViComTsmxLoaderCW loader = new CViComTsmxLoaderCW())
            {
                loader.Connect(Cw.Address, null);
                ICViComBasicInterface basic = loader.GetBasicInterface();

                SVersionInfo version = basic.GetVersionInfo();
                Assert.True(version.dwVersionMajor > 0);
                // Exactly one receiver is expected, at the loop-back address 127.0.0.1.
                SConnectedReceiverTable table = basic.GetConnectedReceivers(1000);
                Assert.Equal(1u, table.dwCountOfReceivers);
                SConnectedReceiverTable.SReceiver receiver = table.Receivers[0];
                Assert.Equal(new byte[] { 127, 0, 0, 1 }, receiver.bIpAddress);
                // A nonzero AND with `dwFlagForCwMeasurement` means the CW bit is set in the
                // receiver's measurement mask.
                Assert.NotEqual(0ul, receiver.dwAvailableMeasurementMask & SConnectedReceiverTable.SReceiver.dwFlagForCwMeasurement);
                // Ties the table to the version text: the receiver's serial number must appear in
                // it.
                Assert.Contains(receiver.dwSerialNumber.ToString(), basic.GetVersionInfoText());
                Assert.Equal(2, receiver.ListOfTemperatures.Count);
                Assert.Equal("CW", receiver.ListOfDeviceOptions[0].pcOptionType);

                basic.SelectReceiver(0);
                Assert.Equal(0u, basic.GetSelectedReceiverIndex());
                // V5: a failing call throws CViComError with the scanner's code (the one scanner has index 0 only)
                Assert.Equal(ViComErrorCode.RECEIVER_INDEX_OUT_OF_RANGE, Cw.Code(() => basic.SelectReceiver(1)));

                // The temporary file is deleted in `finally` even if either load throws.
                string file = Path.GetTempFileName();
                try
                {
                    // the scanner refuses a path it cannot find, so the load shows the path arrived
                    File.WriteAllText(file, "<transducer><node f='100e6' db='1.5'/></transducer>");
                    basic.LoadTransducerFile(file);
                    // The parameterless overload runs right after the path overload; the test only
                    // requires that it does not throw.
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
                // `GetInterface` is cast to the CW interface so that `SetConfiguration` and the
                // result listener are available.
                CW.ICViComCWInterface cw = (CW.ICViComCWInterface)loader.GetInterface();
                ICViComBasicInterface basic = cw.GetBasicInterface();
                // A single frequency is configured, which is why the INFO start message must
                // mention "1 frequencies".
                cw.SetConfiguration(Cw.Channels(935.2));
                // A depth of two is what the `dwCountOfBufferedResults` check below expects.
                basic.SetResultBufferDepth(new SResultBufferDepth { dwValue = 2 });
                // PPS synchronisation is chosen so that a WARNING mentioning PPS appears among the
                // start messages.
                basic.SetTimebaseSynchronisationMode(TimeBaseSynchronisationMode.Type.PPS);
                RecordingCwProcessor processor = new RecordingCwProcessor();
                cw.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                Assert.True(basic.IsMeasurementStarted());
                var messages = basic.GetMessagesDuringStartMeasurement();
                Assert.Contains(messages, m => m.eMessageType == SMessage.MessageType.Type.WARNING && m.pcszMessageText.Contains("PPS"));
                Assert.Contains(messages, m => m.eMessageType == SMessage.MessageType.Type.INFO && m.pcszMessageText.Contains("1 frequencies"));

                // At least three results must arrive before stopping, so a buffer of depth two has
                // to thrash one or more of them.
                processor.R.Wait(3, 5000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                Assert.False(basic.IsMeasurementStarted());
                SResultCounters counters = basic.GetResultCounters();
                // a depth of two keeps two of the three or more results and thrashes the others
                Assert.Equal(2u, counters.dwCountOfBufferedResults);
                Assert.True(counters.dwCountOfThrashedResults > 0);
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
                // Three frequencies make each raw data block 8 bytes of device time plus 3
                // four-byte records, 20 bytes in all.
                cw.SetConfiguration(Cw.Channels(935.2, 1000.0, 1842.6));
                RecordingRawProcessor raw = new RecordingRawProcessor();
                basic.RegisterRawDataListener(raw);
                // a refused second listener must leave the first one registered
                Assert.Equal(ViComErrorCode.LISTENER_IS_ALREADY_REGISTERED, Cw.Code(() => basic.RegisterRawDataListener(new RecordingRawProcessor())));

                basic.StartMeasurement();
                // The recorder holds pairs of info type and bytes; this waits for the first pair
                // whose type is `Data` and takes its bytes.
                byte[] data = raw.R.Wait(b => b.Key == CViComRawDataProcessor.RawDataInfo.Type.Data, 5000).Value;
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                basic.UnregisterRawDataListener(raw);

                // The first recorded pair must be `Begin`, ahead of any `Data`.
                Assert.Equal(CViComRawDataProcessor.RawDataInfo.Type.Begin, raw.R.Results[0].Key);
                // device time, then index and power of each of the three frequencies
                Assert.Equal(8 + 3 * 4, data.Length);
                // Offset 16 is 8 bytes of time plus two 4-byte records, so it points at the third
                // frequency's record, whose index must be 2.
                Assert.Equal(2, BitConverter.ToUInt16(data, 16));
                // Unregistering must remove exactly the one scanner id that was registered.
                Assert.Equal(raw.R.Registered, raw.R.Removed);
                Assert.Single(raw.R.Registered);
            }
        }

        /// <summary>
        /// Serves as both the low-level error handler and the message tracer, and collects both
        /// kinds of text in one list under a lock on that list. Low-level errors are stored as
        /// caption, ": ", then text; traced messages are stored as they arrive.
        /// </summary>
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
                // `using` disposes the loader before the registry, so the handler stays registered
                // while the loader shuts down.
                registry.Register(handler);
                // The tracer is set globally, so it is reset to null in `finally` to keep later
                // tests from writing into this handler.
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
                // Checked after tracing is reset; the texts come from connect, identify and the
                // lost connection.
                Assert.Contains(handler.Texts, t => t.StartsWith("connect Tsmx/CW to 127.0.0.1"));
                Assert.Contains(handler.Texts, t => t.StartsWith("identify:"));
                // A low-level error shows up with its caption, here "ViCom", before the text.
                Assert.Contains("ViCom: connection to 127.0.0.1 lost", handler.Texts);
            }
        }

        /// <summary>
        /// Copies each character of `what` into the native exception's `what` buffer as an `sbyte`,
        /// then constructs `CViComErrorConverter` over a pointer to it. The test expects the throw
        /// to come from that construction, so the `using` body stays empty.
        /// </summary>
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
            // The native message must carry over unchanged as the `Message` of a `CViComError`
            // with code `INTERNAL`.
            CViComError error = Assert.Throws<CViComError>(() => ConvertNativeException("bad_alloc"));
            Assert.Equal(ViComErrorCode.INTERNAL, error.ErrorCode);
            Assert.Equal("bad_alloc", error.Message);
        }
    }
}
