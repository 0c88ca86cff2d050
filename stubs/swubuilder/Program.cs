// Stand-in for swubuilder.exe, the outside tool that builds the over-the-air (OTA) carousel of a clone stream; the real
// tool can't be had here. It takes the arguments that tvconf generate gives it (-t ota -b <bitrate> -s dvb -r <rate>
// OUConfig.xml), reads the files that OUConfig.xml names (its "file" attributes) in the current folder and writes there
// carouseldata.dat (each file with its name, length and CRC-32, then its bytes) and dvb_subdescriptor.dat (the
// OUConfig version, the bitrate, the carousel's length and CRC-32).
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length == 0 || !File.Exists(args[args.Length - 1]))
        {
            Console.Error.WriteLine("usage: swubuilder -t ota -b <bitrate> -s dvb -r <rate> <OUConfig.xml>");
            return 1;
        }
        XDocument config = XDocument.Load(args[args.Length - 1]);
        int bIndex = Array.IndexOf(args, "-b");
        uint bitrate = bIndex >= 0 ? uint.Parse(args[bIndex + 1]) : 0;
        ushort version = ushort.Parse(config.Descendants().Attributes("version").Select(a => a.Value).FirstOrDefault() ?? "0");

        using (MemoryStream carousel = new MemoryStream())
        {
            BinaryWriter writer = new BinaryWriter(carousel);
            foreach (string file in config.Descendants().Attributes("file").Select(a => a.Value))
            {
                byte[] data = File.ReadAllBytes(file);
                byte[] name = Encoding.ASCII.GetBytes(Path.GetFileName(file));
                writer.Write((byte)name.Length);
                writer.Write(name);
                writer.Write((uint)data.Length);
                writer.Write(Crc32(data));
                writer.Write(data);
            }
            writer.Flush();
            byte[] carouselData = carousel.ToArray();
            File.WriteAllBytes("carouseldata.dat", carouselData);

            using (BinaryWriter descriptor = new BinaryWriter(File.Create("dvb_subdescriptor.dat")))
            {
                descriptor.Write(version);
                descriptor.Write(bitrate);
                descriptor.Write((uint)carouselData.Length);
                descriptor.Write(Crc32(carouselData));
            }
        }
        return 0;
    }

    private static uint Crc32(byte[] data)
    {
        uint crc = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
        }
        return ~crc;
    }
}
