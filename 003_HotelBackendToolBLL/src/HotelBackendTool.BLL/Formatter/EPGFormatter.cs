/*
 * Turns the program guide data held by an ATSC channel parser into one output file under a given
 * folder: either a packed little-endian EPG.dat or an indented EPG.xml. Two lookup helpers search
 * the parser's channel-map lists by channel id and return one chosen field. The save methods call
 * these helpers three times for each non-empty channel group, once each for antenna, program
 * number and PTC. Each save method has an X15 twin that takes ATSCParserX15 and uses the four-list
 * lookup. The binary writers build each record in the shared static Buff before writing it, and
 * every method rethrows any failure as a TVAppException carrying ER_BINARY_DATA.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.Entity.EPG;
namespace HotelBackendTool.BLL.Formatter
{
    /// <summary>
    /// Stateless apart from Buff: every member is static, so callers use the class name directly
    /// and never create an instance.
    /// </summary>
    class EPGFormatter
    {
        /// <summary>
        /// Scratch buffer for the binary writers, reallocated for each block or record before it is
        /// filled. It is shared by every call to Save_EPGTOBINARY_Files and
        /// Save_EPGTOBINARY_FilesX15. After a save it still holds the last program record that was
        /// built.
        /// </summary>
        public static  byte[] Buff=null;
        /// <summary>
        /// Get Channel Data From list
        /// </summary>
        public static int GetChannelDataFromlist(int iChannelId, Boolean bAnt, Boolean bProgNum, Boolean bPtc, Parser.Channel.ATSCParser epgXmlParser)
        {
            // Starts at -1, which is the value returned when no list has an entry whose
            // channel_id_Map equals iChannelId. It is also returned when all three flags are
            // false, since that path only sets bRet. Callers write this value unchanged, so a
            // channel missing from every map appears in the binary file as bytes FF FF FF FF and
            // in the XML as "-1".
            int iAntennaType = -1;
            try
            {
                // Set only by the predicate on a match when bAnt, bProgNum and bPtc are all false.
                // It is the only thing that ends the list scan early.
                Boolean bRet = false;
                // Scans the five maps in a fixed order: air analog, cable analog, air digital,
                // cable digital, then cable IP. When a field flag is set, the loop does not stop
                // after a match. If the same channel id sits in more than one list, the value from
                // the last list in this order wins. For example, an id in both air digital and
                // cable IP returns the cable IP value.
                for (int i = 0; i < 5; i++)
                {
                    switch (i)
                    {
                        case 0:
                            // The value returned by Find is ignored, because the predicate writes
                            // its result into the captured locals. List.Find stops at the first
                            // element for which the predicate returns true, so within one list
                            // only the first matching entry is read.
                            epgXmlParser.LstChannelMap_AirAnalog_ATSC_UI.Find(item =>
                            {
                                if (item.channel_id_Map == iChannelId)
                                {
                                    // Exactly one field is taken, by precedence: bAnt beats
                                    // bProgNum, and bProgNum beats bPtc. A call with bAnt and bPtc
                                    // both true returns t_antenna. The save methods always pass
                                    // exactly one true flag.
                                    if (bAnt)
                                        iAntennaType = item.t_antenna;
                                    else if (bProgNum)
                                        iAntennaType = item.t_programNumber;
                                    else if (bPtc)
                                        iAntennaType = item.t_ptc;
                                    else
                                        bRet = true;
                                    // Returning true tells Find to stop, so later entries with the
                                    // same channel_id_Map in this list are never visited.
                                    return true;
                                }
                                else
                                {
                                    // Non-matching entries return false so that Find keeps walking
                                    // this list.
                                    return false;
                                }
                            });
                            break;
                        case 1:
                            epgXmlParser.LstChannelMap_CableAnalog_ATSC_UI.Find(item =>
                            {
                                if (item.channel_id_Map == iChannelId)
                                {
                                    if (bAnt)
                                        iAntennaType = item.t_antenna;
                                    else if (bProgNum)
                                        iAntennaType = item.t_programNumber;
                                    else if (bPtc)
                                        iAntennaType = item.t_ptc;
                                    else
                                        bRet = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            });
                            break;
                        case 2:
                            epgXmlParser.LstChannelMap_AirDigital_ATSC_UI.Find(item =>
                            {
                                if (item.channel_id_Map == iChannelId)
                                {
                                    if (bAnt)
                                        iAntennaType = item.t_antenna;
                                    else if (bProgNum)
                                        iAntennaType = item.t_programNumber;
                                    else if (bPtc)
                                        iAntennaType = item.t_ptc;
                                    else
                                        bRet = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            });
                            break;
                        case 3:
                            epgXmlParser.LstChannelMap_CableDigital_ATSC_UI.Find(item =>
                            {
                                if (item.channel_id_Map == iChannelId)
                                {
                                    if (bAnt)
                                        iAntennaType = item.t_antenna;
                                    else if (bProgNum)
                                        iAntennaType = item.t_programNumber;
                                    else if (bPtc)
                                        iAntennaType = item.t_ptc;
                                    else
                                        bRet = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            });
                            break;
                        case 4:

                            // The cable IP map is handled differently from the other four lists.
                            // Its antenna value is a constant, and its program number comes from
                            // t_minor instead of t_programNumber.
                            epgXmlParser.LstChannelMap_CableIP_ATSC_UI.Find(item =>
                            {
                                if (item.channel_id_Map == iChannelId)
                                {
                                    if (bAnt)
                                    {
                                        // Any channel found in the cable IP list reports antenna
                                        // type 1, whatever its entry holds.
                                        iAntennaType = 1;
                                    }
                                    else if (bProgNum)
                                        iAntennaType = item.t_minor;
                                    else if (bPtc)
                                        iAntennaType = item.t_ptc;
                                    else
                                        bRet = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            });
                            break;
                    }

                    // Ends the loop only in the no-flag case. With a field flag set, all five
                    // lists are always searched.
                    if (bRet)
                    {
                        break;
                    }
                }

            }
            catch (Exception)
            {
                // Any exception in the search is replaced by a TVAppException whose text is the
                // ER_BINARY_DATA code. This includes a null parser or a null map list, because
                // both throw NullReferenceException. The original exception and its stack are not
                // kept.
                throw new BLL.Exceptions.TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            // Holds the last value assigned by a matching predicate, or -1.
            return iAntennaType;
        }

        /// <summary>
        /// Get Channel Data From list
        /// </summary>
        public static int GetChannelDataFromlistX15(int iChannelId, Boolean bAnt, Boolean bProgNum, Boolean bPtc, 
            Parser.Channel.ATSCParserX15 epgXmlParser)
        {
            // Same lookup rules as GetChannelDataFromlist, but only over the four air and cable
            // analog and digital maps of ATSCParserX15. There is no cable IP list here, so the
            // constant antenna type 1 and the t_minor program number never occur. A channel
            // present only in an IP map yields -1.
            int iAntennaType = -1;
            try
            {
                Boolean bRet = false;
                // Four passes, one per map. Lists are visited in the same order as the five-list
                // version, and a later match overrides an earlier one when a field flag is set.
                for (int i = 0; i < 4; i++)
                {
                    switch (i)
                    {
                        case 0:
                            // The predicate writes its result into the captured iAntennaType or
                            // bRet, and Find's return value is discarded. Only the first matching
                            // entry of this list is read.
                            epgXmlParser.LstChannelMap_AirAnalog_ATSC_UI.Find(item =>
                            {
                                if (item.channel_id_Map == iChannelId)
                                {
                                    if (bAnt)
                                        iAntennaType = item.t_antenna;
                                    else if (bProgNum)
                                        iAntennaType = item.t_programNumber;
                                    else if (bPtc)
                                        iAntennaType = item.t_ptc;
                                    else
                                        bRet = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            });
                            break;
                        case 1:
                            epgXmlParser.LstChannelMap_CableAnalog_ATSC_UI.Find(item =>
                            {
                                if (item.channel_id_Map == iChannelId)
                                {
                                    if (bAnt)
                                        iAntennaType = item.t_antenna;
                                    else if (bProgNum)
                                        iAntennaType = item.t_programNumber;
                                    else if (bPtc)
                                        iAntennaType = item.t_ptc;
                                    else
                                        bRet = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            });
                            break;
                        case 2:
                            epgXmlParser.LstChannelMap_AirDigital_ATSC_UI.Find(item =>
                            {
                                if (item.channel_id_Map == iChannelId)
                                {
                                    if (bAnt)
                                        iAntennaType = item.t_antenna;
                                    else if (bProgNum)
                                        iAntennaType = item.t_programNumber;
                                    else if (bPtc)
                                        iAntennaType = item.t_ptc;
                                    else
                                        bRet = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            });
                            break;
                        case 3:
                            epgXmlParser.LstChannelMap_CableDigital_ATSC_UI.Find(item =>
                            {
                                if (item.channel_id_Map == iChannelId)
                                {
                                    if (bAnt)
                                        iAntennaType = item.t_antenna;
                                    else if (bProgNum)
                                        iAntennaType = item.t_programNumber;
                                    else if (bPtc)
                                        iAntennaType = item.t_ptc;
                                    else
                                        bRet = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            });
                            break;
                           

                    }

                    // Only the no-flag call stops here on its first matching list. Field lookups
                    // keep scanning through all four maps.
                    if (bRet)
                    {
                        break;
                    }
                }

            }
            catch (Exception)
            {
                // Every failure, including a null parser or list, surfaces as a TVAppException
                // with the ER_BINARY_DATA code in place of the original exception.
                throw new BLL.Exceptions.TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            return iAntennaType;
        }


        /// <summary>
        /// 保存EPGTOBINARY数据
        /// </summary>
        public static Boolean Save_EPGTOBINARY_Files(string sPath,Parser.Channel.ATSCParser epgXmlParser)
        {
            
            //Channel group / genre 信息
            int iChannelGroupInfoLen = 50000;
            //Program信息
            UInt16 u16Count = 0;
            // Writes EPG.dat in three parts. First comes a header: the genre count, then a
            // fixed-width record for each genre, then the number of channel groups. Next, for each
            // non-empty group, comes a 20-byte channel record. Last, each channel record is
            // followed by one fixed-size record for each of its programs. All integers are four
            // bytes, low byte first. Returns true on success and false only when the opened stream
            // reports it cannot write; any other failure throws TVAppException.
            int iProgramInfoLen = 0;
            int iMeta = 0;
            //File Operation    
            FileStream fs = null;
            // The file name is appended with a forward slash, so sPath is expected without a
            // trailing separator. For example, "out" gives "out/EPG.dat".
            string filepath = sPath + "/EPG.dat";
            try
            {
                //删除EPG.DAT文件
                if (File.Exists(filepath))
                {
                    // Any previous EPG.dat is removed before the folder check, so a failed save
                    // leaves no file from an earlier run.
                    File.Delete(filepath);
                }

                UInt16 u16Offset = 0;

                // Creates the target folder, including missing parents, so the FileStream below
                // does not fail on a missing directory.
                if (!Directory.Exists(sPath))
                {
                    Directory.CreateDirectory(sPath);
                }
                // FileMode.Create makes a new file, or truncates one that exists. The stream is
                // closed in the finally block on every exit path.
                fs = new FileStream(filepath, FileMode.Create, FileAccess.Write);      //outputs 
                // The early return of false still passes through the finally block, so the stream
                // is closed.
                if (!fs.CanWrite)
                {
                    Console.WriteLine("File Operation: Write Failed in EPG.dat \n");
                    // This is the only path that returns false. Every other failure is thrown as
                    // TVAppException.
                    return false;
                }

                //-----------------------------------------------
                //get byte[] from xml for channel group / genre  
                //-----------------------------------------------

                iMeta = (UInt16)epgXmlParser.list_ChannelGenre.Count;
                //计算整个Genre字段所占内存
                iChannelGroupInfoLen = iMeta * ((Int32)EEPGDataLen.MAX_GENRE_NAME + 4) + 4 + 4;
                //根据字段的大小开辟空间
                Buff = new Byte[iChannelGroupInfoLen];

                //Genre的个数
                Buff[u16Offset] = (Byte)(epgXmlParser.list_ChannelGenre.Count & 0xff);
                u16Offset++;
                // Each integer is split into four bytes by masking and shifting, lowest first. For
                // example, a count of 300 (0x012C) is written as 2C 01 00 00.
                Buff[u16Offset] = (Byte)((epgXmlParser.list_ChannelGenre.Count & (0xff << 8)) >> 8);
                u16Offset++;
                Buff[u16Offset] = (Byte)((epgXmlParser.list_ChannelGenre.Count & (0xff << 16)) >> 16);
                u16Offset++;
                Buff[u16Offset] = (Byte)((epgXmlParser.list_ChannelGenre.Count & 0xff000000) >> 24);
                u16Offset++;

                //upper layer parameter to lower parameter
                Entity.EPG.Program_data lProgramData;
                ChannelInfoForGenre info;
                //Genre字段内容
                for (int i = 0; i < iMeta; i++)
                {
                    // Each genre entry is 4 bytes of id followed by a name field exactly
                    // MAX_GENRE_NAME bytes wide. That is why the header buffer was sized as count
                    // × (MAX_GENRE_NAME + 4) + 8. With 3 genres, that is 3 × (MAX_GENRE_NAME + 4)
                    // + 8 bytes.
                    info = epgXmlParser.list_ChannelGenre[i];
                    Buff[u16Offset] = (Byte)(info.id & 0xff);
                    u16Offset++;
                    Buff[u16Offset] = (Byte)((info.id & (0xff << 8)) >> 8);
                    u16Offset++;
                    Buff[u16Offset] = (Byte)((info.id & (0xff << 16)) >> 16);
                    u16Offset++;
                    Buff[u16Offset] = (Byte)((info.id & 0xff000000) >> 24);
                    u16Offset++;

                    // Each character is cast straight to a byte, which keeps only its low 8 bits.
                    // For example, 'A' (65) becomes 0x41, and a character above 255 loses its
                    // upper bits.
                    for (int j = 0; (UInt16)j < info.name.Length; j++)
                    {
                        Buff[u16Offset + j] = (Byte)info.name[j];
                    }
                    // Zero-fills the rest of the name field after the characters. For example, a
                    // 5-character name leaves MAX_GENRE_NAME − 5 zero bytes, so the next genre
                    // always starts on a fixed stride.
                    for (int j = 0; j < (Int32)EEPGDataLen.MAX_GENRE_NAME - info.name.Length; j++)
                    {
                        Buff[u16Offset + info.name.Length + j] = 0;
                    }
                    // Advances by the full field width, not by the name length, keeping every
                    // genre record the same size.
                    u16Offset = (UInt16)(u16Offset + (Int32)EEPGDataLen.MAX_GENRE_NAME);
                }

                //----------------------------------------------
                //get byte[] from xml for epg content
                //----------------------------------------------
                //Progr_data 个数
                iProgramInfoLen = epgXmlParser.list_Program_data.Count;
                // Writes the number of channel groups in the parser, which is the last 4 bytes of
                // the header. Groups with no programs are counted here, but no channel record is
                // written for them further on.
                Buff[u16Offset] = (Byte)(iProgramInfoLen & 0xff);
                u16Offset++;
                Buff[u16Offset] = (Byte)((iProgramInfoLen & (0xff << 8)) >> 8);
                u16Offset++;
                Buff[u16Offset] = (Byte)((iProgramInfoLen & (0xff << 16)) >> 16);
                u16Offset++;
                Buff[u16Offset] = (Byte)((iProgramInfoLen & 0xff000000) >> 24);
                u16Offset++;

                //Channel字段和Genre字段写入文件
                fs.Write(Buff, 0, iChannelGroupInfoLen);

                //10- Channel
                //write Progr_data to buff and write buff to file[]
                for (int nCount = 0; nCount < iProgramInfoLen; nCount++)
                {
                    // Groups without programs are skipped entirely, and nothing reaches the file
                    // for them. The first clause can never be true once the loop is running,
                    // because the loop only runs when the list has entries.
                    if (epgXmlParser.list_Program_data.Count == 0 || epgXmlParser.list_Program_data[nCount].Count == 0)
                    { }
                    else
                    {

                        //计算分配空间的大小
                        iMeta = 20;
                        //分配空间
                        Buff = new Byte[iMeta];

                        //channel
                        int iChannelId = epgXmlParser.list_Program_data[nCount][0].ChannelId_Show;

                        //从dat_xml中获取通道的信息
                        int iAntennaType = 0;
                        int iProgramNum = 0;
                        int iPtc = 0;

                        u16Offset = 0;
                        // The channel record is five 4-byte little-endian fields: channel id,
                        // antenna type, program number, PTC, and program count. That gives the 20
                        // bytes allocated above. The channel id is taken from the group's first
                        // program.
                        Buff[u16Offset] = (Byte)(iChannelId & 0xff);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iChannelId & (0xff << 8)) >> 8);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iChannelId & (0xff << 16)) >> 16);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iChannelId & 0xff000000) >> 24);
                        u16Offset++;

                        // One lookup per field. Each call rescans all five maps, because a field
                        // flag never stops the scan early. A channel absent from every map yields
                        // -1, which the masks below turn into FF FF FF FF.
                        iAntennaType = GetChannelDataFromlist(iChannelId, true, false, false, epgXmlParser);
                        Buff[u16Offset] = (Byte)(iAntennaType & 0xff);
                        u16Offset++;
                        // Convert.ToInt32(0x08) is just 8, so this shift matches the plain shifts
                        // used elsewhere.
                        Buff[u16Offset] = (Byte)((iAntennaType & (0xff << 8)) >> Convert.ToInt32(0x08));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iAntennaType & (0xff << 16)) >> Convert.ToInt32(16));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iAntennaType & 0xff000000) >> Convert.ToInt32(24));
                        u16Offset++;

                        // The program number comes from t_programNumber, or from t_minor when the
                        // last match is in the cable IP map.
                        iProgramNum = GetChannelDataFromlist(iChannelId, false, true, false, epgXmlParser);
                        Buff[u16Offset] = (Byte)(iProgramNum & 0xff);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iProgramNum & (0xff << 8)) >> Convert.ToInt32(0x08));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iProgramNum & (0xff << 16)) >> Convert.ToInt32(16));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iProgramNum & 0xff000000) >> Convert.ToInt32(24));
                        u16Offset++;

                        // Stores the PTC field from the last matching map entry, or -1 when none
                        // match.
                        iPtc = GetChannelDataFromlist(iChannelId, false, false, true, epgXmlParser);
                        Buff[u16Offset] = (Byte)(iPtc & 0xff);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iPtc & (0xff << 8)) >> Convert.ToInt32(0x08));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iPtc & (0xff << 16)) >> Convert.ToInt32(16));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iPtc & 0xff000000) >> Convert.ToInt32(24));
                        u16Offset++;

                        // program count
                        u16Count = (UInt16)epgXmlParser.list_Program_data[nCount].Count;
                        // The group size goes through a UInt16, so the third and fourth bytes
                        // written here are always zero. The same UInt16 value bounds the program
                        // loop below.
                        Buff[u16Offset] = (Byte)(u16Count & 0xff);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((u16Count & (0xff << 8)) >> 8);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((u16Count & (0xff << 16)) >> 16);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((u16Count & unchecked((int)0xff000000)) >> 24);
                        u16Offset++;

                        //Progr_data 的content
                        fs.Write(Buff, 0, iMeta);

                        //11- Progr_data
                        for (int nSubCount = 0; nSubCount < u16Count; nSubCount++)
                        {

                            // Every program record has the same size: four 4-byte integers
                            // (channel id, genre id, start time, duration) followed by the
                            // synopsis, rating and title fields at their fixed maximum widths.
                            iMeta = 16 + (Int32)EEPGDataLen.MAX_SYNOPSIS + (Int32)EEPGDataLen.MAX_RATING + (Int32)EEPGDataLen.MAX_TITLE;
                            Buff = new Byte[iMeta];

                            // Reads the program by group and position. The time fields of this
                            // object are adjusted below before they are packed.
                            lProgramData = epgXmlParser.list_Program_data[nCount][nSubCount];

                            // A start time whose decimal text is exactly 10 characters long is
                            // kept as it is. Any other start time is divided by 1000, and its
                            // duration is multiplied by 60. Both branches of ConstValues.IPGFlag
                            // apply the same rule.
                            if (ConstValues.IPGFlag)
                            {
                                if (lProgramData.istartTime.ToString().Length == 10)
                                {
                                    lProgramData.Duration = lProgramData.Duration;
                                    lProgramData.istartTime = lProgramData.istartTime;
                                }
                                else
                                {
                                   // Worked example: a start time of 12345678901 has 11 digits, so
                                   // it becomes 12345678, and a duration of 45 becomes 2700.
                                   lProgramData.Duration = lProgramData.Duration * 60;
                                   lProgramData.istartTime = lProgramData.istartTime / 1000;
                                }
                            }
                            else
                            {
                                if (lProgramData.istartTime.ToString().Length == 10)
                                {
                                    lProgramData.Duration = lProgramData.Duration;
                                    lProgramData.istartTime = lProgramData.istartTime;
                                }
                                else
                                {
                                   lProgramData.Duration = lProgramData.Duration * 60;
                                   lProgramData.istartTime = lProgramData.istartTime / 1000;
                                }
                            }

                            //ChannelId_Show
                            u16Offset = 0;
                            // Record fields are written in the order channel id, genre id, start
                            // time, duration, each as 4 bytes with the lowest byte first.
                            Buff[u16Offset] = (Byte)(lProgramData.ChannelId_Show & 0xff);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.ChannelId_Show & (0xff << 8)) >> 8);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.ChannelId_Show & (0xff << 16)) >> 16);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.ChannelId_Show & unchecked((int)0xff000000)) >> 24);
                            u16Offset++;
                            //GenreId_Show
                            Buff[u16Offset] = (Byte)(lProgramData.GenreId_Show & 0xff);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.GenreId_Show & (0xff << 8)) >> 8);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.GenreId_Show & (0xff << 16)) >> 16);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.GenreId_Show & unchecked((int)0xff000000)) >> 24);
                            u16Offset++;
                            //istartTime
                            Buff[u16Offset] = (Byte)(lProgramData.istartTime & 0xff);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.istartTime & (0xff << 8)) >> 8);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.istartTime & (0xff << 16)) >> 16);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.istartTime & (ulong)0xff000000) >> 24);
                            u16Offset++;
                            //Duration
                            Buff[u16Offset] = (Byte)(lProgramData.Duration & 0xff);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.Duration & (0xff << 8)) >> 8);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.Duration & (0xff << 16)) >> 16);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.Duration & unchecked ((int)0xff000000)) >> 24);
                            u16Offset++;

                            // Text longer than MAX_SYNOPSIS is cut at that width. Each character
                            // is stored as its low 8 bits.
                            for (int j = 0; j < lProgramData.Synopsis.Length && j < (Int32)EEPGDataLen.MAX_SYNOPSIS; j++)
                            {
                                Buff[u16Offset + j] = (Byte)lProgramData.Synopsis[j];
                            }

                            // For shorter text, pads with zeros up to the field width. When the
                            // text is at least MAX_SYNOPSIS long, this loop does not run.
                            for (int j = 0; j < (Int32)EEPGDataLen.MAX_SYNOPSIS - lProgramData.Synopsis.Length; j++)
                            {
                                Buff[u16Offset + lProgramData.Synopsis.Length + j] = 0;
                            }

                            // Steps past the whole synopsis field, so the rating always starts 16
                            // + MAX_SYNOPSIS bytes into the record.
                            u16Offset = (UInt16)(u16Offset + (Int32)EEPGDataLen.MAX_SYNOPSIS);

                            // The rating field follows the same copy-then-pad rule, truncated or
                            // zero-padded to MAX_RATING bytes.
                            for (int j = 0; j < lProgramData.rating.Length && j < (Int32)EEPGDataLen.MAX_RATING; j++)
                            {
                                Buff[u16Offset + j] = (Byte)lProgramData.rating[j];
                            }
                            for (int j = 0; j < (Int32)EEPGDataLen.MAX_RATING - lProgramData.rating.Length; j++)
                            {
                                Buff[u16Offset + lProgramData.rating.Length + j] = 0;
                            }

                            u16Offset = (UInt16)(u16Offset + (Int32)EEPGDataLen.MAX_RATING);

                            // The title is last, truncated or zero-padded to MAX_TITLE bytes. Its
                            // end matches the iMeta size computed for the record.
                            for (int j = 0; j < lProgramData.Show_Title.Length && j < (Int32)EEPGDataLen.MAX_TITLE; j++)
                            {
                                Buff[u16Offset + j] = (Byte)lProgramData.Show_Title[j];
                            }
                            for (int j = 0; j < (Int32)EEPGDataLen.MAX_TITLE - lProgramData.Show_Title.Length; j++)
                            {
                                Buff[u16Offset + lProgramData.Show_Title.Length + j] = 0;
                            }

                            // After the title, the offset equals iMeta, so the whole buffer is
                            // filled before the write below.
                            u16Offset = (UInt16)(u16Offset + (Int32)EEPGDataLen.MAX_TITLE);

                            //写入fs文件中
                            fs.Write(Buff, 0, iMeta);
                        }
                    }
                }

                // Reached after every group has been written. The finally block then closes the
                // stream.
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a missing list entry, null text or an I/O error, is
                // rethrown as a TVAppException with the ER_BINARY_DATA code. Because the file was
                // created first, a partly written EPG.dat can remain on disk.
                throw new BLL.Exceptions.TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                // The stream is null only if the failure came before the FileStream was created,
                // for example in File.Delete or Directory.CreateDirectory.
                if (fs != null)
                {
                    // Closing flushes any buffered bytes to disk before Dispose runs.
                    fs.Close();
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// 保存EPGTOBINARY数据
        /// </summary>
        public static Boolean Save_EPGTOBINARY_FilesX15(string sPath,
            Parser.Channel.ATSCParserX15 epgXmlParser)
        {

            //Channel group / genre 信息
            int iChannelGroupInfoLen = 50000;
            //Program信息
            UInt16 u16Count = 0;
            // Writes the same EPG.dat layout as Save_EPGTOBINARY_Files from an ATSCParserX15. The
            // only difference in the output is how the channel fields are found, since lookups go
            // through GetChannelDataFromlistX15 and its four maps.
            int iProgramInfoLen = 0;
            int iMeta = 0;
            //File Operation    
            FileStream fs = null;
            // The file name is appended with a forward slash, so sPath is expected without a
            // trailing separator.
            string filepath = sPath + "/EPG.dat";
            try
            {
                //删除EPG.DAT文件
                if (File.Exists(filepath))
                {
                    // Clears any earlier EPG.dat before the new one is created.
                    File.Delete(filepath);
                }

                UInt16 u16Offset = 0;

                if (!Directory.Exists(sPath))
                {
                    Directory.CreateDirectory(sPath);
                }
                // The file is opened in FileMode.Create and closed by the finally block, whether
                // the method returns or throws.
                fs = new FileStream(filepath, FileMode.Create, FileAccess.Write);      //outputs 
                if (!fs.CanWrite)
                {
                    Console.WriteLine("File Operation: Write Failed in EPG.dat \n");
                    return false;
                }

                //-----------------------------------------------
                //get byte[] from xml for channel group / genre  
                //-----------------------------------------------

                iMeta = (UInt16)epgXmlParser.list_ChannelGenre.Count;
                //计算整个Genre字段所占内存
                iChannelGroupInfoLen = iMeta * ((Int32)EEPGDataLen.MAX_GENRE_NAME + 4) + 4 + 4;
                //根据字段的大小开辟空间
                Buff = new Byte[iChannelGroupInfoLen];

                //Genre的个数
                Buff[u16Offset] = (Byte)(epgXmlParser.list_ChannelGenre.Count & 0xff);
                u16Offset++;
                Buff[u16Offset] = (Byte)((epgXmlParser.list_ChannelGenre.Count & (0xff << 8)) >> 8);
                u16Offset++;
                Buff[u16Offset] = (Byte)((epgXmlParser.list_ChannelGenre.Count & (0xff << 16)) >> 16);
                u16Offset++;
                Buff[u16Offset] = (Byte)((epgXmlParser.list_ChannelGenre.Count & 0xff000000) >> 24);
                u16Offset++;

                //upper layer parameter to lower parameter
                Entity.EPG.Program_data lProgramData;
                ChannelInfoForGenre info;
                //Genre字段内容
                for (int i = 0; i < iMeta; i++)
                {
                    info = epgXmlParser.list_ChannelGenre[i];
                    // Genre ids are stored little-endian. For example, id 7 becomes 07 00 00 00.
                    Buff[u16Offset] = (Byte)(info.id & 0xff);
                    u16Offset++;
                    Buff[u16Offset] = (Byte)((info.id & (0xff << 8)) >> 8);
                    u16Offset++;
                    Buff[u16Offset] = (Byte)((info.id & (0xff << 16)) >> 16);
                    u16Offset++;
                    Buff[u16Offset] = (Byte)((info.id & 0xff000000) >> 24);
                    u16Offset++;

                    for (int j = 0; (UInt16)j < info.name.Length; j++)
                    {
                        Buff[u16Offset + j] = (Byte)info.name[j];
                    }
                    for (int j = 0; j < (Int32)EEPGDataLen.MAX_GENRE_NAME - info.name.Length; j++)
                    {
                        Buff[u16Offset + info.name.Length + j] = 0;
                    }
                    u16Offset = (UInt16)(u16Offset + (Int32)EEPGDataLen.MAX_GENRE_NAME);
                }

                //----------------------------------------------
                //get byte[] from xml for epg content
                //----------------------------------------------
                //Progr_data 个数
                iProgramInfoLen = epgXmlParser.list_Program_data.Count;
                // The group count includes empty groups, which are skipped later without writing a
                // record.
                Buff[u16Offset] = (Byte)(iProgramInfoLen & 0xff);
                u16Offset++;
                Buff[u16Offset] = (Byte)((iProgramInfoLen & (0xff << 8)) >> 8);
                u16Offset++;
                Buff[u16Offset] = (Byte)((iProgramInfoLen & (0xff << 16)) >> 16);
                u16Offset++;
                Buff[u16Offset] = (Byte)((iProgramInfoLen & 0xff000000) >> 24);
                u16Offset++;

                //Channel字段和Genre字段写入文件
                fs.Write(Buff, 0, iChannelGroupInfoLen);

                //10- Channel
                //write Progr_data to buff and write buff to file[]
                for (int nCount = 0; nCount < iProgramInfoLen; nCount++)
                {
                    // A group with no programs produces no bytes at all.
                    if (epgXmlParser.list_Program_data.Count == 0 || epgXmlParser.list_Program_data[nCount].Count == 0)
                    { }
                    else
                    {

                        //计算分配空间的大小
                        iMeta = 20;
                        //分配空间
                        Buff = new Byte[iMeta];

                        //channel
                        int iChannelId = epgXmlParser.list_Program_data[nCount][0].ChannelId_Show;

                        //从dat_xml中获取通道的信息
                        int iAntennaType = 0;
                        int iProgramNum = 0;
                        int iPtc = 0;
                        u16Offset = 0;
                        // The channel id comes from the group's first program and opens the
                        // 20-byte channel record.
                        Buff[u16Offset] = (Byte)(iChannelId & 0xff);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iChannelId & (0xff << 8)) >> 8);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iChannelId & (0xff << 16)) >> 16);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iChannelId & 0xff000000) >> 24);
                        u16Offset++;

                        // With only four maps searched, a channel listed only in an IP map is
                        // written as -1 (FF FF FF FF). The constant antenna type 1 never appears
                        // in this file.
                        iAntennaType = GetChannelDataFromlistX15(iChannelId, true, false, false, epgXmlParser);
                        Buff[u16Offset] = (Byte)(iAntennaType & 0xff);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iAntennaType & (0xff << 8)) >> Convert.ToInt32(0x08));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iAntennaType & (0xff << 16)) >> Convert.ToInt32(16));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iAntennaType & 0xff000000) >> Convert.ToInt32(24));
                        u16Offset++;

                        // The program number always comes from t_programNumber here, because the
                        // four-map lookup has no t_minor case.
                        iProgramNum = GetChannelDataFromlistX15(iChannelId, false, true, false, epgXmlParser);
                        Buff[u16Offset] = (Byte)(iProgramNum & 0xff);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iProgramNum & (0xff << 8)) >> Convert.ToInt32(0x08));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iProgramNum & (0xff << 16)) >> Convert.ToInt32(16));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iProgramNum & 0xff000000) >> Convert.ToInt32(24));
                        u16Offset++;

                        iPtc = GetChannelDataFromlistX15(iChannelId, false, false, true, epgXmlParser);
                        Buff[u16Offset] = (Byte)(iPtc & 0xff);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iPtc & (0xff << 8)) >> Convert.ToInt32(0x08));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iPtc & (0xff << 16)) >> Convert.ToInt32(16));
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((iPtc & 0xff000000) >> Convert.ToInt32(24));
                        u16Offset++;

                        // program count
                        u16Count = (UInt16)epgXmlParser.list_Program_data[nCount].Count;
                        // The group size is taken through UInt16, so its upper two bytes are
                        // always zero.
                        Buff[u16Offset] = (Byte)(u16Count & 0xff);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((u16Count & (0xff << 8)) >> 8);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((u16Count & (0xff << 16)) >> 16);
                        u16Offset++;
                        Buff[u16Offset] = (Byte)((u16Count & unchecked((int)0xff000000)) >> 24);
                        u16Offset++;

                        //Progr_data 的content
                        fs.Write(Buff, 0, iMeta);

                        //11- Progr_data
                        for (int nSubCount = 0; nSubCount < u16Count; nSubCount++)
                        {

                            // The fixed per-program size: 16 bytes of integers plus the three text
                            // fields at full width.
                            iMeta = 16 + (Int32)EEPGDataLen.MAX_SYNOPSIS + (Int32)EEPGDataLen.MAX_RATING + (Int32)EEPGDataLen.MAX_TITLE;
                            Buff = new Byte[iMeta];

                            lProgramData = epgXmlParser.list_Program_data[nCount][nSubCount];

                            // Same time rule as the five-list writer: a 10-character start time is
                            // kept, and any other is divided by 1000 with its duration multiplied
                            // by 60, regardless of ConstValues.IPGFlag.
                            if (ConstValues.IPGFlag)
                            {
                                if (lProgramData.istartTime.ToString().Length == 10)
                                {
                                    lProgramData.Duration = lProgramData.Duration;
                                    lProgramData.istartTime = lProgramData.istartTime;
                                }
                                else
                                {
                                    lProgramData.Duration = lProgramData.Duration * 60;
                                    lProgramData.istartTime = lProgramData.istartTime / 1000;
                                }
                            }
                            else
                            {
                                if (lProgramData.istartTime.ToString().Length == 10)
                                {
                                    lProgramData.Duration = lProgramData.Duration;
                                    lProgramData.istartTime = lProgramData.istartTime;
                                }
                                else
                                {
                                    lProgramData.Duration = lProgramData.Duration * 60;
                                    lProgramData.istartTime = lProgramData.istartTime / 1000;
                                }
                            }

                            //ChannelId_Show
                            u16Offset = 0;
                            Buff[u16Offset] = (Byte)(lProgramData.ChannelId_Show & 0xff);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.ChannelId_Show & (0xff << 8)) >> 8);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.ChannelId_Show & (0xff << 16)) >> 16);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.ChannelId_Show & unchecked((int)0xff000000)) >> 24);
                            u16Offset++;
                            //GenreId_Show
                            Buff[u16Offset] = (Byte)(lProgramData.GenreId_Show & 0xff);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.GenreId_Show & (0xff << 8)) >> 8);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.GenreId_Show & (0xff << 16)) >> 16);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.GenreId_Show & unchecked((int)0xff000000)) >> 24);
                            u16Offset++;
                            //istartTime
                            Buff[u16Offset] = (Byte)(lProgramData.istartTime & 0xff);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.istartTime & (0xff << 8)) >> 8);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.istartTime & (0xff << 16)) >> 16);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.istartTime & (ulong)0xff000000) >> 24);
                            u16Offset++;
                            //Duration
                            Buff[u16Offset] = (Byte)(lProgramData.Duration & 0xff);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.Duration & (0xff << 8)) >> 8);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.Duration & (0xff << 16)) >> 16);
                            u16Offset++;
                            Buff[u16Offset] = (Byte)((lProgramData.Duration & unchecked((int)0xff000000)) >> 24);
                            u16Offset++;

                            // Text fields are byte-cast per character and truncated at their
                            // maximum widths, then zero-padded to them.
                            for (int j = 0; j < lProgramData.Synopsis.Length && j < (Int32)EEPGDataLen.MAX_SYNOPSIS; j++)
                            {
                                Buff[u16Offset + j] = (Byte)lProgramData.Synopsis[j];
                            }

                            for (int j = 0; j < (Int32)EEPGDataLen.MAX_SYNOPSIS - lProgramData.Synopsis.Length; j++)
                            {
                                Buff[u16Offset + lProgramData.Synopsis.Length + j] = 0;
                            }

                            u16Offset = (UInt16)(u16Offset + (Int32)EEPGDataLen.MAX_SYNOPSIS);

                            for (int j = 0; j < lProgramData.rating.Length && j < (Int32)EEPGDataLen.MAX_RATING; j++)
                            {
                                Buff[u16Offset + j] = (Byte)lProgramData.rating[j];
                            }
                            for (int j = 0; j < (Int32)EEPGDataLen.MAX_RATING - lProgramData.rating.Length; j++)
                            {
                                Buff[u16Offset + lProgramData.rating.Length + j] = 0;
                            }

                            u16Offset = (UInt16)(u16Offset + (Int32)EEPGDataLen.MAX_RATING);

                            for (int j = 0; j < lProgramData.Show_Title.Length && j < (Int32)EEPGDataLen.MAX_TITLE; j++)
                            {
                                Buff[u16Offset + j] = (Byte)lProgramData.Show_Title[j];
                            }
                            for (int j = 0; j < (Int32)EEPGDataLen.MAX_TITLE - lProgramData.Show_Title.Length; j++)
                            {
                                Buff[u16Offset + lProgramData.Show_Title.Length + j] = 0;
                            }

                            u16Offset = (UInt16)(u16Offset + (Int32)EEPGDataLen.MAX_TITLE);

                            //写入fs文件中
                            fs.Write(Buff, 0, iMeta);
                        }
                    }
                }

                // Success path. The stream is closed in the finally block.
                return true;
            }
            catch (Exception)
            {
                // All failures are reported only as TVAppException with the ER_BINARY_DATA code.
                throw new BLL.Exceptions.TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                // Skipped when the stream was never opened.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// 保存EPGTOBINARY数据
        /// </summary>
        public static Boolean Save_EPGTOBINARY_FilesXMLFile(string sPath,Parser.Channel.ATSCParser epgXmlParser)
        {
            //Program信息
            UInt16 u16Count = 0;
            // Writes the same guide content as Save_EPGTOBINARY_Files as an indented XML document,
            // EPG.xml. It writes the genre list first, then a Channel element for each non-empty
            // group with its lookup fields and its ProgramInfo children. Text fields are written
            // in full rather than cut to fixed widths, and numbers appear as decimal text. Returns
            // true on success and throws TVAppException on any failure.
            int num = 0;
            //File Operation    
            FileStream fs = null;
            // The file name is appended with a forward slash, so sPath is expected without a
            // trailing separator.
            string filepath = sPath + "/EPG.xml";
            try
            {
                //删除EPG.xml文件
                if (File.Exists(filepath))
                {
                    // Removes any previous EPG.xml before the new document is created.
                    File.Delete(filepath);
                }

               

                if (!Directory.Exists(sPath))
                {
                    Directory.CreateDirectory(sPath);
                }
                // The number of genre entries to emit, taken through UInt16 before the loop uses
                // it.
                num = (UInt16)epgXmlParser.list_ChannelGenre.Count;
               
                //upper layer parameter to lower parameter
                Entity.EPG.Program_data lProgramData;
                ChannelInfoForGenre info;


                // The number of channel groups. Every group is visited, but empty ones produce no
                // element.
                int iProgramInfoLen = epgXmlParser.list_Program_data.Count;
                // create settings
                var settings = new XmlWriterSettings();
                // Indented output puts each element on its own line. Because the declaration is
                // not omitted, WriteStartDocument emits the XML declaration at the top.
                settings.Indent = true;
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.OmitXmlDeclaration = false;


                // XmlWriter.Create opens the file itself, and the using block flushes and closes
                // it even when an exception is thrown inside.
                using (XmlWriter writer = XmlWriter.Create(sPath + "/EPG.xml", settings))
                {
                    // write the document


                    writer.WriteStartDocument();
                    // EPG is the single root element. It holds GenreInfo followed by Data.
                    writer.WriteStartElement("EPG"); //<EPG>

                    // GenreInfo holds GenreCount and a GenreList. GenreID and GenreName elements
                    // alternate inside GenreList, one pair per genre, with no wrapper for each
                    // genre.
                    writer.WriteStartElement("GenreInfo"); //<Channel GenreInfo
                    // write some elements
                    writer.WriteElementString("GenreCount", epgXmlParser.list_ChannelGenre.Count.ToString());
                    // Opens GenreList. Each genre below adds a GenreID and a GenreName element to
                    // it.
                    writer.WriteStartElement("GenreList");//<Genre List>
                    for (int i = 0; i < num; i++)
                    {
                        info = epgXmlParser.list_ChannelGenre[i];
                        // The id is written as decimal text. For example, id 300 appears as
                        // <GenreID>300</GenreID>.
                        writer.WriteElementString("GenreID", info.id.ToString());
                        writer.WriteElementString("GenreName", info.name.ToString());
                    }
                    writer.WriteEndElement();//</Channel GenreList>
                    writer.WriteEndElement();//</Genre GenreInfo>

                   

                    // Data holds one Channel element for each group that has at least one program.
                    writer.WriteStartElement("Data");    //<Data

                    //4- Progr_data
                    for (int Count = 0; Count < iProgramInfoLen; Count++)
                    {
                        // Empty groups are skipped, so the number of Channel elements can be lower
                        // than the number of groups in the parser.
                        if (epgXmlParser.list_Program_data[Count].Count == 0) { }
                        else
                        {
                            // Opens one Channel element for this group, closed after its
                            // ProgramInfo children.
                            writer.WriteStartElement("Channel");
                            //5-Channel
                            //ChannelId_Show
                            int iChannelId = epgXmlParser.list_Program_data[Count][0].ChannelId_Show;

                            //从dat_xml中获取通道的信息
                            int iAntennaType = 0;
                            int iProgramNum = 0;
                            int iPtc = 0;
                            // Three full lookups per channel, one for each field. Each returns -1
                            // when the channel id is not in any map.
                            iAntennaType = GetChannelDataFromlist(iChannelId, true, false, false, epgXmlParser);
                            iProgramNum = GetChannelDataFromlist(iChannelId, false, true, false, epgXmlParser);
                            iPtc = GetChannelDataFromlist(iChannelId, false, false, true,epgXmlParser);

                            //Progr_data count
                            u16Count = (UInt16)epgXmlParser.list_Program_data[Count].Count;

                           
                            // Channel fields are written in this order: ChannelID, AnteenaType,
                            // ProgramNo, PTC, ProgramCount. The element name AnteenaType is
                            // written exactly as spelled here.
                            writer.WriteElementString("ChannelID", iChannelId.ToString());
                            writer.WriteElementString("AnteenaType", iAntennaType.ToString());
                            writer.WriteElementString("ProgramNo", iProgramNum.ToString());
                            writer.WriteElementString("PTC", iPtc.ToString());
                            writer.WriteElementString("ProgramCount", u16Count.ToString());

                           
                            //11- Progr_data

                            for (int subCount = 0; subCount < u16Count; subCount++)
                            {
                                // Each program becomes one ProgramInfo element, holding seven
                                // child elements.
                                writer.WriteStartElement("ProgramInfo");
                                //4-Channel
                                lProgramData = epgXmlParser.list_Program_data[Count][subCount];

                                // The time fields follow the same rule as the binary writers. A
                                // 10-character start time is kept; any other is divided by 1000,
                                // and its duration is multiplied by 60. The result does not depend
                                // on ConstValues.IPGFlag.
                                if (ConstValues.IPGFlag)
                                {
                                    if (lProgramData.istartTime.ToString().Length == 10)
                                    {
                                        lProgramData.Duration = lProgramData.Duration;
                                        lProgramData.istartTime = lProgramData.istartTime;
                                    }
                                    else
                                    {
                                        // For example, a start time of 98765432100 becomes
                                        // 98765432, and a duration of 30 becomes 1800.
                                        lProgramData.Duration = lProgramData.Duration * 60;
                                        lProgramData.istartTime = lProgramData.istartTime / 1000;
                                    }
                                }
                                else
                                {
                                    if (lProgramData.istartTime.ToString().Length == 10)
                                    {
                                        lProgramData.Duration = lProgramData.Duration;
                                        lProgramData.istartTime = lProgramData.istartTime;
                                    }
                                    else
                                    {
                                        lProgramData.Duration = lProgramData.Duration * 60;
                                        lProgramData.istartTime = lProgramData.istartTime / 1000;
                                    }
                                }
                               

                               

                                // PChannelID repeats the channel id stored on the program itself,
                                // next to the group's ChannelID.
                                writer.WriteElementString("PChannelID", lProgramData.ChannelId_Show.ToString());
                                writer.WriteElementString("PGenreID", lProgramData.GenreId_Show.ToString());
                                // Unlike the binary file, the start time is written in full as
                                // decimal text, with no cut to 32 bits.
                                writer.WriteElementString("StartTime", lProgramData.istartTime.ToString());
                                writer.WriteElementString("Duration", lProgramData.Duration.ToString());
                                // Synopsis, rating and title are written whole, with no MAX_ width
                                // limits. XmlWriter escapes characters such as < and & in the
                                // text.
                                writer.WriteElementString("Synopsis", lProgramData.Synopsis.ToString());
                                writer.WriteElementString("Rating", lProgramData.rating.ToString());

                                writer.WriteElementString("ProgramTitle", lProgramData.Show_Title.ToString());

                                // Closes this ProgramInfo, so the next program starts a sibling
                                // element.
                                writer.WriteEndElement();//</ProgramInfo
                            }
                            // Closes the Channel element after all its ProgramInfo children.
                            writer.WriteEndElement();//</Channel
                        }

                    }
                    // Closes Data, which holds the Channel elements.
                    writer.WriteEndElement();//</Data>

                    // Closes the root EPG element.
                    writer.WriteEndElement();//</EPG>

                    // WriteEndDocument closes any element that is still open, and the using block
                    // then writes the result to disk.
                    writer.WriteEndDocument();
                }

              
               
                // Returned after the writer has been disposed, which means the file is complete.
                return true;
            }
            catch (Exception)
            {
                // Any exception, whether from the parser lists, a lookup or XML writing, is
                // rethrown as a TVAppException with the ER_BINARY_DATA code.
                throw new BLL.Exceptions.TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                // The file is written through XmlWriter, and fs is never assigned, so this block
                // does nothing.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// 保存EPGTOBINARY数据
        /// </summary>
        public static bool Save_EPGTOBINARY_FilesXMLFileX15(string sPath,
            Parser.Channel.ATSCParserX15 epgXmlParser)
        {
            //Program信息
            UInt16 u16Count = 0;
            // Produces the same EPG.xml structure as Save_EPGTOBINARY_FilesXMLFile from an
            // ATSCParserX15, with lookups done over its four maps. This version has no finally
            // block, because the XmlWriter's using block is what closes the file.
            int num = 0;
            
            // The file name is appended with a forward slash, so sPath is expected without a
            // trailing separator.
            string filepath = sPath + "/EPG.xml";
            try
            {
                //删除EPG.xml文件
                if (File.Exists(filepath))
                {
                    // Deletes any previous EPG.xml before creating the new one.
                    File.Delete(filepath);
                }



                if (!Directory.Exists(sPath))
                {
                    Directory.CreateDirectory(sPath);
                }
                // The genre count taken through UInt16, which bounds the GenreList loop.
                num = (UInt16)epgXmlParser.list_ChannelGenre.Count;

                //upper layer parameter to lower parameter
                Entity.EPG.Program_data lProgramData;
                ChannelInfoForGenre info;


                int iProgramInfoLen = epgXmlParser.list_Program_data.Count;
                // create settings
                var settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.OmitXmlDeclaration = false;


                // The using block disposes the writer on both success and exception, so the file
                // handle is released either way.
                using (XmlWriter writer = XmlWriter.Create(sPath + "/EPG.xml", settings))
                {
                    // write the document


                    writer.WriteStartDocument();
                    writer.WriteStartElement("EPG"); //<EPG>

                   

                    // The genre block is written before any channel data: GenreCount, then
                    // alternating GenreID and GenreName elements.
                    writer.WriteStartElement("GenreInfo"); //<Channel GenreInfo
                    // write some elements
                    writer.WriteElementString("GenreCount", epgXmlParser.list_ChannelGenre.Count.ToString());
                    writer.WriteStartElement("GenreList");//<Genre List>
                    for (int i = 0; i < num; i++)
                    {
                        info = epgXmlParser.list_ChannelGenre[i];
                        writer.WriteElementString("GenreID", info.id.ToString());
                        writer.WriteElementString("GenreName", info.name.ToString());
                    }
                    writer.WriteEndElement();//</Channel GenreList>
                    writer.WriteEndElement();//</Genre GenreInfo>



                    // Data holds a Channel element only for groups that have programs.
                    writer.WriteStartElement("Data");    //<Data

                    //4- Progr_data
                    for (int Count = 0; Count < iProgramInfoLen; Count++)
                    {
                        // Skips groups without programs, so they leave no trace in the XML.
                        if (epgXmlParser.list_Program_data[Count].Count == 0) { }
                        else
                        {
                            writer.WriteStartElement("Channel");
                            //5-Channel
                            //ChannelId_Show
                            int iChannelId = epgXmlParser.list_Program_data[Count][0].ChannelId_Show;

                            //从dat_xml中获取通道的信息
                            int iAntennaType = 0;
                            int iProgramNum = 0;
                            int iPtc = 0;
                            // A channel present only in an IP map gets -1 for AnteenaType,
                            // ProgramNo and PTC, because those maps are not searched here.
                            iAntennaType = GetChannelDataFromlistX15(iChannelId, true, false, false, epgXmlParser);
                            iProgramNum = GetChannelDataFromlistX15(iChannelId, false, true, false, epgXmlParser);
                            iPtc = GetChannelDataFromlistX15(iChannelId, false, false, true, epgXmlParser);

                            //Progr_data count
                            u16Count = (UInt16)epgXmlParser.list_Program_data[Count].Count;


                            // Channel fields are written in the same order and with the same
                            // element names as in the five-list XML writer.
                            writer.WriteElementString("ChannelID", iChannelId.ToString());
                            writer.WriteElementString("AnteenaType", iAntennaType.ToString());
                            writer.WriteElementString("ProgramNo", iProgramNum.ToString());
                            writer.WriteElementString("PTC", iPtc.ToString());
                            writer.WriteElementString("ProgramCount", u16Count.ToString());


                            //11- Progr_data

                            for (int subCount = 0; subCount < u16Count; subCount++)
                            {
                                // One ProgramInfo element per program in the group, limited by the
                                // UInt16 count.
                                writer.WriteStartElement("ProgramInfo");
                                //4-Channel
                                lProgramData = epgXmlParser.list_Program_data[Count][subCount];

                                // A 10-character start time is kept; any other is divided by 1000,
                                // and its duration is multiplied by 60. Both IPGFlag branches
                                // behave alike.
                                if (ConstValues.IPGFlag)
                                {
                                    if (lProgramData.istartTime.ToString().Length == 10)
                                    {
                                        lProgramData.Duration = lProgramData.Duration;
                                        lProgramData.istartTime = lProgramData.istartTime;
                                    }
                                    else
                                    {
                                        lProgramData.Duration = lProgramData.Duration * 60;
                                        lProgramData.istartTime = lProgramData.istartTime / 1000;
                                    }
                                }
                                else
                                {
                                    if (lProgramData.istartTime.ToString().Length == 10)
                                    {
                                        lProgramData.Duration = lProgramData.Duration;
                                        lProgramData.istartTime = lProgramData.istartTime;
                                    }
                                    else
                                    {
                                        lProgramData.Duration = lProgramData.Duration * 60;
                                        lProgramData.istartTime = lProgramData.istartTime / 1000;
                                    }
                                }


                                // The program's own ids and its adjusted time fields are written
                                // as decimal text.
                                writer.WriteElementString("PChannelID", lProgramData.ChannelId_Show.ToString());
                                writer.WriteElementString("PGenreID", lProgramData.GenreId_Show.ToString());
                                writer.WriteElementString("StartTime", lProgramData.istartTime.ToString());
                                writer.WriteElementString("Duration", lProgramData.Duration.ToString());
                                // Text fields go out unabridged, escaped by the writer as needed.
                                writer.WriteElementString("Synopsis", lProgramData.Synopsis.ToString());
                                writer.WriteElementString("Rating", lProgramData.rating.ToString());

                                writer.WriteElementString("ProgramTitle", lProgramData.Show_Title.ToString());

                                writer.WriteEndElement();//</ProgramInfo
                            }
                            writer.WriteEndElement();//</Channel
                        }

                    }
                    writer.WriteEndElement();//</Data>

                    writer.WriteEndElement();//</EPG>

                    // Closes any remaining open elements before the using block flushes the file.
                    writer.WriteEndDocument();
                }



                // Success is reported only after the writer has closed the file.
                return true;
            }
            catch (Exception)
            {
                // The caller sees only the ER_BINARY_DATA code. The failing step and the original
                // exception are not passed on.
                throw new BLL.Exceptions.TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
           
        }

    }
}
