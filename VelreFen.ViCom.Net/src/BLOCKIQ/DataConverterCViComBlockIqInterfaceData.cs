/*
 * Converts block-IQ settings between managed classes and native structs, one field at a time,
 * through one lazily created shared instance. Convert2Cpp fills a native channel-settings struct
 * that the caller supplies from a managed one. The Convert2M overloads build managed values from
 * native enums, zero-terminated byte strings and settings structs. Enums cross only by their
 * numeric value.
 */
using System;
using System.Runtime.ExceptionServices;

using ManagedObjectType = VelreFen.ViCom.Net.BLOCKIQ.SChannelSettings;
using ManagedSubObjectType0 = VelreFen.ViCom.Net.Technology.Type;
using ManagedSubObjectType1 = VelreFen.ViCom.Net.BLOCKIQ.SSettings;
using ManagedSubObjectType10 = VelreFen.ViCom.Net.BLOCKIQ.CViComBlockIqInterface;
using ManagedSubObjectType2 = VelreFen.ViCom.Net.SResultBufferDepth;
using NativeObjectType = global::VelreFen.ViCom.BLOCKIQ.SChannelSettings;
using NativeSubObjectType0 = global::VelreFen.ViCom.Technology.Type;
using NativeSubObjectType1 = global::VelreFen.ViCom.BLOCKIQ.SSettings;
using NativeSubObjectType10 = global::VelreFen.ViCom.BLOCKIQ.CViComBlockIqInterface;
using NativeSubObjectType2 = global::VelreFen.ViCom.BLOCKIQ.SResultBufferDepth;

namespace VelreFen.ViCom.Net.BLOCKIQ {
	public partial class DataConverterCViComBlockIqInterfaceData {

		/// <summary>
		/// Holds the one instance that Instance() hands out; it stays null until the first call.
		/// </summary>
		private static DataConverterCViComBlockIqInterfaceData s_instance = null;

		/// <summary>
		/// Creates the instance on the first call and returns that same object on every later call;
		/// the private constructor stops other code from making more.
		/// </summary>
		public static DataConverterCViComBlockIqInterfaceData Instance()
		{
			if(s_instance != null) return s_instance;
			s_instance = new DataConverterCViComBlockIqInterfaceData();
			return s_instance;
		}

		private DataConverterCViComBlockIqInterfaceData()
		{
		}

		/// <summary>
		/// Writes into memory the caller already owns and returns the same pointer, so the result
		/// can be used inline; nothing is allocated here. The data format enum is cast by its
		/// numeric value, so managed value 2 becomes native value 2, with no check that the native
		/// enum defines it.
		/// </summary>
		public unsafe NativeObjectType* Convert2Cpp(NativeObjectType * returnValue, ManagedObjectType inputValue)
		{
			returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
			returnValue->dCenterFrequencyInHz = inputValue.dCenterFrequencyInHz;
			returnValue->dwSampleRateInHz = inputValue.dwSampleRateInHz;
			returnValue->dwBandwidthInHz = inputValue.dwBandwidthInHz;
			returnValue->eDataFormat = (global::VelreFen.ViCom.BLOCKIQ.SChannelSettings.DataFormat_e) inputValue.eDataFormat;
			returnValue->dwNofSamplesPerBlock = inputValue.dwNofSamplesPerBlock;
			returnValue->dwMeasRatePer1000Sec = inputValue.dwMeasRatePer1000Sec;
			return returnValue;
		}

		public unsafe void CleanUp(NativeObjectType * returnValue, ManagedObjectType inputValue)
		{
		}

		public ManagedSubObjectType0 Convert2M(NativeSubObjectType0 inputValue)
		{
			return (ManagedSubObjectType0) inputValue;
		}

		/// <summary>
		/// Builds a string from the bytes up to the first zero byte, so the pointer must point at a
		/// zero-terminated buffer.
		/// </summary>
		public unsafe string Convert2M(sbyte* inputValue)
		{
			return new String(inputValue);
		}

		/// <summary>
		/// A null pointer yields null. Otherwise new managed objects are built for the settings,
		/// its result buffer depth and its channel settings. Each is attached to its parent before
		/// its fields are copied, so the returned object shares no storage with the native struct.
		/// </summary>
		public unsafe ManagedSubObjectType1 Convert2M(NativeSubObjectType1 * inputValue)
		{
			ManagedSubObjectType1  returnValue = null;
			if(inputValue != null) {
				returnValue = new ManagedSubObjectType1();
				returnValue.dwReceiverIndex = inputValue->dwReceiverIndex;
				ManagedSubObjectType2  mResultBufferDepth = new ManagedSubObjectType2();
				returnValue.ResultBufferDepth = mResultBufferDepth;
				mResultBufferDepth.dwValue = inputValue->ResultBufferDepth.dwValue;
				ManagedObjectType mChannelSettings = new ManagedObjectType();
				returnValue.ChannelSettings = mChannelSettings;
				mChannelSettings.dwFrontEndSelectionMask = inputValue->ChannelSettings.dwFrontEndSelectionMask;
				returnValue.ChannelSettings.dCenterFrequencyInHz = inputValue->ChannelSettings.dCenterFrequencyInHz;
				returnValue.ChannelSettings.dwSampleRateInHz = inputValue->ChannelSettings.dwSampleRateInHz;
				returnValue.ChannelSettings.dwBandwidthInHz = inputValue->ChannelSettings.dwBandwidthInHz;
				returnValue.ChannelSettings.eDataFormat = (ManagedObjectType.DataFormat.Type) inputValue->ChannelSettings.eDataFormat;
				returnValue.ChannelSettings.dwNofSamplesPerBlock = inputValue->ChannelSettings.dwNofSamplesPerBlock;
				returnValue.ChannelSettings.dwMeasRatePer1000Sec = inputValue->ChannelSettings.dwMeasRatePer1000Sec;
			}
			return returnValue;
		}

	}
}
