/*
 * Converts RFPOWERSCAN data between the managed types and native structs of the same shape.
 * Convert2Cpp writes managed sweep settings into a native struct supplied by the caller, field by
 * field. It casts enums by numeric value and copies the two variable-length arrays into NativeHeap
 * buffers. The Convert2M overloads go the other way: from native pointers they build new managed
 * objects and arrays that own their data. The settings conversion reuses the sweep-settings one,
 * and the result conversion uses a private helper for both rate lists.
 */
namespace VelreFen.ViCom.Net.RFPOWERSCAN {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The missing half of the RFPOWERSCAN converter: sweep settings both ways, the result and the limits.
	/// </summary>
	public partial class DataConverterCViComRFPowerScanInterfaceData {

		/// <summary>
		/// Fills returnValue; the transfer function and the subsequences are allocated here and freed by CleanUp.
		/// </summary>
		unsafe public VelreFen.ViCom.RFPOWERSCAN.SSweepSettings* Convert2Cpp(VelreFen.ViCom.RFPOWERSCAN.SSweepSettings* returnValue, SSweepSettings inputValue) {
			// returnValue must point to a writable native struct. Scalar fields are copied
			// unchanged, with no range check on masks, frequencies or rates.
			returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
			returnValue->dStartFrequencyInHz = inputValue.dStartFrequencyInHz;
			returnValue->dStopFrequencyInHz = inputValue.dStopFrequencyInHz;
			returnValue->bRequestRawData = inputValue.bRequestRawData;
			returnValue->sSpectrumSettings.fMaxReportingRateInHz = inputValue.sSpectrumSettings.fMaxReportingRateInHz;
			returnValue->sSpectrumSettings.fMaxDeviceMeasRateInHz = inputValue.sSpectrumSettings.fMaxDeviceMeasRateInHz;
			// Enums cross by their numeric value, so each managed enum member must keep the same
			// number as its native counterpart.
			returnValue->sSpectrumSettings.eWindowType = (VelreFen.ViCom.RFPOWERSCAN.SSpectrumSettings.WindowType.Type) inputValue.sSpectrumSettings.eWindowType;
			returnValue->sSpectrumSettings.eFFTSize = (VelreFen.ViCom.RFPOWERSCAN.SSpectrumSettings.FFTSize.Type) inputValue.sSpectrumSettings.eFFTSize;
			returnValue->sSpectrumSettings.eBandwidthType = (VelreFen.ViCom.RFPOWERSCAN.SSpectrumSettings.Bandwidth.Type) inputValue.sSpectrumSettings.eBandwidthType;
			returnValue->sSpectrumSettings.dwBandwidthInHz = inputValue.sSpectrumSettings.dwBandwidthInHz;
			returnValue->sSpectrumSettings.bLevelThreshold = inputValue.sSpectrumSettings.bLevelThreshold;
			returnValue->sSpectrumSettings.fThresholdInDbm = inputValue.sSpectrumSettings.fThresholdInDbm;
			returnValue->sSpectrumSettings.bPreamplifier = inputValue.sSpectrumSettings.bPreamplifier;
			returnValue->sSpectrumSettings.bAutoAttenuation = inputValue.sSpectrumSettings.bAutoAttenuation;
			returnValue->sSpectrumSettings.bAttenuationInDb = inputValue.sSpectrumSettings.bAttenuationInDb;
			returnValue->sMeasurementTime.dwMeasTimeInNs = inputValue.sMeasurementTime.dwMeasTimeInNs;
			returnValue->sMeasurementTime.eDetectorType = (VelreFen.ViCom.RFPOWERSCAN.SMeasurementTime.DetectorType.Type) inputValue.sMeasurementTime.eDetectorType;
			returnValue->sFrequencyDetector.dwCountOfLines = inputValue.sFrequencyDetector.dwCountOfLines;
			returnValue->sFrequencyDetector.eDetectorType = (VelreFen.ViCom.RFPOWERSCAN.SFrequencyDetector.FrequencyDetectorType.Type) inputValue.sFrequencyDetector.eDetectorType;
			returnValue->sTimeDetector.eDetectorType = (VelreFen.ViCom.RFPOWERSCAN.STimeDetector.TimeDetectorType.Type) inputValue.sTimeDetector.eDetectorType;
			returnValue->sTimeDetector.eDetectorIntervalType = (VelreFen.ViCom.RFPOWERSCAN.STimeDetector.TimeDetectorIntervalType.Type) inputValue.sTimeDetector.eDetectorIntervalType;
			returnValue->sTimeDetector.dwTimeParameterInMs = inputValue.sTimeDetector.dwTimeParameterInMs;

			// def holds the managed filter definition; its float array is the source read below.
			SChannelFilterSequence.SChannelFilterDefinition def = inputValue.sChannelFilterSequence.sChannelFilterDefinition;
			returnValue->sChannelFilterSequence.sChannelFilterDefinition.dwCountOfFrequencies = def.dwCountOfFrequencies;
			returnValue->sChannelFilterSequence.sChannelFilterDefinition.dFrequencySpacingInHz = def.dFrequencySpacingInHz;
			// Nulled first so that, with a zero count, the native definition references no buffer
			// at all.
			returnValue->sChannelFilterSequence.sChannelFilterDefinition.pfMagnitudeOfTransferFunction = null;
			if (def.dwCountOfFrequencies > 0) {
				// Allocates one float per frequency: a count of 4 gives 4 × 4 = 16 bytes. The
				// managed array must hold at least that many values, or the copy loop throws on
				// indexing.
				float* pf = (float*) NativeHeap.Alloc((int) def.dwCountOfFrequencies * sizeof(float));
				for (uint i = 0; i < def.dwCountOfFrequencies; i++) {
					pf[i] = def.pfMagnitudeOfTransferFunction[i];
				}
				// The buffer is attached only after every value has been copied.
				returnValue->sChannelFilterSequence.sChannelFilterDefinition.pfMagnitudeOfTransferFunction = pf;
			}
			// The count is copied even when it is zero. In that case no buffer is allocated and
			// pSubsequences stays null.
			returnValue->sChannelFilterSequence.dwCountOfSubsequences = inputValue.sChannelFilterSequence.dwCountOfSubsequences;
			returnValue->sChannelFilterSequence.pSubsequences = null;
			if (inputValue.sChannelFilterSequence.dwCountOfSubsequences > 0) {
				// Each native element gets the first frequency, spacing and element count of the
				// managed element at the same index. The managed pSubsequences array must be
				// non-null and at least this long whenever the count is above zero.
				VelreFen.ViCom.RFPOWERSCAN.SChannelFilterSequence.SChannelFilterSubsequence* ps = (VelreFen.ViCom.RFPOWERSCAN.SChannelFilterSequence.SChannelFilterSubsequence*) NativeHeap.Alloc((int) inputValue.sChannelFilterSequence.dwCountOfSubsequences * sizeof(VelreFen.ViCom.RFPOWERSCAN.SChannelFilterSequence.SChannelFilterSubsequence));
				for (uint i = 0; i < inputValue.sChannelFilterSequence.dwCountOfSubsequences; i++) {
					ps[i].dFirstFrequencyInHz = inputValue.sChannelFilterSequence.pSubsequences[i].dFirstFrequencyInHz;
					ps[i].dSpacingInHz = inputValue.sChannelFilterSequence.pSubsequences[i].dSpacingInHz;
					ps[i].dwCountOfElements = inputValue.sChannelFilterSequence.pSubsequences[i].dwCountOfElements;
				}
				// ps is stored only after all elements are written.
				returnValue->sChannelFilterSequence.pSubsequences = ps;
			}
			returnValue->sMarker.bUseMarker = inputValue.sMarker.bUseMarker;
			returnValue->sMarker.bReturnsPowerValues = inputValue.sMarker.bReturnsPowerValues;
			return returnValue;
		}

		/// <summary>
		/// Copies a native sweep settings struct into a new managed one. The pointer is
		/// dereferenced without a check, so it must not be null.
		/// </summary>
		unsafe public SSweepSettings Convert2M(VelreFen.ViCom.RFPOWERSCAN.SSweepSettings* inputValue) {
			SSweepSettings returnValue = new SSweepSettings();
			returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
			returnValue.dStartFrequencyInHz = inputValue->dStartFrequencyInHz;
			returnValue.dStopFrequencyInHz = inputValue->dStopFrequencyInHz;
			returnValue.bRequestRawData = inputValue->bRequestRawData;
			returnValue.sSpectrumSettings.fMaxReportingRateInHz = inputValue->sSpectrumSettings.fMaxReportingRateInHz;
			returnValue.sSpectrumSettings.fMaxDeviceMeasRateInHz = inputValue->sSpectrumSettings.fMaxDeviceMeasRateInHz;
			returnValue.sSpectrumSettings.eWindowType = (SSpectrumSettings.WindowType.Type) inputValue->sSpectrumSettings.eWindowType;
			returnValue.sSpectrumSettings.eFFTSize = (SSpectrumSettings.FFTSize.Type) inputValue->sSpectrumSettings.eFFTSize;
			returnValue.sSpectrumSettings.eBandwidthType = (SSpectrumSettings.Bandwidth.Type) inputValue->sSpectrumSettings.eBandwidthType;
			returnValue.sSpectrumSettings.dwBandwidthInHz = inputValue->sSpectrumSettings.dwBandwidthInHz;
			returnValue.sSpectrumSettings.bLevelThreshold = inputValue->sSpectrumSettings.bLevelThreshold;
			returnValue.sSpectrumSettings.fThresholdInDbm = inputValue->sSpectrumSettings.fThresholdInDbm;
			returnValue.sSpectrumSettings.bPreamplifier = inputValue->sSpectrumSettings.bPreamplifier;
			returnValue.sSpectrumSettings.bAutoAttenuation = inputValue->sSpectrumSettings.bAutoAttenuation;
			returnValue.sSpectrumSettings.bAttenuationInDb = inputValue->sSpectrumSettings.bAttenuationInDb;
			returnValue.sMeasurementTime.dwMeasTimeInNs = inputValue->sMeasurementTime.dwMeasTimeInNs;
			returnValue.sMeasurementTime.eDetectorType = (SMeasurementTime.DetectorType.Type) inputValue->sMeasurementTime.eDetectorType;
			returnValue.sFrequencyDetector.dwCountOfLines = inputValue->sFrequencyDetector.dwCountOfLines;
			returnValue.sFrequencyDetector.eDetectorType = (SFrequencyDetector.FrequencyDetectorType.Type) inputValue->sFrequencyDetector.eDetectorType;
			returnValue.sTimeDetector.eDetectorType = (STimeDetector.TimeDetectorType.Type) inputValue->sTimeDetector.eDetectorType;
			returnValue.sTimeDetector.eDetectorIntervalType = (STimeDetector.TimeDetectorIntervalType.Type) inputValue->sTimeDetector.eDetectorIntervalType;
			returnValue.sTimeDetector.dwTimeParameterInMs = inputValue->sTimeDetector.dwTimeParameterInMs;
			// seq points into the native struct itself, so the nested sequence is read in place,
			// not copied.
			VelreFen.ViCom.RFPOWERSCAN.SChannelFilterSequence* seq = &inputValue->sChannelFilterSequence;
			returnValue.sChannelFilterSequence.sChannelFilterDefinition.dwCountOfFrequencies = seq->sChannelFilterDefinition.dwCountOfFrequencies;
			returnValue.sChannelFilterSequence.sChannelFilterDefinition.dFrequencySpacingInHz = seq->sChannelFilterDefinition.dFrequencySpacingInHz;
			// The managed float array is created only when the native pointer is set, and it is
			// sized from the count. With a null pointer the count is still copied, but the array
			// field keeps whatever a new SSweepSettings starts with.
			if (seq->sChannelFilterDefinition.pfMagnitudeOfTransferFunction != null) {
				returnValue.sChannelFilterSequence.sChannelFilterDefinition.pfMagnitudeOfTransferFunction = new float[seq->sChannelFilterDefinition.dwCountOfFrequencies];
				for (uint i = 0; i < seq->sChannelFilterDefinition.dwCountOfFrequencies; i++) {
					returnValue.sChannelFilterSequence.sChannelFilterDefinition.pfMagnitudeOfTransferFunction[i] = seq->sChannelFilterDefinition.pfMagnitudeOfTransferFunction[i];
				}
			}
			returnValue.sChannelFilterSequence.dwCountOfSubsequences = seq->dwCountOfSubsequences;
			if (seq->pSubsequences != null) {
				// Same rule for subsequences: the array length equals dwCountOfSubsequences. Each
				// entry is built as a new managed element and assigned by index.
				returnValue.sChannelFilterSequence.pSubsequences = new SChannelFilterSequence.SChannelFilterSubsequence[seq->dwCountOfSubsequences];
				for (uint i = 0; i < seq->dwCountOfSubsequences; i++) {
					SChannelFilterSequence.SChannelFilterSubsequence sub = new SChannelFilterSequence.SChannelFilterSubsequence();
					sub.dFirstFrequencyInHz = seq->pSubsequences[i].dFirstFrequencyInHz;
					sub.dSpacingInHz = seq->pSubsequences[i].dSpacingInHz;
					sub.dwCountOfElements = seq->pSubsequences[i].dwCountOfElements;
					returnValue.sChannelFilterSequence.pSubsequences[i] = sub;
				}
			}
			returnValue.sMarker.bUseMarker = inputValue->sMarker.bUseMarker;
			returnValue.sMarker.bReturnsPowerValues = inputValue->sMarker.bReturnsPowerValues;
			return returnValue;
		}

		/// <summary>
		/// Only the receiver index and buffer depth are copied directly. The embedded sweep
		/// settings go through the overload above, using the address of the field inside the native
		/// struct.
		/// </summary>
		unsafe public SSettings Convert2M(VelreFen.ViCom.RFPOWERSCAN.SSettings* inputValue) {
			SSettings returnValue = new SSettings();
			returnValue.dwReceiverIndex = inputValue->dwReceiverIndex;
			returnValue.ResultBufferDepth.dwValue = inputValue->ResultBufferDepth.dwValue;
			returnValue.SweepSettings = Convert2M(&inputValue->SweepSettings);
			return returnValue;
		}

		/// <summary>
		/// Builds a list of count entries read from rates. A count of zero returns an empty list
		/// without reading the pointer, so rates may then be null.
		/// </summary>
		unsafe private List<SMeasurementRate> Convert2M(uint count, VelreFen.ViCom.SMeasurementRate* rates) {
			List<SMeasurementRate> returnValue = new List<SMeasurementRate>();
			for (uint i = 0; i < count; i++) {
				SMeasurementRate rate = new SMeasurementRate();
				// Rate types are cast by numeric value, like the other enums.
				rate.eMeasRateType = (SMeasurementRate.MeasRateType.Type) rates[i].eMeasRateType;
				rate.dwCountOfMeasurements = rates[i].dwCountOfMeasurements;
				rate.dStartTimeInSec = rates[i].dStartTimeInSec;
				rate.dEndTimeInSec = rates[i].dEndTimeInSec;
				rate.dwMeasRateInMilliHz = rates[i].dwMeasRateInMilliHz;
				returnValue.Add(rate);
			}
			return returnValue;
		}

		/// <summary>
		/// Returns null for a null pointer; a missing spectrum or marker result stays null.
		/// </summary>
		unsafe public SMeasResult Convert2M(VelreFen.ViCom.RFPOWERSCAN.SMeasResult* inputValue) {
			SMeasResult returnValue = null;
			if (inputValue != null) {
				returnValue = new SMeasResult();
				// The timestamp and the overflow flag are plain copies.
				returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
				returnValue.bOverflow = inputValue->bOverflow;
				returnValue.pSpectrumResult = null;
				// A null native spectrum pointer leaves pSpectrumResult null rather than empty, so
				// callers must test for null before reading values. Otherwise the values are
				// copied into a new array of dwCount floats, so the managed result does not refer
				// to native memory.
				if (inputValue->pSpectrumResult != null) {
					returnValue.pSpectrumResult = new SMeasResult.SSpectrumResult();
					returnValue.pSpectrumResult.dwCount = inputValue->pSpectrumResult->dwCount;
					returnValue.pSpectrumResult.pfSpectrumValuesInDBm = new float[inputValue->pSpectrumResult->dwCount];
					for (uint i = 0; i < inputValue->pSpectrumResult->dwCount; i++) {
						returnValue.pSpectrumResult.pfSpectrumValuesInDBm[i] = inputValue->pSpectrumResult->pfSpectrumValuesInDBm[i];
					}
				}
				returnValue.pMarkerResult = null;
				// Same rule for the marker result, which also carries a single marker frequency
				// next to its per-value array of dwCount floats.
				if (inputValue->pMarkerResult != null) {
					returnValue.pMarkerResult = new SMeasResult.SMarkerResult();
					returnValue.pMarkerResult.dwCount = inputValue->pMarkerResult->dwCount;
					returnValue.pMarkerResult.dMarkerFrequencyInHz = inputValue->pMarkerResult->dMarkerFrequencyInHz;
					returnValue.pMarkerResult.pfMarkerValuesInDBm = new float[inputValue->pMarkerResult->dwCount];
					for (uint i = 0; i < inputValue->pMarkerResult->dwCount; i++) {
						returnValue.pMarkerResult.pfMarkerValuesInDBm[i] = inputValue->pMarkerResult->pfMarkerValuesInDBm[i];
					}
				}
				// Both rate lists are always assigned and are empty when the native count is zero,
				// so unlike the spectrum and marker results they are never null.
				returnValue.ListMeasurementRates = Convert2M(inputValue->dwCountOfMeasurementRates, inputValue->pListMeasurementRates);
				returnValue.ListOfReportingRates = Convert2M(inputValue->dwCountOfReportingRates, inputValue->pListOfReportingRates);
			}
			return returnValue;
		}

		unsafe public SRange<UInt32> Convert2M(VelreFen.ViCom.SRange<UInt32>* inputValue) {
			// Arguments go in the order minimum, maximum, default. For example, a native range of
			// 1000 to 50000 with default 10000 becomes SRange(1000, 50000, 10000).
			return new SRange<UInt32>(inputValue->minimum, inputValue->maximum, inputValue->defaultValue);
		}
	}
}
