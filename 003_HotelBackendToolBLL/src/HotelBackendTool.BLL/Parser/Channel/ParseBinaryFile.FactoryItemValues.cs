/*
 * Converts between a hotel channel setting as a user sees it (a program number or a "major-minor"
 * display number) and a 32-bit packed value whose high 16 bits hold a program number or service ID
 * and whose low 16 bits hold a physical channel (PTC) or transponder ID. FindTimeTypeValue packs
 * the channel item of the passed Configuration's hospitality item list. FindChannelTypeLoadValue
 * unpacks factory item 113 in the shared StaticMembers.fADATEntity and rewrites it in display
 * form. Both pick their branch from the broadcast standard, region, year and model held in
 * StaticMembers, and look channels up in the channel lists. Both swallow every exception, so a
 * failure leaves the target item as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HotelBackendTool.Entity;
using HotelBackendTool.BLL.Parser.Hospitality;
using System.Xml.Linq;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.Entity.TVConfig;
using HotelBackendTool.Entity.Hospitality;

namespace HotelBackendTool.BLL.Parser.Channel
{
    using TVConfig = HotelBackendTool.Entity.TVConfig;
    partial class ParseBinaryFile
    {
        #region Private Methods
        /// <summary>
        /// Reads the channel item and the channel-type item, finds the matching channel in the
        /// channel map, and writes the packed number back into the channel item as a decimal
        /// string. A lookup that finds no channel packs zeros rather than failing.
        /// </summary>
        public void FindTimeTypeValue(Configuration hotelDataSet)
        {
            int nChannelDetval = -1;
            // Unlike the substring checks beside it, these model strings must equal
            // StaticMembers.swModel exactly.
            string[] hospitality1SKUS2 = { "T-NT16MDEUCB", "T-NT16LAKUCB", "T-NT16LDEUCB", "T-N14LKIBRCB" };

            try
            {
                int intChannel = 0;
                int intChannelType = 0;
                // The model decides which pair of hospitality item IDs holds the channel and its
                // type. These models use 703/702, and every other model uses 753/752.
                if (StaticMembers.m_Version.Contains("T-NT14L") || StaticMembers.swModel.Contains("T-N14LJ") || hospitality1SKUS2.Any(d => d.ToString() == StaticMembers.swModel) || StaticMembers.swModel.Contains("T-NT17"))
                {

                    intChannel = 703;
                    intChannelType = 702;
                }
                else
                {
                    intChannel = 753;
                    intChannelType = 752;
                }
                // List.Find returns null when no item has the ID, and reading Value then throws.
                // The catch at the end swallows this, so nothing is written.
                Item chItem = hotelDataSet.Hospitality.ItemList.Find(d => d.ID == intChannel);
                string chvalue = chItem.Value;
                Item chtypeItem = hotelDataSet.Hospitality.ItemList.Find(d => d.ID == intChannelType);
                string chtypeValue = chtypeItem.Value;
                // ATSC path: the result is (program number << 16) + PTC. Channel type "1" searches
                // the cable digital list, "0" searches the air digital list, and any other type
                // keeps the raw number.
                if (StaticMembers.modelType.Equals("ATSC") == true)
                {
                    ushort ptcno = 0;
                    if (chtypeValue.ToString() == "1") //CATV
                    {
                        ushort udispno;
                        ushort uminno;
                        // A value without '-' is a bare major number with minor 0. For example,
                        // "12" gives major 12, minor 0.
                        if (!chvalue.Contains('-'))
                        {
                            uminno = 0;
                            udispno = ushort.Parse(chvalue);
                        }
                        else
                        {
                            // The split is at the last '-'. For example, "7-2" gives major 7,
                            // minor 2. Non-numeric parts or values above 65535 make ushort.Parse
                            // throw, which aborts the whole method through the outer catch.
                            uminno = ushort.Parse(chvalue.Substring(chvalue.LastIndexOf('-') + 1));
                            udispno = ushort.Parse(chvalue.Substring(0, chvalue.LastIndexOf('-')));

                        }
                        ptcno = 0;
                        ushort progno = 0;
                        // Display numbers are compared as strings. If no channel matches, both PTC
                        // and program number stay 0, so the packed result is 0.
                        if (hotelDataSet.ChannelMap.ATSC.Cable.Digital.ChannelList.Any(d => d.DisplayNumber1.ToString() == udispno.ToString() && d.DisplayNumber2.ToString() ==  uminno.ToString()))
                        {
                            TVConfig.Channel dt = hotelDataSet.ChannelMap.ATSC.Cable.Digital.ChannelList.FirstOrDefault(d => d.DisplayNumber1.ToString() == udispno.ToString() && d.DisplayNumber2.ToString() == uminno.ToString());
                            if (dt != null)
                            { ptcno = (ushort)dt.PTC.Value;
                            progno = Convert.ToUInt16(dt.ProgramNumber);
                            }
                        }
                        // For example, PTC 35 and program number 3 give (3 << 16) + 35 = 196608 +
                        // 35 = 196643.
                        nChannelDetval = (progno << 16) + ptcno;
                    }
                    else if (chtypeValue.ToString() == "0")
                    {
                        ushort udispno;
                        ushort uminno;
                        if (!chvalue.Contains('-'))
                        {
                            uminno = 0;
                            udispno = ushort.Parse(chvalue);
                        }
                        else
                        {
                            uminno = ushort.Parse(chvalue.Substring(chvalue.LastIndexOf('-') + 1));
                            udispno = ushort.Parse(chvalue.Substring(0, chvalue.LastIndexOf('-')));

                        }
                        ptcno = 0;
                        ushort progno = 0;
                        // Same lookup as the cable branch, but over the ATSC air digital list.
                        if (hotelDataSet.ChannelMap.ATSC.Air.Digital.ChannelList.Any(d => d.DisplayNumber1.ToString() == udispno.ToString() && d.DisplayNumber2.ToString() == uminno.ToString()))
                        {
                            TVConfig.Channel dt = hotelDataSet.ChannelMap.ATSC.Air.Digital.ChannelList.FirstOrDefault(d => d.DisplayNumber1.ToString() == udispno.ToString() && d.DisplayNumber2.ToString() == uminno.ToString());
                            if (dt != null)
                            {
                                ptcno = (ushort)dt.PTC.Value;
                                progno = Convert.ToUInt16(dt.ProgramNumber);
                            }
                        }
                        nChannelDetval = (progno << 16) + ptcno;
                    }
                    else
                    {
                        // Any other type code stores the item's text parsed as a plain integer.
                        nChannelDetval = int.Parse(chvalue.ToString());
                    }
                }
                else
                {
                    // DVB path: the channel item holds a program number, and the result is
                    // (service ID << 16) + a PTC derived from the channel's frequency.
                    if (chtypeValue.ToString() == "0")//AIR-DTV
                    {
                        ushort serID = 0;
                        ushort ptcno = 0;
                        ushort progno = ushort.Parse(chvalue);
                        if (hotelDataSet.ChannelMap.DVB.Air.Digital.ChannelList.Any(d => d.ProgramNumber.ToString() == progno.ToString()))
                        {
                            float freq;
                            TVConfig.Channel da = hotelDataSet.ChannelMap.DVB.Air.Digital.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno.ToString());
                            if (da != null)
                            {
                                // Parsing with the invariant culture makes '.' the decimal
                                // separator whatever the machine's locale is.
                                freq = float.Parse(da.Frequency, System.Globalization.CultureInfo.InvariantCulture);
                                serID = Convert.ToUInt16(da.ServiceID);
                                // The channel-type code passed to the frequency-to-PTC conversion
                                // comes from a per-year dictionary, so the same frequency can give
                                // a different PTC for another model year.
                                ptcno = GetPTCfromFrequency(freq, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"));
                            }
                        }
                        // If the service ID is 32768 or more, the shift sets the sign bit and the
                        // stored int is negative.
                        nChannelDetval = (serID << 16) + ptcno;
                    }
                    else if (chtypeValue.ToString() == "1")//CAB-D
                    {
                        ushort serID = 0;
                        ushort ptcno = 0;
                        ushort progno = ushort.Parse(chvalue);
                        if (hotelDataSet.ChannelMap.DVB.Cable.Digital.ChannelList.Any(d => d.ProgramNumber.ToString() == progno.ToString()))
                        {
                            float freq;
                            TVConfig.Channel da = hotelDataSet.ChannelMap.DVB.Cable.Digital.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno.ToString());
                            if (da != null)
                            {
                                freq = float.Parse(da.Frequency, System.Globalization.CultureInfo.InvariantCulture);
                                serID = Convert.ToUInt16(da.ServiceID);
                                ptcno = GetPTCfromFrequency(freq, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV"));
                            }
                        }
                        nChannelDetval = (serID << 16) + ptcno;
                    }
                    else if (chtypeValue.ToString() == "2" && StaticMembers.Region.Equals("ASIA") && StaticMembers.TVModelName.Contains("AE692"))//SAT-D
                    {
                        // Satellite channels for this region and model use only the satellite at
                        // index 61, and the low half holds a transponder ID instead of a PTC.
                        ushort serID = 0;
                        ushort ptcno = 0;
                        ushort progno = ushort.Parse(chvalue);
                        if (hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.Any(d => d.ProgramNumber.ToString() == progno.ToString() && d.SatelliteName == DVBParser.GetSatelliteName(61)))
                        {

                            TVConfig.Channel da = hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno.ToString() && d.SatelliteName == DVBParser.GetSatelliteName(61));
                            // The struct is declared without new, so every field must be assigned
                            // below before it is passed on. Adding a field to the struct would
                            // need an assignment here too.
                            TTTransponderInfo transponder_Info_param;
                            //0=none; 1=vertIcal poLarization; 2=HorIzontal poLarization; 3=Left cirCular; 4=Right cirCular
                            transponder_Info_param.t_ntransponderId = -1;
                            transponder_Info_param.t_nsatelliteId = GetSatelliteID(da.SatelliteName);
                            transponder_Info_param.t_fecInner = Convert.ToInt32(da.FEC);
                            // The frequency text must be a whole number for Convert.ToInt32, and
                            // it is scaled by 1000 before the transponder lookup.
                            transponder_Info_param.t_fFreq = Convert.ToInt32(da.Frequency) * 1000;
                            transponder_Info_param.t_polarisation = Convert.ToInt32(da.Polarization);
                            transponder_Info_param.t_nSymbolRate = Convert.ToInt32(da.SymbolRate);
                            transponder_Info_param.t_useFlag = 0;
                            transponder_Info_param.t_nDataFormat = 0;
                            transponder_Info_param.t_nhasOAD = 0;
                            transponder_Info_param.t_nPID = 0;
                            transponder_Info_param.t_nSigAlgId = 0;
                            transponder_Info_param.t_modulation = 0;
                            // The lookup reports an existing transponder through a non-zero ID. In
                            // that case, the stored record replaces the values built here.
                            TTTransponderInfo transponder_InfoDB = GetTransponderInfoAirtel(transponder_Info_param);
                            if (transponder_InfoDB.t_ntransponderId != 0)
                            {
                                transponder_Info_param = transponder_InfoDB;
                            }
                            else
                            {
                                // With no stored transponder, the ID is taken past the end of the
                                // stored list by the channel's index. For example, 10 stored
                                // transponders and index 2 give 10 + 2 + 1 = 13.
                                int ChannelListcount = hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.FindIndex(d => d.ProgramNumber.ToString() == progno.ToString());
                                if (list_TransponderDB != null)
                                {
                                    int nTransponder = list_TransponderDB.Count() + ChannelListcount + 1;
                                    transponder_Info_param.t_ntransponderId = nTransponder;
                                }
                            }
                            // If list_TransponderDB was null, the ID is still -1 and
                            // Convert.ToUInt16 throws OverflowException. The outer catch then
                            // skips the write. The program-number variable is reused here to carry
                            // the transponder ID into the low half.
                            progno = Convert.ToUInt16(transponder_Info_param.t_ntransponderId);
                            serID = Convert.ToUInt16(da.ServiceID);
                        }
                        // For example, service ID 5 and transponder 13 give (5 << 16) + 13 =
                        // 327693.
                        nChannelDetval = (serID << 16) + progno;
                    }
                    else if (chtypeValue.ToString() == "2")//SAT-D
                    {
                        ushort serID = 0;
                        ushort ptcno = 0;
                        ushort progno = ushort.Parse(chvalue);
                        if (hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.Any(d => d.ProgramNumber.ToString() == progno.ToString()))
                        {

                            TVConfig.Channel da = hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno.ToString());
                            // This branch searches every satellite and uses the general
                            // transponder lookup. Otherwise it mirrors the branch above.
                            TTTransponderInfo transponder_Info_param = new TTTransponderInfo();
                            if (da != null)
                            {
                                //0=none; 1=vertIcal poLarization; 2=HorIzontal poLarization; 3=Left cirCular; 4=Right cirCular
                                transponder_Info_param.t_ntransponderId = -1;
                                transponder_Info_param.t_nsatelliteId = GetSatelliteID(da.SatelliteName);
                                transponder_Info_param.t_fecInner = Convert.ToInt32(da.FEC);
                                transponder_Info_param.t_fFreq = Convert.ToInt32(da.Frequency) * 1000;
                                transponder_Info_param.t_polarisation = Convert.ToInt32(da.Polarization);
                                transponder_Info_param.t_nSymbolRate = Convert.ToInt32(da.SymbolRate);
                                transponder_Info_param.t_useFlag = 0;
                                transponder_Info_param.t_nDataFormat = 0;
                                transponder_Info_param.t_nhasOAD = 0;
                                transponder_Info_param.t_nPID = 0;
                                transponder_Info_param.t_nSigAlgId = 0;
                                transponder_Info_param.t_modulation = 0;
                                // As above, a non-zero ID means a stored transponder exists, and
                                // its record is used as is.
                                TTTransponderInfo transponder_InfoDB = GetTransponderInfo(transponder_Info_param);
                                if (transponder_InfoDB.t_ntransponderId != 0)
                                {
                                    transponder_Info_param = transponder_InfoDB;
                                }
                                else
                                {
                                    // This fallback ID follows the same count + index + 1 rule as
                                    // the branch above.
                                    int ChannelListcount = hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.FindIndex(d => d.ProgramNumber.ToString() == progno.ToString());
                                    if (list_TransponderDB != null)
                                    {
                                        int nTransponder = list_TransponderDB.Count() + ChannelListcount + 1;
                                        transponder_Info_param.t_ntransponderId = nTransponder;
                                    }
                                }
                                progno = Convert.ToUInt16(transponder_Info_param.t_ntransponderId);
                                serID = Convert.ToUInt16(da.ServiceID);
                            }
                        }
                        // The packed layout is the same as in the previous branch: service ID in
                        // the high half, transponder ID in the low half.
                        nChannelDetval = (serID << 16) + progno;
                    }
                    else
                    {
                        // Other DVB type codes keep the raw integer.
                        nChannelDetval = int.Parse(chvalue);
                    }
                }
                // Single throws if the channel ID is missing or appears twice, and the catch
                // swallows that too. The item's earlier display text is replaced by the packed
                // decimal number.
                hotelDataSet.Hospitality.ItemList.Single(d => d.ID == intChannel).Value = nChannelDetval.ToString();
            }
            catch (HotelBackendTool.BLL.Exceptions.TVAppException) { }
            catch (Exception) { }
        }

        /// <summary>
        /// Reverses the packing for factory item 113. It reads the packed value and the source-type
        /// code from item 295, finds the channel in the UI lists, and replaces item 113 with a
        /// display value. On ATSC that value is a "major-minor" or major number string; on DVB it
        /// is a program or major number.
        /// </summary>
        public void FindChannelTypeLoadValue()
        {
            int nValue = -1;
            String DVBChannelValue = String.Empty;
            // Only the DVB cable-analog branch uses this flag, to choose between matching by
            // frequency and matching by PTC.
            bool isMatchFound = false;
            try
            {
                // factory id for CATV
                HospitalityMenuParser.GetFactoryValue(StaticMembers.fADATEntity, 113, ref nValue);
                // Item 295 holds the source-type code that selects the branch. If it is missing,
                // model_name is null, the next line throws, and item 113 stays as it was.
                HospitalityFactoryItem model_name = StaticMembers.fADATEntity.fileData.Find(d => d.uiSpecialId == 295);
                string modelname1 = model_name.iValue;

                if (StaticMembers.modelType.ToUpper() == "ATSC")
                {
                    //AIR-DTV
                    if (modelname1 != "0")
                    {

                        // The low 16 bits are the PTC and the high 16 bits are the program number.
                        // For example, 196643 gives PTC 35 and program 3.
                        ushort uptcNonValue = (ushort)(nValue & 0xffff);
                        // int & 0xffff0000 is evaluated as long, so a negative nValue such as -1
                        // still yields 0xffff rather than sign bits.
                        ushort uprgNonValue = (ushort)((nValue & 0xffff0000) >> 16);
                        ushort majorno = 0;
                        ushort minorno = 0;
                        // Code "1" searches the ATSC air digital list. The first entry with both
                        // the same program number and the same PTC wins.
                        if (modelname1 == "1")
                        {
                            for (int i = 0; i < List_AirDigital_ATSC_UI.Count; i++)
                            {
                                if ((List_AirDigital_ATSC_UI[i]).t_programNumber == uprgNonValue && (List_AirDigital_ATSC_UI[i]).t_ptc == uptcNonValue)//t_ptc or frequency
                                {
                                    majorno = (List_AirDigital_ATSC_UI[i]).t_majorNumber;
                                    minorno = (List_AirDigital_ATSC_UI[i]).t_minorNumber;
                                    if (minorno != 0)
                                        DVBChannelValue = majorno.ToString() + "-" + minorno.ToString();
                                    else
                                        DVBChannelValue = majorno.ToString() + "-0";
                                    // Minor 0 is written explicitly as "-0", so the result always
                                    // has the "major-minor" form.
                                    break;
                                }
                            }
                        }
                        else if (modelname1 == "2")
                        {
                            // This branch compares the PTC with the whole nValue, not with its low
                            // half, so it expects an unpacked value.
                            if (List_CableAnalog_ATSC_UI.Any(d => d.t_ptc.ToString() == nValue.ToString()))
                            {
                                TTAnalogMemoryItemATSC da = List_CableAnalog_ATSC_UI.FirstOrDefault(d => d.t_ptc.ToString() == nValue.ToString());
                                DVBChannelValue = da.t_majorNumber.ToString();
                            }
                        }
                        else if (modelname1 == "4")//IP-DTV
                        {
                            // For IP channels, a match gives only the major number. If nothing
                            // matches, the raw number is kept as text.
                            if (list_for_ui_CableIPChannelsATSC.Any(d => d.t_ptc.ToString() == uptcNonValue.ToString() && d.t_programNumber == uprgNonValue))
                            {
                                EIPChannelATSC da = list_for_ui_CableIPChannelsATSC.FirstOrDefault(d => d.t_ptc.ToString() == uptcNonValue.ToString() && d.t_programNumber == uprgNonValue);
                                DVBChannelValue = da.t_major.ToString();
                            }
                            if (DVBChannelValue == String.Empty)
                            {
                                DVBChannelValue = nValue.ToString();
                            }
                        }
                        else
                        {
                            // Any code other than "1", "2" or "4" searches the cable digital list
                            // and formats the result like the air digital branch. If nothing
                            // matches, the text stays empty and the raw number is written at the
                            // end.
                            for (int i = 0; i < List_CableDigital_ATSC_UI.Count; i++)
                            {
                                if ((List_CableDigital_ATSC_UI[i]).t_programNumber == uprgNonValue && (List_CableDigital_ATSC_UI[i]).t_ptc == uptcNonValue)//t_ptc or frequency
                                {
                                    majorno = (List_CableDigital_ATSC_UI[i]).t_majorNumber;
                                    minorno = (List_CableDigital_ATSC_UI[i]).t_minorNumber;
                                    if (minorno != 0)
                                        DVBChannelValue = majorno.ToString() + "-" + minorno.ToString();
                                    else
                                        DVBChannelValue = majorno.ToString() + "-0";
                                    break;
                                }
                            }
                        }
                    }
                    //CATV
                    else
                    {
                        // Code "0" searches the air analog list, again against the whole nValue,
                        // and falls back to the raw number.
                        if (List_AirAnalog_ATSC_UI.Any(d => d.t_ptc.ToString() == nValue.ToString()))
                        {
                            TTAnalogMemoryItemATSC da = List_AirAnalog_ATSC_UI.FirstOrDefault(d => d.t_ptc.ToString() == nValue.ToString());
                            DVBChannelValue = da.t_majorNumber.ToString();
                        }
                        if (DVBChannelValue == String.Empty)
                        {
                            DVBChannelValue = nValue.ToString();
                        }
                    }
                }
                else
                {
                    //AIR-DTV
                    if (modelname1 != "0")
                    {
                        // The DVB layout is service ID high and PTC or transponder ID low,
                        // matching what FindTimeTypeValue packs.
                        ushort serID = (ushort)((nValue & 0xffff0000) >> 16);
                        ushort ptcno = (ushort)(nValue & 0xffff);
                        ushort progno = 0;
                        if (modelname1 == "1")
                        {
                            // The PTC is turned back into a frequency (air when the flag is true,
                            // cable when it is false). Entries are then matched on exact float
                            // equality together with the service ID.
                            float freq = DVBParser.GetPTCatFrequency(ptcno, true);
                            for (int i = 0; i < list_for_ui_AirD.Count; i++)
                            {
                                if (list_for_ui_AirD[i].t_serviceId == serID && list_for_ui_AirD[i].t_frequency == freq)
                                {
                                    progno = list_for_ui_AirD[i].t_programNumber;
                                    break;
                                }
                            }
                        }
                        else if (modelname1 == "2")//CAB-A
                        {
                            // Cable analog entries are matched on frequency first. Only when none
                            // matches is a second pass made on the PTC.
                            float freqNov = DVBParser.GetPTCatFrequency(ptcno, false);
                            
                            for (int i = 0; i < list_for_ui_CableA.Count; i++)
                            {
                                if (list_for_ui_CableA[i].t_frequency == freqNov)
                                {
                                    progno = list_for_ui_CableA[i].t_programNumber;
                                    isMatchFound = true;
                                    break;
                                }
                            }
                            if (!isMatchFound)
                            {
                                for (int i = 0; i < list_for_ui_CableA.Count; i++)
                                {
                                    if (list_for_ui_CableA[i].t_ptc == ptcno)
                                    {
                                        progno = list_for_ui_CableA[i].t_programNumber;
                                        break;
                                    }

                                }
                            }
                            
                        }
                        else if (modelname1 == "3")
                        {
                            // Code "3" matches cable digital entries on both service ID and cable
                            // frequency.
                            float freq = DVBParser.GetPTCatFrequency(ptcno, false);
                            for (int i = 0; i < list_for_ui_CableD.Count; i++)
                            {
                                if (list_for_ui_CableD[i].t_serviceId == serID && list_for_ui_CableD[i].t_frequency == freq)
                                {
                                    progno = list_for_ui_CableD[i].t_programNumber;
                                    break;
                                }
                            }
                        }
                        else if (modelname1 == "4" && !(Convert.ToInt16(StaticMembers.Year) < 2016))//IP-DTV
                        {
                            // The cast keeps only the low 16 bits, which is the PTC. That is the
                            // result when no IP channel matches.
                            progno = (ushort)nValue;
                            if (list_for_ui_CableIPChannelsDVB.Any(d => d.t_ptc.ToString() == ptcno.ToString() && d.t_programNumber == serID))
                            {
                                // The IP entry's program-number field is compared with the
                                // service-ID half, and the entry's major number becomes the
                                // result.
                                progno = list_for_ui_CableIPChannelsDVB.FirstOrDefault(d => d.t_ptc.ToString() == ptcno.ToString() && d.t_programNumber == serID).t_major;
                            }
                        }
                        else if (modelname1 == "4" && Convert.ToInt16(StaticMembers.Year) == 2015 && (StaticMembers.Region == "EU") && StaticMembers.m_extractedModel.Contains("HD690") && StaticMembers.swModel.Contains("T-MS14J"))//IP-DTV
                        {
                            // For year 2015 this branch applies only with these region and model
                            // checks. It repeats the IP lookup above. A code "4" that fails both
                            // conditions falls through to the satellite search in the final else.
                            progno = (ushort)nValue;
                            if (list_for_ui_CableIPChannelsDVB.Any(d => d.t_ptc.ToString() == ptcno.ToString() && d.t_programNumber == serID))
                            {
                                progno = list_for_ui_CableIPChannelsDVB.FirstOrDefault(d => d.t_ptc.ToString() == ptcno.ToString() && d.t_programNumber == serID).t_major;
                            }
                        }
                        else if (modelname1 == "6" && Convert.ToInt16(StaticMembers.Year) == 2016 && (StaticMembers.Region == "ASIA") && StaticMembers.TVModelName.Contains("AE692"))// SAT - D
                        {

                            // The low half is treated as a transponder ID, which is what
                            // FindTimeTypeValue stores for satellite channels.
                            TTTransponderInfo transponder_Info = DVBParser.GetTransponderByTranID(ptcno);
                            TTDigitalMemoryItemSat da;
                            for (int i = 0; i < list_for_ui_Sat.Count; i++)
                            {
                                da = list_for_ui_Sat[i];
                                int s_name = GetSatelliteID(da.t_sSatelliteName);
                                // Satellite ID 61 restricts the search to the same satellite index
                                // that FindTimeTypeValue passes to GetSatelliteName. The
                                // transponder's frequency, symbol rate, polarisation and FEC must
                                // all match.
                                if (s_name == 61 && da.t_serviceId == serID && transponder_Info.t_fFreq == da.t_transponderFreq && transponder_Info.t_nSymbolRate == da.t_symbolRate
                                    && transponder_Info.t_polarisation == da.t_pol && transponder_Info.t_fecInner == da.t_fec)
                                {
                                    // This branch returns the major number, while the general
                                    // satellite branch below returns the program number.
                                    progno = da.t_major;
                                    break;
                                }
                            }
                            nValue = progno;
                        }
                        else
                        {
                            // This else catches every remaining code, including "5", "6" outside
                            // the condition above and older-year "4". It searches all satellites
                            // by service ID and transponder parameters.
                            TTTransponderInfo transponder_Info = DVBParser.GetTransponderByTranID(ptcno);
                            TTDigitalMemoryItemSat da;
                            for (int i = 0; i < list_for_ui_Sat.Count; i++)
                            {
                                da = list_for_ui_Sat[i];
                                if (da.t_serviceId == serID && transponder_Info.t_fFreq == da.t_transponderFreq && transponder_Info.t_nSymbolRate == da.t_symbolRate
                                    && transponder_Info.t_polarisation == da.t_pol && transponder_Info.t_fecInner == da.t_fec)
                                {
                                    progno = da.t_programNumber;
                                    break;
                                }
                            }
                        }
                        // If no branch found a match, progno is still 0, so 0 is what gets stored.
                        nValue = progno;
                    }
                    //CATV
                    else if (modelname1 == "0")
                    {
                        // Code "0" on DVB searches the air analog list by the low-half PTC. If
                        // nothing matches, it falls back to program number 1.
                        ushort ptcno = (ushort)(nValue & 0xffff);
                        ushort progno = 1;
                        for (int i = 0; i < list_for_ui_AirA.Count; i++)
                        {
                            if (list_for_ui_AirA[i].t_ptc == ptcno)
                            {
                                progno = list_for_ui_AirA[i].t_programNumber;
                                break;
                            }
                        }
                        nValue = progno;
                    }
                }
                // If item 113 is absent, FirstOrDefault gives null and Remove simply returns
                // false.
                HospitalityFactoryItem itemForVIDSource = StaticMembers.fADATEntity.fileData.FirstOrDefault(d => d.uiSpecialId == 113);
                StaticMembers.fADATEntity.fileData.Remove(itemForVIDSource);
                string strJsonValue = "-1";
                // An empty ATSC display string means no match was found, so the unconverted packed
                // number is written instead.
                if (StaticMembers.modelType.ToUpper() == "ATSC" && DVBChannelValue != String.Empty)
                {
                    strJsonValue = DVBChannelValue;
                }
                else
                {
                    strJsonValue = nValue.ToString();
                }
                // The replacement is appended, so item 113 moves to the end of fileData rather
                // than keeping its old position.
                HospitalityFactoryItem hospitalityFactoryItem = new HospitalityFactoryItem();
                hospitalityFactoryItem.uiSpecialId = 113;
                hospitalityFactoryItem.iValue = strJsonValue;
                StaticMembers.fADATEntity.fileData.Add(hospitalityFactoryItem);
            }
            catch (HotelBackendTool.BLL.Exceptions.TVAppException) { }
            catch (Exception) { }
        }
        #endregion
    }
}
