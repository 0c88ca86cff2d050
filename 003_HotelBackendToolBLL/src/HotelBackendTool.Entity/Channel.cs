/*
 * Holds the channel data shared by the parsers: ChannelInfo for one channel between binary map and
 * XML, the enums whose names and numbers the parsers map to and from, and plain structs for
 * satellite, transponder, service provider, PTC and genre records. Several enums give one value
 * many names, so a lookup by any of those names yields the same number. Others repeat the same
 * names and values under different type names.
 */
namespace HotelBackendTool.Entity.Channel
{
    /// <summary>One channel as the parsers hold it between the binary channel maps and the XML.</summary>
    public class ChannelInfo
    {
        /// <summary>
        /// All numeric fields are nullable, so a channel can lack any of them. hidden is the one
        /// exception and reads 0 when unset.
        /// </summary>
        public int? tunerType;
        public int? antennaType;
        public int? majorNumber;
        public int? minorNumber;
        public int? programNumber;
        public int? serviceId;
        public int? ptcNumber;
        public int? tsId;
        public int? roomType;
        public int? pcr;
        public int? videoPid;
        public int? originNetId;
        public int? networkId;
        public int? transportStreamId;
        public int? LCN;
        public int? serviceType;
        public int? ProviderIndex;
        public int? satelliteProgType;
        public int? dummyShort;
        public int? dummyShort1;
        public int? horizontalRes;
        public int? verticalRes;
        public int? bandwidth;
        public int? number;
        public int? bank1;
        public int? bank2;
        public int? bank3;
        public byte? favorite;
        public byte? colorSystem;
        public byte? soundSystem;
        public byte? modulation;
        public byte? dummyChar2;
        public byte? polarization;
        public byte? satelliteFEC;
        public byte? scrambled;
        public byte? videoEncodeType;
        public byte? definedResolution;
        public byte? tRemember;
        public byte? tExist;
        public byte? tType;
        public byte? ProgramTypeNumber;
        public byte? programGuide;
        public byte? dpServiceTheme;
        public byte? scrambledInPMT;
        public byte? serviceStatus;
        public byte hidden;
        public string strDispnum;
        public string frequency;
        public string channelName;
        public string plpid;
        public string satelliteName;
        public string symbolRate;
        public string programType;
        public string extName;
        public string url;
        public string svcProvider;
        /// <summary>
        /// Starts null, so a reader must check it before indexing.
        /// </summary>
        public int?[] channelGenre;
    }

    /// <summary>
    /// Antenna of a channel. FindChannelType and FindTsId look the upper-case names up through ToString(), which
    /// gives one of the names that share a value: the order below makes Mono's ToString() give AIR, CABLE,
    /// SATELLITE and IP. IP channels are the External (ANTENNA_ANOTHER) antenna.
    /// </summary>
    public enum EAntennaType
    {
        /// <summary>
        /// Every alias equals its base value, so Enum.Parse of Air, ANT_AIR or AIR gives 0 and
        /// comparisons between aliases are true. A switch may carry only one case label per value,
        /// so a case for AIR beside a case for Air does not compile.
        /// </summary>
        Air = 0,
        ANT_AIR = Air,
        ANTENNA_AIR = Air,
        AIR = Air,
        Air_Internal = Air,
        Cable = 1,
        ANT_CABLE = Cable,
        ANTENNA_CABLE = Cable,
        CABLE = Cable,
        Cable_Internal = Cable,
        Satellite = 2,
        Sat = Satellite,
        Satellite_Internal = Satellite,
        SATELLITE = Satellite,
        /// <summary>
        /// External, IP, IPTV and ANTENNA_ANOTHER are all 3, so (EAntennaType)3 equals each of
        /// them.
        /// </summary>
        External = 3,
        IP = External,
        IPTV = External,
        ANTENNA_ANOTHER = External,
    }

    /// <summary>Tuner of a channel; the order makes Mono's ToString() give ANALOG, DIGITAL and EXTERNAL.</summary>
    public enum ETunerType
    {
        /// <summary>
        /// Names with the same value are interchangeable in comparisons and parsing: ATV and DTV
        /// parse to 0 and 1, and Source and TUNER_EXTERNAL parse to 2.
        /// </summary>
        Analog = 0,
        ANALOG = Analog,
        ATV = Analog,
        Digital = 1,
        DIGITAL = Digital,
        DTV = Digital,
        External = 2,
        EXTERNAL = External,
        Source = External,
        TUNER_EXTERNAL = External,
    }

    public enum EEPGROOMTYPE
    {
        /// <summary>
        /// DEFAULT, COMMON and ROOMTYPE3 are 0, 1 and 2. COMMON and ROOMTYPE3 share their numbers
        /// with ERoomType.Hotel and ERoomType.HCM, so a cast between the two enums maps one onto
        /// the other.
        /// </summary>
        DEFAULT = 0,
        COMMON = 1,
        ROOMTYPE3 = 2,
    }

    /// <summary>
    /// No explicit values: members are numbered 0 to 4 in order, so inserting or reordering a
    /// member renumbers the ones after it.
    /// </summary>
    public enum EFrequency
    {
        eKOREA,
        eJAPAN,
        eUAS,
        TAB_TV,
        freq_digit,
    }

    public enum EDTVChType
    {
        DTV_ANTENNA,
        DTV_CABLE,
    }

    /// <summary>Channel types of the binary channel maps; the names are looked up as strings.</summary>
    public enum EChannelType2012
    {
        /// <summary>
        /// EChannelType, EChannelType_2014_X14, EChannelType_2015_NT and EChannelType_2014_NT14
        /// have the same eight names and the values 0 to 7, so a name parsed with any of them gives
        /// the same number. A change to one has to be repeated in each to keep them matching.
        /// </summary>
        CHANNEL_TYPE_ATV = 0,
        CHANNEL_TYPE_DTV = 1,
        CHANNEL_TYPE_CATV = 2,
        CHANNEL_TYPE_CDTV = 3,
        CHANNEL_TYPE_SDTV = 4,
        CHANNEL_TYPE_AIR_EXTSRC = 5,
        CHANNEL_TYPE_CABLE_EXTSRC = 6,
        CHANNEL_TYPE_AIRTEL = 7,
    }

    public enum EChannelType
    {
        CHANNEL_TYPE_ATV = 0,
        CHANNEL_TYPE_DTV = 1,
        CHANNEL_TYPE_CATV = 2,
        CHANNEL_TYPE_CDTV = 3,
        CHANNEL_TYPE_SDTV = 4,
        CHANNEL_TYPE_AIR_EXTSRC = 5,
        CHANNEL_TYPE_CABLE_EXTSRC = 6,
        CHANNEL_TYPE_AIRTEL = 7,
    }

    public enum EChannelType_2014_X14
    {
        CHANNEL_TYPE_ATV = 0,
        CHANNEL_TYPE_DTV = 1,
        CHANNEL_TYPE_CATV = 2,
        CHANNEL_TYPE_CDTV = 3,
        CHANNEL_TYPE_SDTV = 4,
        CHANNEL_TYPE_AIR_EXTSRC = 5,
        CHANNEL_TYPE_CABLE_EXTSRC = 6,
        CHANNEL_TYPE_AIRTEL = 7,
    }

    public enum EChannelType_2015_NT
    {
        CHANNEL_TYPE_ATV = 0,
        CHANNEL_TYPE_DTV = 1,
        CHANNEL_TYPE_CATV = 2,
        CHANNEL_TYPE_CDTV = 3,
        CHANNEL_TYPE_SDTV = 4,
        CHANNEL_TYPE_AIR_EXTSRC = 5,
        CHANNEL_TYPE_CABLE_EXTSRC = 6,
        CHANNEL_TYPE_AIRTEL = 7,
    }

    public enum EChannelType_2014_NT14
    {
        CHANNEL_TYPE_ATV = 0,
        CHANNEL_TYPE_DTV = 1,
        CHANNEL_TYPE_CATV = 2,
        CHANNEL_TYPE_CDTV = 3,
        CHANNEL_TYPE_SDTV = 4,
        CHANNEL_TYPE_AIR_EXTSRC = 5,
        CHANNEL_TYPE_CABLE_EXTSRC = 6,
        CHANNEL_TYPE_AIRTEL = 7,
    }

    /// <summary>External sources of the channel maps; the names are looked up as "SOURCE_TYPE_" + source.</summary>
    public enum ESource2012
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 has no name and ToString() gives "0".
        /// </summary>
        SOURCE_TYPE_AV1 = 1,
        SOURCE_TYPE_AV2 = 2,
        SOURCE_TYPE_SCART1 = 3,
        SOURCE_TYPE_SCART2 = 4,
        SOURCE_TYPE_COMP1 = 5,
        SOURCE_TYPE_COMP2 = 6,
        SOURCE_TYPE_PC1 = 7,
        SOURCE_TYPE_HDMI1 = 8,
        SOURCE_TYPE_HDMI2 = 9,
        SOURCE_TYPE_HDMI3 = 10,
        SOURCE_TYPE_HDMI4 = 11,
    }

    public enum ESource_NVT
    {
        SOURCE_TYPE_AV1 = 1,
        SOURCE_TYPE_AV2 = 2,
        SOURCE_TYPE_SCART1 = 3,
        SOURCE_TYPE_SCART2 = 4,
        SOURCE_TYPE_COMP1 = 5,
        SOURCE_TYPE_COMP2 = 6,
        SOURCE_TYPE_PC1 = 7,
        SOURCE_TYPE_HDMI1 = 8,
        SOURCE_TYPE_HDMI2 = 9,
        SOURCE_TYPE_HDMI3 = 10,
        SOURCE_TYPE_HDMI4 = 11,
        /// <summary>
        /// DVI1 = 12 is the one member ESource_NVT has beyond ESource2012 and ESource. The other
        /// eleven names and values match.
        /// </summary>
        SOURCE_TYPE_DVI1 = 12,
    }

    public enum ESource
    {
        SOURCE_TYPE_AV1 = 1,
        SOURCE_TYPE_AV2 = 2,
        SOURCE_TYPE_SCART1 = 3,
        SOURCE_TYPE_SCART2 = 4,
        SOURCE_TYPE_COMP1 = 5,
        SOURCE_TYPE_COMP2 = 6,
        SOURCE_TYPE_PC1 = 7,
        SOURCE_TYPE_HDMI1 = 8,
        SOURCE_TYPE_HDMI2 = 9,
        SOURCE_TYPE_HDMI3 = 10,
        SOURCE_TYPE_HDMI4 = 11,
    }

    /// <summary>Tuner types written into ProductCloneInfo (GetTvTuner).</summary>
    public enum ETVTunner
    {
        /// <summary>
        /// DEFAULT = 0 is the only zero member among the tuner enums. ETVTunner2013 and the later
        /// ones start at 1 or higher.
        /// </summary>
        DEFAULT = 0,
        ETV_TUNER_AIR_CABLE_INDEX = 1,
        CABLE_CUSTOM_NA_CARIBBEAN = 2,
        FN402_3D_A_BOARD = 3,
        SKT2 = 4,
    }

    public enum ETVTunner2013
    {
        ETV_TUNER_AIR_CABLE_INDEX = 1,
        ETV_QAM_16_COMMON = 2,
        ETV_WARSAW_OFFSET = 3,
        ETV_WARSAW_SAT_OFFSET = 4,
    }

    public enum ETVTunner2014
    {
        /// <summary>
        /// This enum starts at 3. Values 3 and 4 equal ETVTunner2013's ETV_WARSAW_OFFSET and
        /// ETV_WARSAW_SAT_OFFSET.
        /// </summary>
        ETV_WARSAW_OFFSET_2014 = 3,
        ETV_WARSAW_SAT_OFFSET_2014 = 4,
        ETV_WARSAW_DVBC_PACKAGE_4ATSC_OFFSET_2014 = 5,
        ETV_WARSAW_TDT_PACKAGE_4ATSC_OFFSET_2014 = 6,
    }

    public enum ETVTunner_CHI_2014
    {
        /// <summary>
        /// The values are 2 and 7 with none between, so a number such as 3 cast to this type has no
        /// name.
        /// </summary>
        ETV_QAM_16_COMMON_2014 = 2,
        ETV_QAM_16_TAIWAN_2014 = 7,
    }

    public enum Smart_TunerType2015
    {
        ATSC = 1,
        INTERNAL_USA_BRAZIL = 2,
        DVB_SAT_CI_TDT = 3,
        DVB_SAT_CI_TDT_2 = 4,
        DVB_SAT_CI_TDT_MEA = 5,
        DVB_SAT_CI_TDT_TWIN = 6,
        /// <summary>
        /// Values 7 and 8 carry the same names as TunerTypeDVB2016's 7 and 8.
        /// </summary>
        IDT_KOR_TUBRO2016_DVB_T2_usen_UART = 7,
        IDT_WORLD_TB_2016_DVB_T2_UART0 = 8,
    }

    public enum NonSmart_TunerType2015
    {
        INTERNAL = 1,
        INTERNAL_USA = 2,
        INTERNAL_CHINA = 3,
        INTERNAL_SAT = 4,
    }

    public enum TunerTypeATSC2016
    {
        ATSC_CABLE_TWIN = 1,
        ATSC_CABLE_TWIN_SAT = 2,
        ATSC_SAT_TWIN = 3,
    }

    public enum TunerTypeDVB2016
    {
        DVBT_CABLE_SAT_CI = 1,
        DVBT_CABLE_SAT_CI_TWIN = 2,
        DVBT_CABLE_SAT_CI_TWIN_EU = 3,
        DVBT_CABLE_SAT_CI_2TDT_TWIN = 4,
        DVBT_CABLE_SAT_CI_2TDT_TWIN_ASIA = 5,
        DVBT_CABLE_SAT_TDT_TWIN = 6,
        IDT_KOR_TUBRO2016_DVB_T2_usen_UART = 7,
        IDT_WORLD_TB_2016_DVB_T2_UART0 = 8,
    }

    public enum TunerTypeNonSmart2016
    {
        ISDBT_CABLE_SAT = 1,
    }

    public enum TunerTypeNonSmart2018
    {
        /// <summary>
        /// Keeps ISDBT_CABLE_SAT = 1 of TunerTypeNonSmart2016 and adds 2.
        /// </summary>
        ISDBT_CABLE_SAT = 1,
        USA_ISDBT_CABLE_SAT = 2,
    }

    public struct TTPtcStorageElement
    {
        /// <summary>
        /// StaticMembers.CalculateCRC(ptc, freq, freqType) lays freqType, freq and ptc out in this
        /// order at offsets 0, 4 and 8 to get the value for crc.
        /// </summary>
        public uint freqType;
        public float freq;
        public ushort ptc;
        public byte dummy;
        public byte crc;
    }

    public struct GenreTv
    {
        public byte T_channelType;
        public ushort T_ptc;
        public int T_TSId;
        public ushort T_TTPN;
        public byte T_refCount;
        public int T_Genre;
        public ushort T_Dummy;
        /// <summary>
        /// A default GenreTv leaves T_countryList null. Copying the struct copies the array
        /// reference, so both copies share one country list.
        /// </summary>
        public byte[] T_countryList;
    }

    public struct TTSatInfo
    {
        public byte t_useFlag;
        public int t_satelliteId;
        public int t_transponderNo;
        public string t_sSatname;
    }

    public struct TTTransponderInfo
    {
        public byte t_useFlag;
        public int t_ntransponderId;
        public int t_nsatelliteId;
        public int t_fFreq;
        public int t_nSymbolRate;
        public int t_polarisation;
        public int t_modulation;
        public int t_fecInner;
        public int t_nhasOAD;
        public int t_nPID;
        public int t_nSigAlgId;
        public int t_nDataFormat;
    }

    public struct TTServiceProviderInfo
    {
        public ushort t_tvMode;
        public ushort t_uiNameIndex;
        public ushort t_uiCount;
        public ushort t_uiSrvProLen;
        /// <summary>
        /// Nothing in the struct ties t_uiSrvProLen to the length of t_sSrvProName, so setting one
        /// leaves the other unchanged.
        /// </summary>
        public string t_sSrvProName;
    }
}

namespace HotelBackendTool.Entity.Channel
{
    /// <summary>Byte lengths of the names in the channel records.</summary>
    public enum EChannelNameLength
    {
        E_CHANNEL_NAME_LENGTH = 12,
        SHORT_SERVICE_NAME_LENGTH = 18,
        /// <summary>
        /// Three names share 100, so ToString() of that value names only one of them.
        /// </summary>
        ECHANNEL_NAME_LENGTH = 100,
        MAX_CHANNEL_NAME_LEN = 100,
        MULTI_CHANNEL_NAME_LENGTH = 100,
    }

    public enum EInstallationFavorites
    {
        E_FAVORITES_ONLY = 3,
        E_MAX_INSTALLATION_FAVORITES = 5,
    }

    public enum EDisplayChannelEliminate
    {
        DISPLAY_CHANNEL_SHOW_LIST = 0,
        DISPLAY_CHANNEL_DONT_SHOW_LIST = 1,
    }

    /// <summary>Room types other than the default one (EEPGROOMTYPE.DEFAULT).</summary>
    public enum ERoomType
    {
        Hotel = 1,
        HCM = 2,
    }

    public enum TunerTypeChina2016
    {
        ATSC_DVBC_TWIN = 1,
    }
}
