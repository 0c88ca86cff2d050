/*
 * Builds the default tables that map ptc numbers to frequencies for the region in StaticMembers,
 * looks a frequency up by ptc, and reads and writes the HotelCh file of hotel channel genre
 * records. Load_DafaultPTCFreq picks the China, Asia/Taiwan or European routines, which fill
 * file_PTCAir, file_PTCCable and, for China, file_PTCATV_Chi through AddPtcAir, AddPtcCable and
 * AddPtcCableChina; the air and cable tables are then sorted by frequency. GetPTCatFrequency reads
 * the same static tables. The HotelCh readers add records with a nonzero reference count to
 * list_GenreChannel, and the writers turn that list back into fixed-size little-endian records.
 */
using System;
using System.Linq;
using System.IO;
using System.Resources;
using HotelBackendTool.Entity;
using HotelBackendTool.BLL.Parser;
using HotelBackendTool.Entity.Channel;

namespace HotelBackendTool.BLL.Parser.Channel
{
    /// <summary>
    /// DVB Utility
    /// </summary>
    partial class DVBParser : ParseBinaryFile
    {
        private void Load_DafaultPTCFreq_China()
        {
            int ptc = 1;
            EFrequency freqType = EFrequency.freq_digit;
            // clear all the PTCs
            file_PTCAir.Clear();

            AddPtcAir(ptc++, freqType, 49.75);
            AddPtcAir(ptc++, freqType, 57.75);
            AddPtcAir(ptc++, freqType, 65.75);
            AddPtcAir(ptc++, freqType, 77.25);

            AddPtcAir(ptc++, freqType, 85.25);

            // Each loop adds values 8 apart up to and including its limit: 168.25 to 216.25 is 7
            // values, ptc 6-12; the next two loops give ptc 13-24 (471.25-559.25) and 25-57
            // (607.25-863.25).
            for (var freq = 168.25; freq <= 216.25; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }

            for (var freq = 471.25; freq <= 559.25; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }

            for (var freq = 607.25; freq <= 863.25; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }

            // ptc is 58 after the loops; skipping 7 numbers makes 567.25-599.25 ptc 65-69, so
            // 58-64 are never used.
            ptc += 7;
            for (var freq = 567.25; freq <= 599.25; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }

            // Sorting changes only the list order, not the ptc numbers: ptc 65-69 end up between
            // ptc 24 (559.25) and ptc 25 (607.25), and lookups still find each ptc by value.
            file_PTCAir = (from exp in file_PTCAir orderby exp.freq select exp).ToList(); // Sort the PTCs

            // file_PTCATV_Chi is filled before CDTV clears and fills file_PTCCable, so both China
            // cable tables exist after this call.
            Load_DafaultPTCFreq_CATV_CHI();
            Load_DafaultPTCFreq_CDTV_CHI();

            file_PTCCable = (from exp in file_PTCCable orderby exp.freq select exp).ToList(); // Sort the PTCs
        }
        private void Load_DafaultPTCFreq_CDTV_CHI()
        {
            EFrequency freqType = EFrequency.freq_digit;
            freqType = EFrequency.freq_digit;
            // clear all the PTCs
            file_PTCCable.Clear();

            int ptc = 1;
            // 115 to 459 gives 44 values, ptc 1-44; the second run, 466 to 898, continues with ptc
            // 45-99, so ptc 44 and 45 are 7 apart instead of 8.
            for (double freq = 115.0; freq <= 459; freq += 8)
            {
                AddPtcCable(ptc, freqType, freq);
                ptc++;
            }

            for (double freq = 466.0; freq <= 898; freq += 8)
            {
                AddPtcCable(ptc, freqType, freq);
                ptc++;
            }
        }
        private void Load_DafaultPTCFreq_CATV_CHI()
        {
            EFrequency freqType = EFrequency.freq_digit;
            freqType = EFrequency.freq_digit;
            // clear all the PTCs
            file_PTCATV_Chi.Clear();
            int ptc = 1;
            // The loops step the class-level freq field, not a local, and leave it at 464.25; the
            // frequency passed comes from the counters, so 112.25 + (ptc - 1) * 8 gives ptc 1-7 at
            // 112.25-160.25.
            for (freq = 112.25; freq <= 160.25; freq += 8)
            {
                AddPtcCableChina(ptc, freqType, 112.25 + (ptc - 1) * 8);
                ptc++;
            }
            int count2 = 0;
            // ptc numbering goes on from 8 while count2 restarts the frequency at 224.25, giving
            // ptc 8-37 at 224.25-456.25 after a jump from 160.25.
            for (freq = 224.25; freq <= 456.25; freq += 8)
            {
                AddPtcCableChina(ptc, freqType, 224.25 + (count2 * 8));
                count2++;
                ptc++;
            }
            file_PTCATV_Chi = (from exp in file_PTCATV_Chi orderby exp.freq select exp).ToList(); // Sort the frequency
        }
        private void Load_DafaultPTCFreq_EU_Cable()
        {
            // The post-increment in the loop condition runs the body for index 1 to 95: index 1
            // gives 106 + 8 = 114 and index 95 gives 866, so ptc 1-95 sit 8 apart from 114 to 866.
            int index = 0;
            EFrequency freqType = EFrequency.freq_digit;
            while (index++ < 95) AddPtcCable(index, freqType, (int)106 + index * 8);
        }
        private void Load_DafaultPTCFreq_ASIA_Air()
        {
            EFrequency freqType = EFrequency.freq_digit;
            freqType = EFrequency.freq_digit;

            int ptc = 1;

            // ptc 1-8 are fixed values from 177.5 to 226.5, 7 apart; the 7-step loop after them
            // adds 522.5 to 816.5 as ptc 9-51.
            AddPtcAir(ptc++, freqType, 177.5);
            AddPtcAir(ptc++, freqType, 184.5);
            AddPtcAir(ptc++, freqType, 191.5);
            AddPtcAir(ptc++, freqType, 198.5);
            AddPtcAir(ptc++, freqType, 205.5);
            AddPtcAir(ptc++, freqType, 212.5);
            AddPtcAir(ptc++, freqType, 219.5);
            AddPtcAir(ptc++, freqType, 226.5);
            for (double freq = 522.5; freq <= 816.5; freq += 7)
            {
                AddPtcAir(ptc++, freqType, freq);
            }
            // Twelve more fixed values take ptc 52-63 at lower and overlapping frequencies; the
            // final sort puts the list in frequency order.
            AddPtcAir(ptc++, freqType, 52.5);
            AddPtcAir(ptc++, freqType, 60.5);
            AddPtcAir(ptc++, freqType, 68.5);
            AddPtcAir(ptc++, freqType, 80.0);
            AddPtcAir(ptc++, freqType, 88.0);
            AddPtcAir(ptc++, freqType, 171.0);
            AddPtcAir(ptc++, freqType, 179.0);
            AddPtcAir(ptc++, freqType, 187.0);
            AddPtcAir(ptc++, freqType, 195.0);
            AddPtcAir(ptc++, freqType, 203.0);
            AddPtcAir(ptc++, freqType, 211.0);
            AddPtcAir(ptc++, freqType, 219.0);
            // 474-602 and 610-914, 8 apart, give ptc 64-80 and 81-119.
            for (double freq = 474; freq <= 602; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }
            for (double freq = 610; freq <= 914; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }

            // The 6-step run from 473 to 803 takes ptc 120-175, and 178-226 takes ptc 176-182.
            for (double freq = 473; freq <= 803; freq += 6)
            {
                AddPtcAir(ptc++, freqType, freq);
            }
            for (double freq = 178; freq <= 226; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }
            // The limit 818 is never reached: 552 + 33 * 8 = 816 is the last value, ptc 216, the
            // last entry of this table.
            for (double freq = 552; freq <= 818; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }
            file_PTCAir = (from exp in file_PTCAir orderby exp.freq select exp).ToList(); // Sort the PTCs
        }

        private void Load_DafaultPTCFreq_EU_Air()
        {
            int ptc = 1;

            EFrequency freqType = EFrequency.freq_digit;
            freqType = EFrequency.freq_digit;

            // The loop adds 178.75-218.75 as ptc 1-6 and leaves ptc at 7, so the fixed values
            // below take ptc 7-20.
            for (ptc = 1; ptc < 7; ptc++)
            {
                AddPtcAir(ptc, freqType, 178.75 + ((ptc - 1) * 8));
            }
            AddPtcAir(ptc++, freqType, 56.0);
            AddPtcAir(ptc++, freqType, 64.5);
            AddPtcAir(ptc++, freqType, 84.5);
            AddPtcAir(ptc++, freqType, 177.5);

            AddPtcAir(ptc++, freqType, 186.0);
            AddPtcAir(ptc++, freqType, 194.5);
            AddPtcAir(ptc++, freqType, 203.5);
            AddPtcAir(ptc++, freqType, 184.5);

            AddPtcAir(ptc++, freqType, 191.5);
            AddPtcAir(ptc++, freqType, 198.5);
            AddPtcAir(ptc++, freqType, 205.5);
            AddPtcAir(ptc++, freqType, 212.5);

            AddPtcAir(ptc++, freqType, 219.5);
            AddPtcAir(ptc++, freqType, 226.5);

            // 474 to 858 gives 49 values, ptc 21-69.
            for (double freq = 474; freq <= 858; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }
            // The loop runs only because ptc arrives here as exactly 70; it adds ptc 70-77 at
            // 174.5 + 7 * (ptc - 70), from 174.5 to 223.5, and leaves ptc at 78, where
            // Load_PTCFreq_EU_DTV starts. A change in the number of entries above would make the
            // condition fail at once and add nothing.
            while (ptc > 69 && ptc < 78)
            {
                AddPtcAir(ptc, freqType, 174.5 + (7 * (ptc - 70)));
                ptc++;
            }
        }
        private void Load_PTCFreq_EU_DTV()
        {
            EFrequency freqType = EFrequency.freq_digit;

            // Numbering starts at 78 to follow Load_DafaultPTCFreq_EU_Air, so this runs after it:
            // 114-890 gives ptc 78-175, 110-862 gives ptc 176-270, and the five fixed values take
            // ptc 271-275.
            int ptc = 78;
            for (double freq = 114; freq <= 890; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }

            for (double freq = 110; freq <= 862; freq += 8)
            {
                AddPtcAir(ptc++, freqType, freq);
            }
            AddPtcAir(ptc++, freqType, 113.0);
            AddPtcAir(ptc++, freqType, 121.0);
            AddPtcAir(ptc++, freqType, 143.0);
            AddPtcAir(ptc++, freqType, 256.0);
            AddPtcAir(ptc++, freqType, 346.0);
        }
        /// <summary>
        /// StaticMembers.Region chooses the tables and must not be null, as CompareTo is called on
        /// it; the China routine clears its own tables.
        /// </summary>
        public override void Load_DafaultPTCFreq()
        {
            if (StaticMembers.Region.CompareTo("CHI") == 0)
            {
                Load_DafaultPTCFreq_China();
            }
            else
            {
                file_PTCAir.Clear();

                if ((StaticMembers.Region.CompareTo("ASIA") == 0) || (StaticMembers.Region.CompareTo("TAIWAN") == 0))
                {
                    Load_DafaultPTCFreq_ASIA_Air();
                }
                else
                {
                    // Air and DTV both add to file_PTCAir, giving ptc 1-275 before sorting.
                    Load_DafaultPTCFreq_EU_Air();
                    Load_PTCFreq_EU_DTV();
                }
                file_PTCAir = (from exp in file_PTCAir orderby exp.freq select exp).ToList(); // Sort the PTCs

                Load_DafaultPTCFreq_EU_Cable();

                file_PTCCable = (from exp in file_PTCCable orderby exp.freq select exp).ToList(); // Sort the PTCs
            }
        }
        /// <summary>
        /// Returns the frequency stored for uiPtc, or -1 when no entry has it, as before the tables
        /// are filled; in the European cable table, ptc 1 gives 114. bAntenna selects the air
        /// table; otherwise the cable table is used, except in region CHI, read from
        /// StaticMembers.m_sRegion, with bCableChina false, where file_PTCATV_Chi is searched.
        /// </summary>
        public static float GetPTCatFrequency(ushort uiPtc,bool bAntenna)
        {
            float fFreq = -1.0F;

            if (bAntenna== true) {
                // Find stops at the first match in list order, and the delegate records that
                // entry's frequency as a side effect.
                file_PTCAir.Find(
                    delegate (TTPtcStorageElement item)
                    {
                        if (item.ptc == uiPtc)
                        {
                            fFreq = item.freq;
                            return true;
                        }
                        else
                            return false;
                    }
                    );
            }
            else
            {
                // Equals is exact and case-sensitive, so any other spelling uses the general cable
                // table.
                if (StaticMembers.m_sRegion.Equals("CHI"))
                {
                    if (!StaticMembers.bCableChina)
                    {
                        file_PTCATV_Chi.Find(
                        delegate (TTPtcStorageElement item)
                        {
                            if (item.ptc == uiPtc)
                            {
                                fFreq = item.freq;
                                return true;
                            }
                            else
                                return false;
                        }
                        );
                    }
                    else
                    {
                        file_PTCCable.Find(
                        delegate (TTPtcStorageElement item)
                        {
                            if (item.ptc == uiPtc)
                            {
                                fFreq = item.freq;
                                return true;
                            }
                            else
                                return false;
                        }
                        );
                    }
                }
                else
                {
                    file_PTCCable.Find(
                    delegate (TTPtcStorageElement item)
                    {
                        if (item.ptc == uiPtc)
                        {
                            fFreq = item.freq;
                            return true;
                        }
                        else
                            return false;
                    }
                    );
                }
            }
            return fFreq;
        }
        /// <summary>
        /// Reads &lt;sPath&gt;/HotelCh in records of uiSizeGenreTv bytes, whose fields fill 36:
        /// channel type (1), ptc (2), transport stream id (4), TTPN (2), dummy (2), reference count
        /// (1), genre (4) and a 20-byte country list. A missing file throws from the FileStream
        /// constructor, and finally closes the stream either way.
        /// </summary>
        private bool LoadFile_HotelCh(string sPath)
        {
            FileStream fsHotelCh = null;
            try
            {
                fsHotelCh = new FileStream(sPath + "/HotelCh", FileMode.Open, FileAccess.Read);
                GenreTv graTv = new GenreTv();
                byte[] readBuffer = new byte[uiSizeGenreTv];
                UInt16 uiIndex = 0;
                // The Length test only keeps an empty file from entering; otherwise the loop ends
                // at the first read shorter than a full record, so a trailing partial record is
                // ignored.
                for (UInt16 i = 0; fsHotelCh.Length != 0; i += uiSizeGenreTv)
                {
                    uiIndex = 0;
                    Array.Clear(readBuffer, 0, readBuffer.Length);
                    int nread = fsHotelCh.Read(readBuffer, 0, uiSizeGenreTv);
                    if (nread < uiSizeGenreTv)
                    {
                        break;
                    }
                    graTv.T_channelType = readBuffer[uiIndex];
                    uiIndex += 1;
                    // Multi-byte fields are little-endian: bytes 0x34 0x12 give ptc 0x1234 (4660).
                    graTv.T_ptc = (UInt16)((UInt16)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (UInt16)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 2;
                    graTv.T_TSId = (Int32)((Int32)(readBuffer[uiIndex + 3] & 0xFF) << 24 | (Int32)(readBuffer[uiIndex + 2] & 0xFF) << 16 | (Int32)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (Int32)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 4;
                    graTv.T_TTPN = (UInt16)((UInt16)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (UInt16)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 2;
                    graTv.T_Dummy = (UInt16)((UInt16)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (UInt16)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 2;
                    graTv.T_refCount = readBuffer[uiIndex];
                    uiIndex += 1;
                    graTv.T_Genre = (Int32)((Int32)(readBuffer[uiIndex + 3] & 0xFF) << 24 | (Int32)(readBuffer[uiIndex + 2] & 0xFF) << 16 | (Int32)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (Int32)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 4;
                    graTv.T_countryList = new byte[20];
                    for (UInt16 j = 0; j < 20; j++)
                    {
                        graTv.T_countryList[j] = readBuffer[uiIndex + j];
                    }
                    uiIndex += 20;
                    // Records with a zero reference count are not added.
                    if (graTv.T_refCount != 0)
                    {
                        // The external-source channel type codes are looked up for
                        // StaticMembers.Year.
                        int iSrcAir = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                        int iSrcCable = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");

                        // For those types the ptc is replaced by TTPN, and Save_HotelCh writes 69
                        // in the ptc field for them, so the ptc stored on disk for such records is
                        // not kept through a load and save.
                        if ((graTv.T_channelType == iSrcAir) || (graTv.T_channelType == iSrcCable))
                            graTv.T_ptc = graTv.T_TTPN;

                        list_GenreChannel.Add(graTv);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fsHotelCh != null)
                    fsHotelCh.Close();
            }
            return true;

        }
        /// <summary>
        /// Same as LoadFile_HotelCh for 66-byte records: the same 16 field bytes and a 50-byte
        /// country list.
        /// </summary>
        private bool LoadFile_HotelCh2016(string sPath)
        {
            FileStream fsHotelCh = null;
            try
            {
                ushort HOTELCH_SIZE_2016 = 66;
                fsHotelCh = new FileStream(sPath + "/HotelCh", FileMode.Open, FileAccess.Read);
                GenreTv graTv = new GenreTv();
                byte[] readBuffer = new byte[HOTELCH_SIZE_2016];
                UInt16 uiIndex = 0;
                for (UInt16 i = 0; fsHotelCh.Length != 0; i += HOTELCH_SIZE_2016)
                {
                    uiIndex = 0;
                    Array.Clear(readBuffer, 0, readBuffer.Length);
                    int nread = fsHotelCh.Read(readBuffer, 0, HOTELCH_SIZE_2016);
                    if (nread < HOTELCH_SIZE_2016)
                    {
                        break;
                    }
                    graTv.T_channelType = readBuffer[uiIndex];
                    uiIndex += 1;
                    graTv.T_ptc = (UInt16)((UInt16)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (UInt16)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 2;
                    graTv.T_TSId = (Int32)((Int32)(readBuffer[uiIndex + 3] & 0xFF) << 24 | (Int32)(readBuffer[uiIndex + 2] & 0xFF) << 16 | (Int32)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (Int32)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 4;
                    graTv.T_TTPN = (UInt16)((UInt16)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (UInt16)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 2;
                    graTv.T_Dummy = (UInt16)((UInt16)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (UInt16)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 2;
                    graTv.T_refCount = readBuffer[uiIndex];
                    uiIndex += 1;
                    graTv.T_Genre = (Int32)((Int32)(readBuffer[uiIndex + 3] & 0xFF) << 24 | (Int32)(readBuffer[uiIndex + 2] & 0xFF) << 16 | (Int32)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (Int32)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 4;
                    graTv.T_countryList = new byte[50];
                    for (UInt16 j = 0; j < 50; j++)
                    {
                        graTv.T_countryList[j] = readBuffer[uiIndex + j];
                    }
                    uiIndex += 50;
                    if (graTv.T_refCount != 0)
                    {
                        int iSrcAir = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                        int iSrcCable = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");

                        if ((graTv.T_channelType == iSrcAir) || (graTv.T_channelType == iSrcCable))
                            graTv.T_ptc = graTv.T_TTPN;

                        list_GenreChannel.Add(graTv);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fsHotelCh != null)
                    fsHotelCh.Close();
            }
            return true;

        }
        /// <summary>
        /// Same again for 116-byte records: 16 field bytes and a 100-byte country list.
        /// </summary>
        private bool LoadFile_HotelCh2017(string sPath)
        {
            FileStream fsHotelCh = null;
            try
            {
                ushort HOTELCH_SIZE_2017 = 116;
                fsHotelCh = new FileStream(sPath + "/HotelCh", FileMode.Open, FileAccess.Read);
                GenreTv graTv = new GenreTv();
                byte[] readBuffer = new byte[HOTELCH_SIZE_2017];
                UInt16 uiIndex = 0;
                for (UInt16 i = 0; fsHotelCh.Length != 0; i += HOTELCH_SIZE_2017)
                {
                    uiIndex = 0;
                    Array.Clear(readBuffer, 0, readBuffer.Length);
                    int nread = fsHotelCh.Read(readBuffer, 0, HOTELCH_SIZE_2017);
                    if (nread < HOTELCH_SIZE_2017)
                    {
                        break;
                    }
                    graTv.T_channelType = readBuffer[uiIndex];
                    uiIndex += 1;
                    graTv.T_ptc = (UInt16)((UInt16)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (UInt16)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 2;
                    graTv.T_TSId = (Int32)((Int32)(readBuffer[uiIndex + 3] & 0xFF) << 24 | (Int32)(readBuffer[uiIndex + 2] & 0xFF) << 16 | (Int32)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (Int32)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 4;
                    graTv.T_TTPN = (UInt16)((UInt16)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (UInt16)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 2;
                    graTv.T_Dummy = (UInt16)((UInt16)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (UInt16)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 2;
                    graTv.T_refCount = readBuffer[uiIndex];
                    uiIndex += 1;
                    graTv.T_Genre = (Int32)((Int32)(readBuffer[uiIndex + 3] & 0xFF) << 24 | (Int32)(readBuffer[uiIndex + 2] & 0xFF) << 16 | (Int32)(readBuffer[uiIndex + 1] & 0xFF) << 8 | (Int32)(readBuffer[uiIndex] & 0xFF));
                    uiIndex += 4;
                    graTv.T_countryList = new byte[100];
                    for (UInt16 j = 0; j < 100; j++)
                    {
                        graTv.T_countryList[j] = readBuffer[uiIndex + j];
                    }
                    uiIndex += 100;
                    if (graTv.T_refCount != 0)
                    {
                        int iSrcAir = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                        int iSrcCable = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");

                        if ((graTv.T_channelType == iSrcAir) || (graTv.T_channelType == iSrcCable))
                            graTv.T_ptc = graTv.T_TTPN;

                        list_GenreChannel.Add(graTv);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fsHotelCh != null)
                    fsHotelCh.Close();
            }
            return true;

        }
        /// <summary>
        /// Writes list_GenreChannel to &lt;sPath&gt;/HotelCh as 36-byte records. An empty list
        /// deletes the file and counts as success; a stream that cannot write, or more than
        /// MAX_PROGRAM_COUNT * 5 entries, returns false before the file is truncated, and finally
        /// closes the stream.
        /// </summary>
        private bool Save_HotelCh(string sPath)
        {
            FileStream fsHotelCh = null;
            try
            {
                if (list_GenreChannel.Count <= 0)
                {
                    if (File.Exists(sPath + "/HotelCh"))
                    {
                        File.Delete(sPath + "/HotelCh");
                    }
                    return true;
                }
                fsHotelCh = new FileStream(sPath + "/HotelCh", FileMode.OpenOrCreate);

                if ((fsHotelCh.CanWrite == false) || (list_GenreChannel.Count > (Int32)(MAX_PROGRAM_COUNT) * 5))
                {
                    Console.WriteLine("File Operation: Write Failed in HotelCh \n");
                    return false;
                }
                // OpenOrCreate keeps existing content, so truncating is needed: without it a
                // shorter list would leave old records at the end of the file.
                fsHotelCh.SetLength(0);
                GenreTv graTv = new GenreTv();
                byte[] writeBuffer = new byte[uiSizeGenreTv];
                UInt16 uiIndex = 0;
                for (int i = 0; i < list_GenreChannel.Count; i++)
                {
                    uiIndex = 0;
                    graTv = list_GenreChannel[i];

                    int iSrcAir = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                    int iSrcCable = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");

                    // External-source channels are written with ptc 69 whatever ptc they held.
                    if ((graTv.T_channelType == (byte)iSrcAir) || (graTv.T_channelType == (byte)iSrcCable))
                        graTv.T_ptc = 69;

                    writeBuffer[uiIndex] = graTv.T_channelType;
                    uiIndex += 1;
                    // ptc, transport stream id, TTPN and genre are written low byte first, the
                    // order the readers expect.
                    writeBuffer[uiIndex] = (Byte)(graTv.T_ptc & 0xFF);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)((graTv.T_ptc & 0xFF00) >> 8);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)(graTv.T_TSId & 0xFF);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)((graTv.T_TSId & 0xFF00) >> 8);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)((graTv.T_TSId & 0xFF0000) >> 16);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)((graTv.T_TSId & 0xFF000000) >> 24);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)(graTv.T_TTPN & 0xFF);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)((graTv.T_TTPN & 0xFF00) >> 8);
                    uiIndex += 1;
                    // A zero dummy is written as 0xFF 0xFF: OR-ing TTPN with 0xFF sets its low
                    // eight bits, so the byte cast always gives 0xFF (TTPN 0x1234 gives 0x12FF,
                    // then 0xFF).
                    if (graTv.T_Dummy == 0x00)
                    {
                        writeBuffer[uiIndex] = (Byte)((graTv.T_TTPN) | 0xFF);
                        uiIndex += 1;
                        writeBuffer[uiIndex] = (Byte)((graTv.T_TTPN) | 0xFF);
                        uiIndex += 1;
                    }
                    else
                    {
                        writeBuffer[uiIndex] = (Byte)(graTv.T_Dummy & 0xFF);
                        uiIndex += 1;
                        writeBuffer[uiIndex] = (Byte)((graTv.T_Dummy & 0xFF00) >> 8);
                        uiIndex += 1;
                    }
                    writeBuffer[uiIndex] = graTv.T_refCount;
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)((graTv.T_Genre & 0xFF));
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)((graTv.T_Genre & 0xFF00) >> 8);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)((graTv.T_Genre & 0xFF0000) >> 16);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (Byte)((graTv.T_Genre & 0xFF000000) >> 24);
                    uiIndex += 1;
                    // A null country list is written as twenty 0xFF bytes; otherwise its first 20
                    // bytes are copied, so the list must hold at least 20.
                    for (int j = 0; j < 20; j++)
                    {
                        if (graTv.T_countryList != null)
                            writeBuffer[uiIndex + j] = graTv.T_countryList[j];
                        else
                            writeBuffer[uiIndex + j] = 255;
                    }
                    uiIndex += 20;
                    // The fields end at byte 36, so records are written only when uiSizeGenreTv is
                    // 36; any other size writes none.
                    if (uiIndex == uiSizeGenreTv)
                    {
                        fsHotelCh.Write(writeBuffer, 0, uiSizeGenreTv);
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fsHotelCh != null)
                    fsHotelCh.Close();
            }
            return true;

        }
        /// <summary>
        /// Same as Save_HotelCh for 66-byte records with 50 country bytes, except that a channel of
        /// the year's Airtel type keeps its dummy field as it is, zero included.
        /// </summary>
        private bool Save_HotelCh2016(string sPath)
        {
            FileStream fsHotelCh = null;
            try
            {
                ushort HOTELCH_SIZE_2016 = 66;
                if (list_GenreChannel.Count <= 0)
                {
                    if (File.Exists(sPath + "/HotelCh"))
                    {
                        File.Delete(sPath + "/HotelCh");
                    }
                    return true;
                }
                fsHotelCh = new FileStream(sPath + "/HotelCh", FileMode.OpenOrCreate);

                if ((fsHotelCh.CanWrite == false) || (list_GenreChannel.Count > (Int32)(MAX_PROGRAM_COUNT) * 5))
                {
                    Console.WriteLine("File Operation: Write Failed in HotelCh \n");
                    return false;
                }
                fsHotelCh.SetLength(0);
                GenreTv graTv = new GenreTv();
                byte[] writeBuffer = new byte[HOTELCH_SIZE_2016];
                UInt16 uiIndex = 0;
                for (int i = 0; i < list_GenreChannel.Count; i++)
                {
                    uiIndex = 0;
                    graTv = list_GenreChannel[i];

                    int iSrcAir = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                    int iSrcCable = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");

                    if ((graTv.T_channelType == (byte)iSrcAir) || (graTv.T_channelType == (byte)iSrcCable))
                        graTv.T_ptc = 69;

                    writeBuffer[uiIndex] = graTv.T_channelType;
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)(graTv.T_ptc & 0xFF);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)((graTv.T_ptc & 0xFF00) >> 8);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)(graTv.T_TSId & 0xFF);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)((graTv.T_TSId & 0xFF00) >> 8);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)((graTv.T_TSId & 0xFF0000) >> 16);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)((graTv.T_TSId & 0xFF000000) >> 24);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)(graTv.T_TTPN & 0xFF);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)((graTv.T_TTPN & 0xFF00) >> 8);
                    uiIndex += 1;
                    byte iSrcAirtel = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIRTEL");
                    if (graTv.T_channelType == iSrcAirtel)
                    {
                        writeBuffer[uiIndex] = (byte)(graTv.T_Dummy & 0xFF);
                        uiIndex += 1;
                        writeBuffer[uiIndex] = (byte)((graTv.T_Dummy & 0xFF00) >> 8);
                        uiIndex += 1;
                    }
                    else
                    {
                        if (graTv.T_Dummy == 0x00)
                        {
                            writeBuffer[uiIndex] = (byte)((graTv.T_TTPN) | 0xFF);
                            uiIndex += 1;
                            writeBuffer[uiIndex] = (byte)((graTv.T_TTPN) | 0xFF);
                            uiIndex += 1;
                        }
                        else
                        {
                            writeBuffer[uiIndex] = (byte)(graTv.T_Dummy & 0xFF);
                            uiIndex += 1;
                            writeBuffer[uiIndex] = (byte)((graTv.T_Dummy & 0xFF00) >> 8);
                            uiIndex += 1;
                        }
                    }
                    writeBuffer[uiIndex] = graTv.T_refCount;
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)((graTv.T_Genre & 0xFF));
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)((graTv.T_Genre & 0xFF00) >> 8);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)((graTv.T_Genre & 0xFF0000) >> 16);
                    uiIndex += 1;
                    writeBuffer[uiIndex] = (byte)((graTv.T_Genre & 0xFF000000) >> 24);
                    uiIndex += 1;
                    for (int j = 0; j < 50; j++)
                    {
                        if (graTv.T_countryList != null)
                            writeBuffer[uiIndex + j] = graTv.T_countryList[j];
                        else
                            writeBuffer[uiIndex + j] = 255;
                    }
                    uiIndex += 50;
                    // 16 field bytes plus 50 country bytes make 66, so each record is written.
                    if (uiIndex == HOTELCH_SIZE_2016)
                    {
                        fsHotelCh.Write(writeBuffer, 0, HOTELCH_SIZE_2016);
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fsHotelCh != null)
                    fsHotelCh.Close();
            }
            return true;

        }
    }
}
