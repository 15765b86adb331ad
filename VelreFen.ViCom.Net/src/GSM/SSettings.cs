using System;

namespace VelreFen.ViCom.Net.GSM
{
    /// <summary>
    /// GSM Settings   
    /// </summary>	
    public class SSettings
    {
        /// <summary>
        /// Receiver index
        /// </summary>
        public UInt32 dwReceiverIndex;

        /// <summary>
        /// Time base synchronization mode
        /// </summary>
        public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;

        /// <summary>
        /// Size of the queue used to temporarily store the results of measurement/demodulation.
        /// </summary>
        public SResultBufferDepth ResultBufferDepth;

        /// <summary>
        /// Channel settings
        /// </summary>
        public SChannelSettings ChannelSettings;

        /// <summary>
        /// The measurements done on these channels are specified here.  
        /// The Spectrum Spec and Channel Power Spec are specified for all the channels. 
        /// Since these are huge in size only a count of these is given. 
        /// If no measurements are requested for all the channels count should be zero.
        /// </summary>
        public SMeasurementDetails MeasurementDetails;

        /// <summary>
        /// Demodulation requests
        /// </summary>
        public SDemodulationSettings DemodulationSettings;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SSettings()
        {
            // Every nested settings object is created so that none is null after construction.
            // eTimeBaseSynchronisationMode keeps its enum default of 0.
            ResultBufferDepth = new SResultBufferDepth();
            ChannelSettings = new SChannelSettings();
            MeasurementDetails = new SMeasurementDetails();
            DemodulationSettings = new SDemodulationSettings();
        }
    }
}
