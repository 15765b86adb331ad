/*
 * Decodes a 3G scrambling-code top-N list. A float Io and a 16-bit count N are followed by N
 * records. For each record the constructor stores the Ec/Io values as read, derives Eb/Io values
 * by adding EbConstant, and derives Ec values by adding Io. ToString writes Io, N, all seventeen
 * columns for each record in a fixed order, and EbConstant last.
 */
#define SHOWFILTER
using System;
using System.Text;

namespace ELVINIX.Frames
{
    public class ThreeGScramblingCodeTopNFrame : FrameBase
    {
		/// <summary>
		/// Added to every Ec/Io to give the matching Eb/Io; for example, an Ec/Io of -15 gives -15
		/// + 21.0721 = 6.0721.
		/// </summary>
		public const float EbConstant = 21.0721F;

		public Int16 N = 0;
		public int[] ScGroup;
		public int[] ScramblingCode;
		public float TopNIo;
		public float[] DelaySpread;
		public float[] PrimarySchEbIo;
		public float[] PrimarySchEcIo;
		public float[] PschEc;
		public float[] RelativeTime;
		public float[] ScAggEc;
		public float[] ScAggrEbIo;
		public float[] ScAggrEcIo;
		public float[] ScEbIo;
		public float[] ScEc;
		public float[] ScEcIo;
		public float[] SectorHint;
		public float[] SschEbIo;
		public float[] SschEc;
		public float[] SschEcIo;

        public ThreeGScramblingCodeTopNFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
			try
			{
				TopNIo = rdr.ReadSingle();
				N = rdr.ReadInt16();
				
				RelativeTime = new float[(int) N];
				PrimarySchEcIo = new float[(int) N];
				PrimarySchEbIo = new float[(int) N];
				ScGroup = new int[(int) N];
				SschEcIo = new float[(int) N];
				SschEbIo = new float[(int) N];
				ScramblingCode = new int[(int) N];
				ScEcIo = new float[(int) N];
				ScEbIo = new float[(int) N];
				ScAggrEcIo = new float[(int) N];
				ScAggrEbIo = new float[(int) N];
				DelaySpread = new float[(int) N];
				SectorHint = new float[(int) N];
				PschEc = new float[(int) N];
				SschEc = new float[(int) N];
				ScEc = new float[(int) N];
				ScAggEc = new float[(int) N];

				// Each record is read in this order: relative time, primary SCH Ec/Io, 16-bit SC
				// group, secondary SCH Ec/Io, 16-bit scrambling code, scrambling-code Ec/Io,
				// aggregate Ec/Io, delay spread and sector hint.
				for (int i = 0; i < N; i++)
				{
					RelativeTime[i] = rdr.ReadSingle();
					float primarySchEcIo = rdr.ReadSingle();
					PrimarySchEcIo[i] = primarySchEcIo;
					PrimarySchEbIo[i] = PrimarySchEcIo[i] + EbConstant;
					ScGroup[i] = rdr.ReadInt16();

					float sschEcIo = rdr.ReadSingle();
					// A negative SC group replaces the secondary SCH Ec/Io with -999 before it is
					// stored, so its Eb/Io and Ec are computed from -999 too; with an Io of -80,
					// SschEc becomes -1079.
					if (ScGroup[i] < 0)
						sschEcIo = -999;
					SschEcIo[i] = sschEcIo;
					SschEbIo[i] = SschEcIo[i] + EbConstant;

					ScramblingCode[i] = rdr.ReadInt16();
					float scEcIo = rdr.ReadSingle();
					// The same rule applies here: a negative scrambling code sets the
					// scrambling-code Ec/Io to -999.
					if (ScramblingCode[i] < 0)
						scEcIo = -999;
					ScEcIo[i] = scEcIo;
					ScEbIo[i] = ScEcIo[i] + EbConstant;

					float scAggrEcIo = rdr.ReadSingle();
					ScAggrEcIo[i] = scAggrEcIo;
					ScAggrEbIo[i] = ScAggrEcIo[i] + EbConstant;

					DelaySpread[i] = rdr.ReadSingle();
					SectorHint[i] = rdr.ReadSingle();
					// The Ec values are built from the local copies, so they reflect the -999
					// substitution; the aggregate Ec never has one.
					PschEc[i] = primarySchEcIo + TopNIo; 
					SschEc[i] = sschEcIo + TopNIo; 
					ScEc[i] = scEcIo + TopNIo;
					ScAggEc[i] = scAggrEcIo + TopNIo;
				}
			}
			catch(Exception){}
        }

        public ThreeGScramblingCodeTopNFrame(int DriverId, int MeasurementId) : base(DriverId, MeasurementId)
        {
        }

        #region IFRAME Members

        public override FramesType FrameType
        {
            get { return FramesType.FRAME_3G_SCRAMBLING_CODE_TOP_N; }
        }

        #endregion

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			//Append on TopN data
			sb.Append(TopNIo.ToString());
			sb.Append("," + N.ToString());

			// Append on other data
			for(int cnt = 0; cnt < N; cnt++)
			{
				sb.Append(",").Append(RelativeTime[cnt]);
				sb.Append(",").Append(PrimarySchEcIo[cnt]);
				sb.Append(",").Append(PrimarySchEbIo[cnt]);
				sb.Append(",").Append(ScGroup[cnt]);
				sb.Append(",").Append(SschEcIo[cnt]);
				sb.Append(",").Append(SschEbIo[cnt]);
				sb.Append(",").Append(ScramblingCode[cnt]);
				sb.Append(",").Append(ScEcIo[cnt]);
				sb.Append(",").Append(ScEbIo[cnt]);
				sb.Append(",").Append(ScAggrEcIo[cnt]);
				sb.Append(",").Append(ScAggrEbIo[cnt]);
				sb.Append(",").Append(DelaySpread[cnt]);
				sb.Append(",").Append(SectorHint[cnt]);
				sb.Append(",").Append(PschEc[cnt]);
				sb.Append(",").Append(SschEc[cnt]);
				sb.Append(",").Append(ScEc[cnt]);
				sb.Append(",").Append(ScAggEc[cnt]);
			}

			//Record the Eb Constant
			sb.Append(",").Append(EbConstant.ToString());

			return sb.ToString();
		}

	}//end ThreeGScramblingCodeTopNFrame class
}//end namespace ELVINIX.Frames
