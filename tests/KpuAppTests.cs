/*
 * Drives the KPU tag parser, file splitter, zeroizer and a process helper against files in a
 * per-test temporary folder. Record builds capture records in the layout the parser reads. Parse
 * writes a capture and a parsed-text file, then runs TagParser for one tag type taken from the
 * application's own list. The resulting list starts with an untyped pair, followed by decoded
 * tags, each with a hex copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using KPUApp.Helpers;
using KPUApp.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder, and Dispose
    /// removes it recursively.
    /// </summary>
    public class KpuAppTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "kpu" + Guid.NewGuid().ToString("N").Substring(0, 8));

        public KpuAppTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        // A capture record: 01 b0, a big-endian length counting the whole record, then the tag bytes.
        private static byte[] Record(byte[] tag)
        {
            // The length covers the four header bytes, the tag and one trailing zero byte: a
            // two-byte tag gives 7, written as 00 07.
            int len = 4 + tag.Length + 1;
            return new byte[] { 0x01, 0xb0, (byte)(len >> 8), (byte)len }.Concat(tag).Concat(new byte[] { 0 }).ToArray();
        }

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);

        private System.Collections.Generic.List<TagInfo> Parse(string tagType, params byte[][] records)
        {
            var capture = Path.Combine(_dir, "SerialPort.bin");
            var parsed = Path.Combine(_dir, "Parsed.txt");
            // The capture begins with one stray 0x55 byte before the first record, and the text
            // holds two FileSize= markers, enough for the two records NEWCM uses.
            File.WriteAllBytes(capture, new byte[] { 0x55 }.Concat(records.SelectMany(r => r)).ToArray());
            File.WriteAllText(parsed, "key FileSize=40\nkey FileSize=40\n");
            var parser = new TagParser();
            // Rethrowing from the error event turns any parser error into a test failure instead
            // of a silently shorter list.
            parser.TagParserErrorEvent += e => throw e.TagParserError;
            return parser.TagParsing(capture, parsed, ListHelper.BuildTagTypeList().Single(t => t.Name == tagType));
        }

        [Fact]
        public void TagParser_decodes_each_tag_type_of_the_list()
        {
            var ds100 = Ascii("SHORTTTL").Concat(Ascii("ED01")).Concat(Ascii("TX42")).Concat(new byte[] { 3, 2, 0, 0, 0, 7, 0, 1, 0, 5 }).Concat(Ascii("TRKEK001")).ToArray();
            var ds = Parse("DS100", Record(ds100));
            // Indices 0 and 1 are the untyped pair, so the decoded DS100 tag sits at index 2 and
            // its hex view at index 3.
            Assert.Equal(new[] { TagParser.TagType.none, TagParser.TagType.none_hex, TagParser.TagType.ds100, TagParser.TagType.ds100_hex }, ds.Select(t => t.TType).ToArray());
            var dsTag = (Ds100Tag)ds[2];
            Assert.Equal("SHORTTTL", dsTag.ShortTitlestr);
            Assert.Equal("3", dsTag.KeyUsestr);
            Assert.Equal("7", dsTag.RegisterNumberstr);
            Assert.Equal("5", dsTag.TotalSegmentsstr);
            Assert.Equal("TRKEK001", dsTag.TrKekIdstr);

            var addi = Ascii("SUFX").Concat(new byte[] { 4, 9, 18, 12, 0x07, 0xEA, 31, 12, 0x07, 0xEB, 2 }).Concat(Ascii("WIKS")).ToArray();
            var addiTag = (AddiTag)Parse("ADDI", Record(addi))[2];
            Assert.Equal("SUFX", addiTag.Suffixstr);
            // The date bytes are day, month and a big-endian year: 18, 12, 0x07EA gives
            // 18/12/2026, and 31, 12, 0x07EB gives 31/12/2027.
            Assert.Equal("18/12/2026", addiTag.EffectiveDatestr);
            Assert.Equal("31/12/2027", addiTag.ExpirationDatestr);
            Assert.Equal("WIKS", addiTag.DecryptionLocationstr);

            var mids = Enumerable.Repeat((byte)'A', MidsTag.NumberBytes()).ToArray();
            Assert.Equal(TagParser.TagType.mids, Parse("MIDS", Record(mids))[2].TType);
            var jtrs = Parse("JTRS", Record(mids));
            Assert.Equal(new[] { TagParser.TagType.jtrs, TagParser.TagType.jtrs_hex }, jtrs.Skip(2).Select(t => t.TType).ToArray());
            // JTRS reads the same bytes as MIDS, shown by the JTRS key id matching across both
            // parses.
            Assert.Equal(((MidsTag)jtrs[2]).InternalJtrsKeyIdstr, ((MidsTag)Parse("MIDS", Record(mids))[2]).InternalJtrsKeyIdstr);

            // The CEA affiliation names a crypto device or an algorithm; the effectivity start counts
            // seconds since 2000, big-endian (0x01E28500 is 1 Jan 2001).
            mids[7] = 32;
            // 0x01E28500 is 31,622,400 seconds, which is 366 days of 86,400 seconds, because 2000
            // was a leap year.
            new byte[] { 0x01, 0xE2, 0x85, 0x00 }.CopyTo(mids, 28);
            var midsTag = (MidsTag)Parse("MIDS", Record(mids))[2];
            Assert.Equal("KGV-8", midsTag.CEAAffiliationstr);
            Assert.Equal(new DateTime(2001, 1, 1).ToShortDateString(), midsTag.KeyEffectivityStartstr);
            mids[7] = 228;
            Assert.Equal("AES", ((MidsTag)Parse("MIDS", Record(mids))[2]).CEAAffiliationstr);

            // NEWCM: a JMPS tag whose location picks DS100 for a DS100 location and MIDS otherwise.
            byte[] Jmps(string location) => new byte[] { 1, 0, 0, 0 }.Concat(Ascii(location)).Concat(new byte[] { 18, 12, 0x07, 0xEA, 0, 0, 0, 0 }).ToArray();
            // Each JMPS header carries a four-letter location and then the same 18, 12, 0x07EA
            // date bytes; WIKS is expected to send the bytes after it to DS100, and ABCD to MIDS.
            var newcm = Parse("NEWCM", Record(Jmps("WIKS").Concat(ds100).ToArray()), Record(Jmps("ABCD").Concat(mids).ToArray()));
            Assert.Equal(new[] { TagParser.TagType.jmps, TagParser.TagType.ds100, TagParser.TagType.jmps, TagParser.TagType.mids },
                newcm.Where(t => !t.TType.ToString().EndsWith("_hex") && t.TType != TagParser.TagType.none).Select(t => t.TType).ToArray());
            // newcm[2] is the first JMPS tag; its date is written with a month name, unlike the
            // ADDI dates.
            Assert.Equal("18 Dec 2026", ((JmpsTag)newcm[2]).EffectivityDatestr);

            // A record too short for its type keeps only the FCI pair; a file with no FileSize= marker gives nothing.
            Assert.Equal(2, Parse("DS100", Record(new byte[10])).Count);
            File.WriteAllText(Path.Combine(_dir, "Parsed.txt"), "no markers");
            Assert.Empty(new TagParser().TagParsing(Path.Combine(_dir, "SerialPort.bin"), Path.Combine(_dir, "Parsed.txt"), new NameTypeItem("DS100")));
        }

        [Fact]
        public void ExitedAsync_completes_when_the_process_exits()
        {
            // Relies on a sleep executable being on the path; the helper's task must finish within
            // five seconds of a 0.2 s process.
            var sleep = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("sleep", "0.2") { UseShellExecute = false });
            Assert.True(KPUApp.Extensions.ExtensionMethod.ExitedAsync(sleep).Wait(5000));
        }

        [Fact]
        public void Zeroize_overwrites_and_deletes_a_file()
        {
            var file = Path.Combine(_dir, "key.bin");
            File.WriteAllBytes(file, new byte[1000]);
            string done = null;
            var zeroize = new Zeroize();
            zeroize.ZeroizeDoneEvent += e => done = e.File;
            zeroize.ZeroizeErrorEvent += e => throw e.ZeroizeError;
            zeroize.ZeroizeFile(file);
            Assert.Equal(file, done);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void BinaryFileSplitter_splits_records_and_parsed_text()
        {
            var capture = Path.Combine(_dir, "SerialPort.bin");
            // The capture has one leading byte, 9, before two records; the splitter is expected to
            // drop that byte and write each record to its own numbered file.
            File.WriteAllBytes(capture, new byte[] { 9 }.Concat(Record(new byte[] { 1, 2 })).Concat(Record(new byte[] { 3 })).ToArray());
            var parsed = Path.Combine(_dir, "Parsed.txt");
            File.WriteAllText(parsed, "head FileSize=10 one FileSize=20 two");
            var splitter = new BinaryFileSplitter();
            var done = new System.Collections.Generic.List<string>();
            splitter.BinaryFileSplitterDoneEvent += e => done.Add(e.File);
            splitter.BinaryFileSplitterErrorEvent += e => throw e.BinaryFileSplitterError;

            Assert.True(KSRApp.Helpers.FileHelper.isBinary(capture));
            Assert.False(KSRApp.Helpers.FileHelper.isBinary(parsed));
            splitter.BinarySplitter(capture);
            splitter.TextSplitter(parsed);

            Assert.Equal(new[] { capture, parsed }, done);
            Assert.Equal(Record(new byte[] { 1, 2 }), File.ReadAllBytes(Path.Combine(_dir, "SerialPort__0.bin")));
            Assert.Equal(Record(new byte[] { 3 }), File.ReadAllBytes(Path.Combine(_dir, "SerialPort__1.bin")));
            // The piece that starts at the second FileSize= marker goes to Parsed__2.txt, without
            // the text before it.
            Assert.Equal("FileSize=20 two", File.ReadAllText(Path.Combine(_dir, "Parsed__2.txt")));
        }
    }
}
