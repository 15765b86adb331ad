/*
 * Defines the managed RS232 data classes: a character buffer, receiver settings, and a measurement
 * result that pairs hardware error flags with received characters. Their constructors create every
 * nested object and set the string to empty, so a new instance has no null members. The ToString
 * overrides put each field on its own line, and every line is preceded by CRLF.
 */
using System;
using System.Linq;
using System.Text;
using VelreFen.Tools;
using VelreFen.ViCom.RS232;
using VelreFen.ViCom;

namespace VelreFen.ViCom.Net.RS232
{
    public class SCharacterBuffer
	{
 		public SCharacterBuffer() 
		{
            pcCharacters = String.Empty;  
		}

		/// <summary>
		/// 0x00010000 equals 65536 characters.
		/// </summary>
		public static readonly UInt32 dwMaxTxCharCount = 0x00010000; //!< Maximum amount of characters that can be transmitted

        /// <summary>
        /// Stored apart from pcCharacters; these classes never check it against the string length.
        /// </summary>
        public UInt32 dwCharCount; 

        public String pcCharacters;  
	}


	public class SSettings
	{
  		public SSettings() 
		{
			ResultBufferDepth = new SResultBufferDepth();
		}

        public UInt32 dwReceiverIndex; 

        public SResultBufferDepth ResultBufferDepth;  
        public etBAUDRATE eBaudRate; 
        public etSILENT_MODE eSilentMode; 
	}

    public class SMeasResult
	{
		public class SHardwareErros
		{
			public SHardwareErros() 
			{
			}

            /// <summary>
            /// A CRLF comes before each field, so the text starts with a line break and ends
            /// without one.
            /// </summary>
            public override String ToString()
            {
                System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                strBuilder.Append("\r\n");
                strBuilder.Append("bFrameError: " + this.bFrameError);
                strBuilder.Append("\r\n");
                strBuilder.Append("bOverrunError: " + this.bOverrunError);
                return strBuilder.ToString();
            }

            public bool bFrameError; 
            public bool bOverrunError; 

		}

  		public SMeasResult() 
		{
 			pHardwareErros = new SHardwareErros();
			pReceiveData = new SCharacterBuffer();
		}

        /// <summary>
        /// Null members are skipped rather than printed, so a result whose parts were set to null
        /// can still be formatted; the labels use the arrow notation of native pointer members.
        /// </summary>
        public override String ToString()
        {
            StringBuilder strBuilder = new StringBuilder();

            if(pHardwareErros != null)
            {
                strBuilder.Append("\r\n");
                strBuilder.Append("pHardwareErros->bFrameError: " + this.pHardwareErros.bFrameError);
                strBuilder.Append("\r\n");
                strBuilder.Append("pHardwareErros->bOverrunError: " + this.pHardwareErros.bOverrunError);
            }

            if(pReceiveData  != null)
            {
                strBuilder.Append("\r\n");
                strBuilder.Append("pReceiveData->dwCharCount: " + this.pReceiveData.dwCharCount);
                strBuilder.Append("\r\n");
                strBuilder.Append("pReceiveData->pcCharacters: " + this.pReceiveData.pcCharacters);
            }

            return strBuilder.ToString();
        }

        public SHardwareErros pHardwareErros;  
        public SCharacterBuffer pReceiveData;  
    }

}
