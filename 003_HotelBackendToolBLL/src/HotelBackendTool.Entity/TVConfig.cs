/*
 * Models the clone XML as a tree. Configuration holds Information, optional Hospitality items, a
 * ChannelMap, two PTC frequency lists and several string values. ChannelMap has ATSC and DVB
 * ModelTypes, each with Air, Cable, Satellite and IPChannel antennas, and each antenna has Analog,
 * Digital and External tuners holding Channel lists. The constructors build the ChannelMap branch
 * all the way down, so a new Configuration already has 24 empty channel lists. Hospitality,
 * PTCAir, PTCCable and each Channel's Countries stay null until set.
 */
namespace HotelBackendTool.Entity.TVConfig
{
    using System.Collections.Generic;
    using HotelBackendTool.Entity.Channel;

    /// <summary>The clone as XML: what tvconf load writes and tvconf save reads.</summary>
    public class Configuration
    {
        public Configuration()
        {
            Information = new Information();
            ChannelMap = new ChannelMap();
        }

        public Information Information { get; set; }
        /// <summary>
        /// Not created by the constructor, so it is null until set, unlike Information and
        /// ChannelMap.
        /// </summary>
        public Hospitality Hospitality { get; set; }
        public ChannelMap ChannelMap { get; set; }
        /// <summary>
        /// PTCAir and PTCCable are also left null by the constructor. A PTC, once created, starts
        /// with an empty Freq list.
        /// </summary>
        public PTC PTCAir { get; set; }
        public PTC PTCCable { get; set; }
        public string IPG { get; set; }
        public string IPGXML { get; set; }
        public string Logo { get; set; }
        public string Ticker { get; set; }
        public string SSDAT { get; set; }
        public string PLDAT { get; set; }
        public string ServerIPSetting { get; set; }
        public string ServerHMSSetting { get; set; }
    }

    public class Information
    {
        public string Year { get; set; }
        public string Region { get; set; }
        public string Model { get; set; }
        public string SWName { get; set; }
        public string LocalSet { get; set; }
    }

    public class Hospitality
    {
        public Hospitality()
        {
            ItemList = new List<Item>();
        }

        public List<Item> ItemList { get; set; }
    }

    public class Item
    {
        public int ID { get; set; }
        public string Value { get; set; }
    }

    public class PTC
    {
        public PTC()
        {
            Freq = new List<TVProperties.Freq>();
        }

        public List<TVProperties.Freq> Freq { get; set; }
    }

    public class ChannelMap
    {
        public ChannelMap()
        {
            // The constructor creates both model types, so a new map holds ATSC and DVB branches
            // even when only one of them gets channels.
            ATSC = new ModelType();
            DVB = new ModelType();
        }

        public ModelType ATSC { get; set; }
        public ModelType DVB { get; set; }
    }

    public class ModelType
    {
        public ModelType()
        {
            Air = new Antenna();
            Cable = new Antenna();
            Satellite = new Antenna();
            IPChannel = new Antenna();
        }

        public Antenna Air { get; set; }
        public Antenna Cable { get; set; }
        public Antenna Satellite { get; set; }
        public Antenna IPChannel { get; set; }
    }

    /// <summary>The tuners of one antenna of a ChannelMap.</summary>
    public class Antenna
    {
        public Antenna()
        {
            Analog = new Tuner();
            Digital = new Tuner();
            External = new Tuner();
        }

        public Tuner Analog { get; set; }
        public Tuner Digital { get; set; }
        public Tuner External { get; set; }
    }

    public class Tuner
    {
        public Tuner()
        {
            // Each tuner starts with its own empty list, so tuners do not share a list after
            // construction.
            ChannelList = new List<Channel>();
        }

        public List<Channel> ChannelList { get; set; }
    }

    /// <summary>The channels of one tuner of one antenna, while a load fills the ChannelMap.</summary>
    public class ChannelList
    {
        /// <summary>
        /// Not initialized, so it is null until assigned. Tuner.ChannelList is a different member:
        /// a property of type List&lt;Channel&gt; that is created empty.
        /// </summary>
        public List<Channel> channels;
        public ETunerType tunerType;
        public EAntennaType antenaType;
    }

    /// <summary>
    /// Inside this namespace the name Channel means this class, not the
    /// HotelBackendTool.Entity.Channel namespace, because the nearer namespace's member wins the
    /// lookup. ChannelInfo and the enums are reached through the using directive.
    /// </summary>
    public class Channel
    {
        /// <summary>
        /// Every value property is nullable and the strings default to null, so a channel carries
        /// only the values it was given.
        /// </summary>
        public string Name { get; set; }
        public string DisplayNumber { get; set; }
        public string Frequency { get; set; }
        public string PLPID { get; set; }
        public string SatelliteName { get; set; }
        public string SymbolRate { get; set; }
        public string Source { get; set; }
        public string RoomType { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// DisplayNumber1 and DisplayNumber2 are ints beside the string DisplayNumber, and nothing
        /// in this class keeps them in step.
        /// </summary>
        public int? DisplayNumber1 { get; set; }
        public int? DisplayNumber2 { get; set; }
        public int? ProgramNumber { get; set; }
        public int? ServiceID { get; set; }
        public int? PTC { get; set; }
        public int? LCN { get; set; }
        public int? MajorNumber { get; set; }
        public int? OriginalNetID { get; set; }
        public int? NetworkID { get; set; }
        public int? TransportID { get; set; }
        public int? TransportStreamID { get; set; }
        public int? TsId { get; set; }
        public int? Pcr { get; set; }
        public int? VideoPid { get; set; }
        public int? Bandwidth { get; set; }
        public int? Genre { get; set; }
        public int? ServiceType { get; set; }
        public int? ProviderIndex { get; set; }
        public int? DummyShort { get; set; }
        public int? DummyShort1 { get; set; }
        public int? HorizontalRes { get; set; }
        public int? VerticalRes { get; set; }
        public byte? Scrambled { get; set; }
        public byte? ColourSystem { get; set; }
        public byte? SoundSystem { get; set; }
        public byte? Favourites { get; set; }
        public byte? Modulation { get; set; }
        public byte? DummyChar2 { get; set; }
        public byte? Hidden { get; set; }
        public byte? VideoMute { get; set; }
        public byte? FEC { get; set; }
        public byte? Polarization { get; set; }
        public byte? ChannelType { get; set; }
        public byte? RefCount { get; set; }
        public byte? Remember { get; set; }
        public byte? Exist { get; set; }
        public byte? Type { get; set; }
        public byte? ProgramGuide { get; set; }
        public byte? ProgramTypeNumber { get; set; }
        public int? SatelliteProgType { get; set; }
        public byte? VideoEncodeType { get; set; }
        public byte? DefinedResolution { get; set; }
        /// <summary>
        /// Null by default. When created, its Country list starts empty.
        /// </summary>
        public Countries Countries { get; set; }
    }

    public class Countries
    {
        public Countries()
        {
            Country = new List<Country>();
        }

        public List<Country> Country { get; set; }
    }

    public class Country
    {
        public int CountryId { get; set; }
    }
}
