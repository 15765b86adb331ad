/*
 * Converts ViCom data between its native forms and the managed Net types. Instance hands out one
 * shared object. The enum methods pass the numeric value straight through by cast, and the string
 * method reads a zero-terminated 8-bit string. The two struct methods read an NR or IOT frequency
 * setting through a pointer and build a new managed object field by field. Null pointers produce
 * null results instead of exceptions.
 */
using System;
using System.Runtime.InteropServices; //For generating .Net Wrapper function call parameters. Do Not Remove.
using VelreFen.ViCom.Types; //For generating .Net Wrapper function call parameters. Do Not Remove.
using VelreFen.ViCom.LTE; //For generating .Net Wrapper function call parameters. Do Not Remove.
using VelreFen.ViCom.FastACD;

namespace VelreFen.ViCom.Net.FastACD
{
    public partial class DataConverterViComFastACDInterfaceData
    {
        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object.
        /// </summary>
        private DataConverterViComFastACDInterfaceData()
        {
        }

        /// <summary>
        /// Method for accessing DataConverterViComFastACDInterfaceData instance.
        /// </summary>
        public static DataConverterViComFastACDInterfaceData Instance()
        {
            // The first call creates the instance and stores it in s_instance, and every later
            // call returns that same object.
            if (null != s_instance)
            {
                return s_instance;
            }

            else
            {
                s_instance = new DataConverterViComFastACDInterfaceData();
                return s_instance;
            }
        }

        /// <summary>
        /// Conversion method for enum typedef symbols.
        /// </summary>
        public ViCom.Technology.Type Convert2Cpp(Technology.Type inputValue)
        {
            // A plain cast keeps the numeric value, so a value with no named member on the other
            // side passes through unchanged instead of failing.
            return (VelreFen.ViCom.Technology.Type)inputValue;
        }

        /// <summary>
        /// Conversion method for enum typedef symbols.
        /// </summary>
        public Technology.Type Convert2M(ViCom.Technology.Type inputValue)
        {
            return (Technology.Type)inputValue;
        }

        /// <summary>
        /// Conversion method for typedef symbols string.
        /// </summary>
        public unsafe String Convert2M(sbyte* inputValue)
        {
            // Bytes are read up to the first zero byte, and a null pointer yields an empty string.
            return new String(inputValue);
        }

        /// <summary>
        /// Conversion method for typedef symbols ViCom.NR.SFrequenceySetting.
        /// </summary>
        public unsafe Net.NR.SFrequencySetting Convert2M(ViCom.NR.SFrequencySetting* inputValue)
        {
            // The result starts as null, so a null input pointer returns null to the caller.
            Net.NR.SFrequencySetting countOfConvertedValues = null;
            /// Check for incomming null pointer.
            if (inputValue == null)
            {
                return countOfConvertedValues;
            }

            /// Convert incomming value to msgCalls type
            countOfConvertedValues = new Net.NR.SFrequencySetting();
            // Unsigned and double fields are copied with casts, so each value keeps its number.
            countOfConvertedValues.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
            countOfConvertedValues.dwMeasRatePer1000Sec = (uint)inputValue->dwMeasRatePer1000Sec;
            countOfConvertedValues.dSSRefFrequencyInHz = (double)inputValue->dSSRefFrequencyInHz;
            // Nested objects are created before their fields are written, so in a non-null result
            // cellDefiningSSB and its advancedSettings are never null.
            countOfConvertedValues.cellDefiningSSB = new Net.NR.SFrequencySetting.CellDefiningSSB();
            countOfConvertedValues.cellDefiningSSB.enSSBPattern = (Net.NR.SSBPattern.Type)inputValue->cellDefiningSSB.enSSBPattern;
            countOfConvertedValues.cellDefiningSSB.bSSBPeriodicityMask = (byte)inputValue->cellDefiningSSB.bSSBPeriodicityMask;
            countOfConvertedValues.cellDefiningSSB.enFrameStructureType = (Net.NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type)inputValue->cellDefiningSSB.enFrameStructureType;
            countOfConvertedValues.cellDefiningSSB.advancedSettings = new Net.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings();
            // Boolean flags arrive as bytes; Convert.ToBoolean maps 0 to false and any other
            // value, such as 1 or 255, to true.
            countOfConvertedValues.cellDefiningSSB.advancedSettings.bSychronizedNetwork = Convert.ToBoolean((byte)inputValue->cellDefiningSSB.advancedSettings.bSychronizedNetwork);
            countOfConvertedValues.cellDefiningSSB.advancedSettings.bPSStoSSS0dBPowerRatio = Convert.ToBoolean((byte)inputValue->cellDefiningSSB.advancedSettings.bPSStoSSS0dBPowerRatio);
            countOfConvertedValues.cellDefiningSSB.advancedSettings.bPSStoSSS3dBPowerRatio = Convert.ToBoolean((byte)inputValue->cellDefiningSSB.advancedSettings.bPSStoSSS3dBPowerRatio);
            // Enum fields are cast numerically, so the native and managed enums must share the
            // same values for the names to line up.
            countOfConvertedValues.cellDefiningSSB.advancedSettings.enSSBMapping = (Net.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SSBMapping.Type)inputValue->cellDefiningSSB.advancedSettings.enSSBMapping;
            countOfConvertedValues.cellDefiningSSB.advancedSettings.enSfnRepetitionPeriod = (Net.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SfnRepetitionPeriod.Type)inputValue->cellDefiningSSB.advancedSettings.enSfnRepetitionPeriod;
            countOfConvertedValues.cellDefiningSSB.advancedSettings.dwSyncRatePer1000Sec = (uint)inputValue->cellDefiningSSB.advancedSettings.dwSyncRatePer1000Sec;
            countOfConvertedValues.cellDefiningSSB.advancedSettings.dwTraceRatePer1000Sec = (uint)inputValue->cellDefiningSSB.advancedSettings.dwTraceRatePer1000Sec;
            countOfConvertedValues.cellDefiningSSB.advancedSettings.bHighEfficiencyMode = Convert.ToBoolean((byte)inputValue->cellDefiningSSB.advancedSettings.bHighEfficiencyMode);
        
            return countOfConvertedValues;
        }

        /// <summary>
        /// Conversion method for typedef symbols ViCom.IOT.SFrequenceySetting.
        /// </summary>
        public unsafe Net.IOT.SFrequencySetting Convert2M(ViCom.IOT.SFrequencySetting* inputValue)
        {
            // Uses the same null handling as the NR conversion: a null pointer returns null.
            Net.IOT.SFrequencySetting countOfConvertedValues = null;
            /// Check for incomming null pointer.
            if (inputValue == null)
            {
                return countOfConvertedValues;
            }

            /// Convert incomming value to msgCalls type
            countOfConvertedValues = new Net.IOT.SFrequencySetting();
            countOfConvertedValues.dCenterFrequencyInHz = (double)inputValue->dCenterFrequencyInHz;
            countOfConvertedValues.dwAvgBlockCountPer1000Sec = (uint)inputValue->dwAvgBlockCountPer1000Sec;
            // The operation mode keeps its numeric value through the cast, and no check is made
            // that it names a defined member.
            countOfConvertedValues.enOperationMode = (Net.IOT.SFrequencySetting.OperationMode.Type)inputValue->enOperationMode;
            countOfConvertedValues.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
            // A nonzero byte becomes true and zero becomes false.
            countOfConvertedValues.bStopMeasAfterFirstBts = Convert.ToBoolean((byte)inputValue->bStopMeasAfterFirstBts);
        
            return countOfConvertedValues;
        }

        /// <summary>
        /// Class variables.
        /// </summary>
        static DataConverterViComFastACDInterfaceData s_instance = null;
    }
}
