/*
 * Defines managed RF sweep settings (range, rate, buffer, attenuation limits, ADC overflow action
 * and section relation) and gathers them into SSettings. Each class pairs instance fields with
 * static readonly limits, which are read at run time and cannot serve as constants or case labels.
 * Several constructors start a field at its limit, for example a 60000 ms buffer time and a
 * collection count of 100. Classes with empty constructors leave their fields at zero or at the
 * first enum member. SSettings creates every sub-object, so none of its references starts null.
 */
namespace VelreFen.ViCom.Net.RFSCAN
{
    /**************************************************************************************
    CLASS
        SRfSweepRange

    DESCRIPTION
        See SViComRFSweepInterfaceData::SRfSweepRange
    **************************************************************************************/
    public class SRfSweepRange
    {
        /// <summary>
        /// Smallest allowed span, 1000000 Hz, that is 1 MHz.
        /// </summary>
        static readonly public uint dwMinSpanInHz = 1000000;
        /// <summary>
        /// The four section transitions rise from 100000000 to 483024480 in the same unit,
        /// splitting the range into five sections.
        /// </summary>
        static readonly public uint dwSweepSection12TransitionIn10Hz = 100000000;
        static readonly public uint dwSweepSection23TransitionIn10Hz = 200000000;
        static readonly public uint dwSweepSection34TransitionIn10Hz = 300000000;
        static readonly public uint dwSweepSection45TransitionIn10Hz = 483024480;

        public SRfSweepRange()
        {
            // Both bounds start at 0 and must be set before use, because a span of 0 Hz is below
            // dwMinSpanInHz.
            dMinFrequencyInHz = 0;
            dMaxFrequencyInHz = 0;
        }

        public double dMinFrequencyInHz;
        public double dMaxFrequencyInHz;
    }
    
    /**************************************************************************************
    CLASS
        SRfSweepRate

    DESCRIPTION
        See SViComRFSweepInterfaceData::SRfSweepRate
    NOTE
        The following parameters apply to a single section. If STransducerEffects::bTransducerFactorEnabled is true, the parameters apply only to a section of max. EM500 probe span (=10 MHz).
    **************************************************************************************/
    public class SRfSweepRate
    {
        static readonly public uint dwSweepSpeedInHzPerMs = 10000000;
        static readonly public uint dwReturnTimeTresholdInHz = 50000000; // No pauses after sweep that are shorter than 50 MHz / 10 MHz / Ms ~ 5 ms.
        static readonly public uint dwLessThan50MHzReturnTimeInMs = 5;
        static readonly public uint dwMoreThan50MHzReturnTimeInMs = 10;
        static readonly public uint dwTransitionTimeInMs = 14;
        static readonly public uint dwMaxRfSweepCollectionCount = 100;
        /// <summary>
        /// Limits the product of collection count and span in MHz. At the default count of 100 this
        /// allows a span of 5000 / 100 = 50 MHz, and a count of 10 allows 500 MHz.
        /// </summary>
        static readonly public uint dwMaxProductCollectionCountTimesSpanInMHz = 5000;
        /// <summary>
        /// 25000 results per 1000 seconds comes to 25 results per second.
        /// </summary>
        static readonly public uint dwMaxResultRatePer1000Sec = 25000; // Select up to 25000 results per 1000 seconds. E.g. for 100 results per 1000 seconds choose dwMaxCountOfRfSweepsPer1000Sec = 100.

        public SRfSweepRate()
        {
            // The default asks for one sweep per 1000 seconds, the lowest nonzero rate.
            dwMaxCountOfRfSweepsPer1000Sec = 1;
            // The collection count starts at its maximum of 100.
            dwRfSweepCollectionCount = dwMaxRfSweepCollectionCount;
        }

        public uint dwMaxCountOfRfSweepsPer1000Sec;
        public uint dwRfSweepCollectionCount;
    }

    /**************************************************************************************
    CLASS
        SRfSweepBuffer

    DESCRIPTION
        See SViComRFSweepInterfaceData::SRfSweepBuffer
    **************************************************************************************/
    public class SRfSweepBuffer
    {
        /// <summary>
        /// 60000 ms is also the default in the constructor, so buffer times range from 100 to 60000
        /// ms and start at the top.
        /// </summary>
        static readonly public uint dwMaxBufferTimeInMs = 60000; // 60 seconds
        static readonly public uint dwMinBufferTimeInMs = 100;
        
        public SRfSweepBuffer()
        {
            dwBufferTimeInMs = dwMaxBufferTimeInMs;
        }

        public uint dwBufferTimeInMs;
    }

    /**************************************************************************************
    CLASS
        SRfSweepAttenuationLimits

    DESCRIPTION
        See SViComRFSweepInterfaceData::SRfSweepAttenuationLimits
    **************************************************************************************/
    public class SRfSweepAttenuationLimits
    {
        public SRfSweepAttenuationLimits()
        {
        }

        /// <summary>
        /// The constructor sets nothing, so both modes start as the enum's zero value.
        /// </summary>
        public STSMxAttenuation.AttMode.Type eMinAttenuationMode;
        public STSMxAttenuation.AttMode.Type eMaxAttenuationMode;
    }

    /**************************************************************************************
    CLASS
        SRfSweepAdcOverflowAction

    DESCRIPTION
        See SViComRFSweepInterfaceData::SRfSweepAdcOverflowAction
    **************************************************************************************/
    public class SRfSweepAdcOverflowAction
    {
        static readonly public uint dwMaxCountOfInsensitiveRfSweepsAfterOverflow = 100;

        public SRfSweepAdcOverflowAction()
        {
            // By default the sweep repeats on an ADC overflow.
            bRepeateOnAdcOverflow = true;
            // After an overflow the insensitive sweep count starts at its maximum of 100.
            dwCountOfInsensitiveRfSweepsAfterOverflow = dwMaxCountOfInsensitiveRfSweepsAfterOverflow;
        }

        public bool bRepeateOnAdcOverflow;
        public uint dwCountOfInsensitiveRfSweepsAfterOverflow;
    }

    /**************************************************************************************
    CLASS
        SRfSweepSectionRelation

    DESCRIPTION
        See SViComRFSweepInterfaceData::SRfSweepSectionRelation
    **************************************************************************************/
    public class SRfSweepSectionRelation
    {
        public enum etPreamplifierUsage
        {
            MOST_SENSITIVE_PREAMP_USAGE_PER_SECTION,
            EQUAL_PREAMP_USAGE_FOR_ALL_SECTIONS
        };
        /// <summary>
        /// With an empty constructor this starts as MOST_SENSITIVE_PREAMP_USAGE_PER_SECTION, the
        /// member with value 0.
        /// </summary>
        public etPreamplifierUsage ePreamplifierUsage;

        public enum etAttenuation
        {
            MIN_ATT_FOR_ALL_SECTIONS,
            EQUAL_ATT_FOR_ALL_SECTIONS
        };
        /// <summary>
        /// Starts as MIN_ATT_FOR_ALL_SECTIONS, the member with value 0.
        /// </summary>
        public etAttenuation eAttenuation;

        public SRfSweepSectionRelation()
        {
        }
    }

    /**************************************************************************************
    CLASS
        SSettings

    DESCRIPTION
        Used as output parameter in SViComRFSweepInterfaceData::getRfSweepSettings
    **************************************************************************************/
    public class SSettings
    {
        /// <summary>
        /// Creating every sub-object lets callers assign nested fields straight away, such as
        /// RfSweepRange.dMinFrequencyInHz.
        /// </summary>
        public SSettings()
        {
            ResultBufferDepth = new SResultBufferDepth();
            RfSweepRange = new SRfSweepRange();
            RfSweepRate = new SRfSweepRate();
            RfSweepBuffer = new SRfSweepBuffer();
            RfSweepAttenuationLimits = new SRfSweepAttenuationLimits();
            RfSweepAdcOverflowAction = new SRfSweepAdcOverflowAction();
            RfSweepSectionRelation = new SRfSweepSectionRelation();
        }

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public SRfSweepRange RfSweepRange;
        public SRfSweepRate RfSweepRate;
        public SRfSweepBuffer RfSweepBuffer;
        public SRfSweepAttenuationLimits RfSweepAttenuationLimits;
        public SRfSweepAdcOverflowAction RfSweepAdcOverflowAction;
        public SRfSweepSectionRelation RfSweepSectionRelation;
    }
}
