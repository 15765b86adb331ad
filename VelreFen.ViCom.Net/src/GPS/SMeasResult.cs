/*
 * Holds one positioning measurement as public fields and turns it into a readable text dump. The
 * fields are a PC timestamp, raw receiver messages, position, satellites, velocity, fix
 * statistics, receiver and dead-reckoning state, and aiding data. The constructor allocates each
 * top-level list and sub-record, so a caller can fill fields without creating them first. ToString
 * then walks the sections in a fixed order and writes each value behind a path such as
 * "sPosition->dLatitude". Numeric codes are cast to their enum types only for printing, and array
 * sections are printed up to the counts stored beside them, so whoever fills the record must keep
 * those counts and arrays in step.
 */
using VelreFen.ViCom.Net.GPS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VelreFen.ViCom.Net.GPS
{
    /// <summary>
    /// Managed snapshot of one positioning measurement. The constructor fills every list and
    /// sub-record, so a fresh instance prints every section with its default values.
    /// </summary>
    public class SMeasResult
    {
        /// <summary>
        /// Host-side timestamp in milliseconds, printed first and without a null check because it
        /// is a value type. A uint tops out at 4294967295, which is about 49.7 days of
        /// milliseconds.
        /// </summary>
        public uint dwPcTimeStampInMs;
        /// <summary>
        /// Raw receiver messages. Each carries a format code, a length and a text buffer, and
        /// ToString prints the buffer element by element up to that length.
        /// </summary>
        public List<SGPSMessage> ListOfMessages;
        public SGeoPosition sPosition;
        /// <summary>
        /// One entry per satellite with system type, id and signal quality. Entries are printed in
        /// list order with their index.
        /// </summary>
        public List<SSatInfo> ListOfSatInfo;
        public SVelocity sVelocity;
        public SStatistics sStatistics;
        public SReceiverInfo sReceiverInfo;
        public SDeadReckoningInfo sDeadReckoningInfo;
        /// <summary>
        /// Aiding data holds two nested lists, almanacs and ephemerides, each with per-entry arrays
        /// and element counts.
        /// </summary>
        public SGnssAiding sGnssAiding;

        /// <summary>
        /// Nested members such as sPosition.dateAndTimeInUtc and the lists inside
        /// sDeadReckoningInfo and sGnssAiding are not set here. That is why ToString null-checks
        /// them separately from their parents.
        /// </summary>
        public SMeasResult()
        {
            ListOfMessages = new List<SGPSMessage>();
            sPosition = new SGeoPosition();
            ListOfSatInfo = new List<SSatInfo>();
            sVelocity = new SVelocity();
            sStatistics = new SStatistics();
            sReceiverInfo = new SReceiverInfo();
            sDeadReckoningInfo = new SDeadReckoningInfo();
            sGnssAiding = new SGnssAiding();
        }

        /// <summary>
        /// Builds a multi-line dump, one "path: value" pair per line, each line preceded by CRLF,
        /// so the text always starts with a line break. Each section is null-checked, so a field
        /// set to null later is skipped, not thrown on.
        /// </summary>
        public override string ToString()
        {
            // All sections append to this one builder, so a throw anywhere in the walk discards
            // the partial text and no string is returned.
            StringBuilder str = new StringBuilder();
            str.Append("\r\n");
            str.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);
            //ListOfMessages
            if (ListOfMessages != null)
            {
                // One block per message, labelled with its index, so the order in the output
                // matches list order.
                for (int i = 0; i < ListOfMessages.Count; i++)
                {
                    str.Append("\r\n");
                    // Each message block starts with its own timestamp, so messages can be matched
                    // against the record's dwPcTimeStampInMs above.
                    str.Append("ListOfMessages[" + i + "]->dwPcTimeStampInMs: " + ListOfMessages[i].dwPcTimeStampInMs);
                    str.Append("\r\n");
                    // The raw format value goes through the enum cast so it prints as a name. A
                    // value with no defined member prints as its number, with no exception.
                    string strEnGSPMessageFormat = ((GPSMessageFormat.Type)ListOfMessages[i].enMessageFormat).ToString();
                    str.Append("ListOfMessages[" + i + "]->enMessageFormat: " + strEnGSPMessageFormat);
                    str.Append("\r\n");
                    // The length line is printed before any elements, so a message with length 0
                    // still shows its count and then nothing more.
                    str.Append("ListOfMessages[" + i + "]->dwMessageLength: " + ListOfMessages[i].dwMessageLength);
                    // The loop bounds come from dwMessageLength, not from the buffer. If the
                    // length is greater than the buffer, indexing throws and the whole dump fails.
                    if (ListOfMessages[i].dwMessageLength > 0)
                    {
                        // Prints one line per message element, so a long message makes the output
                        // grow linearly with dwMessageLength.
                        for (uint j = 0; j < ListOfMessages[i].dwMessageLength; j++)
                        {
                            str.Append("\r\n");
                            // Each element is printed with its default ToString and labelled with
                            // j. For example, a length of 3 yields the lines pbMessageText[0], [1]
                            // and [2].
                            str.Append("ListOfMessages[" + i + "]->pbMessageText[" + j + "]: " + ListOfMessages[i].pbMessageText[j]);
                        }
                    }
                }
            }
            //sPosition
            if (sPosition != null)
            {
                str.Append("\r\n");
                // Concatenating a double with a string uses the current culture, so the decimal
                // separator in the dump can be a comma on some systems. The same holds for every
                // floating value below.
                str.Append("sPosition->dLatitude: " + sPosition.dLatitude);
                str.Append("\r\n");
                str.Append("sPosition->dLongitude: " + sPosition.dLongitude);
                str.Append("\r\n");
                str.Append("sPosition->dAltitude: " + sPosition.dAltitude);
                str.Append("\r\n");
                str.Append("sPosition->dTime: " + sPosition.dTime);
                str.Append("\r\n");
                str.Append("sPosition->dGnssTime: " + sPosition.dGnssTime);
                str.Append("\r\n");
                str.Append("sPosition->iLeapSeconds: " + sPosition.iLeapSeconds);
                str.Append("\r\n");
                str.Append("sPosition->bTimeValid: " + sPosition.bTimeValid);
                //sPosition->dateAndTimeInUtc
                if(sPosition.dateAndTimeInUtc != null)
                {
                    str.Append("\r\n");
                    // The UTC breakdown prints only when dateAndTimeInUtc is set. Otherwise the
                    // position section ends at bTimeValid.
                    str.Append("sPosition->dateAndTimeInUtc->year: " + sPosition.dateAndTimeInUtc.year);
                    str.Append("\r\n");
                    str.Append("sPosition->dateAndTimeInUtc->month: " + sPosition.dateAndTimeInUtc.month);
                    str.Append("\r\n");
                    str.Append("sPosition->dateAndTimeInUtc->day: " + sPosition.dateAndTimeInUtc.day);
                    str.Append("\r\n");
                    str.Append("sPosition->dateAndTimeInUtc->hour: " + sPosition.dateAndTimeInUtc.hour);
                    str.Append("\r\n");
                    str.Append("sPosition->dateAndTimeInUtc->minute: " + sPosition.dateAndTimeInUtc.minute);
                    str.Append("\r\n");
                    str.Append("sPosition->dateAndTimeInUtc->second: " + sPosition.dateAndTimeInUtc.second);
                    str.Append("\r\n");
                    // secondsSinceEpoch is printed next to the broken-down fields with no check
                    // that the two agree.
                    str.Append("sPosition->dateAndTimeInUtc->secondsSinceEpoch: " + sPosition.dateAndTimeInUtc.secondsSinceEpoch);
                }
            }
            //ListOfSatInfo
            if (ListOfSatInfo != null)
            {
                // An empty list adds no lines, so the velocity section follows the position
                // section directly.
                for (int i = 0; i < ListOfSatInfo.Count; i++)
                {
                    str.Append("\r\n");
                    // Same enum-name rule as above: an undefined value prints as its number.
                    string strEnGnssType = ((Gnss.Type)ListOfSatInfo[i].enGnssType).ToString();
                    str.Append("ListOfSatInfo[" + i + "]->enGnssType: " + strEnGnssType);
                    str.Append("\r\n");
                    // Satellite id and signal quality are printed as stored, with no range check
                    // or scaling.
                    str.Append("ListOfSatInfo[" + i + "]->bSatID: " + ListOfSatInfo[i].bSatID);
                    str.Append("\r\n");
                    str.Append("ListOfSatInfo[" + i + "]->bSignalQuality: " + ListOfSatInfo[i].bSignalQuality);
                }
            }
            //sVelocity
            if (sVelocity != null)
            {
                str.Append("\r\n");
                // The three velocity values print in this fixed order: ground speed, 2D heading,
                // then 3D speed.
                str.Append("sVelocity->dGroundSpeedInMPerS: " + sVelocity.dGroundSpeedInMPerS);
                str.Append("\r\n");
                str.Append("sVelocity->d2DHeadingInDegree: " + sVelocity.d2DHeadingInDegree);
                str.Append("\r\n");
                str.Append("sVelocity->d3DSpeedInMPerS: " + sVelocity.d3DSpeedInMPerS);
            }
            //sStatistics
            if (sStatistics != null)
            {
                str.Append("\r\n");
                // The three DOP values print first, then the accuracy estimates, the fix type and
                // the satellite count.
                str.Append("sStatistics->fhDOP: " + sStatistics.fhDOP);
                str.Append("\r\n");
                str.Append("sStatistics->fvDOP: " + sStatistics.fvDOP);
                str.Append("\r\n");
                str.Append("sStatistics->fpDOP: " + sStatistics.fpDOP);
                str.Append("\r\n");
                str.Append("sStatistics->f2DPositionAccuracyEstimate: " + sStatistics.f2DPositionAccuracyEstimate);
                str.Append("\r\n");
                str.Append("sStatistics->f3DPositionAccuracyEstimate: " + sStatistics.f3DPositionAccuracyEstimate);
                str.Append("\r\n");
                str.Append("sStatistics->f3DSpeedAccuracyEstimate: " + sStatistics.f3DSpeedAccuracyEstimate);
                str.Append("\r\n");
                // Fix type is printed by enum name. An unknown value falls back to its number.
                string strEnPositionFix = ((PositionFix.Type)sStatistics.enPositionFix).ToString();
                str.Append("sStatistics->enPositionFix: " + strEnPositionFix);
                str.Append("\r\n");
                // bUsedSatellites comes from the statistics record and is independent of
                // ListOfSatInfo.Count, so the two numbers can differ.
                str.Append("sStatistics->bUsedSatellites: " + sStatistics.bUsedSatellites);
            }
            //sReceiverInfo
            if (sReceiverInfo != null)
            {
                str.Append("\r\n");
                // The two antenna fields go through two different enum types, so the same number
                // can print as different names in each.
                string strEnAntennaPowerState = ((AntennaPowerState.Type)sReceiverInfo.enAntennaPowerState).ToString();
                str.Append("sReceiverInfo->enAntennaPowerState: " + strEnAntennaPowerState);
                str.Append("\r\n");
                string strEnAntennaState = ((AntennaState.Type)sReceiverInfo.enAntennaState).ToString();
                str.Append("sReceiverInfo->enAntennaState: " + strEnAntennaState);
                str.Append("\r\n");
                // The text is concatenated directly. A null string becomes empty in a C#
                // concatenation, so the line then ends right after the colon.
                str.Append("sReceiverInfo->pcReceiverInfoText: " + sReceiverInfo.pcReceiverInfoText);
            }
            //sDeadReckoningInfo
            if (sDeadReckoningInfo != null)
            {
                str.Append("\r\n");
                // The state enum is nested under SDeadReckoningInfo, so the cast must use that
                // nested path.
                string strEnDeadReckoningState = ((SDeadReckoningInfo.State.Type)sDeadReckoningInfo.enDeadReckoningState).ToString();
                str.Append("sDeadReckoningInfo->enDeadReckoningState: " + strEnDeadReckoningState);
                //sDeadReckoningInfo->ListOfSensorData
                if (sDeadReckoningInfo.ListOfSensorData != null)
                {
                    for (int i = 0; i < sDeadReckoningInfo.ListOfSensorData.Count; i++)
                    {
                        str.Append("\r\n");
                        // The sensor type goes through an enum nested two levels inside
                        // SDeadReckoningInfo. Like the other casts, an undefined value prints as
                        // its number.
                        string strEnType = ((SDeadReckoningInfo.SSensorData.SensorType.Type)sDeadReckoningInfo.ListOfSensorData[i].enType).ToString();
                        str.Append("sDeadReckoningInfo->ListOfSensorData[" + i + "]->enType: " + strEnType);
                        str.Append("\r\n");
                        // bUsed is printed for every sensor, whether or not its value was used.
                        str.Append("sDeadReckoningInfo->ListOfSensorData[" + i + "]->bUsed: " + sDeadReckoningInfo.ListOfSensorData[i].bUsed);
                        str.Append("\r\n");
                        // The sensor value is appended through its own ToString, not expanded
                        // element by element.
                        str.Append("sDeadReckoningInfo->ListOfSensorData[" + i + "]->pdSensorValue: " + sDeadReckoningInfo.ListOfSensorData[i].pdSensorValue);
                    }
                }
            }
            //sGnssAiding
            if (sGnssAiding != null)
            {
                //sGnssAiding->ListOfAlmanacPerSatellite
                if (sGnssAiding.ListOfAlmanacPerSatellite != null)
                {
                    // Each almanac entry prints its id, week number and element count, then one
                    // line per element.
                    for (int i = 0; i < sGnssAiding.ListOfAlmanacPerSatellite.Count; i++)
                    {
                        str.Append("\r\n");
                        str.Append("sGnssAiding->ListOfAlmanacPerSatellite[" + i + "]->bSatId: " + sGnssAiding.ListOfAlmanacPerSatellite[i].bSatId);
                        str.Append("\r\n");
                        str.Append("sGnssAiding->ListOfAlmanacPerSatellite[" + i + "]->dwWeekNumber: " + sGnssAiding.ListOfAlmanacPerSatellite[i].dwWeekNumber);
                        str.Append("\r\n");
                        str.Append("sGnssAiding->ListOfAlmanacPerSatellite[" + i + "]->dwCountOfAlmanacElements: " + sGnssAiding.ListOfAlmanacPerSatellite[i].dwCountOfAlmanacElements);
                        // This loop has no "greater than zero" guard like the message and subframe
                        // loops. A count of 0 runs zero iterations anyway, so the output is the
                        // same. The count still must not exceed the length of pAlmanac.
                        for (uint j = 0; j < sGnssAiding.ListOfAlmanacPerSatellite[i].dwCountOfAlmanacElements; j++)
                        {
                            str.Append("\r\n");
                            // Almanac elements print with their default ToString and are labelled
                            // with the satellite index i and element index j.
                            str.Append("sGnssAiding->ListOfAlmanacPerSatellite[" + i + "]->pAlmanac[" + j + "]: " + sGnssAiding.ListOfAlmanacPerSatellite[i].pAlmanac[j]);
                        }
                    }
                }
                //sGnssAiding->ListOfEphemerisPerSatellite
                if (sGnssAiding.ListOfEphemerisPerSatellite != null)
                {
                    // Each ephemeris entry prints its id and handover value, then three subframe
                    // blocks in order 1, 2, 3. Each block has a count line followed by its
                    // elements.
                    for (int i = 0; i < sGnssAiding.ListOfEphemerisPerSatellite.Count; i++)
                    {
                        str.Append("\r\n");
                        str.Append("sGnssAiding->ListOfEphemerisPerSatellite[" + i + "]->bSatId: " + sGnssAiding.ListOfEphemerisPerSatellite[i].bSatId);
                        str.Append("\r\n");
                        // dwHandover is printed as a plain number with no decoding.
                        str.Append("sGnssAiding->ListOfEphemerisPerSatellite[" + i + "]->dwHandover: " + sGnssAiding.ListOfEphemerisPerSatellite[i].dwHandover);
                        str.Append("\r\n");
                        str.Append("sGnssAiding->ListOfEphemerisPerSatellite[" + i + "]->dwCountOfSubFrame1Elements: " + sGnssAiding.ListOfEphemerisPerSatellite[i].dwCountOfSubFrame1Elements);
                        // Each of the three subframes carries its own count. Every count must not
                        // exceed the length of its array, or indexing throws.
                        if (sGnssAiding.ListOfEphemerisPerSatellite[i].dwCountOfSubFrame1Elements > 0)
                        {
                            // j is a uint so it compares with the uint count without a signed
                            // conversion. A count of 5 prints pSubFrame1[0] through pSubFrame1[4].
                            for (uint j = 0; j < sGnssAiding.ListOfEphemerisPerSatellite[i].dwCountOfSubFrame1Elements; j++)
                            {
                                str.Append("\r\n");
                                str.Append("sGnssAiding->ListOfEphemerisPerSatellite[" + i + "]->pSubFrame1[" + j + "]: " + sGnssAiding.ListOfEphemerisPerSatellite[i].pSubFrame1[j]);
                            }
                        }
                        str.Append("\r\n");
                        // The subframe 2 count line is printed even when subframe 1 had no
                        // elements, so every ephemeris entry shows all three counts.
                        str.Append("sGnssAiding->ListOfEphemerisPerSatellite[" + i + "]->dwCountOfSubFrame2Elements: " + sGnssAiding.ListOfEphemerisPerSatellite[i].dwCountOfSubFrame2Elements);
                        if (sGnssAiding.ListOfEphemerisPerSatellite[i].dwCountOfSubFrame2Elements > 0)
                        {
                            for (uint j = 0; j < sGnssAiding.ListOfEphemerisPerSatellite[i].dwCountOfSubFrame2Elements; j++)
                            {
                                str.Append("\r\n");
                                str.Append("sGnssAiding->ListOfEphemerisPerSatellite[" + i + "]->pSubFrame2[" + j + "]: " + sGnssAiding.ListOfEphemerisPerSatellite[i].pSubFrame2[j]);
                            }
                        }
                        str.Append("\r\n");
                        // The subframe 3 count is printed the same way. A zero here ends this
                        // entry's block right after the count line.
                        str.Append("sGnssAiding->ListOfEphemerisPerSatellite[" + i + "]->dwCountOfSubFrame3Elements: " + sGnssAiding.ListOfEphemerisPerSatellite[i].dwCountOfSubFrame3Elements);
                        if (sGnssAiding.ListOfEphemerisPerSatellite[i].dwCountOfSubFrame3Elements > 0)
                        {
                            for (uint j = 0; j < sGnssAiding.ListOfEphemerisPerSatellite[i].dwCountOfSubFrame3Elements; j++)
                            {
                                str.Append("\r\n");
                                // The last subframe element of the last ephemeris entry is the
                                // final line of the dump, with no trailing line break.
                                str.Append("sGnssAiding->ListOfEphemerisPerSatellite[" + i + "]->pSubFrame3[" + j + "]: " + sGnssAiding.ListOfEphemerisPerSatellite[i].pSubFrame3[j]);
                            }
                        }
                    }
                }
            }
            // An empty list gives no lines for that section, only the scalar fields.
            return str.ToString();
        }
    }
}
