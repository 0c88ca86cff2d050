/*
 * Reads and writes the fixed-size binary records behind a TV channel clone: PTC frequency tables
 * (PTCAIR, PTCCABLE) and the air and cable external-source channel maps (map-AirE, map-CableE).
 * The loaders fill instance lists such as file_PTCAir, file_PTCCable, list_for_ui_AirEx and
 * list_for_ui_CableEx. The external-map saver writes those same UI lists back, so a save normally
 * follows a load that populated them. Both external-map methods set the shared
 * uiTTExtSourceMemoryItemSize field to 84 before use. The remaining helpers decide from region and
 * model whether a satellite map applies, sum a folder's file sizes, copy known clone files to a
 * per-model folder, and map a clone file name to its flash path.
 */
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Data;

namespace HotelBackendTool.BLL.Parser.Channel
{
    partial class ParseBinaryFile
    {
        #region public static methods

        /// <summary>
        /// Adds bytes 0 through uiSize-2 into a byte, so the sum wraps modulo 256 and the last byte
        /// is excluded. Index 111 is skipped. For example, uiSize 4 and buff {200, 100, 7, x} gives
        /// (200+100+7) mod 256 = 51. A uiSize of 0 or 1 returns 0.
        /// </summary>
        public static byte CalculateCRCX15(byte[] buff, ushort uiSize)
        {
            byte CheckSum = 0;

            for (int i = 0; i < (int)uiSize - 1; i++)
            {

                if (i == 111)
                {
                    continue;
                }
                else
                    CheckSum += buff[i];
            }

            return CheckSum;
        }
        #endregion



        #region protected methods


        /// <summary>
        /// Reads the PTC table file for air (bIsAir) or cable from sPath into the PTC lists, then
        /// sorts and de-duplicates the air and cable lists by frequency. It returns true whether or
        /// not the file exists. Any I/O or parse exception propagates after the stream is closed.
        /// </summary>
        protected bool Load_TTPtcStorageElement(String sPath, bool bIsAir)
        {
            FileStream file_toread = null;
            String file_Name;
            if (bIsAir)
            {
                file_Name = "/PTCAIR";
                // The TV list is cleared before the existence check, so a missing file still
                // leaves this list empty.
                file_PTCAir_TV.Clear();
            }
            else
            {
                file_Name = "/PTCCABLE";
                file_PTCCable_TV.Clear();
            }

            try
            {
                // A missing file counts as success, and the non-TV lists keep their previous
                // contents.
                if (!System.IO.File.Exists(sPath + file_Name))
                {
                    return true;
                }

                // Only the air list is cleared here. New cable records are appended to whatever
                // file_PTCCable already holds.
                if (bIsAir)
                {
                    file_PTCAir.Clear();
                }

                file_toread = new FileStream(sPath + file_Name, FileMode.Open, FileAccess.Read);

                TTPtcStorageElement ptcElement = new TTPtcStorageElement();
                byte[] readData = new byte[uiTTPtcStorageElementSize];
                // Length never changes while reading, so the loop ends only on a short read. An
                // empty file or a trailing partial record ends it, and the partial bytes are
                // ignored.
                while (file_toread.Length != 0)
                {
                    ushort j = 0;
                    int bytesRead = file_toread.Read(readData, 0, uiTTPtcStorageElementSize);
                    if (bytesRead < uiTTPtcStorageElementSize)
                    {
                        break;
                    }

                    // Because << binds tighter than &, each of the first three masked terms is
                    // zero for a byte value, so freqType ends up equal to readData[3].
                    ptcElement.freqType = (byte)(0xFF & readData[j] << 24 | 0x00FF & readData[j + 1] << 16 | 0x0000FF & readData[j + 2] << 8 | 0X000000FF & readData[j + 3]);
        
                    j += 4;
                    // Bytes 4 to 7 are read as a float in the machine's byte order.
                    ptcElement.freq = BitConverter.ToSingle(readData, j);
                    // If the current culture formats the float with a comma decimal separator, the
                    // text is rewritten with a dot and parsed with the invariant culture. For
                    // example, "55,25" becomes "55.25", which gives 55.25.
                    if (ptcElement.freq.ToString().Contains(","))
                    {
                        ptcElement.freq = Single.Parse(ptcElement.freq.ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    j += 4;
                  
                    // Bytes 8 and 9 hold ptc, byte 10 holds dummy and byte 11 holds crc. The crc
                    // is stored but not checked here.
                    ptcElement.ptc = BitConverter.ToUInt16(readData, j);
                    j += 2;

                    ptcElement.dummy = readData[j];
                    j += 1;

                    ptcElement.crc = readData[j];


                    // In air mode with region "CHI", records go to file_PTCATV_Chi instead of
                    // file_PTCAir. The air TV list receives them in either case.
                    if (bIsAir)
                    {
                        if (StaticMembers.m_sRegion.Equals("CHI"))
                            file_PTCATV_Chi.Add(ptcElement);
                        else
                            file_PTCAir.Add(ptcElement);
                        file_PTCAir_TV.Add(ptcElement);
                    }
                    else
                    {
                        file_PTCCable.Add(ptcElement);
                        file_PTCCable_TV.Add(ptcElement);
                    }
                }


                // Both lists are sorted on every call, whichever kind was loaded. The _TV lists
                // keep file order and duplicates.
                file_PTCAir = file_PTCAir.OrderBy(exp => exp.freq).ToList();
                file_PTCCable = file_PTCCable.OrderBy(exp => exp.freq).ToList();


                // GroupBy keeps first-occurrence order, so the result stays sorted and holds one
                // entry per frequency. For example, frequencies 57.0, 55.25, 57.0 become 55.25,
                // 57.0 after sorting and grouping.
                IEnumerable<TTPtcStorageElement> distinct = file_PTCAir.GroupBy(itm => itm.freq).Select(unqitm => unqitm.First());
                file_PTCAir = distinct.ToList();

                IEnumerable<TTPtcStorageElement> distinct1 = file_PTCCable.GroupBy(itm => itm.freq).Select(unqitm => unqitm.First());
                file_PTCCable = distinct1.ToList();

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The stream is closed whether reading finished, broke early or threw.
                if (file_toread != null)
                {
                    file_toread.Close();
                    file_toread.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// The base implementation does nothing. Derived parsers may override it.
        /// </summary>
        public virtual void Load_DafaultPTCFreq()
        {
        }


        /// <summary>
        /// Loads the external-source map only when bType matches the air or cable external-source
        /// type for StaticMembers.Year. Any other type returns false without touching files.
        /// </summary>
        protected bool LoadFile_ExternalMemory(String sPath, int bType)
        {
            bool bRet = false;

            // The dictionary values are cast to byte before comparison, so bType must equal that
            // byte value.
            if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC")
             || bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"))
            {
                bRet = LoadFile_ExternalMemory_2012(sPath, bType);
            }
            return bRet;
        }

        /// <summary>
        /// Parses map-AirE or map-CableE into the matching list_for_ui_*Ex list. Each record is 84
        /// bytes: marker (0), spare (1), major (2–3), type/eliminate/exist/remembered (4–7), five
        /// 4-byte favorite slots (8–27), name (28–77), dummy_short (78–79), ptc (80–81), hotelBank
        /// (82) and crc (83).
        /// </summary>
        private bool LoadFile_ExternalMemory_2012(String sPath, int bType)
        {

            // This shared size drives the read buffer, the CRC length and the record stride.
            uiTTExtSourceMemoryItemSize = 84;


            string file_Name;
            if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"))
            {
                // The list is cleared before the existence check, so a missing file yields an
                // empty list and a return of true.
                list_for_ui_AirEx.Clear();
                file_Name = "/map-AirE";
            }
            else if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"))
            {
                list_for_ui_CableEx.Clear();
                file_Name = "/map-CableE";
            }
            else
            {
                return false;
            }


            FileStream file_toread = null;
            try
            {
                if (System.IO.File.Exists(sPath + "/" + file_Name))
                {
                    file_toread = new FileStream(sPath + file_Name, FileMode.Open, FileAccess.Read);

                    TTExtSourceMemoryItem file_Entry = new TTExtSourceMemoryItem();

                    byte[] readData = new byte[uiTTExtSourceMemoryItemSize];
                    ushort j;
                    // Length stays constant, so the loop exits only when a read returns fewer than
                    // 84 bytes, as at end of file.
                    while (file_toread.Length != 0)
                    {
                        j = 0;
                        int bytesRead = file_toread.Read(readData, 0, uiTTExtSourceMemoryItemSize);

                        if (bytesRead < uiTTExtSourceMemoryItemSize)
                        {
                            break;
                        }


                        // Records that do not start with 0x45 are skipped. This includes the
                        // all-zero padding that the save method appends.
                        if (readData[j] != 0x45)
                            continue;

                        // Byte 1 is not read.
                        j += (ushort)2;

                        // Multi-byte fields are little-endian: low byte first, high byte shifted
                        // by 8. For example, bytes 0x34 0x12 give 0x1234.
                        file_Entry.t_major = (ushort)(((readData[j + 1] & 0xff) << 8) | readData[j]);
                        j += (ushort)2;

                        file_Entry.t_type = readData[j++];
                        file_Entry.t_eliminate = readData[j++];
                        file_Entry.t_exist = readData[j++];
                        file_Entry.t_remembered = readData[j++];

                        // Only the lowest byte of each 4-byte favorite slot is kept.
                        file_Entry.t_favoritesOrder = new int[5];
                        for (int i = 0; i < 5; i++)
                        {
                            file_Entry.t_favoritesOrder[i] = readData[j];
                            j = (ushort)(j + 4);
                        }

                        // All 50 name bytes become chars, so the string is always 50 characters
                        // long and keeps trailing zero bytes as '\0'.
                        char[] chArr = new char[50];
                        for (int i = 0; i < 50; i++)
                        {
                            chArr[i] = (char)readData[j + i];
                        }

                        String channelName = new String(chArr);
                        file_Entry.t_channelName = channelName;
                        j = (ushort)(j + 50);

                        file_Entry.t_dummy_short = (ushort)(((readData[j + 1] & 0xff) << 8) | readData[j]);
                        j = (ushort)(j + (ushort)2);

                        file_Entry.t_ptc = (ushort)(((readData[j + 1] & 0xff) << 8) | readData[j]);
                        j = (ushort)(j + (ushort)2);

                        // programNumber mirrors ptc. favorite mirrors hotelBank, which the save
                        // method uses to rebuild hotelBank's low three bits.
                        file_Entry.t_programNumber = file_Entry.t_ptc;

                        file_Entry.t_hotelBank = readData[j];
                        j++;
                        file_Entry.t_favorite = file_Entry.t_hotelBank;

                        file_Entry.t_crc = readData[j];
                        j++;

                        // Records that are not present or are eliminated are dropped before the
                        // CRC test, so their checksums are never validated.
                        if (file_Entry.t_exist == 0)
                            continue;

                        if (file_Entry.t_eliminate == 1)
                            continue;

                        byte CheckSum = 0;
                        // The CRC is computed over the full 84-byte buffer and compared with byte
                        // 83.
                        CheckSum = CalculateCRC(readData, uiTTExtSourceMemoryItemSize);

                        if (CheckSum != file_Entry.t_crc)
                        {
                            // Throwing abandons the rest of the file. Entries already added stay
                            // in the list.
                            throw new TVAppException(ErrorCodes.ER_DATA_FILE_NOT_VALID);
                        }

                        if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"))
                        {
                            // Majors of 0x0000 and 0xFFFF are discarded even when the record is
                            // valid.
                            if (file_Entry.t_major != 0x0000 && file_Entry.t_major != 0xFFFF)
                                list_for_ui_AirEx.Add(file_Entry);

                        }
                        else if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"))
                        {
                            if (file_Entry.t_major != 0x0000 && file_Entry.t_major != 0xFFFF)
                                list_for_ui_CableEx.Add(file_Entry);
                        }
                        else
                            continue;
                    }

                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (file_toread != null)
                {
                    file_toread.Close();
                    file_toread.Dispose();
                }
            }


            return true;
        }

        /// <summary>
        /// Saves the external-source map only for the air or cable external-source type of
        /// StaticMembers.Year. Any other type returns false.
        /// </summary>
        protected bool SaveFile_ExternalMemory(String sPath, int bType)
        {
            bool bRet = false;

            if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC")
            || bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"))
            {
                bRet = SaveFile_ExternalMemory_2012(sPath, bType);
            }

            return bRet;
        }
        /// <summary>
        /// Writes the matching list_for_ui_*Ex list back to map-AirE or map-CableE in the same
        /// 84-byte layout the loader reads. The file is then zero-padded to MAX_PROGRAM_COUNT
        /// records.
        /// </summary>
        private bool SaveFile_ExternalMemory_2012(String sPath, int bType)
        {
            uiTTExtSourceMemoryItemSize = 84;

            string file_Name;
            // The selected list is the shared instance list, not a copy. Entries are changed in
            // place below: t_type, t_hotelBank and t_favoritesOrder.
            List<TTExtSourceMemoryItem> list_for_ui = new List<TTExtSourceMemoryItem>();
            if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"))
            {
                file_Name = "/map-AirE";
                list_for_ui = list_for_ui_AirEx;
            }

            else if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"))
            {
                file_Name = "/map-CableE";
                list_for_ui = list_for_ui_CableEx;
            }
            else
            {
                return false;
            }

            FileStream file_towrite = null;
            try
            {
                // An empty list removes the file instead of writing a file that holds only
                // padding.
                if (list_for_ui.Count == 0)
                {
                    if (System.IO.File.Exists(sPath + file_Name))
                    {
                        System.IO.File.Delete(sPath + file_Name);
                    }
                    return true;
                }


                file_towrite = new FileStream(sPath + file_Name, FileMode.OpenOrCreate);

                // Returning here happens before SetLength, so the existing file contents stay as
                // they were. The finally block still closes the stream.
                if (!file_towrite.CanWrite || list_for_ui.Count > MAX_PROGRAM_COUNT)
                    return false;
                // Truncation clears longer old contents, because OpenOrCreate does not shorten an
                // existing file.
                file_towrite.SetLength(0);

                TTExtSourceMemoryItem file_Entry = new TTExtSourceMemoryItem();
                int l_out_loop = 0;

                for (int i = 0; i < list_for_ui.Count; i++)
                {
                    byte[] writeData = new byte[uiTTExtSourceMemoryItemSize];
                    ushort j = 0;
                    file_Entry = list_for_ui[i];
                    l_out_loop = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                    // Both branches yield bType, so t_type is set to the type being saved.
                    file_Entry.t_type = (byte)((l_out_loop == bType) ? l_out_loop : bType);

                    // The 0x45 marker is what the loader requires before it parses a record.
                    writeData[j] = 0x45;
                    writeData[j + 1] = 0x00;
                    j += (ushort)2;

                    writeData[j] = (byte)(file_Entry.t_major & 0xFF);
                    j += (ushort)1;
                    writeData[j] = (byte)((file_Entry.t_major & 0xFF00) >> 8);
                    j += (ushort)1;
                    writeData[j++] = file_Entry.t_type;
                    writeData[j++] = file_Entry.t_eliminate;
                    writeData[j++] = file_Entry.t_exist;
                    writeData[j++] = file_Entry.t_remembered;
                    int lbit1 = 0, lbit2 = 0, lbit3 = 0;

                    // The low three bits of t_favorite replace the low three bits of t_hotelBank.
                    // For example, favorite 5 (101b) with hotelBank 0xF2 sets bit 0, clears bit 1
                    // and sets bit 2, giving 0xF5.
                    lbit1 = (file_Entry.t_favorite >> 2) & 1;
                    lbit2 = (file_Entry.t_favorite >> 1) & 1;
                    lbit3 = file_Entry.t_favorite & 1;
                    if (lbit3 == 1)
                        file_Entry.t_hotelBank = (byte)(file_Entry.t_hotelBank | 0x01);
                    else
                        file_Entry.t_hotelBank = (byte)(file_Entry.t_hotelBank & 0xFE);

                    if (lbit2 == 1)
                        file_Entry.t_hotelBank = (byte)(file_Entry.t_hotelBank | 0x02);
                    else
                        file_Entry.t_hotelBank = (byte)(file_Entry.t_hotelBank & 0xFD);

                    if (lbit1 == 1)
                        file_Entry.t_hotelBank = (byte)(file_Entry.t_hotelBank | 0x04);
                    else
                        file_Entry.t_hotelBank = (byte)(file_Entry.t_hotelBank & 0xFB);

                    // Every favorite slot is reset to -1 and written as four 0xFF bytes.
                    // t_favoritesOrder must already be a 5-element array, as the loader creates
                    // it.
                    for (int cx = 0; cx < 5; cx++)
                    {
                        file_Entry.t_favoritesOrder[cx] = (int)-1;
                        writeData[j] = (byte)(file_Entry.t_favoritesOrder[cx] & 0x0000FF);
                        j = (ushort)(j + (ushort)1);
                        writeData[j] = (byte)((file_Entry.t_favoritesOrder[cx] & 0x00FF00) >> 8);
                        j = (ushort)(j + (ushort)1);
                        writeData[j] = (byte)((file_Entry.t_favoritesOrder[cx] & 0xFF0000) >> 16);
                        j = (ushort)(j + (ushort)1);
                        writeData[j] = (byte)((file_Entry.t_favoritesOrder[cx] & 0xFF000000) >> 24);
                        j = (ushort)(j + (ushort)1);
                    }

                    // Up to 50 name characters are stored, each truncated to its low byte. Longer
                    // names are cut off, and a null name leaves the field as zeros.
                    for (int l = 0; file_Entry.t_channelName != null && l < (ushort)file_Entry.t_channelName.Length && l < 50; l++)
                    {
                        writeData[j + l] = (byte)(file_Entry.t_channelName[l]);
                    }

                    // The rest of the name field is zero-filled. When the name is 50 or more
                    // characters long, this loop runs zero times.
                    for (int l = 0; file_Entry.t_channelName != null && l < 50 - file_Entry.t_channelName.Length; l++)
                    {
                        writeData[j + file_Entry.t_channelName.Length + l] = 0;
                    }

                    j = (ushort)(j + 50);

                    // dummy_short and ptc are written little-endian to match the loader's
                    // decoding.
                    writeData[j] = (byte)(file_Entry.t_dummy_short & 0x00FF);
                    writeData[j + 1] = (byte)((file_Entry.t_dummy_short & 0xFF00) >> 8);
                    j = (ushort)(j + 2);

                    writeData[j] = (byte)(file_Entry.t_ptc & 0x00FF);
                    writeData[j + 1] = (byte)((file_Entry.t_ptc & 0xFF00) >> 8);
                    j = (ushort)(j + 2);

                    writeData[j] = (byte)(file_Entry.t_hotelBank);
                    // The CRC is computed over all 84 bytes while byte 83 is still zero in the
                    // fresh buffer.
                    writeData[j + 1] = CalculateCRC(writeData, uiTTExtSourceMemoryItemSize);
                    j = (ushort)(j + 2);

                    // After the fixed layout, j is 84, so each record is written in full.
                    if (j == uiTTExtSourceMemoryItemSize)
                    {
                        file_towrite.Write(writeData, 0, uiTTExtSourceMemoryItemSize);
                    }
                }




                /* padding with zeros in the rest of the region present in file */
                int filler_length = uiTTExtSourceMemoryItemSize * MAX_PROGRAM_COUNT - (ushort)file_towrite.Length;

                // The filler tops the file up to uiTTExtSourceMemoryItemSize × MAX_PROGRAM_COUNT
                // bytes. For example, with 10 records (840 bytes) it appends 84 ×
                // MAX_PROGRAM_COUNT − 840 zero bytes, which the loader skips because their first
                // byte is not 0x45.
                if (filler_length > 0)
                {
                    byte[] temp_Buff_To_Write = new byte[filler_length];
                    file_towrite.Write(temp_Buff_To_Write, 0, filler_length);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (file_towrite != null)
                {
                    file_towrite.Close();
                    file_towrite.Dispose();
                }
            }

            return true;
        }

      
        /// <summary>
        /// Decides from StaticMembers region, model and panel whether a satellite map should be
        /// read. It returns false for any region other than EU and ASIA.
        /// </summary>
        protected static bool IsSatFileRead()
        {
            bool bRet = false;

            string thirdAndFourthDigitOfPanel = StaticMembers.m_Panel;

            // Panels of at least two characters use their first two as the prefix. Shorter values
            // are compared whole. m_Panel must not be null.
            if (StaticMembers.m_Panel.Length >= 2)
            {
                thirdAndFourthDigitOfPanel = StaticMembers.m_Panel.Substring(0, 2);
            }

            if (StaticMembers.m_Region == "EU")
            {
                // LD467 and LD467H qualify only when the panel prefix is not "22". The other
                // listed models qualify regardless of panel.
                if ((((StaticMembers.m_extractedModel == "LD467" || StaticMembers.m_extractedModel == "LD467H") && thirdAndFourthDigitOfPanel != "22")
                        || (StaticMembers.m_extractedModel == "UD500" || StaticMembers.m_extractedModel == "UD550"
                        || StaticMembers.m_extractedModel == "UD5000H" || StaticMembers.m_extractedModel == "UD5500H"
                        || StaticMembers.m_extractedModel == "HA476" || StaticMembers.m_extractedModel == "UD650"
                        || StaticMembers.m_extractedModel == "UD6500H" || StaticMembers.m_extractedModel == "HB675"
                        || StaticMembers.m_extractedModel == "HB690" || StaticMembers.m_extractedModel == "HB890")))
                {
                    bRet = true;
                }
                else if (StaticMembers.m_extractedModel == "HA590" || StaticMembers.m_extractedModel == "HA590H"
                        || StaticMembers.m_extractedModel == "HA790" || StaticMembers.m_extractedModel == "HA790H"
                        || StaticMembers.m_extractedModel == "HC690" || StaticMembers.m_extractedModel == "HC690H"
                        || StaticMembers.m_extractedModel == "HC890" || StaticMembers.m_extractedModel == "HC890H"
                        || StaticMembers.m_extractedModel == "HC675" || StaticMembers.m_extractedModel == "HC675H"
                        || StaticMembers.m_extractedModel == "HA476" || StaticMembers.m_extractedModel == "HA476H"
                        || StaticMembers.m_extractedModel == "HC890V" || StaticMembers.m_extractedModel == "HD590"
                        || StaticMembers.m_extractedModel.Contains("HD690") || StaticMembers.m_extractedModel.Contains("HD790") 
                        || StaticMembers.m_extractedModel.Contains("HD890")
                        || StaticMembers.m_extractedModel.Contains("HD696"))
                {
                    // These matches are exact names, except HD690, HD790, HD890 and HD696, which
                    // match any model containing them, such as "HD690H".
                    bRet = true;
                }
                else if (Utils.Utils.GetSatEnable2016Models())
                {
                    // EU models not named above qualify if the 2016 satellite-enabled check
                    // passes.
                    bRet = true;
                }
            }
            else if (StaticMembers.m_Region == "ASIA")
            {
                // In ASIA, only the exact model HE692 qualifies.
                if (StaticMembers.m_extractedModel == "HE692")
                {
                    bRet = true;
                }
            }
            return bRet;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Sums the byte lengths of files directly inside folder. Subfolders are not included, and
        /// an empty folder gives 0.
        /// </summary>
        static long FolderSize(string folder)
        {
            long folderSize = 0;
            String[] files = System.IO.Directory.GetFiles(folder);
            foreach (String file in files)
            {
                System.IO.FileInfo finfo = new System.IO.FileInfo(file);
                folderSize += finfo.Length;
            }
            return folderSize;
        }
        //copy the files read from Device to the Standard clone Folder
        private static void CopyFilesToDefaultPath(String strPath)
        {
            // The target is "<location>/Clone Data/<swModel>/Clone", with the base location filled
            // in by FileUtils.getPathLocation.
            string strToPath = string.Empty;
            FileUtils.getPathLocation(ref strToPath);
            strToPath += "/Clone Data/" + StaticMembers.swModel + "/Clone";

            //To avaoid being the same folder
            if (strPath.ToUpper() != strToPath.ToUpper())
            {
                // The case-insensitive comparison above skips copying when source and target are
                // the same folder, where copying a file onto itself would fail.
                if (!System.IO.Directory.Exists(strToPath))
                {
                    System.IO.Directory.CreateDirectory(strToPath);
                }

                // Each known file is copied only if present and overwrites any earlier copy.
                // Target files whose source is missing are left as they were.
                String filename = "/EPG.dat";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + "/EPG.dat", true);
                }

                filename = "/EPG.xml";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + "/EPG.xml", true);
                }

                filename = "/map-AirA";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/map-AirA_Public";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/map-AirA_Roomtype3";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/map-AirD";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/map-AirD_Public";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/map-AirD_Roomtype3";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/map-CableA";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/map-CableA_Public";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/map-CableA_Roomtype3";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/map-CableD";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/map-CableD_Public";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/map-CableD_Roomtype3";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/map-AirE";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/map-CableE";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/Clone.dat";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }
                filename = "/FADAT";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/ProductCloneInfo";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/map-SateD";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/UserTransponderDataBase.dat";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/HotelCh";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

                filename = "/map-AirtelD";
                if (System.IO.File.Exists(strPath + filename))
                {
                    System.IO.File.Copy(strPath + filename, strToPath + filename, true);
                }

            }
        }

        /// <summary>
        /// The base implementation has no default directory and returns null. Derived parsers may
        /// override it.
        /// </summary>
        public virtual String Get_DefaultDir()
        {
            return null;
        }

        /// <summary>
        /// Maps a clone file name to its flash path and passes that path with the stream to
        /// Utils.writeDataInFile.
        /// </summary>
        private static void AddInCLoneFile(string file_Name, FileStream fileStream_write)
        {
            string flash_Path = string.Empty;

            // CompareTo == 0 requires equal strings under the current culture, which is
            // case-sensitive. For example, "map-aire" falls through to the /mtd_rwarea/ default.
            if ((file_Name.CompareTo("map-AirA") == 0
                || file_Name.CompareTo("map-AirD") == 0
                || file_Name.CompareTo("map-AirE") == 0
                || file_Name.CompareTo("map-CableA") == 0
                || file_Name.CompareTo("map-CableD") == 0
                || file_Name.CompareTo("map-CableE") == 0
                || file_Name.CompareTo("PTCAIR") == 0
                || file_Name.CompareTo("PTCCABLE") == 0
                || file_Name.CompareTo("PTCList") == 0
                || file_Name.CompareTo("TSIDList") == 0
                || file_Name.CompareTo("FineTune") == 0
                || file_Name.CompareTo("RadioMap") == 0
                || file_Name.CompareTo("FineTune_Digital") == 0
                || file_Name.CompareTo("map-SateD") == 0
                || file_Name.CompareTo("ServiceProviders") == 0))
            {
                flash_Path = "/mtd_chmap/" + file_Name;

            }
            else if (file_Name.CompareTo("map-ChKey") == 0)
            {
                flash_Path = "/mtd_chmap/map-ChKey";

            }
            else if (file_Name.CompareTo("FADAT") == 0)
            {
                flash_Path = "/mtd_rwarea/FADAT";

            }
            else if (file_Name.CompareTo("SSDAT") == 0)
            {
                flash_Path = "/mtd_rwarea/SSDAT";

            }
            else if (file_Name.CompareTo("PLDAT") == 0)
            {
                flash_Path = "/mtd_rwarea/PLDAT";
            }
            else if (file_Name.ToString().CompareTo("clone.xml") == 0)
            {
                flash_Path = "/mtd_down/common/WidgetMgr/clone.xml";
            }
            else
            {
                // Unlisted names go to /mtd_rwarea/, which gives the same result as the FADAT,
                // SSDAT and PLDAT branches.
                flash_Path = "/mtd_rwarea/" + file_Name;
            }

            // Every branch assigns a non-empty path, so the write is always attempted.
            if (flash_Path != string.Empty)
            {

                Utils.Utils.writeDataInFile(flash_Path, fileStream_write);

            }
        }
        #endregion
    }
}
