using System;
using System.Collections.Generic;

namespace VelreFen.ViCom.Net.LTE
{
  public partial class SMeasResult
  {
    public UInt32 dwChannelIndex;              //!< MS channelindex
    /// <summary>
    /// UInt32 milliseconds wraps after about 49.7 days (4294967295 ms), so compare PC timestamps
    /// with wrap in mind.
    /// </summary>
    public UInt32 dwPcTimeStampInMs;           //!< PC timestamp in ms
    public UInt64 u64DeviceTimeInNs;           //!< Device timestamp in ns
    public List<SSignals> ListOfSignals; //!< signal analyzer, general signal analysis
    public List<SWidebandRsCinrResult> ListOfWidebandRsCinrResults; //!< wideband RS CINR result
    public List<SRssiAndSpectrumResult> ListOfRssiAndSpectrumResults; //!< RSSI and spectrum result
    public List<SMimoResult> ListOfMimoResults; //!< MIMO result
    public List<SThroughputEstimationResult> ListOfThroughputEstimationResults; //!< scheduled throughput result
    public List<SMbmsResult> ListOfMbmsResults; //!< MBMS result
    public List<SLteMResult> ListOfLteMResults; //!< LTE-M result
    public SDemodResult pDemodResult;          //!< demodulation result
    public List<SMeasurementRate> ListMeasurementRates;
    /// <summary>
    /// Filled separately from ListMeasurementRates; both start empty.
    /// </summary>
    public List<SMeasurementRate> ListMeasurementRatesTotal;

    /// <summary>
    /// Every collection and the demodulation result are created here, so a fresh result never holds
    /// null members and consumers can enumerate or add without checks; an empty list means no
    /// results of that kind.
    /// </summary>
    public SMeasResult()
    {
      ListOfSignals = new List<SSignals>();
      ListOfWidebandRsCinrResults = new List<SWidebandRsCinrResult>();
      ListOfRssiAndSpectrumResults = new List<SRssiAndSpectrumResult>();
      ListOfMimoResults = new List<SMimoResult>();
      ListOfThroughputEstimationResults = new List<SThroughputEstimationResult>();
      ListOfMbmsResults = new List<SMbmsResult>();
      ListOfLteMResults = new List<SLteMResult>();
      pDemodResult = new SDemodResult();
      ListMeasurementRates = new List<SMeasurementRate>();
      ListMeasurementRatesTotal = new List<SMeasurementRate>();
    }
  }
}
