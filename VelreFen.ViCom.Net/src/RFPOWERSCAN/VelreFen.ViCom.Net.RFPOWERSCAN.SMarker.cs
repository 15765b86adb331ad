/*
 * Two byte flags for the marker, both zero by default.
 */
namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
  public class SMarker
  {
    public byte bUseMarker;

    public byte bReturnsPowerValues;

    public SMarker()
    {
      bUseMarker = 0;
      bReturnsPowerValues = 0;
    }
  }
}
