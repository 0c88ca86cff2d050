/*
 * Turns a stored time-channel factory setting from its packed tuning form into a user-facing
 * channel value, rebuilds the air and cable PTC frequency tables from a configuration, rebuilds
 * the room-type list, and pads channel names with null characters. FindTimeTypeLoadValue chooses a
 * pair of special IDs by model and reads the packed value through GetFactoryValue. It splits that
 * value into a PTC (low 16 bits) and a program number (high 16 bits) and searches this instance's
 * air, cable or satellite lists, chosen by the type item's value. It then swaps the time-channel
 * entry in the shared StaticMembers.fADATEntity.fileData list for a new one holding the result.
 * UpdateAIRCablePTCValue is static and fills static PTC lists, so its results are shared by every
 * instance.
 */
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.Entity.Hospitality;
using System;
using System.Collections.Generic;
using System.Linq;
using HotelBackendTool.Entity.TVConfig;
using System.Globalization;
using HotelBackendTool.BLL.Exceptions;

namespace HotelBackendTool.BLL.Parser.Channel
{
    /// <summary>
    /// File parser class
    /// </summary>
    internal partial class ParseBinaryFile
    {
        #region local variabled

        /// <summary>
        /// This instance's own factory item list; the method below reads and writes
        /// StaticMembers.fADATEntity.fileData instead.
        /// </summary>
        private readonly List<HospitalityFactoryItem> fileData = new List<HospitalityFactoryItem>();

        #endregion local variabled

        #region UI
        /// <summary>
        /// Finds the time type load value.
        /// </summary>
        public void FindTimeTypeLoadValue()
        {
            // Filled through the ref argument of GetFactoryValue; if it is left at -1, both 16-bit
            // halves decode to 65535.
            int valueField = -1;
            string setvalue = string.Empty;
            // These defaults are overwritten by both branches of the model check below.
            UInt32 uTimeChannel = 703; UInt32 uTimeChannelType = 702;
            string strErr = string.Empty;
            try
            {
                // Check model name & respective timer length
                if ((StaticMembers.m_Version.Contains("T-NT14L"))
                    || (StaticMembers.swModel.Contains("T-N14LJ"))
                    || (StaticMembers.swModel.Contains("T-NT16"))
                    || (StaticMembers.swModel.Contains("T-NT17")))
                {
                    // The listed models keep the type item at special ID 702 and the channel at
                    // 703; every other model uses 752 and 753.
                    uTimeChannelType = 702;
                    uTimeChannel = 703;
                }
                else
                {
                    uTimeChannelType = 752;
                    uTimeChannel = 753;
                }
                // for now looking at the device data to look for the factory data entries
                Hospitality.HospitalityMenuParser.GetFactoryValue(StaticMembers.fADATEntity, uTimeChannel, ref valueField);
                // Find returns null when no item has this ID, so the next line then throws and the
                // catch blocks end the method with fileData unchanged.
                HospitalityFactoryItem tmpItem = StaticMembers.fADATEntity.fileData.Find(d => d.uiSpecialId == uTimeChannelType);

                // This is the tuning source. Under ATSC, "0" selects the air list and any other
                // value the cable list. Otherwise "0" selects air, "1" cable, and anything else
                // satellite.
                string loadvalue = tmpItem.iValue;

                if (StaticMembers.modelType.ToUpper() == "ATSC")
                {
                    // Example: a packed value of 0x00030021 gives PTC 0x21 = 33 and program number
                    // 3; a match needs both to agree with the list entry.
                    ushort tempPtc = (ushort)(valueField & 0x0000FFFF);
                    ushort tempProgramnumber = (ushort)((valueField & 0xFFFF0000) >> 16);
                    ushort temp2 = 0;
                    ushort temp3 = 0;

                    if (loadvalue == "0")
                    {
                        for (int i = 0; i < this.List_AirDigital_ATSC_UI.Count; i++)
                        {
                            if ((this.List_AirDigital_ATSC_UI[i].t_programNumber == tempProgramnumber) && (this.List_AirDigital_ATSC_UI[i].t_ptc == tempPtc))
                            {
                                temp2 = List_AirDigital_ATSC_UI[i].t_majorNumber;
                                temp3 = List_AirDigital_ATSC_UI[i].t_minorNumber;
                        
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < this.List_CableDigital_ATSC_UI.Count; i++)
                        {
                            if ((this.List_CableDigital_ATSC_UI[i].t_programNumber == tempProgramnumber) && (this.List_CableDigital_ATSC_UI[i].t_ptc == tempPtc))
                            {
                                temp2 = List_CableDigital_ATSC_UI[i].t_majorNumber;
                                temp3 = List_CableDigital_ATSC_UI[i].t_minorNumber;
                               
                                break;
                            }
                        }
                    }
                    // The result is "major-minor", for example 7 and 2 give "7-2". With no match,
                    // both stay 0 and the result is "0-0".
                    if (temp3 != 0)
                        setvalue = temp2.ToString() + "-" + temp3.ToString();
                    else
                        setvalue = temp2.ToString() + "-0";
                }
                else
                {
                    ushort PTC = (ushort)(valueField & 0x0000FFFF);
                    ushort programNumber = (ushort)((valueField & 0xFFFF0000) >> 16);
                    ushort val = 0;

                    if (loadvalue == "0")
                    {
                        // The PTC is turned into a frequency (true for air, false for cable) and
                        // compared by exact float equality with each entry's frequency.
                        float freq = DVBParser.GetPTCatFrequency(PTC, true);
                        for (int i = 0; i < this.list_for_ui_AirD.Count; i++)
                        {
                            if ((this.list_for_ui_AirD[i].t_serviceId == programNumber) && (this.list_for_ui_AirD[i].t_frequency == freq))
                            {
                                val = this.list_for_ui_AirD[i].t_programNumber;
                                break;
                            }
                        }
                    }
                    else if (loadvalue == "1")
                    {
                        float freq = DVBParser.GetPTCatFrequency(PTC, false);
                        for (int i = 0; i < this.list_for_ui_CableD.Count; i++)
                        {
                            if ((this.list_for_ui_CableD[i].t_serviceId == programNumber) && (this.list_for_ui_CableD[i].t_frequency == freq))
                            {
                                val = this.list_for_ui_CableD[i].t_programNumber;
                                break;
                            }
                        }
                    }
                    else if ((Equals(loadvalue, "2")) && (StaticMembers.Region.Equals("ASIA")) && (StaticMembers.TVModelName.Contains("AE692")))
                    {
                        // The PTC half is used as a transponder ID. An entry matches only when its
                        // service ID, frequency, symbol rate, polarisation and FEC all equal the
                        // transponder's.
                        TTTransponderInfo currentTran = DVBParser.GetTransponderByTranID(PTC);
                        // get current satellite
                        for (int i = 0; i < this.list_for_ui_Sat.Count; i++)
                        {
                            TTDigitalMemoryItemSat tmp = this.list_for_ui_Sat[i];
                            int satelliteId = GetSatelliteID(tmp.t_sSatelliteName);
                            // For this region and model, only entries whose satellite name gives
                            // ID 61 from GetSatelliteID are considered.
                            if (satelliteId == 61)
                            {
                                if ((tmp.t_serviceId == programNumber) &&
                                    (currentTran.t_fFreq == tmp.t_transponderFreq) &&
                                    (currentTran.t_nSymbolRate == tmp.t_symbolRate) &&
                                    (currentTran.t_polarisation == tmp.t_pol) &&
                                    (currentTran.t_fecInner == tmp.t_fec))
                                {
                                    val = tmp.t_programNumber;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        TTTransponderInfo currentTran = DVBParser.GetTransponderByTranID(PTC);
                        // get current satellite
                        for (int i = 0; i < this.list_for_ui_Sat.Count; i++)
                        {
                            TTDigitalMemoryItemSat tmp = this.list_for_ui_Sat[i];
                            if ((tmp.t_serviceId == programNumber) &&
                                (currentTran.t_fFreq == tmp.t_transponderFreq) &&
                                (currentTran.t_nSymbolRate == tmp.t_symbolRate) &&
                                (currentTran.t_polarisation == tmp.t_pol) &&
                                (currentTran.t_fecInner == tmp.t_fec))
                            {
                                val = tmp.t_programNumber;
                                break;
                            }
                        }
                    }

                    // The packed value is replaced by the matched channel number, or by 0 when
                    // nothing matched.
                    valueField = val;
                }
                // get the current hospitality value
                HospitalityFactoryItem savedHospitalityItem = StaticMembers.fADATEntity.fileData.FirstOrDefault(d => d.uiSpecialId == uTimeChannel);
                // FirstOrDefault gives null when absent, and List.Remove(null) just returns false.
                // Only the first matching entry is removed, so any later duplicates stay.
                StaticMembers.fADATEntity.fileData.Remove(savedHospitalityItem);
                string val1 = "-1";
                // ATSC stores the "major-minor" string; other types store the channel number as
                // plain text.
                if (StaticMembers.modelType.ToUpper() == "ATSC")
                {
                    val1 = setvalue;
                }
                else
                {
                    val1 = valueField.ToString();
                }

                // create item
                HospitalityFactoryItem hospItem = new HospitalityFactoryItem
                {
                    uiSpecialId = uTimeChannel,
                    iValue = val1
                };
                // The new entry goes to the end of the list, so its position differs from the one
                // removed.
                StaticMembers.fADATEntity.fileData.Add(hospItem);
            }
            catch (TVAppException tae)
            {
                // The message is kept only in a local, so the method returns normally whether or
                // not the update happened.
                strErr = tae.Message;
            }
            catch (Exception ae)
            {
                strErr = ae.Message;
            }
        }
        #endregion UI

        #region Local members
        /// <summary>
        /// Updates the aircable ptc value.
        /// </summary>
        public static void UpdateAIRCablePTCValue(Configuration hotelDataSet)
        {
            // The air and cable PTC tables come from the configuration's PTCAir and PTCCable
            // sections.
            PTC file_PTCAir_Freq = hotelDataSet.PTCAir;
            PTC file_PTCCabl_Freq = hotelDataSet.PTCCable;

            // Clear existing ones
            file_PTCAir_TV.Clear();
            // Only the _TV lists are cleared. file_PTCAir and file_PTCCable are appended to
            // without clearing here, so they grow with each call.
            file_PTCCable_TV.Clear();
            TTPtcStorageElement entry;

            for (Int32 i = 0; i < file_PTCAir_Freq.Freq.Count; i++)
            {
                entry = new TTPtcStorageElement();
                entry.crc = 0;
                // Convert.ToByte throws OverflowException for values above 255.
                entry.dummy = Convert.ToByte(file_PTCAir_Freq.Freq[i].Dummy);
                // Writing and parsing with the invariant culture keeps '.' as the decimal
                // separator whatever the machine locale. For example, 55.25 becomes "55.25" and
                // then 55.25f.
                entry.freq = float.Parse(file_PTCAir_Freq.Freq[i].FreqValue.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                entry.freqType = (Byte)0;
                // ushort.Parse throws for text that is not a whole number from 0 to 65535.
                entry.ptc = ushort.Parse(file_PTCAir_Freq.Freq[i].PTC.ToString());
                file_PTCAir_TV.Add(entry);

                file_PTCAir.Add(entry);
            }

            for (int i = 0; i < file_PTCCabl_Freq.Freq.Count; i++)
            {
                entry = new TTPtcStorageElement();
                entry.crc = 0;
                entry.dummy = Convert.ToByte(file_PTCCabl_Freq.Freq[i].Dummy);
                // The cable loop follows the same conversion rules as the air loop above.
                entry.freq = float.Parse(file_PTCCabl_Freq.Freq[i].FreqValue.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                entry.freqType = (Byte)0;
                entry.ptc = ushort.Parse(file_PTCCabl_Freq.Freq[i].PTC.ToString());
                file_PTCCable_TV.Add(entry);
                
                file_PTCCable.Add(entry);
                
            }
        }


        /// <summary>
        /// Updates the channel data lists.
        /// </summary>
        private void UpdateChannelDataLists()
        {
            // The source is the shared static channel list, so every instance rebuilds from the
            // same data.
            List<ChannelInfo> _channelInfoList = StaticMembers._ChannelInfoList;
            // Clearing first means each call rebuilds roomTypeList entirely through AddChannel
            // rather than adding onto it.
            this.roomTypeList.Clear();
            foreach (var T in _channelInfoList)
            {
                AddChannel(T);
            }
        }

        /// <summary>
        /// Changes the channelstringtounicode.
        /// </summary>
        /// <param name="channelName">Name of the channel.</param>
        /// <returns>string</returns>
        public static string ChangeChannelstringtounicode(string channelName)
        {
            // The output is twice the input length. Each character is placed after a '\0', so "AB"
            // becomes "\0A\0B". An empty name gives an empty string, and a null name throws.
            char[] array = new char[(channelName.Length - 0) * 2];
            int j = 0;
            // i walks the output two slots at a time while j walks the input one character at a
            // time.
            for (int i = 0; i < channelName.Length * 2; i += 2)
            {
                array[i] = '\0';
                array[i + 1] = channelName[j];
                j++;
            }
            string result = new string(array);
            return result;
        }
        #endregion Local members

    }
}
