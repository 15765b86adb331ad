/*
 * Checks that CViComLoader<T> connects for each family/technology pair and refuses the rest. Each
 * Theory row names its technology interface as a string. The test resolves that string to a type
 * in the library assembly and closes the private generic helper over it by reflection, so one
 * generic body serves every pair. The helper needs the order construct, Connect, GetInterface,
 * Disconnect, and checks Connected() on either side. The facts below check refusal messages and
 * error codes for unknown families, missing technologies, GetInterface before a connection, and a
 * connect to a host with no scanner followed by a retry on the same loader.
 */
using System;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V1 through CViComLoader&lt;T&gt;: every family/technology pair the dispatcher offers, and its refusals.</summary>
    public class LoaderTests
    {
        /// <summary>
        /// Connects, gets the technology interface (the class the dispatcher derives from the
        /// interface's name) and the basic interface of the family's receiver, and disconnects.
        /// </summary>
        static void ConnectGetAndDisconnect<T>(DeviceType family, Receiver.Type receiver) where T : class
        {
            // The using block disposes the loader even when an assertion inside throws partway, so
            // a failing pair still releases its loader before the next row runs.
            using (CViComLoader<T> loader = new CViComLoader<T>(family))
            {
                Assert.False(loader.Connected());
                loader.Connect(Cw.Address);
                Assert.True(loader.Connected());
                T technology = loader.GetInterface();
                // The expected class name is the interface name minus its first character.
                // ICViComCWInterface gives CViComCWInterface, and FastACD.IViComFastACDInterface
                // gives ViComFastACDInterface.
                Assert.Equal(typeof(T).Name.Substring(1), technology.GetType().Name);
                // Asks the basic interface for connected receivers with a 1000 timeout and
                // compares only the first entry's receiver type. This is why the GPS row for a
                // TSMx expects TSMX_PPS2 rather than TSML_CW.
                Assert.Equal(receiver, loader.GetBasicInterface().GetConnectedReceivers(1000).Receivers[0].eReceiver);
                ((IDisposable)technology).Dispose();
                // Disconnect reports success as a bool, and Connected() must return to false
                // afterwards.
                Assert.True(loader.Disconnect());
                Assert.False(loader.Connected());
            }
        }

        /// <summary>
        /// Each row gives the family, the technology interface as a name relative to the
        /// VelreFen.ViCom.Net namespace, and the receiver type the basic interface should report.
        /// Rows list only pairs expected to succeed.
        /// </summary>
        [Theory]
        [InlineData(DeviceType.Tsmx, "CDMA.ICViComCdmaInterface", Receiver.Type.TSML_CW)]
        [InlineData(DeviceType.Tsmx, "CW.ICViComCWInterface", Receiver.Type.TSML_CW)]
        [InlineData(DeviceType.Tsmx, "RFSCAN.ICViComRFScanInterface", Receiver.Type.TSML_CW)]
        [InlineData(DeviceType.Tsmx, "WCDMA.ICViComWcdmaInterface", Receiver.Type.TSML_CW)]
        [InlineData(DeviceType.Tsmx, "GSM.ICViComGsmInterface", Receiver.Type.TSML_CW)]
        // a TSMx asks for GPS through the TSMx_PPS2 loader
        [InlineData(DeviceType.Tsmx, "GPS.ICViComGpsInterface", Receiver.Type.TSMX_PPS2)]
        [InlineData(DeviceType.Tsmx, "RS232.ICViComRS232Interface", Receiver.Type.TSML_CW)]
        [InlineData(DeviceType.Tsmx_Pps2, "GPS.ICViComGpsInterface", Receiver.Type.TSMX_PPS2)]
        [InlineData(DeviceType.Tsmw, "CDMA.ICViComCdmaInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsmw, "RFPOWERSCAN.ICViComRFPowerScanInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsmw, "WCDMA.ICViComWcdmaInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsmw, "GSM.ICViComGsmInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsmw, "LTE.ICViComLteInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsmw, "GPS.ICViComGpsInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsmw, "ACD.ICViComAcdInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsmw, "CWScan.ICViComCWScanInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsmw, "WIMAX.ICViComWimaxInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsmw, "FastACD.IViComFastACDInterface", Receiver.Type.TSMW)]
        [InlineData(DeviceType.Tsme, "CDMA.ICViComCdmaInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "RFPOWERSCAN.ICViComRFPowerScanInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "WCDMA.ICViComWcdmaInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "GSM.ICViComGsmInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "LTE.ICViComLteInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "GPS.ICViComGpsInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "ACD.ICViComAcdInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "CWScan.ICViComCWScanInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "WIMAX.ICViComWimaxInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "BLOCKIQ.ICViComBlockIqInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "IOT.ICViComIotInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "NR.ICViComNrInterface", Receiver.Type.TSME)]
        [InlineData(DeviceType.Tsme, "FastACD.IViComFastACDInterface", Receiver.Type.TSME)]
        // the TSME6 shares the TSME loaders
        [InlineData(DeviceType.Tsme6, "NR.ICViComNrInterface", Receiver.Type.TSME)]
        public void V1_EachFamilyTechnologyPairConnectsAndGivesItsInterfaces(DeviceType family, string technologyInterface, Receiver.Type receiver)
        {
            // With throwOnError set to true, a misspelt row fails here instead of passing null on.
            // For example "CW.ICViComCWInterface" resolves to
            // VelreFen.ViCom.Net.CW.ICViComCWInterface in the assembly that holds CViComLoader<>.
            Type t = typeof(CViComLoader<>).Assembly.GetType("VelreFen.ViCom.Net." + technologyInterface, true);
            // The helper is private and static, hence NonPublic | Static. MakeGenericMethod closes
            // it over the resolved type, and Invoke with a null target runs it. An assertion
            // failing inside arrives wrapped in a TargetInvocationException.
            typeof(LoaderTests).GetMethod("ConnectGetAndDisconnect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(t).Invoke(null, new object[] { family, receiver });
        }

        [Fact]
        public void V1_RefusesUnknownAndTestDevicesAndTechnologiesTheFamilyLacks()
        {
            // Each lambda both constructs and connects, so the refusal may come from either step.
            // Any exception type passes, and only a substring of its message is checked: the
            // family name in quotes.
            Assert.Contains("'Unknown'", Assert.ThrowsAny<Exception>(() => new CViComLoader<CW.ICViComCWInterface>(DeviceType.Unknown).Connect(Cw.Address)).Message);
            Assert.Contains("'TsmTest'", Assert.ThrowsAny<Exception>(() => new CViComLoader<CW.ICViComCWInterface>(DeviceType.TsmTest).Connect(Cw.Address)).Message);
            // For a family that exists but lacks the technology, the message names the family and
            // the technology class in angle brackets, e.g. TSMW<CViComCWInterface> for CW on a
            // TSMW.
            Assert.Contains("TSMW<CViComCWInterface>", Assert.ThrowsAny<Exception>(() => new CViComLoader<CW.ICViComCWInterface>(DeviceType.Tsmw).Connect(Cw.Address)).Message);
            Assert.Contains("TSMx<CViComLteInterface>", Assert.ThrowsAny<Exception>(() => new CViComLoader<LTE.ICViComLteInterface>(DeviceType.Tsmx).Connect(Cw.Address)).Message);
            // Tsmx_Pps2 appears as TSMx in this message and Tsme6 as TSME, matching the loaders
            // those families share.
            Assert.Contains("TSMx<CViComRS232Interface>", Assert.ThrowsAny<Exception>(() => new CViComLoader<RS232.ICViComRS232Interface>(DeviceType.Tsmx_Pps2).Connect(Cw.Address)).Message);
            Assert.Contains("TSME<CViComRS232Interface>", Assert.ThrowsAny<Exception>(() => new CViComLoader<RS232.ICViComRS232Interface>(DeviceType.Tsme6).Connect(Cw.Address)).Message);
        }

        [Fact]
        public void V1_GetInterfaceBeforeConnectAndAFailedConnectAreRefused()
        {
            // One loader goes through three states in order: no family loader, then a family
            // loader without a scanner, then connected. Each check depends on the state the step
            // before left.
            using (CViComLoader<CW.ICViComCWInterface> loader = new CViComLoader<CW.ICViComCWInterface>(DeviceType.Tsmx))
            {
                // no family loader yet
                Assert.Contains("not connected", Assert.ThrowsAny<Exception>(() => loader.GetInterface()).Message);
                // a family loader, but no scanner
                loader.SetSettings(new SReceiverSettings());
                // After SetSettings the loader has a family loader but no scanner. GetInterface
                // then fails with a coded error rather than the 'not connected' message, and the
                // code is read through Cw.Code.
                Assert.Equal(ViComErrorCode.CW_INTERFACE_NOT_FOUND, Cw.Code(() => loader.GetInterface()));

                // The listener collects errors raised during Connect, so the lost-connection
                // report can be counted.
                RecordingReceiverListener listener = new RecordingReceiverListener();
                CViComError error;
                // The overload with an out error returns false instead of throwing. Its error
                // carries CONNECT_FAILED, and the error string names the host that was tried.
                Assert.False(loader.Connect("no-scanner.test", out error, listener));
                Assert.Equal(ViComErrorCode.CONNECT_FAILED, error.ErrorCode);
                Assert.Contains("no-scanner.test", error.ErrorString);
                // Exactly one error must reach the listener, and it must be of type
                // ConnectionLost.
                Assert.Equal(CViComReceiverListener.Error.Type.ConnectionLost, Assert.Single(listener.Errors));
                // After the failure the same instance connects to Cw.Address with a null error and
                // then yields a CW interface.
                Assert.True(loader.Connect(Cw.Address, out error));
                Assert.Null(error);
                Assert.IsAssignableFrom<CW.ICViComCWInterface>(loader.GetInterface());
            }
        }
    }
}
