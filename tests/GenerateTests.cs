/*
 * Runs tvconf properties, tvconf generate and tvfirm properties as a child process and checks what
 * they write. Properties tests read the XML model description. Generate tests first save the ATSC
 * fixture into a clone folder with SaveClone. They then unpack the ZIP inside carouseldata.dat, or
 * look in the Stream folder the tool uses next to itself, to see which clone files were streamed.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace HotelBackendTool.Tests
{
    /// <summary>tvconf properties, tvconf generate and tvfirm properties, run as users run them.</summary>
    public class GenerateTests
    {
        /// <summary>
        /// The tool runs from this same folder (see CommandLine.Run), so files the tool writes
        /// beside itself, such as Stream, are checked here.
        /// </summary>
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void Properties_OfADvbModel_HoldItsTypeFrequenciesAndMenu()
        {
            string output = Path.Combine(CommandLine.NewFolder(), "properties.xml");
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "properties", "-r", "EU", "-s", "690", "-m", "HG43EJ690UB", "-n", "T-NT17LDEUCB", "-o", output));
            XElement properties = XElement.Load(output);
            Assert.Equal("DVB", properties.Element("Type").Value);
            // CableAnalog must be "0" for this DVB model. Factory items must include ID 113.
            Assert.Equal("0", properties.Element("Channel").Element("CableAnalog").Value);
            Assert.NotEmpty(properties.Element("parameters").Element("Air").Element("DTVFrequencies").Elements("Freq"));
            Assert.Contains(properties.Element("Factory").Elements("item"), item => item.Attribute("id").Value == "113");
        }

        [Fact]
        public void Properties_OfAnAtscModelInRegionUsa_ListEveryChannelCategory()
        {
            string output = Path.Combine(CommandLine.NewFolder(), "properties.xml");
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "properties", "-r", "USA", "-s", "690", "-m", "HG43NJ690UF", "-n", "T-NT17LAKUCB", "-o", output));
            XElement channel = XElement.Load(output).Element("Channel");
            // Every one of the six Air/Cable category flags must be "1" for this ATSC model.
            Assert.Equal(new[] { "1", "1", "1", "1", "1", "1" }, new[] { "AirAnalog", "AirDigital", "AirExternal", "CableAnalog", "CableDigital", "CableExternal" }.Select(c => channel.Element(c).Value));
        }

        /// <summary>
        /// Returns the folder that holds save's model subfolder, which is the input generate
        /// expects.
        /// </summary>
        private static string SaveClone()
        {
            string input = CommandLine.NewFolder(), text;
            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "save", "-i", Path.Combine(Bin, "Data", "atsc-clone.xml"), "-o", input));
            return input;
        }

        [Fact]
        public void Generate_StreamsTheCloneThatSaveWrote()
        {
            string output = CommandLine.NewFolder();
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "generate", "-i", SaveClone(), "-o", output, "-g", "5", "-v", "7", "-x", "ALL"));
            Assert.True(File.Exists(Path.Combine(output, "dvb_subdescriptor.dat")));
            byte[] carousel = File.ReadAllBytes(Path.Combine(output, "carouseldata.dat"));
            // The ZIP is located by its first local-file-header signature "PK\x03\x04". The search
            // stops at Length - 3 so that i + 3 stays in range. The archive is read from a
            // MemoryStream window that starts there.
            int zipStart = Enumerable.Range(0, carousel.Length - 3).First(i => carousel[i] == 'P' && carousel[i + 1] == 'K' && carousel[i + 2] == 3 && carousel[i + 3] == 4);
            using (ZipArchive zip = new ZipArchive(new MemoryStream(carousel, zipStart, carousel.Length - zipStart)))
            {
                Func<string, byte[]> entry = name =>
                {
                    MemoryStream bytes = new MemoryStream();
                    zip.Entries.Single(e => e.Name == name).Open().CopyTo(bytes);
                    return bytes.ToArray();
                };
                // -g 5 must appear as the 4-byte value 5 in little-endian order, and -v 7 as the
                // ASCII text "0007".
                Assert.Equal(new byte[] { 5, 0, 0, 0 }, entry("SIRCH_ID"));
                Assert.Equal("0007", Encoding.ASCII.GetString(entry("SIRCH_VERSION")));
                byte[] cloneDat = entry("Clone.dat");
                // Clone.dat is read as fixed 256-byte ASCII slots, each a NUL-padded device path,
                // so a 1024-byte file gives 4 paths.
                string[] paths = Enumerable.Range(0, cloneDat.Length / 256).Select(i => Encoding.ASCII.GetString(cloneDat, i * 256, 256).TrimEnd('\0')).ToArray();
                Assert.Contains("/mtd_chmap/map-AirD", paths);
                Assert.Contains("/mtd_rwarea/FADAT", paths);
                Assert.Contains("/mtd_rwarea/ProductCloneInfo", paths);
            }
        }

        [Fact]
        public void Generate_TakesOnlyTheItemsThatXNames()
        {
            string input = SaveClone(), output = CommandLine.NewFolder();
            string text;

            // With -x EPG,TICKER, clone files such as map-AirD must not be put in Stream. Running
            // again with CLONE must put them there.
            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "generate", "-i", input, "-o", output, "-g", "5", "-v", "7", "-x", "EPG,TICKER"));
            Assert.False(File.Exists(Path.Combine(Bin, "Stream", "map-AirD")));

            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "generate", "-i", input, "-o", output, "-g", "5", "-v", "7", "-x", "CLONE"));
            Assert.True(File.Exists(Path.Combine(Bin, "Stream", "map-AirD")));
        }

        [Fact]
        public void Generate_RefusesACloneWithoutCloneDat()
        {
            string input = SaveClone();
            string text;
            // Only Clone.dat is removed from a clone that is otherwise complete, so the failure is
            // caused by that file alone.
            File.Delete(Path.Combine(Directory.GetDirectories(input).Single(), "Clone", "Clone.dat"));

            Assert.NotEqual(0, CommandLine.Run(out text, "tvconf", "generate", "-i", input, "-o", CommandLine.NewFolder(), "-g", "5", "-v", "7", "-x", "ALL"));
            Assert.Contains("Clone files not found!", text);
        }

        [Fact]
        public void TvfirmProperties_WritesTheModelNumberOfTheSwName()
        {
            string output = Path.Combine(CommandLine.NewFolder(), "firmware.xml");
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "tvfirm", "properties", "-n", "T-MST9AUSCB", "-o", output));
            // The software name passed with -n must produce the ModelNumber text "0x2B0A".
            Assert.Equal("0x2B0A", XElement.Load(output).Element("ModelNumber").Value);
        }
    }
}
