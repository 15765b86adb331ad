/*
 * Holds the shared recording helpers the tests use. These are listeners that store what the
 * scanner reports, the generic Recorder they write into, and Cw with the connection address and
 * the CW channel builder. Callbacks arrive off the test thread and append under the recorder's
 * lock. Add pulses any waiting thread so that Recorder.Wait, which holds the same lock, can
 * re-check its predicate.
 */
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
        /// <summary>
        /// Progress and ProgressTexts are appended together under one lock, so entry i of each
        /// comes from the same callback. Errors and ErrorTexts pair up the same way.
        /// </summary>
        public readonly List<float> Progress = new List<float>();
        public readonly List<string> ProgressTexts = new List<string>();
        public readonly List<Warning.Type> Warnings = new List<Warning.Type>();
        public readonly List<Error.Type> Errors = new List<Error.Type>();
        public readonly List<string> ErrorTexts = new List<string>();

        public override void OnConnectProgress(float progressInPct, string message) { lock (this) { Progress.Add(progressInPct); ProgressTexts.Add(message); } }
        /// <summary>
        /// Only the warning type is kept; the message is dropped.
        /// </summary>
        public override void OnWarning(Warning.Type warning, string warningMessage) { lock (this) Warnings.Add(warning); }
        public override void OnError(Error.Type error, string errorMessage) { lock (this) { Errors.Add(error); ErrorTexts.Add(errorMessage); } }
    }

    /// <summary>Keeps the scanner ids and results a processor gets; Wait blocks until a result matches, or until n came.</summary>
    class Recorder<T>
    {
        public readonly List<ushort> Registered = new List<ushort>();
        public readonly List<ushort> Removed = new List<ushort>();
        public readonly List<T> Results = new List<T>();

        public void Register(ushort id) { lock (this) Registered.Add(id); }
        public void Remove(ushort id) { lock (this) Removed.Add(id); }
        public void Add(T result) { lock (this) { Results.Add(result); Monitor.PulseAll(this); } }

        /// <summary>
        /// Returns the earliest recorded result that matches, checking stored results before
        /// waiting so that a result which arrived early is not missed. Monitor.Wait releases the
        /// lock while it sleeps and wakes on Add's PulseAll or when the remaining time runs out.
        /// The loop then checks again, and once the deadline has passed it throws TimeoutException
        /// with the current count.
        /// </summary>
        public T Wait(Func<T, bool> match, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (this)
            {
                while (true)
                {
                    foreach (T r in Results)
                        if (match(r))
                            return r;
                    // The remaining time is recomputed on every pass, so repeated wake-ups do not
                    // restart the full timeout.
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                        throw new TimeoutException("no matching result of " + Results.Count);
                    Monitor.Wait(this, left);
                }
            }
        }

        /// <summary>
        /// The predicate ignores its argument and checks Results.Count, so it matches the first
        /// stored result once n results exist. It runs inside Wait's lock, which Monitor lets the
        /// same thread take again.
        /// </summary>
        public void Wait(int n, int timeoutMs) { Wait(r => Results.Count >= n, timeoutMs); }
    }

    class RecordingCwProcessor : CwDataProcessor
    {
        public readonly Recorder<CW.SMeasResult> R = new Recorder<CW.SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(CW.SMeasResult pData) { R.Add(pData); }
    }

    class RecordingRawProcessor : CViComRawDataProcessor
    {
        /// <summary>
        /// Each raw block is stored together with its info type, in arrival order.
        /// </summary>
        public readonly Recorder<KeyValuePair<RawDataInfo.Type, byte[]>> R = new Recorder<KeyValuePair<RawDataInfo.Type, byte[]>>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(byte[] pRawData, RawDataInfo.Type rawDataInfo) { R.Add(new KeyValuePair<RawDataInfo.Type, byte[]>(rawDataInfo, pRawData)); }
    }

    static class Cw
    {
        /// <summary>
        /// Every loader in the tests connects to this address.
        /// </summary>
        public const string Address = "127.0.0.1";

        /// <summary>
        /// Frequencies are in MHz. Each one gets a 200 kHz bandwidth, PA_ON_RF0_IF0 as minimum
        /// attenuation and 1000 µs of measuring time, which are the values the CW test reads back.
        /// </summary>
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

        /// <summary>
        /// Asserts that the action throws exactly CViComError, since xUnit's Assert.Throws rejects
        /// derived types, and returns its error code.
        /// </summary>
        public static ViComErrorCode Code(Action action)
        {
            return Assert.Throws<CViComError>(action).ErrorCode;
        }
    }
}
