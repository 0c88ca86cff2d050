/*
 * Runs the tool's tvconf save and tvconf load as a child process against XML clone fixtures and
 * checks the binary clone files it writes. Each test works in its own temp folder. Save turns an
 * XML clone into one model subfolder whose Clone folder holds map-*, PTC*, FADAT and HotelCh
 * files. Load reads that folder back into XML. The round-trip tests then save the loaded XML a
 * second time and require byte-identical files. The other tests patch a fixture's text with
 * SaveChanged before saving, so that each one exercises a single field.
 */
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
        /// <summary>
        /// Fixtures are copied next to the test binaries in a Data folder, so the path is resolved
        /// from the test assembly's base directory and not from the working directory.
        /// </summary>
        private static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        /// <summary>
        /// Fails the test unless the tool exits with 0. Single throws unless save created exactly
        /// one subfolder in the output folder, and the returned path is that subfolder's Clone
        /// folder.
        /// </summary>
        private static string Save(string xml, string output)
        {
            string text;
            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "save", "-i", xml, "-o", output));
            return Directory.GetDirectories(output).Single() + "/Clone";
        }

        /// <summary>
        /// Fails unless the tool exits with 0, then parses the XML that load wrote.
        /// </summary>
        private static XDocument Load(string input, string xml)
        {
            string text;
            Assert.Equal(0, CommandLine.Run(out text, "tvconf", "load", "-i", input, "-o", xml));
            return XDocument.Load(xml);
        }

        /// <summary>
        /// Each channel is keyed as antenna/type/name by walking up three parents, as in Air &gt;
        /// Digital &gt; ChannelList &gt; Channel. For example, "Air/Digital/BBC One". The keys are
        /// sorted so that the comparison does not depend on the order in which load writes
        /// channels.
        /// </summary>
        private static string[] Channels(XDocument clone)
        {
            return clone.Descendants("Channel").Select(c => c.Parent.Parent.Parent.Name.LocalName + "/" + c.Parent.Parent.Name.LocalName + "/" + c.Element("Name").Value).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// Single throws when no Item, or more than one Item, has this ID, so a duplicated or
        /// dropped item fails the test here.
        /// </summary>
        private static string Item(XDocument clone, int id)
        {
            return clone.Descendants("Item").Single(i => i.Element("ID").Value == id.ToString()).Element("Value").Value;
        }

        /// <summary>
        /// After a load, item 20 must read "1" whatever the fixture holds, and item 21 must equal
        /// the fixture's value. The second save of the loaded XML must reproduce every listed file
        /// byte for byte, which proves load loses nothing that save writes. The file name is the
        /// assertion message, so a failure names the file that differs. The first clone folder is
        /// returned for further byte checks.
        /// </summary>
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

            // In this map-AirD record the name is UTF-16 big-endian in 100 bytes (50 characters)
            // from offset 64, padded with NULs. A 16-bit value in the host byte order at offset 42
            // must be 21. Byte 319 is the low byte of the sum of bytes 0 through 318.
            byte[] airD = File.ReadAllBytes(Path.Combine(clone, "map-AirD"));
            Assert.Equal("BBC One", Encoding.BigEndianUnicode.GetString(airD, 64, 100).TrimEnd('\0'));
            Assert.Equal(21, BitConverter.ToUInt16(airD, 42));
            Assert.Equal((byte)airD.Take(319).Sum(b => b), airD[319]);

            // PTCAIR is a single 12-byte record: a float at offset 4 holds the fixture's 474
            // frequency, and offset 8 repeats the 21 seen at map-AirD offset 42. Byte 11 is the
            // low byte of the sum of bytes 0 through 9, so byte 10 is not summed.
            byte[] ptc = File.ReadAllBytes(Path.Combine(clone, "PTCAIR"));
            Assert.Equal(12, ptc.Length);
            Assert.Equal(474f, BitConverter.ToSingle(ptc, 4));
            Assert.Equal(21, BitConverter.ToUInt16(ptc, 8));
            Assert.Equal((byte)ptc.Take(10).Sum(b => b), ptc[11]);

            // FADAT starts with the software name as ASCII in 25 bytes and the region in the next
            // 20 bytes, both NUL-padded. The item block follows the 16-bit length at offset 128
            // and ends one byte before the checksum, which gives length - 131 (128 + 2 + 1 bytes
            // outside it). The last byte is the low byte of the sum of bytes 128 through length -
            // 2, so the length field is included in the sum.
            byte[] fadat = File.ReadAllBytes(Path.Combine(clone, "FADAT"));
            Assert.Equal("T-NT17LDEUCB", Encoding.ASCII.GetString(fadat, 0, 25).TrimEnd('\0'));
            Assert.Equal("EU", Encoding.ASCII.GetString(fadat, 25, 20).TrimEnd('\0'));
            Assert.Equal(fadat.Length - 131, BitConverter.ToUInt16(fadat, 128));
            Assert.Equal((byte)fadat.Skip(128).Take(fadat.Length - 129).Sum(b => b), fadat[fadat.Length - 1]);
        }

        [Fact]
        public void DvbClone_GenreRecordsCarryTheChannelTypeOfTheirAntennaAndTuner()
        {
            // Genre elements are added right after two channel names. HotelCh records are 116
            // bytes each, so the second record starts at 116. Byte 0 of each record must be 1 for
            // the Air channel and 3 for the Cable channel, and the Int32 at record offset 12 (12
            // and 128) must hold genres 4 and 7.
            string work = CommandLine.NewFolder(), xml = Path.Combine(work, "genre.xml");
            File.WriteAllText(xml, File.ReadAllText(Data("dvb-clone.xml"))
                .Replace("<Name>BBC One</Name>", "<Name>BBC One</Name><Genre>4</Genre>")
                .Replace("<Name>Cable One</Name>", "<Name>Cable One</Name><Genre>7</Genre>"));
            string clone = Save(xml, Path.Combine(work, "out"));

            byte[] hotelCh = File.ReadAllBytes(Path.Combine(clone, "HotelCh"));
            Assert.Equal(new byte[] { 1, 3 }, new[] { hotelCh[0], hotelCh[116] });
            Assert.Equal(new[] { 4, 7 }, new[] { BitConverter.ToInt32(hotelCh, 12), BitConverter.ToInt32(hotelCh, 128) });
        }

        /// <summary>
        /// Saves a copy of a fixture with one text replacement in it. The Contains check catches a
        /// 'from' that is not in the fixture, since 'to' then never appears. The exit code is not
        /// checked, so callers can test failures through 'text'.
        /// </summary>
        private static string SaveChanged(string xml, string from, string to, out string text)
        {
            string work = CommandLine.NewFolder(), changed = Path.Combine(work, "changed.xml");
            File.WriteAllText(changed, File.ReadAllText(Data(xml)).Replace(from, to));
            Assert.Contains(to, File.ReadAllText(changed));
            CommandLine.Run(out text, "tvconf", "save", "-i", changed, "-o", Path.Combine(work, "out"));
            return Path.Combine(work, "out");
        }

        [Fact]
        public void AtscClone_GenreOfAChannelComesBackOnLoad()
        {
            string text;
            string output = SaveChanged("atsc-clone.xml", "<Name>CabD</Name>", "<Name>CabD</Name><Genre>7</Genre>", out text);

            // One channel with a genre gives a HotelCh of exactly one 116-byte record.
            Assert.Equal(116, new FileInfo(Directory.GetDirectories(output).Single() + "/Clone/HotelCh").Length);
            XDocument loaded = Load(output, output + ".xml");
            Assert.Equal("7", loaded.Descendants("Channel").Single(c => c.Element("Name").Value == "CabD").Element("Genre").Value);
        }

        [Theory]
        [InlineData("dvb-clone.xml", "udp://239.1.1.1:1234")]
        [InlineData("atsc-clone.xml", "</Cable>")]
        public void Save_FailsWhenAnIpChannelUrlOverrunsItsRecord(string xml, string from)
        {
            // The 506-character URL is the oversized value. The DVB fixture already has an IP
            // channel whose URL is replaced. The ATSC fixture has none, so a whole IPChannel block
            // is inserted after </Cable>.
            string url = "udp://" + new string('a', 500);
            string to = from == "</Cable>" ? "</Cable><IPChannel><Digital><ChannelList><Channel><Name>IPTV</Name><DisplayNumber1>500</DisplayNumber1><ProgramNumber>5</ProgramNumber><Url>" + url + "</Url><Hidden>0</Hidden></Channel></ChannelList></Digital></IPChannel>" : url;
            string text;
            SaveChanged(xml, from, to, out text);

            Assert.Contains("1 : Execution Failed", text);
        }

        [Fact]
        public void SaveThenLoad_UnderACommaDecimalCulture_KeepsFractionalFrequencies()
        {
            // The child mono process inherits LANG and takes its culture from it, so under de_DE a
            // comma is the decimal separator. The old value is restored in finally because tests
            // share this process's environment, which is one reason parallel runs are disabled.
            string lang = Environment.GetEnvironmentVariable("LANG");
            Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
            try
            {
                string text;
                string output = SaveChanged("dvb-clone.xml", ">474<", ">474.25<", out text);
                XDocument loaded = Load(output, output + ".xml");

                // 474.25 is exact in a float, so the PTCAIR value can be compared with Equal, and
                // load must write it back with a point.
                Assert.Equal(474.25f, BitConverter.ToSingle(File.ReadAllBytes(Directory.GetDirectories(output).Single() + "/Clone/PTCAIR"), 4));
                Assert.Equal("474.25", loaded.Descendants("FreqValue").First().Value);
            }
            finally
            {
                Environment.SetEnvironmentVariable("LANG", lang);
            }
        }

        [Fact]
        public void Save_PowerOnSourceClearsItems477And399_When855IsTheLastItem()
        {
            string text;
            // Items 477, 854 and 855 are inserted before item 703. FADAT's item block is then
            // decoded as 8-byte entries from offset 130, each a UInt32 ID followed by an Int32
            // value. The entry count is the 16-bit block length at 128 divided by 8.
            string output = SaveChanged("atsc-clone.xml", "<Item><ID>703</ID>", "<Item><ID>477</ID><Value>5</Value></Item><Item><ID>854</ID><Value>1</Value></Item><Item><ID>855</ID><Value>1</Value></Item><Item><ID>703</ID>", out text);

            byte[] fadat = File.ReadAllBytes(Directory.GetDirectories(output).Single() + "/Clone/FADAT");
            var items = Enumerable.Range(0, BitConverter.ToUInt16(fadat, 128) / 8).ToDictionary(i => BitConverter.ToUInt32(fadat, 130 + i * 8), i => BitConverter.ToInt32(fadat, 134 + i * 8));
            Assert.Equal(0, items[477]);
            Assert.Equal(0, items[399]);
            Assert.False(items.ContainsKey(855));
        }

        [Fact]
        public void AtscLoad_KeepsThePowerOnChannelValueThatMatchesNoChannel()
        {
            string text;
            // Item 113 is changed from "7-1" to "9-1", and after save and load it must read "0".
            string output = SaveChanged("atsc-clone.xml", "<ID>113</ID><Value>7-1</Value>", "<ID>113</ID><Value>9-1</Value>", out text);

            Assert.Equal("0", Item(Load(output, output + ".xml"), 113));
        }

        [Fact]
        public void Load_RefusesAFadatWhoseCrcIsWrong()
        {
            string output = Path.Combine(CommandLine.NewFolder(), "out");
            string clone = Save(Data("atsc-clone.xml"), output);
            byte[] fadat = File.ReadAllBytes(Path.Combine(clone, "FADAT"));
            // Changing the checksum byte by one always makes it wrong, since 255 wraps to 0.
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
            // Two model subfolders in the input must make load fail with error 704.
            Directory.CreateDirectory(Path.Combine(input, "T-NT17LAKUCB"));
            Directory.CreateDirectory(Path.Combine(input, "T-NT17LDEUCB"));

            string text;
            Assert.NotEqual(0, CommandLine.Run(out text, "tvconf", "load", "-i", input, "-o", input + ".xml"));
            Assert.Contains("Error Number 704", text);
        }
    }
}
