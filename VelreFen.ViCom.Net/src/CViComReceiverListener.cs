using System;
using System.Collections.Generic; //For generating .Net Wrapper function call parameters. Do Not Remove.
using System.Runtime.InteropServices; //For generating .Net Wrapper function call parameters. Do Not Remove.
using VelreFen.ViCom.Types; //For generating .Net Wrapper function call parameters. Do Not Remove.


namespace VelreFen.ViCom.Net
{
    /// <summary>
    /// Base class for receiving connection progress, warnings and errors from the receiver.
    /// </summary>
    public abstract class CViComReceiverListener : IDisposable
    {
        public class Warning
        {
            /// <summary>
            /// The numbers must stay equal to the native warning codes, because callers map values
            /// across by member.
            /// </summary>
            public enum Type
            {
                /// Dsp Limit Reached
                DspLimitReached = 0,

                /// Bad Throughput
                BadThroughput = 1,

                /// Self Alignment Data Missing
                SelfAlignmentDataMissing = 2,

                /// Firmware Outdated
                FirmwareOutdated = 3,

                /// RF level too high
                RfLevelHigh = 4,
            }
        }
            public class Error
            {
                /// <summary>
                /// The numbers must stay equal to the native error codes.
                /// </summary>
                public enum Type
                {
                    /// License Error
                    LicenseError = 0,

                    /// Connection Lost
                    ConnectionLost = 1,

                    /// Cable Sync Failure
                    CableSyncFailure = 2,

                    /// RF Overflow
                    RfOverflow = 3,

                    /// Insufficient MTU size
                    InsufficientMtuSize = 4,
                };
            }
            /// <summary>
            /// progressInPct is a percentage, and message is already converted to a managed string.
            /// </summary>
            public abstract void OnConnectProgress(Single progressInPct, String message);

            public abstract void OnWarning(CViComReceiverListener.Warning.Type warning, String warningMessage);

            public abstract void OnError(CViComReceiverListener.Error.Type error, String errorMessage);

            protected virtual void Dispose(Boolean disposing)
            {
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
    }
}
