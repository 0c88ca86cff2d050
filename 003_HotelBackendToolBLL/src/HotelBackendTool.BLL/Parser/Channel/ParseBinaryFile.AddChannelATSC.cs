/*
 * Turns one ChannelInfo into a fixed-layout channel record and appends it to one of this partial
 * class's channel lists, so repeated calls build up the channel tables. StaticMembers.modelType
 * picks the DVB or ATSC record layouts, ch.tunerType picks an analog, digital or external-source
 * record, and ch.antennaType picks the target list. Fields that ch leaves empty fall back to fixed
 * values or to the record's default. Satellite channels also copy their computed ptc into a
 * matching list_GenreChannel entry, so that entry must already be in the list when the channel is
 * added. Exceptions are turned into TVAppException messages, and a call that completes returns
 * true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using System.Globalization;
namespace HotelBackendTool.BLL.Parser.Channel
{
    partial class ParseBinaryFile
    {
        /// <summary>
        /// Each call builds at most one record. An unrecognised modelType or tunerType, or an
        /// antennaType that the chosen branch does not handle, adds no channel record and still
        /// returns true. Some paths also write back into ch: number is set from programNumber, and
        /// the DVB source path zeroes ptcNumber and programNumber.
        /// </summary>
        public bool AddChannel(ChannelInfo ch)
        {
            // Holds the name that SetExtSource returns for ch.extName. Only the two Source
            // branches fill it, where it completes the SOURCE_TYPE_ lookup key.
            string ExtName = string.Empty;
            // Every read of ch runs inside this try, so null, parse and argument failures in any
            // branch reach the catch below and come out as TVAppException messages.
            try
            {
                // The model family is matched by exact, case-sensitive string equality, so a value
                // such as "dvb" matches neither branch and nothing is built. A null modelType
                // throws NullReferenceException, which the catch reports as missing parameters.
                if (StaticMembers.modelType.Equals("DVB"))
                {
                    // ch.tunerType and ch.antennaType hold numbers, so each test compares them
                    // with the hash code of an enum member rather than with the enum value itself.
                    // The same pattern is used for every branch in this method.
                    if (ch.tunerType == ETunerType.Analog.GetHashCode())
                    {
                        TTAnalogMemoryItemDVB t_analog_member_mem;
                        // Each field that is not assigned below keeps its default value, so
                        // optional properties left empty on ch give predictable values in the
                        // stored record.
                        t_analog_member_mem = default(TTAnalogMemoryItemDVB);
                        // A null antennaType becomes 0 through GetValueOrDefault before it is
                        // narrowed to a byte.
                        t_analog_member_mem.t_antenna = (byte)ch.antennaType.GetValueOrDefault();
                        t_analog_member_mem.t_definedResolution = 255;
                        t_analog_member_mem.t_eliminate = 0;
                        t_analog_member_mem.t_exist = 1;
                        t_analog_member_mem.t_favorite = ch.favorite.GetValueOrDefault();
                        t_analog_member_mem.t_locked = 0;
                        t_analog_member_mem.t_lockedEndTime = 0;
                        t_analog_member_mem.t_remember = 1;
                        t_analog_member_mem.t_serviceStatus = 0;
                        t_analog_member_mem.t_serviceType = 255;
                        // Each record gets its own five-slot favourites-order array, all zeros, so
                        // records never share one array instance.
                        t_analog_member_mem.t_favoritesOrder = new int[5];
                        for (int i = 0; i < 5; i++)
                        {
                            t_analog_member_mem.t_favoritesOrder[i] = 0;
                        }

                        if (ch.dummyChar2 != null) { t_analog_member_mem.t_dummy_char2 = ch.dummyChar2.Value; }
                        else t_analog_member_mem.t_dummy_char2 = 0;

                        // Analog DVB records fall back to a fixed modulation mode of 6 when
                        // ch.modulation is unset. The digital paths instead leave the mode at its
                        // default.
                        if (ch.modulation != null) t_analog_member_mem.t_modulationMode = ch.modulation.Value;
                        else t_analog_member_mem.t_modulationMode = 6;

                        // The name is converted by ChangeChannelstringtounicode, and t_length is
                        // the length of the converted string rather than of the raw input. A null
                        // or empty name leaves both fields at their defaults at this point.
                        if (!string.IsNullOrEmpty(ch.channelName))
                        {
                            t_analog_member_mem.t_channelName = ChangeChannelstringtounicode(ch.channelName);
                            t_analog_member_mem.t_length = (ushort)t_analog_member_mem.t_channelName.Length;
                        }
                        // The colour and sound systems are copied only when present and otherwise
                        // stay at their defaults.
                        if (ch.colorSystem != null) t_analog_member_mem.t_colorSystem = ch.colorSystem.Value;
                        if (ch.soundSystem != null) t_analog_member_mem.t_soundSystem = ch.soundSystem.Value;
                        // Parsing uses the invariant culture, so "471.25" gives 471.25 even where
                        // the current culture writes decimals with a comma. Text that is not a
                        // number raises FormatException, which the catch reports as "Please check
                        // the parameters."
                        if (!string.IsNullOrEmpty(ch.frequency)) t_analog_member_mem.t_frequency = float.Parse(ch.frequency, CultureInfo.InvariantCulture);

                        if (ch.programNumber != null)
                        {
                            // The int is narrowed to 16 bits. Without overflow checking, a
                            // programNumber of 65537 would be stored as 1.
                            t_analog_member_mem.t_programNumber = (ushort)ch.programNumber;
                        }
                        if (t_analog_member_mem.t_ptc == 0)
                        {
                            if (ch.ptcNumber != null)
                            {
                                // The cast to byte keeps only the low eight bits. Without overflow
                                // checking, a ptcNumber of 300 would be stored as 44.
                                t_analog_member_mem.t_ptc = (byte)ch.ptcNumber;
                            }
                            // The name is assigned again here. A non-null name is converted as
                            // above, and a null name becomes an empty string, while t_length keeps
                            // the value set earlier.
                            t_analog_member_mem.t_channelName = ch.channelName != null ? ChangeChannelstringtounicode(ch.channelName) : string.Empty;
                        }
                        // byte.Parse uses the current culture and accepts 0 to 255. "abc" raises
                        // FormatException and gets the generic message. "300" raises
                        // OverflowException, which none of the specific catch branches handle, so
                        // it propagates unchanged.
                        if (!string.IsNullOrEmpty(ch.programType)) t_analog_member_mem.t_hotelProgramType = byte.Parse(ch.programType);

                        // ch.number takes programNumber as it is, including null. This happens
                        // before the antenna check, so it also happens for records that are then
                        // dropped.
                        ch.number = ch.programNumber;

                        // The record reaches a list only for Air or Cable. Any other antennaType
                        // builds the record and then discards it.
                        if (ch.antennaType == EAntennaType.Air.GetHashCode())
                            list_for_ui_AirA.Add(t_analog_member_mem);
                        else if (ch.antennaType == EAntennaType.Cable.GetHashCode())
                            list_for_ui_CableA.Add(t_analog_member_mem);

                    }
                    else if (ch.tunerType == ETunerType.Digital.GetHashCode())
                    {
                        // Air and Cable share one terrestrial and cable record layout. Satellite
                        // and IPTV have their own branches below, and these are tested in order,
                        // so the narrower satellite test must stay ahead of the general satellite
                        // one.
                        if (ch.antennaType == EAntennaType.Air.GetHashCode() || ch.antennaType == EAntennaType.Cable.GetHashCode())
                        {
                            ACTTDigitalMemoryItemDVB t_atsc_digital_member_mem;
                            t_atsc_digital_member_mem = default(ACTTDigitalMemoryItemDVB);

                            if (ch.videoPid != null)
                            {
                                t_atsc_digital_member_mem.t_videoPid = (ushort)ch.videoPid;
                            }
                            if (ch.originNetId != null)
                            {
                                t_atsc_digital_member_mem.t_originNetId = (ushort)ch.originNetId;
                            }
                            else
                            {
                                // When the IDs are absent, the two fallbacks differ: originNetId
                                // becomes 65535, while networkId becomes 0.
                                t_atsc_digital_member_mem.t_originNetId = 65535;
                            }
                            if (ch.networkId != null)
                            {
                                t_atsc_digital_member_mem.t_networkId = (ushort)ch.networkId;
                            }
                            else
                            {
                                t_atsc_digital_member_mem.t_networkId = 0;
                            }
                            // Resolution, refresh rate, region, satellite id, lock times and
                            // similar fields are fixed constants on this path. Setting the
                            // matching properties on ch, such as horizontalRes or verticalRes, has
                            // no effect for Air or Cable digital records.
                            t_atsc_digital_member_mem.t_verticalRes = 65535;
                            t_atsc_digital_member_mem.t_serviceType = 1;
                            t_atsc_digital_member_mem.t_adultService = 0;
                            // The antenna byte comes from ch, so it is 0 only if antennaType were
                            // null. That cannot happen here, because the branch test requires Air
                            // or Cable.
                            t_atsc_digital_member_mem.t_antenna = (byte)ch.antennaType.GetValueOrDefault();
                            t_atsc_digital_member_mem.t_bHDSimulcast = 0;
                            t_atsc_digital_member_mem.t_definedResolution = 65535;
                            t_atsc_digital_member_mem.t_dvbt_hierarchyPriority = 1;
                            t_atsc_digital_member_mem.t_eliminate = 0;
                            t_atsc_digital_member_mem.t_exist = 1;
                            t_atsc_digital_member_mem.t_favorite = ch.favorite.GetValueOrDefault();
                            t_atsc_digital_member_mem.t_fsatId = 65535;
                            t_atsc_digital_member_mem.t_hdSimulcastLcn = 65535;
                            // ch.hidden drives both t_hidden and t_hideGuide, so the two flags
                            // always carry the same value on this path.
                            t_atsc_digital_member_mem.t_hidden = ch.hidden;
                            t_atsc_digital_member_mem.t_hideGuide = ch.hidden;
                            t_atsc_digital_member_mem.t_horizontalRes = 65535;
                            // A missing LCN is stored as 65535. A present one is narrowed to 16
                            // bits, so without overflow checking 65536 would wrap to 0.
                            if (ch.LCN != null)
                            {
                                t_atsc_digital_member_mem.t_lcn = (ushort)ch.LCN.Value;
                            }
                            else
                                t_atsc_digital_member_mem.t_lcn = 65535;
                            t_atsc_digital_member_mem.t_locked = 0;
                            t_atsc_digital_member_mem.t_lockedEndTime = 0;
                            t_atsc_digital_member_mem.t_lockedStartTime = 0;
                            t_atsc_digital_member_mem.t_multiChannelLangCode = 0;
                            t_atsc_digital_member_mem.t_multiChannelName = null;
                            t_atsc_digital_member_mem.t_numericSelect = 1;
                            // PCR, scrambled flag and transport stream id all fall back to 0 when
                            // unset. This differs from the ATSC digital record, where a missing
                            // transportStreamId becomes -1.
                            if (ch.pcr != null)
                            {
                                t_atsc_digital_member_mem.t_pcr = (ushort)ch.pcr;
                            }
                            else
                            {
                                t_atsc_digital_member_mem.t_pcr = 0;
                            }
                            t_atsc_digital_member_mem.t_providerNameIndex = 0;
                            t_atsc_digital_member_mem.t_refreshRate = 255;
                            t_atsc_digital_member_mem.t_regionId = 65535;
                            t_atsc_digital_member_mem.t_remember = 1;
                            // t_satelliteId receives -1, so it is a signed field and its width
                            // matters if the record layout changes.
                            t_atsc_digital_member_mem.t_satelliteId = -1;
                            if (ch.scrambled != null)
                            {
                                t_atsc_digital_member_mem.t_scrambled = (byte)ch.scrambled;
                            }
                            else
                            {
                                t_atsc_digital_member_mem.t_scrambled = 0;
                            }
                            t_atsc_digital_member_mem.t_serviceMark = 0;
                            t_atsc_digital_member_mem.t_shortServiceName = null;
                            if (ch.transportStreamId != null)
                            {
                                t_atsc_digital_member_mem.t_transportStreamId = ch.transportStreamId.Value;
                            }
                            else
                                t_atsc_digital_member_mem.t_transportStreamId = 0;
                            // The five favourites-order slots start at zero, as for every other
                            // record type in this method.
                            t_atsc_digital_member_mem.t_favoritesOrder = new int[5];
                            for (int i = 0; i < 5; i++)
                            {
                                t_atsc_digital_member_mem.t_favoritesOrder[i] = 0;
                            }

                            // The channel type comes from a per-year lookup keyed by
                            // StaticMembers.Year. Air uses CHANNEL_TYPE_DTV, and the only other
                            // antenna that can reach this point, Cable, uses CHANNEL_TYPE_CDTV.
                            // The result is narrowed to a byte.
                            if (ch.antennaType == EAntennaType.Air.GetHashCode())
                            {
                                t_atsc_digital_member_mem.t_type = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV");
                            }
                            else
                            {
                                t_atsc_digital_member_mem.t_type = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV");
                            }
                            // Digital names are stored as given, without
                            // ChangeChannelstringtounicode. The same assignment is repeated
                            // further down with the same result.
                            t_atsc_digital_member_mem.t_channelName = ch.channelName != null ? ch.channelName : string.Empty;
                            if (ch.bandwidth != null)
                            {
                                t_atsc_digital_member_mem.t_bandwidth = (byte)ch.bandwidth;
                            }
                            // A null symbolRate throws at this test and is reported as a missing
                            // parameter. An empty one leaves t_symbolRate at its default. A value
                            // above 65535, for example "70000", raises OverflowException in
                            // ushort.Parse and propagates unchanged.
                            if (!ch.symbolRate.Equals(""))
                            {
                                t_atsc_digital_member_mem.t_symbolRate = ushort.Parse(ch.symbolRate);
                            }
                            // The frequency is parsed with the invariant culture, as in the analog
                            // branch, so a decimal point is always expected.
                            if (!string.IsNullOrEmpty(ch.frequency)) t_atsc_digital_member_mem.t_frequency = float.Parse(ch.frequency, CultureInfo.InvariantCulture);

                            if (ch.programNumber != null)
                            {
                                t_atsc_digital_member_mem.t_programNumber = (ushort)ch.programNumber;
                            }
                            if (ch.serviceId != null)
                            {
                                t_atsc_digital_member_mem.t_serviceId = (ushort)ch.serviceId;
                            }
                            // Modulation is copied only when present. Otherwise the mode stays at
                            // its default, unlike the analog fallback of 6.
                            if (ch.modulation != null) t_atsc_digital_member_mem.t_modulationMode = ch.modulation.GetValueOrDefault();
                            if (!string.IsNullOrEmpty(ch.programType)) t_atsc_digital_member_mem.t_hotelProgramType = byte.Parse(ch.programType);
                            // plpid is text. Only a non-null, non-empty value is converted, so "0"
                            // gives 0 and a blank value leaves t_dvbt_PLP_Id at its default.
                            // Non-numeric text raises FormatException.
                            if (ch.plpid != null && ch.plpid != String.Empty)
                                t_atsc_digital_member_mem.t_dvbt_PLP_Id = Convert.ToInt32(ch.plpid);
                            // Here ptcNumber is narrowed to ushort, not byte as in the analog
                            // record, so values up to 65535 are kept intact.
                            if (ch.ptcNumber != null) t_atsc_digital_member_mem.t_ptc = (ushort)ch.ptcNumber;
                            t_atsc_digital_member_mem.t_channelName = ch.channelName != null ? ch.channelName : string.Empty;
                            // Unlike the analog path, ch.number is overwritten only when
                            // programNumber is present.
                            if (ch.programNumber != null) ch.number = ch.programNumber.Value;
                            if (ch.antennaType == EAntennaType.Air.GetHashCode())
                            {
                                list_for_ui_AirD.Add(t_atsc_digital_member_mem);
                            }
                            else if (ch.antennaType == EAntennaType.Cable.GetHashCode())
                            {
                                list_for_ui_CableD.Add(t_atsc_digital_member_mem);
                            }
                        }
                        else if (ch.antennaType == EAntennaType.Sat.GetHashCode() && ch.satelliteName == DVBParser.GetSatelliteName(61) && StaticMembers.Region.Equals("ASIA") && StaticMembers.TVModelName.Contains("AE692"))
                        {
                            // This satellite branch applies only when the satellite name equals
                            // DVBParser.GetSatelliteName(61), the region is exactly "ASIA" and the
                            // model name contains "AE692". Every other satellite channel falls
                            // through to the general branch below. Compared with that branch, it
                            // differs in its ptc calculation, LCN fallback, t_major, final channel
                            // type and genre match key. A null Region or TVModelName throws and is
                            // reported as missing parameters.
                            TTDigitalMemoryItemSat t_atsc_digital_member_mem_sat;
                            t_atsc_digital_member_mem_sat = default(TTDigitalMemoryItemSat);
                            // The antenna byte is fixed at 3 for satellite records, whatever
                            // ch.antennaType holds.
                            t_atsc_digital_member_mem_sat.t_antenna = 3;
                            // Both of these are placeholders. definedResolution below replaces the
                            // 255, and t_type is overwritten twice more by the per-year lookups.
                            t_atsc_digital_member_mem_sat.t_definedResolution = 255;
                            t_atsc_digital_member_mem_sat.t_type = 0;
                            t_atsc_digital_member_mem_sat.t_eliminate = 0;
                            t_atsc_digital_member_mem_sat.t_exist = 1;
                            t_atsc_digital_member_mem_sat.t_favorite = ch.favorite.GetValueOrDefault();
                            if (ch.horizontalRes != null)
                            {
                                t_atsc_digital_member_mem_sat.t_horizontalRes = (ushort)ch.horizontalRes.Value;
                            }
                            else
                                t_atsc_digital_member_mem_sat.t_horizontalRes = 65535;
                            if (ch.verticalRes != null)
                            {
                                t_atsc_digital_member_mem_sat.t_verticalRes = (ushort)ch.verticalRes.Value;
                            }
                            else
                                t_atsc_digital_member_mem_sat.t_verticalRes = 65535;
                            if (ch.videoEncodeType != null)
                                t_atsc_digital_member_mem_sat.t_videoEncodeType = ch.videoEncodeType.Value;
                            else
                                t_atsc_digital_member_mem_sat.t_videoEncodeType = 0;
                            if (ch.definedResolution != null)
                                t_atsc_digital_member_mem_sat.t_definedResolution = ch.definedResolution.Value;
                            else
                                t_atsc_digital_member_mem_sat.t_definedResolution = 0;
                            t_atsc_digital_member_mem_sat.t_locked = 0;
                            // t_networkId is 65535 on every satellite record. A missing
                            // originNetId becomes 0 here, the reverse of the terrestrial
                            // fallbacks.
                            t_atsc_digital_member_mem_sat.t_networkId = 65535;
                            if (ch.originNetId != null)
                            {
                                t_atsc_digital_member_mem_sat.t_originNetId = (ushort)ch.originNetId;
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_originNetId = 0;
                            }
                            if (ch.pcr != null)
                            {
                                t_atsc_digital_member_mem_sat.t_pcr = (ushort)ch.pcr;
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_pcr = 0;
                            }
                            t_atsc_digital_member_mem_sat.t_refreshRate = 255;
                            t_atsc_digital_member_mem_sat.t_remember = 1;
                            // Satellite records store t_scrambled as 0 and do not read
                            // ch.scrambled.
                            t_atsc_digital_member_mem_sat.t_scrambled = 0;
                            if (ch.serviceType != null)
                            {
                                // Convert.ToByte throws OverflowException for values outside 0 to
                                // 255, and that exception passes through the catch unchanged.
                                t_atsc_digital_member_mem_sat.t_serviceType = Convert.ToByte(ch.serviceType);
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_serviceType = 1;
                            }
                            if (ch.ProviderIndex != null)
                            {
                                t_atsc_digital_member_mem_sat.t_providerNameIndex = (byte)ch.ProviderIndex;
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_providerNameIndex = 0;
                            }
                            if (ch.satelliteProgType != null)
                            {
                                // satelliteProgType sets t_hotelProgramType first, and a non-empty
                                // programType parsed further down overrides it, so programType
                                // wins when both are given. Without satelliteProgType,
                                // t_dummy_char is zeroed instead.
                                t_atsc_digital_member_mem_sat.t_hotelProgramType = Convert.ToByte(ch.satelliteProgType);

                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_char = 0;
                            }
                            if (ch.dummyShort != null)
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_short = Convert.ToInt32(ch.dummyShort);

                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_short = 0;
                            }
                            if (ch.dummyShort1 != null)
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_short1 = Convert.ToInt32(ch.dummyShort1);

                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_short1 = 0;
                            }
                            if (ch.transportStreamId != null)
                            {
                                t_atsc_digital_member_mem_sat.t_transportStreamId = Convert.ToInt32(ch.transportStreamId);

                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_transportStreamId = 0;
                            }
                            String sh = DVBParser.GetSatelliteName(61);
                            // This SDTV type is provisional on this branch, because the lookup
                            // just before the list add replaces it.
                            t_atsc_digital_member_mem_sat.t_type = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_SDTV");
                            if (ch.videoPid != null)
                            {
                                t_atsc_digital_member_mem_sat.t_videoPid = (ushort)ch.videoPid;
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_videoPid = 0;
                            }
                            t_atsc_digital_member_mem_sat.t_favoritesOrder = new int[5];
                            for (int j = 0; j < 5; j++)
                            {
                                t_atsc_digital_member_mem_sat.t_favoritesOrder[j] = 0;
                            }
                            // The five favourites-order slots stay zero, and the name is stored
                            // unconverted, as on the terrestrial digital path.
                            t_atsc_digital_member_mem_sat.t_channelName = ch.channelName != null ? ch.channelName : string.Empty;
                            if (ch.programNumber != null)
                            {
                                t_atsc_digital_member_mem_sat.t_programNumber = (ushort)ch.programNumber;
                            }
                            if (ch.serviceId != null)
                            {
                                t_atsc_digital_member_mem_sat.t_serviceId = (ushort)ch.serviceId;
                            }
                            if (ch.modulation != null) t_atsc_digital_member_mem_sat.t_modulationMode = ch.modulation.GetValueOrDefault();
                            // Symbol rate and frequency use int.Parse with the current culture.
                            // The frequency is multiplied by 1000, so "11470" is stored as
                            // 11470000. A decimal value such as "11470.5" raises FormatException,
                            // and a product beyond the int range wraps unless overflow checking is
                            // on.
                            if (!string.IsNullOrEmpty(ch.symbolRate)) t_atsc_digital_member_mem_sat.t_symbolRate = int.Parse(ch.symbolRate);
                            t_atsc_digital_member_mem_sat.t_sSatelliteName = ch.satelliteName;
                            if (!string.IsNullOrEmpty(ch.frequency)) t_atsc_digital_member_mem_sat.t_transponderFreq = int.Parse(ch.frequency) * 1000;
                            if (ch.satelliteFEC != null) t_atsc_digital_member_mem_sat.t_fec = (byte)ch.satelliteFEC;
                            if (ch.polarization != null) t_atsc_digital_member_mem_sat.t_pol = ch.polarization.GetValueOrDefault();
                            t_atsc_digital_member_mem_sat.t_sSrvProName = ch.svcProvider;
                            if (!string.IsNullOrEmpty(ch.programType)) t_atsc_digital_member_mem_sat.t_hotelProgramType = byte.Parse(ch.programType);
                            // GetPtc_TransponderAirtel receives the record as built so far, so
                            // this call must stay after the transponder fields above are assigned.
                            // Moved earlier, it would see defaults in place of frequency, symbol
                            // rate, polarization and satellite name.
                            t_atsc_digital_member_mem_sat.t_ptc = (ushort)GetPtc_TransponderAirtel(t_atsc_digital_member_mem_sat);
                            ch.number = ch.programNumber;
                            if (ch.programNumber != null)
                            {
                                // Only this satellite branch fills t_major, and it takes the value
                                // from programNumber.
                                t_atsc_digital_member_mem_sat.t_major = (ushort)ch.programNumber.Value;
                            }
                            // These three properties are read with .Value and no presence check,
                            // so this branch needs dpServiceTheme, scrambledInPMT and
                            // serviceStatus set on ch. If one is missing, the resulting exception
                            // is not one the catch maps.
                            t_atsc_digital_member_mem_sat.t_dpServiceTheme = ch.dpServiceTheme.Value;
                            t_atsc_digital_member_mem_sat.t_scrambledInPMT = ch.scrambledInPMT.Value;
                            t_atsc_digital_member_mem_sat.t_serviceStatus = ch.serviceStatus.Value;
                            // The genre array has MAX_CHANNEL_GENRE_COUNT slots. ch.channelGenre
                            // must hold at least that many entries, and null entries leave their
                            // slot at 0.
                            t_atsc_digital_member_mem_sat.t_channelGenre = new int[MAX_CHANNEL_GENRE_COUNT];
                            for (int j = 0; j < MAX_CHANNEL_GENRE_COUNT; j++)
                            {
                                if (ch.channelGenre[j] != null)
                                {
                                    t_atsc_digital_member_mem_sat.t_channelGenre[j] = ch.channelGenre[j].Value;
                                }
                            }
                            // The LCN falls back to programNumber when LCN is unset. For example,
                            // LCN null and programNumber 105 give t_lcn 105. When both are null,
                            // t_lcn keeps its default.
                            int? chnlLCN = (ch.LCN == null) ? ch.programNumber : ch.LCN;
                            if (chnlLCN != null)
                            {
                                t_atsc_digital_member_mem_sat.t_lcn = (ushort)chnlLCN;
                            }

                            // This is the final channel type. It must be assigned before the genre
                            // search below, because that search matches entries on t_type.
                            t_atsc_digital_member_mem_sat.t_type = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIRTEL");
                            // The record is added before the genre update, so a failure in that
                            // update cannot keep the channel out of list_for_ui_Sat.
                            list_for_ui_Sat.Add(t_atsc_digital_member_mem_sat);
                            // Any exception from the genre update is swallowed here, so it never
                            // reaches the outer catch and the call still returns true.
                            try
                            {
                                // The search runs from the end and stops at the first hit, so when
                                // several entries share the key only the last one in the list gets
                                // the ptc. For example, with matches at indices 2 and 7, only
                                // index 7 is updated. An empty list leaves nothing to update.
                                for (int l = list_GenreChannel.Count() - 1; l >= 0; l--)
                                {
                                    // On this branch, entries are keyed on the record's LCN
                                    // together with its final channel type.
                                    if (((list_GenreChannel[l].T_TTPN.Equals(t_atsc_digital_member_mem_sat.t_lcn)) && (list_GenreChannel[l].T_channelType.Equals(t_atsc_digital_member_mem_sat.t_type))))
                                    {
                                        // The entry is read out, updated, and put back in its
                                        // place. Inserting at l shifts the old entry to l + 1,
                                        // which RemoveAt then drops, so the list keeps its length
                                        // and order.
                                        GenreTv genretv = list_GenreChannel[l];
                                        genretv.T_ptc = t_atsc_digital_member_mem_sat.t_ptc;
                                        list_GenreChannel.Insert(l, genretv);
                                        list_GenreChannel.RemoveAt(l + 1);
                                        break;
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        else if (ch.antennaType == EAntennaType.Sat.GetHashCode())
                        {
                            // This is the general satellite branch. It fills the same record
                            // layout with the same field rules as the branch above, but the ptc
                            // comes from GetPtc_Transponder, the type stays at the SDTV lookup,
                            // t_lcn and t_major are not set, and genre entries are matched on
                            // service id.
                            TTDigitalMemoryItemSat t_atsc_digital_member_mem_sat;
                            t_atsc_digital_member_mem_sat = default(TTDigitalMemoryItemSat);
                            t_atsc_digital_member_mem_sat.t_antenna = 3;
                            // As above, the 255 here is replaced by definedResolution or 0, and
                            // t_type is replaced by the SDTV lookup.
                            t_atsc_digital_member_mem_sat.t_definedResolution = 255;
                            t_atsc_digital_member_mem_sat.t_type = 0;
                            t_atsc_digital_member_mem_sat.t_eliminate = 0;
                            t_atsc_digital_member_mem_sat.t_exist = 1;
                            t_atsc_digital_member_mem_sat.t_favorite = ch.favorite.GetValueOrDefault();
                            if (ch.horizontalRes != null)
                            {
                                t_atsc_digital_member_mem_sat.t_horizontalRes = (ushort)ch.horizontalRes.Value;
                            }
                            else
                                t_atsc_digital_member_mem_sat.t_horizontalRes = 65535;
                            if (ch.verticalRes != null)
                            {
                                t_atsc_digital_member_mem_sat.t_verticalRes = (ushort)ch.verticalRes.Value;
                            }
                            else
                                t_atsc_digital_member_mem_sat.t_verticalRes = 65535;
                            if (ch.videoEncodeType != null)
                                t_atsc_digital_member_mem_sat.t_videoEncodeType = ch.videoEncodeType.Value;
                            else
                                t_atsc_digital_member_mem_sat.t_videoEncodeType = 0;
                            if (ch.definedResolution != null)
                                t_atsc_digital_member_mem_sat.t_definedResolution = ch.definedResolution.Value;
                            else
                                t_atsc_digital_member_mem_sat.t_definedResolution = 0;
                            t_atsc_digital_member_mem_sat.t_locked = 0;
                            t_atsc_digital_member_mem_sat.t_networkId = 65535;
                            if (ch.originNetId != null)
                            {
                                t_atsc_digital_member_mem_sat.t_originNetId = (ushort)ch.originNetId;
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_originNetId = 0;
                            }
                            if (ch.pcr != null)
                            {
                                t_atsc_digital_member_mem_sat.t_pcr = (ushort)ch.pcr;
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_pcr = 0;
                            }
                            t_atsc_digital_member_mem_sat.t_refreshRate = 255;
                            t_atsc_digital_member_mem_sat.t_remember = 1;
                            t_atsc_digital_member_mem_sat.t_scrambled = 0;
                            if (ch.serviceType != null)
                            {
                                t_atsc_digital_member_mem_sat.t_serviceType = Convert.ToByte(ch.serviceType);
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_serviceType = 1;
                            }
                            if (ch.ProviderIndex != null)
                            {
                                t_atsc_digital_member_mem_sat.t_providerNameIndex = (byte)ch.ProviderIndex;
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_providerNameIndex = 0;
                            }
                            if (ch.satelliteProgType != null)
                            {
                                // As on the other satellite branch, a non-empty programType parsed
                                // below takes priority over satelliteProgType.
                                t_atsc_digital_member_mem_sat.t_hotelProgramType = Convert.ToByte(ch.satelliteProgType);

                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_char = 0;
                            }
                            if (ch.dummyShort != null)
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_short = Convert.ToInt32(ch.dummyShort);

                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_short = 0;
                            }
                            if (ch.dummyShort1 != null)
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_short1 = Convert.ToInt32(ch.dummyShort1);

                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_dummy_short1 = 0;
                            }
                            if (ch.transportStreamId != null)
                            {
                                t_atsc_digital_member_mem_sat.t_transportStreamId = Convert.ToInt32(ch.transportStreamId);

                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_transportStreamId = 0;
                            }
                            // Here the SDTV lookup is the final channel type, and it is the value
                            // the genre search below matches on.
                            t_atsc_digital_member_mem_sat.t_type = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_SDTV");
                            if (ch.videoPid != null)
                            {
                                t_atsc_digital_member_mem_sat.t_videoPid = (ushort)ch.videoPid;
                            }
                            else
                            {
                                t_atsc_digital_member_mem_sat.t_videoPid = 0;
                            }
                            t_atsc_digital_member_mem_sat.t_favoritesOrder = new int[5];
                            for (int j = 0; j < 5; j++)
                            {
                                t_atsc_digital_member_mem_sat.t_favoritesOrder[j] = 0;
                            }
                            t_atsc_digital_member_mem_sat.t_channelName = ch.channelName != null ? ch.channelName : string.Empty;
                            if (ch.programNumber != null)
                            {
                                t_atsc_digital_member_mem_sat.t_programNumber = (ushort)ch.programNumber;
                            }
                            if (ch.serviceId != null)
                            {
                                t_atsc_digital_member_mem_sat.t_serviceId = (ushort)ch.serviceId;
                            }
                            if (ch.modulation != null) t_atsc_digital_member_mem_sat.t_modulationMode = ch.modulation.GetValueOrDefault();
                            if (!string.IsNullOrEmpty(ch.symbolRate)) t_atsc_digital_member_mem_sat.t_symbolRate = int.Parse(ch.symbolRate);
                            t_atsc_digital_member_mem_sat.t_sSatelliteName = ch.satelliteName;
                            // The frequency is multiplied by 1000 exactly as on the other
                            // satellite branch, so the same parsing limits apply.
                            if (!string.IsNullOrEmpty(ch.frequency)) t_atsc_digital_member_mem_sat.t_transponderFreq = int.Parse(ch.frequency) * 1000;
                            if (ch.satelliteFEC != null) t_atsc_digital_member_mem_sat.t_fec = (byte)ch.satelliteFEC;
                            if (ch.polarization != null) t_atsc_digital_member_mem_sat.t_pol = ch.polarization.GetValueOrDefault();
                            t_atsc_digital_member_mem_sat.t_sSrvProName = ch.svcProvider;
                            if (!string.IsNullOrEmpty(ch.programType)) t_atsc_digital_member_mem_sat.t_hotelProgramType = byte.Parse(ch.programType);
                            // GetPtc_Transponder receives the filled record, so it must stay after
                            // the transponder fields are assigned.
                            t_atsc_digital_member_mem_sat.t_ptc = (ushort)GetPtc_Transponder(t_atsc_digital_member_mem_sat);
                            // ch.number takes programNumber unconditionally here, including null.
                            ch.number = ch.programNumber;
                            list_for_ui_Sat.Add(t_atsc_digital_member_mem_sat);
                            // Genre update failures are swallowed, as on the other satellite
                            // branch. The record has already been added by this point.
                            try
                            {
                                for (int l = list_GenreChannel.Count() - 1; l >= 0; l--)
                                {
                                    // Entries are matched on the record's service id together with
                                    // the SDTV type. A channel without serviceId keeps t_serviceId
                                    // at its default and can only match an entry holding that
                                    // value.
                                    if (((list_GenreChannel[l].T_TTPN.Equals(t_atsc_digital_member_mem_sat.t_serviceId)) && (list_GenreChannel[l].T_channelType.Equals(t_atsc_digital_member_mem_sat.t_type))))
                                    {
                                        GenreTv genretv = list_GenreChannel[l];
                                        genretv.T_ptc = t_atsc_digital_member_mem_sat.t_ptc;
                                        list_GenreChannel.Insert(l, genretv);
                                        list_GenreChannel.RemoveAt(l + 1);
                                        break;
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        else if (ch.antennaType == EAntennaType.IPTV.GetHashCode())
                        {
                            // IPTV channels on DVB models use a separate IP record and list. The
                            // minor number and origin network id are fixed at 0, and a missing
                            // transportStreamId becomes -1.
                            EIPChannelDVB t_ip_member_mem_dvb;
                            t_ip_member_mem_dvb = default(EIPChannelDVB);

                            if (ch.majorNumber != null)
                            {
                                t_ip_member_mem_dvb.t_major = (ushort)ch.majorNumber.Value;
                            }

                            t_ip_member_mem_dvb.t_minor = 0;

                            if (ch.programNumber != null)
                            {
                                t_ip_member_mem_dvb.t_programNumber = (ushort)ch.programNumber;
                            }
                            t_ip_member_mem_dvb.t_originNetId = 0;
                            if (ch.transportStreamId != null)
                            {
                                t_ip_member_mem_dvb.t_transportStreamId = Convert.ToInt32(ch.transportStreamId);
                            }
                            else
                            {
                                t_ip_member_mem_dvb.t_transportStreamId = -1;
                            }
                            t_ip_member_mem_dvb.t_remember = 1;
                            t_ip_member_mem_dvb.t_hidden = ch.hidden;
                            t_ip_member_mem_dvb.t_serviceType = 1;
                            // Modulation mode and t_type are constants for IP records, 21 and 54,
                            // the same as on the ATSC IP path. ch.modulation is not read here.
                            t_ip_member_mem_dvb.t_modulationMode = 21;
                            // On IP records, ch.favorite is stored in t_hotelBank rather than in a
                            // favourite field, and only when present.
                            if (ch.favorite != null) t_ip_member_mem_dvb.t_hotelBank = ch.favorite.Value;
                            t_ip_member_mem_dvb.t_favoritesOrder = new int[5];
                            for (int i = 0; i < 5; i++)
                            {
                                t_ip_member_mem_dvb.t_favoritesOrder[i] = 0;
                            }
                            if (!string.IsNullOrEmpty(ch.url)) t_ip_member_mem_dvb.t_url = ch.url;
                            // t_hotelProgramType is fixed at 1 for IP records, and ch.programType
                            // is ignored.
                            t_ip_member_mem_dvb.t_hotelProgramType = 1;
                            t_ip_member_mem_dvb.t_exist = 1;
                            t_ip_member_mem_dvb.t_channelName = ch.channelName != null ? ch.channelName : string.Empty;
                            if (ch.ptcNumber != null)
                            {
                                t_ip_member_mem_dvb.t_ptc = (ushort)ch.ptcNumber.Value;
                            }
                            // When present, the program guide value is carried in the pad2 field.
                            if (ch.programGuide != null) t_ip_member_mem_dvb.pad2 = ch.programGuide.Value;
                            t_ip_member_mem_dvb.t_type = 54;
                            list_for_ui_CableIPChannelsDVB.Add(t_ip_member_mem_dvb);
                        }
                    }
                    else if (ch.tunerType == ETunerType.Source.GetHashCode())
                    {

                        // External sources get a record whose ptc and program number both come
                        // from the per-year SOURCE_TYPE_ lookup, keyed by the name SetExtSource
                        // returns for ch.extName.
                        TTExtSourceMemoryItem t_extusbsource_member_mem;
                        t_extusbsource_member_mem = default(TTExtSourceMemoryItem);

                        t_extusbsource_member_mem.t_eliminate = 0;
                        t_extusbsource_member_mem.t_exist = 1;
                        t_extusbsource_member_mem.t_remembered = 1;
                        t_extusbsource_member_mem.t_dummy_char = 0;
                        t_extusbsource_member_mem.t_favoritesOrder = new int[5];
                        for (int i = 0; i < 5; i++) t_extusbsource_member_mem.t_favoritesOrder[i] = 0;
                        t_extusbsource_member_mem.t_favorite = ch.favorite.GetValueOrDefault();
                        // Source names go through ChangeChannelstringtounicode, like analog names.
                        // A null name becomes an empty string.
                        t_extusbsource_member_mem.t_channelName = ch.channelName != null ? ChangeChannelstringtounicode(ch.channelName) : string.Empty;
                        ExtName = SetExtSource(ch.extName);
                        // The lookup result is turned into a number with GetHashCode and narrowed
                        // to ushort. For an integer result, this is the value itself.
                        t_extusbsource_member_mem.t_ptc = (ushort)GetValFrmChnlSrcAsPerYear(StaticMembers.Year, "SOURCE_TYPE_" + ExtName).GetHashCode();
                        // The program number copies the source-derived ptc, so both fields carry
                        // the same value on this path.
                        t_extusbsource_member_mem.t_programNumber = t_extusbsource_member_mem.t_ptc;
                        if (ch.majorNumber != null)
                        {
                            t_extusbsource_member_mem.t_major = (ushort)ch.majorNumber;
                        }
                        // t_type is 20 for Air and 21 for any other antenna, but only Air and
                        // Cable records are added to a list below.
                        if (ch.antennaType == EAntennaType.Air.GetHashCode())
                        {
                            t_extusbsource_member_mem.t_type = 20;
                        }
                        else
                        {
                            t_extusbsource_member_mem.t_type = 21;
                        }

                        if (ch.antennaType == EAntennaType.Air.GetHashCode())
                        {
                            list_for_ui_AirEx.Add(t_extusbsource_member_mem);
                        }
                        else if (ch.antennaType == EAntennaType.Cable.GetHashCode())
                        {
                            list_for_ui_CableEx.Add(t_extusbsource_member_mem);
                        }
                        // After the record is built, the DVB source path resets ch.ptcNumber and
                        // ch.programNumber to 0. It never reads ptcNumber and leaves ch.number
                        // untouched.
                        ch.ptcNumber = 0;
                        ch.programNumber = 0;
                    }
                }
                else if (StaticMembers.modelType.Equals("ATSC"))
                {
                    if (ch.tunerType == ETunerType.Analog.GetHashCode())
                    {
                        // ATSC analog records carry a RoomType, and each room type seen is
                        // collected once in roomTypeList. That collection is skipped when
                        // roomTypeList is null.
                        TTAnalogMemoryItemATSC T_analog_member_mem;
                        T_analog_member_mem = default(TTAnalogMemoryItemATSC);
                        if (ch.roomType != null)
                        {
                            T_analog_member_mem.RoomType = Convert.ToInt32(ch.roomType.Value);
                        }

                        // Checking Contains before Add keeps roomTypeList free of duplicates. A
                        // channel without roomType contributes the record's default RoomType. The
                        // list is updated even if the record is later dropped for a non-Air,
                        // non-Cable antenna.
                        if (roomTypeList != null && !roomTypeList.Contains(T_analog_member_mem.RoomType))
                        {
                            roomTypeList.Add(T_analog_member_mem.RoomType);
                        }

                        // Modulation, colour, sound and frequency are all set to zero for ATSC
                        // analog records, so those properties on ch are ignored.
                        T_analog_member_mem.t_exist = 1;
                        T_analog_member_mem.t_remember = 1;
                        T_analog_member_mem.t_eliminate = 0;
                        T_analog_member_mem.t_locked = 0;
                        T_analog_member_mem.t_length = 0;
                        T_analog_member_mem.t_modulationMode = 0;
                        T_analog_member_mem.t_dummy_short = 0;
                        T_analog_member_mem.t_colorSystem = 0;
                        T_analog_member_mem.t_soundSystem = 0;
                        T_analog_member_mem.t_frequency = 0;
                        T_analog_member_mem.t_favorite = ch.favorite.GetValueOrDefault();
                        T_analog_member_mem.t_favoritesOrder = new int[5];
                        for (int i = 0; i < 5; i++)
                        {
                            T_analog_member_mem.t_favoritesOrder[i] = 0;
                        }


                        // The record's program number is fixed at 0, even though ch.number still
                        // takes ch.programNumber below.
                        T_analog_member_mem.t_programNumber = 0;
                        T_analog_member_mem.t_channelName = ch.channelName != null ? ChangeChannelstringtounicode(ch.channelName) : string.Empty;

                        // The ptc is narrowed to a byte here, and the same assignment is repeated
                        // further down with the same value.
                        if (ch.ptcNumber != null)
                        {
                            T_analog_member_mem.t_ptc = (byte)ch.ptcNumber;
                        }
                        if (!string.IsNullOrEmpty(ch.programType)) T_analog_member_mem.t_hotelProgramType = byte.Parse(ch.programType);

                        if (ch.majorNumber != null)
                        {
                            T_analog_member_mem.t_majorNumber = (ushort)ch.majorNumber;
                        }

                        // RoomType is assigned again from ch.roomType. This happens after
                        // roomTypeList was updated, so the list used the earlier conversion of the
                        // same value.
                        if (ch.roomType != null)
                        {
                            T_analog_member_mem.RoomType = ch.roomType.GetValueOrDefault();
                        }

                        // ch.number changes only when programNumber is present.
                        if (ch.programNumber != null) ch.number = ch.programNumber.GetValueOrDefault();
                        if (ch.ptcNumber != null)
                        {
                            T_analog_member_mem.t_ptc = (byte)ch.ptcNumber;
                        }

                        if (ch.antennaType == EAntennaType.Air.GetHashCode())
                        {
                            List_AirAnalog_ATSC_UI.Add(T_analog_member_mem);
                        }
                        else if (ch.antennaType == EAntennaType.Cable.GetHashCode())
                        {
                            List_CableAnalog_ATSC_UI.Add(T_analog_member_mem);
                        }
                    }
                    else if (ch.tunerType == ETunerType.Digital.GetHashCode())
                    {
                        // In ATSC digital, IPTV is tested first. Every other antenna falls through
                        // to the broadcast record, which is added to a list only for Air or Cable.
                        if (ch.antennaType == EAntennaType.IPTV.GetHashCode())
                        {
                            EIPChannelATSC T_ip_member_mem_atsc;
                            T_ip_member_mem_atsc = default(EIPChannelATSC);

                            if (ch.majorNumber != null)
                            {
                                T_ip_member_mem_atsc.t_major = (ushort)ch.majorNumber.Value;
                            }
                            if (ch.minorNumber != null)
                            {
                                T_ip_member_mem_atsc.t_minor = (ushort)ch.minorNumber.Value;
                            }

                            // programNumber is read with .Value and no check, so ATSC IP channels
                            // need it set. Unlike the DVB IP record, the minor number comes from
                            // ch.
                            T_ip_member_mem_atsc.t_programNumber = (ushort)ch.programNumber.Value;

                            T_ip_member_mem_atsc.t_originNetId = 0;
                            if (ch.transportStreamId != null)
                            {
                                T_ip_member_mem_atsc.t_transportStreamId = Convert.ToInt32(ch.transportStreamId);
                            }
                            else
                            {
                                T_ip_member_mem_atsc.t_transportStreamId = -1;
                            }

                            T_ip_member_mem_atsc.t_remember = 1;
                            T_ip_member_mem_atsc.t_hidden = ch.hidden;
                            T_ip_member_mem_atsc.t_serviceType = 1;
                            T_ip_member_mem_atsc.t_modulationMode = 21;
                            if (ch.favorite != null) T_ip_member_mem_atsc.t_hotelBank = ch.favorite.Value;
                            T_ip_member_mem_atsc.t_favoritesOrder = new int[5];
                            for (int i = 0; i < 5; i++)
                            {
                                T_ip_member_mem_atsc.t_favoritesOrder[i] = 0;
                            }
                            if (!string.IsNullOrEmpty(ch.url)) T_ip_member_mem_atsc.t_url = ch.url;
                            T_ip_member_mem_atsc.t_hotelProgramType = 1;
                            T_ip_member_mem_atsc.t_exist = 1;
                            T_ip_member_mem_atsc.t_channelName = ch.channelName != null ? ch.channelName : string.Empty;
                            if (ch.ptcNumber != null)
                            {
                                T_ip_member_mem_atsc.t_ptc = (ushort)ch.ptcNumber.Value;
                            }
                            if (ch.programGuide != null) T_ip_member_mem_atsc.pad2 = ch.programGuide.Value;

                            // The type constant matches the DVB IP record, so both IP lists hold
                            // entries with t_type 54.
                            T_ip_member_mem_atsc.t_type = 54;

                            this.list_for_ui_CableIPChannelsATSC.Add(T_ip_member_mem_atsc);
                        }
                        else
                        {
                            TTDigitalMemoryItemATSC T_atsc_digital_member_mem_atsc;
                            T_atsc_digital_member_mem_atsc = default(TTDigitalMemoryItemATSC);
                            if (ch.roomType != null)
                            {
                                T_atsc_digital_member_mem_atsc.RoomType = ch.roomType.Value;
                            }
                            // Unlike the analog branch, roomTypeList is used here without a null
                            // check, so it must exist before ATSC digital broadcast channels are
                            // added. Duplicates are still kept out.
                            if (!roomTypeList.Contains(T_atsc_digital_member_mem_atsc.RoomType))
                            {
                                roomTypeList.Add(T_atsc_digital_member_mem_atsc.RoomType);
                            }
                            // PIDs, resolutions and the sub-video PID are fixed at 65535, and
                            // frequency at 0, so ATSC digital records take none of these from ch.
                            T_atsc_digital_member_mem_atsc.t_videoPid = 65535;
                            T_atsc_digital_member_mem_atsc.t_pcr = 65535;
                            T_atsc_digital_member_mem_atsc.t_exist = 1;
                            T_atsc_digital_member_mem_atsc.t_eliminate = 0;
                            T_atsc_digital_member_mem_atsc.t_remember = 1;
                            T_atsc_digital_member_mem_atsc.t_locked = 0;
                            T_atsc_digital_member_mem_atsc.t_refreshRate = 0;
                            T_atsc_digital_member_mem_atsc.t_hideGuide = ch.hidden;
                            T_atsc_digital_member_mem_atsc.t_definedResolution = 0;
                            T_atsc_digital_member_mem_atsc.t_horizontalRes = 65535;
                            T_atsc_digital_member_mem_atsc.t_verticalRes = 65535;
                            T_atsc_digital_member_mem_atsc.t_sourceId = 0;
                            // A missing transportStreamId becomes -1 on this path, whereas the DVB
                            // terrestrial record uses 0.
                            if (ch.transportStreamId != null)
                            {
                                T_atsc_digital_member_mem_atsc.t_transportStreamId = (int)ch.transportStreamId.Value;
                            }
                            else
                                T_atsc_digital_member_mem_atsc.t_transportStreamId = -1;
                            T_atsc_digital_member_mem_atsc.t_refreshRate = 0;
                            T_atsc_digital_member_mem_atsc.t_videoEncodeType = 255;
                            T_atsc_digital_member_mem_atsc.t_flag3DChannel = 0;
                            T_atsc_digital_member_mem_atsc.t_subVideoPid = 65535;

                            T_atsc_digital_member_mem_atsc.t_favorite = ch.favorite.GetValueOrDefault();
                            T_atsc_digital_member_mem_atsc.t_favoritesOrder = new int[5];
                            for (int i = 0; i < 5; i++)
                            {
                                T_atsc_digital_member_mem_atsc.t_favoritesOrder[i] = 0;
                            }
                            // t_hidden and t_hideGuide both follow ch.hidden, as on the DVB
                            // terrestrial path.
                            T_atsc_digital_member_mem_atsc.t_hidden = ch.hidden;
                            T_atsc_digital_member_mem_atsc.t_rememberedbySI = '1';
                            T_atsc_digital_member_mem_atsc.t_serviceType = 1;
                            T_atsc_digital_member_mem_atsc.t_frequency = 0;
                            T_atsc_digital_member_mem_atsc.t_channelName = ch.channelName != null ? ch.channelName : string.Empty;
                            if (ch.programNumber != null)
                            {
                                T_atsc_digital_member_mem_atsc.t_programNumber = (ushort)ch.programNumber;
                            }
                            // programType follows the same byte.Parse rules as the analog
                            // branches: FormatException for non-numeric text, and
                            // OverflowException above 255.
                            if (!string.IsNullOrEmpty(ch.programType)) T_atsc_digital_member_mem_atsc.t_hotelProgramType = byte.Parse(ch.programType);
                            if (ch.modulation != null) T_atsc_digital_member_mem_atsc.t_modulationMode = ch.modulation.GetValueOrDefault();
                            // The ptc is narrowed to a byte for ATSC digital records, so 300 would
                            // become 44 without overflow checking. The DVB terrestrial record
                            // keeps 16 bits.
                            if (ch.ptcNumber != null)
                            {
                                T_atsc_digital_member_mem_atsc.t_ptc = (byte)ch.ptcNumber;
                            }
                            if (ch.majorNumber != null)
                            {
                                T_atsc_digital_member_mem_atsc.t_majorNumber = (ushort)ch.majorNumber;
                            }
                            // The major and minor numbers are copied only when present. Otherwise
                            // they stay at their defaults.
                            if (ch.minorNumber != null)
                            {
                                T_atsc_digital_member_mem_atsc.t_minorNumber = (ushort)ch.minorNumber;
                            }
                            // ch.number changes only when programNumber is present. The repeated
                            // ptc assignment below writes the same value again.
                            if (ch.programNumber != null) ch.number = ch.programNumber.GetValueOrDefault();
                            if (ch.ptcNumber != null)
                            {
                                T_atsc_digital_member_mem_atsc.t_ptc = (byte)ch.ptcNumber;
                            }

                            if (ch.antennaType == EAntennaType.Air.GetHashCode())
                            {
                                List_AirDigital_ATSC_UI.Add(T_atsc_digital_member_mem_atsc);
                            }
                            else if (ch.antennaType == EAntennaType.Cable.GetHashCode())
                            {
                                List_CableDigital_ATSC_UI.Add(T_atsc_digital_member_mem_atsc);
                            }
                        }
                    }
                    else if (ch.tunerType == ETunerType.Source.GetHashCode())
                    {

                        // The ATSC source record is built like the DVB one. The difference is that
                        // a given ptcNumber replaces the looked-up ptc, and ch is not reset
                        // afterwards.
                        TTExtSourceMemoryItem t_extusbsource_member_mem;
                        t_extusbsource_member_mem = default(TTExtSourceMemoryItem);

                        t_extusbsource_member_mem.t_eliminate = 0;
                        t_extusbsource_member_mem.t_exist = 1;
                        t_extusbsource_member_mem.t_remembered = 1;
                        t_extusbsource_member_mem.t_dummy_char = 0;
                        t_extusbsource_member_mem.t_favoritesOrder = new int[5];
                        for (int i = 0; i < 5; i++) t_extusbsource_member_mem.t_favoritesOrder[i] = 0;

                        // Only the last of these three assignments counts, so the record keeps
                        // ch.favorite, or 0 when it is unset.
                        t_extusbsource_member_mem.t_favorite = 0;
                        t_extusbsource_member_mem.t_favorite = 0;

                        t_extusbsource_member_mem.t_favorite = ch.favorite.GetValueOrDefault();
                        ExtName = SetExtSource(ch.extName);
                        t_extusbsource_member_mem.t_ptc = (ushort)GetValFrmChnlSrcAsPerYear(StaticMembers.Year, "SOURCE_TYPE_" + ExtName).GetHashCode();
                        // The program number is copied from the looked-up ptc at this point, so it
                        // keeps that value even when ptcNumber replaces t_ptc below.
                        t_extusbsource_member_mem.t_programNumber = t_extusbsource_member_mem.t_ptc;
                        if (ch.majorNumber != null)
                        {
                            t_extusbsource_member_mem.t_major = (ushort)ch.majorNumber;
                        }
                        t_extusbsource_member_mem.t_channelName = ch.channelName != null ? ChangeChannelstringtounicode(ch.channelName) : string.Empty;

                        if (ch.antennaType == EAntennaType.Air.GetHashCode())
                        {
                            t_extusbsource_member_mem.t_type = 20;
                        }
                        else
                        {
                            t_extusbsource_member_mem.t_type = 21;
                        }
                        // When ptcNumber is given, ATSC sources store its low eight bits in place
                        // of the looked-up ptc. For example, ptcNumber 5 gives t_ptc 5, while
                        // t_programNumber keeps the lookup result.
                        if (ch.ptcNumber != null)
                        {
                            t_extusbsource_member_mem.t_ptc = (byte)ch.ptcNumber;
                        }

                        // As on the other paths, a source whose antenna is neither Air nor Cable
                        // is built and then dropped.
                        if (ch.antennaType == EAntennaType.Air.GetHashCode())
                        {
                            list_for_ui_AirEx.Add(t_extusbsource_member_mem);
                        }
                        else if (ch.antennaType == EAntennaType.Cable.GetHashCode())
                        {
                            list_for_ui_CableEx.Add(t_extusbsource_member_mem);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The first matching type decides the message. NullReferenceException gets the
                // all-parameters message, and FormatException the generic one. Any other type,
                // such as OverflowException from a parse or the exception from reading an empty
                // nullable with .Value, reaches the final throw and is rethrown with its stack
                // trace intact.
                if (e is NullReferenceException)
                    throw new Exceptions.TVAppException("Please check the parameters. All the parameters must be specified.");
                else if (e is FormatException)
                    throw new Exceptions.TVAppException("Please check the parameters.");
                else if (e is ArgumentException)
                {
                    // ArgumentException here also covers ArgumentNullException and
                    // ArgumentOutOfRangeException. Its message is searched for key prefixes such
                    // as MODULATION_TYPE_ or DVB_FEC_INNER_. A hit yields the mandatory-parameters
                    // message, and any other message yields the generic invalid-argument text.
                    if (e.Message.ToString().Contains("MODULATION_TYPE_") || e.Message.ToString().Contains("CHANNEL_COLOR_") || e.Message.ToString().Contains("CHANNEL_SOUND_")
                    || e.Message.ToString().Contains("BANDWIDTH_") || e.Message.ToString().Contains("DVBS_POL_") || e.Message.ToString().Contains("DVB_FEC_INNER_"))
                    {
                        throw new Exceptions.TVAppException("Please check the parameters,All parameters are mandatory.");
                    }
                    else
                        throw new Exceptions.TVAppException("Some argument was invalid or not given.");
                }
                else
                    throw;

            }
            // This line is reached only when no exception escapes, so callers never see false.
            // Even a call that stored no record returns true.
            return true;
        }
    }
}
