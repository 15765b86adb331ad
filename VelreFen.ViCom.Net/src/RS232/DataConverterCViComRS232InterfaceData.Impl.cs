using System;

namespace VelreFen.ViCom.Net.RS232
{
    /// <summary>
    /// The missing half of the RS232 converter: the result.
    /// </summary>
    public partial class DataConverterCViComRS232InterfaceData
    {
        /// <summary>
        /// A null native pointer gives a null result; missing parts stay as the constructor made them.
        /// </summary>
        public unsafe SMeasResult Convert2M(VelreFen.ViCom.RS232.SMeasResult* inputValue)
        {
            SMeasResult returnValue = null;
            if(inputValue != null)
            {
                returnValue = new SMeasResult();
                if(inputValue->pHardwareErros != null)
                {
                    returnValue.pHardwareErros.bFrameError = inputValue->pHardwareErros->bFrameError;
                    returnValue.pHardwareErros.bOverrunError = inputValue->pHardwareErros->bOverrunError;
                }
                if(inputValue->pReceiveData != null)
                {
                    returnValue.pReceiveData.dwCharCount = inputValue->pReceiveData->dwCharCount;
                    returnValue.pReceiveData.pcCharacters = inputValue->pReceiveData->pcCharacters == null ? String.Empty : new String(inputValue->pReceiveData->pcCharacters, 0, (int)inputValue->pReceiveData->dwCharCount);
                }
            }
            return returnValue;
        }
    }
}
