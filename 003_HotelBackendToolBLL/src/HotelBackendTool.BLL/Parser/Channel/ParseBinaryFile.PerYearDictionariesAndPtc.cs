/*
 * Builds per-year lookup tables that map a (year, enum member name) pair to the member's integer
 * value for channel types, input sources and tuners. The year comes from StaticMembers.Year and,
 * for some tables, the enum is picked by substrings of StaticMembers.swModel. The other methods
 * read these tables to turn channel-type names into codes and source numbers into names, to map
 * frequencies to PTC numbers, and to find genre entries for a channel.
 * PopulateChannelDictAsPeryear fills all three tables, so it has to run before
 * GetValFrmChnlDictAsPerYear, GetSrcNameAsPerYear or anything that calls them. External-source
 * channels are appended to the shared StaticMembers._ChannelInfoList using the running chNumber
 * counter, and the PTC air and cable lists can be written out as fixed-size binary records.
 */
#region NAMESPACE
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.BLL.Exceptions;
#endregion
namespace HotelBackendTool.BLL.Parser.Channel
{
    internal partial class ParseBinaryFile
    {
        #region GLOBALS
        /// <summary>
        /// In this part of the class it is read only by GetPTCfromFrequency. While it equals zero
        /// and the region is "CHI", cable frequencies are matched against file_PTCATV_Chi instead
        /// of file_PTCCable. Inside GetGenreCh, an int parameter with the same name hides this
        /// field.
        /// </summary>
        private decimal tunerType = decimal.Zero;

        #endregion
        #region METHODS
        #region PopulateDictorAsperyear
        /// <summary>
        /// Rebuilds dictChannelSource. The ESource2012 members always go in under the key "2012".
        /// Then one more enum goes in, chosen by model and year: ESource_NVT under "2013" for T-NVT
        /// models in 2013, or ESource under the current year for every other case.
        /// </summary>
        private void PopulateEsourceAsPerYear()
        {
            try
            {
                // The dictionary is reused and cleared rather than kept, so each call starts empty
                // and no entries remain from an earlier year selection.
                if (dictChannelSource == null)//create if null
                {
                    dictChannelSource = new Dictionary<KeyValuePair<string, string>, int>();
                }
                else//clear dict if not null
                {
                    dictChannelSource.Clear();
                }

                //commom source for 2012,2013,2014
                foreach (ESource2012 songSource in Enum.GetValues(typeof(ESource2012)))
                {
                    // Each key pairs a year string with the member name from ToString; the value
                    // stored is the member's integer value.
                    KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>("2012", songSource.ToString());
                    // Enum.GetValues returns one entry per member, and members sharing a value
                    // give the same name from ToString. The guard keeps the first value for a key
                    // and stops Add from throwing ArgumentException on a duplicate.
                    if (!dictChannelSource.ContainsKey(newdictvalue))
                    {
                        dictChannelSource.Add(newdictvalue, Convert.ToInt32(songSource));
                    }
                }

                //Since 2014, ESource_NVT includes ESource,So we needn't add these enum int to dict.
                if (StaticMembers.swModel.Contains("T-NVT") && StaticMembers.Year.Equals("2013"))
                {
                    // The year key here is the literal "2013", which matches the condition above,
                    // so these entries sit beside the "2012" ones.
                    foreach (ESource_NVT songSource in Enum.GetValues(typeof(ESource_NVT)))
                    {
                        KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>("2013", songSource.ToString());
                        if (!dictChannelSource.ContainsKey(newdictvalue))
                        {
                            dictChannelSource.Add(newdictvalue, Convert.ToInt32(songSource));
                        }
                    }
                }
                else
                {
                    // Keys use the current year. When the year is "2012", any ESource name that is
                    // also in ESource2012 produces a key that already exists, so the ESource2012
                    // value added above is kept.
                    foreach (ESource songSource in Enum.GetValues(typeof(ESource)))
                    {
                        KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>(StaticMembers.Year, songSource.ToString());
                        if (!dictChannelSource.ContainsKey(newdictvalue))
                        {
                            dictChannelSource.Add(newdictvalue, Convert.ToInt32(songSource));
                        }
                    }
                }
            }
            catch (TVAppException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other exception becomes a TVAppException that carries only the message.
                // Callers need to catch just one type, but the original exception type and stack
                // trace are not passed on.
                throw new TVAppException(ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds dictChannelTunner from one tuner enum chosen by the year: ETVTunner for 2012,
        /// ETVTunner2013 for 2013, ETVTunner2014 for 2014 through 2018. Unlike the source and
        /// channel tables, no 2012 entries are added for the later years.
        /// </summary>
        private void populateTVTunnerAsPerYear()
        {
            try
            {
                if (dictChannelTunner == null)//create if null
                {
                    dictChannelTunner = new Dictionary<KeyValuePair<string, string>, int>();
                }
                else//clear dict if not null
                {
                    dictChannelTunner.Clear();
                }
                // store Tunner values per year
                if (StaticMembers.Year == "2012")
                {
                    foreach (ETVTunner songSource in Enum.GetValues(typeof(ETVTunner)))
                    {
                        KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>("2012", songSource.ToString());
                        if (!dictChannelTunner.ContainsKey(newdictvalue))
                        {
                            dictChannelTunner.Add(newdictvalue, Convert.ToInt32(songSource));
                        }
                    }
                }
                else if (StaticMembers.Year == "2013")
                {
                    foreach (ETVTunner2013 songSource in Enum.GetValues(typeof(ETVTunner2013)))
                    {
                        KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>(StaticMembers.Year, songSource.ToString());
                        if (!dictChannelTunner.ContainsKey(newdictvalue))
                        {
                            dictChannelTunner.Add(newdictvalue, Convert.ToInt32(songSource));
                        }
                    }
                }
                else if (StaticMembers.Year == "2014" || StaticMembers.Year == "2015" || StaticMembers.Year == "2016" || StaticMembers.Year == "2017"|| StaticMembers.Year == "2018")
                {
                    foreach (ETVTunner2014 songSource in Enum.GetValues(typeof(ETVTunner2014)))
                    {
                        KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>(StaticMembers.Year, songSource.ToString());
                        if (!dictChannelTunner.ContainsKey(newdictvalue))
                        {
                            dictChannelTunner.Add(newdictvalue, Convert.ToInt32(songSource));
                        }
                    }
                }
            }
            catch (TVAppException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new TVAppException(ex.Message);
            }
        }
        /// <summary>
        /// Public entry point that rebuilds the channel-type table and then the source and tuner
        /// tables. Every later lookup in this class depends on these tables, so this must be called
        /// again whenever StaticMembers.Year or swModel changes.
        /// </summary>
        public void PopulateChannelDictAsPeryear()
        {
            try
            {
                if (dictChannelType == null)//create if null
                {
                    dictChannelType = new Dictionary<KeyValuePair<string, string>, int>();
                }
                else//clear dict if not null
                {
                    dictChannelType.Clear();
                }
                // common for 2012,2013,2014,2015,2016 store enum values
                foreach (EChannelType2012 songSource in Enum.GetValues(typeof(EChannelType2012)))
                {
                    // The EChannelType2012 names are always stored under "2012", whatever the
                    // current year is, so lookups keyed "2012" work in every configuration.
                    KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>("2012", songSource.ToString());
                    if (!dictChannelType.ContainsKey(newdictvalue))
                    {
                        dictChannelType.Add(newdictvalue, Convert.ToInt32(songSource));
                    }

                }

                // For 2013 the key is the literal "2013". For 2014 to 2017 the enum depends on the
                // model string; for 2018 only T-NT17L models get year-specific entries.
                if (StaticMembers.Year == "2013")
                {
                    foreach (EChannelType songSource in Enum.GetValues(typeof(EChannelType)))
                    {
                        KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>("2013", songSource.ToString());
                        if (!dictChannelType.ContainsKey(newdictvalue))
                        {
                            dictChannelType.Add(newdictvalue, Convert.ToInt32(songSource));
                        }
                    }
                }
                else if (StaticMembers.Year == "2014" || StaticMembers.Year == "2015" || StaticMembers.Year == "2016" ||StaticMembers.Year=="2017")
                {
                    // Contains matches substrings, so any model containing "T-MST14J" already
                    // passes the first test. This test is checked before the N14L/NT16L/NT17L one,
                    // so a model string matching both groups gets EChannelType_2014_X14.
                    if (StaticMembers.swModel.Contains("T-MST14") || StaticMembers.swModel.Contains("T-MS14J") || StaticMembers.swModel.Contains("T-MST14J") || StaticMembers.swModel.Contains("T-M14H"))
                    {
                        foreach (EChannelType_2014_X14 songSource in Enum.GetValues(typeof(EChannelType_2014_X14)))
                        {
                            KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>(StaticMembers.Year, songSource.ToString());
                            if (!dictChannelType.ContainsKey(newdictvalue))
                            {
                                dictChannelType.Add(newdictvalue, Convert.ToInt32(songSource));
                            }
                        }
                    }
                    else if (StaticMembers.swModel.Contains("T-N14L")||StaticMembers.swModel.Contains("T-NT16L")|| StaticMembers.swModel.Contains("T-NT17L"))
                    {
                        
                            // Example: with Year "2016" and a swModel containing "T-NT16L", the
                            // first test fails and the EChannelType_2015_NT names are stored under
                            // "2016".
                            foreach (EChannelType_2015_NT songSource in Enum.GetValues(typeof(EChannelType_2015_NT)))
                            {
                                KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>(StaticMembers.Year, songSource.ToString());
                                if (!dictChannelType.ContainsKey(newdictvalue))
                                {
                                    dictChannelType.Add(newdictvalue, Convert.ToInt32(songSource));
                                }
                            }
                        
                    }
                    else
                    {
                        // Every other 2014 to 2017 model falls through to EChannelType_2014_NT14.
                        foreach (EChannelType_2014_NT14 songSource in Enum.GetValues(typeof(EChannelType_2014_NT14)))
                        {
                            KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>(StaticMembers.Year, songSource.ToString());
                            if (!dictChannelType.ContainsKey(newdictvalue))
                            {
                                dictChannelType.Add(newdictvalue, Convert.ToInt32(songSource));
                            }
                        }
                    }
                }
                else if(StaticMembers.Year=="2018")
                {
                    // For 2018, models without "T-NT17L" get only the "2012" entries. Lookups
                    // keyed "2018" then miss, and GetValFrmChnlDictAsPerYear returns 0 for them.
                    if ( StaticMembers.swModel.Contains("T-NT17L"))
                    {
                        foreach (EChannelType_2015_NT songSource in Enum.GetValues(typeof(EChannelType_2015_NT)))
                        {
                            KeyValuePair<string, string> newdictvalue = new KeyValuePair<string, string>(StaticMembers.Year, songSource.ToString());
                            if (!dictChannelType.ContainsKey(newdictvalue))
                            {
                                dictChannelType.Add(newdictvalue, Convert.ToInt32(songSource));
                            }
                        }
                    }
                }
                // The source and tuner tables are rebuilt only here. An exception while building
                // the channel table skips both of them and leaves them as they were before.
                PopulateEsourceAsPerYear();
                populateTVTunnerAsPerYear();

            }
            catch (TVAppException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new TVAppException(ex.Message);
            }
        }

        #endregion
        /// <summary>
        /// Reverse lookup that returns the member name whose stored value equals enumNumber under
        /// the given year, or an empty string if there is none. A null enumNumber never equals an
        /// int, so it also returns an empty string. dictChannelSource must have been populated
        /// first.
        /// </summary>
        public string GetSrcNameAsPerYear(string year, int? enumNumber)
        {
            string retval = string.Empty;
            IEnumerable<KeyValuePair<string, string>> varKeyValue = null;
            try
            {
                // Where is lazy, so the predicate runs over all keys once for Count and again for
                // ElementAt. Each call is a linear scan of the whole dictionary.
                varKeyValue = dictChannelSource.Keys.Where(x => { return dictChannelSource[x] == enumNumber && x.Key == year; });

                if (varKeyValue.Count() > 0)
                {
                    // If several names share the same value for a year, the result is whichever
                    // key the dictionary enumerates first.
                    retval = varKeyValue.ElementAt(0).Value;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                varKeyValue = null;
            }
            return retval;
        }
        /// <summary>
        /// Returns the channel-type code for (year, enumText). It returns -1001 when the table is
        /// null or empty, and 0 when the table has entries but not this key. Callers cast the
        /// result to byte: -1001 becomes 23 and 0 stays 0, so a missing key is indistinguishable
        /// from a real code of 0 or 23.
        /// </summary>
        protected int GetValFrmChnlDictAsPerYear(string year, string enumText)
        {
            string exceptionmsg = string.Empty;
            int val = 0;
            try
            {
                if (dictChannelType == null || dictChannelType.Count == 0)
                {
                    val = -1001;
                }
                // This check is separate from the one above, so a found key overrides the -1001
                // default. The -1001 result only remains when the table is null or empty.
                if (dictChannelType != null && dictChannelType.ContainsKey(new KeyValuePair<string, string>(year, enumText)))
                {
                    val = dictChannelType[new KeyValuePair<string, string>(year, enumText)];
                }
            }
            catch (TVAppException ex)
            {
                exceptionmsg = ex.Message;
                val = -1001;
                throw new TVAppException(exceptionmsg);
            }
            catch (Exception ex)
            {
                exceptionmsg = ex.ToString();
                val = -1001;
                throw new TVAppException(exceptionmsg);
            }
            return val;
        }

        /// <summary>
        /// Air external sources are appended before cable ones. Because chNumber increases on each
        /// append, air entries get the lower numbers in this pass.
        /// </summary>
        public virtual void OnLoadChannelMapBin(string modelType)
        {
            UpdateExternalList(0);
            UpdateExternalList(1);
        }

        /// <summary>
        /// update External Source channel List
        /// </summary>
        private void UpdateExternalList(int antennaTypeVal)
        {
            try
            {
                // 0 selects list_for_ui_AirEx and 1 selects list_for_ui_CableEx; any other value
                // adds nothing.
                switch (antennaTypeVal)
                {
                    case 0:
                        for (int ui = 0; ui < list_for_ui_AirEx.Count; ui++)
                        {
                            ChannelInfo info = new ChannelInfo();

                            // chNumber is post-incremented and shared, so numbering continues from
                            // whatever value earlier code left in it.
                            info.number = chNumber++;//for all
                            info.roomType = 0;
                            info.ptcNumber = (int)(list_for_ui_AirEx[ui].t_ptc);
                            info.majorNumber = (int)(list_for_ui_AirEx[ui].t_major);


                            info.programNumber = (int)(list_for_ui_AirEx[ui].t_programNumber);
                            info.channelName = Utils.Utils.ChangeChannelunicodetoString(list_for_ui_AirEx[ui].t_channelName);//show channel value list box
                            // The program number is used as a source enum value in the reverse
                            // lookup. The call is repeated below, so both calls must see the same
                            // dictionary.
                            if (!GetSrcNameAsPerYear(StaticMembers.Year, info.programNumber).Equals(""))
                            {
                                // Substring drops the first twelve characters, the length of
                                // "SOURCE_TYPE_", whatever they are: "SOURCE_TYPE_X" gives "X". A
                                // matched name shorter than twelve characters would make Substring
                                // throw ArgumentOutOfRangeException.
                                info.extName = GetSrcNameAsPerYear(StaticMembers.Year, info.programNumber).Substring("SOURCE_TYPE_".Length);//vga source value
                            }
                            info.antennaType = (int)EAntennaType.ANT_AIR;
                            info.tunerType = (int)ETunerType.TUNER_EXTERNAL;


                            info.strDispnum = info.majorNumber.ToString();
                            // The favourite byte packs three bank flags: bit 2 goes to bank1, bit
                            // 1 to bank2 and bit 0 to bank3. For example, t_favorite 5 (binary
                            // 101) gives bank1 = 1, bank2 = 0, bank3 = 1.
                            info.bank1 = ((list_for_ui_AirEx[ui].t_favorite >> 2) & 0x01);
                            info.bank2 = ((list_for_ui_AirEx[ui].t_favorite >> 1) & 0x01);
                            info.bank3 = ((list_for_ui_AirEx[ui].t_favorite >> 0) & 0x01);
                            info.favorite = list_for_ui_AirEx[ui].t_favorite;
                            // tsId and frequency are fixed values (-1 and "0"), not read from the
                            // list entry. serviceId repeats the program number.
                            info.tsId = -1;
                            info.serviceId = (int)list_for_ui_AirEx[ui].t_programNumber;
                            info.frequency = "0";
                            info.hidden = (byte)0;
                            StaticMembers._ChannelInfoList.Add(info);
                        }
                        break;
                    case 1:
                        // Mirrors case 0 with the cable list and ANT_CABLE; changes to one branch
                        // need the same change in the other.
                        for (int ui = 0; ui < list_for_ui_CableEx.Count; ui++)
                        {
                            ChannelInfo info = new ChannelInfo();

                            info.number = chNumber++;//for all
                            info.roomType = 0;
                            info.ptcNumber = (int)(list_for_ui_CableEx[ui].t_ptc);
                            info.majorNumber = (int)(list_for_ui_CableEx[ui].t_major);

                            info.programNumber = (int)(list_for_ui_CableEx[ui].t_programNumber);
                            info.channelName = Utils.Utils.ChangeChannelunicodetoString(list_for_ui_CableEx[ui].t_channelName);//show channel value list box
                            if (!GetSrcNameAsPerYear(StaticMembers.Year, info.programNumber).Equals(""))
                            {
                                info.extName = GetSrcNameAsPerYear(StaticMembers.Year, info.programNumber).Substring("SOURCE_TYPE_".Length);//vga source value
                            }
                            info.antennaType = (int)EAntennaType.ANT_CABLE;
                            info.tunerType = (int)ETunerType.TUNER_EXTERNAL;


                            info.strDispnum = info.majorNumber.ToString();
                            info.bank1 = ((list_for_ui_CableEx[ui].t_favorite >> 2) & 0x01);
                            info.bank2 = ((list_for_ui_CableEx[ui].t_favorite >> 1) & 0x01);
                            info.bank3 = ((list_for_ui_CableEx[ui].t_favorite >> 0) & 0x01);
                            info.favorite = list_for_ui_CableEx[ui].t_favorite;
                            info.hidden = (byte)0;
                            info.tsId = -1;
                            info.serviceId = (int)list_for_ui_CableEx[ui].t_programNumber;
                            info.frequency = "0";
                            StaticMembers._ChannelInfoList.Add(info);
                        }
                        break;

                }
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
            catch (FormatException ex)
            {
                throw ex;
            }
            catch (IndexOutOfRangeException ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Each entry in file_PTCAir or file_PTCCable starts a run of PTC numbers that ends before
        /// the next entry's ptc, with frequencies 6 apart from the entry's freq. The method returns
        /// the PTC whose computed frequency equals dFreq exactly, or 255 when dFreq is negative or
        /// nothing matches.
        /// </summary>
        public static byte GetPTCFromFrequencyATSC(double dFreq, bool bAntenna)
        {
            int idx = 0;
            bool found = false;
            byte ptc = 255;
            if (dFreq < 0)
            {
                return 255;
            }
            if (bAntenna)
            {
                // Scanning stops at the end of the list or at an entry whose ptc is 255. The last
                // entry has no successor to bound its run, so it never yields a match.
                while (idx < file_PTCAir.Count && file_PTCAir[idx].ptc != 255)
                {
                    for (ushort ui = file_PTCAir[idx].ptc; (idx + 1) < file_PTCAir.Count && ui < file_PTCAir[idx + 1].ptc; ui++)
                    {
                        // Worked example: entries {ptc 2, freq 57} then {ptc 5, freq 79} expand to
                        // ptc 2, 3, 4 at 57, 63, 69. A dFreq of 63 returns 3, and 64 matches
                        // nothing there because the comparison has no tolerance.
                        var frequency = (ui - file_PTCAir[idx].ptc) * 6 + file_PTCAir[idx].freq;
                        if (dFreq.Equals(frequency))
                        {
                            // The cast keeps only the low byte, so a run reaching past 255 would
                            // wrap around.
                            ptc = (byte)ui;
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                    idx++;
                }
            }
            else
            {
                while (idx < file_PTCCable.Count && file_PTCCable[idx].ptc != 255)
                {
                    for (ushort ui = file_PTCCable[idx].ptc; (idx + 1) < file_PTCCable.Count && ui < file_PTCCable[idx + 1].ptc; ui++)
                    {
                        var frequency = (ui - file_PTCCable[idx].ptc) * 6 + file_PTCCable[idx].freq;
                        if (dFreq.Equals(frequency))
                        {
                            ptc = (byte)ui;
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                    idx++;
                }
            }
            return ptc;
        }
        /// <summary>
        /// Unlike GetPTCFromFrequencyATSC, this matches only the frequencies stored in the entries
        /// themselves, with no 6-unit expansion, and returns 65535 when nothing matches. It needs
        /// the channel-type table populated so the DTV and ATV codes resolve.
        /// </summary>
        public ushort GetPTCfromFrequency(float fFreq, byte bType)
        {
            ushort uiPtc = 65535;

            // A type equal to the DTV or ATV code uses the air list; every other type, including
            // codes missing from the table, takes the cable path.
            if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV")
                     || bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"))//AIR
            {
                // Find is used only for its side effect on uiPtc. It stops at the first entry
                // whose freq equals fFreq exactly, so the earliest matching entry wins.
                file_PTCAir.Find(item =>
                {
                    if (item.freq == fFreq)
                    {
                        uiPtc = item.ptc;
                        return true;
                    }
                    return false;
                });
            }
            else//Cable
            {
                // Only the CHI region with the tunerType field at zero switches to
                // file_PTCATV_Chi; every other case reads file_PTCCable.
                if (StaticMembers.m_sRegion.Equals("CHI") && tunerType == 0M)
                {
                    file_PTCATV_Chi.Find(item =>
                    {
                        if (item.freq == fFreq)
                        {
                            uiPtc = item.ptc;
                            return true;
                        }
                        return false;
                    });
                }
                else
                {
                    file_PTCCable.Find(item =>
                    {
                        if (item.freq == fFreq)
                        {
                            uiPtc = item.ptc;
                            return true;
                        }
                        return false;
                    });
                }//if CH tunerType

            }//else cable
            return uiPtc;
        }
        /// <summary>
        /// Scans list_GenreChannel and returns the first entry that matches the channel's tuner and
        /// antenna types plus its PTC, service number and transport stream id. Returns null when
        /// the list is null or nothing matches. Because GenreTv is a struct, the result is a copy
        /// of the list element.
        /// </summary>
        public GenreTv? GetGenreCh(int tunerType, int antennaType, float freq, float ptc, ushort serviceId, int iDVBTsId)
        {
            #region FromTXT
            int foundItemIndex = -1;
            GenreTv gh;
            ushort uiPtcTemp = 0;
            if (list_GenreChannel != null)//from txts
            {
                for (int d = 0; d < list_GenreChannel.Count; d++)
                {
                    gh = list_GenreChannel[d];

                    #region NewLogicStr
                    // Each entry's channel type code is compared, in this order, with codes looked
                    // up by name. If a name is missing from the table, its code is 0, so an entry
                    // whose type is 0 lands in the first branch with a missing name.
                    if (gh.T_channelType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"))
                    {
                        // The table of accepted (tunerType, antennaType) pairs is: ATV (0,0), CATV
                        // (0,1), DTV (1,0), CDTV (1,1), SDTV (1,2), AIR_EXTSRC (2,0) and
                        // CABLE_EXTSRC (2,1). Any other pair never matches.
                        if (tunerType == 0 && antennaType == 0)
                        {
                            // The float ptc is truncated toward zero by the cast, so 7.9 is
                            // compared as 7.
                            uiPtcTemp = (ushort)ptc;
                            if (gh.T_ptc == uiPtcTemp && gh.T_TTPN == serviceId && gh.T_TSId == iDVBTsId)
                            {
                                foundItemIndex = d;
                            }
                        }
                    }
                    else if (gh.T_channelType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"))
                    {

                        if (tunerType == 0 && antennaType == 1)
                        {
                            uiPtcTemp = (ushort)ptc;
                            if (gh.T_ptc == uiPtcTemp && gh.T_TTPN == serviceId && gh.T_TSId == iDVBTsId)
                            {
                                foundItemIndex = d;
                            }
                        }
                    }
                    else if (gh.T_channelType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"))// Dvbt save Frequency as ptc 
                    {
                        if (tunerType == 1 && antennaType == 0)
                        {
                            // For DTV and CDTV the stored PTC is compared with one derived from
                            // freq through GetPTCfromFrequency. An unmatched frequency gives 65535
                            // and will not equal a real entry.
                            uiPtcTemp = GetPTCfromFrequency(freq, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"));
                            if (gh.T_ptc == uiPtcTemp && gh.T_TTPN == serviceId && gh.T_TSId == iDVBTsId)
                            {
                                foundItemIndex = d;
                            }
                        }
                    }
                    else if (gh.T_channelType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV"))
                    {
                        if (tunerType == 1 && antennaType == 1)
                        {
                            uiPtcTemp = GetPTCfromFrequency(freq, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV"));
                            if (gh.T_ptc == uiPtcTemp && gh.T_TTPN == serviceId && gh.T_TSId == iDVBTsId)
                            {
                                foundItemIndex = d;
                            }
                        }
                    }
                    else if (gh.T_channelType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_SDTV"))
                    {
                        if (tunerType == 1 && antennaType == 2)
                        {
                            uiPtcTemp = (ushort)ptc;
                            if (gh.T_ptc == uiPtcTemp && gh.T_TTPN == serviceId && gh.T_TSId == iDVBTsId)
                            {
                                foundItemIndex = d;
                            }
                        }
                    }
                    else if (gh.T_channelType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"))
                    {
                        if (tunerType == 2 && antennaType == 0)
                        {
                            uiPtcTemp = (ushort)ptc;
                            // For external sources, T_TTPN is compared with the PTC value instead
                            // of serviceId, so the serviceId argument plays no part in these two
                            // branches.
                            if (gh.T_ptc == uiPtcTemp && gh.T_TTPN == (int)uiPtcTemp && gh.T_TSId == iDVBTsId)
                            {
                                foundItemIndex = d;
                            }
                        }
                    }
                    else if (gh.T_channelType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"))
                    {
                        if (tunerType == 2 && antennaType == 1)
                        {
                            uiPtcTemp = (ushort)ptc;
                            if (gh.T_ptc == uiPtcTemp && gh.T_TTPN == (int)uiPtcTemp && gh.T_TSId == iDVBTsId)
                            {
                                foundItemIndex = d;
                            }
                        }
                    }
                    else
                    {
                        // A channel type matching none of the codes resets the index so the scan
                        // continues with the next entry.
                        foundItemIndex = -1;
                    }
                    #endregion
                    if (foundItemIndex != -1)//found
                    {
                        break;
                    }
                }
            }//from txts
            #endregion

            // The bounds check keeps the indexer from running when nothing was found.
            return (list_GenreChannel != null && foundItemIndex > -1 && foundItemIndex < list_GenreChannel.Count) ? new Nullable<GenreTv>(list_GenreChannel[foundItemIndex]) : null;
        }
        #region PtcFile Save PTC AIR/Cable
        /// <summary>
        /// Writes file_PTCAir_TV as consecutive fixed-size records to sPath + sFileName. The two
        /// strings are joined directly, so sPath must already end with a separator. FileMode.Create
        /// replaces any existing file. An empty or null list returns true without touching the
        /// disk.
        /// </summary>
        public bool Save_PTCAIRFile(string sPath, string sFileName)
        {
            // Returning true here means callers cannot tell an empty list from a successful write.
            if (file_PTCAir_TV == null || (file_PTCAir_TV != null && file_PTCAir_TV.Count == 0)) return true;
            FileStream fs = null;
            try
            {
                fs = new FileStream(sPath + sFileName, FileMode.Create);
                if (fs.CanWrite == false)
                {
                    Console.WriteLine("File Operation: Write Failed in PTC AIR \n");
                    // The finally block still closes the stream on this early return.
                    return false;
                }
                // Write the PTC into File.
                byte[] szTemp = new byte[uiTTPtcStorageElementSize];
                // Each record fills twelve bytes in this order: freqType as four little-endian
                // bytes, four bytes of freq, two bytes of ptc, the dummy byte, then a check byte
                // from StaticMembers.CalculateCRC over ptc, freq and freqType.
                TTPtcStorageElement ptc = new TTPtcStorageElement();
                ushort uiCount;
                for (ushort uiIdx = 0; uiIdx < file_PTCAir_TV.Count; uiIdx++)
                {
                    uiCount = 0;
                    ptc = file_PTCAir_TV[uiIdx];
                    // Shifting and masking produces least-significant-byte-first order regardless
                    // of the host. The freq and ptc bytes below come from BitConverter, which
                    // follows the host's byte order.
                    szTemp[uiCount++] = (byte)((ptc.freqType) & 0xFF);
                    szTemp[uiCount++] = (byte)(((ptc.freqType) & 0xFF00) >> 8);
                    szTemp[uiCount++] = (byte)(((ptc.freqType) & 0xFF0000) >> 16);
                    szTemp[uiCount++] = (byte)(((ptc.freqType) & 0xFF000000) >> 24);
                    byte[] bTemp = BitConverter.GetBytes(ptc.freq);
                    szTemp[uiCount++] = bTemp[0];
                    szTemp[uiCount++] = bTemp[1];
                    szTemp[uiCount++] = bTemp[2];
                    szTemp[uiCount++] = bTemp[3];

                    byte[] pTmp = BitConverter.GetBytes(ptc.ptc);
                    szTemp[uiCount++] = pTmp[0];
                    szTemp[uiCount++] = pTmp[1];

                    szTemp[uiCount++] = ptc.dummy;

                    byte check = StaticMembers.CalculateCRC(ptc.ptc, ptc.freq, ptc.freqType);
                    szTemp[uiCount++] = check;

                    // A record is written only when the twelve bytes filled here exactly match
                    // uiTTPtcStorageElementSize. With any other size constant, nothing is written,
                    // or the buffer indexing throws.
                    if (uiCount == uiTTPtcStorageElementSize)
                    {
                        fs.Write(szTemp, 0, uiTTPtcStorageElementSize);
                    }
                }
            }
            catch (TVAppException ex)
            {
                throw new TVAppException(ex.Message);
            }
            catch (Exception ex)
            {

                // Failures, including IO errors from opening or writing the stream, reach the
                // caller as TVAppException with the message only.
                throw new TVAppException(ex.Message);
            }
            finally
            {
                // Close and Dispose run on every exit path, including the early false return and
                // rethrown exceptions.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Same record layout and rules as Save_PTCAIRFile, applied to file_PTCCable_TV. A change
        /// to the format needs to be made in both methods so the air and cable files stay readable
        /// by the same reader.
        /// </summary>
        public bool Save_PTCCABLEFile(string sPath, string sFileName)
        {
            if (file_PTCCable_TV == null || (file_PTCCable_TV != null && file_PTCCable_TV.Count == 0)) return true;
            FileStream fs = null;
            try
            {
                fs = new FileStream(sPath + sFileName, FileMode.Create);
                if (fs.CanWrite == false)
                {
                    Console.WriteLine("File Operation: Write Failed in PTC CABLE  \n");
                    return false;
                }
                byte[] szTemp = new byte[uiTTPtcStorageElementSize];
                TTPtcStorageElement ptc = new TTPtcStorageElement();
                ushort uiCount;
                for (int uiIdx = 0; uiIdx < file_PTCCable_TV.Count; uiIdx++)
                {
                    uiCount = 0;
                    ptc = file_PTCCable_TV[uiIdx];
                    szTemp[uiCount++] = (byte)((ptc.freqType) & 0xFF);
                    szTemp[uiCount++] = (byte)(((ptc.freqType) & 0xFF00) >> 8);
                    szTemp[uiCount++] = (byte)(((ptc.freqType) & 0xFF0000) >> 16);
                    szTemp[uiCount++] = (byte)(((ptc.freqType) & 0xFF000000) >> 24);
                    byte[] bTemp = BitConverter.GetBytes(ptc.freq);
                    szTemp[uiCount++] = bTemp[0];
                    szTemp[uiCount++] = bTemp[1];
                    szTemp[uiCount++] = bTemp[2];
                    szTemp[uiCount++] = bTemp[3];

                    byte[] pTmp = BitConverter.GetBytes(ptc.ptc);
                    szTemp[uiCount++] = pTmp[0];
                    szTemp[uiCount++] = pTmp[1];

                    szTemp[uiCount++] = ptc.dummy;

                    byte check = StaticMembers.CalculateCRC(ptc.ptc, ptc.freq, ptc.freqType);
                    szTemp[uiCount++] = check;

                    if (uiCount == uiTTPtcStorageElementSize)
                    {
                        fs.Write(szTemp, 0, uiTTPtcStorageElementSize);
                    }
                }
            }
            catch (TVAppException ex)
            {
                throw new TVAppException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new TVAppException(ex.Message);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
            return true;
        }
        #endregion
        #endregion

        #region ATTRIBUTES
        #endregion
    }
}
