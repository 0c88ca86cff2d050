/*
 * Flattens the channel map of a deserialized hotel configuration into the shared
 * StaticMembers._ChannelInfoList. For channels that carry genre or country data, it also builds
 * GenreTv records in list_GenreChannel. EnumerateChannelInfo clears both lists, then walks the
 * ATSC and DVB trees branch by branch, passing each channel list with its antenna and tuner type
 * to AddtoChannelList, or to AddtoIPChannelList for the IP branches. Those methods copy each
 * present optional field onto a new ChannelInfo, apply a few overrides, and pick a genre builder
 * from the numeric StaticMembers.Year. The genre builders run after the overrides, and the
 * satellite special case writes MajorNumber and LCN back onto the source channel so the builders
 * read the adjusted values.
 */
#region

using System;
using System.Collections.Generic;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.Entity.TVConfig;

#endregion

namespace HotelBackendTool.BLL.Parser.Channel
{
    internal partial class ParseBinaryFile
    {
        /// <summary>
        /// Gets the ChannelInfo Object
        /// </summary>
        private void EnumerateChannelInfo(Configuration hotelDataSet)
        {
            // Clearing first makes every call rebuild the list from scratch; otherwise entries
            // from an earlier configuration would stay ahead of the new ones.
            StaticMembers._ChannelInfoList.Clear();

            // The genre list is reused when it exists and created on first use, so after this
            // block it is an empty, non-null list that the builders can Add to.
            if (list_GenreChannel != null)
            {
                list_GenreChannel.Clear();
            }
            else
            {
                list_GenreChannel = new List<GenreTv>();
            }

            // With no channel map, both lists stay empty. When the map exists, the ATSC and DVB
            // nodes and each antenna and tuner node beneath them are read without null checks, so
            // they must be present; only the innermost ChannelList may be null.
            if (hotelDataSet.ChannelMap != null)
            {
                // The call order fixes the order of entries in the output: ATSC Air analog,
                // digital and external, then Cable, then IP, then Satellite, and the same sequence
                // again for DVB. Air, Cable and Satellite go through AddtoChannelList.
                AddtoChannelList(hotelDataSet.ChannelMap.ATSC.Air.Analog.ChannelList, EAntennaType.Air,
                    ETunerType.Analog);
                AddtoChannelList(hotelDataSet.ChannelMap.ATSC.Air.Digital.ChannelList, EAntennaType.Air,
                    ETunerType.Digital);
                AddtoChannelList(hotelDataSet.ChannelMap.ATSC.Air.External.ChannelList, EAntennaType.Air,
                    ETunerType.External);
                AddtoChannelList(hotelDataSet.ChannelMap.ATSC.Cable.Analog.ChannelList, EAntennaType.Cable,
                    ETunerType.Analog);
                AddtoChannelList(hotelDataSet.ChannelMap.ATSC.Cable.Digital.ChannelList, EAntennaType.Cable,
                    ETunerType.Digital);
                AddtoChannelList(hotelDataSet.ChannelMap.ATSC.Cable.External.ChannelList, EAntennaType.Cable,
                    ETunerType.External);
                // IP channels take a separate path with their own field set and genre builders,
                // and are always tagged as digital here.
                AddtoIPChannelList(hotelDataSet.ChannelMap.ATSC.IPChannel.Digital.ChannelList, EAntennaType.IP,
                    ETunerType.Digital);
                AddtoChannelList(hotelDataSet.ChannelMap.ATSC.Satellite.Analog.ChannelList, EAntennaType.Satellite,
                    ETunerType.Analog);
                AddtoChannelList(hotelDataSet.ChannelMap.ATSC.Satellite.Digital.ChannelList, EAntennaType.Satellite,
                    ETunerType.Digital);
                AddtoChannelList(hotelDataSet.ChannelMap.ATSC.Satellite.External.ChannelList, EAntennaType.Satellite,
                    ETunerType.External);
                AddtoChannelList(hotelDataSet.ChannelMap.DVB.Air.Analog.ChannelList, EAntennaType.Air,
                    ETunerType.Analog);
                AddtoChannelList(hotelDataSet.ChannelMap.DVB.Air.Digital.ChannelList, EAntennaType.Air,
                    ETunerType.Digital);
                AddtoChannelList(hotelDataSet.ChannelMap.DVB.Air.External.ChannelList, EAntennaType.Air,
                    ETunerType.External);
                AddtoChannelList(hotelDataSet.ChannelMap.DVB.Cable.Analog.ChannelList, EAntennaType.Cable,
                    ETunerType.Analog);
                AddtoChannelList(hotelDataSet.ChannelMap.DVB.Cable.Digital.ChannelList, EAntennaType.Cable,
                    ETunerType.Digital);
                AddtoChannelList(hotelDataSet.ChannelMap.DVB.Cable.External.ChannelList, EAntennaType.Cable,
                    ETunerType.External);
                AddtoIPChannelList(hotelDataSet.ChannelMap.DVB.IPChannel.Digital.ChannelList, EAntennaType.IP,
                    ETunerType.Digital);
                AddtoChannelList(hotelDataSet.ChannelMap.DVB.Satellite.Analog.ChannelList, EAntennaType.Satellite,
                    ETunerType.Analog);
                AddtoChannelList(hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList, EAntennaType.Satellite,
                    ETunerType.Digital);
                AddtoChannelList(hotelDataSet.ChannelMap.DVB.Satellite.External.ChannelList, EAntennaType.Satellite,
                    ETunerType.External);
            }
        }


        /// <summary>
        /// Add IPChannelList to channelInfoList
        /// </summary>
        private void AddtoIPChannelList(List<HotelBackendTool.Entity.TVConfig.Channel> channelList,
            EAntennaType antenaType, ETunerType tuneType)
        {
            // A null list adds nothing, so a branch with no channels is skipped quietly.
            if (channelList == null)
                return;
            
            // Each source channel yields exactly one ChannelInfo, whether or not a genre record is
            // also built for it.
            foreach (HotelBackendTool.Entity.TVConfig.Channel desserializedChannel in channelList)
            {
                ChannelInfo chnlInfo = new ChannelInfo(); //Creates a New ChannelInfo object

                // The integers stored come from the enums' GetHashCode, which for an int-backed
                // enum is its numeric value; the genre builders still receive the enums
                // themselves.
                chnlInfo.tunerType = tuneType.GetHashCode(); //Copy from Inpt to Output
                chnlInfo.antennaType = antenaType.GetHashCode();

                // Every optional field is copied only when it has a value, so an absent field
                // leaves the ChannelInfo default in place instead of overwriting it with null.
                if (desserializedChannel.DisplayNumber1.HasValue)
                {
                    chnlInfo.majorNumber = desserializedChannel.DisplayNumber1;
                }

                if (desserializedChannel.DisplayNumber2.HasValue)
                {
                    chnlInfo.minorNumber = desserializedChannel.DisplayNumber2;
                }

                if (desserializedChannel.ProgramNumber.HasValue)
                {
                    chnlInfo.programNumber = desserializedChannel.ProgramNumber;
                }

                if (desserializedChannel.OriginalNetID.HasValue)
                {
                    chnlInfo.originNetId = desserializedChannel.OriginalNetID;
                }

                if (desserializedChannel.TransportStreamID.HasValue)
                {
                    // The IP path reads TransportStreamID, while AddtoChannelList fills the same
                    // transportStreamId field from TransportID.
                    chnlInfo.transportStreamId = desserializedChannel.TransportStreamID;
                }

                if (desserializedChannel.Remember.HasValue)
                    chnlInfo.tRemember = desserializedChannel.Remember;

                // Hidden is unwrapped with .Value, so the target field takes the plain value
                // rather than a nullable one.
                if (desserializedChannel.Hidden.HasValue) chnlInfo.hidden = desserializedChannel.Hidden.Value;

                if (desserializedChannel.ServiceType.HasValue)
                    chnlInfo.serviceType = desserializedChannel.ServiceType;

                if (desserializedChannel.Modulation.HasValue)
                    chnlInfo.modulation = desserializedChannel.Modulation;

                if (desserializedChannel.Favourites.HasValue)
                    chnlInfo.favorite = desserializedChannel.Favourites;

                // Unlike AddtoChannelList, the URL here, and the name below, must be non-empty as
                // well as non-null before they are copied, so an empty string leaves the default.
                if (desserializedChannel.Url != null && desserializedChannel.Url != string.Empty)
                    chnlInfo.url = desserializedChannel.Url;

                if (desserializedChannel.ProgramTypeNumber.HasValue)
                    chnlInfo.ProgramTypeNumber = desserializedChannel.ProgramTypeNumber;

                if (desserializedChannel.Exist.HasValue) chnlInfo.tExist = desserializedChannel.Exist;

                if (desserializedChannel.Name != null && desserializedChannel.Name != string.Empty)
                    chnlInfo.channelName = desserializedChannel.Name;

                if (desserializedChannel.PTC.HasValue) chnlInfo.ptcNumber = desserializedChannel.PTC;

                if (desserializedChannel.Type.HasValue) chnlInfo.tType = desserializedChannel.Type;

                if (desserializedChannel.ProgramGuide.HasValue)
                    chnlInfo.programGuide = desserializedChannel.ProgramGuide;

                //genre
                if (desserializedChannel.Genre.HasValue ||
                    desserializedChannel.Countries != null)
                {
                    // A genre record is built only when the channel has a Genre or a Countries
                    // element, so list_GenreChannel can hold fewer entries than _ChannelInfoList
                    // and the two need not line up by index. Year is parsed as a 16-bit integer:
                    // 2016 picks the 2016 builder, 2017 or later the 2017 one, and any other
                    // number the base builder. A Year that is not a number makes Convert.ToInt16
                    // throw.
                    if (Convert.ToInt16(StaticMembers.Year) == 2016)
                    {
                        PopulateIPGenreTVList2016(desserializedChannel, antenaType, tuneType);
                    }
                    else if (Convert.ToInt16(StaticMembers.Year) >= 2017)
                    {
                        PopulateIPGenreTVList2017(desserializedChannel, antenaType, tuneType);
                    }
                    else
                    {
                        // This builder keeps at most 20 country ids and sets a fixed channel type.
                        PopulateIPGenreTVList(desserializedChannel, antenaType, tuneType);
                    }
                }

                //List Creation
                StaticMembers._ChannelInfoList.Add(chnlInfo);
            }
        }


        /// <summary>
        /// Add channelList to channelInfoList
        /// </summary>
        private void AddtoChannelList(List<HotelBackendTool.Entity.TVConfig.Channel> channelList, EAntennaType antenaType,
            ETunerType tuneType)
        {
            // Same null rule as the IP path: a missing list contributes no entries.
            if (channelList == null)
                return;

            foreach (HotelBackendTool.Entity.TVConfig.Channel desserializedChannel in channelList)
            {
                ChannelInfo chnlInfo = new ChannelInfo(); //Creates a New ChannelInfo object

                // Same enum-to-integer conversion as the IP path.
                chnlInfo.tunerType = tuneType.GetHashCode();
                chnlInfo.antennaType = antenaType.GetHashCode();

                // Bandwidth is unwrapped with .Value, so the target field takes the plain value.
                if (desserializedChannel.Bandwidth.HasValue)
                    chnlInfo.bandwidth = desserializedChannel.Bandwidth.Value;

                if (desserializedChannel.ColourSystem.HasValue)
                {
                    chnlInfo.colorSystem = desserializedChannel.ColourSystem;
                }

                if (desserializedChannel.SoundSystem.HasValue)
                {
                    chnlInfo.soundSystem = desserializedChannel.SoundSystem;
                }

                if (desserializedChannel.Favourites.HasValue)
                {
                    chnlInfo.favorite = desserializedChannel.Favourites;
                }

                // DisplayNumber sets both the text display number and, through Convert.ToInt32,
                // the major number, so it must hold something convertible to an Int32 or the
                // conversion throws. DisplayNumber1, checked next, overrides the major number when
                // present: with DisplayNumber "12" and DisplayNumber1 7, strDispnum stays "12"
                // while majorNumber ends as 7.
                if (desserializedChannel.DisplayNumber != null)
                {
                    chnlInfo.strDispnum = desserializedChannel.DisplayNumber;
                    chnlInfo.majorNumber = Convert.ToInt32(desserializedChannel.DisplayNumber);
                }

                if (desserializedChannel.DisplayNumber1.HasValue)
                {
                    chnlInfo.majorNumber = desserializedChannel.DisplayNumber1;
                }

                if (desserializedChannel.DisplayNumber2.HasValue)
                {
                    chnlInfo.minorNumber = desserializedChannel.DisplayNumber2;
                }

                if (desserializedChannel.Frequency != null)
                {
                    chnlInfo.frequency = desserializedChannel.Frequency;
                }

                if (desserializedChannel.Modulation.HasValue)
                {
                    chnlInfo.modulation = desserializedChannel.Modulation;
                }

                if (desserializedChannel.DummyChar2.HasValue)
                {
                    chnlInfo.dummyChar2 = desserializedChannel.DummyChar2;
                }

                // Here a non-null name is enough, so an empty name is copied as is.
                if (desserializedChannel.Name != null)
                {
                    chnlInfo.channelName = desserializedChannel.Name;
                }

                if (desserializedChannel.PLPID != null)
                {
                    chnlInfo.plpid = desserializedChannel.PLPID;
                }

                if (desserializedChannel.ProgramNumber.HasValue)
                {
                    chnlInfo.programNumber = desserializedChannel.ProgramNumber;
                }

                if (desserializedChannel.SatelliteName != null)
                {
                    chnlInfo.satelliteName = desserializedChannel.SatelliteName;
                }

                // Without a ServiceID, the program number stands in as the service id; if both are
                // absent, serviceId ends up null.
                if (desserializedChannel.ServiceID.HasValue)
                {
                    chnlInfo.serviceId = desserializedChannel.ServiceID;
                }
                else
                {
                    chnlInfo.serviceId = desserializedChannel.ProgramNumber;
                }

                if (desserializedChannel.ServiceType.HasValue)
                {
                    chnlInfo.serviceType = desserializedChannel.ServiceType;
                }

                if (desserializedChannel.ProviderIndex.HasValue)
                {
                    chnlInfo.ProviderIndex = desserializedChannel.ProviderIndex;
                }

                if (desserializedChannel.SatelliteProgType.HasValue)
                {
                    chnlInfo.satelliteProgType = desserializedChannel.SatelliteProgType;
                }

                if (desserializedChannel.DummyShort.HasValue)
                {
                    chnlInfo.dummyShort = desserializedChannel.DummyShort;
                }

                if (desserializedChannel.DummyShort1.HasValue)
                {
                    chnlInfo.dummyShort1 = desserializedChannel.DummyShort1;
                }
                // This override runs after the ServiceID and ProgramNumber choice above, so analog
                // Air channels always end with service id 0 whatever the source holds. If it were
                // moved earlier, the fallback would replace the 0.
                if (antenaType == EAntennaType.Air && tuneType == ETunerType.Analog)
                {
                    chnlInfo.serviceId = 0;
                }

                if (desserializedChannel.SymbolRate != null)
                {
                    chnlInfo.symbolRate = desserializedChannel.SymbolRate;
                }

                // VideoMute is stored in programType as text produced by ToString, not as a
                // number.
                if (desserializedChannel.VideoMute.HasValue)
                {
                    chnlInfo.programType = desserializedChannel.VideoMute.ToString();
                }

                if (desserializedChannel.Source != null)
                {
                    chnlInfo.extName = desserializedChannel.Source;
                }

                if (desserializedChannel.PTC.HasValue)
                {
                    chnlInfo.ptcNumber = desserializedChannel.PTC;
                }

                //SAT_INFO****
                if (desserializedChannel.FEC.HasValue)
                {
                    chnlInfo.satelliteFEC = desserializedChannel.FEC;
                }

                if (desserializedChannel.Polarization.HasValue)
                {
                    chnlInfo.polarization = desserializedChannel.Polarization;
                }

                if (desserializedChannel.TsId.HasValue)
                {
                    chnlInfo.tsId = desserializedChannel.TsId;
                }

                // RoomType is translated to a number by GetRoomTypeNumber before it is stored.
                if (desserializedChannel.RoomType != null)
                {
                    chnlInfo.roomType = GetRoomTypeNumber(desserializedChannel.RoomType);
                }

                if (desserializedChannel.Pcr.HasValue)
                {
                    chnlInfo.pcr = desserializedChannel.Pcr;
                }

                if (desserializedChannel.VideoPid.HasValue)
                {
                    chnlInfo.videoPid = desserializedChannel.VideoPid;
                }

                if (desserializedChannel.OriginalNetID.HasValue)
                {
                    chnlInfo.originNetId = desserializedChannel.OriginalNetID;
                }

                if (desserializedChannel.NetworkID.HasValue)
                {
                    chnlInfo.networkId = desserializedChannel.NetworkID;
                }

                // TsId and TransportID feed different fields, tsId and transportStreamId, so a
                // channel can carry both.
                if (desserializedChannel.TransportID.HasValue)
                {
                    chnlInfo.transportStreamId = desserializedChannel.TransportID;
                }

                if (desserializedChannel.Scrambled.HasValue)
                {
                    chnlInfo.scrambled = desserializedChannel.Scrambled;
                }

                if (desserializedChannel.LCN.HasValue)
                {
                    chnlInfo.LCN = desserializedChannel.LCN;
                }

                if (desserializedChannel.Hidden.HasValue)
                {
                    chnlInfo.hidden = desserializedChannel.Hidden.Value;
                }

                // The video encoding and resolution fields are converted only for satellite
                // channels; for other antenna types they keep their defaults. A value that does
                // not fit a byte makes Convert.ToByte throw.
                if (antenaType == EAntennaType.Satellite)
                {
                    chnlInfo.videoEncodeType = desserializedChannel.VideoEncodeType != null
                        ? (byte?)Convert.ToByte(desserializedChannel.VideoEncodeType)
                        : null;
                    chnlInfo.horizontalRes = desserializedChannel.HorizontalRes != null
                        ? (int?)Convert.ToInt32(desserializedChannel.HorizontalRes)
                        : null;
                    chnlInfo.verticalRes = desserializedChannel.VerticalRes != null
                        ? (int?)Convert.ToInt32(desserializedChannel.VerticalRes)
                        : null;
                    chnlInfo.definedResolution = desserializedChannel.DefinedResolution != null
                        ? (byte?)Convert.ToByte(desserializedChannel.DefinedResolution)
                        : null;
                }

                // The satellite id matters only for the special case below, which applies when
                // GetSatelliteID returns 61, the region is exactly "ASIA" and the model name
                // contains "AE692".
                if (desserializedChannel.SatelliteName != null)
                {
                    int satId = GetSatelliteID(desserializedChannel.SatelliteName);
                    // In this case the major number comes from ProgramNumber, falling back to
                    // MajorNumber, and the LCN comes from LCN, falling back to ServiceID. These
                    // are the last writes to those chnlInfo fields in the loop, so they override
                    // the values copied earlier.
                    if (satId == 61 &&
                        StaticMembers.Region.Equals("ASIA") &&
                        StaticMembers.TVModelName.Contains("AE692"))
                    {
                        //Program Number to Major Number
                        chnlInfo.majorNumber = desserializedChannel.ProgramNumber.HasValue
                            ? desserializedChannel.ProgramNumber
                            : desserializedChannel.MajorNumber;

                        //To specify that channel is IPTV Channel
                        chnlInfo.dpServiceTheme = 0;

                        //To specify that channel has no CA
                        chnlInfo.scrambledInPMT = 0;

                        //To specify that channels are visible
                        chnlInfo.serviceStatus = 0;

                        //Adding Empty Genre List
                        chnlInfo.channelGenre = new int?[MAX_CHANNEL_GENRE_COUNT];
                        // The loop writes MAX_CHANNEL_GENRE_COUNT zeros, so every slot of the new
                        // genre array holds 0 instead of null.
                        for (int i = 0; i < MAX_CHANNEL_GENRE_COUNT; i++)
                        {
                            chnlInfo.channelGenre[i] = 0;
                        }

                        // Example: with no LCN and ServiceID 305, the LCN becomes 305; with no
                        // ProgramNumber and MajorNumber 12, the major number stays 12.
                        chnlInfo.LCN = desserializedChannel.LCN.HasValue ? desserializedChannel.LCN : desserializedChannel.ServiceID;
                        // Writing the chosen values back onto the source channel lets the genre
                        // builders below see them: PopulateGenreTVList2016 puts MajorNumber into
                        // T_Dummy, and both the 2016 and 2017 builders put LCN into T_TTPN.
                        // Continuing the example, the 2016 builder yields T_Dummy 12 and T_TTPN
                        // 305; calling the builders before this block would give T_TTPN the
                        // ServiceID instead.
                        desserializedChannel.MajorNumber = chnlInfo.majorNumber;
                        desserializedChannel.LCN = chnlInfo.LCN;

                        chnlInfo.programNumber = desserializedChannel.ProgramNumber;

                    }
                }

                //genre
                if (desserializedChannel.Genre.HasValue || desserializedChannel.Countries != null)
                {
                    // Same year routing as the IP path: 2016 selects PopulateGenreTVList2016, 2017
                    // and later PopulateGenreTVList2017, and any other number PopulateGenreTVList.
                    // A non-numeric Year throws.
                    if (Convert.ToInt16(StaticMembers.Year) == 2016)
                    {
                        PopulateGenreTVList2016(desserializedChannel, antenaType, tuneType);
                    }
                    else if (Convert.ToInt16(StaticMembers.Year) >= 2017 || Convert.ToInt16(StaticMembers.Year) >= 2018)
                    {
                        PopulateGenreTVList2017(desserializedChannel, antenaType, tuneType);
                    }
                    else
                    {
                        PopulateGenreTVList(desserializedChannel, antenaType, tuneType);
                    }
                } 
                // The ChannelInfo is added after its genre record, but the two lists are separate,
                // so this order does not change either list's contents.
                StaticMembers._ChannelInfoList.Add(chnlInfo);
            }
        }

        #region Private Methods

        /// <summary>
        /// Populate GenreList 2015
        /// </summary>
        /// <param name="desserializedChannel"></param>
        /// <param name="antenaType"></param>
        /// <param name="tuneType"></param>
        private void PopulateGenreTVList(HotelBackendTool.Entity.TVConfig.Channel desserializedChannel,
            EAntennaType antenaType, ETunerType tuneType)
        {
            // Builds one GenreTv for the base year path. Unset optional inputs leave the record's
            // defaults, and the record is appended at the end.
            GenreTv genreInfo = new GenreTv();

            if (desserializedChannel.Genre.HasValue)
            {
                genreInfo.T_Genre = desserializedChannel.Genre.Value;
            }

            // A Countries element with no Country entries leaves T_countryList unset, the same as
            // having no Countries at all.
            if (desserializedChannel.Countries != null && desserializedChannel.Countries.Country.Count > 0)
            {
                // Country ids are placed by value: the 20 slots start at 0xFF, and an id from 0 to
                // 19 is written into the slot with its own number. Countries 3 and 7 give
                // 0xFF,0xFF,0xFF,3,0xFF,0xFF,0xFF,7 followed by twelve more 0xFF; an id of 20 or
                // more is skipped.
                byte[] countryList = new byte[20];
                int index = 0;
                for (int i = 0; i < 20; i++)
                    countryList[index++] = 0xFF;

                foreach (Country country in desserializedChannel.Countries.Country)
                {
                    // The id goes through ToString and int.Parse, so it must read as a whole
                    // number. Only ids above 19 are filtered, so a negative id reaches the array
                    // write and throws.
                    int iCountryId = int.Parse(country.CountryId.ToString());
                    if ((iCountryId > 19)) continue;
                    if (StaticMembers.Year == "2016" ||
                        StaticMembers.Year == "2017" ||
                        StaticMembers.Year == "2018")
                    {
                        countryList[iCountryId] = Convert.ToByte(country.CountryId.ToString());
                    }
                    else
                    {
                        countryList[iCountryId] = Convert.ToByte(country.CountryId.ToString());
                    }
                }

                genreInfo.T_countryList = countryList;
            }


            // Without a TransportID, the transport stream id falls back to FindTsId for the
            // antenna and tuner pair.
            if (desserializedChannel.TransportID.HasValue)
            {
                genreInfo.T_TSId = desserializedChannel.TransportID.Value;
            }
            else
            {
                genreInfo.T_TSId = FindTsId(antenaType, tuneType);
            }


            // Only ServiceID feeds T_TTPN here; there is no ProgramNumber fallback as in the 2016
            // and 2017 builders. In the default unchecked context, the cast to ushort keeps the
            // low 16 bits.
            if (desserializedChannel.ServiceID.HasValue)
            {
                genreInfo.T_TTPN = (ushort) desserializedChannel.ServiceID.Value;
            }


            // An external channel whose ServiceID is exactly 0 gets its T_TTPN from the source
            // table instead: SetExtSource maps the Source text to a name, which is looked up as
            // "SOURCE_TYPE_" plus that name for the current year.
            if (desserializedChannel.ServiceID.HasValue && (desserializedChannel.ServiceID == 0) &&
                (tuneType == ETunerType.External))
            {
                string sourceType = SetExtSource(desserializedChannel.Source);
                int iExternalSourceUserdata =
                    GetValFrmChnlSrcAsPerYear(StaticMembers.Year, "SOURCE_TYPE_" + sourceType);

                // GetHashCode on an int returns the int itself, so the looked-up number is stored
                // directly, truncated to 16 bits by the cast.
                genreInfo.T_TTPN = (ushort) iExternalSourceUserdata.GetHashCode();
            }


            // An explicit ChannelType wins; otherwise FindChannelType derives one from the antenna
            // and tuner pair.
            if (desserializedChannel.ChannelType.HasValue)
            {
                genreInfo.T_channelType = desserializedChannel.ChannelType.Value;
            }
            else
            {
                genreInfo.T_channelType = FindChannelType(antenaType, tuneType);
            }


            // RefCount defaults to 1 when absent.
            if (desserializedChannel.RefCount.HasValue)
            {
                genreInfo.T_refCount = desserializedChannel.RefCount.Value;
            }
            else
            {
                genreInfo.T_refCount = 0x01;
            }


            if (desserializedChannel.PTC.HasValue)
            {
                genreInfo.T_ptc = (ushort) desserializedChannel.PTC.Value;
            }


            // The LCN is stored in T_Dummy, with 0 when there is none.
            if (desserializedChannel.LCN.HasValue)
            {
                genreInfo.T_Dummy = (ushort) desserializedChannel.LCN.Value;
            }
            else
            {
                genreInfo.T_Dummy = 0x00;
            }

            // The record reaches the caller only through this shared list; nothing is returned.
            list_GenreChannel.Add(genreInfo);
        }

        /// <summary>
        /// Populate GenreList 2016
        /// </summary>
        /// <param name="desserializedChannel"></param>
        /// <param name="antenaType"></param>
        /// <param name="tuneType"></param>
        private void PopulateGenreTVList2016(HotelBackendTool.Entity.TVConfig.Channel desserializedChannel,
            EAntennaType antenaType, ETunerType tuneType)
        {
            // Same structure as the base builder, but with a 50-slot packed country list and a
            // ProgramNumber fallback for T_TTPN. It also applies the satellite special case from
            // AddtoChannelList to the channel type, T_Dummy and T_TTPN.
            GenreTv genreInfo = new GenreTv();

            if (desserializedChannel.Genre.HasValue)
            {
                genreInfo.T_Genre = desserializedChannel.Genre.Value;
            }

            if (desserializedChannel.Countries != null && desserializedChannel.Countries.Country.Count > 0)
            {
                // Here the ids are packed from the front in input order rather than placed by
                // value, and entries of 255 are dropped: countries 40, 255 and 3 give 40,3
                // followed by 48 slots of 0xFF. At most 50 ids fit, and an id that does not fit a
                // byte makes Convert.ToByte throw.
                byte[] countryList = new byte[50];
                int index = 0;
                for (int i = 0; i < 50; i++)
                    countryList[index++] = 0xFF;

                // Resetting index makes packing start at slot 0, since the fill loop left it at
                // 50.
                index = 0;
                foreach (Country country in desserializedChannel.Countries.Country)
                {
                    int iCountryId1 = int.Parse(country.CountryId.ToString());
                    if (iCountryId1 == 0xFF) continue;
                    
                    countryList[index++] = Convert.ToByte(country.CountryId.ToString());
                    
                }

                genreInfo.T_countryList = countryList;
            }


            if (desserializedChannel.TransportID.HasValue)
            {
                genreInfo.T_TSId = desserializedChannel.TransportID.Value;
            }
            else
            {
                genreInfo.T_TSId = FindTsId(antenaType, tuneType);
            }


            // T_TTPN prefers ServiceID, then ProgramNumber; with neither, it keeps its default.
            if (desserializedChannel.ServiceID.HasValue)
            {
                genreInfo.T_TTPN = (ushort) desserializedChannel.ServiceID.Value;
            }
            else if (desserializedChannel.ProgramNumber.HasValue)
            {
                genreInfo.T_TTPN = (ushort) desserializedChannel.ProgramNumber.Value;
            }


            // This check runs after the fallback, so an external channel with ServiceID 0 still
            // has T_TTPN replaced by the source lookup. A channel without a ServiceID never enters
            // this branch, even on an external tuner.
            if (desserializedChannel.ServiceID.HasValue && (desserializedChannel.ServiceID == 0) &&
                (tuneType == ETunerType.External))
            {
                string sourceType = SetExtSource(desserializedChannel.Source);
                int iExternalSourceUserdata =
                    GetValFrmChnlSrcAsPerYear(StaticMembers.Year, "SOURCE_TYPE_" + sourceType);

                genreInfo.T_TTPN = (ushort) iExternalSourceUserdata.GetHashCode();
            }


            // Without an explicit ChannelType, a channel matching the same satellite, region and
            // model test as in AddtoChannelList takes a year-specific channel type from
            // GetValFrmChnlDictAsPerYear, cast to byte; all other channels use FindChannelType.
            if (desserializedChannel.ChannelType.HasValue)
            {
                genreInfo.T_channelType = desserializedChannel.ChannelType.Value;
            }
            else
            {
                //As per Channel key for Airtel Tamil
                if (desserializedChannel.SatelliteName != null &&
                    GetSatelliteID(desserializedChannel.SatelliteName) == 61 &&
                    StaticMembers.Region.Equals("ASIA") &&
                    StaticMembers.TVModelName.Contains("AE692"))
                {
                    genreInfo.T_channelType =
                        (byte) GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIRTEL");
                }
                else
                {
                    genreInfo.T_channelType = FindChannelType(antenaType, tuneType);
                }
            }

            if (desserializedChannel.RefCount.HasValue)
            {
                genreInfo.T_refCount = desserializedChannel.RefCount.Value;
            }
            else
            {
                genreInfo.T_refCount = 0x01;
            }


            if (desserializedChannel.PTC.HasValue)
            {
                genreInfo.T_ptc = (ushort) desserializedChannel.PTC.Value;
            }


            if (desserializedChannel.LCN.HasValue)
            {
                genreInfo.T_Dummy = (ushort) desserializedChannel.LCN.Value;
            }
            else
            {
                genreInfo.T_Dummy = 0x00;
            }

            // For the special satellite case, T_Dummy is replaced by MajorNumber, which
            // AddtoChannelList has already set from ProgramNumber or the original MajorNumber.
            // T_TTPN becomes the LCN, which it has set from LCN or ServiceID. Reading .Value
            // requires MajorNumber to be set by then.
            if (desserializedChannel.SatelliteName != null &&
                GetSatelliteID(desserializedChannel.SatelliteName) == 61 &&
                StaticMembers.Region.Equals("ASIA") &&
                StaticMembers.TVModelName.Contains("AE692"))
            {
                genreInfo.T_Dummy = (ushort) desserializedChannel.MajorNumber.Value;
                if (desserializedChannel.LCN.HasValue)
                {
                    genreInfo.T_TTPN = (ushort) desserializedChannel.LCN.Value;
                }
            }

            list_GenreChannel.Add(genreInfo);
        }

        /// <summary>
        /// Populate GenreList 2017
        /// </summary>
        /// <param name="desserializedChannel"></param>
        /// <param name="antenaType"></param>
        /// <param name="tuneType"></param>
        private void PopulateGenreTVList2017(HotelBackendTool.Entity.TVConfig.Channel desserializedChannel,
            EAntennaType antenaType, ETunerType tuneType)
        {
            // Matches the 2016 builder except that the country list has 100 slots and the special
            // satellite case reads ProgramNumber directly, falling back to MajorNumber, for
            // T_Dummy.
            GenreTv genreInfo = new GenreTv();

            if (desserializedChannel.Genre.HasValue)
            {
                genreInfo.T_Genre = desserializedChannel.Genre.Value;
            }

            if (desserializedChannel.Countries != null && desserializedChannel.Countries.Country.Count > 0)
            {
                // Same packing rule as the 2016 builder, with room for 100 ids: countries 12 and
                // 255 give 12 followed by 99 slots of 0xFF.
                byte[] countryList = new byte[100];
                int index = 0;
                for (int i = 0; i < 100; i++)
                    countryList[index++] = 0xFF;
                // Index starts again at 0 because the fill loop left it at 100.
                index = 0;
                foreach (Country country in desserializedChannel.Countries.Country)
                {
                    int iCountryId1 = int.Parse(country.CountryId.ToString());
                    if (iCountryId1 == 0xFF) continue;

                    countryList[index++] = Convert.ToByte(country.CountryId.ToString());

                }
                genreInfo.T_countryList = countryList;
            }

            if (desserializedChannel.TransportID.HasValue)
            {
                genreInfo.T_TSId = desserializedChannel.TransportID.Value;
            }
            else
            {
                genreInfo.T_TSId = FindTsId(antenaType, tuneType);
            }

            if (desserializedChannel.ServiceID.HasValue)
            {
                genreInfo.T_TTPN = (ushort)desserializedChannel.ServiceID.Value;
            }
            else if (desserializedChannel.ProgramNumber.HasValue)
            {
                genreInfo.T_TTPN = (ushort)desserializedChannel.ProgramNumber.Value;
            }

            if (desserializedChannel.ServiceID.HasValue && (desserializedChannel.ServiceID == 0) &&
                (tuneType == ETunerType.External))
            {
                string sourceType = SetExtSource(desserializedChannel.Source);
                int iExternalSourceUserdata =
                    GetValFrmChnlSrcAsPerYear(StaticMembers.Year, "SOURCE_TYPE_" + sourceType);

                genreInfo.T_TTPN = (ushort)iExternalSourceUserdata.GetHashCode();
            }

            if (desserializedChannel.ChannelType.HasValue)
            {
                genreInfo.T_channelType = desserializedChannel.ChannelType.Value;
            }
            else
            {
                //As per Channel key for Airtel Tamil
                if (desserializedChannel.SatelliteName != null &&
                    GetSatelliteID(desserializedChannel.SatelliteName) == 61 &&
                    StaticMembers.Region.Equals("ASIA") &&
                    StaticMembers.TVModelName.Contains("AE692"))
                {
                    genreInfo.T_channelType =
                        (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIRTEL");
                }
                else
                {
                    genreInfo.T_channelType = FindChannelType(antenaType, tuneType);
                }
            }

            if (desserializedChannel.RefCount.HasValue)
            {
                genreInfo.T_refCount = desserializedChannel.RefCount.Value;
            }
            else
            {
                genreInfo.T_refCount = 0x01;
            }


            if (desserializedChannel.PTC.HasValue)
            {
                genreInfo.T_ptc = (ushort)desserializedChannel.PTC.Value;
            }


            if (desserializedChannel.LCN.HasValue)
            {
                genreInfo.T_Dummy = (ushort)desserializedChannel.LCN.Value;
            }
            else
            {
                genreInfo.T_Dummy = 0x00;
            }

            if (desserializedChannel.SatelliteName != null &&
                GetSatelliteID(desserializedChannel.SatelliteName) == 61 &&
                StaticMembers.Region.Equals("ASIA") &&
                StaticMembers.TVModelName.Contains("AE692"))
            {
                // Both values were already aligned by AddtoChannelList, so with ProgramNumber 50
                // T_Dummy is 50. Without a ProgramNumber, T_Dummy is the MajorNumber written back
                // there.
                genreInfo.T_Dummy = (ushort)(desserializedChannel.ProgramNumber.HasValue ? desserializedChannel.ProgramNumber : desserializedChannel.MajorNumber);
                if (desserializedChannel.LCN.HasValue)
                {
                    genreInfo.T_TTPN = (ushort)desserializedChannel.LCN.Value;
                }
            }

            list_GenreChannel.Add(genreInfo);
        }

        /// <summary>
        /// Populate GenreList for IP 2015
        /// </summary>
        /// <param name="desserializedChannel"></param>
        /// <param name="antenaType"></param>
        /// <param name="tuneType"></param>
        private void PopulateIPGenreTVList(HotelBackendTool.Entity.TVConfig.Channel desserializedChannel,
            EAntennaType antenaType, ETunerType tuneType)
        {
            // Builds the genre record for IP channels on the base year path; it reads neither
            // ServiceID nor ChannelType.
            GenreTv genreInfo = new GenreTv();

            if (desserializedChannel.Genre.HasValue)
            {
                genreInfo.T_Genre = desserializedChannel.Genre.Value;
            }

            if (desserializedChannel.Countries != null && desserializedChannel.Countries.Country.Count > 0)
            {
                // Packed from the front like the 2016 rule but with 20 slots, and here 255 is kept
                // while other ids above 19 are dropped: ids 2, 30 and 255 give 2,255 followed by
                // 18 slots of 0xFF.
                byte[] countryList = new byte[20];
                int index = 0;
                for (int i = 0; i < 20; i++)
                    countryList[index++] = 0xFF;

                index = 0;
                foreach (Country country in desserializedChannel.Countries.Country)
                {
                    int iCountryId = int.Parse(country.CountryId.ToString());
                    if (iCountryId > 19 && iCountryId != 255)
                        continue;

                    countryList[index++] = Convert.ToByte(country.CountryId.ToString());
                }

                genreInfo.T_countryList = countryList;
            }


            if (desserializedChannel.TransportID.HasValue)
            {
                genreInfo.T_TSId = desserializedChannel.TransportID.Value;
            }
            else
            {
                genreInfo.T_TSId = FindTsId(antenaType, tuneType);
            }


            // On this path, T_TTPN comes only from ProgramNumber; without one, it keeps its
            // default.
            if (desserializedChannel.ProgramNumber.HasValue)
            {
                genreInfo.T_TTPN = (ushort) desserializedChannel.ProgramNumber.Value;
            }

            // Every IP channel on this path gets the fixed value 54, regardless of antenna, tuner
            // or any ChannelType in the source.
            genreInfo.T_channelType = 54;

            if (desserializedChannel.RefCount.HasValue)
            {
                genreInfo.T_refCount = desserializedChannel.RefCount.Value;
            }
            else
            {
                genreInfo.T_refCount = 0x01;
            }


            if (desserializedChannel.PTC.HasValue)
            {
                genreInfo.T_ptc = (ushort) desserializedChannel.PTC.Value;
            }

            // The LCN goes into T_Dummy, defaulting to 0, as in the other builders.
            if (desserializedChannel.LCN.HasValue)
            {
                genreInfo.T_Dummy = (ushort) desserializedChannel.LCN.Value;
            }
            else
            {
                genreInfo.T_Dummy = 0x00;
            }

            // IP records go into the same list_GenreChannel as the non-IP records, in the order
            // EnumerateChannelInfo visits the branches.
            list_GenreChannel.Add(genreInfo);
        }

        #endregion
    }
}
