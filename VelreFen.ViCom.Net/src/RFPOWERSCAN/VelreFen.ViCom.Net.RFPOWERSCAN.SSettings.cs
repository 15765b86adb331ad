/*
 * Top-level RF power scan settings: a receiver index left at zero, plus newly created buffer depth
 * and sweep settings.
 */
using System;

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
  public class SSettings
  {
    public UInt32 dwReceiverIndex;

    public SResultBufferDepth ResultBufferDepth;

    public SSweepSettings SweepSettings;

    public SSettings()
    {
      ResultBufferDepth = new SResultBufferDepth();
      SweepSettings = new SSweepSettings();
    }
  }
}
