namespace VelreFen.ViCom.Net.LTE
{
	/// <summary>
	/// PDU types are used to select the kind of message whose period of appearance has to be determined by the PDU demodulation.
	/// </summary>
	public class Pdu
	{
		/// <summary>
		/// The values are not contiguous: MIB and SIB1-SIB19 are 10-29, then SIB20 onward jumps to
		/// 201. The numbers must be kept as they are, not renumbered.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// undefined PDU type
			/// </summary>
			UNDEFINED	= 0,	

			/// <summary>
			/// Master information Block (MIB)
			/// </summary>
			MIB			= 10, 

			/// <summary>
			/// LTE PDU SIB1 - System Information 1
			/// </summary>
			SIB1		= 11,	

			/// <summary>
			/// LTE PDU SIB2 - System Information 2
			/// </summary>
			SIB2		= 12,	

			/// <summary>
			/// LTE PDU SIB3 - System Information 3
			/// </summary>
			SIB3		= 13,	

			/// <summary>
			/// LTE PDU SIB4 - System Information 4
			/// </summary>
			SIB4		= 14,	

			/// <summary>
			/// LTE PDU SIB5 - System Information 5
			/// </summary>
			SIB5		= 15,	

			/// <summary>
			/// LTE PDU SIB6 - System Information 6
			/// </summary>
			SIB6		= 16,	

			/// <summary>
			/// LTE PDU SIB7 - System Information 7
			/// </summary>
			SIB7		= 17,	

			/// <summary>
			/// LTE PDU SIB8 - System Information 8
			/// </summary>
			SIB8		= 18,	

			/// <summary>
			/// LTE PDU SIB9 - System Information 9
			/// </summary>
			SIB9		= 19,	

			/// <summary>
			/// LTE PDU SIB10 - System Information 10
			/// </summary>
			SIB10		= 20,	

			/// <summary>
			/// LTE PDU SIB11 - System Information 11
			/// </summary>
			SIB11		= 21,	

			/// <summary>
			/// LTE PDU SIB12 - System Information 12
			/// </summary>
			SIB12		= 22,	

			/// <summary>
			/// LTE PDU SIB13 - System Information 13
			/// </summary>
			SIB13		= 23,	

			/// <summary>
			/// LTE PDU SIB14 - System Information 14
			/// </summary>
			SIB14		= 24,	

			/// <summary>
			/// LTE PDU SIB15 - System Information 15
			/// </summary>
			SIB15		= 25,	

			/// <summary>
			/// LTE PDU SIB16 - System Information 16
			/// </summary>
			SIB16		= 26,	

			/// <summary>
			/// LTE PDU SIB17 - System Information 17
			/// </summary>
			SIB17		= 27,	

			/// <summary>
			/// LTE PDU SIB18 - System Information 18
			/// </summary>
			SIB18		= 28,	

			/// <summary>
			/// LTE PDU SIB19 - System Information 19
			/// </summary>
			SIB19		= 29,	

			/// <summary>
			/// LTE PDU SIB20 - System Information 20
			/// </summary>
			SIB20		= 201,	

			/// <summary>
			/// LTE PDU SIB21 - System Information 21
			/// </summary>
			SIB21		= 202,

			/// <summary>
			/// LTE PDU SIB24 - System Information 24
			/// </summary>
			SIB24		= 205,

			/// <summary>
			/// LTE PDU SIB25 - System Information 25
			/// </summary>
			SIB25		= 206,

			/// <summary>
			/// LTE PDU SIB26 - System Information 26
			/// </summary>
			SIB26		= 207
		}
	}
}
