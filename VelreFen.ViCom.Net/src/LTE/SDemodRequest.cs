namespace VelreFen.ViCom.Net.LTE
{
	/// <summary>
	/// Specifies the demodulation settings.
	/// </summary>
    public class SDemodRequests
    {
        /// <summary>
        /// Defines a demodulation request.
        /// </summary>
        public class SDemodRequest
        {
            public uint dwChannelIndex;
            /// <summary>
            /// By default a request is a one-time MIB demodulation on channel 0.
            /// </summary>
            public Pdu.Type ePDU;
            public DemodMode.Type eDemodulationMode;
            /// <summary>
            /// Stored as a ushort, so at most 65535 ms.
            /// </summary>
            public ushort wRepetitionTimeOutInMs;
            public uint dwBtsId;
            
            /// <summary>
            /// Define demodulation request.
            /// </summary>
            public SDemodRequest()
            {
                 dwChannelIndex	= 0;
                 ePDU = Pdu.Type.MIB;
                 eDemodulationMode	= DemodMode.Type.ONCE;
                 wRepetitionTimeOutInMs	= 0;
                 dwBtsId = 0;
            }
        }

		/// <summary>
		/// Only 0 to 255 requests are allowed. The count must match the length of pDemodRequests,
		/// which is null while the count is 0.
		/// </summary>
		public uint dwCountOfRequests;			//uint8_t countOfRequests; 0-255
		public SDemodRequest[] pDemodRequests;	//array of demodulation requests

		/// <summary>
		/// Define demodulation requests.
		/// </summary>
        public SDemodRequests()
        {
            dwCountOfRequests = 0;
            pDemodRequests = null;
        }
    }
}
