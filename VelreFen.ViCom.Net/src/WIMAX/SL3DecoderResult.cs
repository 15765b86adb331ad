/*
 * Holds the managed form of a decoded WiMAX layer-3 message: a Pdu.Type value, optional PDU text,
 * and one field per message kind. Each message kind is a nested class made of fixed byte and
 * integer fields plus lists of sub-entries, and most carry a list of STlv type-length-value
 * records for extra data. Nested constructors create every list and sub-object, so a message
 * object never starts with a null list. The outer constructor leaves every message field null, so
 * a consumer must create or null-check each part before using it.
 */
using System;
using System.Collections.Generic;
using VelreFen.Tools;
using VelreFen.ViCom;
using VelreFen.ViCom.WIMAX;

namespace VelreFen.ViCom.Net.WIMAX
{
    public class SL3DecoderResult
	{
		/// <summary>
		/// Generic type-length-value record. bType starts at 0xFF and both strings start empty,
		/// while pValue stays null until filled; dwLength is stored on its own and is never checked
		/// against pValue's length.
		/// </summary>
		public class STlv
		{
  			public STlv() 
			{
			}
            public byte bType = 0xFF; 
            public string szType = String.Empty;  
            public uint dwLength; 
            public byte[] pValue = null;  
            public string szValue = String.Empty;  

			/// <summary>
			/// Pairs a one-byte code with an optional nested STlv that starts out null;
			/// SUplinkBurstProfile below has the same shape.
			/// </summary>
			public class SDownlinkBurstProfile
			{
  				public SDownlinkBurstProfile() 
				{
				}
                public byte bDIUC; 
                public STlv pTlv = null;  
			}

			public class SUplinkBurstProfile
			{
  				public SUplinkBurstProfile() 
				{
				}
                public byte bUIUC; 
                public STlv pTlv = null;  
			}
		}

		public class SDlmap
		{
			public class SDlmapIE
			{
				public class SIEBurstProfile
				{
					public byte bSymbolOffset; 
					public byte bSubchannelOffset; 
					public byte bBoosting; 
					public byte bNoOfDLSymbols; 
					public byte bNoOfSubchannels; 
					public byte bRepetitionCoding; 
				}
  				/// <summary>
  				/// bDIUC starts at 0xFF rather than 0, and uIE is created at once, so every entry
  				/// carries a burst profile object from construction onward.
  				/// </summary>
  				public SDlmapIE() 
				{
					uIE = new UIE();
                    bDIUC = 0xFF;  
				}
				/// <summary>
				/// Holds a single burst member, so each entry has a burst object no matter what its
				/// bDIUC value is.
				/// </summary>
				public class UIE
				{ 
					public UIE() 
					{
						burst = new SIEBurstProfile();
					}
					public SIEBurstProfile burst; 
				}

				public byte bDIUC; 
                public UIE uIE;  
			}
  			/// <summary>
  			/// Only the IE list is created, and barBaseStationID stays null. Setting bSectorID and
  			/// dwOperatorID to 0 keeps the values those fields already have by default.
  			/// </summary>
  			public SDlmap() 
			{
                ListOfDlmapIEs = new List<SDlmapIE>();
 				bSectorID = 0; 
                dwOperatorID = 0; 
			}

			public byte[] barBaseStationID = null;  
			public byte bSectorID; 
            public uint dwOperatorID; 
			public byte bFrameDuration; 
            public uint dwFrameNumber; 
			public byte bDCDCount; 
			public byte bNoOfDLSymbols; 
			/// <summary>
			/// A count held apart from ListOfDlmapIEs; nothing here keeps the two equal.
			/// </summary>
			public byte bNoOfIEs; 

            public List<SDlmapIE> ListOfDlmapIEs;  
		}

		public class SUlmap
		{
			public class SUlmapIE
			{
				public class SIERanging
				{
					public byte bSymbolOffset; 
					public byte bSubchannelOffset; 
					public byte bNoOfULSymbols; 
					public byte bNoOfSubchannels; 
					public byte bRangingMethod; 
					public byte bDedicatedRangingIndicator; 
				}
  				/// <summary>
  				/// bUIUC starts at 0xFF, and uIE is created at once, so each entry has a ranging
  				/// object from construction onward.
  				/// </summary>
  				public SUlmapIE() 
				{
					uIE = new UIE();
                    bUIUC = 0xFF;  
				}
				public class UIE
				{ 
					public UIE() 
					{
						ranging = new SIERanging();
					}
					public SIERanging ranging; 
				}

				public byte bUIUC; 
                public UIE uIE;  
			}
  			public SUlmap() 
			{
                ListOfUlmapIEs = new List<SUlmapIE>();
			}

			public byte bUCDCount; 
			public uint dwAllocationStartTime; 
			/// <summary>
			/// Stored separately from ListOfUlmapIEs; these classes never compare the two.
			/// </summary>
			public byte bNoOfULSymbols; 

            public List<SUlmapIE> ListOfUlmapIEs;  
		}

		/// <summary>
		/// SDcd, SUcd, SRngRsp and SRegRsp share one pattern: a few fixed byte fields plus a TLV
		/// list that the constructor creates empty.
		/// </summary>
		public class SDcd
		{
  			public SDcd() 
			{
                ListOfTlvs = new List<STlv>();
			}

			public byte bConfigurationChangeCount; 

            public List<STlv> ListOfTlvs;  
		}

		public class SUcd
		{
  			public SUcd() 
			{
                ListOfTlvs = new List<STlv>();
			}

			public byte bConfigurationChangeCount; 
			public byte bRangingBackoffStart; 
			public byte bRangingBackoffEnd; 
			public byte bRequestBackoffStart; 
			public byte bRequestBackoffEnd; 

            public List<STlv> ListOfTlvs;  
		}

		public class SRngRsp
		{
  			public SRngRsp() 
			{
                ListOfTlvs = new List<STlv>();
			}


            public List<STlv> ListOfTlvs;  
		}

		public class SRegRsp
		{
  			public SRegRsp() 
			{
                ListOfTlvs = new List<STlv>();
			}

			public byte bResponse; 

            public List<STlv> ListOfTlvs;  
		}

		public class SMobNbrAdv
		{
			public class SNeighbor
			{
  				/// <summary>
  				/// Each neighbor gets its own empty TLV list. Setting bLength to 0 keeps its
  				/// default value.
  				/// </summary>
  				public SNeighbor() 
				{
                    ListOfTlvs = new List<STlv>();
 					bLength = 0; 
				}

				public byte bLength; 
				public byte bPhyProfileID; 
				public byte bFAIndex; 
				public byte bBsEirp; 
				public uint dwNeighborBSID; 
				public byte bPreambleIndex; 
				public byte bHOProcessOptimization; 
				public byte bSchedulingServiceSupported; 
				public byte bDCDConfigurationChangeCount; 
				public byte bUCDConfigurationChangeCount; 

                public List<STlv> ListOfTlvs;  
			}
  			public SMobNbrAdv() 
			{
                ListOfNeighbors = new List<SNeighbor>();
			}

			public byte bSkipBitmap; 
            public uint dwOperatorID; 
			public byte bConfigurationChangeCount; 
			public byte bFragmentationIndex; 
			public byte bTotalFragmentation; 
			/// <summary>
			/// Held apart from ListOfNeighbors; nothing here forces the count to match the list.
			/// </summary>
			public byte bNNeighbors; 

            public List<SNeighbor> ListOfNeighbors;  
		}

		public class SRecommended
		{
  			public SRecommended() 
			{
			}
			public byte[] barNeighborBSID = null;  
			public byte bPreambleOrSubchannelIndex; 
		}

		public class SCID
		{
  			public SCID() 
			{
			}
            public UInt16 wID; 
		}

		public class SSAID
		{
  			public SSAID() 
			{
			}
            public UInt16 wID; 
		}

		public class SNewBS
		{
  			public SNewBS() 
			{
			}
			public byte[] barNeighborBSID = null;  
			public byte bTempBSID; 
		}

		public class SCurrentBS
		{
  			public SCurrentBS() 
			{
			}
			public byte bTempBSID; 
		}

		/// <summary>
		/// The constructor creates all seven mode objects, so every mode is non-null at the same
		/// time and each mode's lists start empty. Nothing in these classes picks one mode from
		/// SMobBsho.bMode.
		/// </summary>
		public class UBSHO
		{
			public class SMode0
			{
  				public SMode0() 
				{
                    ListOfRecommended = new List<SRecommended>();
				}


                public List<SRecommended> ListOfRecommended;  
			}
			public class SMode1
			{
  				public SMode1() 
				{
                    ListOfCIDs = new List<SCID>();
                    ListOfSAIDs = new List<SSAID>();
				}
				public byte bTempBSID; 

                public List<SCID> ListOfCIDs;  
                public List<SSAID> ListOfSAIDs;  
			}
			public class SMode2
			{
  				public SMode2() 
				{
				}
				public byte bTempBSID; 
			}
			public class SMode3
			{
  				public SMode3() 
				{
                    ListOfNewBSs = new List<SNewBS>();
                    ListOfCurrentBSs = new List<SCurrentBS>();
                    ListOfCIDs = new List<SCID>();
                    ListOfSAIDs = new List<SSAID>();
				}


                public List<SNewBS> ListOfNewBSs;  
                public List<SCurrentBS> ListOfCurrentBSs;  
                public List<SCID> ListOfCIDs;  
                public List<SSAID> ListOfSAIDs;  
			}
			public class SMode4
			{
  				public SMode4() 
				{
                    ListOfNewBSs = new List<SNewBS>();
                    ListOfCurrentBSs = new List<SCurrentBS>();
				}

                public List<SNewBS> ListOfNewBSs;  
                public List<SCurrentBS> ListOfCurrentBSs;  
			}
			public class SMode5
			{
  				public SMode5() 
				{
                    ListOfCIDs = new List<SCID>();
                    ListOfSAIDs = new List<SSAID>();
                    ListOfNewBSs = new List<SNewBS>();
                    ListOfCurrentBSs = new List<SCurrentBS>();
				}


                public List<SCID> ListOfCIDs;  
                public List<SSAID> ListOfSAIDs;  
                public List<SNewBS> ListOfNewBSs;  
                public List<SCurrentBS> ListOfCurrentBSs;  
			}
			public class SMode6
			{
  				public SMode6() 
				{
                    ListOfNewBSs = new List<SNewBS>();
                    ListOfCIDs = new List<SCID>();
                    ListOfSAIDs = new List<SSAID>();
                    ListOfCurrentBSs = new List<SCurrentBS>();
				}


                public List<SNewBS> ListOfNewBSs;  
                public List<SCID> ListOfCIDs;  
                public List<SSAID> ListOfSAIDs;  
                public List<SCurrentBS> ListOfCurrentBSs;  
			}
  			public UBSHO() 
			{
				mode0 = new SMode0();
				mode1 = new SMode1();
				mode2 = new SMode2();
				mode3 = new SMode3();
				mode4 = new SMode4();
				mode5 = new SMode5();
				mode6 = new SMode6();
			}

            public SMode0 mode0;  
            public SMode1 mode1;  
            public SMode2 mode2;  
            public SMode3 mode3;  
            public SMode4 mode4;  
            public SMode5 mode5;  
            public SMode6 mode6;  
		}

		/// <summary>
		/// One class serves both the request and the response result, through pMobBshoReq and
		/// pMobBshoRsp.
		/// </summary>
		public class SMobBsho
		{
  			public SMobBsho() 
			{
				uBsho = new UBSHO();
                ListOfTlvs = new List<STlv>();
			}

			public byte bMode; 

            public UBSHO uBsho;  
            public List<STlv> ListOfTlvs;  
		}

		public class SMobPagAdv
		{
			public class SPagingGroupID
			{
  				public SPagingGroupID() 
				{
				}
                public UInt16 wID; 
			}
			public class SMsMac
			{
  				public SMsMac() 
				{
				}
				public uint dwMacHash; 
				public byte bActionCode; 
			}
  			/// <summary>
  			/// All three lists start empty, so adding paging group ids, MS MAC entries or TLVs
  			/// needs no null check.
  			/// </summary>
  			public SMobPagAdv() 
			{
                ListOfPagingGroupIDs = new List<SPagingGroupID>();
                ListOfMsMacs = new List<SMsMac>();
                ListOfTlvs = new List<STlv>();
			}


            public List<SPagingGroupID> ListOfPagingGroupIDs;  
            public List<SMsMac> ListOfMsMacs;  
            public List<STlv> ListOfTlvs;  
		}

		/// <summary>
		/// Every message object is created and then every one, along with pcPduText, is set back to
		/// null. The finished result therefore has ePDU set to Pdu.Type.DCD, dwStringLength 0, and
		/// nothing else, and decoded parts have to be assigned afterwards.
		/// </summary>
		public SL3DecoderResult() 
		{
            pcPduText = String.Empty;  
            pDlmap = new SDlmap();  
            pUlmap = new SUlmap();  
            pDcd = new SDcd();  
            pUcd = new SUcd();  
            pRngRsp = new SRngRsp();  
            pRegRsp = new SRegRsp();  
            pMobNbrAdv = new SMobNbrAdv();  
            pMobBshoReq = new SMobBsho();  
            pMobBshoRsp = new SMobBsho();  
            pMobPagAdv = new SMobPagAdv();  
 			ePDU = Pdu.Type.DCD; 
			pcPduText = null; 
			pDlmap = null; 
			pUlmap = null; 
			pDcd = null; 
			pUcd = null; 
			pRngRsp = null; 
			pRegRsp = null; 
			pMobNbrAdv = null; 
			pMobBshoReq = null; 
			pMobBshoRsp = null; 
			pMobPagAdv = null; 
		}


        public Pdu.Type ePDU; 
        /// <summary>
        /// Not set by the constructor, so it stays 0; this class does not tie it to pcPduText's
        /// length.
        /// </summary>
        public uint dwStringLength; 
        public string pcPduText;  
        public SDlmap pDlmap;  
        public SUlmap pUlmap;  
        public SDcd pDcd;  
        public SUcd pUcd;  
        public SRngRsp pRngRsp;  
        public SRegRsp pRegRsp;  
        public SMobNbrAdv pMobNbrAdv;  
        public SMobBsho pMobBshoReq;  
        public SMobBsho pMobBshoRsp;  
        public SMobPagAdv pMobPagAdv;  
	}
}
