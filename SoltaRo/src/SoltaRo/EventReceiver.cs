using System;
using ELVINIX.Frames;

namespace SoltaRo
{
    /// <summary>
    /// Copies managed receiver frames into fixed native record layouts by writing each field at a
    /// set slot offset, so every offset must match the native struct exactly.
    /// </summary>
    internal partial class EventReceiver
    {
        private unsafe void* _evp;

        private unsafe ReceiverStatus* receiverStatus;
        private unsafe Gps* gps;
        private unsafe Spectrum* spectrum;
        private unsafe ChannelPowerData* channelPowerData;
        private unsafe LteTimeStamp* lteTimeStamp;
        private unsafe LteAll* lteAll;
        private unsafe LteTopNList* lteTopNList;
        private unsafe LteMibSib* lteMibSib;
        private unsafe GsmTimeStamp* gsmTimeStamp;
        private unsafe GsmAll* gsmAll;
        private unsafe GsmTopNList* gsmTopNList;
        private unsafe GsmTopNListBsic* gsmTopNListBsic;
        private unsafe UmtsTimeStamp* umtsTimeStamp;
        private unsafe UmtsCarrier* umtsCarrier;
        private unsafe UmtsPrimaryScan* umtsPrimaryScan;
        private unsafe UmtsScTopN* umtsScTopN;
        private unsafe UmtsScList* umtsScList;
        private unsafe UmtsZoomed* umtsZoomed;
        private unsafe UmtsMpath* umtsMpath;
        private unsafe CdmaTimeStamp* cdmaTimeStamp;
        private unsafe CdmaTopNList* cdmaTopNList;


        /// <summary>
        /// Subscribed to the skin's setFrame event by BridgeOnEvent. Each frame that has a Load*
        /// converter becomes its record and goes to the DataEvent while BridgeIsActive allows;
        /// other frames are not converted. A scan record's sequence number counts its subtype (0
        /// timestamp, 1 carrier), so a UMTS timestamp and its carrier share one number.
        /// </summary>
        public unsafe void setFrame(int driverId, int measurementId, int frameType, object frame)
        {
            object @object = frame;
            switch ((FrameBase.FramesType)frameType)
            {
                case FrameBase.FramesType.FRAME_RECEIVER_STATUS:
                {
                    ReceiverStatus record = default;
                    LoadReceiverStatus(driverId, &@object, &record);
                    SendRecord(measurementId, (Frame*)&record);
                    break;
                }
                case FrameBase.FramesType.FRAME_GPS:
                {
                    Gps record = default;
                    LoadGps(driverId, &@object, &record);
                    SendRecord(measurementId, (Frame*)&record);
                    break;
                }
                case FrameBase.FramesType.FRAME_LTE_TIMESTAMP:
                {
                    LteTimeStamp record = default;
                    LoadLteTimeStamp(driverId, measurementId, Module1.BridgeGetSequenceNumber(_bridge, measurementId, 0),
                        &@object, &record);
                    SendRecord(measurementId, (Frame*)&record);
                    break;
                }
                case FrameBase.FramesType.FRAME_GSM_BCH_TIMESTAMP:
                {
                    GsmTimeStamp record = default;
                    LoadGsmTimeStamp(driverId, measurementId, Module1.BridgeGetSequenceNumber(_bridge, measurementId, 0),
                        &@object, &record);
                    SendRecord(measurementId, (Frame*)&record);
                    break;
                }
                case FrameBase.FramesType.FRAME_3G_TIMESTAMP:
                {
                    UmtsTimeStamp record = default;
                    LoadUmtsTimeStamp(driverId, measurementId, Module1.BridgeGetSequenceNumber(_bridge, measurementId, 0),
                        &@object, &record);
                    SendRecord(measurementId, (Frame*)&record);
                    break;
                }
                case FrameBase.FramesType.FRAME_3G_CARRIER:
                {
                    UmtsCarrier record = default;
                    LoadUmtsCarrier(driverId, measurementId, Module1.BridgeGetSequenceNumber(_bridge, measurementId, 1),
                        &@object, &record);
                    SendRecord(measurementId, (Frame*)&record);
                    break;
                }
                case FrameBase.FramesType.FRAME_CDMA_TIMESTAMP:
                {
                    CdmaTimeStamp record = default;
                    LoadCdmaTimeStamp(driverId, measurementId, Module1.BridgeGetSequenceNumber(_bridge, measurementId, 0),
                        &@object, &record);
                    SendRecord(measurementId, (Frame*)&record);
                    break;
                }
            }
        }

        private unsafe void SendRecord(int measurementId, Frame* record)
        {
            if (_dataEvent != null && Module1.BridgeIsActive(_bridge, measurementId))
            {
                ((delegate* unmanaged[Cdecl]<DataEvent*, Frame*, void>)_dataEvent->callback)(_dataEvent, record);
            }
        }



        private unsafe void LoadReceiverStatus(int inDeviceId, 
            void* @object, ReceiverStatus* frame)
        {
            // The object pointer is read as a managed reference and cast, so a frame of another
            // type throws an invalid cast here.
            ReceiverStatusFrame t = (ReceiverStatusFrame)(*(object*)@object);
            *((int*)frame + 0) = (int)Frame.Type.ReceiverStatus;
            *((int*)frame + 1) = inDeviceId;
            *((int*)frame + 2) = (int)t.GpsAntennaStatus;
            *((int*)frame + 3) = (int)t.FrequencyLock;
            *((int*)frame + 4) = (int)t.OscLock;
            *((float*)frame + 5) = t.Temperature;
            *((int*)frame + 6) = (int)t.GpsFix;
            *((float*)frame + 7) = t.GpsPdop;
            *((float*)frame + 8) = t.GpsHdop;
            *((float*)frame + 9) = t.GpsVdop;
            *((float*)frame + 10) = t.GpsTdop;
            *((int*)frame + 11) = (int)t.GpsSatellites;
            *((int*)frame + 12) = t.DeviceId;
            *((int*)frame + 13) = t.Mode;
            *((int*)frame + 14) = t.Dac;
            *((int*)frame + 15) = t.GainState;
            *((float*)frame + 16) = t.PercentComplete;
        }


        /// <summary>
        /// Mixes int and double slots: int slot 1 is the device id, long slot 1 (bytes 8 to 15)
        /// holds the file time, and int slot 12 lies inside double slot 6.
        /// </summary>
        private unsafe void LoadGps(int inDeviceId, 
            void* @object, Gps* frame)
        {
            GpsFrame t = (GpsFrame)(*(object*)@object);
            *((int*)frame + 0) = (int)Frame.Type.Gps;
            *((int*)frame + 1) = inDeviceId;
            *((long*)frame + 1) = t.GpsTime.ToFileTime();
            *((double*)frame + 2) = t.Lat;
            *((double*)frame + 3) = t.Lon;
            *((double*)frame + 4) = t.Altitude;
            *((double*)frame + 5) = t.Velocity;
            *((int*)frame + 12) = (int)t.Type;
            *((double*)frame + 7) = t.Heading;
            *((int*)frame + 16) = (int)t.SatellitesVisible;
            *((int*)frame + 17) = (int)t.SatellitesTracked;
            *((int*)frame + 18) = t.DeviceId;
            *((double*)frame + 10) = t.PercentComplete;
        }


        /// <summary>
        /// Slot 0 is the record kind (2 for scan records) and slot 2 is the technology code: 1
        /// here, 2 for GSM, 4 for UMTS, 5 for CDMA.
        /// </summary>
        private unsafe void LoadLteTimeStamp(int inDeviceId,
            int inMeasurementId,
            int inSequenceNumber,
            void* @object, LteTimeStamp* frame)
        {
            TimestampFrame t = (TimestampFrame)(*(object*)@object);
            *((int*)frame + 0) = (int)Frame.Type.Result;
            *((int*)frame + 1) = inDeviceId;
            *((int*)frame + 2) = (int)ResultFrame.Type.Lte;
            *((int*)frame + 3) = inMeasurementId;
            *((int*)frame + 4) = inSequenceNumber;
            *((int*)frame + 5) = 0;
            *((float*)frame + 6) = t.TimeStamp;
        }


        private unsafe void LoadGsmTimeStamp(int inDeviceId,
            int inMeasurementId,
            int inSequenceNumber,
            void* @object, GsmTimeStamp* frame)
        {
            TimestampFrame t = (TimestampFrame)(*(object*)@object);
            *((int*)frame + 0) = (int)Frame.Type.Result;
            *((int*)frame + 1) = inDeviceId;
            *((int*)frame + 2) = (int)ResultFrame.Type.Gsm;
            *((int*)frame + 3) = inMeasurementId;
            *((int*)frame + 4) = inSequenceNumber;
            *((int*)frame + 5) = 0;
            *((float*)frame + 6) = t.TimeStamp;
        }


        private unsafe void LoadUmtsTimeStamp(int inDeviceId,
            int inMeasurementId,
            int inSequenceNumber,
            void* @object, UmtsTimeStamp* frame)
        {
            TimestampFrame t = (TimestampFrame)(*(object*)@object);
            *((int*)frame + 0) = (int)Frame.Type.Result;
            *((int*)frame + 1) = inDeviceId;
            *((int*)frame + 2) = (int)ResultFrame.Type.Umts;
            *((int*)frame + 3) = inMeasurementId;
            *((int*)frame + 4) = inSequenceNumber;
            *((int*)frame + 5) = 0;
            *((float*)frame + 6) = t.TimeStamp;
        }


        /// <summary>
        /// The carrier value goes to double slot 4, bytes 32 to 39, just past the int header that
        /// ends at int slot 7.
        /// </summary>
        private unsafe void LoadUmtsCarrier(int inDeviceId,
            int inMeasurementId,
            int inSequenceNumber,
            void* @object, UmtsCarrier* frame)
        {
            ThreeGCarrierFrame t = (ThreeGCarrierFrame)(*(object*)@object);
            *((int*)frame + 0) = (int)Frame.Type.Result;
            *((int*)frame + 1) = inDeviceId;
            *((int*)frame + 2) = (int)ResultFrame.Type.Umts;
            *((int*)frame + 3) = inMeasurementId;
            *((int*)frame + 4) = inSequenceNumber;
            *((int*)frame + 5) = 1;
            *((int*)frame + 6) = (int)t.CarrierFrequencyState;
            *((float*)frame + 7) = t.CarrierError;
            *((double*)frame + 4) = t.Carrier;
        }


        private unsafe void LoadCdmaTimeStamp(int inDeviceId,
            int inMeasurementId,
            int inSequenceNumber,
            void* @object, CdmaTimeStamp* frame)
        {
            TimestampFrame t = (TimestampFrame)(*(object*)@object);
            *((int*)frame + 0) = (int)Frame.Type.Result;
            *((int*)frame + 1) = inDeviceId;
            *((int*)frame + 2) = (int)ResultFrame.Type.Cdma;
            *((int*)frame + 3) = inMeasurementId;
            *((int*)frame + 4) = inSequenceNumber;
            *((int*)frame + 5) = 0;
            *((float*)frame + 6) = t.TimeStamp;
        }
    }
}
