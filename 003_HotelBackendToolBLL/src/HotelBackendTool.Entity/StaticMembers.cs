/*
 * Keeps every value of the current clone in static fields. Each parser and formatter reads what
 * earlier steps stored, and a value stays until a later operation overwrites it. The CRC helpers
 * forward to the binary channel parser's CRC routine.
 */
namespace HotelBackendTool.Entity
{
    using System.Collections.Generic;
    using HotelBackendTool.Entity.Channel;

    /// <summary>
    /// The state that the parsers and formatters share while one clone is loaded or saved.
    /// </summary>
    public static class StaticMembers
    {
        public static string ClonePath = string.Empty;
        public static string SSDATPath = string.Empty;
        public static string TVModelName = string.Empty;
        public static string ModelName = string.Empty;
        public static string Region = string.Empty;
        public static string m_sRegion = string.Empty;
        public static string m_Region = string.Empty;
        public static string swModel = string.Empty;
        public static string m_Version = string.Empty;
        public static string Series = string.Empty;
        public static string Year = string.Empty;
        public static string CloneRegion = string.Empty;
        public static string modelType = string.Empty;
        public static string m_Panel = string.Empty;
        public static string m_sPanel = string.Empty;
        public static string m_extractedModel = string.Empty;
        public static string IPGType = string.Empty;
        /// <summary>
        /// The one string field without an initial value, so it is null until set while the others
        /// start empty.
        /// </summary>
        public static string Load_path;
        public static int m_dataVersion;
        public static string currentCloneTvBinaryPath = string.Empty;
        public static string outputPath = string.Empty;
        public static string OTAConfigurationFile = "OUConfig.xml";
        public static string StreamVersion = string.Empty;
        public static int numberofOTAFile;
        public static bool Load_flag;
        public static bool bCableChina;
        public static bool HKG;
        public static bool ED_DTV;
        /// <summary>
        /// Created once with the class and shared by every operation in the process. Items added by
        /// one load stay unless cleared.
        /// </summary>
        public static List<ChannelInfo> _ChannelInfoList = new List<ChannelInfo>();
        public static FADATEntity fADATEntity = new FADATEntity();
        public static TVMasterInfo.TVMasterInfo tvMasterInfo = new TVMasterInfo.TVMasterInfo();
        public static Ticker.Ticker TickerMain = new Ticker.Ticker();

        /// <summary>
        /// CRC byte of a PTC record: the byte sum of its freqType, freq and ptc, as the record stores them.
        /// </summary>
        public static byte CalculateCRC(ushort ptc, float freq, uint freqType)
        {
            // freqType fills bytes 0-3, freq bytes 4-7 and ptc bytes 8-9, each in the machine's
            // byte order. Byte 10 stays zero, and all 11 bytes go to the buffer overload.
            byte[] record = new byte[11];
            System.BitConverter.GetBytes(freqType).CopyTo(record, 0);
            System.BitConverter.GetBytes(freq).CopyTo(record, 4);
            System.BitConverter.GetBytes(ptc).CopyTo(record, 8);
            return CalculateCRC(record, (ushort)record.Length);
        }

        public static byte CalculateCRC(byte[] buff, ushort uiSize)
        {
            // Both the PTC overload and FactoryFormatter get their CRC from
            // ParseBinaryFile.CalculateCRC through this method.
            return BLL.Parser.Channel.ParseBinaryFile.CalculateCRC(buff, uiSize);
        }
    }
}
