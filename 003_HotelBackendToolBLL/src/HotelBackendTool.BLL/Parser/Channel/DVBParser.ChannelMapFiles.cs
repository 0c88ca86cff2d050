/*
 * Converts the parser's channel lists to and from map files made of fixed-size binary records,
 * with multi-byte integers stored low byte first. The digital save and the analog save each pick a
 * file name and one of the list_for_ui_* lists from bType. They then encode every item field by
 * field into a record buffer, append a CRC byte, and pad the file with zero bytes up to
 * MAX_PROGRAM_COUNT records. The analog load reverses that layout: it clears the matching list and
 * refills it with records that exist, are shown, pass the CRC check and have a non-zero frequency.
 * The lists are the state shared between loading and saving, so a save writes whatever the last
 * load or edit left in them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.Entity;

namespace HotelBackendTool.BLL.Parser.Channel
{
    partial class DVBParser : ParseBinaryFile
    {

        /// <summary>
        /// Writes the terrestrial or cable digital list to map-AirD or map-CableD. It returns true
        /// on success and otherwise throws, so callers never see false from it.
        /// </summary>
        private bool Save_AirDigital_2011(String sPath, byte bType)
        {
            string sFilename;
            byte bAntenna = 0;
            List<ACTTDigitalMemoryItemDVB> list = new List<ACTTDigitalMemoryItemDVB>();
            // Only the year-specific DTV channel type selects the air branch. Any other bType
            // value, whatever it is, falls through to the cable file and list.
            if (bType == (byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV")))
            {
                sFilename = "/map-AirD";
                // list refers to the parser's own list field. Both the record count and the items
                // written come from it.
                list = list_for_ui_AirD;
                // The antenna byte is taken from the chosen branch, not from the item. It is
                // written into every record at the t_antenna position.
                bAntenna = (byte)EDTVChType.DTV_ANTENNA;
            }
            else
            {
                sFilename = "/map-CableD";
                list = list_for_ui_CableD;
                bAntenna = (byte)EDTVChType.DTV_CABLE;
            }

            FileStream fileStream = null;
            try
            {
                // OpenOrCreate together with SetLength(0) below gives a truncate-then-write.
                // Because the checks come first, a list longer than MAX_PROGRAM_COUNT throws while
                // the old file content is still intact.
                fileStream = new FileStream(sPath + sFilename, FileMode.OpenOrCreate);
                if (!fileStream.CanWrite || list.Count > MAX_PROGRAM_COUNT)
                {
                    throw new TVAppException("File Operation: Write Failed in map-AirD");
                }
                fileStream.SetLength(0);

                ACTTDigitalMemoryItemDVB tempItemAirD = new ACTTDigitalMemoryItemDVB();

                for (ushort i = 0; i < list.Count; i++)
                {
                    // A new zero-filled buffer for each record means any area that is not written,
                    // such as a null channel name, stays zero in the output.
                    byte[] data = new byte[uiACTTDigitalMemoryItemDVBSize];
                    ushort index = 0;
                    tempItemAirD = list[i];
                    // Every 16-bit field is split low byte first. For example, t_programNumber
                    // 0x1234 becomes 0x34 followed by 0x12.
                    data[index++] = (byte)(tempItemAirD.t_programNumber & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_programNumber & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_videoPid & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_videoPid & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_pcr & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_pcr & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_serviceId & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_serviceId & 0xFF00) >> 8);
                    data[index++] = tempItemAirD.t_eliminate;
                    data[index++] = tempItemAirD.t_remember;
                    tempItemAirD.t_antenna = bAntenna;
                    data[index++] = tempItemAirD.t_antenna;
                    data[index++] = tempItemAirD.t_type;
                    data[index++] = tempItemAirD.t_modulationMode;
                    data[index++] = tempItemAirD.t_hidden;
                    data[index++] = tempItemAirD.t_bandwidth;
                    data[index++] = tempItemAirD.t_serviceType;
                    data[index++] = tempItemAirD.t_videoEncodeType;
                    data[index++] = tempItemAirD.t_serviceMark;
                    data[index++] = tempItemAirD.t_dvbt_hierarchyPriority;
                    data[index++] = tempItemAirD.t_exist;
                    data[index++] = (byte)(tempItemAirD.t_horizontalRes & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_horizontalRes & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_verticalRes & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_verticalRes & 0xFF00) >> 8);
                    data[index++] = tempItemAirD.t_scrambled;
                    data[index++] = tempItemAirD.t_hideGuide;
                    data[index++] = tempItemAirD.t_numericSelect;
                    data[index++] = tempItemAirD.t_bHDSimulcast;
                    data[index++] = (byte)(tempItemAirD.t_symbolRate & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_symbolRate & 0xFF00) >> 8);
                    data[index++] = tempItemAirD.t_hotelProgramType;
                    data[index++] = tempItemAirD.t_locked;
                    data[index++] = (byte)(tempItemAirD.t_originNetId & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_originNetId & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_networkId & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_networkId & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_lockedStartTime & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_lockedStartTime & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_lockedEndTime & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_lockedEndTime & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_providerNameIndex & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_providerNameIndex & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_ptc & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_ptc & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_lcn & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_lcn & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_hdSimulcastLcn & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_hdSimulcastLcn & 0xFF00) >> 8);
                    // t_transportStreamId takes four bytes, from lowest to highest.
                    data[index++] = (byte)(tempItemAirD.t_transportStreamId & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_transportStreamId & 0xFF00) >> 8);
                    data[index++] = (byte)((tempItemAirD.t_transportStreamId & 0xFF0000) >> 16);
                    data[index++] = (byte)((tempItemAirD.t_transportStreamId & 0xFF000000) >> 24);
                    // The mask is 64-bit, but only the low four bytes of t_multiChannelLangCode go
                    // into the record.
                    data[index++] = (byte)(tempItemAirD.t_multiChannelLangCode & 0x00000000000000FF);
                    data[index++] = (byte)((tempItemAirD.t_multiChannelLangCode & 0x000000000000FF00) >> 8);
                    data[index++] = (byte)((tempItemAirD.t_multiChannelLangCode & 0x0000000000FF0000) >> 16);
                    data[index++] = (byte)((tempItemAirD.t_multiChannelLangCode & 0x00000000FF000000) >> 24);
                    data[index++] = (byte)(tempItemAirD.t_fsatId & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_fsatId & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_regionId & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_regionId & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_satelliteId & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_satelliteId & 0xFF00) >> 8);
                    data[index++] = (byte)((tempItemAirD.t_satelliteId & 0xFF0000) >> 16);
                    data[index++] = (byte)((tempItemAirD.t_satelliteId & 0xFF000000) >> 24);
                    // Shared loop counter for the three fixed-width name fields that follow.
                    ushort i3;
                    if (tempItemAirD.t_channelName != null)
                    {
                        // Encoding.Unicode yields UTF-16 little-endian bytes. The loop swaps each
                        // pair, so the record holds big-endian UTF-16. For example, "A" encodes as
                        // 0x41,0x00 and is stored as 0x00,0x41.
                        byte[] byte_data = System.Text.Encoding.Unicode.GetBytes(tempItemAirD.t_channelName);
                        for (i3 = 0; i3 < byte_data.Length; i3 += 2)
                        {
                            data[index + i3] = (byte)byte_data[i3 + 1];
                            data[index + i3 + 1] = (byte)byte_data[i3];
                        }
                        // Zero-fills the rest of the 100-byte name field, which holds up to 50
                        // UTF-16 code units.
                        for (i3 = 0; i3 < (100 - byte_data.Length); i3++)
                            data[index + byte_data.Length + i3] = 0x00;
                    }
                    // index moves past the whole 100-byte field even when t_channelName is null,
                    // which keeps every later field at a fixed offset.
                    index += 100;

                    ushort j = 0;
                    if (tempItemAirD.t_multiChannelName != null)
                    {
                        // Each character is cut to its low byte and stored as 0x00 followed by
                        // that byte, so only characters up to 0xFF survive. At most 50 characters
                        // fit. For example, "BBC" becomes 00 42 00 42 00 43.
                        for (i3 = 0; (i3 < tempItemAirD.t_multiChannelName.Length * 2) && (i3 < 100); i3 += 2)
                        {
                            data[index + i3] = 0x00;
                            data[index + i3 + 1] = (byte)(tempItemAirD.t_multiChannelName[j]);
                            j++;
                        }
                    }
                    // j counts the characters copied, so the padding starts right after them. If
                    // the name is null, all 100 bytes are zero-filled.
                    for (i3 = 0; i3 < (100 - j * 2); i3++)
                        data[index + j * 2 + i3] = 0x00;
                    index += 100;

                    ushort k = 0;
                    if (tempItemAirD.t_shortServiceName != null)
                    {
                        // Same two-byte layout as above, but the field is 18 bytes, so at most 9
                        // characters of t_shortServiceName are kept.
                        for (i3 = 0; (i3 < tempItemAirD.t_shortServiceName.Length * 2) && (i3 < 18); i3 += 2)
                        {
                            data[index + i3] = 0x00;
                            data[index + i3 + 1] = (byte)(tempItemAirD.t_shortServiceName[k]);
                            k++;
                        }
                    }
                    for (i3 = 0; i3 < (18 - k * 2); i3++)
                        data[index + k * 2 + i3] = 0x00;
                    index += 18;

                    data[index++] = (byte)(tempItemAirD.t_definedResolution & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_definedResolution & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_dvbt_PLP_Id & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_dvbt_PLP_Id & 0xFF00) >> 8);
                    data[index++] = (byte)((tempItemAirD.t_dvbt_PLP_Id & 0xFF0000) >> 16);
                    data[index++] = (byte)((tempItemAirD.t_dvbt_PLP_Id & 0xFF000000) >> 24);
                    data[index++] = (byte)(tempItemAirD.t_defaultAuthIndex & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_defaultAuthIndex & 0xFF00) >> 8);
                    data[index++] = (byte)((tempItemAirD.t_defaultAuthIndex & 0xFF0000) >> 16);
                    data[index++] = (byte)((tempItemAirD.t_defaultAuthIndex & 0xFF000000) >> 24);
                    // Hotel Favorites Bank Bit Set Hotel
                    tempItemAirD.t_hotelBank = tempItemAirD.t_favorite;
                    // The favourite bitmask travels to the file in the t_hotelBank byte, and
                    // t_favorite is cleared. LoadFile_Analog_2011 applies the same convention in
                    // reverse for analog records.
                    tempItemAirD.t_favorite = 0;

                    // The loop needs t_favoritesOrder to have at least
                    // E_MAX_INSTALLATION_FAVORITES entries. Every slot is forced to -1, so each
                    // one is written as FF FF FF FF whatever its earlier value.
                    for (int fIdx = 0; fIdx < (int)EInstallationFavorites.E_MAX_INSTALLATION_FAVORITES; fIdx++)
                    {
                        tempItemAirD.t_favoritesOrder[fIdx] = -1;
                        data[index++] = (byte)(tempItemAirD.t_favoritesOrder[fIdx] & 0x00FF);
                        data[index++] = (byte)((tempItemAirD.t_favoritesOrder[fIdx] & 0xFF00) >> 8);
                        data[index++] = (byte)((tempItemAirD.t_favoritesOrder[fIdx] & 0xFF0000) >> 16);
                        data[index++] = (byte)((tempItemAirD.t_favoritesOrder[fIdx] & 0xFF000000) >> 24);
                    }
                    data[index++] = tempItemAirD.t_hotelBank;
                    data[index++] = tempItemAirD.t_dummy_char;
                    data[index++] = (byte)(tempItemAirD.t_dummy_short & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_dummy_short & 0xFF00) >> 8);
                    data[index++] = (byte)(tempItemAirD.t_refreshRate & 0x00FF);
                    data[index++] = (byte)((tempItemAirD.t_refreshRate & 0xFF00) >> 8);
                    data[index++] = tempItemAirD.t_adultService;
                    // The CRC is computed over the full record buffer while the last byte is still
                    // zero, because the buffer is new and the CRC byte is written only afterwards.
                    tempItemAirD.crc = BLL.Parser.Channel.ParseBinaryFile.CalculateCRC(data, uiACTTDigitalMemoryItemDVBSize);
                    data[index++] = tempItemAirD.crc;
                    // A record is written only if the encoded fields exactly fill
                    // uiACTTDigitalMemoryItemDVBSize. If a field is added or removed without
                    // changing that size, records are silently dropped, or indexing past the
                    // buffer throws.
                    if (index == uiACTTDigitalMemoryItemDVBSize)
                    {
                        fileStream.Write(data, 0, uiACTTDigitalMemoryItemDVBSize);
                    }
                }
                // Pads the file to exactly MAX_PROGRAM_COUNT records of zero bytes. For example,
                // with 10 records written, (MAX_PROGRAM_COUNT − 10) × record size zero bytes are
                // appended.
                uint uiRemainder = (uint)(uiACTTDigitalMemoryItemDVBSize * MAX_PROGRAM_COUNT - fileStream.Length);
                if (uiRemainder != 0)
                {
                    byte[] data = new byte[uiRemainder];
                    fileStream.Write(data, 0, (int)uiRemainder);
                }

            }//try
            catch (System.NullReferenceException ex)
            {
                // A NullReferenceException, such as one from a missing list or favourites array,
                // is turned into a TVAppException carrying its text. Every other exception is
                // rethrown.
                throw new TVAppException(ex.ToString());
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on every exception path, so the file handle is released even
                // when a record fails to encode.
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Delegates to LoadFile_Analog_2011 and returns its result, which is true unless it
        /// throws.
        /// </summary>
        private bool LoadFile_Analog(String sPath, byte bType)
        {
            bool b = false;
            b = LoadFile_Analog_2011(sPath, bType);
            return b;
        }

        /// <summary>
        /// Reads map-AirA or map-CableA into the matching list. The list is cleared first, so if an
        /// exception is thrown partway, the list holds only the records accepted before it.
        /// </summary>
        private bool LoadFile_Analog_2011(String sPath, byte bType)
        {
            string sFilename;
            if (bType == (byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV")))
            {
                list_for_ui_AirA.Clear();
                sFilename = "/map-AirA";
            }
            else
            {
                list_for_ui_CableA.Clear();
                sFilename = "/map-CableA";
            }
            FileStream fileStream = null;
            try
            {
                // FileMode.Open with read access means a missing file throws. The exception
                // reaches the caller through the rethrow in the general catch.
                fileStream = new FileStream(sPath + sFilename, FileMode.Open, FileAccess.Read);
                TTAnalogMemoryItemDVB tempItemAirA = new TTAnalogMemoryItemDVB();
                byte[] data = new byte[uiTTAnalogMemoryItemDVBSize];
                ushort index;
                ushort startByte = 0;
                // The file length never changes while reading, so for a non-empty file this
                // condition stays true. The loop ends only through the break on a short read, and
                // an empty file gives an empty list.
                while (fileStream.Length != 0)
                {
                    index = 0;
                    int actualSize = fileStream.Read(data, 0, uiTTAnalogMemoryItemDVBSize);
                    // A partial trailing record, or the end of the file, ends the loop without
                    // being parsed.
                    if (actualSize < uiTTAnalogMemoryItemDVBSize)
                        break;
                    tempItemAirA.t_exist = data[index++];
                    tempItemAirA.t_remember = data[index++];
                    tempItemAirA.t_eliminate = data[index++];
                    // Records marked as not shown in the list are skipped here, before the rest is
                    // parsed. The stream has already moved past the record, so the next read takes
                    // the following one.
                    if (tempItemAirA.t_eliminate == (byte)EDisplayChannelEliminate.DISPLAY_CHANNEL_DONT_SHOW_LIST)
                        continue;
                    tempItemAirA.t_antenna = data[index++];
                    tempItemAirA.t_dummy_char2 = data[index++];
                    tempItemAirA.t_modulationMode = data[index++];
                    tempItemAirA.t_locked = data[index++];
                    tempItemAirA.t_colorSystem = data[index++];
                    tempItemAirA.t_soundSystem = data[index++];
                    tempItemAirA.t_ptc = data[index++];
                    tempItemAirA.t_serviceStatus = data[index++];
                    tempItemAirA.t_definedResolution = data[index++];

                    // C# evaluates operands left to right, so the first byte read is the low byte.
                    // For example, bytes 0x2C,0x01 give 0x012C, which is 300.
                    tempItemAirA.t_lockedStartTime = (ushort)(data[index++] | (data[index++] << 8));
                    tempItemAirA.t_lockedEndTime = (ushort)(data[index++] | (data[index++] << 8));

                    tempItemAirA.t_programNumber = (ushort)(data[index++] | (data[index++] << 8));
                    tempItemAirA.t_length = (ushort)(data[index++] | (data[index++] << 8));
                    // The name is read as one byte per character for the full
                    // E_CHANNEL_NAME_LENGTH. Trailing zero bytes become '\0' characters in the
                    // string and are not trimmed.
                    char[] temp = new char[(int)EChannelNameLength.E_CHANNEL_NAME_LENGTH];
                    for (ushort j = 0; j < (int)EChannelNameLength.E_CHANNEL_NAME_LENGTH; j++)
                        temp[j] = (char)(data[index + j]);
                    string sTemp = new string(temp);
                    tempItemAirA.t_channelName = sTemp;
                    index += (int)EChannelNameLength.E_CHANNEL_NAME_LENGTH;
                    // BitConverter uses the host's byte order. SaveFile_Analog_2011 writes the
                    // value with BitConverter.GetBytes, so the two methods agree on the same
                    // machine.
                    tempItemAirA.t_frequency = BitConverter.ToSingle(data, index);
                    index += 4;

                    //parsing for hotel bank
                    tempItemAirA.t_favorite = 0x00;
                    // A new favourites-order array is made for each record before the slots are
                    // decoded as little-endian ints.
                    tempItemAirA.t_favoritesOrder = new int[(int)EInstallationFavorites.E_MAX_INSTALLATION_FAVORITES];                    
                    for (int k = 0; k < (int)EInstallationFavorites.E_MAX_INSTALLATION_FAVORITES; k++)
                    {
                        tempItemAirA.t_favoritesOrder[k] = ((data[index + 3] & 0xFF) << 24) | ((data[index + 2] & 0xFF) << 16) | ((data[index + 1] & 0xFF) << 8) | data[index];
                        index += 4;
                        // Only the first E_FAVORITES_ONLY slots feed the bitmask. Slot 0 sets the
                        // highest of those bits (E_FAVORITES_ONLY − 1), and slot E_FAVORITES_ONLY
                        // − 1 sets bit 0, whenever the slot is non-zero.
                        if (k < (int)EInstallationFavorites.E_FAVORITES_ONLY)
                        {
                            if (tempItemAirA.t_favoritesOrder[k] != 0)
                            {
                                byte temp1 = (byte)(1 << (((int)EInstallationFavorites.E_FAVORITES_ONLY - 1) - k));
                                tempItemAirA.t_favorite = (byte)((int)tempItemAirA.t_favorite | temp1);
                            }
                        }
                    }

                    // The padding int follows the favourites slots and keeps the later byte
                    // offsets aligned with the saved layout.
                    tempItemAirA.t_dummy_int = ((data[index + 3] & 0xFF) << 24) | ((data[index + 2] & 0xFF) << 16) | ((data[index + 1] & 0xFF) << 8) | data[index];
                    index += 4;
                    tempItemAirA.t_hotelBank = data[index++];
                    // Here t_favorite is replaced by the stored hotel-bank byte, overriding the
                    // bits built from the order slots. This is the inverse of the save methods,
                    // which move t_favorite into t_hotelBank.
                    tempItemAirA.t_favorite = tempItemAirA.t_hotelBank;
                    tempItemAirA.t_hotelProgramType = data[index++];
                    tempItemAirA.t_serviceType = data[index++];
                    tempItemAirA.crc = data[index++];

                    // Empty slots, including the zero padding records written by the save methods,
                    // are dropped here before any CRC check.
                    if (tempItemAirA.t_exist == 0)
                        continue;
                    if (tempItemAirA.t_eliminate == (byte)EDisplayChannelEliminate.DISPLAY_CHANNEL_DONT_SHOW_LIST)
                        continue;

                    // The CRC is recomputed over the whole buffer as it was read. Any mismatch
                    // aborts the entire load with a TVAppException, not just the one record.
                    byte crc = BLL.Parser.Channel.ParseBinaryFile.CalculateCRC(data, uiTTAnalogMemoryItemDVBSize);
                    if (crc != tempItemAirA.crc)
                    {
                        throw new TVAppException("Error: DVB Channel File data is not valid");
                    }
                    // A record with zero frequency passes the CRC check but is left out of the
                    // list.
                    if (tempItemAirA.t_frequency != 0)
                    {
                        // The same bType test as at the top chooses the target list, so records go
                        // into the list that was cleared earlier.
                        if (bType == (byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV")))
                        {
                            list_for_ui_AirA.Add(tempItemAirA);
                        }
                        else
                        {
                            list_for_ui_CableA.Add(tempItemAirA);
                        }
                    }

                    startByte += uiTTAnalogMemoryItemDVBSize;
                }//While
            }
            catch (System.NullReferenceException ex)
            {
                // Same exception mapping as in the digital save: null references become a
                // TVAppException, and everything else is rethrown.
                throw new TVAppException(ex.ToString());
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the read handle whether the loop ended normally, by a CRC failure or by
                // an I/O error.
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Delegates to SaveFile_Analog_2011 and returns its result.
        /// </summary>
        private bool SaveFile_Analog(String sPath, byte bType)
        {
            bool b = false;
            b = SaveFile_Analog_2011(sPath, bType);
            return b;
        }

        /// <summary>
        /// Writes the analog list for bType to map-AirA or map-CableA in the same record layout
        /// that LoadFile_Analog_2011 reads.
        /// </summary>
        private bool SaveFile_Analog_2011(String sPath, byte bType)
        {
            FileStream fileStream = null;
            try
            {
                string sFilename;
                List<TTAnalogMemoryItemDVB> list = new List<TTAnalogMemoryItemDVB>();
                // As in the digital save, only the year-specific ATV type selects the air file.
                // Every other value writes the cable file.
                if (bType == (byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV")))
                {
                    sFilename = "/map-AirA";
                    list = list_for_ui_AirA;
                }
                else
                {
                    sFilename = "/map-CableA";
                    list = list_for_ui_CableA;
                }
                // FileMode.Create truncates an existing file or makes a new one before any record
                // is written.
                fileStream = new FileStream(sPath + sFilename, FileMode.Create);
                // This is the only failure reported by returning false instead of throwing. The
                // finally block still closes the stream.
                if (!fileStream.CanWrite)
                {
                    System.Console.WriteLine("File Operation: Write Failed in map-AirA \n");
                    return false;
                }

                TTAnalogMemoryItemDVB tempItemAirA = new TTAnalogMemoryItemDVB();
                ushort k = 0;
                for (ushort i = 0; i < list.Count; i++)
                {
                    byte[] data = new byte[uiTTAnalogMemoryItemDVBSize];
                    tempItemAirA = list[i];
                    k = 0;
                    data[k++] = (tempItemAirA.t_exist);
                    data[k++] = (tempItemAirA.t_remember);
                    data[k++] = (tempItemAirA.t_eliminate);
                    data[k++] = (tempItemAirA.t_antenna);
                    data[k++] = (tempItemAirA.t_dummy_char2);

                    data[k++] = (tempItemAirA.t_modulationMode);
                    data[k++] = (tempItemAirA.t_locked);
                    data[k++] = (tempItemAirA.t_colorSystem);
                    data[k++] = (tempItemAirA.t_soundSystem);
                    data[k++] = (tempItemAirA.t_ptc);
                    data[k++] = (tempItemAirA.t_serviceStatus);
                    data[k++] = (tempItemAirA.t_definedResolution);

                    // Little-endian 16-bit fields, matching the two-byte reads in
                    // LoadFile_Analog_2011.
                    data[k++] = (byte)(tempItemAirA.t_lockedStartTime & 0x00FF);
                    data[k++] = (byte)((tempItemAirA.t_lockedStartTime & 0xFF00) >> 8);
                    data[k++] = (byte)(tempItemAirA.t_lockedEndTime & 0x00FF);
                    data[k++] = (byte)((tempItemAirA.t_lockedEndTime & 0xFF00) >> 8);

                    data[k++] = (byte)(tempItemAirA.t_programNumber & 0x00FF);
                    data[k++] = (byte)((tempItemAirA.t_programNumber & 0xFF00) >> 8);
                    data[k++] = (byte)(tempItemAirA.t_length & 0x00FF);
                    data[k++] = (byte)((tempItemAirA.t_length & 0xFF00) >> 8);
                    ushort j;
                    // Each character is written as its low byte. A null t_channelName throws here
                    // and is rethrown by the catch below.
                    for (j = 0; j < tempItemAirA.t_channelName.Length; j++)
                        data[k + j] = (byte)tempItemAirA.t_channelName[j];
                    // Zero-pads up to E_CHANNEL_NAME_LENGTH. Names that came from a load already
                    // have that length, so for them this loop does not run.
                    for (j = 0; j < ((int)EChannelNameLength.E_CHANNEL_NAME_LENGTH - tempItemAirA.t_channelName.Length); j++)
                        data[k + tempItemAirA.t_channelName.Length + j] = 0x00;
                    k += (int)EChannelNameLength.E_CHANNEL_NAME_LENGTH;
                    byte[] byteData = new byte[4];
                    // GetBytes returns four bytes in host order, the same order that
                    // BitConverter.ToSingle reads back.
                    byteData = BitConverter.GetBytes(tempItemAirA.t_frequency);
                    for (j = 0; j < 4; j++)
                    {
                        data[k++] = byteData[j];
                    }

                    //Hotel Changes Save With Hotel
                    tempItemAirA.t_hotelBank = tempItemAirA.t_favorite;
                    // The favourite bitmask is stored in t_hotelBank, and t_favorite is cleared.
                    // On load, t_hotelBank is copied back into t_favorite, so the bitmask survives
                    // a save followed by a load.
                    tempItemAirA.t_favorite = 0x0;
                    for (int fIdx = 0; fIdx < (int)EInstallationFavorites.E_MAX_INSTALLATION_FAVORITES; fIdx++)
                    {
                        tempItemAirA.t_favoritesOrder[fIdx] = -1;
                        data[k++] = (byte)(tempItemAirA.t_favoritesOrder[fIdx] & 0x00FF);
                        data[k++] = (byte)((tempItemAirA.t_favoritesOrder[fIdx] & 0xFF00) >> 8);
                        data[k++] = (byte)((tempItemAirA.t_favoritesOrder[fIdx] & 0xFF0000) >> 16);
                        data[k++] = (byte)((tempItemAirA.t_favoritesOrder[fIdx] & 0xFF000000) >> 24);
                    }

                    data[k++] = (byte)(tempItemAirA.t_dummy_int & 0x00FF);
                    data[k++] = (byte)((tempItemAirA.t_dummy_int & 0xFF00) >> 8);
                    data[k++] = (byte)((tempItemAirA.t_dummy_int & 0xFF0000) >> 16);
                    data[k++] = (byte)((tempItemAirA.t_dummy_int & 0xFF000000) >> 24);

                    data[k++] = (tempItemAirA.t_hotelBank);
                    data[k++] = (tempItemAirA.t_hotelProgramType);
                    data[k++] = (tempItemAirA.t_serviceType);

                    //Leave 1 byte for t_crc
                    tempItemAirA.crc = BLL.Parser.Channel.ParseBinaryFile.CalculateCRC(data, uiTTAnalogMemoryItemDVBSize);
                    // As in the digital save, the CRC is taken over the buffer before its last
                    // byte is filled.
                    data[k++] = (tempItemAirA.crc);
                    // A record is written only when the layout exactly fills
                    // uiTTAnalogMemoryItemDVBSize. A record that comes out shorter is skipped
                    // without any error.
                    if (k == uiTTAnalogMemoryItemDVBSize)
                    {
                        fileStream.Write(data, 0, uiTTAnalogMemoryItemDVBSize);
                    }
                }
                // Flush sends the written records to the file before its length is used to size
                // the padding.
                fileStream.Flush();
                // This clears only the local reference. The list field keeps its items.
                list = null;

                // Pads the file with zero records up to MAX_PROGRAM_COUNT slots.
                // LoadFile_Analog_2011 skips those records because t_exist is zero.
                uint uiRemainder = (uint)(uiTTAnalogMemoryItemDVBSize * MAX_PROGRAM_COUNT - fileStream.Length);
                if (uiRemainder != 0)
                {
                    byte[] data = new byte[uiRemainder];
                    fileStream.Write(data, 0, (int)uiRemainder);
                }
                // The finally block closes the stream again. Closing or disposing a FileStream
                // that is already closed has no effect.
                fileStream.Close();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns whatever LoadFile_Satellite_2011 returns for sPath.
        /// </summary>
        private bool LoadFile_Satellite(String sPath)
        {
            bool b = false;
            b = LoadFile_Satellite_2011(sPath);
            return b;
        }


    }
}
