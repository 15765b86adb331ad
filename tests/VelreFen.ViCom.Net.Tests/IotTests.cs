/*
 * Measures one NB-IoT carrier at 800.1 MHz in stand-alone mode with MIB demodulation. It checks
 * the signals, the reference-signal power, the demodulated MIB, the channel state and the settings
 * read back. DecodedSib1 repeats the same connect, configure, register, start and wait sequence
 * with a SIB1 request and returns the decoded text, so a caller can get that text without writing
 * out the measurement steps.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.IOT;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    class IotProcessor : ScannerDataProcessor2
    {
        /// <summary>
        /// Filled from the scanner's callbacks while the test thread waits in R.Wait.
        /// </summary>
        public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
    }

    /// <summary>V6 IOT through CViComTsmeLoaderIot against the stand-in.</summary>
    public class IotTests
    {
        /// <summary>
        /// Every channel is set to stand-alone mode with an average block count of 40000 per 1000
        /// s.
        /// </summary>
        static SChannelSettings Channels(params double[] frequenciesInHz)
        {
            SChannelSettings c = new SChannelSettings();
            c.dwCount = (uint)frequenciesInHz.Length;
            c.pTableOfFrequencySetting = frequenciesInHz.Select(f => new SFrequencySetting { dCenterFrequencyInHz = f, enOperationMode = SFrequencySetting.OperationMode.Type.STAND_ALONE, dwAvgBlockCountPer1000Sec = 40000 }).ToArray();
            return c;
        }

        /// <summary>
        /// dwCountOfRequests agrees with the one-element request array.
        /// </summary>
        static SDemodulationSettings Demod(Pdu.Type pdu)
        {
            SDemodulationSettings d = new SDemodulationSettings();
            d.sStartMeasurementRequests = new SDemodRequests { dwCountOfRequests = 1, pDemodRequests = new[] { new SDemodRequests.SDemodRequest { ePDU = pdu } } };
            return d;
        }

        [Fact]
        public void V6_NbIotCellSignalsChannelStateAndSettings()
        {
            using (CViComLoader<IOT.ICViComIotInterface> loader = new CViComLoader<IOT.ICViComIotInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComIotInterface iot = (ICViComIotInterface)loader.GetInterface();
                ICViComBasicInterface basic = iot.GetBasicInterface();
                // 800.1 MHz: PCI 33, -83 dBm over 180 kHz
                iot.SetConfiguration(Channels(800.1e6), Demod(Pdu.Type.MIB));

                IotProcessor processor = new IotProcessor();
                iot.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                // Returns the earliest recorded result that carries a demodulated message.
                SMeasResult demod = processor.R.Wait(r => r.pDemodResult != null, 5000);
                SMeasResult polled = iot.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                iot.UnregisterResultDataListener(processor);

                Assert.Equal(processor.R.Registered, processor.R.Removed);
                SMeasResult first = processor.R.Results[0];
                Assert.Equal(first.dwPcTimeStampInMs, polled.dwPcTimeStampInMs);
                SMeasResult.SSignals s = first.ListOfSignals.Single();
                Assert.Equal((ushort)33, s.wPhysicalCellId);
                // NRSRP: the cell's power over 12 subcarriers
                Assert.InRange(s.ListOfReferenceSignals.Single().fNrsrpInDBm, -94.1f, -93.5f);
                Assert.True(s.ListOfReferenceSignals[0].fNrsCinrInDB > 20);
                Assert.Single(s.ListOfPrimarySyncSignals);
                Assert.Equal(Pdu.Type.MIB, demod.pDemodResult.ePDU);
                // The operation mode comes back as a byte holding the enum value that Channels
                // set.
                Assert.Equal((byte)SFrequencySetting.OperationMode.Type.STAND_ALONE, demod.pDemodResult.bOperationMode);
                Assert.True(iot.GetChannelState(0).bIsEnabled);
                // 40000 blocks per 1000 s is 40 blocks a second.
                Assert.Equal(40.0, iot.GetChannelState(0).dAvgBlockCountInHz);

                SSettings settings = iot.GetSettings();
                Assert.Equal(800.1e6, settings.ChannelSettings.pTableOfFrequencySetting.Single().dCenterFrequencyInHz);
                Assert.Equal(SFrequencySetting.OperationMode.Type.STAND_ALONE, settings.ChannelSettings.pTableOfFrequencySetting[0].enOperationMode);
            }
        }

        /// <summary>The text of a SIB1 demodulated from the IOT cell at 800.1 MHz.</summary>
        internal static string DecodedSib1()
        {
            // Opens its own connection, which the using block disposes once the text has been
            // read.
            using (CViComLoader<IOT.ICViComIotInterface> loader = new CViComLoader<IOT.ICViComIotInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComIotInterface iot = (ICViComIotInterface)loader.GetInterface();
                iot.SetConfiguration(Channels(800.1e6), Demod(Pdu.Type.SIB1));
                IotProcessor processor = new IotProcessor();
                iot.RegisterResultDataListener(processor);
                iot.GetBasicInterface().StartMeasurement();
                // Throws TimeoutException if no demodulated result arrives within 5000 ms.
                SMeasResult.SDemodResult d = processor.R.Wait(r => r.pDemodResult != null, 5000).pDemodResult;
                iot.GetBasicInterface().StopMeasurement();
                // The PDU type, bit count and bits of the demodulated SIB1 are passed back in for
                // decoding.
                return iot.RetrieveTextForPDU(new SL3DecoderRequest { ePDU = d.ePDU, dwBitCount = d.dwBitCount, pbBitStream = d.pbBitStream }, 1000).pcPduText;
            }
        }
    }
}
