/*
 * Channel filter description for the RF power scan: a definition holding transfer-function
 * magnitudes at a fixed frequency spacing, and an array of subsequences, each with a first
 * frequency, spacing and element count. Every count starts at zero and every array at null, and
 * the constructor always creates the definition object.
 */
using System;

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
  public class SChannelFilterSequence
  {
    public class SChannelFilterDefinition
    {
      public UInt32 dwCountOfFrequencies;

      public double dFrequencySpacingInHz;

      public float[] pfMagnitudeOfTransferFunction;

      public SChannelFilterDefinition()
      {
        dwCountOfFrequencies = 0;
        dFrequencySpacingInHz = 0;
        pfMagnitudeOfTransferFunction = null;
      }
    }

    public class SChannelFilterSubsequence
    {
      public double dFirstFrequencyInHz;

      public double dSpacingInHz;

      public UInt32 dwCountOfElements;

      public SChannelFilterSubsequence()
      {
        dFirstFrequencyInHz = 0;
        dSpacingInHz = 0;
        dwCountOfElements = 0;
      }
    }

    public SChannelFilterDefinition sChannelFilterDefinition;

    public UInt32 dwCountOfSubsequences;

    public SChannelFilterSubsequence[] pSubsequences;

    public SChannelFilterSequence()
    {
      sChannelFilterDefinition = new SChannelFilterDefinition();
      dwCountOfSubsequences = 0;
      pSubsequences = null;
    }
  }
}
