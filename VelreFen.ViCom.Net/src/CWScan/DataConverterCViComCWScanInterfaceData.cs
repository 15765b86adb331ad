using System;
using System.Runtime.InteropServices;
using VelreFen.ViCom.CWScan;

namespace VelreFen.ViCom.Net.CWScan
{
    /// <summary>
    /// This is a singleton class that converts from .NET to native and vice versa.
    /// </summary>
    public partial class DataConverterCViComCWScanInterfaceData
    {
        /// <summary>
        /// The lazy singleton has no locking. Two threads calling Instance() at the same time can
        /// each build an instance, although this class holds no state.
        /// </summary>
        static DataConverterCViComCWScanInterfaceData s_instance = null;

        public static DataConverterCViComCWScanInterfaceData Instance()
        {
            if (s_instance == null)
            {
                s_instance = new DataConverterCViComCWScanInterfaceData();
            }

            return s_instance;
        }

        private DataConverterCViComCWScanInterfaceData()
        {
        }

        /// <summary>
        /// Frees the memory allocated while calling Convert2Cpp.
        /// </summary>
        /// <param name="returnValue">Object returned from Convert2Cpp.</param>
        /// <param name="inputValue">Object passed while calling Convert2Cpp.</param>
        public unsafe void CleanUp(ViCom.CWScan.SChannelSettings* returnValue, SChannelSettings inputValue)
        {
            // The three tables Convert2Cpp allocated, read by field (pointers are 64-bit here); a
            // null one was not allocated.
            NativeHeap.Free(returnValue->sChannelFilter.pFilters);
            NativeHeap.Free(returnValue->sChannelFilter.pfTransferFunctionBuffer);
            NativeHeap.Free(returnValue->pTableOfFrequencySetting);
        }

        /// <summary>
        /// Converts native Technology.Type object to managed.
        /// </summary>
        /// <param name="inputValue">Native Technology.Type object.</param>
        /// <returns>Managed Technology.Type object.</returns>
        public Technology.Type Convert2M(ViCom.Technology.Type inputValue)
        {
            return (Technology.Type)inputValue;
        }

        /// <summary>
        /// Convert native string object to managed.
        /// </summary>
        /// <param name="inputValue">Native string object.</param>
        /// <returns>Managed string object.</returns>
        public unsafe string Convert2M(sbyte* inputValue)
        {
            // The sbyte* string constructor reads up to the first zero byte and decodes it with
            // the system ANSI code page. The input must therefore be zero-terminated.
            return new string(inputValue);
        }

        /// <summary>
        /// Converts native SMeasResult object to managed.
        /// </summary>
        /// <param name="inputValue">Native SMeasResult object.</param>
        /// <returns>Managed SMeasResult object.</returns>
        public unsafe SMeasResult Convert2M(ViCom.CWScan.SMeasResult* inputValue)
        {
            UInt32 ui;
            SMeasResult.SChannel s0;
            ChannelList.SLinkedObject* pList0;
            SMeasResult returnValue;

            // A null native pointer gives a null managed result rather than an empty object.
            returnValue = null;

            if (inputValue != null)
            {
                returnValue = new SMeasResult();
                returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;

                // This replaces the list the constructor already created, so only converted
                // entries end up in it.
                returnValue.ListOfChannels = new System.Collections.Generic.List<SMeasResult.SChannel>();

                pList0 = inputValue->pListOfChannels;
                // The loop trusts dwCountOfChannels, not the end of the linked list. If the count
                // is larger than the number of nodes, pList0 becomes null and is dereferenced.
                for (ui = 0; ui < inputValue->dwCountOfChannels; ui++)
                {
                    s0 = new SMeasResult.SChannel();
                    s0.dwChannelIndex = pList0->dwChannelIndex;
                    s0.fPowerInDBm = pList0->fPowerInDBm;
                    // Convert.ToBoolean maps 0 to false and any non-zero value to true.
                    s0.bOverflow = Convert.ToBoolean(pList0->bOverflow);

                    returnValue.ListOfChannels.Add(s0);
                    pList0 = pList0->pNext;
                }

                returnValue.ListMeasurementRates = new System.Collections.Generic.List<SMeasurementRate>();

                MeasurementRateList.SLinkedObject* pList1 = inputValue->pActualListMeasurementRates;
                // The same count-driven walk is used for the rate list. With a count of zero the
                // list stays empty and pList1 is never read.
                for (ui = 0; ui < inputValue->dwCountOfMeasurementRates; ui++)
                {
                    SMeasurementRate s1 = new SMeasurementRate();
                    // This is a plain numeric cast, so native values with no named managed member
                    // pass through as unnamed enum values.
                    s1.eMeasRateType = (SMeasurementRate.MeasRateType.Type)pList1->eMeasRateType;
                    s1.dwCountOfMeasurements = pList1->dwCountOfMeasurements;
                    s1.dStartTimeInSec = pList1->dStartTimeInSec;
                    s1.dEndTimeInSec = pList1->dEndTimeInSec;
                    s1.dwMeasRateInMilliHz = pList1->dwMeasRateInMilliHz;

                    returnValue.ListMeasurementRates.Add(s1);
                    pList1 = pList1->pNext;
                }
            }
            return returnValue;
        }
    }
}
