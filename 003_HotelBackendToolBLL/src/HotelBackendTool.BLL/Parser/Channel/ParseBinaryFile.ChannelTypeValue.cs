/*
 * Turns the channel number entered in the hospitality item with ID 113 into a packed integer that
 * locates that channel in the configuration's channel map, and writes it back into the same item.
 * The code in the item with ID 295, together with the StaticMembers model type, year, region and
 * model names, selects which channel list is searched and how entries are matched. Most digital
 * branches put a secondary value (program number or service ID) in the upper 16 bits and a PTC or
 * transponder ID in the lower 16 bits. Analog branches store a single channel value instead.
 * Partial-class helpers supply the PTC-from-frequency mapping, satellite IDs and transponder data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using HotelBackendTool.Entity.TVConfig;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;




namespace HotelBackendTool.BLL.Parser.Channel
{
    partial class ParseBinaryFile
    {
        /// <summary>
        /// Run this at most once per data set: it overwrites item 113 with its own output, so a
        /// second call would read the packed number back as a channel number. The whole body sits
        /// in a try whose empty catch swallows every exception. A missing item, a failed parse or a
        /// missing channel field therefore leaves item 113 as it was.
        /// </summary>
        public void FindChannelTypeValue(Entity.TVConfig.Configuration hotelDataSet)
        {
            // Stays -1 when a branch finds no matching channel without throwing, for example an
            // unmatched ATSC cable analog or IP entry. That -1 is then written back.
            int tempVal = -1;
            try
            {
                // Find returns null when no item has ID 113 or 295; the following .Value then
                // throws, and the catch leaves everything unchanged.
                Entity.TVConfig.Item bufTempData = hotelDataSet.Hospitality.ItemList.Find(d => d.ID == 113);
                string strComboContent = bufTempData.Value;
                var pdfComboContent = hotelDataSet.Hospitality.ItemList.Find(d => d.ID == 295);
                string temp = pdfComboContent.Value;

                // Any model type other than ATSC takes the DVB branch below, where the same codes
                // from item 295 select different lists.
                if (StaticMembers.modelType.Equals("ATSC"))
                {
                    ushort progno, seqno;
                    if (temp.ToString() == "3") //ATSC Cable Digital
                    {
                        ushort displayno, minorNo;
                        // A plain number means minor number 0. Otherwise the text after the last
                        // dash is the minor number and everything before it is the major, so "7-2"
                        // gives displayno 7 and minorNo 2. For "1-2-3" the major part is "1-2",
                        // and ushort.Parse throws.
                        if (!strComboContent.Contains('-'))
                        {
                            minorNo = 0;
                            displayno = ushort.Parse(strComboContent);
                        }
                        else
                        {
                            minorNo = ushort.Parse(strComboContent.Substring(strComboContent.LastIndexOf('-') + 1));
                            displayno = ushort.Parse(strComboContent.Substring(0, strComboContent.LastIndexOf('-')));
                        }

                        progno = 0;
                        seqno = 0;

                        // Both numbers are compared as text after parsing, so an entry of "07-02"
                        // still matches a channel stored as 7 and 2. Any only guards the
                        // FirstOrDefault; with duplicate entries the first one in list order wins.
                        if (hotelDataSet.ChannelMap.ATSC.Cable.Digital.ChannelList.Any(d => d.DisplayNumber1.ToString() == displayno.ToString() && d.DisplayNumber2.ToString() == minorNo.ToString()))
                        {
                            Entity.TVConfig.Channel channel = hotelDataSet.ChannelMap.ATSC.Cable.Digital.ChannelList.FirstOrDefault(d => d.DisplayNumber1.ToString() == displayno.ToString() && d.DisplayNumber2.ToString() == minorNo.ToString());
                            progno = (ushort)channel.PTC.Value;
                            seqno = Convert.ToUInt16(channel.ProgramNumber);
                        }

                        // Packs the program number above the PTC: seqno 3 and progno 25 give 3 *
                        // 65536 + 25 = 196633. A seqno of 32768 or more sets the sign bit of the
                        // int, so the stored text is negative. When no channel matched, both
                        // values stay 0 and the result is 0.
                        tempVal = (seqno << 16) + progno;
                    }

                    else if (temp.ToString() == "1") //ATSC Air Digital
                    {
                        ushort displayno, minorNo;
                        
                        // Same display-number split as in the cable digital branch.
                        if (!strComboContent.Contains('-'))
                        {
                            minorNo = 0;
                            displayno = ushort.Parse(strComboContent);
                        }
                        else
                        {
                            minorNo = ushort.Parse(strComboContent.Substring(strComboContent.LastIndexOf('-') + 1));
                            displayno = ushort.Parse(strComboContent.Substring(0, strComboContent.LastIndexOf('-')));
                        }
                       
                        progno = 0;
                        seqno = 0;

                        if (hotelDataSet.ChannelMap.ATSC.Air.Digital.ChannelList.Any(d => d.DisplayNumber1.ToString() == displayno.ToString() && d.DisplayNumber2.ToString() == minorNo.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.ATSC.Air.Digital.ChannelList.FirstOrDefault(d => d.DisplayNumber1.ToString() == displayno.ToString() && d.DisplayNumber2.ToString() == minorNo.ToString());
                            progno = (ushort)thatChannel.PTC.Value;
                            seqno = (ushort)thatChannel.ProgramNumber.Value;
                        }

                        tempVal = (seqno << 16) + progno;
                    }

                    else if (temp.ToString() == "2")//ATSC Cable Analog
                    {
                        // Analog channels are matched against the raw entered text with no
                        // parsing, so "07" does not match a channel shown as "7". With no match,
                        // tempVal stays -1.
                        if (hotelDataSet.ChannelMap.ATSC.Cable.Analog.ChannelList.Any(d => d.DisplayNumber == strComboContent.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.ATSC.Cable.Analog.ChannelList.FirstOrDefault(d => d.DisplayNumber == strComboContent.ToString());
                            tempVal = thatChannel.PTC.Value;
                        }
                    }

                    else if (temp.ToString() == "4") // ATSC CableIP
                    {
                        // IP channels are matched only on the major number as text, so an entry
                        // containing a dash never matches here.
                        if (hotelDataSet.ChannelMap.ATSC.IPChannel.Digital.ChannelList.Any(d => d.DisplayNumber1.ToString() == strComboContent.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.ATSC.IPChannel.Digital.ChannelList.FirstOrDefault(d => d.DisplayNumber1.ToString() == strComboContent.ToString());
                            int seqno2 = Convert.ToInt16(thatChannel.ProgramNumber);
                            // Same packing as the ATSC digital branches, with the program number
                            // high and the PTC low.
                            tempVal = ((ushort)seqno2 << 16) + thatChannel.PTC.Value;
                        }
                    }

                    else //ATSC Air -Analog
                    {
                        // If no air analog channel has this display number, the entered text
                        // itself becomes the value, and non-numeric text throws.
                        if (hotelDataSet.ChannelMap.ATSC.Air.Analog.ChannelList.Any(d => d.DisplayNumber == strComboContent.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.ATSC.Air.Analog.ChannelList.FirstOrDefault(d => d.DisplayNumber == strComboContent.ToString());
                            tempVal = thatChannel.PTC.Value;
                        }
                        else
                        {
                            tempVal = int.Parse(strComboContent.ToString());
                        }
                        if (tempVal.ToString() == string.Empty)
                        {
                            tempVal = int.Parse(strComboContent.ToString());
                        }

                    }
                }
                else
                {
                    // DVB digital entries are looked up by program number rather than display
                    // number, and the entry must parse as a ushort (0 to 65535).
                    if (temp.ToString() == "1")  //DVBT Air Digital
                    {
                        int tuneparam = 0;
                        int ptcval = 0;

                        ushort progno = ushort.Parse(strComboContent);

                        if (hotelDataSet.ChannelMap.DVB.Air.Digital.ChannelList.Any(d => d.ProgramNumber.ToString() == progno.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.DVB.Air.Digital.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno.ToString());
                            if (thatChannel != null)
                            {
                                // Invariant culture makes a dotted frequency such as "474.0" parse
                                // the same way under any machine locale.
                                float Freqncy = float.Parse(thatChannel.Frequency, System.Globalization.CultureInfo.InvariantCulture);
                                tuneparam = Convert.ToUInt16(thatChannel.ServiceID);
                                ptcval = GetPTCfromFrequency(Freqncy, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"));
                            }
                        }
                        // The service ID goes in the high half and the PTC derived from the
                        // frequency in the low half. With no match, both stay 0.
                        tempVal = (tuneparam << 16) + ptcval;
                    }

                    else if (temp.ToString() == "3") // DVBC Cable Digital
                    {
                        ushort tuneparam = 0;
                        ushort ptcval = 0;
                        ushort progno = ushort.Parse(strComboContent);

                        if (hotelDataSet.ChannelMap.DVB.Cable.Digital.ChannelList.Any(d => d.ProgramNumber.ToString() == progno.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.DVB.Cable.Digital.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno.ToString());
                            if (thatChannel != null)
                            {
                                float Freqncy = float.Parse(thatChannel.Frequency, System.Globalization.CultureInfo.InvariantCulture);
                                tuneparam = Convert.ToUInt16(thatChannel.ServiceID);
                                // Same as air digital, except that the cable channel type key is
                                // passed to the PTC lookup.
                                ptcval = GetPTCfromFrequency(Freqncy, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV"));
                            }
                        }
                        
                        tempVal = (tuneparam << 16) + ptcval;
                    }

                    else if (temp.ToString() == "4" && (Convert.ToInt16(StaticMembers.Year) < 2016 && StaticMembers.Region == "EU" && StaticMembers.TVModelName.Contains("D690") && StaticMembers.swModel.Contains("T-MS14J")))
                    // DVBC Cable IP
                    {
                        // This IP branch handles code 4 only before 2016, and only when the region
                        // and both model-name checks pass. It must stay ahead of the next
                        // condition, which would otherwise send every pre-2016 code 4 to the
                        // satellite list.
                        if (hotelDataSet.ChannelMap.DVB.IPChannel.Digital.ChannelList.Any(d => d.DisplayNumber1.ToString() == strComboContent.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.DVB.IPChannel.Digital.ChannelList.FirstOrDefault(d => d.DisplayNumber1.ToString() == strComboContent.ToString());
                            tempVal = ((ushort)thatChannel.ProgramNumber.Value << 16) + thatChannel.PTC.Value;
                        }
                    }

                    else if ((temp.ToString() == "4" || temp.ToString() == "5") && Convert.ToInt16(StaticMembers.Year) < 2016 ||
                        (temp.ToString() == "5" && Convert.ToInt16(StaticMembers.Year) >= 2016))
                    {
                        // Reached for code 5 in any year, and for code 4 before 2016 when the IP
                        // checks above did not apply; both search the satellite list.
                        ushort sequenceno = 0;
                        ushort progno = 0;
                        ushort progno2 = ushort.Parse(strComboContent);

                        if (hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.Any(d => d.ProgramNumber.ToString() == progno2.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno2.ToString());
                            TTTransponderInfo transponderInfo;
                            transponderInfo.t_ntransponderId = -1;
                            transponderInfo.t_nsatelliteId = GetSatelliteID(thatChannel.SatelliteName);
                            transponderInfo.t_fecInner = Convert.ToInt32(thatChannel.FEC);
                            // The Frequency string is read as an integer and multiplied by 1000,
                            // so "11750" becomes 11750000. Text with a decimal point makes
                            // Convert.ToInt32 throw.
                            transponderInfo.t_fFreq = Convert.ToInt32(thatChannel.Frequency) * 1000;
                            transponderInfo.t_polarisation = Convert.ToInt32(thatChannel.Polarization);
                            transponderInfo.t_nSymbolRate = Convert.ToInt32(thatChannel.SymbolRate);
                            transponderInfo.t_useFlag = 0;
                            transponderInfo.t_nDataFormat = 0;
                            transponderInfo.t_nhasOAD = 0;
                            transponderInfo.t_nPID = 0;
                            transponderInfo.t_nSigAlgId = 0;
                            transponderInfo.t_modulation = 0;

                            // A returned transponder ID of 0 is treated as not found; any other
                            // value replaces the locally built record.
                            TTTransponderInfo transponderDetails = GetTransponderInfo(transponderInfo);

                            if (transponderDetails.t_ntransponderId != 0)
                            {
                                transponderInfo = transponderDetails;
                            }
                            else
                            {
                                // When the lookup fails, a new ID is placed past the end of the
                                // known transponder list: with 40 entries and the channel at index
                                // 2 this gives 40 + 2 + 1 = 43. If list_TransponderDB is null, the
                                // ID stays -1, which the ushort cast below turns into 65535.
                                int index = hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.FindIndex(d => d.ProgramNumber.ToString() == progno2.ToString());
                                if (list_TransponderDB != null)
                                {
                                    int value = list_TransponderDB.Count() + index + 1;
                                    transponderInfo.t_ntransponderId = value;
                                }
                            }

                            progno = (ushort)transponderInfo.t_ntransponderId;
                            sequenceno = Convert.ToUInt16(thatChannel.ServiceID);
                            // Service ID high and transponder ID low, as in the other digital
                            // branches.
                            tempVal = (sequenceno << 16) + progno;
                        }
                    }
                    else if (temp.ToString() == "6" &&  //Added for Airtel Channel List
                        (Convert.ToInt16(StaticMembers.Year) == 2016  && StaticMembers.Region == "ASIA"))
                    {
                        // Code 6 is handled here only in year 2016 with region ASIA, and only for
                        // channels whose satellite name equals the one DVBParser returns for 61.
                        // In other years or regions it falls through to the final else, and the
                        // entry is stored as a plain integer.
                        ushort sequenceno = 0;
                        ushort progno = 0;
                        ushort progno2 = ushort.Parse(strComboContent);

                        if (hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.Any(d => d.ProgramNumber.ToString() == progno2.ToString() &&  d.SatelliteName == DVBParser.GetSatelliteName(61)))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno2.ToString() && d.SatelliteName == DVBParser.GetSatelliteName(61));
                            TTTransponderInfo transponderInfo = new TTTransponderInfo();
                            if (thatChannel != null)
                            {
                                transponderInfo.t_ntransponderId = -1;
                                transponderInfo.t_nsatelliteId = GetSatelliteID(thatChannel.SatelliteName);
                                transponderInfo.t_fecInner = Convert.ToInt32(thatChannel.FEC);
                                transponderInfo.t_fFreq = Convert.ToInt32(thatChannel.Frequency) * 1000;
                                transponderInfo.t_polarisation = Convert.ToInt32(thatChannel.Polarization);
                                transponderInfo.t_nSymbolRate = Convert.ToInt32(thatChannel.SymbolRate);
                                transponderInfo.t_useFlag = 0;
                                transponderInfo.t_nDataFormat = 0;
                                transponderInfo.t_nhasOAD = 0;
                                transponderInfo.t_nPID = 0;
                                transponderInfo.t_nSigAlgId = 0;
                                transponderInfo.t_modulation = 0;

                                // Same transponder resolution as the branch above, but through a
                                // separate lookup method; a result ID of 0 again triggers the
                                // fallback numbering.
                                TTTransponderInfo transponderDetails = GetTransponderInfoAirtel(transponderInfo);

                                if (transponderDetails.t_ntransponderId != 0)
                                {
                                    transponderInfo = transponderDetails;
                                }
                                else
                                {
                                    int index = hotelDataSet.ChannelMap.DVB.Satellite.Digital.ChannelList.FindIndex(d => d.ProgramNumber.ToString() == progno2.ToString() && d.SatelliteName == DVBParser.GetSatelliteName(61));
                                    if (list_TransponderDB != null)
                                    {
                                        int value = list_TransponderDB.Count() + index + 1;
                                        transponderInfo.t_ntransponderId = value;
                                    }
                                }

                                progno = (ushort)transponderInfo.t_ntransponderId;
                                sequenceno = Convert.ToUInt16(thatChannel.ServiceID);
                                tempVal = (sequenceno << 16) + progno;
                            }
                        }
                    }
                    else if (temp.ToString() == "4" && (Convert.ToInt16(StaticMembers.Year) >= 2016 ))//DVBC Cable IP
                    {
                        // From 2016 on, code 4 always uses the IP list, with no region or model
                        // conditions. With no match, tempVal stays -1.
                        if (hotelDataSet.ChannelMap.DVB.IPChannel.Digital.ChannelList.Any(d => d.DisplayNumber1.ToString() == strComboContent.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.DVB.IPChannel.Digital.ChannelList.FirstOrDefault(d => d.DisplayNumber1.ToString() == strComboContent.ToString());
                            if (thatChannel != null)
                            {
                                tempVal = ((ushort)thatChannel.ProgramNumber.Value << 16) + thatChannel.PTC.Value;
                            }
                        }
                    }
                    else if (temp.ToString() == "0")
                    {
                        ushort progno = ushort.Parse(strComboContent);
                        ushort ptcval = progno;         // In case value from channel list is not available, assign same value as in excel

                        if (hotelDataSet.ChannelMap.DVB.Air.Analog.ChannelList.Any(d => d.ProgramNumber.ToString() == progno.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.DVB.Air.Analog.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno.ToString());
                            if (thatChannel != null)
                            {
                                ptcval = (ushort)thatChannel.PTC.Value;
                            }
                        }
                        // Only the low byte of the channel is kept, so a PTC of 300 would be
                        // stored as 300 & 255 = 44.
                        tempVal = 0xFF & ptcval;
                    }
                    else if (temp.ToString() == "2")
                    {
                        ushort progno = ushort.Parse(strComboContent);
                        // As in the air analog branch, the entered number is kept when the cable
                        // analog list has no match.
                        ushort ptcval = progno;
                        if (hotelDataSet.ChannelMap.DVB.Cable.Analog.ChannelList.Any(d => d.ProgramNumber.ToString() == progno.ToString()))
                        {
                            Entity.TVConfig.Channel thatChannel = hotelDataSet.ChannelMap.DVB.Cable.Analog.ChannelList.FirstOrDefault(d => d.ProgramNumber.ToString() == progno.ToString());
                            if (thatChannel != null)
                                ptcval = (ushort)thatChannel.PTC.Value;
                        }
                        tempVal = 0xFF & ptcval;
                    }
                    else
                    {
                        // Any other code stores the entered text unchanged as an integer;
                        // non-numeric text throws and leaves item 113 as it was.
                        tempVal = int.Parse(strComboContent);
                    }
                }

                // Single throws unless exactly one item has ID 113. The write replaces the entered
                // channel number with the packed value as decimal text.
                hotelDataSet.Hospitality.ItemList.Single(d => d.ID == 113).Value = tempVal.ToString();

            }
            catch (Exception)
            { }
        }

    }
}
