/*
 * Runs a TSMX CW measurement on two frequencies. Single-channel type, RMS detector, automatic
 * attenuation switching and a free-run trigger are all set before the listener is registered and
 * the measurement starts. After three pushed results and one poll, the test stops and unregisters.
 * It then checks the scanner ids, the per-frequency powers, the time order and the settings read
 * back, including a result buffer depth of 1024 that it never set.
 */
using System;
using System.Linq;
using System.Threading;
using VelreFen.ViCom.Net.CW;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V6 CW through CViComTsmxLoaderCW against the stand-in.</summary>
    public class CwTests
    {
        [Fact]
        public void V6_TwoFrequenciesResultsThroughListenerAndGetResultAndSettingsReadBack()
        {
            using (CViComLoader<CW.ICViComCWInterface> loader = new CViComLoader<CW.ICViComCWInterface>(DeviceType.Tsmx))
            {
                loader.Connect(Cw.Address, null);
                ICViComCWInterface cw = (ICViComCWInterface)loader.GetInterface();
                ICViComBasicInterface basic = cw.GetBasicInterface();
                // Frequencies here are given in MHz through Cw.Channels, unlike the Hz-based
                // channel tables the other technologies use.
                cw.SetMeasurementType(etMeasType.MT_SingleChannel);
                // 935.2 MHz carries a -52 dBm carrier of the stand-in's air; 1000 MHz only noise
                cw.SetConfiguration(Cw.Channels(935.2, 1000.0));
                cw.SetDetector(etDetector.TD_RMS);
                cw.SetAttenuationSwitchMode(etAttenuationSwitchMode.AS_AUTO);
                cw.SetTrigger(new STriggerSettings { eTriggerMode = STriggerSettings.etTriggerMode.TM_FREE_RUN, dTriggerFactor = 2 });

                RecordingCwProcessor processor = new RecordingCwProcessor();
                cw.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                processor.R.Wait(3, 5000);
                SMeasResult polled = cw.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                cw.UnregisterResultDataListener(processor);

                // Exactly one scanner id is registered, and unregistering reports that same id as
                // removed.
                Assert.Single(processor.R.Registered);
                Assert.Equal(processor.R.Registered, processor.R.Removed);
                SMeasResult first = processor.R.Results[0];
                Assert.Equal(2, first.ListOfPowerResults.Count);
                Assert.Equal(new ushort[] { 0, 1 }, first.ListOfPowerResults.Select(p => p.wFrequencyIndex));
                // sPowerInDBm100 is in hundredths of a dBm: -54 to -50 dBm around the carrier and
                // -120 to -100 dBm for noise.
                Assert.InRange(first.ListOfPowerResults[0].sPowerInDBm100, -5400, -5000);
                Assert.InRange(first.ListOfPowerResults[1].sPowerInDBm100, -12000, -10000);
                Assert.False(first.ListOfPowerResults[0].bAdcOverflow);
                // The reported attenuation equals the eMinAttenuation that Cw.Channels puts on
                // every frequency.
                Assert.Equal(STSMxAttenuation.AttMode.Type.PA_ON_RF0_IF0, first.ListOfPowerResults[0].eAttMode);
                // Device time must grow from one result to the next.
                Assert.True(processor.R.Results[1].u64DeviceTimeIn40ns > first.u64DeviceTimeIn40ns);
                // the poll gets the oldest buffered result, the same scan the listener got first
                Assert.Equal(first.u64DeviceTimeIn40ns, polled.u64DeviceTimeIn40ns);
                Assert.Equal(first.ListOfPowerResults[0].sPowerInDBm100, polled.ListOfPowerResults[0].sPowerInDBm100);

                SSettings settings = cw.GetSettings();
                Assert.Equal(2u, settings.ChannelSettings.dwCount);
                Assert.Equal(new[] { 935.2, 1000.0 }, settings.ChannelSettings.TableOfFrequencySetting.Select(f => f.dCenterFrequencyInMHz));
                // 1000 µs is the measuring time Cw.Channels gives each frequency.
                Assert.Equal(1000u, settings.ChannelSettings.TableOfFrequencySetting[1].dwMeastimeIn_us);
                Assert.Equal(etDetector.TD_RMS, settings.eDetector);
                Assert.Equal(etMeasType.MT_SingleChannel, settings.eMeasType);
                Assert.Equal(2.0, settings.TriggerSettings.dTriggerFactor);
                Assert.Equal(1024u, settings.ResultBufferDepth.dwValue);
            }
        }
    }
}
