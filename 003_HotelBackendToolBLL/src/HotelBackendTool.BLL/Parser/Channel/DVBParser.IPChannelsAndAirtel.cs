/*
 * Writes cable IP channels and Airtel satellite channels to fixed-size binary record files, and
 * reads the Airtel file back into list_for_ui_Sat. Each record is built in a fresh buffer by
 * advancing a position counter field by field, so the save and load code must use the same offsets
 * in the same order. Multi-byte integers are stored low byte first. Channel names use a 100-byte
 * big-endian UTF-16 field, and each record ends with a one-byte value from CalculateCRC.
 * SaveFile_Airtel pads its file with zero records up to MAX_PROGRAM_COUNT, and LoadFile_Airtel
 * skips those records because their exist byte is 0; both methods set the shared
 * uiTTDigitalMemoryItemAirtelSize to 224 before using it.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.BLL.Exceptions;
 
namespace HotelBackendTool.BLL.Parser.Channel
{
    internal partial class DVBParser : ParseBinaryFile
    {
        #region EDataFormat Class
 
        private enum EDataFormat
        {
            EDF_UNKNOWN,
            SSU_DC
        }
 
        private enum ESigAlgId
        {
            NONE,
            ASTRA_LOCAL,
            SIRIUS_LOCAL
        }
        #endregion
 
        /// <summary>
        /// Writes every entry of list_for_ui_CableIPChannelsDVB to path + "/map-CableI" as
        /// consecutive 400-byte records and returns true. Any exception, such as a null
        /// t_favoritesOrder array or an unwritable path, is caught and reported as false. With an
        /// empty list no file is created or truncated, and the method still returns true.
        /// </summary>
        protected bool SaveDVBIPChannels(String path)
        {
            String sFileNameCableIP = "/map-CableI";
            // Record layout by offset: 0 major, 2 minor, 4 program number, 6 origin network id, 8
            // transport stream id (4 bytes), 12 to 16 one-byte flags, 17 URL (255 bytes), 272 to
            // 275 one-byte fields, 276 name (100 bytes), 376 five favourite slots (20 bytes), 396
            // ptc, 398 type, 399 CRC; the widths add up to exactly 400.
            ushort ui_DVBIPChannel_Size = 400;
            FileStream fileDVBIP_Stream = null;
 
            try
            {
                if (list_for_ui_CableIPChannelsDVB.Count > 0)
                {
                    // FileMode.Create replaces any existing file, so the file holds only the
                    // records of this call.
                    fileDVBIP_Stream = new FileStream(path + sFileNameCableIP, FileMode.Create);
                    EIPChannelDVB ch_temp = new EIPChannelDVB();
                    ushort pos;
 
                    for (var i = 0; i < list_for_ui_CableIPChannelsDVB.Count; i++)
                    {
                        // A new buffer for each record starts all zero, so bytes left unwritten in
                        // the URL and name fields stay zero.
                        Byte[] buf = new Byte[ui_DVBIPChannel_Size];
                        pos = 0;
                        ch_temp = list_for_ui_CableIPChannelsDVB[i];
 
                        // t_major
                        buf[pos] = (byte)((ch_temp.t_major >> 0) & 0xff);
                        pos++;
                        buf[pos] = (byte)((ch_temp.t_major >> 8) & 0xff);
                        pos++;
 
                        // t_minor
                        int minor = -1;
                        // The minor number is not taken from the channel: -1 is always written,
                        // which gives the two bytes 0xFF 0xFF.
                        buf[pos] = (byte)((minor >> 0) & 0xff);
                        pos++;
                        buf[pos] = (byte)((minor >> 8) & 0xff);
                        pos++;
 
                        // t_programNumber
                        buf[pos] = (byte)((ch_temp.t_programNumber >> 0) & 0xff);
                        pos++;
                        buf[pos] = (byte)((ch_temp.t_programNumber >> 8) & 0xff);
                        pos++;
 
                        // t_originNetId
                        buf[pos] = (byte)((ch_temp.t_originNetId >> 0) & 0xff);
                        pos++;
                        buf[pos] = (byte)((ch_temp.t_originNetId >> 8) & 0xff);
                        pos++;
 
                        // transport_stream_id
                        buf[pos] = (byte)((ch_temp.t_transportStreamId >> 0) & 0xff);
                        pos++;
                        buf[pos] = (byte)((ch_temp.t_transportStreamId >> 8) & 0xff);
                        pos++;
                        // The transport stream id takes four bytes, low byte first, so 0x00012345
                        // is stored as 45 23 01 00.
                        buf[pos] = (byte)((ch_temp.t_transportStreamId >> 16) & 0xff);
                        pos++;
                        buf[pos] = (byte)((ch_temp.t_transportStreamId >> 24) & 0xff);
                        pos++;
 
                        // t_remember
                        buf[pos] = (byte)ch_temp.t_remember;
                        pos++;
 
                        // t_hidden
                        buf[pos] = (byte)ch_temp.t_hidden;
                        pos++;
 
                        // t_serviceType
                        buf[pos] = (byte)ch_temp.t_serviceType;
                        pos++;
 
                        // t_modulationMode
                        buf[pos] = (byte)ch_temp.t_modulationMode;
                        pos++;
 
                        // t_hotelBank
                        buf[pos] = (byte)ch_temp.t_hotelBank;
                        pos++;
 
                        // t_url
                        if (ch_temp.t_url != null)
                        {
                            // Each char is cast to byte, which keeps only its low 8 bits. A null
                            // URL leaves all 255 bytes of the field zero.
                            for (ushort uCnt = 0; uCnt < ch_temp.t_url.Length; uCnt++)
                            {
                                buf[pos + uCnt] = (byte)ch_temp.t_url[uCnt];
                            }
 
                            for (ushort uCnt = 0; uCnt < 255 - ch_temp.t_url.Length; uCnt++)
                            {
                                buf[pos + ch_temp.t_url.Length + uCnt] = 0;
                            }
                        }
                        // pos advances by the fixed field width whatever the URL length, so every
                        // later field keeps its offset.
                        pos += 255;
 
                        // t_hotelProgramType
                        buf[pos] = (byte)ch_temp.t_hotelProgramType;
                        pos++;
 
                        // t_exist
                        buf[pos] = (byte)ch_temp.t_exist;
                        pos++;
 
                        // pad2
                        buf[pos] = (byte)ch_temp.pad2;
                        pos++;
 
                        // pad3
                        buf[pos] = (byte)ch_temp.pad3;
                        pos++;
 
                        // t_channelName
                        if (ch_temp.t_channelName != null)
                        {
                            // Encoding.Unicode yields UTF-16 little-endian bytes; the loop swaps
                            // each pair so the file holds big-endian text, e.g. 'A' (41 00) is
                            // stored as 00 41.
                            byte[] byteChannelName = Encoding.Unicode.GetBytes(ch_temp.t_channelName);
 
                            for (ushort uCnt = 0; uCnt < (ushort)byteChannelName.Length; uCnt += 2)
                            {
                                buf[pos + uCnt] = byteChannelName[uCnt + 1];
                                buf[pos + uCnt + 1] = byteChannelName[uCnt];
                            }
 
                            for (ushort uCnt = 0; uCnt < 12 - byteChannelName.Length; uCnt++)
                            {
                                buf[pos + byteChannelName.Length + uCnt] = 0;
                            }
                        }
                        // The name field is a fixed 100 bytes, room for 50 UTF-16 units; a null
                        // name leaves it all zero.
                        pos += 100;
 
                        // t_favoritesOrder
                        for (Int32 uCnt = 0; uCnt < 5; uCnt++)
                        {
                            // Each of the five slots is set to -1 in the channel's own array
                            // before it is written, so the field is always 20 bytes of 0xFF.
                            ch_temp.t_favoritesOrder[uCnt] = -1;
                            buf[pos] = (byte)((ch_temp.t_favoritesOrder[uCnt] >> 0) & 0xff);
                            pos++;
                            buf[pos] = (byte)((ch_temp.t_favoritesOrder[uCnt] >> 8) & 0xff);
                            pos++;
                            buf[pos] = (byte)((ch_temp.t_favoritesOrder[uCnt] >> 16) & 0xff);
                            pos++;
                            buf[pos] = (byte)((ch_temp.t_favoritesOrder[uCnt] >> 24) & 0xff);
                            pos++;
                        }
 
                        // t_ptc
                        buf[pos] = (byte)((ch_temp.t_ptc >> 0) & 0xff);
                        pos++;
                        buf[pos] = (byte)((ch_temp.t_ptc >> 8) & 0xff);
                        pos++;
 
                        // t_type
                        buf[pos] = (byte)ch_temp.t_type;
                        pos++;
 
                        // crc
                        Byte crc = CalculateCRC(buf, ui_DVBIPChannel_Size);
                        buf[pos] = crc;
                        pos++;
 
                        // The whole record is written even if fewer fields were filled, keeping
                        // records aligned on 400-byte boundaries.
                        fileDVBIP_Stream.Write(buf, 0, ui_DVBIPChannel_Size);
                    }
                }
            }
            catch (Exception)
            {
                // Records written before the failure stay in the file; the caller only learns that
                // the save did not finish.
                return false;
            }
            finally
            {
                // The stream is closed whether the save succeeded or failed.
                if (fileDVBIP_Stream != null)
                {
                    fileDVBIP_Stream.Close();
                    fileDVBIP_Stream.Dispose();
                }
            }
            return true;
        }
 
        /// <summary>
        /// Writes to sPath + "/map-AirtelD" the satellite channels whose t_sSatelliteName equals
        /// the name GetSatelliteName returns for id 61, as 224-byte records. It then pads the file
        /// with zeros to the size of MAX_PROGRAM_COUNT records. The file is created even when no
        /// channel matches, and then holds only padding. Exceptions are rethrown to the caller; on
        /// success it returns true.
        /// </summary>
        private bool SaveFile_Airtel(string sPath)
        {
            FileStream aFileStream=null;
            UInt32 emptySpaceSaving;
            try
            {
                // A shared field; LoadFile_Airtel sets the same value, so both methods agree on
                // the record size.
                uiTTDigitalMemoryItemAirtelSize = (ushort)224;
                String sSatName = GetSatelliteName(61);
                // FindAll returns a new list of matching items; an item with a null
                // t_sSatelliteName makes the Equals call throw NullReferenceException, which ends
                // the save.
                List<TTDigitalMemoryItemSat> tempList = list_for_ui_Sat.FindAll(
                   delegate(TTDigitalMemoryItemSat s)
                   {
                       return (s.t_sSatelliteName.Equals(sSatName));
                   }
               );
 
                aFileStream = new FileStream(sPath + "/map-AirtelD", FileMode.Create);
                if (tempList.Count > 0)
                {
                    Byte[] buffer;
                    TTDigitalMemoryItemSat tempCh = new TTDigitalMemoryItemSat(); ;
                    for (Int32 i = 0; i < tempList.Count; i++)
                    {
                        buffer = new Byte[(int)uiTTDigitalMemoryItemAirtelSize];
                        ushort pos = 0;
                        tempCh = tempList[i];
 
                        // Layout by offset: 0 major, 2 video PID, 4 PCR, 6 to 15 one-byte fields,
                        // 16 service id, 18 ptc, 20 program number, 22 hidden, 23 service status,
                        // 24 satellite id, 28 transport stream id, 32 origin network id, 34
                        // network id, 36 horizontal and 38 vertical resolution, 40 name;
                        // LoadFile_Airtel reads the same offsets.
                        buffer[pos] = (byte)(tempCh.t_major & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_major >> 8) & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_videoPid & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_videoPid >> 8) & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_pcr & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_pcr >> 8) & 0xff);
                        pos++;
 
                        buffer[pos] = tempCh.t_videoEncodeType;
                        pos++;
 
                        buffer[pos++] = tempCh.t_exist;
 
                        buffer[pos] = tempCh.t_eliminate;
                        pos++;
 
                        buffer[pos] = tempCh.t_remember;
                        pos++;
 
                        buffer[pos] = tempCh.t_antenna;
                        pos++;
 
                        buffer[pos] = tempCh.t_type;
                        pos++;
 
                        buffer[pos] = tempCh.t_modulationMode;
                        pos++;
 
                        buffer[pos] = tempCh.t_locked;
                        pos++;
 
                        buffer[pos] = tempCh.t_serviceType;
                        pos++;
 
                        buffer[pos] = tempCh.t_hotelProgramType;
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_serviceId & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_serviceId >> 8) & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_ptc & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_ptc >> 8) & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_programNumber & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_programNumber >> 8) & 0xff);
                        pos++;
 
                        buffer[pos] = tempCh.t_hidden;
                        pos++;
 
                        buffer[pos] = tempCh.t_serviceStatus;
                        pos++;
                        // The satellite id is looked up again from the name rather than taken from
                        // t_satelliteId. A result of 0 drops the half-built record through
                        // continue, so nothing is written for it and the later padding grows by
                        // one record.
                        int iSatelliteId = GetSatelliteID(tempCh.t_sSatelliteName);
                        if (iSatelliteId == 0)
                        {
                            continue;
                        }
                        tempCh.t_satelliteId = iSatelliteId;
                        buffer[pos] = (byte)((tempCh.t_satelliteId >> 0) & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_satelliteId >> 8) & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_satelliteId >> 16) & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_satelliteId >> 24) & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)((tempCh.t_transportStreamId >> 0) & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_transportStreamId >> 8) & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_transportStreamId >> 16) & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_transportStreamId >> 24) & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_originNetId & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_originNetId >> 8) & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_networkId & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_networkId >> 8) & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_horizontalRes & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_horizontalRes >> 8) & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_verticalRes & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_verticalRes >> 8) & 0xff);
                        pos++;
 
                        // Encoding.GetBytes throws ArgumentNullException for a null name, and that
                        // exception leaves the method. The pair swap stores the name as big-endian
                        // UTF-16, as in SaveDVBIPChannels.
                        byte[] byteChannelName = Encoding.Unicode.GetBytes(tempCh.t_channelName);
                        for (ushort uCnt = 0; uCnt < (ushort)byteChannelName.Length; uCnt += 2)
                        {
                            buffer[pos + uCnt] = byteChannelName[uCnt + 1];
                            buffer[pos + uCnt + 1] = byteChannelName[uCnt];
                        }
                        for (ushort uCnt = 0; uCnt < 100 - byteChannelName.Length; uCnt++)
                        {
                            buffer[pos + byteChannelName.Length + uCnt] = 0;
                        }
                        // The name occupies offsets 40 to 139 whatever its length, so the next
                        // field starts at 140.
                        pos += 100;
 
                        buffer[pos] = tempCh.t_scrambled;
                        pos++;
 
                        buffer[pos] = tempCh.t_definedResolution;
                        pos++;
 
                        // After the name come scrambled at 140, defined resolution at 141 and the
                        // two-byte provider name index at 142.
                        buffer[pos] = (byte)(tempCh.t_providerNameIndex & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_providerNameIndex >> 8) & 0xff);
                        pos++;
 
                        // The favourite value is stored in the hotel bank byte at offset 164;
                        // LoadFile_Airtel copies that byte back into t_favorite.
                        tempCh.t_hotelBank = tempCh.t_favorite;
                        // Offsets 144 to 163 always hold five -1 values, and the same -1 values
                        // are written into the item's own array.
                        for (Int32 uCnt = 0; uCnt < 5; uCnt++)
                        {
                            tempCh.t_favoritesOrder[uCnt] = -1;
                            buffer[pos] = (byte)((tempCh.t_favoritesOrder[uCnt] >> 0) & 0xff);
                            pos++;
                            buffer[pos] = (byte)((tempCh.t_favoritesOrder[uCnt] >> 8) & 0xff);
                            pos++;
                            buffer[pos] = (byte)((tempCh.t_favoritesOrder[uCnt] >> 16) & 0xff);
                            pos++;
                            buffer[pos] = (byte)((tempCh.t_favoritesOrder[uCnt] >> 24) & 0xff);
                            pos++;
                        }
                        buffer[pos] = tempCh.t_hotelBank;
                        pos++;
 
                        buffer[pos] = tempCh.t_scrambledInPMT;
                        pos++;
 
                        // Offset 164 is the hotel bank, 165 the PMT scrambled flag, and 166 to 167
                        // the two-byte dummy value.
                        buffer[pos] = (byte)(tempCh.t_dummy_short & 0xff);
                        pos++;
                        buffer[pos] = (byte)((tempCh.t_dummy_short >> 8) & 0xff);
                        pos++;
                        
                        // Genres start at offset 168, four bytes each, for MAX_CHANNEL_GENRE_COUNT
                        // entries.
                        for (int idx = 0; idx < MAX_CHANNEL_GENRE_COUNT; ++idx)
                        {
                            buffer[pos] = (byte)((tempCh.t_channelGenre[idx] >> 0) & 0xff);
                            pos++;
                            buffer[pos] = (byte)((tempCh.t_channelGenre[idx] >> 8) & 0xff);
                            pos++;
                            buffer[pos] = (byte)((tempCh.t_channelGenre[idx] >> 16) & 0xff);
                            pos++;
                            buffer[pos] = (byte)((tempCh.t_channelGenre[idx] >> 24) & 0xff);
                            pos++;
                        }
                        // Both bytes of this two-byte field hold the low byte of t_refreshRate;
                        // the loader keeps only the first one.
                        buffer[pos] = (byte)(tempCh.t_refreshRate & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_refreshRate & 0xff);
                        pos++;
 
                        buffer[pos] = (byte)(tempCh.t_dpServiceTheme);
                        pos++;
 
                        // The CRC covers the whole 224-byte buffer while its last byte is still
                        // zero. It is also stored on the item before being placed at the final
                        // offset.
                        tempCh.crc = CalculateCRC(buffer, uiTTDigitalMemoryItemAirtelSize);
                        buffer[pos] = tempCh.crc;
                        pos++;
 
                        // pos ends at 168 + 4 × MAX_CHANNEL_GENRE_COUNT + 2 + 1 + 1, which equals
                        // 224 only when MAX_CHANNEL_GENRE_COUNT is 13, so a record is written only
                        // for that count.
                        if (pos == uiTTDigitalMemoryItemAirtelSize)
                        {
                            aFileStream.Write(
                                buffer,
                                0,
                                (int)uiTTDigitalMemoryItemAirtelSize
                            );
                        }
                    }
                }
                // Fills the file up to a fixed size. For example, with 2 records written (448
                // bytes) and a limit of 10 records (2240 bytes), 1792 zero bytes are appended.
                emptySpaceSaving = (UInt32)((uiTTDigitalMemoryItemAirtelSize * MAX_PROGRAM_COUNT) - (UInt32)aFileStream.Length);
                if (emptySpaceSaving != 0)
                {
                    Byte[] emptyBuffer = new Byte[emptySpaceSaving];
                    aFileStream.Write(emptyBuffer, 0, (Int32)emptySpaceSaving);
                }
                // The explicit close comes before the finally block, which closes and disposes the
                // stream again on every path.
                aFileStream.Close();
            }catch (NullReferenceException nExc) {
                // Exceptions are passed on to the caller instead of being turned into a false
                // result.
                throw nExc;
            }catch (Exception exc){
                throw exc;
            }finally{
                if(aFileStream != null){
                    aFileStream.Close();
                    aFileStream.Dispose();
                }
            }
 
            return true;
        }
 
        /// <summary>
        /// Reads sPath + "/map-AirtelD" in 224-byte records and adds each usable record to
        /// list_for_ui_Sat, filling in names and transponder data through lookup helpers. A missing
        /// file or a CRC mismatch raises an exception to the caller, and records added before the
        /// failure stay in the list.
        /// </summary>
        private bool LoadFile_Airtel(string sPath)
        {
            FileStream fileToRead=null; 
            try
            {
                uiTTDigitalMemoryItemAirtelSize = (ushort)224;
 
                // FileMode.Open throws if the file does not exist, so the caller gets the
                // exception instead of an empty list.
                fileToRead = new FileStream(sPath + "/map-AirtelD", FileMode.Open, FileAccess.Read);
                TTDigitalMemoryItemSat stDummySat = new TTDigitalMemoryItemSat();
                Byte[] buffer = new Byte[(int)uiTTDigitalMemoryItemAirtelSize];
                ushort pos;
                int cnt = 0;
                // The condition only checks that the file is not empty. The loop ends when Read
                // returns fewer than 224 bytes, including 0 at end of file, so a trailing partial
                // record is ignored.
                while (fileToRead.Length != 0)
                {
                    pos = 0;
                    int readBytes = fileToRead.Read(buffer, 0, (int)uiTTDigitalMemoryItemAirtelSize);
                    if (readBytes < uiTTDigitalMemoryItemAirtelSize)
                    {
                        break;
                    }
                    // Rebuilds a 16-bit value low byte first, so stored bytes 34 12 give 0x1234.
                    stDummySat.t_major = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
                    stDummySat.t_videoPid = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
 
                    stDummySat.t_pcr = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
 
                    stDummySat.t_videoEncodeType = buffer[pos++];
                    stDummySat.t_exist = buffer[pos++];
                    stDummySat.t_eliminate = buffer[pos++];
                    stDummySat.t_remember = buffer[pos++];
                    stDummySat.t_antenna = buffer[pos++];
                    stDummySat.t_type = buffer[pos++];
                    stDummySat.t_modulationMode = buffer[pos++];
                    stDummySat.t_locked = buffer[pos++];
                    stDummySat.t_serviceType = buffer[pos++];
                    stDummySat.t_hotelProgramType = buffer[pos++];
                    // Offset 16 holds what SaveFile_Airtel wrote from t_serviceId; it is read into
                    // t_lcn and then copied to t_serviceId.
                    stDummySat.t_lcn = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
 
                    stDummySat.t_ptc = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
                    stDummySat.t_programNumber = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    stDummySat.t_serviceId = (UInt16)(stDummySat.t_lcn);
                    pos += 2;
 
                    stDummySat.t_hidden = buffer[pos++];
                    stDummySat.t_serviceStatus = buffer[pos++];
                    // Four bytes, low byte first, assembled into a signed 32-bit id, the reverse
                    // of the save.
                    stDummySat.t_satelliteId = (int)((buffer[pos + 3] & 0xff) << 24) | ((buffer[pos + 2] & 0xff) << 16) | ((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]);
                    pos += 4;
                    stDummySat.t_sSatelliteName = GetSatelliteName(stDummySat.t_satelliteId);
 
                    stDummySat.t_transportStreamId = (int)((buffer[pos + 3] & 0xff) << 24) | ((buffer[pos + 2] & 0xff) << 16) | ((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]);
                    pos += 4;
 
                    stDummySat.t_originNetId = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
                    stDummySat.t_networkId = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
                    stDummySat.t_horizontalRes = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
                    stDummySat.t_verticalRes = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
 
                    Byte[] temp = new byte[100];
                    // Swaps each byte pair back from big-endian to little-endian UTF-16 before
                    // decoding, and TrimEnd removes the zero padding, so a name of up to 50 units
                    // comes back unchanged.
                    for (ushort uCnt = 0; uCnt < 100; uCnt += 2)
                    {
                        temp[uCnt] = buffer[pos + uCnt + 1];
                        temp[uCnt + 1] = buffer[pos + uCnt];
                    }
                    char[] charBuff = Encoding.Unicode.GetChars(temp);
                    String tempStr = new String(charBuff).TrimEnd('\0');
                    stDummySat.t_channelName = tempStr;
                    pos += 100;
 
                    stDummySat.t_scrambled = buffer[pos++];
                    stDummySat.t_definedResolution = buffer[pos++];
                    stDummySat.t_providerNameIndex = (UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
                    // t_favorite is cleared here and later set from the hotel bank byte at offset
                    // 164, matching the save.
                    stDummySat.t_favorite = 0;
                    stDummySat.t_favoritesOrder = new int[5];
                    // Reads the five four-byte favourite slots; files written by SaveFile_Airtel
                    // hold -1 in each.
                    for (Int32 uCnt = 0; uCnt < 5; uCnt++)
                    {
                        stDummySat.t_favoritesOrder[uCnt] = (int)((buffer[pos + 3] & 0xff) << 24) | ((buffer[pos + 2] & 0xff) << 16) | ((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]);
                        pos += 4;
                    }
                    stDummySat.t_hotelBank = (byte)buffer[pos++];
                    stDummySat.t_favorite = stDummySat.t_hotelBank;
 
                    stDummySat.t_scrambledInPMT = buffer[pos++];
                    stDummySat.t_dummy_short = (Int16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]));
                    pos += 2;
                    
                    stDummySat.t_channelGenre = new Int32[MAX_CHANNEL_GENRE_COUNT];
                    for (int idx = 0; idx < MAX_CHANNEL_GENRE_COUNT; ++idx)
                    {
                        stDummySat.t_channelGenre[idx] = (int)((buffer[pos + 3] & 0xff) << 24) | ((buffer[pos + 2] & 0xff) << 16) | ((buffer[pos + 1] & 0xff) << 8) | (buffer[pos]);
                        pos += 4;
                    }
 
                    // The refresh rate occupies two bytes, but only the low byte is kept.
                    UInt16 iByte3Byte4 = ((UInt16)(((buffer[pos + 1] & 0xff) << 8) | (buffer[pos])));
                    stDummySat.t_refreshRate = (byte)(iByte3Byte4 & 0xff);
                    pos += 2;
 
                    stDummySat.t_dpServiceTheme = buffer[pos++];
                    // The stored CRC is the record's last byte, offset 223.
                    stDummySat.crc = 0;
                    stDummySat.crc = buffer[pos++];
 
                    // Records with t_eliminate 1 or t_exist 0 are skipped without a CRC check and
                    // never added. The all-zero padding records from SaveFile_Airtel fall here
                    // because their exist byte is 0.
                    if (stDummySat.t_eliminate == 1 || stDummySat.t_exist == 0)
                    {
                    }
                    else
                    {
                        // Recomputes the CRC over the 224-byte record and compares it with the
                        // stored byte; a mismatch throws TVAppException and stops reading the
                        // remaining records.
                        Byte j = CalculateCRC(buffer, uiTTDigitalMemoryItemAirtelSize);
                        if (j != stDummySat.crc)
                        {
                            throw new TVAppException("Error: Airtel Channel File data is not valid");
                        }
                        stDummySat.t_sSrvProName = GetServiceProName(stDummySat.t_providerNameIndex);
                        stDummySat.t_sSatelliteName = GetSatelliteName(stDummySat.t_satelliteId);
                        TTTransponderInfo tranponderValues;
                        // The transponder is looked up by t_ptc. A returned t_ntransponderId of 0
                        // counts as not found and leaves frequency, symbol rate, polarisation and
                        // FEC unset.
                        tranponderValues = GetTransponderByTranID(stDummySat.t_ptc);
                        if (tranponderValues.t_ntransponderId != 0)
                        {
                            stDummySat.t_transponderFreq = tranponderValues.t_fFreq;
                            stDummySat.t_symbolRate = tranponderValues.t_nSymbolRate;
                            stDummySat.t_pol = (byte)tranponderValues.t_polarisation;
                            stDummySat.t_fec = (byte)tranponderValues.t_fecInner;
                        }
                        // A record is added only when the list exists and its ptc is non-zero.
                        if (list_for_ui_Sat != null)
                        {
                            if (stDummySat.t_ptc != 0)
                            {
                                list_for_ui_Sat.Add(stDummySat);
                            }
                        }
                    }
 
                    cnt += (Int32)uiTTDigitalMemoryItemAirtelSize;
                }
            }  catch (Exception exc)  {
                throw exc;
            } finally {
                // The stream is closed whether reading finished normally or threw.
                if (fileToRead != null)
                    fileToRead.Close();
            }
            return true;
        }
    }
}
