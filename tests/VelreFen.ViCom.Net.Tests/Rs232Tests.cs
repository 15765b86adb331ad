/*
 * Drives the RS232 interface end to end over a loader connected to `Cw.Address`. The test sets the
 * baud rate, registers a `Recorder` as the result listener and starts measuring. It sends text and
 * checks that the same characters arrive through the listener callback and through polling
 * `GetResult`. It then checks silent mode, the receive-buffer overrun and the settings read-back.
 * The listener is unregistered only after measurement has stopped, so every result produced before
 * the stop reaches the `Recorder`.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.RS232;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V6 RS232 against the stand-in's loop-back port.</summary>
    public class Rs232Tests
    {
        /// <summary>
        /// Routes each `Rs232DataProcessor` callback into one shared `Recorder&lt;SMeasResult&gt;`:
        /// scanner ids go to Register/Remove and results go to Add. `Received` joins the characters
        /// of all recorded results in arrival order while holding the lock on `R`, so the two sends
        /// appear as "AT+CSQ\r\n" followed by the x's.
        /// </summary>
        class Recorder : Rs232DataProcessor
        {
            public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
            public override void RegisterScannerId(ushort id) { R.Register(id); }
            public override void RemoveScannerId(ushort id) { R.Remove(id); }
            public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
            public string Received { get { lock (R) return string.Concat(R.Results.Select(r => r.pReceiveData.pcCharacters)); } }
        }

        /// <summary>
        /// The count is the string length, so "AT+CSQ\r\n" gives `dwCharCount` 8 and the 5000 x's
        /// give 5000.
        /// </summary>
        static SCharacterBuffer Text(string text)
        {
            return new SCharacterBuffer { dwCharCount = (uint)text.Length, pcCharacters = text };
        }

        [Fact]
        public void V6_SentCharactersComeBackThroughListenerAndGetResultWithOverrunAndSettingsReadBack()
        {
            using (CViComLoader<RS232.ICViComRS232Interface> loader = new CViComLoader<RS232.ICViComRS232Interface>(DeviceType.Tsmx))
            {
                loader.Connect(Cw.Address, null);
                ICViComRS232Interface rs232 = loader.GetInterface();
                ICViComBasicInterface basic = rs232.GetBasicInterface();
                // This rate is set before measuring starts and is checked again by `GetSettings`
                // at the end.
                rs232.SetBaudRate(etBAUDRATE.BAUDRATE_115200);

                Recorder recorder = new Recorder();
                rs232.RegisterResultDataListener(recorder);
                basic.StartMeasurement();
                rs232.SendData(Text("AT+CSQ\r\n"));
                // Waits for the first listener result before polling, so the listener and
                // `GetResult` are compared on the same echoed text.
                recorder.R.Wait(1, 5000);
                SMeasResult polled = rs232.GetResult(2000);
                Assert.Equal("AT+CSQ\r\n", recorder.Received);
                Assert.Equal("AT+CSQ\r\n", polled.pReceiveData.pcCharacters);
                // Eight characters are far below the 4096-character buffer, so the first result
                // must not flag an overrun.
                Assert.False(recorder.R.Results[0].pHardwareErros.bOverrunError);

                // in silent mode nothing is sent; past the 4096-character receive buffer characters are lost
                rs232.SetSilentMode(etSILENT_MODE.SILENTMODE_SWITCH_ON);
                // "lost" is sent while silent mode is on; the `DoesNotContain` check after
                // stopping proves it never echoed back.
                rs232.SendData(Text("lost"));
                rs232.SetSilentMode(etSILENT_MODE.SILENTMODE_SWITCH_OFF);
                // 5000 characters exceed the 4096-character receive buffer by 904, which forces
                // the overrun flag checked on the second result.
                rs232.SendData(Text(new string('x', 5000)));
                recorder.R.Wait(2, 5000);
                Assert.True(recorder.R.Results[1].pHardwareErros.bOverrunError);
                Assert.StartsWith("AT+CSQ\r\nxxx", recorder.Received);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                rs232.UnregisterResultDataListener(recorder);
                Assert.DoesNotContain("lost", recorder.Received);
                // The upper bound is the 8 characters of the first message plus at most one full
                // buffer of 4096 x's.
                Assert.True(recorder.Received.Length <= 8 + 4096);

                SSettings read = rs232.GetSettings();
                Assert.Equal(etBAUDRATE.BAUDRATE_115200, read.eBaudRate);
                Assert.Equal(etSILENT_MODE.SILENTMODE_SWITCH_OFF, read.eSilentMode);
            }
        }
    }
}
