/*
 * A mutable value type holding one digital DVB channel entry: tuning values such as frequency,
 * bandwidth, symbol rate and modulation, identifiers for network, transport stream and service,
 * names, and flags such as locked, hidden and favorite.
 */
namespace HotelBackendTool.BLL.Parser.Channel
{
    public struct ACTTDigitalMemoryItemDVB
    {
        public byte crc;
        public byte t_adultService;
        public byte t_antenna;
        public byte t_bHDSimulcast;
        public byte t_bandwidth;
        /// <summary>
        /// The string fields are null, not empty, in a default instance.
        /// </summary>
        public string t_channelName;
        public uint t_defaultAuthIndex;
        public ushort t_definedResolution;
        public byte t_dummy_char;
        public ushort t_dummy_short;
        public int t_dvbt_PLP_Id;
        public byte t_dvbt_hierarchyPriority;
        public byte t_eliminate;
        public byte t_exist;
        public byte t_favorite;
        /// <summary>
        /// Being a reference, this array is shared between copies of the struct, so changing its
        /// elements through one copy changes the other; it is null in a default instance.
        /// </summary>
        public int[] t_favoritesOrder;
        public float t_frequency;
        public ushort t_fsatId;
        public ushort t_hdSimulcastLcn;
        public byte t_hidden;
        public byte t_hideGuide;
        public ushort t_horizontalRes;
        public byte t_hotelBank;
        public byte t_hotelProgramType;
        public ushort t_lcn;
        public byte t_locked;
        public ushort t_lockedEndTime;
        public ushort t_lockedStartTime;
        public byte t_modulationMode;
        public uint t_multiChannelLangCode;
        public string t_multiChannelName;
        public ushort t_networkId;
        public byte t_numericSelect;
        public ushort t_originNetId;
        public ushort t_pcr;
        public ushort t_programNumber;
        public ushort t_providerNameIndex;
        public ushort t_ptc;
        public ushort t_refreshRate;
        public ushort t_regionId;
        public byte t_remember;
        public int t_satelliteId;
        public byte t_scrambled;
        public ushort t_serviceId;
        public byte t_serviceMark;
        public byte t_serviceType;
        public string t_shortServiceName;
        public ushort t_symbolRate;
        public int t_transportStreamId;
        public byte t_type;
        public ushort t_verticalRes;
        public byte t_videoEncodeType;
        public ushort t_videoPid;
    }


}
