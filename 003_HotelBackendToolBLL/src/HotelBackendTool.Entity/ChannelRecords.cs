/*
 * Declares the records of the binary channel maps as plain structs: analog, digital and
 * external-source records for ATSC, IP channel records for ATSC and DVB, and the analog DVB and
 * digital satellite records. The parsers fill their fields one by one. The strings and int arrays
 * are reference fields, so they are null in a default record and shared between copies of it.
 */
namespace HotelBackendTool.Entity.Channel
{
    /// <summary>Records of the binary channel maps, field for field as the parsers read and write them.</summary>
    public struct TTAnalogMemoryItemATSC
    {
        public byte t_exist, t_remember, t_eliminate, t_antenna, t_type, t_modulationMode, t_locked, t_ptc, t_favorite, t_colorSystem, t_soundSystem, t_flagCrossTalkNR, t_hotelBank, t_hotelProgramType, t_crc;
        public ushort t_majorNumber, t_length, t_dummy_short, t_programNumber;
        public string t_channelName;
        public int[] t_favoritesOrder;
        public float t_frequency;
        public int RoomType, channel_id_Map;
    }

    public struct TTDigitalMemoryItemATSC
    {
        public ushort t_majorNumber, t_minorNumber, t_videoPid, t_pcr, t_programNumber, t_horizontalRes, t_verticalRes, t_sourceId, t_subVideoPid, t_refreshRate;
        public byte t_exist, t_eliminate, t_remember, t_antenna, t_type, t_modulationMode, t_hidden, t_hotelProgramType, t_locked, t_hotelBank, t_favorite, t_ptc, t_hideGuide, t_definedResolution, t_serviceType, t_videoEncodeType, t_flag3DChannel, t_crc;
        /// <summary>
        /// t_rememberedbySI is a char, a 2-byte UTF-16 unit in .NET, not a byte like the other
        /// flags.
        /// </summary>
        public char t_rememberedbySI;
        public string t_channelName;
        public int t_transportStreamId;
        public int[] t_favoritesOrder;
        public float t_frequency;
        public int RoomType, channel_id_Map;
    }

    /// <summary>The X15 models' ATSC digital record; the code only declares lists of it.</summary>
    public struct TTDigitalMemoryItemATSCX15
    {
    }

    public struct TTExtSourceMemoryItem
    {
        /// <summary>
        /// The external-source and IP records name the major number t_major, while the analog and
        /// digital ATSC records use t_majorNumber.
        /// </summary>
        public ushort t_major, t_dummy_short, t_ptc, t_programNumber;
        public byte t_type, t_eliminate, t_exist, t_remembered, t_hotelBank, t_favorite, t_crc, t_dummy_char;
        public int[] t_favoritesOrder;
        public string t_channelName;
    }

    public struct EIPChannelATSC
    {
        public ushort t_major, t_minor, t_programNumber, t_originNetId, t_ptc;
        public int t_transportStreamId;
        /// <summary>
        /// In this record crc, pad2 and pad3 have no t_ prefix, while the ATSC analog and digital
        /// records use t_crc.
        /// </summary>
        public byte t_remember, t_hidden, t_serviceType, t_modulationMode, t_hotelBank, t_hotelProgramType, t_exist, pad2, pad3, t_type, crc;
        public string t_url, t_channelName;
        public int[] t_favoritesOrder;
        /// <summary>
        /// channel_id_Map also appears in both ATSC memory records, but EIPChannelDVB has no such
        /// field.
        /// </summary>
        public int channel_id_Map;
    }

    public struct EIPChannelDVB
    {
        public ushort t_major, t_minor, t_programNumber, t_originNetId, t_ptc;
        public int t_transportStreamId;
        public byte t_remember, t_hidden, t_serviceType, t_modulationMode, t_hotelBank, t_hotelProgramType, t_exist, pad2, pad3, t_type, crc;
        public string t_url, t_channelName;
        public int[] t_favoritesOrder;
    }

    public struct TTAnalogMemoryItemDVB
    {
        public byte t_exist, t_remember, t_eliminate, t_antenna, t_modulationMode, t_locked, t_colorSystem, t_soundSystem, t_ptc, t_serviceStatus, t_definedResolution, t_favorite, t_hotelBank, t_hotelProgramType, t_serviceType, t_dummy_char2, crc;
        public ushort t_lockedStartTime, t_lockedEndTime, t_programNumber, t_length;
        public string t_channelName;
        public float t_frequency;
        public int[] t_favoritesOrder;
        public int t_dummy_int;
    }

    public struct TTDigitalMemoryItemSat
    {
        /// <summary>
        /// Besides the programme fields, this record carries the satellite id, transponder
        /// frequency and symbol rate inline, with the provider and satellite names as strings.
        /// </summary>
        public ushort t_programNumber, t_videoPid, t_pcr, t_serviceId, t_ptc, t_originNetId, t_networkId, t_horizontalRes, t_verticalRes, t_providerNameIndex, t_major, t_lcn;
        public byte t_videoEncodeType, t_hidden, t_exist, t_eliminate, t_remember, t_antenna, t_type, t_modulationMode, t_locked, t_serviceType, t_refreshRate, t_scrambled, t_definedResolution, t_hotelBank, t_dummy_char, t_hotelProgramType, crc, t_pol, t_fec, t_favorite, t_dpServiceTheme, t_scrambledInPMT, t_serviceStatus;
        public int t_satelliteId, t_transportStreamId, t_dummy_int, t_transponderFreq, t_symbolRate;
        public int t_dummy_short1, t_dummy_short;
        public string t_channelName, t_sSrvProName, t_sSatelliteName;
        /// <summary>
        /// t_channelGenre is int[] while ChannelInfo.channelGenre is int?[], so copying between
        /// them needs an element-by-element conversion.
        /// </summary>
        public int[] t_favoritesOrder, t_channelGenre;
    }
}
