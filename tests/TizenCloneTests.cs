/*
 * These tests run the tvconf and ipg command-line tools end to end, then check the exit code and
 * what the tools write. The clone tests build a small clone folder on disk, load it to XML and
 * save it back. They require the three clone files to come back byte-identical, and a second load
 * to give identical XML text. Other tests check the XML that the properties command writes, and
 * that ipg save puts the EPG text into the clone unchanged.
 */
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace HotelBackendTool.Tests
{
    public class TizenCloneTests
    {
        /// <summary>
        /// Returns the outer folder rather than the clone itself, because the tool is given the
        /// parent and the clone sits in a subfolder named after the software name. The file bodies
        /// are arbitrary bytes that only need to survive unchanged.
        /// </summary>
        private static string MakeClone(string model, string sw)
        {
            string folder = CommandLine.NewFolder();
            string clone = Directory.CreateDirectory(Path.Combine(folder, sw)).FullName;
            File.WriteAllBytes(Path.Combine(clone, "ServiceDatabase.zip"), new byte[] { 0x50, 0x4B, 3, 4, 0, 255 });
            File.WriteAllBytes(Path.Combine(clone, "FactoryClone.dat"), new byte[] { 1, 2, 3, 0, 200 });
            // Uses "\n" line ends with a trailing newline, and the round trip compares this file
            // byte for byte, so the tool must keep that exact form.
            File.WriteAllText(Path.Combine(clone, "ProductCloneInfo.txt"), "Model=" + model + "\nSW=" + sw + "\n");
            return folder;
        }

        private static void AssertLoadSaveLoadKeepsTheClone(string model, string sw, string year)
        {
            // input and work come from separate NewFolder calls, so the saved output never lands
            // beside the source clone.
            string input = MakeClone(model, sw), work = CommandLine.NewFolder(), output = Path.Combine(work, "out");
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "load", "-i", input, "-o", Path.Combine(work, "clone.xml")));
            // Year is not written in any clone file, so the tool must derive it from what the
            // clone does hold. For example, HG43AJ690UB with T-KTSUAKUC must give 2017.
            Assert.Equal(year, XElement.Load(Path.Combine(work, "clone.xml")).Element("Information").Element("Year").Value);
            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "save", "-i", Path.Combine(work, "clone.xml"), "-o", output));
            foreach (string name in new[] { "ServiceDatabase.zip", "FactoryClone.dat", "ProductCloneInfo.txt" })
            {
                // The output must recreate the same software-named subfolder, since each path
                // compares input/sw/name with output/sw/name.
                Assert.Equal(File.ReadAllBytes(Path.Combine(input, sw, name)), File.ReadAllBytes(Path.Combine(output, sw, name)));
            }
            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "load", "-i", output, "-o", Path.Combine(work, "again.xml")));
            // Loading the saved clone must give the same XML text character for character, which
            // also catches fields that the save dropped or reordered.
            Assert.Equal(File.ReadAllText(Path.Combine(work, "clone.xml")), File.ReadAllText(Path.Combine(work, "again.xml")));
        }

        [Fact]
        public void LoadThenSave_GivesBackTheTizenClone()
        {
            AssertLoadSaveLoadKeepsTheClone("HG43AJ690UB", "T-KTSUAKUC", "2017");
        }

        [Fact]
        public void LoadThenSave_GivesBackThe2018TizenClone()
        {
            AssertLoadSaveLoadKeepsTheClone("HG43NT690UF", "T-KTM2AKUC", "2018");
        }

        [Fact]
        public void Properties_WritesTheModelWithItsYear()
        {
            string output = Path.Combine(CommandLine.NewFolder(), "properties.xml");
            string text;

            // Only the exit code comes from Run here; the checks below read the written file, not
            // the captured text.
            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "properties", "-r", "US", "-s", "690", "-m", "HG43NT690UF", "-n", "T-KTM2AKUC", "-o", output));
            XElement properties = XElement.Load(output);
            Assert.Equal("HG43NT690UF", properties.Element("Model").Value);
            Assert.Equal("2018", properties.Element("Year").Value);
            Assert.Equal("T-KTM2AKUC", properties.Element("SWName").Value);
        }

        [Fact]
        public void IpgSave_PutsTheIpgIntoTheTizenClone()
        {
            string work = CommandLine.NewFolder(), ipg = Path.Combine(work, "ipg.xml"), output = Path.Combine(work, "clone");
            File.WriteAllText(ipg, "<epg><roomtype name=\"Default\"><channel id=\"1\" channel_name=\"News\" qam_major=\"10\" qam_minor=\"1\" antenna_type=\"Cable\" /></roomtype></epg>");
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "ipg", "save", "-m", "HG43AJ690UB", "-i", ipg, "-o", output));
            // Exact text equality means ipg save must write the EPG as given, with no reformatting
            // and no added declaration.
            Assert.Equal(File.ReadAllText(ipg), File.ReadAllText(Path.Combine(output, "EPG.xml")));
        }
    }
}
