/*
 * A TV's properties as a tree of mutable classes: the root holds type strings, channel counts,
 * external inputs, a raw XML element and tuning parameters, and these hold frequency and
 * symbol-rate lists for air, cable and satellite. Constructors create the lists and most nested
 * objects up front, so a reader can fill the tree by adding items.
 */
namespace HotelBackendTool.Entity.TVProperties
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>The TV properties XML that tvconf properties writes.</summary>
    public class Properties
    {
        /// <summary>
        /// Starts with an empty input list and a Parameters object; Channel is not created here and
        /// stays null until it is assigned.
        /// </summary>
        public Properties()
        {
            ExternalInputs = new List<Input>();
            parameters = new Parameters();
        }

        public string Type { get; set; }
        public string Smart { get; set; }
        public ChannelProperties Channel { get; set; }
        public List<Input> ExternalInputs { get; set; }
        /// <summary>
        /// Held as a raw XmlElement, so its children are not mapped to any class here.
        /// </summary>
        public XmlElement Factory1 { get; set; }
        public Parameters parameters { get; set; }
    }

    public class Input
    {
        public string Text { get; set; }
    }

    public class ChannelProperties
    {
        public int AirAnalog { get; set; }
        public int AirDigital { get; set; }
        public int AirExternal { get; set; }
        public int CableAnalog { get; set; }
        public int CableDigital { get; set; }
        public int CableExternal { get; set; }
        public int SatelliteDigital { get; set; }
        public int IPDigital { get; set; }
    }

    public class Parameters
    {
        public Parameters()
        {
            Air = new AirParameters();
            Cable = new CableParameters();
        }

        public AirParameters Air { get; set; }
        public CableParameters Cable { get; set; }
        /// <summary>
        /// Unlike Air and Cable, Satellite is not created by the Parameters constructor and stays
        /// null until it is set.
        /// </summary>
        public Satellite Satellite { get; set; }
    }

    public class AirParameters
    {
        public AirParameters()
        {
            ATVFrequencies = new List<Freq>();
            DTVFrequencies = new List<Freq>();
        }

        public List<Freq> ATVFrequencies { get; set; }
        public List<Freq> DTVFrequencies { get; set; }
    }

    public class CableParameters
    {
        public CableParameters()
        {
            CATVFrequencies = new List<Freq>();
            CDTVFrequencies = new List<Freq>();
        }

        public List<Freq> CATVFrequencies { get; set; }
        public List<Freq> CDTVFrequencies { get; set; }
    }

    public class Satellite
    {
        /// <summary>
        /// Creates all three lists empty, so a new satellite block has no entries but no null lists
        /// either.
        /// </summary>
        public Satellite()
        {
            Satellites = new List<SatelliteInfo>();
            Frequencies = new List<Freq>();
            SymbolRates = new List<Sym>();
        }

        public List<SatelliteInfo> Satellites { get; set; }
        public List<Freq> Frequencies { get; set; }
        public List<Sym> SymbolRates { get; set; }
    }

    public class SatelliteInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class Freq
    {
        public int PTC { get; set; }
        public short Dummy { get; set; }
        public double FreqValue { get; set; }
    }

    public class Sym
    {
        /// <summary>
        /// A long, so symbol rates beyond the int range still fit.
        /// </summary>
        public long SymValue { get; set; }
    }
}
