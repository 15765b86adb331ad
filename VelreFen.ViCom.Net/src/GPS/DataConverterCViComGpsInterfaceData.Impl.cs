/*
 * Copies GPS data across the managed/native boundary. Convert2Cpp fills a native message struct
 * that the caller supplies and allocates native memory for its text. The Convert2M overloads build
 * new managed objects from native pointers, copying field by field and following each count field
 * to walk native arrays. The result overload treats every nested pointer as optional and skips
 * absent parts. It relies on the message overload for messages and on the private uint-array
 * helper for almanac and ephemeris data.
 */
using System;
using System.Collections.Generic;

namespace VelreFen.ViCom.Net.GPS
{
    /// <summary>
    /// The missing half of the GPS converter: a message to native and the result to managed.
    /// </summary>
    public partial class DataConverterCViComGpsInterfaceData
    {
        /// <summary>
        /// The message text is copied into memory allocated here and freed by CleanUp.
        /// </summary>
        public unsafe ViCom.GPS.SGPSMessage* Convert2Cpp(ViCom.GPS.SGPSMessage* returnValue, SGPSMessage inputValue)
        {
            // Writes into the struct the caller passes and returns that same pointer rather than a
            // new one.
            returnValue->dwPcTimeStampInMs = inputValue.dwPcTimeStampInMs;
            // Enum values are cast by number between the managed and native types, so both
            // enumerations must keep the same numbering.
            returnValue->enMessageFormat = (ViCom.GPS.GPSMessageFormat.Type)inputValue.enMessageFormat;
            returnValue->dwMessageLength = inputValue.dwMessageLength;
            // The pointer is cleared first, so a null text or a zero length leaves it null with no
            // allocation. dwMessageLength is still copied as given.
            returnValue->pbMessageText = null;
            if (inputValue.pbMessageText != null && inputValue.dwMessageLength > 0)
            {
                // Exactly dwMessageLength bytes are allocated and copied one by one, with nothing
                // appended after them, so readers must go by dwMessageLength.
                returnValue->pbMessageText = (byte*)NativeHeap.Alloc((int)inputValue.dwMessageLength);
                for (uint i = 0; i < inputValue.dwMessageLength; i++)
                {
                    returnValue->pbMessageText[i] = inputValue.pbMessageText[i];
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Copies dwMessageLength bytes into a new managed array; a zero length gives an empty
        /// array and the text pointer is never read.
        /// </summary>
        public unsafe SGPSMessage Convert2M(ViCom.GPS.SGPSMessage* inputValue)
        {
            SGPSMessage returnValue = new SGPSMessage();
            returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
            returnValue.enMessageFormat = (GPSMessageFormat.Type)inputValue->enMessageFormat;
            returnValue.dwMessageLength = inputValue->dwMessageLength;
            returnValue.pbMessageText = new byte[inputValue->dwMessageLength];
            for (uint i = 0; i < inputValue->dwMessageLength; i++)
            {
                returnValue.pbMessageText[i] = inputValue->pbMessageText[i];
            }
            return returnValue;
        }

        /// <summary>
        /// A null pointer gives an empty array whatever count says, so count 4 with a null pointer
        /// returns length 0; otherwise count entries are read.
        /// </summary>
        private static unsafe uint[] Convert2M(uint count, uint* inputValue)
        {
            uint[] returnValue = new uint[inputValue == null ? 0 : count];
            for (uint i = 0; i < returnValue.Length; i++)
            {
                returnValue[i] = inputValue[i];
            }
            return returnValue;
        }

        /// <summary>
        /// A null native pointer gives a null result; a part the native result leaves out (null)
        /// stays as the managed constructor made it.
        /// </summary>
        public unsafe SMeasResult Convert2M(ViCom.GPS.SMeasResult* inputValue)
        {
            if (inputValue == null)
            {
                return null;
            }
            // The parts below are written into the members of this new object; its lists are
            // appended to, not replaced.
            SMeasResult returnValue = new SMeasResult();
            returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
            // dwCountOfMessages sets how many entries are read from pListOfMessages, and each
            // entry is passed by address to the message overload, which copies its bytes.
            for (uint i = 0; i < inputValue->dwCountOfMessages; i++)
            {
                returnValue.ListOfMessages.Add(Convert2M(&inputValue->pListOfMessages[i]));
            }
            // Position, velocity, statistics, receiver info, dead reckoning and aiding are each
            // copied only when their native pointer is set, field by field into the existing
            // managed member.
            if (inputValue->pPosition != null)
            {
                ViCom.GPS.SGeoPosition* p = inputValue->pPosition;
                returnValue.sPosition.dLatitude = p->dLatitude;
                returnValue.sPosition.dLongitude = p->dLongitude;
                returnValue.sPosition.dAltitude = p->dAltitude;
                returnValue.sPosition.dTime = p->dTime;
                returnValue.sPosition.dGnssTime = p->dGnssTime;
                returnValue.sPosition.iLeapSeconds = p->iLeapSeconds;
                returnValue.sPosition.bTimeValid = p->bTimeValid;
                returnValue.sPosition.dateAndTimeInUtc.year = p->dateAndTimeInUtc.year;
                returnValue.sPosition.dateAndTimeInUtc.month = p->dateAndTimeInUtc.month;
                returnValue.sPosition.dateAndTimeInUtc.day = p->dateAndTimeInUtc.day;
                returnValue.sPosition.dateAndTimeInUtc.hour = p->dateAndTimeInUtc.hour;
                returnValue.sPosition.dateAndTimeInUtc.minute = p->dateAndTimeInUtc.minute;
                returnValue.sPosition.dateAndTimeInUtc.second = p->dateAndTimeInUtc.second;
                returnValue.sPosition.dateAndTimeInUtc.secondsSinceEpoch = p->dateAndTimeInUtc.secondsSinceEpoch;
            }
            // One managed satellite entry is built per native entry, with enum fields cast to the
            // managed enum types.
            for (uint i = 0; i < inputValue->dwCountOfSatInfo; i++)
            {
                SSatInfo sat = new SSatInfo();
                sat.enGnssType = (Gnss.Type)inputValue->pListOfSatInfo[i].enGnssType;
                sat.bSatID = inputValue->pListOfSatInfo[i].bSatID;
                sat.bSignalQuality = inputValue->pListOfSatInfo[i].bSignalQuality;
                returnValue.ListOfSatInfo.Add(sat);
            }
            if (inputValue->pVelocity != null)
            {
                returnValue.sVelocity.dGroundSpeedInMPerS = inputValue->pVelocity->dGroundSpeedInMPerS;
                returnValue.sVelocity.d2DHeadingInDegree = inputValue->pVelocity->d2DHeadingInDegree;
                returnValue.sVelocity.d3DSpeedInMPerS = inputValue->pVelocity->d3DSpeedInMPerS;
            }
            if (inputValue->pStatistics != null)
            {
                ViCom.GPS.SStatistics* s = inputValue->pStatistics;
                returnValue.sStatistics.fhDOP = s->fhDOP;
                returnValue.sStatistics.fvDOP = s->fvDOP;
                returnValue.sStatistics.fpDOP = s->fpDOP;
                returnValue.sStatistics.f2DPositionAccuracyEstimate = s->f2DPositionAccuracyEstimate;
                returnValue.sStatistics.f3DPositionAccuracyEstimate = s->f3DPositionAccuracyEstimate;
                returnValue.sStatistics.f3DSpeedAccuracyEstimate = s->f3DSpeedAccuracyEstimate;
                returnValue.sStatistics.enPositionFix = (PositionFix.Type)s->enPositionFix;
                returnValue.sStatistics.bUsedSatellites = s->bUsedSatellites;
            }
            if (inputValue->pReceiverInfo != null)
            {
                returnValue.sReceiverInfo.enAntennaPowerState = (AntennaPowerState.Type)inputValue->pReceiverInfo->enAntennaPowerState;
                returnValue.sReceiverInfo.enAntennaState = (AntennaState.Type)inputValue->pReceiverInfo->enAntennaState;
                // A null info text becomes string.Empty rather than null, so readers of this field
                // get a string whenever receiver info was present.
                returnValue.sReceiverInfo.pcReceiverInfoText = inputValue->pReceiverInfo->pcReceiverInfoText == null ? string.Empty : Convert2M(inputValue->pReceiverInfo->pcReceiverInfoText);
            }
            if (inputValue->pDeadReckoningInfo != null)
            {
                ViCom.GPS.SDeadReckoningInfo* dr = inputValue->pDeadReckoningInfo;
                returnValue.sDeadReckoningInfo.enDeadReckoningState = (SDeadReckoningInfo.State.Type)dr->enDeadReckoningState;
                for (uint i = 0; i < dr->dwCountOfSensorData; i++)
                {
                    ViCom.GPS.SDeadReckoningInfo.SSensorData* s = &dr->pListOfSensorData[i];
                    SDeadReckoningInfo.SSensorData sensor = new SDeadReckoningInfo.SSensorData();
                    sensor.enType = (SDeadReckoningInfo.SSensorData.SensorType.Type)s->enType;
                    sensor.bUsed = s->bUsed;
                    // Each optional sensor field maps a null native pointer to a null nullable and
                    // otherwise copies the value it points to, so absent readings stay distinct
                    // from zero.
                    sensor.penSensorCalibrationState = s->penSensorCalibrationState == null ? (SDeadReckoningInfo.SSensorData.CalibrationState.Type?)null : (SDeadReckoningInfo.SSensorData.CalibrationState.Type)(*s->penSensorCalibrationState);
                    sensor.penTimeCalibrationState = s->penTimeCalibrationState == null ? (SDeadReckoningInfo.SSensorData.CalibrationState.Type?)null : (SDeadReckoningInfo.SSensorData.CalibrationState.Type)(*s->penTimeCalibrationState);
                    sensor.penFaultState = s->penFaultState == null ? (SDeadReckoningInfo.SSensorData.FaultState.Type?)null : (SDeadReckoningInfo.SSensorData.FaultState.Type)(*s->penFaultState);
                    sensor.pdSensorValue = s->pdSensorValue == null ? (double?)null : *s->pdSensorValue;
                    returnValue.sDeadReckoningInfo.ListOfSensorData.Add(sensor);
                }
            }
            if (inputValue->pGnssAiding != null)
            {
                ViCom.GPS.SGnssAiding* a = inputValue->pGnssAiding;
                // Element counts are copied as given, while the helper returns an empty array for
                // a null element pointer, so dwCountOfAlmanacElements can exceed pAlmanac.Length.
                for (uint i = 0; i < a->dwCountOfAlmanacPerSatellite; i++)
                {
                    SGnssAiding.SAlmanac almanac = new SGnssAiding.SAlmanac();
                    almanac.bSatId = a->pListOfAlmanacPerSatellite[i].bSatId;
                    almanac.dwWeekNumber = a->pListOfAlmanacPerSatellite[i].dwWeekNumber;
                    almanac.dwCountOfAlmanacElements = a->pListOfAlmanacPerSatellite[i].dwCountOfAlmanacElements;
                    almanac.pAlmanac = Convert2M(a->pListOfAlmanacPerSatellite[i].dwCountOfAlmanacElements, a->pListOfAlmanacPerSatellite[i].pAlmanac);
                    returnValue.sGnssAiding.ListOfAlmanacPerSatellite.Add(almanac);
                }
                for (uint i = 0; i < a->dwCountOfEphemerisPerSatellite; i++)
                {
                    // Each ephemeris is read by address, and its three subframes follow the same
                    // count-plus-helper pattern as the almanac, with the same possible gap between
                    // a count and its array length.
                    ViCom.GPS.SGnssAiding.SEphemeris* e = &a->pListOfEphemerisPerSatellite[i];
                    SGnssAiding.SEphemeris ephemeris = new SGnssAiding.SEphemeris();
                    ephemeris.bSatId = e->bSatId;
                    ephemeris.dwHandover = e->dwHandover;
                    ephemeris.dwCountOfSubFrame1Elements = e->dwCountOfSubFrame1Elements;
                    ephemeris.pSubFrame1 = Convert2M(e->dwCountOfSubFrame1Elements, e->pSubFrame1);
                    ephemeris.dwCountOfSubFrame2Elements = e->dwCountOfSubFrame2Elements;
                    ephemeris.pSubFrame2 = Convert2M(e->dwCountOfSubFrame2Elements, e->pSubFrame2);
                    ephemeris.dwCountOfSubFrame3Elements = e->dwCountOfSubFrame3Elements;
                    ephemeris.pSubFrame3 = Convert2M(e->dwCountOfSubFrame3Elements, e->pSubFrame3);
                    returnValue.sGnssAiding.ListOfEphemerisPerSatellite.Add(ephemeris);
                }
            }
            return returnValue;
        }
    }
}
