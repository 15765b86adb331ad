/*
 * Builds result structs by hand, without connecting a scanner, and checks that their ToString
 * dumps reach the last entry each count names. With nine samples, index 8 is the last. The dump of
 * the whole result prefixes each nested path with its parent field and ->.
 */
using System.Linq;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>The result dumps print every entry their counts name.</summary>
    public class ResultDumpTests
    {
        [Fact]
        public void BlockIqSamplesAndRfScanSubSequences_ArePrintedUpToTheirCounts()
        {
            BLOCKIQ.SMeasResult iq = new BLOCKIQ.SMeasResult();
            iq.pFilterResponse.dwCountOfSamples = 9;
            iq.pFilterResponse.pTransferFunction = Enumerable.Range(0, 9).Select(i => new SComplexLong { lRe = i }).ToArray();
            iq.pIqData.dwCountOfSamples = 9;
            iq.pIqData.pIqSamples = Enumerable.Range(0, 9).Select(i => new SComplex { fIm = i }).ToArray();
            Assert.Contains("pTransferFunction[8]->lRe: 8", iq.pFilterResponse.ToString());
            Assert.Contains("pIqSamples[8]->fIm: 8", iq.pIqData.ToString());
            string whole = iq.ToString();
            Assert.Contains("pFilterResponse->pTransferFunction[8]->lRe: 8", whole);
            Assert.Contains("pIqData->pIqSamples[8]->fIm: 8", whole);

            RFSCAN.SMeasResult scan = new RFSCAN.SMeasResult { pSpecificParameters = RfScanTests.ChannelRequest(7) };
            // The RFSCAN request comes from RfScanTests.ChannelRequest, whose second sub-sequence
            // starts at 938 MHz, printed as the integer 938000000.
            Assert.Contains("SubSequence[1]->dFirstCenterFreqInHz: 938000000", scan.ToString());
        }
    }
}
