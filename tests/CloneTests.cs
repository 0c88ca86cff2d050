using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace HotelBackendTool.Tests
{
    /// <summary>tvconf save and tvconf load of ORSAY clones, run as users run them.</summary>
    public class CloneTests
    {
        private static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        private static string Save(string xml, string output)
        {
            string text;
            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "save", "-i", xml, "-o", output));
            return Directory.GetDirectories(output).Single() + "/Clone";
        }

        private static XDocument Load(string input, string xml)
        {
            string text;
            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "load", "-i", input, "-o", xml));
            return XDocument.Load(xml);
        }

        private static string[] Channels(XDocument clone)
        {
            return clone.Descendants("Channel").Select(c => c.Parent.Parent.Parent.Name.LocalName + "/" + c.Parent.Parent.Name.LocalName + "/" + c.Element("Name").Value).OrderBy(n => n).ToArray();
        }

        private static string Item(XDocument clone, int id)
        {
            return clone.Descendants("Item").Single(i => i.Element("ID").Value == id.ToString()).Element("Value").Value;
        }

        private static string AssertRoundTrip(string xml, string[] channels, string[] files)
        {
            string work = CommandLine.NewFolder();
            string clone = Save(Data(xml), Path.Combine(work, "out"));
            XDocument loaded = Load(Path.Combine(work, "out"), Path.Combine(work, "loaded.xml"));

            Assert.Equal(channels, Channels(loaded));
            Assert.Equal("1", Item(loaded, 20));
            Assert.Equal(Item(XDocument.Load(Data(xml)), 21), Item(loaded, 21));

            string again = Save(Path.Combine(work, "loaded.xml"), Path.Combine(work, "again"));
            foreach (string file in files)
            {
                Assert.True(File.ReadAllBytes(Path.Combine(clone, file)).SequenceEqual(File.ReadAllBytes(Path.Combine(again, file))), file);
            }
            return clone;
        }

        [Fact]
        public void AtscClone_SaveThenLoad_GivesBackItsChannelsAndItems()
        {
            AssertRoundTrip("atsc-clone.xml",
                new[] { "Air/Analog/AirA", "Air/Digital/AirD", "Cable/Analog/CabA", "Cable/Digital/CabD" },
                new[] { "FADAT", "map-AirA", "map-AirD", "map-CableA", "map-CableD" });
        }

        [Fact]
        public void DvbClone_SaveThenLoad_GivesBackItsChannelsAndItems()
        {
            string clone = AssertRoundTrip("dvb-clone.xml",
                new[] { "Air/Analog/ATV 5", "Air/Digital/BBC One", "Air/External/HDMI", "Cable/Digital/Cable One", "IPChannel/Digital/IPTV One" },
                new[] { "FADAT", "PTCAIR", "PTCCABLE", "map-AirA", "map-AirD", "map-AirE", "map-CableD", "map-CableI" });

            byte[] airD = File.ReadAllBytes(Path.Combine(clone, "map-AirD"));
            Assert.Equal("BBC One", Encoding.BigEndianUnicode.GetString(airD, 64, 100).TrimEnd('\0'));
            Assert.Equal(21, BitConverter.ToUInt16(airD, 42));
            Assert.Equal((byte)airD.Take(319).Sum(b => b), airD[319]);

            byte[] ptc = File.ReadAllBytes(Path.Combine(clone, "PTCAIR"));
            Assert.Equal(12, ptc.Length);
            Assert.Equal(474f, BitConverter.ToSingle(ptc, 4));
            Assert.Equal(21, BitConverter.ToUInt16(ptc, 8));
            Assert.Equal((byte)ptc.Take(10).Sum(b => b), ptc[11]);

            byte[] fadat = File.ReadAllBytes(Path.Combine(clone, "FADAT"));
            Assert.Equal("T-NT17LDEUCB", Encoding.ASCII.GetString(fadat, 0, 25).TrimEnd('\0'));
            Assert.Equal("EU", Encoding.ASCII.GetString(fadat, 25, 20).TrimEnd('\0'));
            Assert.Equal(fadat.Length - 131, BitConverter.ToUInt16(fadat, 128));
            Assert.Equal((byte)fadat.Skip(128).Take(fadat.Length - 129).Sum(b => b), fadat[fadat.Length - 1]);
        }

        [Fact]
        public void DvbClone_GenreRecordsCarryTheChannelTypeOfTheirAntennaAndTuner()
        {
            string work = CommandLine.NewFolder(), xml = Path.Combine(work, "genre.xml");
            File.WriteAllText(xml, File.ReadAllText(Data("dvb-clone.xml"))
                .Replace("<Name>BBC One</Name>", "<Name>BBC One</Name><Genre>4</Genre>")
                .Replace("<Name>Cable One</Name>", "<Name>Cable One</Name><Genre>7</Genre>"));
            string clone = Save(xml, Path.Combine(work, "out"));

            byte[] hotelCh = File.ReadAllBytes(Path.Combine(clone, "HotelCh"));
            Assert.Equal(new byte[] { 1, 3 }, new[] { hotelCh[0], hotelCh[116] });
            Assert.Equal(new[] { 4, 7 }, new[] { BitConverter.ToInt32(hotelCh, 12), BitConverter.ToInt32(hotelCh, 128) });
        }

        [Fact]
        public void Load_RefusesAFadatWhoseCrcIsWrong()
        {
            string output = Path.Combine(CommandLine.NewFolder(), "out");
            string clone = Save(Data("atsc-clone.xml"), output);
            byte[] fadat = File.ReadAllBytes(Path.Combine(clone, "FADAT"));
            fadat[fadat.Length - 1]++;
            File.WriteAllBytes(Path.Combine(clone, "FADAT"), fadat);

            string text;
            Assert.NotEqual(0, CommandLine.Run(out text, "tvconf", "load", "-i", output, "-o", output + ".xml"));
            Assert.Contains("Factory Data is not valid.", text);
        }

        [Fact]
        public void Load_RefusesAnInputFolderWithTwoSubfolders()
        {
            string input = CommandLine.NewFolder();
            Directory.CreateDirectory(Path.Combine(input, "T-NT17LAKUCB"));
            Directory.CreateDirectory(Path.Combine(input, "T-NT17LDEUCB"));

            string text;
            Assert.NotEqual(0, CommandLine.Run(out text, "tvconf", "load", "-i", input, "-o", input + ".xml"));
            Assert.Contains("Error Number 704", text);
        }
    }
}
