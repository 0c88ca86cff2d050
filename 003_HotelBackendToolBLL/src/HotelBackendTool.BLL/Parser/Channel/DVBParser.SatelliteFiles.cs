/*
 * Reads and writes the binary satellite tables of a TV channel setup: the satellite channel map
 * (map-SateD), the satellite, transponder and user-transponder databases, and the service-provider
 * list. Each loader reads fixed-size records, decodes little-endian fields at a running cursor and
 * refills a shared list (list_for_ui_Sat, list_SatalliteDB, list_TransponderDB,
 * list_UserTransponderDB or list_ServiceProvider). Loaders clear their list first and add to it
 * only when it is non-null. The database loaders read from a Clone folder under
 * StaticMembers.ClonePath when that file exists there, and from sPath otherwise. The channel-map
 * loader fills each record with names and tuning data from lookup helpers, and
 * SaveFile_Satellite_2011 writes list_for_ui_Sat back in the same 168-byte layout, padded to a
 * fixed file size.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using HotelBackendTool.Entity.Channel;
using System.IO;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.Entity;

namespace HotelBackendTool.BLL.Parser.Channel
{
    partial class DVBParser : ParseBinaryFile
    {
        /// <summary>
        /// Loads map-SateD into list_for_ui_Sat, one 168-byte record at a time, and returns true;
        /// any read, CRC or lookup failure surfaces as an exception. Records that are not marked
        /// existing, are marked eliminated, or have t_ptc 0 are left out. The kept records gain a
        /// satellite name, a provider name and, when a transponder matches t_ptc, its frequency,
        /// symbol rate, polarisation and FEC.
        /// </summary>
        private bool LoadFile_Satellite_2011(string sPath)
        {
            FileStream fs = null;

            try
            {
                //清空内存缓存
                if (list_for_ui_Sat != null)
                    list_for_ui_Sat.Clear();

                // The fixed fields before the name take 36 bytes and those after it take 32, so a
                // 168-byte record leaves 100 bytes for the channel name, the size of btbuf below;
                // SaveFile_Satellite_2011 sets the same size.
                uiTTDigitalMemoryItemSatSize = 168;

                //////////////////////读取DVB频道信息//////////////////////
                fs = new FileStream(sPath + "/map-SateD", FileMode.Open, FileAccess.Read);
                TTDigitalMemoryItemSat mem_item_struct = new TTDigitalMemoryItemSat();
                byte[] btDigitalMemItemBuf = new byte[uiTTDigitalMemoryItemSatSize];

                UInt16 uiDigitalMemCount = 0;
                // An empty file never enters the loop; otherwise the loop ends only through the
                // short-read break below, because fs.Length does not change while reading.
                while (fs.Length != 0)
                {
                    // i is the read cursor inside the record and is reset for each one; multi-byte
                    // fields are little-endian, so bytes 0x34,0x12 decode to 0x1234.
                    UInt16 i = 0;

                    // A trailing partial record is ignored, and end of file ends the load
                    // normally.
                    if (fs.Read(btDigitalMemItemBuf, 0, uiTTDigitalMemoryItemSatSize) < uiTTDigitalMemoryItemSatSize)
                    {
                        break;
                    }

                    //每次赋值都需要修改索引，否则代码就不是配置性代码，而是写死了
                    mem_item_struct.t_programNumber = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    mem_item_struct.t_videoPid = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    mem_item_struct.t_pcr = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);
                    // Ten single-byte fields occupy offsets 6 to 15; t_exist and t_eliminate
                    // decide below whether the record is kept.
                    mem_item_struct.t_videoEncodeType = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_exist = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_eliminate = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_remember = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_antenna = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_type = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_modulationMode = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_locked = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_serviceType = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_refreshRate = btDigitalMemItemBuf[i++];

                    mem_item_struct.t_serviceId = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    mem_item_struct.t_ptc = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    // The satellite id and transport stream id are 32-bit little-endian at offsets
                    // 20 and 24; the id may be replaced later from the matching transponder.
                    mem_item_struct.t_satelliteId = ((btDigitalMemItemBuf[i + 3] & 0xFF) << 24
                                                     | ((btDigitalMemItemBuf[i + 2] & 0xFF) << 16)
                                                     | (btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                     | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt32);

                    mem_item_struct.t_transportStreamId = ((btDigitalMemItemBuf[i + 3] & 0xFF) << 24
                                                            | ((btDigitalMemItemBuf[i + 2] & 0xFF) << 16)
                                                            | (btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt32);


                    mem_item_struct.t_originNetId = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    mem_item_struct.t_networkId = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);


                    mem_item_struct.t_horizontalRes = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    mem_item_struct.t_verticalRes = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                            | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    // The name is stored as 100 bytes of UTF-16 with the high byte first, starting
                    // at offset 36.
                    byte[] btbuf = new byte[100];

                    // Swapping each byte pair turns the stored order into the low-byte-first order
                    // that Encoding.Unicode expects: stored 0x00,0x41 becomes 0x41,0x00, which
                    // decodes to "A".
                    for (UInt16 j = 0; j < (UInt16)EChannelNameLength.ECHANNEL_NAME_LENGTH; j += 2)
                    {
                        btbuf[j] = btDigitalMemItemBuf[i + j + 1];
                        btbuf[j + 1] = btDigitalMemItemBuf[i + j];
                    }
                    // Unused tail bytes decode to '\0' characters, which stay in the string since
                    // nothing trims them.
                    char[] tmpbuf = System.Text.Encoding.Unicode.GetChars(btbuf);
                    String tmpStr = new String(tmpbuf);

                    mem_item_struct.t_channelName = tmpStr;

                    // The cursor skips the whole name field whatever its text length, so the
                    // scrambled byte follows at offset 136.
                    i += (UInt16)EChannelNameLength.ECHANNEL_NAME_LENGTH;
                    mem_item_struct.t_scrambled = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_definedResolution = btDigitalMemItemBuf[i++];

                    mem_item_struct.t_providerNameIndex = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                              | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    mem_item_struct.t_favorite = 0;
                    // A fresh five-element array is allocated for every record before the five
                    // 32-bit favourite orders are read.
                    mem_item_struct.t_favoritesOrder = new int[5];

                    // For the first three orders, a non-zero value sets bit 2-j: j=0 gives 4, j=1
                    // gives 2, j=2 gives 1, so all three non-zero would give 7.
                    for (int j = 0; j < 5; j++)
                    {
                        mem_item_struct.t_favoritesOrder[j] = (Int32)(((btDigitalMemItemBuf[i + 3] & 0xFF) << 24
                                                         | ((btDigitalMemItemBuf[i + 2] & 0xFF) << 16)
                                                         | (btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                         | (btDigitalMemItemBuf[i])));
                        i += sizeof(Int32);

                        if (j < 3)
                        {
                            if (0 != mem_item_struct.t_favoritesOrder[j])
                            {
                                Byte temp = (Byte)(1 << (2 - j));
                                mem_item_struct.t_favorite |= temp;
                            }
                        }
                    }

                    mem_item_struct.t_hotelBank = btDigitalMemItemBuf[i++];
                    // t_favorite ends up holding the byte at offset 15 (t_refreshRate), replacing
                    // the bitmask built above; SaveFile_Satellite_2011 writes t_favorite back into
                    // that same slot.
                    mem_item_struct.t_favorite = mem_item_struct.t_refreshRate;
                    // i is not advanced here, so t_dummy_int spans the same four bytes as
                    // t_dummy_char, t_dummy_short1 and the first byte of t_dummy_short read next.
                    mem_item_struct.t_dummy_int = ((btDigitalMemItemBuf[i + 3] & 0xFF) << 24
                                                         | ((btDigitalMemItemBuf[i + 2] & 0xFF) << 16)
                                                         | (btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                         | (btDigitalMemItemBuf[i])); ;

                    mem_item_struct.t_dummy_char = btDigitalMemItemBuf[i++];
                    mem_item_struct.t_dummy_short1 = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                        | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    mem_item_struct.t_dummy_short = (UInt16)((btDigitalMemItemBuf[i + 1] & 0xFF) << 8
                                                         | btDigitalMemItemBuf[i]);
                    i += sizeof(UInt16);

                    mem_item_struct.t_hotelProgramType = btDigitalMemItemBuf[i++];
                    // The CRC is the last byte of the record, at offset 167, which brings i to
                    // 168.
                    mem_item_struct.crc = btDigitalMemItemBuf[i++];


                    //只取SAT信息
                    if (mem_item_struct.t_exist == 0)
                    {
                        // Records not marked existing or marked eliminated are skipped before the
                        // CRC check, so the zero-filled padding records written by the save are
                        // passed over without error.
                        continue;
                    }
                    if (mem_item_struct.t_eliminate == 1)
                    {
                        continue;
                    }

                    //Calc CRC
                    Byte crc = ParseBinaryFile.CalculateCRC(btDigitalMemItemBuf, uiTTDigitalMemoryItemSatSize);
                    // A CRC mismatch in any kept record aborts the whole load with TVAppException,
                    // leaving list_for_ui_Sat holding only the records added before it.
                    if (crc != mem_item_struct.crc)
                    {
                        throw new TVAppException("Error: DVB Channel File data is not valid");
                    }

                    // For UI //
                    mem_item_struct.t_sSrvProName = GetServiceProName(mem_item_struct.t_providerNameIndex);
                    mem_item_struct.t_sSatelliteName = GetSatelliteName(mem_item_struct.t_satelliteId);
                    // t_ptc is used as the transponder id for the lookup; a returned
                    // t_ntransponderId of 0 is treated as no match and keeps the values read from
                    // the file.
                    TTTransponderInfo transponder = GetTransponderByTranID(mem_item_struct.t_ptc);

                    if (transponder.t_ntransponderId != 0)
                    {
                        mem_item_struct.t_transponderFreq = transponder.t_fFreq;
                        mem_item_struct.t_symbolRate = transponder.t_nSymbolRate;
                        mem_item_struct.t_pol = (Byte)transponder.t_polarisation;
                        mem_item_struct.t_fec = (Byte)transponder.t_fecInner;
                        // The transponder's satellite takes precedence over the id stored in the
                        // record, so the satellite name is looked up again.
                        mem_item_struct.t_satelliteId = (int)transponder.t_nsatelliteId;
                        mem_item_struct.t_sSatelliteName = GetSatelliteName(mem_item_struct.t_satelliteId);
                    }

                    // Records with t_ptc 0 are left out of the list even when they pass the CRC
                    // check.
                    if (null != list_for_ui_Sat && mem_item_struct.t_ptc != 0)
                        list_for_ui_Sat.Add(mem_item_struct);
                    // End For UI //

                    uiDigitalMemCount += uiTTDigitalMemoryItemSatSize;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (null != fs)
                    fs.Close();
            }

            // Reaching this line means every full record was read; failures leave by exception, so
            // the result is never false.
            return true;

        }
        /// <summary>
        /// Loads SatDataBase.dat into list_SatalliteDB, keeping satellite id, transponder count and
        /// name for each in-use record.
        /// </summary>
        private bool LoadFile_SatelliteDB(string sPath)
        {
            FileStream fs = null;
            String basepath = String.Empty;
            try
            {
                if (null != list_SatalliteDB)
                    list_SatalliteDB.Clear();

                // The Clone copy under ClonePath/swModel/Clone is used only when ClonePath is
                // non-empty and that exact file exists; otherwise the file is read from sPath.
                if (StaticMembers.ClonePath != null && StaticMembers.ClonePath != String.Empty && File.Exists(StaticMembers.ClonePath + "/" + StaticMembers.swModel + "/Clone/SatDataBase.dat"))
                {
                    basepath = StaticMembers.ClonePath;
                    basepath = basepath + "/" + StaticMembers.swModel + "/Clone";
                }
                else
                {
                    basepath = sPath;
                }

                fs = new FileStream(basepath +"/SatDataBase.dat", FileMode.Open, FileAccess.Read);
                TTSatInfo satInfo = new TTSatInfo();
                byte[] btSatelliteBuf = new byte[uiTTSatInfoSize];

                // The first four bytes are read and discarded; a file shorter than that is
                // rejected with TVAppException.
                if (fs.Read(btSatelliteBuf, 0, 4) < 4)
                {
                    throw new TVAppException("SatelliteDB.dat file is not valid");
                }

                UInt16 uiSatelliteCount = 0;
                // As in the channel-map loader, the loop ends at the first read shorter than
                // uiTTSatInfoSize.
                while (fs.Length != 0)
                {
                    UInt16 i = 0;

                    if (fs.Read(btSatelliteBuf, 0, uiTTSatInfoSize) < uiTTSatInfoSize)
                    {
                        break;
                    }

                    satInfo.t_useFlag = btSatelliteBuf[i++];

                    // Only records whose first byte is 85 are kept; any other value skips the
                    // record without further decoding.
                    if (satInfo.t_useFlag != 85)
                    {
                        continue;
                    }

                    satInfo.t_satelliteId = ((btSatelliteBuf[i + 3] & 0xFF) << 24
                                                   | ((btSatelliteBuf[i + 2] & 0xFF) << 16)
                                                   | (btSatelliteBuf[i + 1] & 0xFF) << 8
                                                   | btSatelliteBuf[i]);
                    i += sizeof(Int32);

                    satInfo.t_transponderNo = ((btSatelliteBuf[i + 3] & 0xFF) << 24
                        | ((btSatelliteBuf[i + 2] & 0xFF) << 16)
                        | (btSatelliteBuf[i + 1] & 0xFF) << 8
                        | btSatelliteBuf[i]);
                    i += sizeof(Int32);

                    // The 64-byte name is read as 32 characters taken from the first byte of each
                    // pair: bytes 'A',0,'B',0 give "AB"; the 33rd slot stays '\0', and trailing
                    // NULs are trimmed.
                    char[] buff_temp_1 = new char[64 / 2 + 1];
                    UInt16 j = 0;
                    for (j = 0; j < 64 / 2; j++)
                    {
                        buff_temp_1[j] = (char)btSatelliteBuf[i + j*2];
                    }
                    satInfo.t_sSatname = new String(buff_temp_1).TrimEnd('\x0');
                    i += 64;
                    // This moves i to the end of the record; it has no further effect, because the
                    // next record is read into the same buffer with i reset to 0.
                    i += (UInt16)(uiTTSatInfoSize - i);

                    // satInfo is added once per kept record after all its fields are set.
                    if (null != list_SatalliteDB)
                        list_SatalliteDB.Add(satInfo);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (null != fs)
                    fs.Close();
            }

            return true;
        }
        /// <summary>
        /// Loads the factory transponder table (bTransU false) into list_TransponderDB or the user
        /// table (bTransU true) into list_UserTransponderDB; only the chosen list is cleared and
        /// filled.
        /// </summary>
        private bool LoadFile_TransponderDB(string sPath, bool bTransU)
        {
            FileStream fs = null;
            String filename = string.Empty;
            String basepath = String.Empty;
            try
            {
                // The flag chooses both the list and the file name, and the same choice is made
                // again when records are added below.
                if (!bTransU)
                {
                    if (list_TransponderDB != null)
                        list_TransponderDB.Clear();

                    filename = "/TransponderDataBase.dat";
                }
                else
                {
                    if (list_UserTransponderDB != null)
                        list_UserTransponderDB.Clear();

                    filename = "/UserTransponderDataBase.dat";
                }

                // The Clone folder is checked for the chosen file name, so factory and user tables
                // can come from different folders.
                if (StaticMembers.ClonePath != null && StaticMembers.ClonePath != String.Empty && File.Exists(StaticMembers.ClonePath + "/" + StaticMembers.swModel + "/Clone" + filename))
                {
                    basepath = StaticMembers.ClonePath;
                    basepath = basepath + "/" + StaticMembers.swModel + "/Clone";
                }
                else
                {
                    basepath = sPath;
                }
                fs = new FileStream(basepath + filename, FileMode.Open, FileAccess.Read);

                TTTransponderInfo mem_item_struct = new TTTransponderInfo();
                byte[] btTransponderBuf = new byte[uiTTTransponderInfoSize];

                // A four-byte header is read and discarded; a shorter file is rejected with
                // TVAppException, whichever table is being read.
                if (fs.Read(btTransponderBuf, 0, 4) < 4)
                {
                    throw new TVAppException("TransponderDataBase.dat file is not valid");
                }

                UInt16 uiOffset = 0;
                while (fs.Length != 0)
                {
                    UInt16 i = 0;

                    if (fs.Read(btTransponderBuf, 0, uiTTTransponderInfoSize) < uiTTTransponderInfoSize)
                    {
                        break;
                    }

                    //每次赋值都需要修改索引，否则代码就不是配置性代码，而是写死了
                    mem_item_struct.t_useFlag = btTransponderBuf[i++];
                    // After the one-byte use flag come eleven 32-bit little-endian fields at
                    // offsets 1 to 44; unlike the satellite table, the use flag is not checked, so
                    // every full record is added.
                    mem_item_struct.t_ntransponderId = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                    | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                    | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                    | btTransponderBuf[i]);
                    i += sizeof(Int32);
                    mem_item_struct.t_nsatelliteId = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                    | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                    | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                    | btTransponderBuf[i]);
                    i += sizeof(Int32);

                    mem_item_struct.t_fFreq = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                    | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                    | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                    | btTransponderBuf[i]);
                    i += sizeof(Int32);
                    mem_item_struct.t_nSymbolRate = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                    | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                    | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                    | btTransponderBuf[i]);
                    i += sizeof(Int32);
                    mem_item_struct.t_polarisation = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                    | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                    | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                    | btTransponderBuf[i]);
                    i += sizeof(Int32);

                    mem_item_struct.t_modulation = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                    | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                    | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                    | btTransponderBuf[i]);
                    i += sizeof(Int32);

                    mem_item_struct.t_fecInner = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                       | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                       | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                       | btTransponderBuf[i]);
                    i += sizeof(Int32);

                    mem_item_struct.t_nhasOAD = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                  | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                  | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                  | btTransponderBuf[i]);
                    i += sizeof(Int32);

                    mem_item_struct.t_nPID = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                | btTransponderBuf[i]);
                    i += sizeof(Int32);

                    mem_item_struct.t_nSigAlgId = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                                | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                                | (btTransponderBuf[i + 1] & 0xFF) << 8
                                                | btTransponderBuf[i]);
                    i += sizeof(Int32);

                    mem_item_struct.t_nDataFormat = ((btTransponderBuf[i + 3] & 0xFF) << 24
                                    | ((btTransponderBuf[i + 2] & 0xFF) << 16)
                                    | (btTransponderBuf[i + 1] & 0xFF) << 8
                                    | btTransponderBuf[i]);
                    i += sizeof(Int32);

                    // Any bytes past offset 44 up to uiTTTransponderInfoSize are skipped, since
                    // the next record is read into the same buffer with i reset to 0.
                    i += (UInt16)(uiTTTransponderInfoSize - i);

                    if (!bTransU)
                    {
                        if (null != list_TransponderDB)
                            list_TransponderDB.Add(mem_item_struct);
                    }
                    else
                    {
                        if (null != list_UserTransponderDB)
                            list_UserTransponderDB.Add(mem_item_struct);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (null != fs)
                    fs.Close();
            }

            return true;
        }
        /// <summary>
        /// Always delegates to the 2010 format reader and returns its result.
        /// </summary>
        private bool LoadFile_ServiceProviderDB(string sPath)
        {
            bool bRet = false;

            bRet = LoadFile_ServiceProviderDB_2010(sPath);

            return bRet;
        }
        /// <summary>
        /// Loads the ServiceProviders file into list_ServiceProvider; unlike the satellite and
        /// transponder tables, this file has no header, so records start at byte 0.
        /// </summary>
        private bool LoadFile_ServiceProviderDB_2010(string sPath)
        {
            FileStream fs = null;
            string basepath = string.Empty;
            try
            {
                if (null != list_ServiceProvider)
                    list_ServiceProvider.Clear();

                if (StaticMembers.ClonePath != null && StaticMembers.ClonePath != string.Empty && File.Exists(StaticMembers.ClonePath + "/" + StaticMembers.swModel + "/Clone/ServiceProviders"))
                {
                    basepath = StaticMembers.ClonePath;
                    basepath = basepath + "/" + StaticMembers.swModel + "/Clone";
                }
                else
                {
                    basepath = sPath;
                }

                fs = new FileStream(basepath + "/ServiceProviders", FileMode.Open, FileAccess.Read);
                TTServiceProviderInfo mem_item_struct = new TTServiceProviderInfo();
                byte[] btServiceProdBuf = new byte[uiTTServiceProviderInfoSize];

                UInt16 uiOffset = 0;
                while (fs.Length != 0)
                {
                    UInt16 i = 0;

                    // The loop ends at the first short read, so a trailing partial record is
                    // ignored.
                    if (fs.Read(btServiceProdBuf, 0, uiTTServiceProviderInfoSize) < uiTTServiceProviderInfoSize)
                    {
                        break;
                    }

                    //每次赋值都需要修改索引，否则代码就不是配置性代码，而是写死了
                    mem_item_struct.t_tvMode = (UInt16)(btServiceProdBuf[i++] |
                                                        (btServiceProdBuf[i++] & 0xFF) << 8);
                    // Each of the four 16-bit fields reads the low byte first, because C#
                    // evaluates the left i++ before the right one: bytes 0x02,0x00 give 2;
                    // together the four fields fill offsets 0 to 7.
                    mem_item_struct.t_uiNameIndex = (UInt16)(btServiceProdBuf[i++] |
                                                             (btServiceProdBuf[i++] & 0xFF) << 8);
                    mem_item_struct.t_uiCount = (UInt16)(btServiceProdBuf[i++] |
                                                         (btServiceProdBuf[i++] & 0xFF) << 8);
                    mem_item_struct.t_uiSrvProLen = (UInt16)(btServiceProdBuf[i++] |
                                                             (btServiceProdBuf[i++] & 0xFF) << 8);

                    char[] buff_temp_1 = new char[((UInt16)EChannelNameLength.ECHANNEL_NAME_LENGTH)/2 + 1];
                    UInt16 j = 0;
                    // The name is limited both by half the name field and by t_uiSrvProLen; with
                    // t_uiSrvProLen 3 only three characters are taken.
                    for (j = 0; j < ((UInt16)EChannelNameLength.ECHANNEL_NAME_LENGTH)/2 && j< mem_item_struct.t_uiSrvProLen; j++)
                    {
                        // Each character is the second byte of its pair: bytes 0,'A',0,'B' give
                        // "AB"; trailing NULs are then trimmed.
                        buff_temp_1[j] = (char)btServiceProdBuf[i + j * 2 + 1];
                    }
                    mem_item_struct.t_sSrvProName = new String(buff_temp_1).TrimEnd('\x0');
                    // Bytes after the name field in a record are never read.
                    i += (UInt16)EChannelNameLength.ECHANNEL_NAME_LENGTH;

                    if (null != list_ServiceProvider)
                        list_ServiceProvider.Add(mem_item_struct);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (null != fs)
                    fs.Close();
            }

            return true;
        }

        /// <summary>
        /// Always delegates to the 2011 format writer and returns its result.
        /// </summary>
        private bool SaveFile_Satellite(string sPath)
        {
            bool bRet = false;

            bRet = SaveFile_Satellite_2011(sPath);

            return bRet;
        }

        /// <summary>
        /// Rewrites map-SateD from list_for_ui_Sat in the 168-byte layout that
        /// LoadFile_Satellite_2011 reads, then zero-pads the file to 168 * MAX_PROGRAM_COUNT bytes.
        /// Entries whose satellite name maps to id 0, and the satellite-61 case below, are not
        /// written.
        /// </summary>
        private bool SaveFile_Satellite_2011(string sPath)
        {
            FileStream fs = null;

            try
            {
                uiTTDigitalMemoryItemSatSize = 168;

                // OpenOrCreate keeps any existing content until SetLength(0) below, so a rejected
                // save leaves the old file as it was.
                fs = new FileStream(sPath + "/map-SateD", FileMode.OpenOrCreate);

                // OutPut File Check
                if (true != fs.CanWrite
                    || list_for_ui_Sat.Count > MAX_PROGRAM_COUNT)
                {
                    // More entries than MAX_PROGRAM_COUNT are refused before anything is written;
                    // this also keeps the padding size computed after the loop from going
                    // negative.
                    throw new TVAppException(ErrorCodes.ER_WRITE_FAILED_MAP_AIRD);
                }
                // The file is emptied only after the checks pass.
                fs.SetLength(0);

                // Write File
                TTDigitalMemoryItemSat mem_item_struct = new TTDigitalMemoryItemSat();
                UInt16 u16Index;
                UInt32 uWriteCountlast;
                UInt16 count = 0;
                while (count < list_for_ui_Sat.Count)
                {
                    byte[] btDigitalMemItemBuf = new byte[uiTTDigitalMemoryItemSatSize];
                    u16Index = 0;

                    //只取SAT信息
                    mem_item_struct = list_for_ui_Sat[count];

                    // The satellite id is taken from the name, not from the stored t_satelliteId,
                    // so an entry whose name has no known id (0) is not written.
                    int nSatID = GetSatelliteID(mem_item_struct.t_sSatelliteName);

                    if (0 == nSatID)
                    {
                        count++;
                        continue;
                    }

                    //消除Skew表无法输出

                    if (61 == nSatID
                    && StaticMembers.Region.Equals("ASIA")
                    && StaticMembers.TVModelName.Contains("AE692")
                    )
                    {
                        // Entries on satellite 61 are also not written when Region is ASIA and the
                        // model name contains the substring tested above.
                        count++;
                        continue;
                    }

                    // The id from the name lookup is the one written to offsets 20 to 23.
                    mem_item_struct.t_satelliteId = nSatID;

                    TTTransponderInfo ts_new;
                    ts_new.t_ntransponderId = -1;
                    ts_new.t_nsatelliteId = mem_item_struct.t_satelliteId;
                    ts_new.t_fecInner = mem_item_struct.t_fec;
                    ts_new.t_fFreq = mem_item_struct.t_transponderFreq;
                    ts_new.t_polarisation = mem_item_struct.t_pol;
                    ts_new.t_nSymbolRate = mem_item_struct.t_symbolRate;
                    ts_new.t_useFlag = 0;
                    ts_new.t_nDataFormat = 0;
                    ts_new.t_nhasOAD = 0;
                    ts_new.t_nPID = 0;
                    ts_new.t_nSigAlgId = 0;
                    ts_new.t_modulation = 0;

                    // Fields are written low byte first at the same offsets the loader reads.
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_programNumber & 0xFF);// Low byte Of u16ProgramNumber
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_programNumber & 0xFF00) >> 8);// high byte of u16ProgramNumber
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_videoPid & 0xFF);// Low byte Of u16VideoPid
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_videoPid & 0xFF00) >> 8);// high byte of u16VideoPid
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_pcr & 0xFF);// Low byte Of u16Pcr
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_pcr & 0xFF00) >> 8);// high byte of u16Pcr
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_videoEncodeType;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_exist;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_eliminate;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_remember;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_antenna;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_type;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_modulationMode;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_locked;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_serviceType;
                    // The byte at offset 15 is taken from t_favorite, which the loader filled from
                    // this slot.
                    mem_item_struct.t_refreshRate = mem_item_struct.t_favorite;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_refreshRate;
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_serviceId & 0xFF);// Low byte Of u16ServiceId
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_serviceId & 0xFF00) >> 8);// high byte of u16ServiceId
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_ptc & 0xFF);// Low byte Of u16Ptc
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_ptc & 0xFF00) >> 8);// high byte of u16Ptc
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_satelliteId & 0xFF);// Low byte Of u16SatelliteId
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_satelliteId & 0xFF00) >> 8);// high byte of u16SatelliteId

                    // Although the inline notes say 16-bit, the satellite id and transport stream
                    // id are written as four bytes each, matching the loader's 32-bit reads.
                    btDigitalMemItemBuf[u16Index++] = (byte)(((UInt32)mem_item_struct.t_satelliteId & 0xFF0000) >> 16);// high byte of u16SatelliteId
                    btDigitalMemItemBuf[u16Index++] = (byte)(((UInt32)mem_item_struct.t_satelliteId & 0xFF000000) >> 24);// high byte of u16SatelliteId

                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_transportStreamId & 0xFF);// Low byte Of u16TransportStreamId
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_transportStreamId & 0xFF00) >> 8);// high byte of u16TransportStreamId

                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_transportStreamId & 0xFF0000) >> 16);// high byte of u16TransportStreamId
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_transportStreamId & 0xFF000000) >> 24);// high byte of u16TransportStreamId

                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_originNetId & 0xFF);// Low byte Of u16OriginNetId
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_originNetId & 0xFF00) >> 8);// high byte of u16OriginNetId
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_networkId & 0xFF);// Low byte Of u16NetworkId
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_networkId & 0xFF00) >> 8);// high byte of u16NetworkId
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_horizontalRes & 0xFF);// Low byte Of u16HorizontalRes
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_horizontalRes & 0xFF00) >> 8);// high byte of u16HorizontalRes
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_verticalRes & 0xFF);// Low byte Of u16VerticalRes
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_verticalRes & 0xFF00) >> 8);// high byte of u16VerticalRes

                    //Convert to UTF-16
                    var chname = Encoding.Unicode.GetBytes(mem_item_struct.t_channelName);

                    //******UTF-16 Exchange Lower & Uper byte from BigEndian to LittleEndian********
                    for (UInt16 yy = 0; yy < chname.Length; yy += 2)
                    {
                        // Encoding.Unicode gives the low byte first, so each pair is swapped: "A"
                        // becomes 0x41,0x00 and is stored as 0x00,0x41. The loop writes every byte
                        // of chname, so the name must encode to no more than the 100-byte field,
                        // that is 50 UTF-16 units.
                        btDigitalMemItemBuf[u16Index + yy] = chname[yy + 1];
                        btDigitalMemItemBuf[u16Index + yy + 1] = chname[yy];
                    }

                    //***********填充空行************//
                    for (UInt16 ii = 0; ii < (100 - chname.Length); ii++)
                    {
                        // The rest of the name field is zeroed; with chname of 6 bytes, bytes 42
                        // to 135 become 0.
                        btDigitalMemItemBuf[u16Index + chname.Length + ii] = 0;
                    }

                    // The cursor moves past the full name field whatever the name length, as in
                    // the loader.
                    u16Index += (UInt16)((UInt16)EChannelNameLength.ECHANNEL_NAME_LENGTH);


                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_scrambled;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_definedResolution;
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_providerNameIndex & 0xFF);// Low byte Of u16ProviderNameIndex
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_providerNameIndex & 0xFF00) >> 8);// high byte of u16ProviderNameIndex

                    // The hotel bank byte written below is the same t_favorite value just written
                    // at offset 15.
                    mem_item_struct.t_hotelBank = mem_item_struct.t_favorite;
                    mem_item_struct.t_favorite = 0;


                    mem_item_struct.t_favorite = 0;
                    // All five favourite orders are set to -1 in the entry's array and written as
                    // 0xFF,0xFF,0xFF,0xFF, so t_favoritesOrder must hold at least five elements;
                    // entries filled by the loader have exactly five.
                    for (int i = 0; i < 5; i++)
                    {
                        mem_item_struct.t_favoritesOrder[i] = -1;
                        btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_favoritesOrder[i] & 0xFF);// Low byte Of t_favoritesOrder
                        btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_favoritesOrder[i] & 0xFF00) >> 8);
                        btDigitalMemItemBuf[u16Index++] = (byte)(((UInt32)mem_item_struct.t_favoritesOrder[i] & 0xFF0000) >> 16);
                        btDigitalMemItemBuf[u16Index++] = (byte)(((UInt32)mem_item_struct.t_favoritesOrder[i] & 0xFF000000) >> 24);
                    }

                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_hotelBank;
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_dummy_char;
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_dummy_short1 & 0xFF);// Low byte Of u16Dummy
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_dummy_short1 & 0xFF00) >> 8);// high byte of u16Dummy
                    btDigitalMemItemBuf[u16Index++] = (byte)(mem_item_struct.t_dummy_short & 0xFF);// Low byte Of u16Dummy
                    btDigitalMemItemBuf[u16Index++] = (byte)((mem_item_struct.t_dummy_short & 0xFF00) >> 8);// high byte of u16Dummy
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.t_hotelProgramType;

                    // The CRC is computed over the full 168-byte buffer while the CRC slot is
                    // still 0, then stored at offset 167.
                    mem_item_struct.crc = ParseBinaryFile.CalculateCRC(btDigitalMemItemBuf, uiTTDigitalMemoryItemSatSize);
                    btDigitalMemItemBuf[u16Index++] = mem_item_struct.crc;

                    // Only a record that fills exactly 168 bytes is written; this holds when the
                    // name field is 100 bytes, since the fixed fields take 68.
                    if (u16Index == uiTTDigitalMemoryItemSatSize)
                    {
                        fs.Write(btDigitalMemItemBuf, 0, uiTTDigitalMemoryItemSatSize);
                    }

                    count++;
                }

                // Padding brings the file to 168 * MAX_PROGRAM_COUNT bytes: if that product were
                // 1680 and 3 records had been written (504 bytes), 1176 zero bytes would follow.
                // These zero records have t_exist 0, so the loader skips them.
                uWriteCountlast = (UInt32)(uiTTDigitalMemoryItemSatSize * MAX_PROGRAM_COUNT
                          - (UInt32)fs.Length);

                if (0 != uWriteCountlast)
                {
                    byte[] btBuf = new byte[uWriteCountlast];
                    fs.Write(btBuf, 0, (int)uWriteCountlast);
                }
                fs.Close();
            }
            catch (System.NullReferenceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (null != fs)
                    fs.Close();
            }

            return true;
        }

       
    }
}
