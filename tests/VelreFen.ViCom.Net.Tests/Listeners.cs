using System;
using System.Collections.Generic;
using System.Threading;
using VelreFen.ViCom.Net;
using Xunit;

// The stand-in's scanner and its connections are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>Records what a receiver listener is told.</summary>
    class RecordingReceiverListener : CViComReceiverListener
    {
        public readonly List<float> Progress = new List<float>();
        public readonly List<string> ProgressTexts = new List<string>();
        public readonly List<Warning.Type> Warnings = new List<Warning.Type>();
        public readonly List<Error.Type> Errors = new List<Error.Type>();
        public readonly List<string> ErrorTexts = new List<string>();

        public override void OnConnectProgress(float progressInPct, string message) { lock (this) { Progress.Add(progressInPct); ProgressTexts.Add(message); } }
        public override void OnWarning(Warning.Type warning, string warningMessage) { lock (this) Warnings.Add(warning); }
        public override void OnError(Error.Type error, string errorMessage) { lock (this) { Errors.Add(error); ErrorTexts.Add(errorMessage); } }
    }

    /// <summary>Counts scanner ids and keeps results; Wait blocks until n results came.</summary>
    class RecordingCwProcessor : CwDataProcessor
    {
        public readonly List<ushort> Registered = new List<ushort>();
        public readonly List<ushort> Removed = new List<ushort>();
        public readonly List<CW.SMeasResult> Results = new List<CW.SMeasResult>();

        public override void RegisterScannerId(ushort id) { lock (this) Registered.Add(id); }
        public override void RemoveScannerId(ushort id) { lock (this) Removed.Add(id); }
        public override void OnScannerDataMeasured(CW.SMeasResult pData) { lock (this) { Results.Add(pData); Monitor.PulseAll(this); } }

        public bool Wait(int n, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (this)
            {
                while (Results.Count < n)
                {
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                        return false;
                    Monitor.Wait(this, left);
                }
                return true;
            }
        }
    }

    class RecordingRawProcessor : CViComRawDataProcessor
    {
        public readonly List<ushort> Registered = new List<ushort>();
        public readonly List<ushort> Removed = new List<ushort>();
        public readonly List<KeyValuePair<RawDataInfo.Type, byte[]>> Blocks = new List<KeyValuePair<RawDataInfo.Type, byte[]>>();

        public override void RegisterScannerId(ushort id) { lock (this) Registered.Add(id); }
        public override void RemoveScannerId(ushort id) { lock (this) Removed.Add(id); }
        public override void OnScannerDataMeasured(byte[] pRawData, RawDataInfo.Type rawDataInfo) { lock (this) Blocks.Add(new KeyValuePair<RawDataInfo.Type, byte[]>(rawDataInfo, pRawData)); }
    }

    static class Cw
    {
        public const string Address = "127.0.0.1";

        public static CW.SChannelSettings Channels(params double[] centerFrequenciesInMHz)
        {
            CW.SChannelSettings settings = new CW.SChannelSettings();
            settings.dwCount = (uint)centerFrequenciesInMHz.Length;
            settings.TableOfFrequencySetting = new CW.SFrequencySetting[centerFrequenciesInMHz.Length];
            for (int i = 0; i < centerFrequenciesInMHz.Length; i++)
            {
                settings.TableOfFrequencySetting[i] = new CW.SFrequencySetting();
                settings.TableOfFrequencySetting[i].dCenterFrequencyInMHz = centerFrequenciesInMHz[i];
                settings.TableOfFrequencySetting[i].dBandwidthInHz = 200000;
                settings.TableOfFrequencySetting[i].eMinAttenuation = STSMxAttenuation.AttMode.Type.PA_ON_RF0_IF0;
                settings.TableOfFrequencySetting[i].dwMeastimeIn_us = 1000;
            }
            return settings;
        }

        public static ViComErrorCode Code(Action action)
        {
            return Assert.Throws<CViComError>(action).ErrorCode;
        }
    }
}
