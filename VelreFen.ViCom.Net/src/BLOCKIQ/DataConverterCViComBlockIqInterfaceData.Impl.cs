/*
 * Deep-copies a native BLOCKIQ measurement result into managed objects, so the returned object
 * holds no reference to native memory. The optional filter response and IQ block are each rebuilt
 * with a newly allocated sample array that is filled element by element, and the measurement-rate
 * records are copied into a new list. A second overload turns a native unsigned range into a
 * managed SRange.
 */
using System;
using System.Collections.Generic;

namespace VelreFen.ViCom.Net.BLOCKIQ {
	/// <summary>
	/// The missing half of the BLOCKIQ converter: the result and the limits.
	/// </summary>
	public partial class DataConverterCViComBlockIqInterfaceData {

		/// <summary>
		/// Returns null for a null pointer; a missing filter response or IQ block stays null.
		/// </summary>
		public unsafe SMeasResult Convert2M(global::VelreFen.ViCom.BLOCKIQ.SMeasResult * inputValue)
		{
			SMeasResult returnValue = null;
			if(inputValue != null) {
				returnValue = new SMeasResult();
				returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
				returnValue.pFilterResponse = null;
				if(inputValue->pFilterResponse != null) {
					global::VelreFen.ViCom.BLOCKIQ.SMeasResult.SFilterResponse * f = inputValue->pFilterResponse;
					returnValue.pFilterResponse = new SMeasResult.SFilterResponse();
					returnValue.pFilterResponse.dFrequencySpacingInHz = f->dFrequencySpacingInHz;
					returnValue.pFilterResponse.bIsPeriodic = f->bIsPeriodic;
					returnValue.pFilterResponse.dwCountOfSamples = f->dwCountOfSamples;
					// The managed array length comes from dwCountOfSamples, and the loop reads
					// exactly that many native samples. A count of 0 gives an empty array rather
					// than null.
					returnValue.pFilterResponse.pTransferFunction = new SComplexLong[f->dwCountOfSamples];
					for(uint i = 0; i < f->dwCountOfSamples; i++) {
						returnValue.pFilterResponse.pTransferFunction[i] = new SComplexLong();
						returnValue.pFilterResponse.pTransferFunction[i].lRe = f->pTransferFunction[i].lRe;
						returnValue.pFilterResponse.pTransferFunction[i].lIm = f->pTransferFunction[i].lIm;
					}
				}
				returnValue.pIqData = null;
				if(inputValue->pIqData != null) {
					global::VelreFen.ViCom.BLOCKIQ.SMeasResult.SIqData * iq = inputValue->pIqData;
					returnValue.pIqData = new SMeasResult.SIqData();
					returnValue.pIqData.u64DeviceTimeInNs = iq->u64DeviceTimeInNs;
					returnValue.pIqData.bOverflow = iq->bOverflow;
					returnValue.pIqData.dActualSamplingRateInHz = iq->dActualSamplingRateInHz;
					returnValue.pIqData.dIqGainInDB = iq->dIqGainInDB;
					returnValue.pIqData.dwCountOfSamples = iq->dwCountOfSamples;
					// IQ samples follow the same pattern: for example, a dwCountOfSamples of 1024
					// yields a 1024-element SComplex array, each element built new and given its
					// float real and imaginary parts.
					returnValue.pIqData.pIqSamples = new SComplex[iq->dwCountOfSamples];
					for(uint i = 0; i < iq->dwCountOfSamples; i++) {
						returnValue.pIqData.pIqSamples[i] = new SComplex();
						returnValue.pIqData.pIqSamples[i].fRe = iq->pIqSamples[i].fRe;
						returnValue.pIqData.pIqSamples[i].fIm = iq->pIqSamples[i].fIm;
					}
				}
				// The list is created even when dwCountOfMeasurementRates is 0, so a non-null
				// input always produces a list, possibly empty, and never null.
				returnValue.ListMeasurementRates = new List<SMeasurementRate>();
				for(uint i = 0; i < inputValue->dwCountOfMeasurementRates; i++) {
					SMeasurementRate rate = new SMeasurementRate();
					// The cast keeps the native enum's numeric value, and no range check is made.
					rate.eMeasRateType = (SMeasurementRate.MeasRateType.Type) inputValue->pListMeasurementRates[i].eMeasRateType;
					rate.dwCountOfMeasurements = inputValue->pListMeasurementRates[i].dwCountOfMeasurements;
					rate.dStartTimeInSec = inputValue->pListMeasurementRates[i].dStartTimeInSec;
					rate.dEndTimeInSec = inputValue->pListMeasurementRates[i].dEndTimeInSec;
					rate.dwMeasRateInMilliHz = inputValue->pListMeasurementRates[i].dwMeasRateInMilliHz;
					returnValue.ListMeasurementRates.Add(rate);
				}
			}
			return returnValue;
		}

		public unsafe SRange<UInt32> Convert2M(global::VelreFen.ViCom.SRange<UInt32> * inputValue)
		{
			// The native range is dereferenced directly, and its minimum, maximum and default go
			// to the SRange constructor in that order.
			return new SRange<UInt32>(inputValue->minimum, inputValue->maximum, inputValue->defaultValue);
		}
	}
}
