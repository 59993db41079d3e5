/*
 * Checks the driver's REAL and STANDALONE modes against tags sent through Cell.Reader, then tests
 * the RFID packet parser and RealResult's range check on their own. Cell takes template rows as
 * comma-separated strings whose first two fields are a tag and its template ID, which is what the
 * device log shows. Each reader test calls OpenReader before anything starts reading. The Reads
 * helper implements IDeviceChange, so each reader notice reads one tag or error, then reads again
 * to show the buffer is empty.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Xunit;

namespace Dranolix.OpenCIM.DeviceDrivers.Tests
{
    /// <summary>Real and stand-alone QC from the reader stand-in's tags (jobs 4, 6) and the rules they rest on.</summary>
    public class ReaderTests
    {
        /// <summary>
        /// The rate is fixed at 0%, and String.Format fills in the low and high bounds.
        /// </summary>
        const string StartQC = "prm 0%/low {0}/higt {1}/";

        [Fact]
        public void RealAnswersStartQCFromTheTagsTemplateID()
        {
            using (var cell = new Cell(true, "10D3F06031,012,first", "10D3F06132,020,second"))
            {
                cell.OpenReader();
                cell.Start("/REAL");
                cell.Received();

                // A tag already held when StartQC comes answers at once.
                cell.Reader("tag", "10D3F06031");
                // Waiting for the device log line makes sure the tag is held before the request is
                // sent.
                cell.WaitForLog("listBoxDeviceLog", " 10D3F06031  012");
                cell.SendToDriver(cell.Message(2194, String.Format(StartQC, 12, 15)));
                Assert.EndsWith("/mess PASS/", cell.Received());

                // A pending StartQC is answered by the next tag, FAIL when outside the range.
                cell.SendToDriver(cell.Message(2194, String.Format(StartQC, 12, 15)));
                Assert.Null(cell.Received(1000));
                cell.Reader("tag", "10D3F06132");
                // Template 020 lies outside 12..15, so the pending request fails.
                Assert.EndsWith("/mess FAIL/", cell.Received());

                // An unlisted tag is logged as unknown, and a StartQC for it fails even with the
                // wide 0..99 range.
                cell.Reader("tag", "AAAAAAAAAA");
                cell.WaitForLog("listBoxDeviceLog", " AAAAAAAAAA  Unknown Template ID");
                cell.SendToDriver(cell.Message(2194, String.Format(StartQC, 0, 99)));
                Assert.EndsWith("/mess FAIL/", cell.Received());

                // A packet one hex digit short is logged as the raw text followed by the
                // invalid-format message.
                cell.Reader("raw", "\u000210D3F0603\r");
                Cell.WaitFor(() => cell.Log("listBoxDeviceLog").FirstOrDefault(entry => entry.StartsWith("\u000210D3F0603\ris invalid.")));
            }
        }

        [Fact]
        public void StandaloneShowsTagsWithoutManagerLink()
        {
            using (var cell = new Cell(true, "10D3F06132,020,second"))
            {
                cell.OpenReader();
                cell.Start("/STANDALONE");
                cell.Reader("tag", "10D3F06132");
                // Stand-alone opens no manager link, so the CIM log holds only the mode name and
                // nothing is sent.
                Assert.Equal(new[] { "Stand-Alone" }, cell.Log("listBoxCIMLog"));
                cell.WaitForLog("listBoxDeviceLog", " 10D3F06132  020");
                Assert.Null(cell.Received(1000));
            }
        }

        /// <summary>Reads as the driver does when the reader tells it of new data.</summary>
        sealed class Reads : IDeviceChange
        {
            public RFID Reader;
            /// <summary>
            /// The blocking collection lets the test wait, with a timeout, for results made on the
            /// reader's thread.
            /// </summary>
            public readonly BlockingCollection<string> Results = new BlockingCollection<string>();

            public void OnDeviceMessage()
            {
                string first;
                try
                {
                    first = Reader.Read();
                }
                catch (FormatException ex)
                {
                    // A malformed packet makes Read throw FormatException, and its message is kept
                    // for the test to compare.
                    first = "error: " + ex.Message;
                }
                // Each tag and each error is handed out once.
                Results.Add(first + " then '" + Reader.Read() + "'");
            }
        }

        [Fact]
        public void PacketsAreSTXTenHexDigitsAndCR()
        {
            using (var cell = new Cell(false))
            {
                cell.OpenReader();
                var reads = new Reads();
                // The port is given as a path under cell.W instead of a device name.
                reads.Reader = new RFID(reads, new SerialPortInfo { ThePortNumber = Path.Combine(cell.W, "COM1") });
                reads.Reader.Open();
                try
                {
                    Func<string, string> send = packet =>
                    {
                        cell.Reader("raw", packet);
                        string result;
                        Assert.True(reads.Results.TryTake(out result, 10000), packet);
                        return result;
                    };
                    // A valid packet is STX, ten hex digits and CR, and the second Read returns an
                    // empty string.
                    Assert.Equal("10D3F06031 then ''", send("\u000210D3F06031\r"));
                    // Only the last twelve characters count.
                    Assert.Equal("abcdef0123 then ''", send("noise\u0002abcdef0123\r"));
                    string invalid = RFIDStrings.PackageHasInvalidFormat;
                    // Each error message is the raw packet followed by the invalid-format text:
                    // too short, no STX, no CR and a non-hex G all fail, while lowercase hex above
                    // passes.
                    Assert.Equal("error: \u000210D3F0603\r" + invalid + " then ''", send("\u000210D3F0603\r"));
                    Assert.Equal("error: X10D3F06031\r" + invalid + " then ''", send("X10D3F06031\r"));
                    Assert.Equal("error: \u000210D3F06031" + invalid + " then ''", send("\u000210D3F06031"));
                    Assert.Equal("error: \u000210D3F0603G\r" + invalid + " then ''", send("\u000210D3F0603G\r"));
                }
                finally
                {
                    // Closing in finally frees the port even when an assert fails.
                    reads.Reader.Close();
                }
            }
        }

        [Fact]
        public void RealResultPassesInsideTheRangeAndOnItsBounds()
        {
            var table = new TemplatesLookupTable(Path.Combine(Path.GetTempPath(), "unused.xml"));
            table.FromList(new[] { new Template("10D3F06031", "012", "") }.ToList());
            var result = new RealResult();
            // The one template gives the tag ID 012, which is inside 10..15, 12..12 and 11..12 but
            // outside 13..15 and 10..11, and a tag missing from the table fails.
            Assert.True(result.GetResult("010", "015", "10D3F06031", 100, table));
            Assert.True(result.GetResult("012", "012", "10D3F06031", 100, table));
            Assert.True(result.GetResult("011", "012", "10D3F06031", 100, table));
            Assert.False(result.GetResult("013", "015", "10D3F06031", 0, table));
            Assert.False(result.GetResult("010", "011", "10D3F06031", 0, table));
            Assert.False(result.GetResult("000", "999", "AAAAAAAAAA", 0, table));
        }
    }
}
