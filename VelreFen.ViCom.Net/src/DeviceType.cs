/*
 * Lists the receiver device kinds; a loader picks its inner backend from these values.
 */
namespace VelreFen.ViCom.Net
{
    public enum DeviceType
    {
        Unknown = 0,
        Tsmx = 1,
        Tsmw = 2,
        Tsme = 3,
        Tsmx_Pps2 = 4,
        Tsme6 = 6,
        TsmTest = 99,
    }
}
