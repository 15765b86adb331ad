/*
 * Turns a native band scan result into managed objects. It walks the native channel array and
 * copies optional values only when their pointers are set. It appends network operators and
 * band/channel pairs to each channel's lists. LTE frequency settings are converted by the LTE
 * converter's shared instance.
 */
using System;

namespace VelreFen.ViCom.Net.FastACD
{
    // The missing half of the FastACD converter: the band scan result and the suggested LTE settings.
    public partial class DataConverterViComFastACDInterfaceData
    {
        /// <summary>
        /// Conversion method for typedef symbols ViCom.LTE.SFrequenceySetting: the LTE converter's.
        /// </summary>
        public unsafe Net.LTE.SFrequencySetting Convert2M(ViCom.LTE.SFrequencySetting* inputValue)
        {
            // Delegating keeps FastACD and LTE callers on the same conversion of this type.
            return Net.LTE.DataConverterCViComLteInterfaceData.Instance().Convert2M(inputValue);
        }

        /// <summary>
        /// Converts the native band scan result; a null native pointer gives a null nullable field.
        /// </summary>
        public unsafe SMeasResult Convert2M(ViCom.FastACD.SMeasResult* inputValue)
        {
            if (inputValue == null)
            {
                return null;
            }
            SMeasResult result = new SMeasResult();
            result.acdResultTimeStampInMs = inputValue->acdResultTimeStampInMs;
            result.measurementStatus = (SMeasResult.MeasurementStatus)inputValue->measurementStatus;
            // The channels pointer is checked in the loop condition, so a null array yields an
            // empty channel list even when countOfChannels is nonzero.
            for (uint i = 0; inputValue->channels != null && i < inputValue->countOfChannels; i++)
            {
                // A pointer into the native array, so fields are read in place without copying the
                // element.
                ViCom.FastACD.SMeasResult.SChannel* pElement = &inputValue->channels[i];
                SMeasResult.SChannel tempElement = new SMeasResult.SChannel();
                tempElement.chanResultTimeStampInMs = pElement->chanResultTimeStampInMs;
                // The technology value goes through another Convert2M overload of this converter.
                tempElement.technology = Convert2M(pElement->technology);
                tempElement.frequencyInHz = pElement->frequencyInHz;
                // Bandwidth and RSSI are optional: a null pointer leaves the managed field at its
                // default.
                if (pElement->pBandwidthInHz != null)
                    tempElement.bandwidthInHz = *pElement->pBandwidthInHz;
                tempElement.bandwidthConfirmed = pElement->bandwidthConfirmed;
                if (pElement->pRssiInDBm != null)
                    tempElement.rssiInDBm = *pElement->pRssiInDBm;
                tempElement.channelDirection = (SMeasResult.SChannel.Direction)pElement->channelDirection;
                // The same null guard as for channels: no operator array means an empty list.
                for (uint j = 0; pElement->networkOperators != null && j < pElement->countOfNetworkOperators; j++)
                {
                    SMeasResult.SChannel.NetworkOperator networkOperator = new SMeasResult.SChannel.NetworkOperator();
                    networkOperator.mcc = pElement->networkOperators[j].mcc;
                    networkOperator.mnc = pElement->networkOperators[j].mnc;
                    tempElement.networkOperators.Add(networkOperator);
                }
                tempElement.bandConfirmed = pElement->bandConfirmed;
                // the two native arrays hold at most MAX_NOF_POSSIBLE_BANDS_AND_CHANNELS entries
                uint count = Math.Min(pElement->countOfBandsAndChannels, (uint)ViCom.FastACD.SMeasResult.SChannel.MAX_NOF_POSSIBLE_BANDS_AND_CHANNELS);
                // With a cap of N, a count above N reads only the first N pairs, and the rest are
                // dropped without notice.
                for (uint j = 0; j < count; j++)
                {
                    SMeasResult.SChannel.BandIdAndChannelNumber bandAndChannel = new SMeasResult.SChannel.BandIdAndChannelNumber();
                    bandAndChannel.bandId = pElement->bandId[j];
                    bandAndChannel.channelNumber = pElement->channelNumber[j];
                    tempElement.bandsAndChannels.Add(bandAndChannel);
                }
                result.channels.Add(tempElement);
            }
            return result;
        }
    }
}
