using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net.GPS
{
    /// <summary>
    /// This is a singleton class that converts from .NET to native and vice versa.
    /// </summary>
    public partial class DataConverterCViComGpsInterfaceData
    {
        /// <summary>
        /// The lazy singleton has no locking. A race can build two instances, but the class has no
        /// state to lose.
        /// </summary>
        static DataConverterCViComGpsInterfaceData s_instance = null;

        public static DataConverterCViComGpsInterfaceData Instance()
        {
            if (s_instance == null)
            {
                s_instance = new DataConverterCViComGpsInterfaceData();
            }

            return s_instance;
        }

        private DataConverterCViComGpsInterfaceData()
        {
        }

        /// <summary>
        /// Convert managed SGPSDeviceSettings object to native.
        /// </summary>
        /// <param name="returnValue">Out parameter. Converted native SGPSDeviceSettings object.</param>
        /// <param name="inputValue">Managed SGPSDeviceSettings object.</param>
        /// <returns>Converted native SGPSDeviceSettings object.</returns>
        public unsafe ViCom.GPS.SGPSDeviceSettings* Convert2Cpp(ViCom.GPS.SGPSDeviceSettings* returnValue, SGPSDeviceSettings inputValue)
        {
            // Every enum is cast by its number, so the managed and native enums must keep the same
            // numeric values. The struct is filled in place and the same pointer is returned.
            returnValue->enGPSMessageFormat = (ViCom.GPS.GPSMessageFormat.Type)inputValue.enGPSMessageFormat;
            returnValue->enResetMode = (ViCom.GPS.ResetMode.Type)inputValue.enResetMode;
            returnValue->deadReckoningSettings.enState = (ViCom.GPS.SDeadReckoningSettings.State.Type)inputValue.deadReckoningSettings.enState;
            returnValue->deadReckoningSettings.enDirectionPinPolarity = (ViCom.GPS.SDeadReckoningSettings.DirectionPinPolarity.Type)inputValue.deadReckoningSettings.enDirectionPinPolarity;
            returnValue->deadReckoningSettings.enGyroRotation = (ViCom.GPS.SDeadReckoningSettings.GyroRotation.Type)inputValue.deadReckoningSettings.enGyroRotation;
            // A managed bool is assigned straight into the native field, so that field must accept
            // a bool value.
            returnValue->deadReckoningSettings.bClrTempComp = inputValue.deadReckoningSettings.bClrTempComp;
            returnValue->deadReckoningSettings.bClrCalib = inputValue.deadReckoningSettings.bClrCalib;
            returnValue->enGnssMode = (ViCom.GPS.GnssMode.Type)inputValue.enGnssMode;
            returnValue->enDynamicPlatformModel = (ViCom.GPS.DynamicPlatformModel.Type)inputValue.enDynamicPlatformModel;
            return returnValue;
        }

        /// <summary>
        /// Frees the memory allocated while calling Convert2Cpp.
        /// </summary>
        /// <param name="returnValue">Object returned from Convert2Cpp.</param>
        /// <param name="inputValue">Object passed while calling Convert2Cpp.</param>
        public unsafe void CleanUp(ViCom.GPS.SGPSMessage* returnValue, SGPSMessage inputValue)
        {
            // The message text Convert2Cpp allocated (pointers are 64-bit here); null when there
            // was none.
            NativeHeap.Free(returnValue->pbMessageText);
        }

        /// <summary>
        /// Frees the memory allocated while calling Convert2Cpp.
        /// </summary>
        /// <param name="returnValue">Object returned from Convert2Cpp.</param>
        /// <param name="inputValue">Object passed while calling Convert2Cpp.</param>
        public unsafe void CleanUp(ViCom.GPS.SGPSDeviceSettings* returnValue, SGPSDeviceSettings inputValue)
        {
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
            return new string(inputValue);
        }

        /// <summary>
        /// Converts native SSettings object to managed.
        /// </summary>
        /// <param name="inputValue">Native SSettings object.</param>
        /// <returns>Managed SSettings object.</returns>
        public unsafe SSettings Convert2M(ViCom.GPS.SSettings* inputValue)
        {
            SSettings returnValue;
            returnValue = null;
            // A null native pointer gives a null managed result.
            if (inputValue == null)
            {
                return returnValue;
            }
            returnValue = new SSettings();
            returnValue.dwReceiverIndex = inputValue->dwReceiverIndex;
            // Each nested object is created fresh before its fields are copied, so the result
            // shares nothing with the native memory.
            returnValue.ResultBufferDepth = new SResultBufferDepth();
            returnValue.ResultBufferDepth.dwValue = inputValue->ResultBufferDepth.dwValue;
            returnValue.GpsDeviceSettings = new SGPSDeviceSettings();
            returnValue.GpsDeviceSettings.enGPSMessageFormat = (GPSMessageFormat.Type)inputValue->GpsDeviceSettings.enGPSMessageFormat;
            returnValue.GpsDeviceSettings.enResetMode = (ResetMode.Type)inputValue->GpsDeviceSettings.enResetMode;
            returnValue.GpsDeviceSettings.deadReckoningSettings = new SDeadReckoningSettings();
            returnValue.GpsDeviceSettings.deadReckoningSettings.enState = (SDeadReckoningSettings.State.Type)inputValue->GpsDeviceSettings.deadReckoningSettings.enState;
            returnValue.GpsDeviceSettings.deadReckoningSettings.enDirectionPinPolarity = (SDeadReckoningSettings.DirectionPinPolarity.Type)inputValue->GpsDeviceSettings.deadReckoningSettings.enDirectionPinPolarity;
            returnValue.GpsDeviceSettings.deadReckoningSettings.enGyroRotation = (SDeadReckoningSettings.GyroRotation.Type)inputValue->GpsDeviceSettings.deadReckoningSettings.enGyroRotation;
            // Convert.ToBoolean turns any non-zero native flag into true.
            returnValue.GpsDeviceSettings.deadReckoningSettings.bClrTempComp = Convert.ToBoolean(inputValue->GpsDeviceSettings.deadReckoningSettings.bClrTempComp);
            returnValue.GpsDeviceSettings.deadReckoningSettings.bClrCalib = Convert.ToBoolean(inputValue->GpsDeviceSettings.deadReckoningSettings.bClrCalib);
            returnValue.GpsDeviceSettings.enGnssMode = (GnssMode.Type)inputValue->GpsDeviceSettings.enGnssMode;
            returnValue.GpsDeviceSettings.enDynamicPlatformModel = (DynamicPlatformModel.Type)inputValue->GpsDeviceSettings.enDynamicPlatformModel;
            return returnValue;
        }
    }
}
