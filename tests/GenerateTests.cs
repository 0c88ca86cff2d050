using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace HotelBackendTool.Tests
{
    /// <summary>tvconf properties, tvconf generate and tvfirm properties, run as users run them.</summary>
    public class GenerateTests
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void Properties_OfADvbModel_HoldItsTypeFrequenciesAndMenu()
        {
            string output = Path.Combine(CommandLine.NewFolder(), "properties.xml");
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "properties", "-r", "EU", "-s", "690", "-m", "HG43EJ690UB", "-n", "T-NT17LDEUCB", "-o", output));
            XElement properties = XElement.Load(output);
            Assert.Equal("DVB", properties.Element("Type").Value);
            Assert.Equal("0", properties.Element("Channel").Element("CableAnalog").Value);
            Assert.NotEmpty(properties.Element("parameters").Element("Air").Element("DTVFrequencies").Elements("Freq"));
            Assert.Contains(properties.Element("Factory").Elements("item"), item => item.Attribute("id").Value == "113");
        }

        private static string MakeClone(bool withCloneDat)
        {
            string input = CommandLine.NewFolder();
            string clone = Directory.CreateDirectory(Path.Combine(input, "T-NT17LAKUCB", "Clone")).FullName;
            File.WriteAllBytes(Path.Combine(clone, "map-AirD"), new byte[] { 1, 2, 3 });
            if (withCloneDat)
            {
                File.WriteAllBytes(Path.Combine(clone, "Clone.dat"), new byte[] { 4, 5 });
            }
            return input;
        }

        [Fact]
        public void Generate_BuildsTheCarouselOfTheCloneStream()
        {
            string output = CommandLine.NewFolder();
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "generate", "-i", MakeClone(true), "-o", output, "-g", "5", "-v", "7", "-x", "ALL"));
            byte[] carousel = File.ReadAllBytes(Path.Combine(output, "carouseldata.dat"));
            Assert.Equal("CloneGZip.zip", Encoding.ASCII.GetString(carousel, 1, carousel[0]));
            byte[] descriptor = File.ReadAllBytes(Path.Combine(output, "dvb_subdescriptor.dat"));
            Assert.Equal(7, BitConverter.ToUInt16(descriptor, 0));
            Assert.Equal(33333u, BitConverter.ToUInt32(descriptor, 2));
            Assert.Equal((uint)carousel.Length, BitConverter.ToUInt32(descriptor, 6));
            Assert.Equal(new byte[] { 5, 0, 0, 0 }, File.ReadAllBytes(Path.Combine(Bin, "Stream", "SIRCH_ID")));
            Assert.Equal("0007", File.ReadAllText(Path.Combine(Bin, "Stream", "SIRCH_VERSION")));
        }

        [Fact]
        public void Generate_TakesOnlyTheItemsThatXNames()
        {
            string input = MakeClone(true), output = CommandLine.NewFolder();
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "generate", "-i", input, "-o", output, "-g", "5", "-v", "7", "-x", "EPG,TICKER"));
            Assert.False(File.Exists(Path.Combine(Bin, "Stream", "map-AirD")));

            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "generate", "-i", input, "-o", output, "-g", "5", "-v", "7", "-x", "CLONE"));
            Assert.True(File.Exists(Path.Combine(Bin, "Stream", "map-AirD")));
        }

        [Fact]
        public void Generate_RefusesACloneWithoutCloneDat()
        {
            string text;

            Assert.NotEqual(0, CommandLine.Run(out text, "tvconf", "generate", "-i", MakeClone(false), "-o", CommandLine.NewFolder(), "-g", "5", "-v", "7", "-x", "ALL"));
            Assert.Contains("Error Number 102", text);
        }

        [Fact]
        public void TvfirmProperties_WritesTheModelNumberOfTheSwName()
        {
            string output = Path.Combine(CommandLine.NewFolder(), "firmware.xml");
            string text;

            Assert.Equal(0, CommandLine.Run(out text, "tvfirm", "properties", "-n", "T-MST9AUSCB", "-o", output));
            Assert.Equal("0x2B0A", XElement.Load(output).Element("ModelNumber").Value);
        }
    }
}
