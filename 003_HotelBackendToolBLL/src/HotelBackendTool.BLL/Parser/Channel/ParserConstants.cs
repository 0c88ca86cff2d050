namespace HotelBackendTool.BLL.Parser.Channel
{
    internal class ParserConstants
    {
        /// <summary>The channel-type names of the channel dictionary (PopulateChannelDictAsPeryear).</summary>
        public enum ChannelDictionarySection2013
        {
            CHANNEL_TYPE_ATV,
            CHANNEL_TYPE_DTV,
            CHANNEL_TYPE_CATV,
            CHANNEL_TYPE_CDTV,
            CHANNEL_TYPE_SDTV,
            CHANNEL_TYPE_AIR_EXTSRC,
            CHANNEL_TYPE_CABLE_EXTSRC,
            CHANNEL_TYPE_AIRTEL,
        }
    }

    /// <summary>The t_type byte of IP channel records and of their genre records.</summary>
    internal enum EBinaryChannelType
    {
        /// <summary>
        /// 54 is the t_type value written for IP records.
        /// </summary>
        IP = 54,
    }

    /// <summary>The DVB channel lists that OnLoadChannelMapBin turns into channels (UpdateDVBLists).</summary>
    internal enum ChannelType
    {
        /// <summary>
        /// These values are explicit, so they stay fixed even if members are reordered.
        /// </summary>
        TYPE_AIR = 0,
        TYPE_CABLE_CA = 1,
        TYPE_SATELLITE = 2,
        TYPE_AIRTEL = 3,
    }
}
