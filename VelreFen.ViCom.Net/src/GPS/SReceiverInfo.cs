/*
 * Receiver info: antenna power and antenna state enums plus a text field that starts empty rather
 * than null.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class SReceiverInfo
    {
        public AntennaPowerState.Type enAntennaPowerState;

        public AntennaState.Type enAntennaState;

        public string pcReceiverInfoText;

        public SReceiverInfo()
        {
            this.pcReceiverInfoText = string.Empty;
        }
    }
}
