/*
 * Runs ipg save for an ATSC model with the ipg.xml fixture, once per service provider, and checks
 * EPG.xml, EPG.dat and a channel map. The provider decides how each channel's program number and
 * PTC are produced, so the fixture is rewritten per provider before the tool runs. Tests compare
 * the ProgramNo/PTC pairs that end up in EPG.xml.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace HotelBackendTool.Tests
{
    /// <summary>ipg save for an ATSC model, run as users run it, for each IPG provider.</summary>
    public class IpgTests
    {
        /// <summary>
        /// An empty DATA/T-NT17LAKUCB/Clone folder is created in the work folder first. The
        /// caller's replacement is applied before the provider edits. The default from/to pair
        /// "&lt;epg&gt;" leaves the text unchanged. For ROVI, the channel_number/frequency
        /// attributes become programNo/ptcNo pairs. Any non-null provider is then inserted as a
        /// ServiceProvider element right after &lt;epg&gt;.
        /// </summary>
        private static string Run(string provider, string model, out string text, out int result, string from = "<epg>", string to = "<epg>")
        {
            string work = CommandLine.NewFolder();
            Directory.CreateDirectory(Path.Combine(work, "DATA", "T-NT17LAKUCB", "Clone"));
            string ipg = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ipg.xml")).Replace(from, to);
            if (provider == "ROVI")
            {
                ipg = ipg.Replace("channel_number=\"10\" frequency=\"123\"", "programNo=\"3\" ptcNo=\"20\"").Replace("channel_number=\"11\" frequency=\"189\"", "programNo=\"0\" ptcNo=\"5\"");
            }
            if (provider != null)
            {
                ipg = ipg.Replace("<epg>", "<epg><ServiceProvider name=\"" + provider + "\"/>");
            }
            File.WriteAllText(Path.Combine(work, "ipg.xml"), ipg);
            string output = Path.Combine(work, "out");
            result = CommandLine.Run(out text, "ipg", "save", "-m", model, "-i", Path.Combine(work, "ipg.xml"), "-o", output);
            return output;
        }

        private static string[] Save(string provider, string channelMap)
        {
            string text;
            int result;
            string output = Run(provider, "HG43NJ690UF", out text, out result);
            Assert.Equal(0, result);

            // Genre names and titles must come out in fixture order. The channel map is read as
            // ASCII with NULs removed, so "News" is found whether characters are stored one byte
            // or two bytes wide.
            XElement epg = XElement.Load(Path.Combine(output, "EPG.xml"));
            Assert.Equal(new[] { "News", "Sport" }, epg.Element("GenreInfo").Element("GenreList").Elements("GenreName").Select(g => g.Value));
            Assert.Equal(new[] { "Morning News", "Match" }, epg.Descendants("ProgramTitle").Select(t => t.Value));
            Assert.True(File.Exists(Path.Combine(output, "EPG.dat")));
            Assert.Contains("News", Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(output, channelMap))).Replace("\0", ""));
            // Pairs are returned in EPG.xml document order as "ProgramNo/PTC".
            return epg.Descendants("Channel").Select(c => c.Element("ProgramNo").Value + "/" + c.Element("PTC").Value).ToArray();
        }

        [Fact]
        public void IpgWithoutProvider_FindsThePtcOfEachChannelFrequency()
        {
            // Without a provider, the PTC is derived from each channel's frequency: channel 10 at
            // 123 becomes 1/14, and channel 11 at 189 becomes 0/9.
            Assert.Equal(new[] { "1/14", "0/9" }, Save(null, "map-CableD"));
        }

        [Fact]
        public void RoviIpg_TakesProgramAndPtcNumbersAsGiven()
        {
            Assert.Equal(new[] { "3/20", "0/5" }, Save("ROVI", "map-CableD"));
        }

        [Fact]
        public void OtherProviderIpg_TakesTheChannelNumberAsPtc()
        {
            // Another provider takes channel_number 10 and 11 as PTC directly, and its genres go
            // to map-CableI and not to map-CableD.
            Assert.Equal(new[] { "1/10", "0/11" }, Save("ACME", "map-CableI"));
        }

        [Theory]
        [InlineData(null, "Daily news", 400)]
        [InlineData("ROVI", " rating=\"PG\"", 0)]
        public void IpgWithALongSynopsisOrAProgramWithoutRating_IsSaved(string provider, string from, int length)
        {
            string text;
            int result;
            // The null-provider case replaces "Daily news" with 400 characters. The ROVI case
            // replaces the rating attribute with nothing, which removes it.
            string output = Run(provider, "HG43NJ690UF", out text, out result, from, new string('x', length));

            Assert.Equal(0, result);
            Assert.True(File.Exists(Path.Combine(output, "EPG.dat")));
        }

        [Fact]
        public void IpgForAModelNotInModelInfo_Fails()
        {
            string text;
            int result;
            // A model absent from the tool's model list must fail with error 703 before EPG.xml is
            // written.
            string output = Run(null, "HG00XX000XX", out text, out result);

            Assert.NotEqual(0, result);
            Assert.Contains("Error Number 703", text);
            Assert.False(File.Exists(Path.Combine(output, "EPG.xml")));
        }
    }
}
