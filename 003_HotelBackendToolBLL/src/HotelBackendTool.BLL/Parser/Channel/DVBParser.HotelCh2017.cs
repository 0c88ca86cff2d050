/*
 * Writes the hotel channel list to a binary file named HotelCh, picks a default data directory for
 * the current model, and rebuilds the channel lists when a channel map is loaded, as part of the
 * partial DVBParser class. Save_HotelCh2017 turns each GenreTv in list_GenreChannel into a fixed
 * 116-byte record, storing multi-byte fields low byte first, and writes the records one after
 * another. Get_DefaultDir reads StaticMembers (year, region, software model, TV model name) and
 * satellite checks from Utils to return a relative directory, or an empty string when nothing
 * matches. OnLoadChannelMapBin resets the shared channel info list and chNumber, refreshes the DVB
 * lists in a fixed order, then hands off to the base class.
 */
using System;
using System.Linq;
using System.IO;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.Entity;
using HotelBackendTool.BLL.Utils;
namespace HotelBackendTool.BLL.Parser.Channel
{
    partial class DVBParser : ParseBinaryFile
    {

        /// <summary>
        /// Returns true after writing all records, or when the list is empty; returns false if the
        /// stream cannot be written or the list holds more than 5 * MAX_PROGRAM_COUNT entries. Any
        /// exception is rethrown, and the finally block still closes the stream.
        /// </summary>
        private bool Save_HotelCh2017(string sPath)
        {
            FileStream fsStream = null;
            
            try
            {/*now we are having the struct size as 116 bytes only instead of 120 because of T_TSId now occupying 4 bytes*/
                // Record layout: type 1 + ptc 2 + TSId 4 + TTPN 2 + dummy/key 2 + refCount 1 +
                // genre 4 + country list 100 = 116 bytes.
                ushort usStructSize = 116;

                // With no channels, any existing HotelCh is deleted, so no earlier list is left on
                // disk, and this still counts as success.
                if (list_GenreChannel.Count <= 0)
                {
                    if (File.Exists(sPath+"/HotelCh"))
                    {
                        File.Delete(sPath + "/HotelCh");
                    }
                    return true;
                }
                // OpenOrCreate keeps existing content, which is why the stream is truncated
                // further down.
                fsStream = new FileStream(sPath + "/HotelCh", FileMode.OpenOrCreate);

                // The check runs before truncation, so on this early return an existing file keeps
                // its old content.
                if ((!fsStream.CanWrite) || (list_GenreChannel.Count >(5 * MAX_PROGRAM_COUNT)))
                {
                    Console.WriteLine("File Operation: Write Failed in HotelCh \n");
                    return false;
                }
                // Without truncation, a shorter new list would leave old trailing records after
                // the new ones.
                fsStream.SetLength(0);
                GenreTv list;
                list = new GenreTv();
                // One buffer is reused for every record; each pass overwrites all 116 positions,
                // so no bytes carry over from the previous channel.
                byte[] chData = new byte[usStructSize];

                ushort count;
                for (ushort i = 0; i < list_GenreChannel.Count; i++)
                {
                    count = 0;
                    list = list_GenreChannel[((int)i)];

                    // These lookups depend only on the year, so every iteration gets the same
                    // values.
                    int valFrmDictAIR = GetValFrmChnlDictAsPerYear(StaticMembers.Year,"CHANNEL_TYPE_AIR_EXTSRC");
                    int valFrmDictCABLE = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");
                    // For the AIR and CABLE external-source types, ptc is forced to 69 before it
                    // is written.
                    if (list.T_channelType == (byte)valFrmDictAIR || list.T_channelType == (byte)valFrmDictCABLE)
                    {
                        list.T_ptc = 69; //keep EU ptc
                    }

                    /* general data */
                    chData[count++] = list.T_channelType; /* type */

                    {
                        // Little-endian order: a ptc of 0x1234 is written as 0x34, then 0x12.
                        chData[count++] = (byte)(list.T_ptc & 0x00FF);
                        chData[count++] = (byte)((list.T_ptc & 0xFF00) >> 8);
                    }
                    {
                        // TSId takes four bytes, lowest first; 0x01020304 is written as 04 03 02
                        // 01.
                        chData[count++] = (byte)(list.T_TSId & 0x000000FF);
                        chData[count++] = (byte)((list.T_TSId & 0x0000FF00) >> 8);
                        chData[count++] =(byte)((list.T_TSId & 0x00FF0000)>>16);
                        chData[count++] = (byte)((list.T_TSId & 0xFF000000) >> 24);
                    }
                    {
                        chData[count++] = (byte)(list.T_TTPN & 0x00FF);
                        chData[count++] = (byte)((list.T_TTPN & 0xFF00) >> 8);
                    }
                    /* Specific type's info */
                    /* Air/Inter*/
                    byte valFrmDict = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIRTEL");

                    // The AIRTEL type always writes T_Dummy as-is; the other types treat a zero
                    // T_Dummy specially.
                    if (list.T_channelType == valFrmDict)
                    {
                        chData[count++] = (byte)(list.T_Dummy & 0x00FF);
                        chData[count++] = (byte)((list.T_Dummy & 0xFF00) >> 8);
                    }
                    else
                    {
                        // When T_Dummy is zero, each byte is (byte)(T_TTPN | 0x00FF), which is
                        // always 0xFF whatever T_TTPN holds; for example, T_TTPN 0x0102 gives
                        // 0x01FF, cast to 0xFF.
                        if (list.T_Dummy == 0)
                        {
                            //for Key(for INTERNAL KEY change)
                            chData[count++] = (byte)(list.T_TTPN | 0x00FF);
                            chData[count++] = (byte)(list.T_TTPN | 0x00FF);
                        }
                        else
                        {
                            chData[count++] = (byte)(list.T_Dummy & 0x00FF);
                            chData[count++] = (byte)((list.T_Dummy & 0xFF00) >> 8);
                        }
                    }
                    // The reference count is one byte, at offset 11 of the record.
                    chData[count++] = list.T_refCount; /* Ref Cnt of service */

                    /* Additional info from V2.0 */
                    chData[count++] = (byte)(list.T_Genre & 0x000000FF);
                    // Genre fills offsets 12 to 15, lowest byte first, which brings count to 16
                    // before the country list.
                    chData[count++] = (byte)((list.T_Genre & 0x0000FF00) >> 8);
                    chData[count++] = (byte)((list.T_Genre & 0x00FF0000) >> 16);
                    chData[count++] = (byte)((list.T_Genre & 0xFF000000) >> 24);

                    /* country list */
                    int cnt = 0;
                    // The country list fills offsets 16 to 115. A null list becomes 100 bytes of
                    // 0xFF; a non-null list is read by index up to 99, so a shorter array throws,
                    // and the catch block rethrows it.
                    for (int j = 0; j < 100; j++)
                    {
                        if (list.T_countryList != null)
                            chData[count + cnt] = list.T_countryList[cnt];
                        else
                            chData[count + cnt] = 0xFF;
                        cnt++;
                    }
                    count += 100;

                    // Every branch above adds up to exactly 116 bytes, so this condition holds on
                    // every pass and each channel is written.
                    if (count == usStructSize)
                    {
                        fsStream.Write(chData, 0, (int)usStructSize);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Rethrowing passes the error to the caller; the stream is closed in finally
                // either way.
                throw ex;
            }
            finally
            {
                if (fsStream != null)
                    fsStream.Close();
            }
        }
        /// <summary>
        /// Picks a relative directory under Default by year first, then by software model, region
        /// and satellite support. Unmatched cases return an empty string; so do the 2016/2017
        /// T-N14LKIBRCB branch and T-MST14UABCB when satellite is enabled.
        /// </summary>
        public override string Get_DefaultDir()
        {
            string sDefaultDir = "";
            // For 2018, only models containing T-NT17LDEUCB are split by region; every other 2018
            // combination falls back to the EU directory.
            if (StaticMembers.Year == "2018")
            {
                if (StaticMembers.Region == "EU" && StaticMembers.swModel.Contains("T-NT17LDEUCB"))
                {
                    sDefaultDir = "Default/EUNT172018/";
                }
                else if ((StaticMembers.Region == "ASIA" || StaticMembers.Region == "PHI") && StaticMembers.swModel.Contains("T-NT17LDEUCB"))
                {
                    sDefaultDir = "Default/ASIANT172018/";
                }
                else if (StaticMembers.Region == "CHI" && StaticMembers.swModel.Contains("T-NT17LDEUCB"))
                {
                    sDefaultDir = "Default/CNNT172018/";
                }
                else
                {
                    sDefaultDir = "Default/EUNT172018/";
                }
            }
            else if (StaticMembers.Year.CompareTo("2016") == 0 || StaticMembers.Year.CompareTo("2017") == 0)
            {
                // The Contains checks run in order, so a model string matching an earlier pattern
                // never reaches a later branch. T-N14LKIBRCB does not contain "T-NT", so it
                // reaches its own empty branch.
                string swModel = StaticMembers.swModel;

                if (swModel.Contains("T-M14H"))
                {
                    // The E694 TV model name is checked before satellite support, so it wins even
                    // on satellite-enabled models.
                    if (StaticMembers.TVModelName.Contains("E694"))
                    {
                        sDefaultDir = "Default/DVB_FHDX16_694/";
                    }
                    else if (!Utils.Utils.GetSatEnable2016Models())
                    {
                        // The non-satellite case splits on m_Region, not on Region as the 2018
                        // branch does.
                        if (StaticMembers.m_Region == "CHI")
                            sDefaultDir = "Default/DVB_FHDX16_CHI/";
                        else
                            sDefaultDir = "Default/DVB_FHDX16/";
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_FHDX16_SAT/";
                    }
                }
                else if (swModel.Contains("T-N14U"))
                {
                    if (!Utils.Utils.GetSatEnable2016Models())
                    {
                        sDefaultDir = "Default/DVB_NOVTKEU16/";
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_NOVTKEU16_SAT/";
                    }

                }
                else if (swModel.Contains("T-NT"))
                {
                    sDefaultDir = "Default/DVB_NT16L/";
                }
                else if (swModel.Contains("T-N14LKIBRCB"))
                {
                }
                else
                {
                    sDefaultDir = string.Empty;
                }
            }
            else if (StaticMembers.Year.CompareTo("2015") == 0)
            {
                // The 2015 branch uses substring matches except for T-NT14LDEUCB, which must match
                // exactly.
                if (StaticMembers.swModel.Contains("T-N14LJIBRCB"))
                {
                    sDefaultDir = "Default/DVB_NOVTKBRA/";
                }
                else if (StaticMembers.swModel.Contains("T-MS14J"))
                {
                    if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                    {
                        sDefaultDir = "Default/DVB_FHDX15/";
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_FHDX15_SAT/";
                    }
                }
                else if (StaticMembers.swModel == "T-NT14LDEUCB" || StaticMembers.swModel.Contains("T-N14LJ"))
                {
                    if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                    {
                        sDefaultDir = "Default/DVB_NOVTKEU/";
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_NOVTKEU_SAT/";
                    }
                }
                else if (StaticMembers.swModel.Contains("T-NT14U"))
                {
                    sDefaultDir = "Default/DVB_NT15U/";
                }
                else
                {
                    sDefaultDir = string.Empty;
                }
            }
            else if (StaticMembers.Year.CompareTo("2012") == 0)
            {
                // For 2012, HotelDataReset_flag chooses the RESET directory; for T-MST9DEUCB the
                // satellite check runs only when the flag is false.
                if (StaticMembers.swModel == "T-MST9DEUCB")
                {
                    if (!HotelDataReset_flag)
                    {
                        if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                        {
                            sDefaultDir = "Default/DVB_HD/";
                        }
                        else
                        {
                            sDefaultDir = "/Default/DVB_HD_SAT/";
                        }
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_HD_RESET/";
                    }
                }
                else if (StaticMembers.swModel == "T-MST10PDEUCB")
                {
                    if (!HotelDataReset_flag)
                    {
                        sDefaultDir = "Default/DVB_FHDX10/";
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_FHDX10_RESET/";
                    }
                }
                else
                {
                    if (!HotelDataReset_flag)
                    {
                        sDefaultDir = "Default/DVB_HD/";
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_HD_RESET/";
                    }
                }
            }
            else
            {
                // Any year not handled above, including unrecognised values, ends up here and
                // matches only exact software model names.
                if (StaticMembers.swModel == "T-MST12DEUCB" || StaticMembers.swModel == "T-MST14DEUCB")
                {
                    if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                    {
                        sDefaultDir = "Default/DVB_FHDX12/";
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_FHDX12_SAT/";
                    }

                }
                else if (StaticMembers.swModel == "T-MST14UABCB")
                {
                    if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                    {
                        // No else branch here: with satellite enabled, sDefaultDir stays "" from
                        // its initial value.
                        sDefaultDir = "/Default/DVB_FHDX14/";
                    }
                }
                else if (StaticMembers.swModel == "T-NVTF6DEUCB" || StaticMembers.swModel == "T-NT14LDEUCB")
                {
                    if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                    {
                        sDefaultDir = "Default/DVB_NOVTKEU/";
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_NOVTKEU_SAT/";
                    }
                }
                else if (StaticMembers.swModel == "T-MST14DCNCB")
                {
                    if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                    {
                        sDefaultDir = "Default/DVB_FHDX12/";
                    }
                    else
                    {
                        sDefaultDir = "Default/DVB_FHDX12_SAT/";
                    }
                }
                else
                {
                    sDefaultDir = string.Empty;
                }
            }

            return sDefaultDir;
        }

        /// <summary>
        /// The shared channel info list and chNumber are cleared before any lists are rebuilt.
        /// UpdateDVBLists runs for satellite and cable with 0, then again with 1, then for AIRTEL
        /// and AIR with 1. The base implementation runs last, after these lists are refreshed.
        /// </summary>
        public override void OnLoadChannelMapBin(string modelType)
        {
            StaticMembers._ChannelInfoList.Clear();
            chNumber = 0;
            UpdateDVBLists((int)ChannelType.TYPE_SATELLITE, 0);
            UpdateDVBLists((int)ChannelType.TYPE_CABLE_CA, 0);
            UpdateDVBLists((int)ChannelType.TYPE_SATELLITE, 1);
            UpdateDVBLists((int)ChannelType.TYPE_CABLE_CA, 1);
            UpdateDVBLists((int)ChannelType.TYPE_AIRTEL, 1);
            UpdateDVBLists((int)ChannelType.TYPE_AIR, 1);
            base.OnLoadChannelMapBin(modelType);
        }
    }
}
