/*
 * Converts channel records between two shapes used by the channel parser.
 * PopulateIPGenreTVList2016 and PopulateIPGenreTVList2017 turn a TVConfig.Channel into a GenreTv
 * record and append it to the shared list_GenreChannel. GetChannel and GetIPChannel go the other
 * way: they build a TVConfig.Channel from a ChannelInfo and, when a GenreTv in that list matches
 * it, copy the genre, countries, transport stream id, channel type and reference count from it, so
 * the list must be filled first for those fields to appear. Country lists are fixed-size byte
 * arrays padded with 255, which the Get methods drop when rebuilding the Countries collection.
 * FindChannelType and FindTsId map antenna and tuner enum pairs to a channel-type code and to a
 * default transport stream id, and two helpers translate room types between numbers and names.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.Entity.TVConfig;
using HotelBackendTool.Entity;

namespace HotelBackendTool.BLL.Parser.Channel
{
    internal partial class ParseBinaryFile
    {
        /// <summary>
        /// Builds one GenreTv record of IP channel type from a channel and appends it to
        /// list_GenreChannel, where GetChannel and GetIPChannel later look it up by PTC and program
        /// number. Absent optional values take defaults: the transport stream id comes from
        /// FindTsId, the reference count is 1 and the LCN slot is 0. Genre, program number and PTC
        /// stay at the struct defaults when missing. This variant sizes the country list at 50
        /// bytes.
        /// </summary>
        private void PopulateIPGenreTVList2016(Entity.TVConfig.Channel desserializedChannel, HotelBackendTool.Entity.Channel.EAntennaType antenaType, HotelBackendTool.Entity.Channel.ETunerType tuneType)
        {
            GenreTv objGenreTv = new GenreTv();
            if (desserializedChannel.Genre != null)
            {
                objGenreTv.T_Genre = desserializedChannel.Genre.Value;
            }
            // A country array is only created when at least one country is present; otherwise
            // T_countryList keeps its default value.
            if ((desserializedChannel.Countries != null) && (desserializedChannel.Countries.Country.Count > 0))
            {
                // Every slot starts at 255, which marks an unused entry; the Get methods skip 255
                // when turning the array back into countries.
                byte[] counteryRegionListData = new byte[50];
                int countryIndex = 0;
                for (int arrayIndex = 0; arrayIndex < 50; arrayIndex++)
                {
                    counteryRegionListData[countryIndex++] = 255;
                }
                countryIndex = 0;
                // Ids are packed from index 0 in input order, and any id equal to 255 is dropped.
                // For example, countries 3, 255 and 7 give an array starting 3, 7, 255, 255 and so
                // on. Each id is parsed back from its text before it is stored as a byte.
                foreach (Country objCountry in desserializedChannel.Countries.Country)
                {
                    var tempCountry = int.Parse(objCountry.CountryId.ToString());
                    if (tempCountry != 255)
                        counteryRegionListData[countryIndex++] = System.Convert.ToByte(objCountry.CountryId.ToString());
                }
                objGenreTv.T_countryList = counteryRegionListData;
            }
            if (desserializedChannel.TransportID != null)
            {
                objGenreTv.T_TSId = desserializedChannel.TransportID.Value;
            }
            else
            {
                // With no transport id in the input, the default for the antenna and tuner pair is
                // used. This is 0 only for the digital air, cable and satellite strings and -1 for
                // every other pair.
                objGenreTv.T_TSId = FindTsId(antenaType, tuneType); ;
            }
            if (desserializedChannel.ProgramNumber != null)
            {
                objGenreTv.T_TTPN = (ushort)desserializedChannel.ProgramNumber;
            }
            // The channel type is always the IP code, whatever the antenna and tuner arguments
            // are; those arguments only feed the transport id fallback.
            objGenreTv.T_channelType = (byte)EBinaryChannelType.IP;
            if (desserializedChannel.RefCount != null)
            {
                objGenreTv.T_refCount = desserializedChannel.RefCount.Value;
            }
            else
            {
                // A missing reference count is stored as 1.
                objGenreTv.T_refCount = (byte)1;
            }
            if (desserializedChannel.PTC != null)
            {
                objGenreTv.T_ptc = (ushort)desserializedChannel.PTC;
            }
            if (desserializedChannel.LCN != null)
            {
                // The LCN is kept in the T_Dummy field, with 0 when the channel has none.
                objGenreTv.T_Dummy = (ushort)desserializedChannel.LCN;
            }
            else
            {
                objGenreTv.T_Dummy = 0;
            }
            // GenreTv is a value type (the Get methods read it through a nullable), so the list
            // receives a copy of the finished record.
            list_GenreChannel.Add(objGenreTv);
        }

        /// <summary>
        /// Performs the same conversion as PopulateIPGenreTVList2016, except that the country array
        /// holds 100 entries instead of 50.
        /// </summary>
        private void PopulateIPGenreTVList2017(Entity.TVConfig.Channel desserializedChannel, HotelBackendTool.Entity.Channel.EAntennaType antenaType, HotelBackendTool.Entity.Channel.ETunerType tuneType)
        {
            GenreTv objGenreTv = new GenreTv();
            if (desserializedChannel.Genre != null)
            {
                objGenreTv.T_Genre = desserializedChannel.Genre.Value;
            }
            if ((desserializedChannel.Countries != null) && (desserializedChannel.Countries.Country.Count > 0))
            {
                // This is the 100-slot variant of the 255-padded country array; ids are packed
                // from the front in the same way.
                byte[] counteryRegionListData = new byte[100];
                int countryIndex = 0;
                for (int arrayIndex = 0; arrayIndex < 100; arrayIndex++)
                {
                    counteryRegionListData[countryIndex++] = 255;
                }
                countryIndex = 0;
                foreach (Country objCountry in desserializedChannel.Countries.Country)
                {
                    var tempCountry = int.Parse(objCountry.CountryId.ToString());
                    if (tempCountry != 255)
                        counteryRegionListData[countryIndex++] = System.Convert.ToByte(objCountry.CountryId.ToString());
                }
                objGenreTv.T_countryList = counteryRegionListData;
            }
            if (desserializedChannel.TransportID != null)
            {
                objGenreTv.T_TSId = desserializedChannel.TransportID.Value;
            }
            else
            {
                objGenreTv.T_TSId = FindTsId(antenaType, tuneType); ;
            }
            if (desserializedChannel.ProgramNumber != null)
            {
                objGenreTv.T_TTPN = (ushort)desserializedChannel.ProgramNumber;
            }
            objGenreTv.T_channelType = (byte)EBinaryChannelType.IP;
            if (desserializedChannel.RefCount != null)
            {
                objGenreTv.T_refCount = desserializedChannel.RefCount.Value;
            }
            else
            {
                objGenreTv.T_refCount = (byte)1;
            }
            if (desserializedChannel.PTC != null)
            {
                objGenreTv.T_ptc = (ushort)desserializedChannel.PTC;
            }
            if (desserializedChannel.LCN != null)
            {
                objGenreTv.T_Dummy = (ushort)desserializedChannel.LCN;
            }
            else
            {
                objGenreTv.T_Dummy = 0;
            }
            list_GenreChannel.Add(objGenreTv);
        }


        /// <summary>
        /// Maps an antenna and tuner pair to a channel-type byte by looking up a key in the channel
        /// dictionary for StaticMembers.Year. The switch compares the concatenated enum names,
        /// case-sensitively, with the literals below. Any unmatched pair, including IP
        /// combinations, falls back to the ATV key, the same as AIRANALOG.
        /// </summary>
        private byte FindChannelType(HotelBackendTool.Entity.Channel.EAntennaType antenaType, HotelBackendTool.Entity.Channel.ETunerType tuneType)
        {
            byte channelType = 0;
            switch (antenaType.ToString() + tuneType.ToString())
            {
                case "AIRANALOG":
                    channelType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, ParserConstants.ChannelDictionarySection2013.CHANNEL_TYPE_ATV.ToString());
                    break;
                case "AIRDIGITAL":
                    channelType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, ParserConstants.ChannelDictionarySection2013.CHANNEL_TYPE_DTV.ToString());
                    break;
                case "AIREXTERNAL":
                    channelType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, ParserConstants.ChannelDictionarySection2013.CHANNEL_TYPE_AIR_EXTSRC.ToString());
                    break;
                case "CABLEANALOG":
                    channelType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, ParserConstants.ChannelDictionarySection2013.CHANNEL_TYPE_CATV.ToString());
                    break;
                case "CABLEDIGITAL":
                    channelType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, ParserConstants.ChannelDictionarySection2013.CHANNEL_TYPE_CDTV.ToString());
                    break;
                case "CABLEEXTERNAL":
                    channelType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, ParserConstants.ChannelDictionarySection2013.CHANNEL_TYPE_CABLE_EXTSRC.ToString());
                    break;
                case "SATELLITEDIGITAL":
                    channelType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, ParserConstants.ChannelDictionarySection2013.CHANNEL_TYPE_SDTV.ToString());
                    break;
                default:
                    channelType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, ParserConstants.ChannelDictionarySection2013.CHANNEL_TYPE_ATV.ToString());
                    break;
            }
            return channelType;
        }
        /// <summary>
        /// Returns the default transport stream id used when a channel carries none. The digital
        /// air, cable and satellite combinations give 0, and every other pair gives -1, including
        /// the explicit IPDIGITAL case and the default branch.
        /// </summary>
        private static int FindTsId(HotelBackendTool.Entity.Channel.EAntennaType antenaType, HotelBackendTool.Entity.Channel.ETunerType tuneType)
        {
            int value = -1;
            switch (antenaType.ToString()+tuneType.ToString())
            {
                case "AIRANALOG":
                    value = -1;
                    break;
                case "AIRDIGITAL":
                    value = 0;
                    break;
                case "AIREXTERNAL":
                    value = -1;
                    break;
                case "CABLEANALOG":
                    value = -1;
                    break;
                case "CABLEDIGITAL":
                    value = 0;
                    break;
                case "CABLEEXTERNAL":
                    value = -1;
                    break;
                case "SATELLITEDIGITAL":
                    value = 0;
                    break;
                case "IPDIGITAL":
                    value = -1;
                    break;
                default:
                    value = -1;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Turns a room-type number into its name: 0 gives Default, 1 gives Public and 2 gives
        /// Roomtype3. Any other number also gives Default, so GetRoomTypeNumber on the result
        /// yields 0, not the original number.
        /// </summary>
        private static String GetRoomTypeString(int roomType)
        {
            string stringRoomType = string.Empty;

            switch (roomType)
            {
                case 0:
                    stringRoomType = "Default";
                    break;
                case 1:
                    stringRoomType = "Public";
                    break;
                case 2:
                    stringRoomType = "Roomtype3";
                    break;

                default:
                    stringRoomType = "Default";
                    break;
            }

            return stringRoomType;
        }

        /// <summary>
        /// Performs the inverse of GetRoomTypeString, matching case-insensitively through ToUpper,
        /// so "public" and "PUBLIC" both give 1. Unknown names give 0, and a null argument throws
        /// at ToUpper before the switch.
        /// </summary>
        private static int GetRoomTypeNumber(string roomType)
        {
            int stringRoomType = 0;

            switch (roomType.ToUpper())
            {
                case "DEFAULT":
                    stringRoomType = 0;
                    break;
                case "PUBLIC":
                    stringRoomType = 1;
                    break;
                case "ROOMTYPE3":
                    stringRoomType = 2;
                    break;

                default:
                    stringRoomType = 0;
                    break;
            }

            return stringRoomType;
        }

        /// <summary>
        /// Builds a TVConfig.Channel from a parsed ChannelInfo, copying fields directly or only
        /// when present. US and KOR regions add the room type and display numbers, and the result
        /// is then enriched from the first matching GenreTv in list_GenreChannel. Channels with an
        /// external source name lose their tuning fields at the end. In US and KOR regions the
        /// method also changes ob, setting a null programNumber to 0.
        /// </summary>
        private HotelBackendTool.Entity.TVConfig.Channel GetChannel(HotelBackendTool.Entity.Channel.ChannelInfo ob, HotelBackendTool.Entity.Channel.EAntennaType antennaType, HotelBackendTool.Entity.Channel.ETunerType tunerType)
        {
            HotelBackendTool.Entity.TVConfig.Channel desserializedChannel = new HotelBackendTool.Entity.TVConfig.Channel();

            if (ob.bandwidth != null) desserializedChannel.Bandwidth = new int?(ob.bandwidth.Value);
            // Room type is only written for the US and KOR regions, as the name produced by
            // GetRoomTypeString.
            if (ob.roomType != null && (StaticMembers.m_Region.ToUpper().Equals("US") || StaticMembers.m_Region.ToUpper().Equals("KOR")))
            {
                desserializedChannel.RoomType = GetRoomTypeString(ob.roomType.Value);
            }

                // These are copied even when null, unlike the guarded fields further down.
                desserializedChannel.ColourSystem = ob.colorSystem;
                desserializedChannel.SoundSystem = ob.soundSystem;
            desserializedChannel.Favourites = ob.favorite;
            desserializedChannel.Hidden = ob.hidden;
            desserializedChannel.PTC = ob.ptcNumber;
            desserializedChannel.LCN = ob.LCN;
            if (StaticMembers.m_Region.ToUpper().Equals("US") || StaticMembers.m_Region.ToUpper().Equals("KOR"))
            {
                // Digital channels in these regions get the major and minor numbers as two display
                // numbers; other tuner types get the single string display number instead.
                if (tunerType == ETunerType.DIGITAL)
                {
                    desserializedChannel.DisplayNumber1 = ob.majorNumber;

                    desserializedChannel.DisplayNumber2 = ob.minorNumber;
                }
                else
                {
                    desserializedChannel.DisplayNumber = ob.strDispnum;
                }
            }
            if (ob.satelliteFEC != null)
            {
                desserializedChannel.FEC = ob.satelliteFEC;
            }
            if (ob.polarization != null)
            {
                desserializedChannel.Polarization = ob.polarization;
            }
            if (ob.pcr != null)
            {
                desserializedChannel.Pcr = ob.pcr;
            }
            if (ob.videoPid != null)
            {
                desserializedChannel.VideoPid = ob.videoPid;
            }
            if (ob.originNetId != null)
            {
                desserializedChannel.OriginalNetID = ob.originNetId;
            }
            if (ob.networkId != null)
            {
                desserializedChannel.NetworkID = ob.networkId;
            }
            if (ob.transportStreamId != null)
            {
                // The same stream id fills both TransportID and TransportStreamID.
                desserializedChannel.TransportID = ob.transportStreamId;
                desserializedChannel.TransportStreamID = ob.transportStreamId;
            }
            if (ob.scrambled != null)
            {
                desserializedChannel.Scrambled = ob.scrambled;
            }
            if (!String.IsNullOrEmpty(ob.frequency))
            {
                desserializedChannel.Frequency = ob.frequency;
            }
            if (ob.modulation != null)
            {
                desserializedChannel.Modulation = ob.modulation.Value;
            }
            if (ob.serviceType != null)
            {
                desserializedChannel.ServiceType = ob.serviceType.Value;
            }
            if (ob.ProviderIndex != null)
            {
                desserializedChannel.ProviderIndex = ob.ProviderIndex.Value;
            }
            if (ob.satelliteProgType != null)
            {
                desserializedChannel.SatelliteProgType = ob.satelliteProgType.Value;
            }
            if (ob.dummyShort != null)
            {
                desserializedChannel.DummyShort = ob.dummyShort.Value;
            }
            if (ob.dummyShort1 != null)
                desserializedChannel.DummyShort1 = ob.dummyShort1.Value;
            if (ob.dummyChar2 != null)
            {
                desserializedChannel.DummyChar2 = ob.dummyChar2.Value;
            }
            desserializedChannel.Name = ob.channelName;
            desserializedChannel.PLPID = ob.plpid;
            desserializedChannel.ProgramNumber = ob.programNumber;
            desserializedChannel.SatelliteName = ob.satelliteName;
            desserializedChannel.ServiceID = ob.serviceId;
            if (!String.IsNullOrEmpty(ob.symbolRate))
            {
                desserializedChannel.SymbolRate = ob.symbolRate;
            }
            if (!String.IsNullOrEmpty(ob.programType))
            {
                // programType is stored as VideoMute through byte.Parse, which throws for text
                // that is not a whole number from 0 to 255.
                desserializedChannel.VideoMute = byte.Parse(ob.programType);
            }
            desserializedChannel.Source = ob.extName;

            GenreTv? objGenreTv = null;

            // This is the key for the first GenreTv lookup: the service id, replaced by the major
            // number for analog air channels. In that case majorNumber must have a value, because
            // .Value throws on null.
            ushort? serviceId = null;
            if (ob.serviceId != null)
                serviceId = (ushort)(ob.serviceId.Value);
            if (antennaType == EAntennaType.Air && tunerType == ETunerType.Analog)
                serviceId = (ushort)(ob.majorNumber.Value);

            #region Added to parse IPTV Channels
            // The video encoding and resolution fields are only copied for the IP antenna type.
            if (antennaType == EAntennaType.IP)
            {
                desserializedChannel.VideoEncodeType = ob.videoEncodeType;
                desserializedChannel.HorizontalRes = ob.horizontalRes;
                desserializedChannel.VerticalRes = ob.verticalRes;
                desserializedChannel.DefinedResolution = ob.definedResolution;
            }
            #endregion

            // Stays empty unless the channel has a satellite name. A null ob.satelliteName never
            // equals this empty string, so the later satellite comparisons only hold when the name
            // equals the one DVBParser.GetSatelliteName returns for the entry used here.
            string tempSatelliteName = string.Empty;
            if (ob.satelliteName != null)
            {
                tempSatelliteName = DVBParser.GetSatelliteName((int)DVBParser.DVB_SAT.AIRTEL_DTH);
                if (ob.satelliteName == tempSatelliteName)
                {
                    // For that satellite, the major number is kept only when the region is ASIA
                    // and the model name contains the given code.
                    if (StaticMembers.Region.Equals("ASIA") && StaticMembers.TVModelName.Contains("AE692"))
                    {
                        desserializedChannel.MajorNumber = ob.majorNumber;
                    }
                }
            }

            // The first GenreTv lookup runs only when a service id, a tsId and a frequency are all
            // present.
            if (serviceId != null && ob.tsId != null && ob.frequency != null)
            {
                try
                {
                    byte channelTypeGenre;
                    if (ob.satelliteName == tempSatelliteName)
                    {
                        //workaround to stop parsing Airtel DTH channel fromm genre and type based approach
                        channelTypeGenre = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, ParserConstants.ChannelDictionarySection2013.CHANNEL_TYPE_AIRTEL.ToString());
                    }
                    else
                        channelTypeGenre = FindChannelType((EAntennaType)ob.antennaType.Value, (ETunerType)ob.tunerType.Value);

                    // Channels of the special satellite match their LCN against T_TTPN, and all
                    // others match their service id. Both need the same PTC and the channel type
                    // chosen above, and First returns the earliest such record in the list.
                    if (ob.satelliteName != tempSatelliteName)
                    {
                        if (list_GenreChannel != null && list_GenreChannel.Any(d => d.T_ptc == ob.ptcNumber && d.T_TTPN == serviceId.Value && d.T_channelType == channelTypeGenre))
                        {
                            objGenreTv = list_GenreChannel.First(d => d.T_ptc == ob.ptcNumber && d.T_TTPN == serviceId.Value && d.T_channelType == channelTypeGenre);
                        }
                    }
                    else
                    {

                        if (list_GenreChannel != null && list_GenreChannel.Any(d => d.T_ptc == ob.ptcNumber && d.T_TTPN == ob.LCN && d.T_channelType == channelTypeGenre))
                        {
                            objGenreTv = list_GenreChannel.First(d => d.T_ptc == ob.ptcNumber && d.T_TTPN == ob.LCN && d.T_channelType == channelTypeGenre);
                        }
                    }
                }
                catch (TVAppException ex)
                {
                    // A TVAppException is rethrown as it is. Any other failure, such as a missing
                    // dictionary key or a null antenna or tuner type, is wrapped in a new
                    // TVAppException that carries only its message.
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw new TVAppException(ex.Message);
                }
            }
            // Copies the matched record into the channel. Countries are rebuilt from the
            // 255-padded array with the padding left out, so an array of 3, 7, 255 yields two
            // countries.
            if (objGenreTv != null)
            {
                desserializedChannel.Genre = objGenreTv.Value.T_Genre;
                Countries lstCty = new Countries();
                foreach (Country objCty in objGenreTv.Value.T_countryList.Select(ctry => new Country() { CountryId = ctry }))
                {
                    if (objCty.CountryId == 255)
                        continue;
                    else
                        lstCty.Country.Add(objCty);
                }
                desserializedChannel.Countries = lstCty;
                desserializedChannel.TsId = objGenreTv.Value.T_TSId;
                desserializedChannel.ChannelType = objGenreTv.Value.T_channelType;
                desserializedChannel.RefCount = objGenreTv.Value.T_refCount;
            }
            // adding try catch because its giving key doesnot exist error in case of Led samples.
            try
            {
                // For US and KOR this is a second lookup, keyed on the program number rather than
                // the service id. If nothing matches here, objGenreTv still holds any record found
                // by the first lookup, and its values are written again below.
                if ((StaticMembers.m_Region.ToUpper() == "US" || StaticMembers.m_Region.ToUpper() == "KOR"))
                {
                    // The null-to-0 change is made on ob itself, so the caller sees it. Any
                    // exception in this block is swallowed by the empty catch, leaving whatever
                    // fields were set before it occurred.
                    if (ob.programNumber == null)
                        ob.programNumber = 0;
                    byte channelTypeGenre = FindChannelType((EAntennaType)ob.antennaType.Value, (ETunerType)ob.tunerType.Value);
                    if (list_GenreChannel != null && list_GenreChannel.Any(d => d.T_ptc == ob.ptcNumber && d.T_TTPN == ob.programNumber && d.T_channelType == channelTypeGenre))
                    {
                        objGenreTv = list_GenreChannel.First(d => d.T_ptc == ob.ptcNumber && d.T_TTPN == ob.programNumber && d.T_channelType == channelTypeGenre);
                    }
                }
                if (objGenreTv != null)
                {
                    desserializedChannel.Genre = objGenreTv.Value.T_Genre;
                    Countries lstCty = new Countries();
                    foreach (Country objCty in objGenreTv.Value.T_countryList.Select(ctry => new Country() { CountryId = ctry }))
                    {
                        if (objCty.CountryId == 255)
                            continue;
                        else
                            lstCty.Country.Add(objCty);
                    }
                    desserializedChannel.Countries = lstCty;
                    desserializedChannel.TsId = objGenreTv.Value.T_TSId;
                    desserializedChannel.ChannelType = objGenreTv.Value.T_channelType;
                    desserializedChannel.RefCount = objGenreTv.Value.T_refCount;
                }
            }
            catch { }
            // A non-empty extName marks an external source. The tuning fields and the numeric
            // display numbers are cleared, overriding values set above, and only the string
            // display number is kept.
            if (ob.extName != null && ob.extName != string.Empty)
            {
                desserializedChannel.ProgramNumber = null;
                desserializedChannel.Frequency = null;
                desserializedChannel.PTC = null;
                desserializedChannel.DisplayNumber1 = null;
                desserializedChannel.DisplayNumber2 = null;
                desserializedChannel.DisplayNumber = ob.strDispnum;
 
            }
            if ((StaticMembers.m_Region.ToUpper().Equals("KOR") || StaticMembers.m_Region.ToUpper().Equals("US")) &&
                ob.extName != null && ob.extName != string.Empty)
            {
                desserializedChannel.ProgramNumber = null;
                desserializedChannel.Frequency = null;
                desserializedChannel.PTC = null;
            }
            return desserializedChannel;
        }
        
        /// <summary>
        /// Builds a TVConfig.Channel for an IP channel, copying each ChannelInfo field only when it
        /// has a value; Hidden is always copied, and empty URL and name strings are skipped. It
        /// then enriches the channel from list_GenreChannel in the same way GetChannel does.
        /// </summary>
        private HotelBackendTool.Entity.TVConfig.Channel GetIPChannel(HotelBackendTool.Entity.Channel.ChannelInfo ob, HotelBackendTool.Entity.Channel.EAntennaType antennaType, HotelBackendTool.Entity.Channel.ETunerType tunerType)
        {
            HotelBackendTool.Entity.TVConfig.Channel desserializedChannel = new HotelBackendTool.Entity.TVConfig.Channel();
            if (ob.majorNumber != null)
                desserializedChannel.DisplayNumber1 = ob.majorNumber;
            if (ob.minorNumber != null)
                desserializedChannel.DisplayNumber2 = ob.minorNumber;
            if (ob.programNumber != null)
                desserializedChannel.ProgramNumber = ob.programNumber;
            if (ob.originNetId != null)
                desserializedChannel.OriginalNetID = ob.originNetId;
            if (ob.transportStreamId != null)
                desserializedChannel.TransportStreamID = ob.transportStreamId;
            if (ob.tRemember != null)
                desserializedChannel.Remember = ob.tRemember;
            desserializedChannel.Hidden = ob.hidden;
            if (ob.serviceType != null)
                desserializedChannel.ServiceType = ob.serviceType.Value;
            if (ob.modulation != null)
                desserializedChannel.Modulation = ob.modulation.Value;
            if (ob.favorite != null)
                desserializedChannel.Favourites = ob.favorite;
            if (ob.url != null && ob.url != string.Empty)
                desserializedChannel.Url = ob.url;
            if (ob.ProgramTypeNumber != null)
                desserializedChannel.ProgramTypeNumber = ob.ProgramTypeNumber;
            if (ob.tExist != null)
                desserializedChannel.Exist = ob.tExist;
            if (ob.channelName != null && ob.channelName != string.Empty)
                desserializedChannel.Name = ob.channelName;
            if (ob.ptcNumber != null)
                desserializedChannel.PTC = ob.ptcNumber;
            if (ob.tType != null)
                desserializedChannel.Type = ob.tType;
            if (ob.programGuide != null)
                desserializedChannel.ProgramGuide = ob.programGuide;

            // The lookup key is the program number. When it is null, the lifted comparison T_TTPN
            // == serviceId is false for every record, so no GenreTv is found.
            ushort? serviceId = null;
            if (ob.programNumber != null)
                serviceId = (ushort)(ob.programNumber.Value);

            GenreTv? objGenreTv = null;
            // Unlike GetChannel, this match ignores the channel type and uses only PTC and program
            // number, taking the first record that fits. Records from the Populate methods keep
            // the program number in T_TTPN, which is what this compares against.
            if (list_GenreChannel != null && list_GenreChannel.Any(d => d.T_ptc == ob.ptcNumber && d.T_TTPN == serviceId))
            {
                objGenreTv = list_GenreChannel.First(d => d.T_ptc == ob.ptcNumber && d.T_TTPN == serviceId);
            }


            if (objGenreTv != null)
            {
                desserializedChannel.Genre = objGenreTv.Value.T_Genre;
                Countries lstCty = new Countries();
                // Padding entries of 255 are skipped, so only real country ids reach the Countries
                // list.
                foreach (Country objCty in objGenreTv.Value.T_countryList.Select(ctry => new Country() { CountryId = ctry }))
                {
                    if (objCty.CountryId == 255)
                        continue;
                    else
                        lstCty.Country.Add(objCty);
                }

                desserializedChannel.Countries = lstCty;
                desserializedChannel.TsId = objGenreTv.Value.T_TSId;
                desserializedChannel.ChannelType = objGenreTv.Value.T_channelType;
                desserializedChannel.RefCount = objGenreTv.Value.T_refCount;
            }





            return desserializedChannel;

        }
    }
}
