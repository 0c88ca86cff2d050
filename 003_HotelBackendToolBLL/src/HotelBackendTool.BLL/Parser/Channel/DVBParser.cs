/*
 * Builds a DVB channel parser that, at construction, picks a folder of default channel files for
 * the TV model and year, then fills in-memory lists from whichever of those files exist.
 * SetStructSize must run first, because it fixes both the folder and the byte size of each record
 * that the loaders read. The constructor then loads the analog, external-source, satellite,
 * service-provider and transponder data. It prunes analog air channels against the external
 * sources and finally loads hotel channel data in a year-specific format. Digital air and cable
 * records are read by LoadFile_AirDigitalDVB_2011, which decodes fixed-size little-endian records
 * and checks each one's CRC.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;

namespace HotelBackendTool.BLL.Parser.Channel
{
    internal partial class DVBParser : ParseBinaryFile
    {
        private const Int32 SATDB_HEADER_SZ = 4;
        private const Int32 MAX_CHANNEL_GENRE_COUNT = 13;

        /// <summary>
        /// Record length in bytes for this record kind; it is not changed in the shown code.
        /// </summary>
        ushort uiTTDigitalMemoryItemAirtelSize = 224;

        /// <summary>
        /// Fixed length of one digital record in the map-AirD and map-CableD files. SetStructSize
        /// overwrites it with 320 in the constructor, before any file is read, so 320 is the stride
        /// actually used.
        /// </summary>
        private ushort uiACTTDigitalMemoryItemDVBSize = 292;

        /// <summary>
        /// Fixed length in bytes of one analog record; SetStructSize sets it to 64 again.
        /// </summary>
        private ushort uiTTAnalogMemoryItemDVBSize = 64;
        private ushort uiTTDigitalMemoryItemSatSize = 172;
        private ushort uiTTTransponderInfoSize = 45;
        private ushort uiTTSatInfoSize = 145;
        private ushort uiTTServiceProviderInfoSize = 108;
        private ushort uiSizeGenreTv = 36;
        private double freq;
        /// <summary>
        /// Folder that holds the default channel files. It stays empty until SetStructSize picks a
        /// folder, and it is left empty when no model branch matches.
        /// </summary>
        private string DAFAULT_PATH;

        public DVBParser()
        {
            // The path must exist before SetStructSize, because several year and model
            // combinations assign nothing to it.
            this.DAFAULT_PATH = string.Empty;
            #region

            this.list_for_ui_AirA = new List<TTAnalogMemoryItemDVB>();

            this.list_for_ui_CableA = new List<TTAnalogMemoryItemDVB>();

            this.list_for_ui_AirD = new List<ACTTDigitalMemoryItemDVB>();

            this.list_for_ui_CableD = new List<ACTTDigitalMemoryItemDVB>();

            this.list_for_ui_Sat = new List<TTDigitalMemoryItemSat>();

            this.list_for_ui_AirEx = new List<TTExtSourceMemoryItem>();

            this.list_for_ui_CableEx = new List<TTExtSourceMemoryItem>();


            list_SatalliteDB = new List<TTSatInfo>();

            list_TransponderDB = new List<TTTransponderInfo>();

            list_UserTransponderDB = new List<TTTransponderInfo>();

            list_ServiceProvider = new List<TTServiceProviderInfo>();

            list_GenreChannel = new List<GenreTv>();
            this.list_for_ui_CableIPChannelsDVB = new List<EIPChannelDVB>();
            #endregion

            // Must run before any loader below, since it sets both the folder and the digital
            // record size they depend on.
            this.SetStructSize();

            // Runs before any channel file loader, so frequency lookups made while parsing records
            // can use the PTC table.
            Load_DafaultPTCFreq();
            // Each loader runs only when its file exists, so a folder that lacks some files still
            // yields an object with the other lists filled. The channel type bytes are looked up
            // per model year, because the same type can have a different code in another year.
            if (File.Exists(DAFAULT_PATH + "/map-AirA"))
            {
                Load_Default_Channel_List((Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV")));
            }
            if (File.Exists(DAFAULT_PATH + "/map-CableA"))
            {
                Load_Default_Channel_List((Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV")));
            }
            if (File.Exists(DAFAULT_PATH + "/map-AirE"))
            {
                LoadFile_ExternalMemory(DAFAULT_PATH, (Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC")));
            }
            if (File.Exists(DAFAULT_PATH + "/map-CableE"))
            {
                LoadFile_ExternalMemory(DAFAULT_PATH, (Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC")));
            }
            if (File.Exists(DAFAULT_PATH + "/SatDataBase.dat"))
            {
                LoadFile_SatelliteDB(DAFAULT_PATH);
            }
            if (File.Exists(DAFAULT_PATH + "/ServiceProviders"))
            {
                LoadFile_ServiceProviderDB(DAFAULT_PATH);
            }
            if (File.Exists(DAFAULT_PATH + "/TransponderDataBase.dat"))
            {
                LoadFile_TransponderDB(DAFAULT_PATH, false);
            }
            // Must follow both the analog air load and the air external-source load, because it
            // compares those two lists.
            CheckExternalPTCDefault();
            // The hotel file format depends on the year. 2016 has its own reader, 2017 and later
            // share one, and earlier years use the base reader. Convert.ToInt16 throws a
            // FormatException if Year is not numeric text.
            if (File.Exists(DAFAULT_PATH + "/HotelCh"))
            {
                if (Convert.ToInt16(StaticMembers.Year) == 2016)
                {
                    LoadFile_HotelCh2016(DAFAULT_PATH);
                }
                else if (Convert.ToInt16(StaticMembers.Year) >= 2017 || (Convert.ToInt16(StaticMembers.Year) > 2017))
                {
                    LoadFile_HotelCh2017(DAFAULT_PATH);
                }
                else
                {
                    LoadFile_HotelCh(DAFAULT_PATH);
                }
            }
        }

        /// <summary>
        /// Removes analog air channels that an external-source entry already covers. A match is an
        /// external item whose t_ptc equals the analog item's t_programNumber. Only the air lists
        /// are compared; cable lists are not touched.
        /// </summary>
        private void CheckExternalPTCDefault()
        {

            // ---------------------------AIR extChannels----------------------------------------
            TTExtSourceMemoryItem tmpItem;
            if (this.list_for_ui_AirEx != null)
            {
                if (list_for_ui_AirA != null)
                {
                    for (int i = 0; i < this.list_for_ui_AirA.Count; i++)
                    {
                        tmpItem.t_programNumber = 0;
                        // List.Find returns the default struct when nothing matches, and its
                        // t_programNumber is 0. So an external item whose own program number is 0
                        // is treated the same as no match, and its analog channel is kept.
                        tmpItem = this.list_for_ui_AirEx.Find(item =>
                        {
                            if (item.t_ptc == this.list_for_ui_AirA[i].t_programNumber)
                            {
                                return true;

                            }
                            else
                            {
                                return false;
                            }
                        });
                        if (tmpItem.t_programNumber != 0)
                        {
                            // Decrementing i after RemoveAt makes the loop revisit the same index,
                            // which now holds the next element. Example: with analog program
                            // numbers [3,5,7] and an external item whose ptc is 5, index 1 is
                            // removed, i goes back to 0, then to 1, and channel 7 is checked next.
                            list_for_ui_AirA.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Despite its name, this chooses the default data folder as well as setting record sizes.
        /// An explicit load path from StaticMembers wins; otherwise the folder is chosen by Year,
        /// then by software model, and for some models by whether satellite is enabled.
        /// </summary>
        private void SetStructSize()
        {
            string _sModulePath = String.Empty;
            FileUtils.getPathLocation(ref _sModulePath);
            this.uiTTAnalogMemoryItemDVBSize = 64;
            // Overrides the 292 field initializer, so digital records are read 320 bytes at a
            // time.
            this.uiACTTDigitalMemoryItemDVBSize = 320;

            if (StaticMembers.Load_flag)
            {
                this.DAFAULT_PATH = StaticMembers.Load_path;
            }

            else
            {

                // For 2018 only models containing T-NT17LDEUCB are split by region. Any other 2018
                // model, or an unlisted region, falls back to the EU folder.
                if (StaticMembers.Year == "2018")
                {
                    if ((StaticMembers.Region == "EU") && (StaticMembers.swModel.Contains("T-NT17LDEUCB")))
                        this.DAFAULT_PATH = _sModulePath + "/Default/EUNT172018/";
                    else if ((StaticMembers.Region == "ASIA" || StaticMembers.Region == "PHI") && (StaticMembers.swModel.Contains("T-NT17LDEUCB")))
                        this.DAFAULT_PATH = _sModulePath + "Default/ASIANT172018/";
                    else if ((StaticMembers.Region == "CHI") && (StaticMembers.swModel.Contains("T-NT17LDEUCB")))
                        this.DAFAULT_PATH = _sModulePath + "Default/CNNT172018/";
                    else
                        this.DAFAULT_PATH = _sModulePath + "/Default/EUNT172018/";

                }
                else if (StaticMembers.Year == "2016" || StaticMembers.Year == "2017")
                {
                    // These are substring tests applied in order, so a model string is matched
                    // against T-M14H first and against T-N14U before the shorter T-NT prefix. The
                    // T-N14LKIBRCB branch assigns no folder.
                    string _sSwVersion1 = StaticMembers.swModel;

                    if (_sSwVersion1.Contains("T-M14H"))
                    {
                        // 2016 and 2017 use a model-independent satellite check, whereas the other
                        // years pass panel, model, type and region to GetSatEnable.
                        if (Utils.Utils.GetSatEnable2016Models() == false)
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_FHDX16/";
                        }
                        else
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_FHDX16_SAT/";
                        }
                    }
                    else if (_sSwVersion1.Contains("T-N14U"))
                    {
                        if (Utils.Utils.GetSatEnable2016Models() == false)
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_NOVTKEU16/";
                        }
                        else
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_NOVTKEU16_SAT/";
                        }
                    }
                    else if (_sSwVersion1.Contains("T-NT"))
                    {
                        this.DAFAULT_PATH = _sModulePath + "/Default/DVB_NT16U/";
                    }
                    else if (_sSwVersion1.Contains("T-N14LKIBRCB"))
                    {
                    }
                }
                else if (StaticMembers.Year == "2015")
                {
                    if (StaticMembers.swModel.Contains("T-MS14J"))
                    {
                        if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_FHDX15/";
                        }
                        else
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_FHDX15_SAT/";
                        }
                    }

                    else if (StaticMembers.swModel.Contains("T-N14LJ"))
                    {
                        if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_NOVTKEU/";
                        }
                        else
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_NOVTKEU_SAT/";
                        }
                    }

                    else if (StaticMembers.swModel.Contains("T-NT14U"))
                    {
                        this.DAFAULT_PATH = _sModulePath + "/Default/DVB_NT15U/";
                    }
                    else
                    {
                    }
                }
                else if (StaticMembers.Year == "2012")
                {
                    // Years 2012 to 2014 compare the whole model string for equality, not a
                    // substring. An unknown 2012 model falls back to DVB_HD.
                    if (StaticMembers.swModel == "T-MST9DEUCB" || StaticMembers.swModel == "T-MST9DEUCP")
                    {
                        if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_HD/";
                        }
                        else
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_HD_SAT/";
                        }
                    }
                    else if (StaticMembers.swModel == "T-MST10PDEUCB")
                    {
                        this.DAFAULT_PATH = _sModulePath + "/Default/DVB_FHDX10/";
                    }
                    else
                    {
                        this.DAFAULT_PATH = _sModulePath + "/Default/DVB_HD/";
                    }
                }
                else if (StaticMembers.Year == "2013" || StaticMembers.Year == "2014")
                {
                    if (StaticMembers.swModel == "T-MST12DEUCB" || StaticMembers.swModel == "T-MST14DEUCB" || StaticMembers.swModel == "T-MST14DCNCB")
                    {
                        if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_FHDX12/";
                        }
                        else
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_FHDX12_SAT/";
                        }
                    }
                    else if (StaticMembers.swModel == "T-MST14UABCB")
                    {
                        // T-MST14UABCB has no satellite folder; with satellite enabled the path is
                        // left as it was.
                        if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_FHDX14/";
                        }
                    }
                    else if (StaticMembers.swModel == "T-NVTF6DEUCB" || StaticMembers.swModel == "T-NT14LDEUCB")
                    {
                        if (!Utils.Utils.GetSatEnable(StaticMembers.m_Panel, StaticMembers.m_extractedModel, StaticMembers.modelType, StaticMembers.m_Region))
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_NOVTKEU/";
                        }
                        else
                        {
                            this.DAFAULT_PATH = _sModulePath + "/Default/DVB_NOVTKEU_SAT/";
                        }
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Sends a channel type code to its loader. Analog air and analog cable both use
        /// LoadFile_Analog with the code passed through. Digital air and cable use the digital
        /// loader with bIsAir set to true or false. Any other code returns false without reading
        /// anything. Codes are compared in this order, so if two type names share a value in some
        /// year, the earlier branch wins.
        /// </summary>
        private bool Load_Default_Channel_List(Byte eType1)
        {
            Boolean bRtn = false;
            if (eType1 == (Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV")))
            {
                bRtn = LoadFile_Analog(this.DAFAULT_PATH, (Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV")));
            }
            else if (eType1 == (Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV")))
            {
                bRtn = LoadFile_AirDigitalDVB(this.DAFAULT_PATH, true);
            }
            else if (eType1 == (Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV")))
            {
                bRtn = LoadFile_Analog(this.DAFAULT_PATH, (Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV")));
            }
            else if (eType1 == (Byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV")))
            {
                bRtn = LoadFile_AirDigitalDVB(this.DAFAULT_PATH, false);
            }

            else
            {
                bRtn = false;
            }
            return bRtn;
        }

        #region LoadDigital

        /// <summary>
        /// Always uses the 2011 record layout, whatever the model year.
        /// </summary>
        private bool LoadFile_AirDigitalDVB(string sPath, bool bIsAir)
        {
            Boolean bRtn = false;
            bRtn = LoadFile_AirDigitalDVB_2011(sPath, bIsAir);
            return bRtn;
        }

        /// <summary>
        /// Reads every full record from map-AirD or map-CableD into the air or cable digital list.
        /// Records marked as not existing or as eliminated are skipped. A CRC mismatch throws
        /// TVAppException. Otherwise the method returns true, and failures come out only as
        /// exceptions.
        /// </summary>
        private bool LoadFile_AirDigitalDVB_2011(string sPath, bool bIsAir)
        {
            FileStream fSrc = null;
            String fName;
            if (bIsAir)
            {
                // The target list is cleared before reading, so a reload replaces its contents. If
                // a later record fails, the list keeps only the records added before the failure.
                list_for_ui_AirD.Clear();
                fName = "/map-AirD";
            }
            else
            {
                list_for_ui_CableD.Clear();
                fName = "/map-CableD";
            }
            try
            {
                fSrc = new FileStream(sPath + fName, FileMode.Open, FileAccess.Read);
                ACTTDigitalMemoryItemDVB tmpItem = new ACTTDigitalMemoryItemDVB();
                Byte[] arrByte = new Byte[uiACTTDigitalMemoryItemDVBSize];
                UInt16 j;
                int i = 0;
                // The condition tests the file length, not the read position. The loop ends
                // through the short-read break, which also fires at end of file when Read returns
                // 0. An empty file never enters the loop.
                while (fSrc.Length != 0)
                {
                    j = 0;
                    int iReadDataLength = fSrc.Read(arrByte, 0, uiACTTDigitalMemoryItemDVBSize);
                    // A trailing partial record shorter than the record size is ignored rather
                    // than parsed.
                    if (iReadDataLength < uiACTTDigitalMemoryItemDVBSize)
                        break;

                    // Every multi-byte field is little-endian: the byte at j is the low byte.
                    // Example: bytes 0x34 0x12 give 0x1234.
                    tmpItem.t_programNumber = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]);
                    j += (ushort)2;
                    tmpItem.t_videoPid = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]);
                    j += 2;
                    tmpItem.t_pcr = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_serviceId = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_eliminate = arrByte[j];
                    j += 1;
                    tmpItem.t_remember = arrByte[j];
                    j += 1;
                    tmpItem.t_antenna = arrByte[j];
                    j += 1;
                    tmpItem.t_type = arrByte[j];
                    j += 1;
                    tmpItem.t_modulationMode = arrByte[j]; ;
                    j += 1;
                    tmpItem.t_hidden = arrByte[j];
                    j += 1;
                    tmpItem.t_bandwidth = arrByte[j];
                    j += 1;
                    tmpItem.t_serviceType = arrByte[j];
                    j += 1;
                    tmpItem.t_videoEncodeType = arrByte[j];
                    j += 1;
                    tmpItem.t_serviceMark = arrByte[j];
                    j += 1;
                    tmpItem.t_dvbt_hierarchyPriority = arrByte[j];
                    j += 1;
                    tmpItem.t_exist = arrByte[j];
                    j += 1;
                    tmpItem.t_horizontalRes = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_verticalRes = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_scrambled = arrByte[j];
                    j += 1;
                    tmpItem.t_hideGuide = arrByte[j];
                    j += 1;
                    tmpItem.t_numericSelect = arrByte[j];
                    j += 1;
                    tmpItem.t_bHDSimulcast = arrByte[j];
                    j += 1;
                    tmpItem.t_symbolRate = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_hotelProgramType = arrByte[j];
                    j += 1;
                    tmpItem.t_locked = arrByte[j];
                    j += 1;
                    tmpItem.t_originNetId = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_networkId = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_lockedStartTime = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_lockedEndTime = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_providerNameIndex = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_ptc = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    // Derives the frequency from the physical channel number just read and the air
                    // or cable choice, so t_ptc must be set before this call.
                    tmpItem.t_frequency = GetPTCatFrequency(tmpItem.t_ptc, bIsAir);
                    j += 2;
                    tmpItem.t_lcn = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_hdSimulcastLcn = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    // The four bytes are combined into a signed int, so a value with the top byte
                    // at 0x80 or higher becomes negative. Fields built with uint casts stay
                    // unsigned.
                    tmpItem.t_transportStreamId = ((arrByte[j + 3] & 0xFF) << 24) | ((arrByte[j + 2] & 0xFF) << 16) | ((arrByte[j + 1] & 0xFF) << 8) | arrByte[j];
                    j += 4;
                    tmpItem.t_multiChannelLangCode = ((uint)(arrByte[j + 3] & 0xFF) << 24) | ((uint)(arrByte[j + 2] & 0xFF) << 16) | ((uint)(arrByte[j + 1] & 0xFF) << 8) | (uint)arrByte[j];
                    j += 4;
                    tmpItem.t_fsatId = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_regionId = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]);
                    j += 2;
                    tmpItem.t_satelliteId = ((arrByte[j + 3] & 0xFF) << 24) | ((arrByte[j + 2] & 0xFF) << 16) | ((arrByte[j + 1] & 0xFF) << 8) | arrByte[j];
                    j += 4;

                    // The channel name starts at record offset 64, after 64 bytes of numeric
                    // fields, and holds 100 bytes. Each byte pair is swapped before
                    // Encoding.Unicode (UTF-16LE) decodes it, so the file stores big-endian
                    // UTF-16. Example: 0x00 0x41 becomes 0x41 0x00, which decodes to 'A'.
                    Byte[] ucChannelName = new Byte[100];
                    for (ushort z = 0; z < 100; z += 2)
                    {
                        ucChannelName[z] = arrByte[j + z + 1];
                        ucChannelName[z + 1] = arrByte[j + z];
                    }
                    char[] tempName = Encoding.Unicode.GetChars(ucChannelName);
                    // Trailing NUL characters are kept in this name; only the short service name
                    // is trimmed.
                    tmpItem.t_channelName = new string(tempName);

                    j += 100;

                    // Each byte becomes one char of the same numeric value, so this name is read
                    // as one byte per character. The cursor then advances a fixed 100 bytes,
                    // whatever the enum length is.
                    char[] tempMutliName = new char[(int)EChannelNameLength.MULTI_CHANNEL_NAME_LENGTH];
                    for (int z = 0; z < (int)EChannelNameLength.MULTI_CHANNEL_NAME_LENGTH; z++)
                    {
                        tempMutliName[z] = (char)(arrByte[j + z]);
                    }
                    tmpItem.t_multiChannelName = new string(tempMutliName);

                    j += 100;

                    // Reads half as many chars as the field has bytes, taking only the second byte
                    // of each pair. That byte is the low byte of a big-endian UTF-16 unit, so 0x00
                    // 0x42 gives 'B'. Trailing NULs are then trimmed.
                    char[] tempServiceName = new char[((int)EChannelNameLength.SHORT_SERVICE_NAME_LENGTH) / 2];
                    UInt16 k = 0;
                    for (UInt16 z = 0; k < ((int)EChannelNameLength.SHORT_SERVICE_NAME_LENGTH) / 2; z += 2)
                    {
                        tempServiceName[k] = (char)(arrByte[j + z + 1]);
                        k++;
                    }
                    tmpItem.t_shortServiceName = (new string(tempServiceName)).TrimEnd((char)0x00);

                    j += (ushort)(int)EChannelNameLength.SHORT_SERVICE_NAME_LENGTH;
                    tmpItem.t_definedResolution = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_dvbt_PLP_Id = ((arrByte[j + 3] & 0xFF) << 24) | ((arrByte[j + 2] & 0xFF) << 16) | ((arrByte[j + 1] & 0xFF) << 8) | arrByte[j];
                    j += 4;
                    tmpItem.t_defaultAuthIndex = ((uint)(arrByte[j + 3] & 0xFF) << 24) | ((uint)(arrByte[j + 2] & 0xFF) << 16) | ((uint)(arrByte[j + 1] & 0xFF) << 8) | (uint)arrByte[j];
                    j += 4;
                    tmpItem.t_favorite = 0;
                    tmpItem.t_favoritesOrder = new int[5];
                    // Reads five 32-bit favourite order values. A non-zero value in one of the
                    // first three sets bit 2, 1 or 0 respectively. For example, a non-zero first
                    // slot gives 4 and a non-zero third slot gives 1.
                    for (int z = 0; z < 5; z++)
                    {
                        tmpItem.t_favoritesOrder[z] = ((arrByte[j + 3] & 0xFF) << 24) | ((arrByte[j + 2] & 0xFF) << 16) | ((arrByte[j + 1] & 0xFF) << 8) | arrByte[j];
                        j += 4;
                        if (z < 3)
                        {
                            if (tmpItem.t_favoritesOrder[z] != 0)
                            {
                                Byte favBit = (Byte)(1 << (2 - z));
                                tmpItem.t_favorite |= favBit;
                            }
                        }
                    }

                    tmpItem.t_hotelBank = arrByte[j];
                    j += 1;
                    tmpItem.t_favorite = tmpItem.t_hotelBank;

                    tmpItem.t_dummy_char = arrByte[j];
                    j += 1;
                    tmpItem.t_dummy_short = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;
                    tmpItem.t_refreshRate = (ushort)(((arrByte[j + 1] & 0xFF) << 8) | arrByte[j]); ;
                    j += 2;

                    tmpItem.t_adultService = arrByte[j];
                    j += 1;

                    tmpItem.crc = arrByte[j];
                    j += 1;

                    // Absent and eliminated records are skipped before the CRC check, so their
                    // checksums are never verified.
                    if (tmpItem.t_exist == 0)
                    {
                        continue;
                    }

                    if (tmpItem.t_eliminate == 1)
                    {
                        continue;
                    }
                    // The checksum is computed over the whole record buffer and compared with the
                    // stored crc byte. One bad record throws and aborts the whole load.
                    Byte cks = ParseBinaryFile.CalculateCRC(arrByte, uiACTTDigitalMemoryItemDVBSize);
                    if (cks != tmpItem.crc)
                    {
                        throw new TVAppException("Error: DVB Channel File data is not valid");
                    }
                    else
                    {
                        if (bIsAir)
                        {
                            list_for_ui_AirD.Add(tmpItem);
                        }
                        else
                        {
                            list_for_ui_CableD.Add(tmpItem);
                        }
                    }
                    i += uiACTTDigitalMemoryItemDVBSize;
                }
            }
            catch (NullReferenceException nre)
            {
                throw new TVAppException(nre.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The stream is closed in every case, including when a CRC mismatch throws.
                if (fSrc != null)
                {
                    fSrc.Close();
                    fSrc.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Forwards to the 2011 writer with the same path and type and returns its result
        /// unchanged.
        /// </summary>
        private bool Save_AirDigital(String sPath, Byte bType)
        {
            bool bRtn = false;
            bRtn = Save_AirDigital_2011(sPath, bType);
            return bRtn;
        }
        #endregion
    }
}
