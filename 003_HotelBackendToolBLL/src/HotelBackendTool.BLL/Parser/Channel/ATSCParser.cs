/*
 * Reads, edits and writes the fixed-size binary channel files of an ATSC clone folder: air and
 * cable maps (analog and digital), external source maps, IP channels and the HotelCh genre table.
 * It can also fill these lists from an EPG/channel-map XML file. Loading picks a default or clone
 * folder from the static year, region and model settings. Each little-endian record is decoded
 * with an exist and CRC check into the List_* collections and tagged with the room type held in
 * rcount. UpdateATSCLists flattens those lists into the shared ChannelInfo list. SaveIPG parses
 * XML into the LstChannelMap_* lists, which Save_Channel_Files merges in before re-encoding every
 * file.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.Entity.EPG;
using System.IO;
using System.Linq;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.Entity;
using System.Text;
using System.Globalization;


namespace HotelBackendTool.BLL.Parser.Channel
{
    /// <summary>
    /// Derives from ParseBinaryFile, and fills that base class's lists: List_*_ATSC_UI,
    /// list_for_ui_*, list_GenreChannel and roomTypeList, plus the static file_PTCAir and
    /// file_PTCCable tables. The public LstChannelMap_* lists only hold channels parsed from XML.
    /// Save_Channel_Files merges the cable digital and IP ones into the lists that are actually
    /// written, so parsing alone changes no file.
    /// </summary>
    internal class ATSCParser : ParseBinaryFile
    {
        #region Variables
 
        /// <summary>
        /// Genre id and name pairs taken from the XML type table. ParseChannelType and
        /// ParseGenerType_Rovi clear and refill it on every call, and a genre with an empty name is
        /// stored as NONE.
        /// </summary>
        public List<ChannelInfoForGenre> list_ChannelGenre = null;       
        /// <summary>
        /// One inner list per XML channel element, holding that channel's schedule entries in file
        /// order. ParseProgrammeType keeps channels that have no entries as empty lists, while the
        /// _Rovi parser leaves them out.
        /// </summary>
        public List<List<Program_data>> list_Program_data = null;
        /// <summary>
        /// Channels parsed from the XML channel map, split by antenna and tuner type.
        /// ParseChannelMap and ParseChannelMap_Rovi clear all five lists before filling them, so
        /// they reflect only the last parsed file.
        /// </summary>
        public List<TTAnalogMemoryItemATSC> LstChannelMap_AirAnalog_ATSC_UI = null;
        public List<TTAnalogMemoryItemATSC> LstChannelMap_CableAnalog_ATSC_UI = null;
        public List<TTDigitalMemoryItemATSC> LstChannelMap_AirDigital_ATSC_UI = null;
        public List<TTDigitalMemoryItemATSC> LstChannelMap_CableDigital_ATSC_UI = null;
        /// <summary>
        /// IP channels built from the XML when ConstValues.ProviderOthers is set. In the 'channels'
        /// IPG mode they replace list_for_ui_CableIPChannelsATSC outright before map-CableI is
        /// written.
        /// </summary>
        public List<EIPChannelATSC> LstChannelMap_CableIP_ATSC_UI = null;
        


        /// <summary>
        /// Room type applied while loading. The LoadFile_* routines use it both to choose the
        /// plain, _Public or _Roomtype3 file name and as the RoomType stamped on every record they
        /// read, so callers set it before each call.
        /// </summary>
        private int rcount = 0; 
        private string defaultPath;
        /// <summary>
        /// Compared with 2010 by the load and save dispatchers. Any other value, this one included,
        /// routes to the *_2011 routines.
        /// </summary>
        private string sSeries = "2012";
        /// <summary>
        /// Receives the index each entry had in its source list, in step with the entries
        /// UpdateATSCLists appends to the shared ChannelInfo list. The methods here only add to it
        /// and never clear it.
        /// </summary>
        List<int> filterListForRoomtype = new List<int>();
        /// <summary>
        /// Record sizes in bytes for the binary channel files. SetStructSize resets them to 52
        /// (analog) and 112 (digital), the totals of the byte layouts walked by the load and save
        /// routines, so it has to run before any record is read or written.
        /// </summary>
        private ushort uiTTAnalogMemoryItemATSCSize = 52;
        private ushort uiTTDigitalMemoryItemATSCSize = 52;
        #endregion

        #region Functions

        /// <summary>
        /// Creates every list, then reads the default folder chosen by SetStructSize: the cable and
        /// air analog maps, both external source maps and, depending on the year, the HotelCh
        /// table. Digital maps are not loaded here. Load_ATSCPTCFreq fills the static PTC tables
        /// before any file is opened. CheckExternalPTCDefault runs last so that it sees both the
        /// cable analog list and the cable external list already filled.
        /// </summary>
        public ATSCParser()
        {
            list_ChannelGenre = new List<ChannelInfoForGenre>();
            list_Program_data = new List<List<Program_data>>();
            LstChannelMap_AirAnalog_ATSC_UI = new List<TTAnalogMemoryItemATSC>();
            LstChannelMap_CableAnalog_ATSC_UI = new List<TTAnalogMemoryItemATSC>();
            LstChannelMap_AirDigital_ATSC_UI = new List<TTDigitalMemoryItemATSC>();
            LstChannelMap_CableDigital_ATSC_UI = new List<TTDigitalMemoryItemATSC>();
            LstChannelMap_CableIP_ATSC_UI = new List<EIPChannelATSC>();
            this.list_GenreChannel = new List<GenreTv>();
            this.List_AirAnalog_ATSC_UI = new List<TTAnalogMemoryItemATSC>();
            this.List_AirDigital_ATSC_UI = new List<TTDigitalMemoryItemATSC>();
            this.List_CableAnalog_ATSC_UI = new List<TTAnalogMemoryItemATSC>();
            this.List_CableDigital_ATSC_UI = new List<TTDigitalMemoryItemATSC>();
            this.list_for_ui_AirEx = new List<TTExtSourceMemoryItem>();
            this.list_for_ui_CableEx = new List<TTExtSourceMemoryItem>();
            this.list_for_ui_CableIPChannelsATSC = new List<EIPChannelATSC>();
            

            // Must come first, because it sets the record sizes and the defaultPath that every
            // File.Exists check and loader below relies on.
            SetStructSize();
            Load_ATSCPTCFreq();
            // Each default file is optional; a missing one just leaves its list empty.
            // Load_Default_Channel_List resets rcount to 0 before reading, so these records carry
            // room type 0.
            if (File.Exists(defaultPath + "/map-CableA"))
            {
                Load_Default_Channel_List((byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"));
            }
            if (File.Exists(defaultPath + "/map-AirA"))
            {
                Load_Default_Channel_List((byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"));
            }
            if (File.Exists(defaultPath + "/map-AirE"))
            {
                LoadFile_ExternalMemory(defaultPath, ((byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"))).GetHashCode());
            }
            if (File.Exists(defaultPath + "/map-CableE"))
            {
                LoadFile_ExternalMemory(defaultPath, ((byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"))).GetHashCode());
            }
            if (File.Exists(defaultPath + "/HotelCh"))
            {

                // HotelCh records are 66 bytes long for 2016 and 116 bytes long from 2017 on;
                // other years skip the file. Convert.ToInt16 throws if Year holds non-numeric
                // text, and that exception leaves the constructor.
                if (Convert.ToInt16(StaticMembers.Year) == 2016)
                {
                    LoadFile_HotelCh2016(defaultPath);
                }
                else if ((Convert.ToInt16(StaticMembers.Year) >= 2017) || (Convert.ToInt16(StaticMembers.Year) >= 2018))
                {
                    LoadFile_HotelCh2017(defaultPath);
                }
            }

            // Runs only after the cable analog and cable external lists are both filled, because
            // it removes analog entries that share a PTC with an external source.
            CheckExternalPTCDefault();
        }

        /// <summary>
        /// Drops every cable analog channel whose PTC also appears in the cable external source
        /// list. List.Find returns a default struct when nothing matches, so t_ptc 0 stands for no
        /// match, and an external entry with PTC 0 never causes a removal. Example: analog PTCs [3,
        /// 4, 5] and an external entry with PTC 4 leave [3, 5].
        /// </summary>
        private void CheckExternalPTCDefault()
        {
            TTExtSourceMemoryItem element;

            if (this.list_for_ui_CableEx != null)
            {
                if (this.List_CableAnalog_ATSC_UI != null)
                {
                    for (int i = 0; i < List_CableAnalog_ATSC_UI.Count; i++)
                    {
                        element.t_ptc = 0;
                        element = this.list_for_ui_CableEx.Find(item =>
                        {
                            if (item.t_ptc == this.List_CableAnalog_ATSC_UI[i].t_ptc)
                            {
                                return true;
                            }
                            return false;
                        });
                        if (element.t_ptc != 0)
                        {
                            // Stepping i back after RemoveAt makes the element that slid into slot
                            // i get checked on the next pass instead of being skipped.
                            this.List_CableAnalog_ATSC_UI.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the record sizes and chooses defaultPath, the folder holding the default channel
        /// files. A loaded clone (Load_flag) wins outright. Otherwise the choice depends on Year,
        /// Region and substrings or exact values of swModel. When no branch matches, defaultPath
        /// keeps whatever value it already had.
        /// </summary>
        private void SetStructSize()
        {
            uiTTAnalogMemoryItemATSCSize = 52;
            uiTTDigitalMemoryItemATSCSize = 112;

            string appPath = string.Empty;

            // appPath is filled by reference with the application folder, which is the root of
            // every default folder chosen below.
            FileUtils.getPathLocation(ref appPath);

            if (StaticMembers.Load_flag)
            {
                this.defaultPath = StaticMembers.Load_path;
            }
            else
            {
                string typeName = "";
                typeName = StaticMembers.swModel;
                bool isNT5 = false;

                // isNT5 tests whether the seventh character of swModel is 5. A non-empty swModel
                // shorter than seven characters makes Substring throw here, and the exception
                // propagates out of SetStructSize.
                if (typeName != null)
                {
                    if (typeName != "")
                    {
                        if ((typeName.Substring(6, 1)) == "5")
                        {
                            isNT5 = true;
                        }
                    }
                }

                // 2018 has its own if rather than a place in the else-if chain below. For 2018 the
                // exact swModel branches further down are still evaluated and can replace the path
                // chosen here.
                if (StaticMembers.Year == "2018")
                {
                    if ((StaticMembers.Region == "US" || StaticMembers.Region == "USA") && StaticMembers.swModel!=null && StaticMembers.swModel.Contains("T-NT17LAKUCB"))
                    {
                        this.defaultPath = appPath + "/Default/USNT172018/";
                    }
                    else if (StaticMembers.Region == "KOR" && StaticMembers.swModel != null && StaticMembers.swModel.Contains("T-NT17LAKUCB"))
                    {
                        this.defaultPath = appPath + "/Default/KORNT172018/";
                    }
                    else
                    {
                        this.defaultPath = appPath + "/Default/USNT172018/";
                    }
                }
                // The 2016/2017 and 2015 branches match model families by substring, so order
                // matters. For example, a model containing both T-N14U and T-M14H takes the first
                // matching branch, ATSC_NT16US.
                if (StaticMembers.Year == "2016" || StaticMembers.Year == "2017")
                {
                    if (StaticMembers.swModel != null && StaticMembers.swModel.Contains("T-N14U"))
                    {
                        this.defaultPath = appPath + "/Default/ATSC_NT16US/";
                    }
                    else if (StaticMembers.Region == "KOR" && StaticMembers.swModel != null && StaticMembers.swModel.Contains("T-M14H"))
                    {
                        this.defaultPath = appPath + "/Default/ATSC_NT16KOR/";
                    }
                    else if (StaticMembers.swModel != null && StaticMembers.swModel.Contains("T-M14H"))
                    {
                        this.defaultPath = appPath + "/Default/ATSC_FHDX16/";
                    }
                    else if (StaticMembers.swModel != null && (StaticMembers.swModel.Contains("T-NT16") || StaticMembers.swModel.Contains("T-NT17L")))
                    {
                        this.defaultPath = appPath + "/Default/ATSC_N16LUS/";
                    }
                    else
                    { }
                }
                else if (StaticMembers.Year == "2015")
                {

                    if (StaticMembers.Region == "KOR" && StaticMembers.swModel != null && StaticMembers.swModel.Contains("T-N14LJ"))
                    {
                        this.defaultPath = appPath + "/Default/ATSC_NT15KOR/";
                    }

                    else if (StaticMembers.swModel != null && (StaticMembers.swModel.Contains("T-N14LJ") || StaticMembers.swModel.Contains("T-NT14U")))
                    {
                        this.defaultPath = appPath + "/Default/ATSC_NT15US/";
                    }

                    else if (StaticMembers.swModel != null && (StaticMembers.swModel.Contains("T-MS14J") || StaticMembers.swModel.Contains("T-MST14J")))
                    {
                        this.defaultPath = appPath + "/Default/ATSC_FHDX15/";
                    }
                    else
                    { }
                }
                else if (StaticMembers.swModel == ConstValues.swModelForMST9AUSCB)
                {
                    // For this model the NT5 marker separates the HD folder from the FHD folder.
                    // The repeated swModel test is already true inside this branch, so only isNT5
                    // decides.
                    if (StaticMembers.swModel == ConstValues.swModelForMST9AUSCB && isNT5 == false)
                    {
                        this.defaultPath = appPath + "/Default/ATSC_HD/";
                    }
                    else
                    {
                        this.defaultPath = appPath + "/Default/ATSC_FHD/";
                    }
                }
                else if (StaticMembers.swModel == ConstValues.swModelForMST9AUSCP)
                {
                    this.defaultPath = appPath + "/Default/ATSC_HD/";
                }
                else if (StaticMembers.swModel == ConstValues.swModelForMST10PAUSCB || StaticMembers.swModel == ConstValues.swModelForMST10PAUSCP)
                {
                    this.defaultPath = appPath + "/Default/ATSC_FHDX10/";
                }
                else if (StaticMembers.swModel == ConstValues.swModelForNVTE4AUSCB)
                {
                    this.defaultPath = appPath + "/Default/ATSC_NOVTK/";
                }
                else if (StaticMembers.swModel == ConstValues.swModelForNVTF6AKUCB)
                {
                    this.defaultPath = appPath + "/Default/ATSC_NOVTKUS/";
                }
                else if (StaticMembers.swModel == ConstValues.swModelForMST12AKUCB)
                {
                    this.defaultPath = appPath + "/Default/ATSC_FHDX12/";
                }
                else if (StaticMembers.swModel == ConstValues.swModelForNT14LAKUCB || StaticMembers.swModel == ConstValues.swModelForNT14LAKUCP || StaticMembers.swModel != null && (StaticMembers.swModel.Contains("T-N14LJ") || StaticMembers.swModel.Contains("T-NT14U")))
                {
                    this.defaultPath = appPath + "/Default/ATSC_NOVTKUS/";
                }
                else if (StaticMembers.swModel == ConstValues.swModelForMST14AKUCB || StaticMembers.swModel != null && (StaticMembers.swModel.Contains("T-MS14J") || StaticMembers.swModel.Contains("T-MST14J")))
                {
                    this.defaultPath = appPath + "/Default/ATSC_FHDX12/";
                }
                else
                { }

                // Applied last, so for every year except 2015 a swModel equal to KOR overrides
                // whichever folder was chosen above.
                if (StaticMembers.swModel == "KOR" && StaticMembers.Year != "2015")
                {
                    this.defaultPath = appPath + "/Default/ATSC_KOR/";
                }
            }

        }
        /// <summary>
        /// Maps a channel type code to the matching loader. Air and cable analog codes go to
        /// LoadFile_AirAnalog, air and cable digital codes to LoadFile_AirDigital, with the air
        /// flag set for ATV and DTV. Codes come from the year-specific dictionary, so the
        /// comparison follows StaticMembers.Year. A code matching none of the four returns false
        /// without reading any file.
        /// </summary>
        private bool Load_Default_Channel_List(byte eType)
        {
            bool bRac = false;
            // Setting rcount to 0 fixes both the file name the loaders choose and the RoomType
            // they stamp, so default records are tagged with room type 0.
            this.rcount = 0;
            if (eType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"))
            {
                bRac = this.LoadFile_AirAnalog(this.defaultPath, true);
            }
            else if (eType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"))
            {
                bRac = this.LoadFile_AirDigital(this.defaultPath, true);
            }
            else if (eType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"))
            {
                bRac = this.LoadFile_AirAnalog(this.defaultPath, false);
            }
            else if (eType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV"))
            {
                bRac = this.LoadFile_AirDigital(this.defaultPath, false);
            }
            else
            {
                bRac = false;
            }
            return bRac;
        }
        /// <summary>
        /// Writes the full clone set to outputPath. Unless bIPG is set, the default or loaded clone
        /// folder is copied first, so files this class does not produce still end up in the output.
        /// Then EPG output and channel-map merging run when their flags are set, and finally every
        /// channel file is re-encoded in a fixed order ending with HotelCh. Any exception inside,
        /// including the file-specific TVAppExceptions thrown below, reaches the caller as
        /// ER_UNKNOWN. A normal return is always true.
        /// </summary>
        public override bool Save_Channel_Files(string outputPath, bool bIPG)
        {
            string appPath;

            bool bRet;

            try
            {
                #region Parsing of basic files before PTC save

                appPath = string.Empty;

                FileUtils.getPathLocation(ref appPath);

                // appPath ends with a slash from here on, so the relative folder from
                // Get_DefaultDir and the Clone Data path are appended to it directly.
                appPath += "/";

                bRet = false;

                if (!bIPG)
                {
                    string path;
                    string sPath;

                    if (!StaticMembers.Load_flag)
                    {
                        path = Get_DefaultDir();
                    }
                    else
                    {
                        path = StaticMembers.Load_path;
                    }

                    // sPath is the per-model folder under Clone Data. Both branches below copy
                    // from Load_path whether or not it equals sPath, so the comparison does not
                    // change what is copied.
                    sPath = appPath + @"Clone Data/" + StaticMembers.swModel + @"/" + "Clone";

                    if (!StaticMembers.Load_flag)
                    {
                        // Without a loaded clone, the model's default folder is copied into the
                        // output before any file is rewritten.
                        Copy_default_files((appPath + path), outputPath);
                    }
                    else if (StaticMembers.Load_flag)
                    {
                        if (StaticMembers.Load_path != sPath)
                        {
                            Copy_default_files(StaticMembers.Load_path, outputPath);
                        }
                        else
                        {
                            Copy_default_files(StaticMembers.Load_path, outputPath);
                        }
                    }
                    else
                    { }
                }

                // bIsSaveServerEPG is set by SaveIPG. For years 2014 to 2017 only the XML EPG file
                // is written; any other year also gets the binary EPG files.
                if (bIsSaveServerEPG)
                {
                    if ((StaticMembers.Year.ToString(CultureInfo.InvariantCulture) == "2014" || StaticMembers.Year.ToString(CultureInfo.InvariantCulture) == "2015" || StaticMembers.Year.ToString(CultureInfo.InvariantCulture) == "2016") || StaticMembers.Year.ToString(CultureInfo.InvariantCulture) == "2017")
                    {

                        HotelBackendTool.BLL.Formatter.EPGFormatter.Save_EPGTOBINARY_FilesXMLFile(outputPath, this);

                    }
                    else
                    {

                        HotelBackendTool.BLL.Formatter.EPGFormatter.Save_EPGTOBINARY_FilesXMLFile(outputPath, this);

                        HotelBackendTool.BLL.Formatter.EPGFormatter.Save_EPGTOBINARY_Files(outputPath, this);
                    }
                    // In 'channels' mode (compared case-insensitively) the parsed cable digital
                    // and IP lists replace the lists that are saved. In any other mode, cable
                    // digital channels are merged and the IP list is left as it is.
                    if (StaticMembers.IPGType.ToLower(CultureInfo.InvariantCulture) == "channels")
                    {
                        // Clearing first means every cable digital channel previously in the list
                        // is dropped, not only those that match a parsed channel.
                        List_CableDigital_ATSC_UI.Clear();
                        List_CableDigital_ATSC_UI.AddRange(LstChannelMap_CableDigital_ATSC_UI);

                        list_for_ui_CableIPChannelsATSC.Clear();
                        list_for_ui_CableIPChannelsATSC.AddRange(LstChannelMap_CableIP_ATSC_UI);
                    }
                    else
                    {
                        // Merge: for each parsed channel, the first existing cable digital channel
                        // with the same program number and PTC is removed, and then all parsed
                        // channels are appended. Example: existing (program 3, PTC 30) and
                        // (program 4, PTC 31) plus parsed (program 3, PTC 30) leave (4, 31)
                        // followed by the parsed (3, 30).
                        for (int i = 0; i < LstChannelMap_CableDigital_ATSC_UI.Count(); i++)
                        {
                            TTDigitalMemoryItemATSC fetchData = LstChannelMap_CableDigital_ATSC_UI[i];

                            if (List_CableDigital_ATSC_UI.Any(d => d.t_programNumber == fetchData.t_programNumber && d.t_ptc == fetchData.t_ptc))
                            {
                                TTDigitalMemoryItemATSC DeleteData = List_CableDigital_ATSC_UI.First(d => d.t_programNumber == fetchData.t_programNumber && d.t_ptc == fetchData.t_ptc);

                                List_CableDigital_ATSC_UI.Remove(DeleteData);
                            }
                        }
                        List_CableDigital_ATSC_UI.AddRange(LstChannelMap_CableDigital_ATSC_UI);
                    }
                }

                // bEPG triggers the same EPG output as the block above. When SaveIPG has set both
                // flags, the EPG files are produced twice.
                if (bEPG)
                {
                    if ((StaticMembers.Year.ToString() == "2014" || StaticMembers.Year.ToString() == "2015" || StaticMembers.Year.ToString() == "2016") || StaticMembers.Year.ToString() == "2017")
                    {
                        HotelBackendTool.BLL.Formatter.EPGFormatter.Save_EPGTOBINARY_FilesXMLFile(outputPath, this);

                    }
                    else
                    {
                        HotelBackendTool.BLL.Formatter.EPGFormatter.Save_EPGTOBINARY_FilesXMLFile(outputPath, this);

                        HotelBackendTool.BLL.Formatter.EPGFormatter.Save_EPGTOBINARY_Files(outputPath, this);
                    }
                }
                #endregion

                #region Save ATSC channel list files

                // Each save writes the plain, _Public and _Roomtype3 files for the room types
                // found in roomTypeList. A false return, for example a list longer than
                // MAX_PROGRAM_COUNT, is turned into a TVAppException naming the file, which the
                // catch below then reports as ER_UNKNOWN.
                bRet = Save_AirAnalog(outputPath, true);
                if (!bRet)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirA);
                }

                bRet = Save_AirDigital(outputPath, true);
                if (!bRet)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirD);
                }

                bRet = Save_AirAnalog(outputPath, false);
                if (!bRet)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_CableA);
                }

                bRet = Save_AirDigital(outputPath, false);
                if (!bRet)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_CableD);
                }

                // External source maps are written separately for the air and cable type codes
                // taken from the year dictionary.
                bRet = SaveFile_ExternalMemory(outputPath, ((byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"))).GetHashCode());
                if (!bRet)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirE);
                }

                bRet = SaveFile_ExternalMemory(outputPath, ((byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"))).GetHashCode());
                if (!bRet)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_CableE);
                }

                // The product clone id file is written only for non-IPG saves, the same saves that
                // copy the base clone folder above.
                if (!bIPG)
                {
                    //Save ProductID
                    bRet = SaveFile_ProductCloneID(outputPath);
                    if (!bRet)
                    {
                        throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_ProductID);
                    }
                }
                // map-CableI is rewritten from list_for_ui_CableIPChannelsATSC, or deleted when
                // that list is empty.
                bRet = SaveATSCIPChannels(outputPath);
                if (!bRet)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_IPCHANNEL);
                }

                // HotelCh follows the year: 66-byte records for 2016 and 116-byte records from
                // 2017. Earlier years leave any copied HotelCh untouched. bRet from these calls is
                // not checked before returning.
                if (Convert.ToInt16(StaticMembers.Year) == 2016)
                {
                    //Save HotelCh
                    bRet = Save_HotelCh2016(outputPath);
                }
                else if (Convert.ToInt16(StaticMembers.Year) >= 2017)
                {
                    bRet = Save_HotelCh2017(outputPath);
                }

                #endregion

            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            // Reached only when no step above threw, so true here means every channel file was
            // written.
            return true;
        }
        #region Channel Genre 

        /// <summary>
        /// Keeps only the schedule lists whose channel appears in the cable digital list, comparing
        /// the first entry's ChannelId_Show with channel_id_Map as invariant-culture strings. Empty
        /// schedule lists are dropped because they have no first entry to compare. The filtered
        /// list replaces list_Program_data, and any failure is reported as ER_ARGUMENTS.
        /// </summary>
        private void UpdateRoviEPGAsPerChannel()
        {
            List<List<Program_data>> list_Program_data1 = new List<List<Program_data>>();

            try
            {
                #region Loop through all EPG channels to check whether there are EPG schedules added for that channel

                int chnlCount = 0;
                while (chnlCount < list_Program_data.Count)
                {
                    if (list_Program_data[chnlCount].Count == 0)
                    {
                        //No schedules added for the channel
                    }
                    else
                    {
                        if (List_CableDigital_ATSC_UI.Any(d => d.channel_id_Map.ToString(CultureInfo.InvariantCulture) == list_Program_data[chnlCount][0].ChannelId_Show.ToString(CultureInfo.InvariantCulture)))
                        {
                            //Schedules available for the channel, add the schedules to the new list
                            list_Program_data1.Add(list_Program_data[chnlCount]);
                        }
                    }
                    //Next channel
                    chnlCount++;
                }
                #endregion

                // Clearing before reassigning empties the old list object as well, so any other
                // holder of that reference sees it empty rather than stale.
                list_Program_data.Clear();
                list_Program_data = list_Program_data1;
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_ARGUMENTS);
            }
        }
        #endregion

        /// <summary>
        /// Reloads all channel maps from a clone folder. It rebuilds the PTC tables and empties
        /// every UI list, then reads each file that exists in three room-type passes (plain,
        /// _Public, _Roomtype3). In each pass rcount tells the loaders which name to open and which
        /// RoomType to stamp. External source and IP files come last. A missing file is skipped,
        /// and a loader returning false becomes a file-specific TVAppException. The result is that
        /// of the last loader run, or false when no file was present.
        /// </summary>
        public override bool Load_Channel_Files(string sPath)
        {
            bool bIsChannelListLoaded = false;

            SetStructSize();
            Load_DafaultPTCFreq();
            List_AirAnalog_ATSC_UI.Clear();
            List_CableAnalog_ATSC_UI.Clear();
            List_AirDigital_ATSC_UI.Clear();
            List_CableDigital_ATSC_UI.Clear();
            list_for_ui_CableEx.Clear();
            list_for_ui_AirEx.Clear();
            list_for_ui_CableIPChannelsATSC.Clear();

            #region Common channel lists
            // Plain file names in this pass; records are tagged with EEPGROOMTYPE.DEFAULT.
            rcount = (int)EEPGROOMTYPE.DEFAULT;

            if (File.Exists(sPath + @"/map-AirD"))
            {
                bIsChannelListLoaded = LoadFile_AirDigital(sPath, true);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AIRD);
                }
            }
            if (File.Exists(sPath + @"/map-CableD"))
            {
                bIsChannelListLoaded = LoadFile_AirDigital(sPath, false);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CABLED);
                }
            }
            if (File.Exists(sPath + @"/map-AirA"))
            {
                bIsChannelListLoaded = LoadFile_AirAnalog(sPath, true);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AIRA);
                }
            }
            if (File.Exists(sPath + @"/map-CableA"))
            {
                bIsChannelListLoaded = LoadFile_AirAnalog(sPath, false);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CABLEA);
                }
            }
            #endregion

            #region Common channel lists roomtype1
            // Same loaders as above; with rcount set to COMMON they open the _Public files and tag
            // those records COMMON.
            rcount = (int)EEPGROOMTYPE.COMMON;

            if (File.Exists(sPath + @"/map-AirD_Public"))
            {
                bIsChannelListLoaded = LoadFile_AirDigital(sPath, true);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_AirD_Public);
                }
            }
            if (File.Exists(sPath + @"/map-CableD_Public"))
            {
                bIsChannelListLoaded = LoadFile_AirDigital(sPath, false);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CableD_Public);
                }
            }
            if (File.Exists(sPath + @"/map-AirA_Public"))
            {
                bIsChannelListLoaded = LoadFile_AirAnalog(sPath, true);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AirA_Public);
                }
            }
            if (File.Exists(sPath + @"/map-CableA_Public"))
            {
                bIsChannelListLoaded = LoadFile_AirAnalog(sPath, false);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CableA_Public);
                }
            }
            #endregion

            #region Common channel lists roomtype3
            // Same pattern for the _Roomtype3 files, tagged ROOMTYPE3.
            rcount = (int)EEPGROOMTYPE.ROOMTYPE3;

            if (File.Exists(sPath + @"/map-AirD_Roomtype3"))
            {
                bIsChannelListLoaded = LoadFile_AirDigital(sPath, true);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AirD_Roomtype3);
                }
            }
            if (File.Exists(sPath + @"/map-CableD_Roomtype3"))
            {
                bIsChannelListLoaded = LoadFile_AirDigital(sPath, false);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CableD_Roomtype3);
                }
            }
            if (File.Exists(sPath + @"/map-AirA_Roomtype3"))
            {
                bIsChannelListLoaded = LoadFile_AirAnalog(sPath, true);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AirA_Roomtype3);
                }
            }
            if (File.Exists(sPath + @"/map-CableA_Roomtype3"))
            {
                bIsChannelListLoaded = LoadFile_AirAnalog(sPath, false);
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CableA_Roomtype3);
                }
            }
            #endregion

            #region External memory files
            // External source maps are read with rcount reset to 0.
            rcount = 0;
            if (File.Exists(sPath + @"/map-AirE"))
            {
                bIsChannelListLoaded = LoadFile_ExternalMemory(sPath, ((byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"))).GetHashCode());
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_map_AirE);
                }
            }
            if (File.Exists(sPath + @"/map-CableE"))
            {
                bIsChannelListLoaded = LoadFile_ExternalMemory(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"));
                if (!bIsChannelListLoaded)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CABLEE);
                }
            }
            #endregion
            // LoadATSCIPChannels reports errors by returning false instead of throwing, so this
            // check is where a failed IP file read becomes an exception.
            if (File.Exists(sPath + @"/map-CableI"))
            {
                bIsChannelListLoaded = LoadATSCIPChannels(sPath);
                if (!bIsChannelListLoaded)
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_IPCHANNEL);
            }
            // The value only reflects the last file that was loaded, because each successful load
            // overwrites it; earlier failures would already have thrown.
            return bIsChannelListLoaded;
        }
        #region Digital

        /// <summary>
        /// Loads .\\map-AirD
        /// Loads .\\map-CableD
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="bIsAir"></param>
        /// <returns></returns>
        private bool LoadFile_AirDigital(string sPath, bool bIsAir)
        {
            // Returns false without reading when sSeries is 2010. Any other series uses the 2011
            // record layout.
            bool bRet = false;

            if (sSeries == "2010")
            {
            }
            else
            {
                bRet = LoadFile_AirDigital_2011(sPath, bIsAir);
            }
            return bRet;
        }
        /// <summary>
        /// Decodes the 112-byte digital records of map-AirD or map-CableD, or their room-type
        /// variants chosen from rcount, and appends the valid ones to the air or cable list.
        /// Multi-byte fields are little-endian. The name is 25 UTF-16 characters stored high byte
        /// first. A record is kept only if t_exist is set, its CRC matches, its PTC is non-zero and
        /// t_eliminate is 0. Every kept record gets RoomType = rcount. Errors surface as
        /// ER_UNKNOWN; otherwise the result is true, even for an empty file.
        /// </summary>
        private bool LoadFile_AirDigital_2011(string sPath, bool bIsAir)
        {
            FileStream datafillVariable = null;

            // Starts from the air plain name; the air branch below only changes it for the COMMON
            // and ROOMTYPE3 room types.
            string filepath = @"/map-AirD";

            if (bIsAir)
            {
                if (rcount == (int)EEPGROOMTYPE.COMMON)
                {
                    filepath = @"/map-AirD_Public";
                }
                else if (rcount == (int)EEPGROOMTYPE.ROOMTYPE3)
                {
                    filepath = @"/map-AirD_Roomtype3";
                }
                else
                {
                }
            }
            else
            {
                filepath = @"/map-CableD";
                if (rcount == (int)EEPGROOMTYPE.COMMON)
                {
                    filepath = @"/map-CableD_Public";
                }
                else if (rcount == (int)EEPGROOMTYPE.ROOMTYPE3)
                {
                    filepath = @"/map-CableD_Roomtype3";
                }
                else
                {
                }
            }

            try
            {
                // FileMode.Open throws if the file has gone since the caller's File.Exists check,
                // and that surfaces as ER_UNKNOWN.
                datafillVariable = new FileStream(sPath + filepath, FileMode.Open, FileAccess.Read);
                TTDigitalMemoryItemATSC atvChannelInfo = new TTDigitalMemoryItemATSC();
                // One record-sized buffer is reused for every record; the field offsets below add
                // up to exactly uiTTDigitalMemoryItemATSCSize (112).
                byte[] readBuf = new byte[uiTTDigitalMemoryItemATSCSize];

                ushort bufferfillvariable;
                ushort uiOffset = 0;
                // Length stays non-zero for a non-empty file, so the loop really ends at the first
                // short read. A trailing partial record is ignored, and an empty file adds
                // nothing.
                while (datafillVariable.Length != 0)
                {
                    bufferfillvariable = 0;
                    int cnt = datafillVariable.Read(readBuf, 0, uiTTDigitalMemoryItemATSCSize);
                    if (cnt < uiTTDigitalMemoryItemATSCSize)
                        break;
                    // Little-endian 16-bit read: bytes 0x34 then 0x12 give 0x1234 (4660).
                    atvChannelInfo.t_majorNumber = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    atvChannelInfo.t_minorNumber = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    // 65534 in the file means no minor number and becomes 0 in memory.
                    // Save_AirDigital_2011 turns 0 back into 65534, so the value survives a load
                    // and save.
                    if (atvChannelInfo.t_minorNumber == 65534)
                    {
                        atvChannelInfo.t_minorNumber = 0;
                    }
                    atvChannelInfo.t_videoPid = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    atvChannelInfo.t_pcr = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    atvChannelInfo.t_exist = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_eliminate = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_remember = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_antenna = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_type = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_modulationMode = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_hidden = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_hotelProgramType = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_programNumber = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    atvChannelInfo.t_locked = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_hotelBank = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_ptc = readBuf[bufferfillvariable];
                    // Frequency comes from FrequencyAtPTC, which reads only the air PTC table, for
                    // cable records as well.
                    atvChannelInfo.t_frequency = GetPTCatFrequency(atvChannelInfo.t_ptc);
                    bufferfillvariable += 1;
                    atvChannelInfo.t_hideGuide = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_definedResolution = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_serviceType = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_horizontalRes = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    atvChannelInfo.t_verticalRes = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;

                    // The file stores the name as big-endian UTF-16, so each byte pair is swapped
                    // before Encoding.Unicode decodes it. Example: stored 0x00 0x41 becomes 0x41
                    // 0x00, the character A. Unused space decodes to NUL characters, which
                    // UpdateATSCLists trims for display.
                    byte[] temp = new byte[50];

                    for (ushort j = 0; j < 50; j += 2)
                    {
                        temp[j] = (byte)readBuf[bufferfillvariable + j + 1];
                        temp[j + 1] = (byte)readBuf[bufferfillvariable + j];
                    }
                    char[] arrString = Encoding.Unicode.GetChars(temp);
                    string strTitle = new string(arrString);

                    atvChannelInfo.t_channelName = strTitle;
                    bufferfillvariable += 50;
                    atvChannelInfo.t_sourceId = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    //TransportStreamID is 4 bytes in size
                    atvChannelInfo.t_transportStreamId = (readBuf[bufferfillvariable + 3] & 0xFF) << 24 | (readBuf[bufferfillvariable + 2] & 0xFF) << 16 | (readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable];
                    bufferfillvariable += 4;

                    //Favorites order
                    byte tmpfav0 = 0x00;
                    byte tmpfav1 = 0x00;
                    byte tmpfav2 = 0x00;
                    // Each favorites slot is 4 bytes wide, but only its low byte is read. Slots 0
                    // to 2 are stored only for channels with a non-zero major number, while slots
                    // 3 and 4 are stored for every channel.
                    atvChannelInfo.t_favoritesOrder = new int[5];

                    if (atvChannelInfo.t_majorNumber != 0)//Bank 1:Fav 0
                        atvChannelInfo.t_favoritesOrder[0] = readBuf[bufferfillvariable];
                    if (readBuf[bufferfillvariable] != 0x00)
                    {
                        tmpfav0 = 0x01;
                    }
                    bufferfillvariable += 4;

                    if (atvChannelInfo.t_majorNumber != 0)//Bank 2:Fav 1
                        atvChannelInfo.t_favoritesOrder[1] = readBuf[bufferfillvariable];
                    if (readBuf[bufferfillvariable] != 0x00)
                    {
                        tmpfav1 = 0x01;
                    }
                    bufferfillvariable += 4;

                    if (atvChannelInfo.t_majorNumber != 0)//Bank 3:Fav 2
                        atvChannelInfo.t_favoritesOrder[2] = readBuf[bufferfillvariable];
                    if (readBuf[bufferfillvariable] != 0x00)
                    {
                        tmpfav2 = 0x01;
                    }
                    // The three non-zero slot flags are packed into bits 2, 1 and 0, but the next
                    // line overwrites the result with t_hotelBank. In memory t_favorite therefore
                    // carries the bank byte, which UpdateATSCLists splits into bank1 to bank3 and
                    // the saver writes back as t_hotelBank.
                    atvChannelInfo.t_favorite = (byte)((tmpfav0 << 2) | (tmpfav1 << 1) | (tmpfav2));
                    atvChannelInfo.t_favorite = atvChannelInfo.t_hotelBank;
                    bufferfillvariable += 4;

                    atvChannelInfo.t_favoritesOrder[3] = readBuf[bufferfillvariable];
                    bufferfillvariable += 4;

                    atvChannelInfo.t_favoritesOrder[4] = readBuf[bufferfillvariable];
                    bufferfillvariable += 4;

                    atvChannelInfo.t_videoEncodeType = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_flag3DChannel = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_subVideoPid = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    atvChannelInfo.t_refreshRate = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    //Need to convert the value to char type before deciding
                    atvChannelInfo.t_rememberedbySI = Convert.ToChar(readBuf[bufferfillvariable]);
                    bufferfillvariable += 1;
                    atvChannelInfo.t_crc = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;

                    // RoomType is stamped from rcount, which Load_Channel_Files and
                    // Load_Default_Channel_List set before calling.
                    atvChannelInfo.RoomType = rcount;

                    // Records with t_exist 0 are skipped. This includes the zero padding the
                    // savers write after the last real record.
                    if (atvChannelInfo.t_exist == 0)
                    {

                    }
                    else
                    {
                        // A record whose computed CRC differs from the stored byte is dropped
                        // without any error being reported.
                        byte crcValue = CalculateCRC(readBuf, uiTTDigitalMemoryItemATSCSize);
                        if (crcValue != atvChannelInfo.t_crc)
                        {
                        }
                        else
                        {
                            // 65535 in the program number field is stored in memory as 0.
                            if (atvChannelInfo.t_programNumber == 65535)
                            {
                                atvChannelInfo.t_programNumber = 0;
                            }
                            if (bIsAir)
                            {
                                if (atvChannelInfo.t_ptc != 0 && atvChannelInfo.t_eliminate == 0)
                                {
                                    List_AirDigital_ATSC_UI.Add(atvChannelInfo);
                                }
                            }
                            else
                            {
                                if (atvChannelInfo.t_ptc != 0 && atvChannelInfo.t_eliminate == 0)
                                {
                                    List_CableDigital_ATSC_UI.Add(atvChannelInfo);
                                }
                            }
                        }
                    }
                    uiOffset += uiTTDigitalMemoryItemATSCSize;
                }
                // The finally block closes the stream again on every path, errors included.
                datafillVariable.Close();

            }
            catch (NullReferenceException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            finally
            {
                if (datafillVariable != null)
                {
                    datafillVariable.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// Writes nothing and returns false when sSeries is 2010, which Save_Channel_Files turns
        /// into a write-failed exception. Any other series uses the 2011 layout.
        /// </summary>
        private bool Save_AirDigital(string sPath, bool bIsAir)
        {
            bool bRet = false;

            if (sSeries == "2010")
            {
            }
            else
            {
                bRet = Save_AirDigital_2011(sPath, bIsAir);
            }
            return bRet;
        }

        /// <summary>
        /// For each room type in roomTypeList, rewrites one file (plain, _Public or _Roomtype3)
        /// from the air or cable digital list, encoding only channels whose RoomType equals that
        /// room type. It then pads the file with zeros to record size times MAX_PROGRAM_COUNT.
        /// Several fields are normalised on the way out: antenna and type code by list, minor 0 as
        /// 65534, bank from favorite, every favorites slot -1, and a fresh CRC.
        /// </summary>
        private bool Save_AirDigital_2011(string sPath, bool bIsAir)
        {
            foreach (int rc in roomTypeList)
            {
                string filepath = "";
                ushort nListCount = 0;

                if (bIsAir)
                {
                    if (rc == (int)EEPGROOMTYPE.DEFAULT)
                    {
                        filepath = @"/map-AirD";
                    }
                    else if (rc == (int)EEPGROOMTYPE.COMMON)
                    {
                        filepath = @"/map-AirD_Public";
                    }
                    else if (rc == (int)EEPGROOMTYPE.ROOMTYPE3)
                    {
                        filepath = @"/map-AirD_Roomtype3";
                    }
                    else
                    {
                        // A room type other than the three known ones produces no file and is not
                        // an error.
                        continue;
                    }
                    // The count is the whole list, not just this room type, so the
                    // MAX_PROGRAM_COUNT check applies to all channels of this antenna type
                    // together.
                    nListCount = (ushort)List_AirDigital_ATSC_UI.Count;
                }
                else
                {
                    if (rc == (int)EEPGROOMTYPE.DEFAULT)
                    {
                        filepath = @"/map-CableD";
                    }
                    else if (rc == (int)EEPGROOMTYPE.COMMON)
                    {
                        filepath = @"/map-CableD_Public";
                    }
                    else if (rc == (int)EEPGROOMTYPE.ROOMTYPE3)
                    {
                        filepath = @"/map-CableD_Roomtype3";
                    }
                    else
                    {
                        continue;
                    }
                    nListCount = (ushort)List_CableDigital_ATSC_UI.Count;

                }

                FileStream datafillVariable = null;
                try
                {
                    // OpenOrCreate followed by SetLength(0) discards the old contents, so a
                    // shorter list leaves no stale records behind.
                    datafillVariable = new FileStream(sPath + filepath, FileMode.OpenOrCreate);
                    // Returning false here leaves closing to the finally block. The caller treats
                    // false as a write failure for the named file.
                    if ((!datafillVariable.CanWrite) || nListCount > MAX_PROGRAM_COUNT)
                    {
                        Console.WriteLine(@"File Operation: Write Failed in map-AirD " + "\n");
                        return false;
                    }
                    datafillVariable.SetLength(0);
                    TTDigitalMemoryItemATSC updateList;
                    ushort bufferfillvariable = 0;

                    uint remainsize;

                    for (ushort i = 0; i < nListCount; i++)
                    {
                        byte[] buf = new byte[uiTTDigitalMemoryItemATSCSize];
                        bufferfillvariable = 0;
                        if (bIsAir)
                        {
                            updateList = List_AirDigital_ATSC_UI[i];
                            // Antenna is forced from the list the channel came from: 0 for air, 1
                            // for cable.
                            updateList.t_antenna = 0;
                        }
                        else
                        {
                            updateList = List_CableDigital_ATSC_UI[i];
                            updateList.t_antenna = 1;
                        }
                        // Channels of other room types are skipped here and written in their own
                        // pass of the outer loop.
                        if (rc != updateList.RoomType)
                        {
                            continue;
                        }

                        // 0 is written as 65534, the no-minor value that LoadFile_AirDigital_2011
                        // maps back to 0.
                        if (updateList.t_minorNumber == 0)
                        {
                            updateList.t_minorNumber = 65534;
                        }
                        if (bIsAir)
                        {
                            updateList.t_type = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV");
                        }
                        else
                        {
                            updateList.t_type = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV");
                        }

                        // Low byte first: a major number of 0x1234 is stored as 0x34, 0x12.
                        buf[bufferfillvariable] = (byte)(updateList.t_majorNumber & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_majorNumber & 0xFF00) >> 8);
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = (byte)(updateList.t_minorNumber & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_minorNumber & 0xFF00) >> 8);
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = (byte)(updateList.t_videoPid & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_videoPid & 0xFF00) >> 8);
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = (byte)(updateList.t_pcr & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_pcr & 0xFF00) >> 8);
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_exist;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_eliminate;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_remember;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_antenna;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_type;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_modulationMode;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_hidden;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_hotelProgramType;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = (byte)(updateList.t_programNumber & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_programNumber & 0xFF00) >> 8);
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_locked;
                        bufferfillvariable += 1;

                        // In memory t_favorite holds the bank byte, so it is copied back into
                        // t_hotelBank before that byte is written.
                        updateList.t_hotelBank = updateList.t_favorite;
                        buf[bufferfillvariable] = updateList.t_hotelBank;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_ptc;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_hideGuide;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_definedResolution;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = updateList.t_serviceType;
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = (byte)(updateList.t_horizontalRes & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_horizontalRes & 0xFF00) >> 8);
                        bufferfillvariable += 1;

                        buf[bufferfillvariable] = (byte)(updateList.t_verticalRes & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_verticalRes & 0xFF00) >> 8);
                        bufferfillvariable += 1;

                        // Encoding.Unicode yields little-endian pairs. Swapping each pair stores
                        // big-endian UTF-16 in the 50-byte field, at most 25 characters. Example:
                        // 'A' comes out of GetBytes as 0x41 0x00 and is stored as 0x00 0x41. A
                        // longer name is cut at 50 bytes.
                        byte[] temp = System.Text.Encoding.Unicode.GetBytes(updateList.t_channelName);
                        for (ushort j = 0; (j < temp.Length) && (j < 50); j += 2)
                        {
                            buf[bufferfillvariable + j] = (byte)temp[j + 1];
                            buf[bufferfillvariable + j + 1] = (byte)temp[j];
                        }
                        // Zero-fills the rest of the name field when the encoded name is shorter
                        // than 50 bytes. For longer names the bound is negative and the loop does
                        // not run.
                        for (ushort j = 0; j < (50 - temp.Length); j++)
                        {
                            buf[bufferfillvariable + temp.Length + j] = 0x00;
                        }
                        bufferfillvariable += 50;

                        buf[bufferfillvariable] = (byte)(updateList.t_sourceId & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_sourceId & 0xFF00) >> 8);
                        bufferfillvariable += 1;

                        // Transport stream id is written as four little-endian bytes, so -1
                        // becomes FF FF FF FF.
                        buf[bufferfillvariable] = (byte)(updateList.t_transportStreamId & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_transportStreamId & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_transportStreamId & 0x00FF0000) >> 16);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_transportStreamId & 0xFF000000) >> 24);
                        bufferfillvariable += 1;

                        //Favorites order
                        for (int j = 0; j < 5; j++)
                        {
                            // Every favorites order slot is set to -1 before writing, so each is
                            // stored as four 0xFF bytes whatever value was loaded.
                            updateList.t_favoritesOrder[j] = -1;
                            buf[bufferfillvariable] = (byte)(updateList.t_favoritesOrder[j] & 0xFF);
                            bufferfillvariable += 1;
                            buf[bufferfillvariable] = (byte)((updateList.t_favoritesOrder[j] & 0xFF00) >> 8);
                            bufferfillvariable += 1;
                            buf[bufferfillvariable] = (byte)((updateList.t_favoritesOrder[j] & 0xFF0000) >> 16);
                            bufferfillvariable += 1;
                            buf[bufferfillvariable] = (byte)((updateList.t_favoritesOrder[j] & 0xFF000000) >> 24);
                            bufferfillvariable += 1;
                        }

                        buf[bufferfillvariable] = updateList.t_videoEncodeType;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_flag3DChannel;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)(updateList.t_subVideoPid & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_subVideoPid & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)(updateList.t_refreshRate & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_refreshRate & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)updateList.t_rememberedbySI;
                        bufferfillvariable += 1;
                        // The CRC is computed while the CRC byte of the fresh buffer is still
                        // zero, and is then stored as the record's last byte.
                        updateList.t_crc = CalculateCRC(buf, uiTTDigitalMemoryItemATSCSize);
                        buf[bufferfillvariable] = updateList.t_crc;
                        bufferfillvariable += 1;

                        // A record is written only if the offsets above add up to the record size,
                        // so a layout that no longer matches uiTTDigitalMemoryItemATSCSize writes
                        // nothing.
                        if (bufferfillvariable == uiTTDigitalMemoryItemATSCSize)
                        {
                            datafillVariable.Write(buf, 0, uiTTDigitalMemoryItemATSCSize);
                        }
                    }
                    // Pads the file with zero bytes up to MAX_PROGRAM_COUNT records; these have
                    // t_exist 0 and are skipped on load. Example: after 3 records of 112 bytes
                    // (336 bytes), 112 * MAX_PROGRAM_COUNT - 336 zero bytes follow.
                    remainsize = (uint)((uiTTDigitalMemoryItemATSCSize * MAX_PROGRAM_COUNT) - datafillVariable.Length);
                    if (remainsize != 0)
                    {
                        byte[] buf = new byte[(int)remainsize];
                        datafillVariable.Write(buf, 0, (int)remainsize);
                    }
                }
                catch (NullReferenceException)
                {
                    throw new TVAppException(ErrorCodes.ER_UNKNOWN);
                }
                catch (Exception)
                {
                    throw new TVAppException(ErrorCodes.ER_UNKNOWN);
                }
                finally
                {
                    if (datafillVariable != null)
                    {
                        datafillVariable.Close();

                        datafillVariable.Dispose();
                    }
                }
            }
            // Reached once every room-type file for this antenna type has been written.
            return true;
        }
        #endregion
        #region Analog

        /// <summary>
        /// Same dispatch as LoadFile_AirDigital: sSeries 2010 returns false, and anything else uses
        /// the 2011 analog layout.
        /// </summary>
        private bool LoadFile_AirAnalog(string sPath, bool bIsAir)
        {
            bool bRet = false;

            if (sSeries == "2010")
            {
            }
            else
            {
                bRet = LoadFile_AirAnalog_2011(sPath, bIsAir);
            }
            return bRet;
        }

        /// <summary>
        /// Decodes the 52-byte analog records of map-AirA or map-CableA, or their room-type
        /// variants chosen from rcount, into the air or cable analog list. The name is 12
        /// single-byte characters and multi-byte fields are little-endian. A record is kept only if
        /// t_exist is set, its PTC is non-zero and its CRC matches. Program number and frequency
        /// are set to zero for every analog entry, and RoomType comes from rcount.
        /// </summary>
        private bool LoadFile_AirAnalog_2011(string sPath, bool bIsAir)
        {
            FileStream datafillVariable = null;

            string filepath;

            if (bIsAir)
            {
                filepath = @"/map-AirA";
                if (rcount == (int)EEPGROOMTYPE.COMMON)
                {
                    filepath = @"/map-AirA_Public";
                }
                else if (rcount == (int)EEPGROOMTYPE.ROOMTYPE3)
                {
                    filepath = @"/map-AirA_Roomtype3";
                }
                else
                {
                }
            }
            else
            {
                filepath = @"/map-CableA";
                if (rcount == (int)EEPGROOMTYPE.COMMON)
                {
                    filepath = @"/map-CableA_Public";
                }
                else if (rcount == (int)EEPGROOMTYPE.ROOMTYPE3)
                {
                    filepath = @"/map-CableA_Roomtype3";
                }
                else
                {
                }
            }

            try
            {
                // FileMode.Open throws if the file is missing, which surfaces as ER_UNKNOWN
                // through the catch blocks below.
                datafillVariable = new FileStream(sPath + filepath, FileMode.Open, FileAccess.Read);
                TTAnalogMemoryItemATSC atvChannelInfo = new TTAnalogMemoryItemATSC();
                byte[] readBuf = new byte[uiTTAnalogMemoryItemATSCSize];

                ushort bufferfillvariable;
                ushort uiOffset = 0;
                while (datafillVariable.Length != 0)
                {
                    bufferfillvariable = 0;
                    int cnt = datafillVariable.Read(readBuf, 0, uiTTAnalogMemoryItemATSCSize);
                    if (cnt < uiTTAnalogMemoryItemATSCSize)
                        break;
                    // Field order differs from the digital layout: single-byte flags come first,
                    // PTC is byte 7, the major number is at bytes 8-9 and the name length at
                    // 10-11.
                    atvChannelInfo.t_exist = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_remember = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_eliminate = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_antenna = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_type = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_modulationMode = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_locked = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_ptc = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_majorNumber = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    atvChannelInfo.t_length = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;

                    // Each of the 12 bytes becomes one char directly, so trailing zero bytes stay
                    // in the string as NUL characters until UpdateATSCLists trims them.
                    char[] arrString = new char[12];

                    for (ushort j = 0; j < 12; j++)
                    {
                        arrString[j] = Convert.ToChar(readBuf[bufferfillvariable + j]);
                    }
                    string strTitle = new string(arrString, 0, 12);
                    atvChannelInfo.t_channelName = strTitle;
                    bufferfillvariable += 12;
                    //Favorites order
                    byte tmpfav0 = 0x00;
                    byte tmpfav1 = 0x00;
                    byte tmpfav2 = 0x00;
                    // Unlike the digital reader, slots 0 to 2 are read whatever the major number
                    // is. Only the low byte of each 4-byte slot is used.
                    atvChannelInfo.t_favoritesOrder = new int[5];

                    atvChannelInfo.t_favoritesOrder[0] = readBuf[bufferfillvariable];
                    if (readBuf[bufferfillvariable] != 0x00)
                    {
                        tmpfav0 = 0x01;
                    }
                    bufferfillvariable += 4;

                    atvChannelInfo.t_favoritesOrder[1] = readBuf[bufferfillvariable];
                    if (readBuf[bufferfillvariable] != 0x00)
                    {
                        tmpfav1 = 0x01;
                    }
                    bufferfillvariable += 4;

                    atvChannelInfo.t_favoritesOrder[2] = readBuf[bufferfillvariable];
                    if (readBuf[bufferfillvariable] != 0x00)
                    {
                        tmpfav2 = 0x01;
                    }
                    // Packs the slot flags into bits 2, 1 and 0, but t_favorite is replaced by
                    // t_hotelBank a few lines below.
                    atvChannelInfo.t_favorite = (byte)((tmpfav0 << 2) | (tmpfav1 << 1) | (tmpfav2));
                    bufferfillvariable += 4;

                    atvChannelInfo.t_favoritesOrder[3] = readBuf[bufferfillvariable];
                    bufferfillvariable += 4;

                    atvChannelInfo.t_favoritesOrder[4] = readBuf[bufferfillvariable];
                    bufferfillvariable += 4;

                    atvChannelInfo.t_dummy_short = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;

                    atvChannelInfo.t_colorSystem = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_soundSystem = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_flagCrossTalkNR = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_hotelBank = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    // As with digital records, t_favorite ends up holding the raw bank byte, which
                    // Save_AirAnalog_2011 writes back into t_hotelBank.
                    atvChannelInfo.t_favorite = atvChannelInfo.t_hotelBank;
                    atvChannelInfo.t_hotelProgramType = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    atvChannelInfo.t_crc = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;

                    atvChannelInfo.RoomType = rcount;

                    // The analog layout has no program number or frequency, so both fields are
                    // cleared in memory.
                    atvChannelInfo.t_programNumber = 0;
                    atvChannelInfo.t_frequency = 0;

                    // t_exist 0 marks an empty slot, such as the zero padding written after the
                    // last saved record.
                    if (atvChannelInfo.t_exist == 0)
                    {

                    }
                    else
                    {
                        byte crcValue = CalculateCRC(readBuf, uiTTAnalogMemoryItemATSCSize);
                        // PTC 0 is rejected before the CRC comparison; only records with a
                        // non-zero PTC and a matching CRC are added.
                        if (atvChannelInfo.t_ptc != 0)
                        {
                            if (crcValue != atvChannelInfo.t_crc)
                            {
                            }
                            else
                            {
                                if (bIsAir)
                                {
                                    List_AirAnalog_ATSC_UI.Add(atvChannelInfo);
                                }
                                else
                                {
                                    List_CableAnalog_ATSC_UI.Add(atvChannelInfo);
                                }
                            }
                        }
                    }

                    uiOffset += uiTTAnalogMemoryItemATSCSize;
                }
            }
            catch (NullReferenceException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            finally
            {
                if (datafillVariable != null)
                {
                    datafillVariable.Close();

                    datafillVariable.Dispose();
                }
            }
            return true;
        }


        /// <summary>
        /// Same dispatch as Save_AirDigital: sSeries 2010 writes nothing and returns false, and
        /// anything else uses the 2011 analog writer.
        /// </summary>
        private bool Save_AirAnalog(string sPath, bool bIsAir)
        {
            bool bRet = false;

            if (sSeries == "2010")
            {
            }
            else
            {
                bRet = Save_AirAnalog_2011(sPath, bIsAir);
            }
            return bRet;
        }


        /// <summary>
        /// Analog counterpart of Save_AirDigital_2011. It writes one file per known room type in
        /// roomTypeList, containing only channels of that room type, padded with zeros to
        /// MAX_PROGRAM_COUNT records. On the way out it sets antenna and type code by list and
        /// recomputes t_length. It also copies t_favorite into t_hotelBank, clears t_favorite,
        /// resets the favorites order to -1 and stores a fresh CRC.
        /// </summary>
        private bool Save_AirAnalog_2011(string sPath, bool bIsAir)
        {
            foreach (int rc in roomTypeList)
            {
                string filepath = "";
                ushort nListCount = 0;

                if (bIsAir)
                {
                    if (rc == (int)EEPGROOMTYPE.DEFAULT)
                    {
                        filepath = @"/map-AirA";
                    }
                    else if (rc == (int)EEPGROOMTYPE.COMMON)
                    {
                        filepath = @"/map-AirA_Public";
                    }
                    else if (rc == (int)EEPGROOMTYPE.ROOMTYPE3)
                    {
                        filepath = @"/map-AirA_Roomtype3";
                    }
                    else
                    {
                        continue;
                    }

                    nListCount = (ushort)List_AirAnalog_ATSC_UI.Count;
                }
                else
                {
                    if (rc == (int)EEPGROOMTYPE.DEFAULT)
                    {
                        filepath = @"/map-CableA";
                    }
                    else if (rc == (int)EEPGROOMTYPE.COMMON)
                    {
                        filepath = @"/map-CableA_Public";
                    }
                    else if (rc == (int)EEPGROOMTYPE.ROOMTYPE3)
                    {
                        filepath = @"/map-CableA_Roomtype3";
                    }
                    else
                    {
                        continue;
                    }
                    nListCount = (ushort)List_CableAnalog_ATSC_UI.Count;
                }

                FileStream datafillVariable = null;
                try
                {
                    // OpenOrCreate then SetLength(0) replaces the previous contents, so removed
                    // channels do not survive in the file.
                    datafillVariable = new FileStream(sPath + filepath, FileMode.OpenOrCreate);
                    if ((!datafillVariable.CanWrite) || nListCount > MAX_PROGRAM_COUNT)
                    {
                        Console.WriteLine(@"File Operation: Write Failed in map-AirD " + "\n");
                        return false;
                    }
                    datafillVariable.SetLength(0);
                    TTAnalogMemoryItemATSC updateList;
                    ushort bufferfillvariable = 0;

                    uint remainsize;

                    for (ushort i = 0; i < nListCount; i++)
                    {
                        byte[] buf = new byte[uiTTAnalogMemoryItemATSCSize];
                        bufferfillvariable = 0;
                        if (bIsAir)
                        {
                            updateList = List_AirAnalog_ATSC_UI[i];
                            updateList.t_antenna = 0;
                            // Air analog records get the ATV type code and cable records the CATV
                            // code for the current year; antenna is 0 for air and 1 for cable.
                            updateList.t_type = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV");
                        }
                        else
                        {
                            updateList = List_CableAnalog_ATSC_UI[i];
                            updateList.t_antenna = 1;
                            updateList.t_type = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV");
                        }
                        if (rc != updateList.RoomType)
                        {
                            continue;
                        }

                        buf[bufferfillvariable] = updateList.t_exist;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_remember;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_eliminate;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_antenna;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_type;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_modulationMode;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_locked;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_ptc;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)(updateList.t_majorNumber & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_majorNumber & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        // t_length is twice the character count: a 5-character name stores 10,
                        // even though the name field holds one byte per character.
                        updateList.t_length = (ushort)(updateList.t_channelName.Length * 2);
                        buf[bufferfillvariable] = (byte)(updateList.t_length & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_length & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        // Each character is cast to a byte, keeping only its low 8 bits, and at
                        // most 12 are written. The next loop zero-fills the rest when the name is
                        // shorter than 12.
                        for (ushort j = 0; (j < updateList.t_channelName.Length) && (j < 12); j++)
                        {
                            buf[bufferfillvariable + j] = (byte)updateList.t_channelName[j];
                        }
                        for (ushort j = 0; j < (12 - updateList.t_channelName.Length); j++)
                        {
                            buf[bufferfillvariable + updateList.t_channelName.Length + j] = 0x00;
                        }
                        bufferfillvariable += 12;

                        // The bank byte moves from t_favorite into t_hotelBank for writing, and
                        // t_favorite is zeroed on updateList.
                        updateList.t_hotelBank = updateList.t_favorite;
                        updateList.t_favorite = 0;

                        //Favorites order
                        for (int j = 0; j < 5; j++)
                        {
                            updateList.t_favoritesOrder[j] = -1;
                            buf[bufferfillvariable] = (byte)(updateList.t_favoritesOrder[j] & 0xFF);
                            bufferfillvariable += 1;
                            buf[bufferfillvariable] = (byte)((updateList.t_favoritesOrder[j] & 0xFF00) >> 8);
                            bufferfillvariable += 1;
                            buf[bufferfillvariable] = (byte)((updateList.t_favoritesOrder[j] & 0xFF0000) >> 16);
                            bufferfillvariable += 1;
                            buf[bufferfillvariable] = (byte)((updateList.t_favoritesOrder[j] & 0xFF000000) >> 24);
                            bufferfillvariable += 1;
                        }

                        buf[bufferfillvariable] = (byte)(updateList.t_dummy_short & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.t_dummy_short & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_colorSystem;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_soundSystem;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_flagCrossTalkNR;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_hotelBank;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = updateList.t_hotelProgramType;
                        bufferfillvariable += 1;
                        // CRC over the record while its last byte is still zero, then stored in
                        // that byte.
                        updateList.t_crc = CalculateCRC(buf, uiTTAnalogMemoryItemATSCSize);
                        buf[bufferfillvariable] = updateList.t_crc;
                        bufferfillvariable += 1;


                        if (bufferfillvariable == uiTTAnalogMemoryItemATSCSize)
                        {
                            datafillVariable.Write(buf, 0, uiTTAnalogMemoryItemATSCSize);
                        }

                    }
                    // Zero padding to MAX_PROGRAM_COUNT analog records; on load these records have
                    // t_exist 0 and are skipped.
                    remainsize = (uint)((uiTTAnalogMemoryItemATSCSize * MAX_PROGRAM_COUNT) - datafillVariable.Length);
                    if (remainsize != 0)
                    {
                        byte[] buf = new byte[(int)remainsize];
                        datafillVariable.Write(buf, 0, (int)remainsize);
                    }
                }
                catch (NullReferenceException)
                {
                    throw new TVAppException(ErrorCodes.ER_UNKNOWN);
                }
                catch (Exception)
                {
                    throw new TVAppException(ErrorCodes.ER_UNKNOWN);
                }
                finally
                {
                    if (datafillVariable != null)
                    {
                        datafillVariable.Close();

                        datafillVariable.Dispose();
                    }
                }
            }

            return true;

        }
        #endregion

        /// <summary>
        /// Appends one breakpoint to the static air PTC table: a starting PTC, the frequency type
        /// and the frequency at that PTC, with dummy and crc left 0. An index of -1 is cast to
        /// ushort and stored as 65535.
        /// </summary>
        private static void AddPtcAir(int index, EFrequency type, double value)
        {
            TTPtcStorageElement element;
            element.ptc = (ushort)index;
            element.freqType = (byte)type.GetHashCode();
            element.freq = (float)value;
            element.dummy = 0x00;
            element.crc = 0x00;
            ParseBinaryFile.file_PTCAir.Add(element);
        }
        /// <summary>
        /// Same as AddPtcAir, but for the static cable PTC table.
        /// </summary>
        private static void AddPtcCable(int index, EFrequency type, double value)
        {
            TTPtcStorageElement element;
            element.ptc = (ushort)index;
            element.freqType = (byte)type.GetHashCode();
            element.freq = (float)value;
            element.dummy = 0x00;
            element.crc = 0x00;
            ParseBinaryFile.file_PTCCable.Add(element);
        }
        /// <summary>
        /// Interpolates a frequency from the air PTC table, treating it as ascending breakpoints
        /// with 6 units per PTC step. It finds the first entry whose PTC exceeds the requested one
        /// and counts on from the entry before it. A PTC below the first entry returns -1, and the
        /// result is 0 if no larger entry is found. The cable table is never consulted. The air
        /// table has to hold at least one entry, or reading element 0 throws.
        /// </summary>
        public static double FrequencyAtPTC(ushort ptc)
        {
            float returnVal = 0f;
            int count = 0;
            bool blIndex = false;
            if (ptc < ParseBinaryFile.file_PTCAir[count].ptc)
            {
                return -1;
            }
            else
            {
                // Walks the breakpoints in order until one above ptc is found. The closing -1
                // entry is stored as 65535, so any smaller PTC stops there at the latest.
                while (ParseBinaryFile.file_PTCAir[count].ptc != 0xFF && count < ParseBinaryFile.file_PTCAir.Count)
                {
                    if (ParseBinaryFile.file_PTCAir[count].ptc > ptc)
                    {
                        blIndex = true;
                        break;
                    }
                    count++;
                }
                if (blIndex)
                {
                    // Example with the air table 2:57, 5:79, 7:177, 14:473: PTC 10 stops at entry
                    // 14 and gives (10 - 7) * 6 + 177 = 195; PTC 6 uses entry 5 and gives (6 - 5)
                    // * 6 + 79 = 85.
                    returnVal = (((ptc - ParseBinaryFile.file_PTCAir[count - 1].ptc) * 6) + ParseBinaryFile.file_PTCAir[count - 1].freq);
                }
                return returnVal;
            }
        }

        /// <summary>
        /// PTC를 출력을 변경하였을 때 주파수에 정확한 값을 Mapping하기 위해서 필요하다.
        /// </summary>
        public override void Load_DafaultPTCFreq()
        {
            // Rebuilds both static PTC tables from scratch. With eTypeFreq fixed to eKOREA, the
            // first branch fills the air table with breakpoints 2, 5, 7, 14 and 70 and the cable
            // table with 1, 2, 5, 7, 14, 23, 95, 100 and 136. Each table ends with its -1 entry.
            ParseBinaryFile.file_PTCAir.Clear();
            ParseBinaryFile.file_PTCCable.Clear();
            EFrequency eTypeFreq = EFrequency.eKOREA;

            byte curTunerType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV");
            if (curTunerType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV") || curTunerType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"))
            {
                // Air breakpoints: each PTC from this entry up to the next maps to this frequency
                // plus 6 per step, so PTC 3 gives 57 + 6 = 63.
                AddPtcAir(2, eTypeFreq, 57);
                AddPtcAir(5, eTypeFreq, 79);
                AddPtcAir(7, eTypeFreq, 177);
                AddPtcAir(14, eTypeFreq, 473);
                AddPtcAir(70, eTypeFreq, -1);
                AddPtcAir(-1, eTypeFreq, 0);
                // Cable breakpoints go into their own table; FrequencyAtPTC reads only the air
                // table.
                AddPtcCable(1, eTypeFreq, 75);
                AddPtcCable(2, eTypeFreq, 57);
                AddPtcCable(5, eTypeFreq, 79);
                AddPtcCable(7, eTypeFreq, 177);
                AddPtcCable(14, eTypeFreq, 123);
                AddPtcCable(23, eTypeFreq, 219);
                AddPtcCable(95, eTypeFreq, 93);
                AddPtcCable(100, eTypeFreq, 651);
                AddPtcCable(136, eTypeFreq, -1);
                AddPtcCable(-1, eTypeFreq, 0);
            }
            else
            {
                // Reached only when the DTV type lookup differs from both the ATV and DTV codes.
                // Because eTypeFreq is eKOREA above, only the Korean cable breakpoints would then
                // be added.
                switch (eTypeFreq)
                {
                    case EFrequency.eKOREA:
                        AddPtcCable(1, eTypeFreq, 75);
                        AddPtcCable(2, eTypeFreq, 57);
                        AddPtcCable(5, eTypeFreq, 79);
                        AddPtcCable(7, eTypeFreq, 117);
                        AddPtcCable(14, eTypeFreq, 123);
                        AddPtcCable(23, eTypeFreq, 219);
                        AddPtcCable(95, eTypeFreq, 93);
                        AddPtcCable(100, eTypeFreq, 651);
                        AddPtcCable(136, eTypeFreq, -1);
                        AddPtcCable(-1, eTypeFreq, 0);
                        break;
                    case EFrequency.eJAPAN:
                        AddPtcAir(1, eTypeFreq, 73.75);
                        AddPtcAir(2, eTypeFreq, 55.75);
                        AddPtcAir(5, eTypeFreq, 79.75);
                        AddPtcAir(7, eTypeFreq, 175.75);
                        AddPtcAir(14, eTypeFreq, 121.75);
                        AddPtcAir(23, eTypeFreq, 217.75);
                        AddPtcAir(95, eTypeFreq, 91.75);
                        AddPtcAir(100, eTypeFreq, 649.75);
                        AddPtcAir(136, eTypeFreq, -1);
                        AddPtcAir(-1, eTypeFreq, 0);
                        break;
                    case EFrequency.eUAS:
                        AddPtcAir(1, eTypeFreq, 75);
                        AddPtcAir(2, eTypeFreq, 57);
                        AddPtcAir(5, eTypeFreq, 81);
                        AddPtcAir(7, eTypeFreq, 177);
                        AddPtcAir(14, eTypeFreq, 123);
                        AddPtcAir(23, eTypeFreq, 219);
                        AddPtcAir(95, eTypeFreq, 93);
                        AddPtcAir(100, eTypeFreq, 651);
                        AddPtcAir(136, eTypeFreq, -1);
                        AddPtcAir(-1, eTypeFreq, 0);
                        break;
                    default:
                        AddPtcAir(-1, eTypeFreq, 0);
                        break;
                }
            }
        }
        /// <summary>
        /// Returns the interpolated air-table frequency for a PTC as a float: -1 for a PTC below
        /// the table, and 0 when no later breakpoint is found.
        /// </summary>
        public float GetPTCatFrequency(ushort uiPtc)
        {
            return (float)FrequencyAtPTC(uiPtc);
        }

        /// <summary>
        /// Returns the default folder, relative to the application folder, that Save_Channel_Files
        /// copies into the output before writing. It follows year, region and model rules similar
        /// to SetStructSize, but for 2015 to 2018 it calls swModel.Contains without a null check,
        /// so swModel has to be set there. For 2012, HotelDataReset_flag selects the _RESET
        /// folders. An empty string comes back when no branch matches.
        /// </summary>
        public override string Get_DefaultDir()
        {
            string defaultdir = "";

            string typeName = "";

            if (StaticMembers.Year == "2018")
            {
                if ((StaticMembers.Region == "US" || StaticMembers.Region == "USA") && StaticMembers.swModel.Contains("T-NT17LAKUCB"))
                {
                    defaultdir = "/Default/USNT172018/";
                }
                else if (StaticMembers.Region == "KOR" && StaticMembers.swModel.Contains("T-NT17LAKUCB"))
                {
                    defaultdir = "/Default/KORNT172018/";
                }
                else
                {
                    defaultdir = "/Default/USNT172018/";
                }
            }
            else if (StaticMembers.Year == "2016" || StaticMembers.Year == "2017")
            {
                if (StaticMembers.swModel.Contains("T-N14U"))
                {
                    defaultdir = "/Default/ATSC_NT16US/";
                }
                else if (StaticMembers.Region == "KOR" && StaticMembers.swModel.Contains("T-M14H"))
                {
                    defaultdir = "/Default/ATSC_NT16KOR/";
                }
                else if (StaticMembers.swModel.Contains("T-M14H"))
                {
                    defaultdir = "/Default/ATSC_FHDX16/";
                }
                else if (StaticMembers.swModel.Contains("T-NT16") | StaticMembers.swModel.Contains("T-NT17L"))
                {
                    defaultdir = "/Default/ATSC_N16LUS/";
                }
            }
            else if (StaticMembers.Year == "2015")
            {
                if (StaticMembers.Region == "KOR" && StaticMembers.swModel.Contains("T-N14LJ"))
                {
                    defaultdir = "/Default/ATSC_NT15KOR/";
                }
                else if (StaticMembers.swModel.Contains("T-NT14U"))
                {
                    defaultdir = "/Default/ATSC_NT15US/";
                }
                else if (StaticMembers.swModel.Contains("T-N14LJ"))
                {
                    defaultdir = "/Default/ATSC_N15LUS/";
                }

                else if (StaticMembers.swModel.Contains("T-MS14J") || StaticMembers.swModel.Contains("T-MST14J"))
                {
                    if ((Convert.ToInt16(StaticMembers.TVModelName.Contains("690")) > 0) && (StaticMembers.m_Panel.Contains("22") || StaticMembers.m_Panel.Contains("24")))
                        defaultdir = "/Default/ATSC_FHDX15/";
                    else if (StaticMembers.swModel.Contains("T-MS14J") || StaticMembers.swModel.Contains("T-MST14J"))
                        defaultdir = "/Default/ATSC_FHDX15/";
                    else
                    {
                    }
                }
            }
            else if (StaticMembers.Year.CompareTo("2012") == 0)
            {

                // For 2012 the NT5 marker is read from TVModelName rather than swModel. A non-null
                // name shorter than seven characters makes Substring throw.
                typeName = StaticMembers.TVModelName;

                bool isNT5 = false;
                if (typeName != null)
                {
                    if ((typeName.Substring(6, 1)) == "5")
                    {
                        isNT5 = true;
                    }
                }

                // ATSC_HD is the 2012 fallback for models not listed below. When
                // HotelDataReset_flag is set, the listed models switch to their _RESET folder.
                defaultdir = "Default/ATSC_HD/";

                if (StaticMembers.swModel == ConstValues.swModelForMST9AUSCB && isNT5 == false)
                {
                    if (!HotelDataReset_flag)
                    {
                        defaultdir = "Default/ATSC_HD/";
                    }
                    else
                    {
                        defaultdir = "Default/ATSC_HD_RESET/";
                    }
                }
                else if (StaticMembers.swModel == ConstValues.swModelForMST9AUSCP)
                {
                    if (!HotelDataReset_flag)
                    {
                        defaultdir = "Default/ATSC_HD/";
                    }
                    else
                    {
                        defaultdir = "Default/ATSC_HD_RESET/";
                    }
                }
                else if (StaticMembers.swModel == ConstValues.swModelForMST10PAUSCB || StaticMembers.swModel == ConstValues.swModelForMST10PAUSCP)
                {
                    if (!HotelDataReset_flag)
                    {
                        defaultdir = "Default/ATSC_FHDX10/";
                    }
                    else
                    {
                        defaultdir = "Default/ATSC_FHDX10_RESET/";
                    }
                }
                else if (StaticMembers.swModel == ConstValues.swModelForMST10PDEUCB)
                {
                    if (!HotelDataReset_flag)
                    {
                        defaultdir = "Default/DVB_FHDX10/";
                    }
                    else
                    {
                        defaultdir = "Default/DVB_FHDX10_RESET/";
                    }

                }
                else if (StaticMembers.swModel == ConstValues.swModelForNVTE4AUSCB)
                {
                    if (!HotelDataReset_flag)
                    {
                        defaultdir = "Default/ATSC_NOVTK/";
                    }
                    else
                    {
                        defaultdir = "Default/ATSC_NOVTK_RESET/";
                    }
                }
                else
                { }
            }
            else
            {
                // Years outside 2012 and 2015 to 2018 start from ATSC_FHDX12. The model checks
                // below change that only when HotelDataReset_flag is clear.
                defaultdir = "Default/ATSC_FHDX12/";

                if (StaticMembers.swModel == ConstValues.swModelForNVTF6AKUCB)
                {
                    if (!HotelDataReset_flag)
                    {
                        defaultdir = "Default/ATSC_NOVTKUS/";
                    }
                }
                else if (StaticMembers.swModel == ConstValues.swModelForNT14LAKUCB || (StaticMembers.swModel.Contains("T-N14LJ") | StaticMembers.swModel.Contains("T-NT14U")))
                {
                    if (!HotelDataReset_flag)
                    {
                        defaultdir = "Default/ATSC_NOVTKUS/";
                    }
                }
                else if (StaticMembers.swModel == ConstValues.swModelForMST14AKUCB || (StaticMembers.swModel.Contains("T-MS14J") | StaticMembers.swModel.Contains("T-MST14J")))
                {
                    if (!HotelDataReset_flag)
                    {
                        defaultdir = "Default/ATSC_FHDX12/";
                    }
                }
                else
                { }

                // A swModel equal to KOR overrides every choice above for these years.
                if (StaticMembers.swModel == "KOR")
                {
                    defaultdir = "Default/ATSC_KOR/";
                }
            }
            return defaultdir;
        }
        /// <summary>
        /// Rebuilds the shared ChannelInfo list from the loaded binary lists, then lets the base
        /// class continue. The (antenna, tuner) pairs select lists through (antenna &lt;&lt; 1) |
        /// tuner: (0,0)=0 air analog, (1,0)=2 cable analog, (0,1)=1 air digital, (1,1)=3 cable
        /// digital and (3,1)=7 IP channels. The shared list ends up in that order.
        /// </summary>
        public override void OnLoadChannelMapBin(string modelType)
        {
            HotelBackendTool.Entity.StaticMembers._ChannelInfoList.Clear();
            UpdateATSCLists(0, 0);
            UpdateATSCLists(1, 0);
            UpdateATSCLists(0, 1);
            UpdateATSCLists(1, 1);
            UpdateATSCLists(3, 1);
            base.OnLoadChannelMapBin(modelType);
        }

        /// <summary>
        /// Reads the genre catalogue from an EPG XML file into list_ChannelGenre through a DataSet.
        /// Each row of the type table gives an integer genre_id and a name, and an empty name is
        /// stored as NONE. DTDs are parsed with the XmlResolver set to null. A missing table or
        /// column, or a non-integer id, ends as ER_UNKNOWN after the list has already been cleared.
        /// </summary>
        public void ParseChannelType(string inputEpgPath)
        {
            DataSet ds = null;

            try
            {
                ds = new DataSet();

                if (list_ChannelGenre.Count != 0)
                {
                    list_ChannelGenre.Clear();
                }

                using (XmlReader reader = XmlReader.Create(inputEpgPath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null }))
                {
                    ds.ReadXml(reader);
                }

                // Each row of the inferred type table is one genre; ids are parsed with the
                // invariant culture.
                for (int i = 0; i < ds.Tables["type"].Rows.Count; i++)
                {

                    ChannelInfoForGenre channelInfo = new ChannelInfoForGenre();

                    channelInfo.id = Convert.ToInt32(ds.Tables["type"].Rows[i]["genre_id"].ToString(), CultureInfo.InvariantCulture);
                    channelInfo.name = ds.Tables["type"].Rows[i]["name"].ToString();
                    if (channelInfo.name == "")
                    {
                        channelInfo.name = "NONE";
                    }
                    list_ChannelGenre.Add(channelInfo);

                }
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Same genre parsing as ParseChannelType, used when ConstValues.IPGFlag selects the _Rovi
        /// parsers. Both refill list_ChannelGenre and both wrap any failure as ER_UNKNOWN.
        /// </summary>
        public void ParseGenerType_Rovi(string sPath)
        {
            DataSet ds = null;

            try
            {
                ds = new DataSet();

                if (list_ChannelGenre.Count != 0)
                {
                    list_ChannelGenre.Clear();
                }

                using (XmlReader reader = XmlReader.Create(sPath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null }))
                {
                    ds.ReadXml(reader);
                }

                for (int i = 0; i < ds.Tables["type"].Rows.Count; i++)
                {

                    ChannelInfoForGenre channelInfo = new ChannelInfoForGenre();

                    channelInfo.id = Convert.ToInt32(ds.Tables["type"].Rows[i]["genre_id"].ToString(), CultureInfo.InvariantCulture);
                    channelInfo.name = ds.Tables["type"].Rows[i]["name"].ToString();
                    if (channelInfo.name == "")
                    {
                        channelInfo.name = "NONE";
                    }
                    list_ChannelGenre.Add(channelInfo);

                }
            }
            catch (TVAppException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            finally
            {
                if (ds != null) ds.Dispose();
            }

        }

        /// <summary>
        /// Converts an EPG/channel-map XML file into a clone folder at destination. It creates the
        /// destination if needed, then parses genres, schedules and the channel map with the parser
        /// family chosen by ConstValues.IPGFlag, and rebuilds the PTC tables. Next it loads the
        /// existing clone found beside the XML and refreshes the ChannelInfo list. Finally it saves
        /// with bIPG set, which skips copying the defaults and the product id. Returns 0 on
        /// success; every failure is raised as a TVAppException.
        /// </summary>
        internal int SaveIPG(string source, string destination)
        {
            try
            {
                // A failure to create the destination folder is reported as ER_DEST_NOT_EXIST.
                if (destination != null && !Directory.Exists(destination))
                {
                    Directory.CreateDirectory(destination);
                }
            }
            catch (Exception)
            {

                throw new TVAppException(ErrorCodes.ER_DEST_NOT_EXIST);

            }

            // The XML source must exist before any list or flag is changed.
            if (!File.Exists(source))
            {
                throw new TVAppException(ErrorCodes.ER_File_DOES_NOT_EXIST);
            }
            // Both flags make Save_Channel_Files write EPG output and merge the parsed cable
            // digital and IP channels. They are cleared again only after a save that returns
            // normally.
            bEPG = true;
            bIsSaveServerEPG = true;

            // Both parser families fill list_ChannelGenre, list_Program_data and the
            // LstChannelMap_* lists, and append accepted room types to roomTypeList.
            if (ConstValues.IPGFlag)
            {
                ParseGenerType_Rovi(source);
                ParseProgrammeType_Rovi(source);
                ParseChannelMap_Rovi(source);
            }
            else
            {
                ParseChannelType(source);
                ParseProgrammeType(source);
                ParseChannelMap(source);

            }

            StaticMembers.m_Panel = HotelBackendTool.BLL.Utils.Utils.GetPanel(StaticMembers.ModelName);
            PopulateChannelDictAsPeryear();
            Load_DafaultPTCFreq();


            string[] subdir = null;
            string value = string.Empty;

            string[] directoryList = null;

            try
            {
                string path = string.Empty;
                // The clone is expected beside the XML: the first subdirectory of a folder named
                // DATA (any case) in the XML's directory, followed by /Clone. Example: for
                // .../export/epg.xml with .../export/DATA/A, the path is .../export/DATA/A/Clone.
                // The name test takes the text after the last forward slash.
                value = Path.GetDirectoryName(source);

                if (value != null)
                {
                    directoryList = Directory.GetDirectories(value);

                    for (int i = 0; i < directoryList.Count(); i++)
                    {
                        string data = directoryList[i].ToString();
                        if ((data.Substring(data.LastIndexOf("/") + 1)).ToUpper() == "DATA")
                        {
                            subdir = Directory.GetDirectories(data);
                            if (subdir.Count() > 0)
                            {
                                path = subdir[0].ToString() + "/Clone";
                            }
                        }
                    }

                }

                // This TVAppException is caught just below, so the caller sees ER_DEST_NOT_EXIST
                // rather than this message.
                if (path == string.Empty)
                {
                    throw new TVAppException("Clone path empty.");
                }

                // When no channel file is found, Load_Channel_Files returns false and the
                // ChannelInfo list is not rebuilt, but the save below still runs.
                if (Load_Channel_Files(path))
                {
                    OnLoadChannelMapBin(StaticMembers.modelType);
                }

            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_DEST_NOT_EXIST);
            }


            // With bIPG true, the default folder and the product id file are not copied. The
            // parsed channels are merged in through the flags set above.
            Save_Channel_Files(destination, true);
            bEPG = false;
            bIsSaveServerEPG = false;
            return 0;
        }

        /// <summary>
        /// Fills list_Program_data with one schedule list per channel element under program_data.
        /// Each program_data element is also read into a DataSet, but only to count its channel and
        /// type_map rows. Those counts bound the walk over sibling elements, which starts at the
        /// first child of the first program_data element. Non-channel siblings are stepped over.
        /// Each channel yields a list of Program_data built from start, duration, title and the
        /// optional genre_id, synopsis and rating attributes.
        /// </summary>
        public void ParseProgrammeType(string inputEpgPath)
        {
            XmlTextReader Xr1;

            DataSet ds = null;
            try
            {
                ds = new DataSet();
                FileStream readFs = new FileStream(inputEpgPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(readFs);
                readFs.Close();
                XmlNodeList nodes = doc.GetElementsByTagName("program_data");

                // item_data is one variable reused for every entry. GenreId_Show is assigned only
                // when a genre_id attribute exists, so otherwise it keeps the value set for an
                // earlier entry.
                Program_data item_data;
                item_data = new Program_data();

                // Inner lists are cleared as well as the outer one, so references kept from an
                // earlier parse also become empty.
                if (list_Program_data != null && list_Program_data.Count != 0)
                {
                    for (int i = 0; i < list_Program_data.Count; i++)
                    {
                        list_Program_data[i].Clear();
                    }
                    list_Program_data.Clear();
                }

                for (int k = 0; k <= nodes.Count - 1; k++)
                {
                    if (nodes.Item(k) != null)
                    {
                        // Each element's outer XML is parsed on its own with an empty parser
                        // context and merged into ds by schema inference, so the table row counts
                        // grow with each element.
                        Xr1 = new XmlTextReader(nodes.Item(k).OuterXml, XmlNodeType.Element, new XmlParserContext(null, null, null, XmlSpace.None));
                        ds.ReadXml(Xr1, XmlReadMode.InferSchema);

                        XmlElement all_childNodes = (XmlElement)nodes[0].FirstChild;

                        int count1 = 0;

                        // The loop counts steps, not channels. Each step either moves past one
                        // non-channel sibling or consumes one channel, so there are as many steps
                        // as channel rows plus type_map rows. Example: 2 type_map and 3 channel
                        // elements give 5 steps. Both tables must exist in ds, or the lookup
                        // throws and the parse ends with ER_UNKNOWN.
                        while (count1 < ds.Tables["channel"].Rows.Count + ds.Tables["type_map"].Rows.Count)
                        {
                            int chid = 0;
                            if (all_childNodes.Name != "channel")
                            {
                                all_childNodes = (XmlElement)all_childNodes.NextSibling;
                            }
                            else
                            {
                                // The channel id comes from the id attribute; a missing or
                                // non-integer id throws.
                                chid = Convert.ToInt32(all_childNodes.Attributes["id"].Value, CultureInfo.InvariantCulture);
                                XmlNodeList show_childNode = all_childNodes.ChildNodes;
                                List<Program_data> list_Show_Title = new List<Program_data>();

                                for (int programNode = 0; programNode < show_childNode.Count; programNode++)
                                {
                                    XmlElement show_childNodes = (XmlElement)show_childNode[programNode];
                                    // A missing genre_id counts as 0, while -1 marks a channel
                                    // with no EPG mapping.
                                    string genreId = "0";
                                    if (show_childNodes.Attributes["genre_id"] != null)
                                        genreId = show_childNodes.Attributes["genre_id"].Value;
                                    //Check for No EPG mapping
                                    if (genreId == "-1")
                                    {
                                        //Check for no schedule
                                        if (show_childNode.Count == 1)
                                        {
                                            //Fill no schedule data
                                            item_data.ChannelId_Show = chid;
                                            // A channel whose only child has genre_id -1 gets one
                                            // placeholder entry with zero start and duration and
                                            // empty texts. When there are more children, -1
                                            // entries are just skipped.
                                            item_data.istartTime = 0;
                                            item_data.Duration = 0;
                                            item_data.Synopsis = "";
                                            item_data.rating = "";
                                            item_data.Show_Title = "";
                                            list_Show_Title.Add(item_data);
                                        }
                                    }
                                    else
                                    {
                                        item_data.ChannelId_Show = chid;
                                        // start is parsed as an unsigned 64-bit number and
                                        // duration as a 32-bit integer. A missing start, duration
                                        // or title attribute throws and ends the parse with
                                        // ER_UNKNOWN.
                                        item_data.istartTime = Convert.ToUInt64(show_childNodes.Attributes["start"].Value, CultureInfo.InvariantCulture);
                                        if (show_childNodes.Attributes["genre_id"] != null)
                                            item_data.GenreId_Show = Convert.ToInt32(show_childNodes.Attributes["genre_id"].Value, CultureInfo.InvariantCulture);
                                        item_data.Duration = Convert.ToInt32(show_childNodes.Attributes["duration"].Value, CultureInfo.InvariantCulture);
                                        if (show_childNodes.Attributes["synopsis"] != null)
                                            item_data.Synopsis = Convert.ToString(show_childNodes.Attributes["synopsis"].Value, CultureInfo.InvariantCulture);
                                        else
                                            item_data.Synopsis = string.Empty;
                                        if (show_childNodes.Attributes["rating"] == null)
                                            item_data.rating = "";
                                        else
                                            item_data.rating = Convert.ToString(show_childNodes.Attributes["rating"].Value, CultureInfo.InvariantCulture);
                                        item_data.Show_Title = Convert.ToString(show_childNodes.Attributes["title"].Value, CultureInfo.InvariantCulture);
                                        list_Show_Title.Add(item_data);
                                    }
                                }
                                // The channel's list is added even when empty, so
                                // list_Program_data keeps one entry for every channel element
                                // walked.
                                if (list_Program_data != null)
                                    list_Program_data.Add(list_Show_Title);
                                all_childNodes = (XmlElement)all_childNodes.NextSibling;
                            }
                            count1 += 1;
                        }
                    }
                }
            }

            catch (TVAppException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            finally
            {
                if (ds != null) ds.Dispose();
            }
        }

        /// <summary>
        /// _Rovi variant of ParseProgrammeType with the same walk and the same attribute rules. It
        /// adds a channel's list only when the list has at least one entry, disposes the DataSet
        /// after each program_data element, and parses start without an explicit culture.
        /// </summary>
        public void ParseProgrammeType_Rovi(string sPath)
        {
            XmlTextReader Xr1;

            DataSet ds = null;

            try
            {
                ds = new DataSet();
                FileStream readFs = new FileStream(sPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(readFs);
                readFs.Close();
                XmlNodeList nodes = doc.GetElementsByTagName("program_data");

                Program_data item_data;
                item_data = new Program_data();

                if (list_Program_data != null && list_Program_data.Count != 0)
                {
                    for (int i = 0; i < list_Program_data.Count; i++)
                    {
                        list_Program_data[i].Clear();
                    }
                    list_Program_data.Clear();
                }

                for (int k = 0; k <= nodes.Count - 1; k++)
                {
                    if (nodes.Item(k) != null)
                    {
                        Xr1 = new XmlTextReader(nodes.Item(k).OuterXml, XmlNodeType.Element, new XmlParserContext(null, null, null, XmlSpace.None));
                        ds.ReadXml(Xr1, XmlReadMode.InferSchema);

                        XmlElement all_childNodes = (XmlElement)nodes[0].FirstChild;

                        int count1 = 0;

                        while (count1 < ds.Tables["channel"].Rows.Count + ds.Tables["type_map"].Rows.Count)
                        {
                            int chid = 0;
                            if (all_childNodes.Name != "channel")
                            {
                                all_childNodes = (XmlElement)all_childNodes.NextSibling;
                            }
                            else
                            {
                                chid = Convert.ToInt32(all_childNodes.Attributes["id"].Value.ToString(), CultureInfo.InvariantCulture);
                                XmlNodeList show_childNode = all_childNodes.ChildNodes;
                                List<Program_data> list_Show_Title = new List<Program_data>();

                                for (int programNode = 0; programNode < show_childNode.Count; programNode++)
                                {
                                    XmlElement show_childNodes = (XmlElement)show_childNode[programNode];
                                    string genreId = "0";
                                    if (show_childNodes.Attributes["genre_id"] != null)
                                        genreId = show_childNodes.Attributes["genre_id"].Value.ToString();
                                    //Check for No EPG mapping
                                    if (genreId == "-1")
                                    {
                                        //Check for no schedule
                                        if (show_childNode.Count == 1)
                                        {
                                            //Fill no schedule data
                                            item_data.ChannelId_Show = chid;
                                            item_data.istartTime = 0;
                                            item_data.Duration = 0;
                                            item_data.Synopsis = "";
                                            item_data.rating = "";
                                            item_data.Show_Title = "";
                                            list_Show_Title.Add(item_data);
                                        }
                                    }
                                    else
                                    {
                                        item_data.ChannelId_Show = chid;
                                        item_data.istartTime = Convert.ToUInt64(show_childNodes.Attributes["start"].Value.ToString());
                                        if (show_childNodes.Attributes["genre_id"] != null)
                                            item_data.GenreId_Show = Convert.ToInt32(show_childNodes.Attributes["genre_id"].Value.ToString(), CultureInfo.InvariantCulture);
                                        item_data.Duration = Convert.ToInt32(show_childNodes.Attributes["duration"].Value.ToString(), CultureInfo.InvariantCulture);
                                        if (show_childNodes.Attributes["synopsis"] != null)
                                            item_data.Synopsis = Convert.ToString(show_childNodes.Attributes["synopsis"].Value.ToString(), CultureInfo.InvariantCulture);
                                        else
                                            item_data.Synopsis = string.Empty;
                                        if (show_childNodes.Attributes["rating"] != null)
                                            item_data.rating = Convert.ToString(show_childNodes.Attributes["rating"].Value.ToString(), CultureInfo.InvariantCulture);
                                        else
                                            item_data.rating = string.Empty;
                                        item_data.Show_Title = Convert.ToString(show_childNodes.Attributes["title"].Value.ToString(), CultureInfo.InvariantCulture);
                                        list_Show_Title.Add(item_data);
                                    }
                                }
                                // Channels without any schedule entry are left out here, unlike in
                                // ParseProgrammeType.
                                if (list_Program_data != null && list_Show_Title.Count > 0)
                                    list_Program_data.Add(list_Show_Title);
                                all_childNodes = (XmlElement)all_childNodes.NextSibling;
                            }
                            count1 += 1;
                        }
                        ds.Dispose();
                    }
                }
            }
            catch (TVAppException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }

            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            finally
            {
                if (ds != null) ds.Dispose();
            }
        }

        /// <summary>
        /// Builds the LstChannelMap_* lists from the roomtype elements of a channel-map XML file.
        /// Every roomtype element is read into the same DataSet, so its tables grow element by
        /// element. Only roomtypes named Default (or unnamed), Public or Roomtype3 are used, and
        /// their node index goes into roomTypeList. Each channel row becomes an IP, analog or
        /// digital entry depending on ProviderOthers, antenna_type and qam_minor.
        /// </summary>
        public void ParseChannelMap(string inputEpgPath)
        {
            DataSet ds = new DataSet();
            try
            {
                // TotalRoomtypes counts the roomtype elements accepted from this file.
                // roomTypeList is only appended to here, not cleared.
                ChannelInfoForGenre.TotalRoomtypes = 0;

                LstChannelMap_AirAnalog_ATSC_UI.Clear();
                LstChannelMap_CableAnalog_ATSC_UI.Clear();
                LstChannelMap_AirDigital_ATSC_UI.Clear();
                LstChannelMap_CableDigital_ATSC_UI.Clear();
                LstChannelMap_CableIP_ATSC_UI.Clear();
                int i;
                int j;

                // These three work values are reused for every row; a field not assigned in a
                // branch keeps whatever an earlier row left in it.
                TTDigitalMemoryItemATSC item_data;
                item_data = new TTDigitalMemoryItemATSC();
                TTAnalogMemoryItemATSC analogData;
                analogData = new TTAnalogMemoryItemATSC();
                EIPChannelATSC ipChannelData;
                ipChannelData = new EIPChannelATSC();
                XmlTextReader Xr1;
                FileStream readFs = new FileStream(inputEpgPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(readFs);
                readFs.Close();
                // roomtype elements are collected from anywhere in the document, in document
                // order, so k matches the row index in the roomtype table.
                XmlNodeList nodes = doc.GetElementsByTagName("roomtype");

                i = 0;

                for (int k = 0; k <= nodes.Count - 1; k++)
                {
                    if (nodes.Item(k) != null)
                    {
                        Xr1 = new XmlTextReader(nodes.Item(k).OuterXml, XmlNodeType.Element, new XmlParserContext(null, null, null, XmlSpace.None));
                        ds.ReadXml(Xr1, XmlReadMode.InferSchema);

                        // An unnamed roomtype is treated as Default; the name is written back into
                        // the row before the checks below.
                        if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == string.Empty)
                        {
                            ds.Tables["roomtype"].Rows[k]["name"] = "Default";
                        }

                        if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Default"
                        || ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Public"
                        || ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Roomtype3")
                        {

                            ChannelInfoForGenre.TotalRoomtypes++;
                            // The stored value is the element index k, which the savers later
                            // compare with EEPGROOMTYPE values to pick file names.
                            roomTypeList.Add(k);
                        }
                        else
                        {
                            continue;
                        }

                        // j starts at i, the number of channel rows already consumed by earlier
                        // roomtypes, so each pass handles only the rows its own element added.
                        // Setting i = j afterwards records the new total.
                        for (j = i; j < ds.Tables["channel"].Rows.Count; j++)
                        {

                            // With ProviderOthers set, every row becomes an IP channel whatever
                            // its antenna_type.
                            if (ConstValues.ProviderOthers)
                            {
                                ipChannelData.t_channelName = Utils.Utils.ChangeChannelstringtounicode(Convert.ToString(ds.Tables["channel"].Rows[j]["channel_name"].ToString(), CultureInfo.InvariantCulture));
                                ipChannelData.channel_id_Map = Convert.ToInt32(ds.Tables["channel"].Rows[j]["id"].ToString(), CultureInfo.InvariantCulture);
                                // qam_major -1 maps to major 1 and qam_minor -1 to minor 0; the
                                // minor value is also used as the program number.
                                if (ds.Tables["channel"].Rows[j]["qam_major"].ToString() == "-1")
                                    ipChannelData.t_major = 1;
                                else
                                    ipChannelData.t_major = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_major"].ToString(), CultureInfo.InvariantCulture);

                                if (ds.Tables["channel"].Rows[j]["qam_minor"].ToString() == "-1")
                                    ipChannelData.t_minor = 0;
                                else
                                    ipChannelData.t_minor = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_minor"].ToString(), CultureInfo.InvariantCulture);
                                ushort ptcNo;
                                // PTC comes from the ptcNo column when the table has one,
                                // otherwise from qam_major. Convert.ToUInt16 throws on DBNull or
                                // text that is not a number, ending the parse with ER_UNKNOWN.
                                if (ds.Tables["channel"].Columns["ptcNo"] != null && ds.Tables["channel"].Rows[j]["ptcNo"] != null)
                                {
                                    ptcNo = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["ptcNo"]);
                                }
                                else
                                    ptcNo = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_major"]);
                                ipChannelData.t_ptc = ptcNo;
                                ipChannelData.t_programNumber = ipChannelData.t_minor;

                                ipChannelData.t_hidden = 0;
                                ipChannelData.t_remember = 1;
                                ipChannelData.t_serviceType = 1;
                                // XML-made IP channels get fixed values: visible, remembered,
                                // service type 1, transport stream id -1, program type 1 and every
                                // favorites order slot 0.
                                ipChannelData.t_transportStreamId = -1;
                                ipChannelData.t_modulationMode = 0;
                                ipChannelData.t_hotelProgramType = 1;
                                ipChannelData.t_exist = 1;
                                ipChannelData.t_favoritesOrder = new int[5];
                                for (int k2 = 0; k2 < 5; k2++)
                                {
                                    ipChannelData.t_favoritesOrder[k2] = 0;
                                }
                                LstChannelMap_CableIP_ATSC_UI.Add(ipChannelData);
                            }
                            else if (ds.Tables["channel"].Columns.Contains("antenna_type") && ds.Tables["channel"].Rows[j]["antenna_type"].ToString() == "Air" && ds.Tables["channel"].Rows[j]["qam_minor"] != null && ds.Tables["channel"].Rows[j]["qam_minor"].ToString() == "0")
                            {
                                // Rows with antenna_type Air and qam_minor 0 become air analog
                                // channels, with the room type taken from the roomtype name.
                                if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Public")
                                {
                                    analogData.RoomType = (int)EEPGROOMTYPE.COMMON;
                                }
                                else if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Roomtype3")
                                {
                                    analogData.RoomType = (int)EEPGROOMTYPE.ROOMTYPE3;
                                }
                                else
                                {
                                    analogData.RoomType = (int)EEPGROOMTYPE.DEFAULT;
                                }

                                analogData.t_antenna = 0;
                                analogData.t_channelName = Utils.Utils.ChangeChannelstringtounicode(Convert.ToString(ds.Tables["channel"].Rows[j]["channel_name"].ToString(), CultureInfo.InvariantCulture));
                                analogData.channel_id_Map = Convert.ToInt32(ds.Tables["channel"].Rows[j]["id"].ToString(), CultureInfo.InvariantCulture);
                                analogData.t_majorNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_major"].ToString(), CultureInfo.InvariantCulture);
                                analogData.t_programNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["channel_number"].ToString(), CultureInfo.InvariantCulture);
                                analogData.t_frequency = (float)Convert.ToDouble(ds.Tables["channel"].Rows[j]["frequency"].ToString(), CultureInfo.InvariantCulture);
                                // PTC is derived from the XML frequency with the air flag set. The
                                // frequency field itself is cleared further down, since analog
                                // records carry none.
                                analogData.t_ptc = GetPTCFromFrequencyATSC(analogData.t_frequency, true);
                                analogData.t_exist = 1;
                                analogData.t_remember = 1;
                                analogData.t_eliminate = 0;
                                analogData.t_locked = 0;
                                analogData.t_length = 0;
                                analogData.t_modulationMode = 0;
                                analogData.t_dummy_short = 0;
                                analogData.t_colorSystem = 0;
                                analogData.t_soundSystem = 0;
                                analogData.t_frequency = 0;
                                analogData.t_favorite = 0;
                                analogData.t_favoritesOrder = new int[5];
                                for (int j2 = 0; j2 < 5; j2++)
                                {
                                    analogData.t_favoritesOrder[j2] = 0;
                                }

                                // channel_number becomes the analog major number and the program
                                // number is cleared; the qam_major read above is overwritten.
                                // Example: channel_number 12 with qam_major 40 ends as major 12,
                                // program 0.
                                analogData.t_majorNumber = (ushort)analogData.t_programNumber;
                                analogData.t_programNumber = 0;
                                analogData.t_hotelProgramType = 1;
                                LstChannelMap_AirAnalog_ATSC_UI.Add(analogData);
                            }
                            else if (ds.Tables["channel"].Columns.Contains("antenna_type") && ds.Tables["channel"].Rows[j]["antenna_type"].ToString() == "Cable" && ds.Tables["channel"].Rows[j]["qam_minor"] != null && ds.Tables["channel"].Rows[j]["qam_minor"].ToString() == "0")
                            {
                                // Cable analog rows follow the air rules, with antenna 1 and the
                                // cable PTC lookup. This branch does not set t_hotelProgramType,
                                // so it keeps the value an earlier row left on analogData.
                                if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Public")
                                {
                                    analogData.RoomType = (int)EEPGROOMTYPE.COMMON;
                                }
                                else if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Roomtype3")
                                {
                                    analogData.RoomType = (int)EEPGROOMTYPE.ROOMTYPE3;
                                }
                                else
                                {
                                    analogData.RoomType = (int)EEPGROOMTYPE.DEFAULT;
                                }
                                analogData.t_antenna = 1;
                                analogData.t_channelName = Utils.Utils.ChangeChannelstringtounicode(Convert.ToString(ds.Tables["channel"].Rows[j]["channel_name"].ToString(), CultureInfo.InvariantCulture));
                                analogData.channel_id_Map = Convert.ToInt32(ds.Tables["channel"].Rows[j]["id"].ToString(), CultureInfo.InvariantCulture);
                                analogData.t_majorNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_major"].ToString(), CultureInfo.InvariantCulture);
                                analogData.t_programNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["channel_number"].ToString(), CultureInfo.InvariantCulture);
                                analogData.t_frequency = (float)Convert.ToDouble(ds.Tables["channel"].Rows[j]["frequency"].ToString(), CultureInfo.InvariantCulture);
                                analogData.t_ptc = GetPTCFromFrequencyATSC(analogData.t_frequency, false);
                                analogData.t_exist = 1;
                                analogData.t_remember = 1;
                                analogData.t_eliminate = 0;
                                analogData.t_locked = 0;
                                analogData.t_length = 0;
                                analogData.t_modulationMode = 0;
                                analogData.t_dummy_short = 0;
                                analogData.t_colorSystem = 0;
                                analogData.t_soundSystem = 0;
                                analogData.t_frequency = 0;
                                analogData.t_favorite = 0;
                                analogData.t_favoritesOrder = new int[5];
                                for (int j2 = 0; j2 < 5; j2++)
                                {
                                    analogData.t_favoritesOrder[j2] = 0;
                                }

                                analogData.t_majorNumber = (ushort)analogData.t_programNumber;
                                analogData.t_programNumber = 0;

                                LstChannelMap_CableAnalog_ATSC_UI.Add(analogData);
                            }
                            else if (ds.Tables["channel"].Columns.Contains("antenna_type") && ds.Tables["channel"].Rows[j]["antenna_type"].ToString() == "Air" && ds.Tables["channel"].Rows[j]["qam_minor"] != null && ds.Tables["channel"].Rows[j]["qam_minor"].ToString() != "0")
                            {
                                // Air rows with a qam_minor other than 0 become air digital
                                // channels.
                                if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Public")
                                {
                                    item_data.RoomType = (int)EEPGROOMTYPE.COMMON;
                                }
                                else if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Roomtype3")
                                {
                                    item_data.RoomType = (int)EEPGROOMTYPE.ROOMTYPE3;
                                }
                                else
                                {
                                    item_data.RoomType = (int)EEPGROOMTYPE.DEFAULT;
                                }
                                item_data.t_antenna = 0;
                                item_data.t_channelName = Utils.Utils.ChangeChannelstringtounicode(Convert.ToString(ds.Tables["channel"].Rows[j]["channel_name"].ToString(), CultureInfo.InvariantCulture));
                                item_data.channel_id_Map = Convert.ToInt32(ds.Tables["channel"].Rows[j]["id"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_majorNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_major"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_minorNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_minor"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_programNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["channel_number"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_frequency = (float)Convert.ToDouble(ds.Tables["channel"].Rows[j]["frequency"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_ptc = GetPTCFromFrequencyATSC(item_data.t_frequency, true);
                                // Numbers are remapped for the binary layout: channel_number
                                // becomes the major number, qam_minor the program number, and the
                                // minor number is cleared. Example: channel_number 7, qam_major 30
                                // and qam_minor 3 end as major 7, program 3, minor 0, which is
                                // written as 65534.
                                item_data.t_majorNumber = item_data.t_programNumber;
                                item_data.t_programNumber = item_data.t_minorNumber;
                                item_data.t_minorNumber = 0;

                                // Modulation codes follow the inline comments. Any other text
                                // leaves t_modulationMode as an earlier row set it.
                                if (ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("8VSB"))
                                {
                                    item_data.t_modulationMode = 3; //8VSB=3
                                }
                                else if ((ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("64QAM")) || (ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("QAM64")))
                                {
                                    item_data.t_modulationMode = 1; //64QAM=1
                                }
                                else if ((ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("256QAM")) || (ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("QAM256")))
                                {
                                    item_data.t_modulationMode = 2; //256QAM=2
                                }
                                else
                                {
                                }
                                // Fields the XML does not supply get fixed values: 0xFFFF for PIDs
                                // and resolutions, -1 for the transport stream id and 0xFF for the
                                // video encode type.
                                item_data.t_videoPid = 0xFFFF;
                                item_data.t_pcr = 0xFFFF;
                                item_data.t_exist = 1;
                                item_data.t_eliminate = 0;
                                item_data.t_remember = 1;
                                item_data.t_locked = 0;
                                item_data.t_refreshRate = 0;
                                item_data.t_hideGuide = 0;
                                item_data.t_definedResolution = 0;
                                item_data.t_horizontalRes = 0xFFFF;
                                item_data.t_verticalRes = 0xFFFF;
                                item_data.t_sourceId = 0;
                                item_data.t_transportStreamId = -1;
                                item_data.t_refreshRate = 0;
                                item_data.t_videoEncodeType = 0xFF;
                                item_data.t_flag3DChannel = 0;
                                item_data.t_subVideoPid = 0xFFFF;
                                item_data.t_favorite = 0;
                                item_data.t_favoritesOrder = new int[5];
                                for (int j2 = 0; j2 < 5; j2++)
                                {
                                    item_data.t_favoritesOrder[j2] = 0;
                                }
                                item_data.t_hidden = 0;
                                // rememberedbySI is the character '1', which the digital writer
                                // casts to the byte 0x31.
                                item_data.t_rememberedbySI = '1';
                                item_data.t_serviceType = 1;
                                item_data.t_frequency = 0;
                                LstChannelMap_AirDigital_ATSC_UI.Add(item_data);
                            }
                            else if (ds.Tables["channel"].Columns.Contains("antenna_type") && ds.Tables["channel"].Rows[j]["antenna_type"].ToString() == "Cable" && ds.Tables["channel"].Rows[j]["qam_minor"] != null && ds.Tables["channel"].Rows[j]["qam_minor"].ToString() != "0")
                            {

                                // Cable rows with a non-zero qam_minor mirror the air digital
                                // branch, with antenna 1 and the cable PTC lookup. Here
                                // t_hotelProgramType is set to 1 and t_flag3DChannel depends on
                                // the year.
                                if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Public")
                                {
                                    item_data.RoomType = (int)EEPGROOMTYPE.COMMON;
                                }
                                else if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Roomtype3")
                                {
                                    item_data.RoomType = (int)EEPGROOMTYPE.ROOMTYPE3;
                                }
                                else
                                {
                                    item_data.RoomType = (int)EEPGROOMTYPE.DEFAULT;
                                }
                                item_data.t_antenna = 1;
                                item_data.t_channelName = Utils.Utils.ChangeChannelstringtounicode(Convert.ToString(ds.Tables["channel"].Rows[j]["channel_name"].ToString(), CultureInfo.InvariantCulture));
                                item_data.channel_id_Map = Convert.ToInt32(ds.Tables["channel"].Rows[j]["id"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_majorNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_major"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_minorNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_minor"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_programNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["channel_number"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_frequency = (float)Convert.ToDouble(ds.Tables["channel"].Rows[j]["frequency"].ToString(), CultureInfo.InvariantCulture);
                                item_data.t_ptc = GetPTCFromFrequencyATSC(item_data.t_frequency, false);
                                item_data.t_majorNumber = item_data.t_programNumber;
                                item_data.t_programNumber = item_data.t_minorNumber;
                                item_data.t_minorNumber = 0;

                                if (ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("8VSB"))
                                {
                                    item_data.t_modulationMode = 3; //8VSB=3
                                }
                                else if ((ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("64QAM")) || (ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("QAM64")))
                                {
                                    item_data.t_modulationMode = 1; //64QAM=1
                                }
                                else if ((ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("256QAM")) || (ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("QAM256")))
                                {
                                    item_data.t_modulationMode = 2; //256QAM=2
                                }

                                else
                                {
                                }
                                item_data.t_videoPid = 0xFFFF;
                                item_data.t_pcr = 0xFFFF;
                                item_data.t_exist = 1;
                                item_data.t_eliminate = 0;
                                item_data.t_remember = 1;
                                item_data.t_locked = 0;
                                item_data.t_refreshRate = 0;
                                item_data.t_hideGuide = 0;
                                item_data.t_definedResolution = 0;
                                item_data.t_horizontalRes = 0xFFFF;
                                item_data.t_verticalRes = 0xFFFF;
                                item_data.t_sourceId = 0;
                                item_data.t_transportStreamId = -1;
                                item_data.t_refreshRate = 0;
                                item_data.t_videoEncodeType = 0xFF;
                                // Years 2013 to 2017 store 0 in t_flag3DChannel; any other year
                                // stores 0xFF.
                                if (StaticMembers.Year.Equals("2013") || StaticMembers.Year.Equals("2014") || StaticMembers.Year.Equals("2015") || StaticMembers.Year.Equals("2016") || StaticMembers.Year.Equals("2017"))
                                {
                                    item_data.t_flag3DChannel = 0;
                                }
                                else
                                {
                                    item_data.t_flag3DChannel = 0xFF;
                                }
                                item_data.t_subVideoPid = 0xFFFF;
                                item_data.t_favorite = 0;
                                item_data.t_favoritesOrder = new int[5];
                                for (int k2 = 0; k2 < 5; k2++)
                                {
                                    item_data.t_favoritesOrder[k2] = 0;
                                }
                                item_data.t_hidden = 0;
                                item_data.t_rememberedbySI = '1';
                                item_data.t_serviceType = 1;
                                item_data.t_frequency = 0;
                                item_data.t_hotelProgramType = 1;
                                LstChannelMap_CableDigital_ATSC_UI.Add(item_data);
                            }
                            else
                            {
                            }
                        }
                        // i records how many channel rows have been consumed so far.
                        i = j;
                    }
                }
            }
            catch (TVAppException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            finally
            {
                if (ds != null) ds.Dispose();
            }
        }

        /// <summary>
        /// _Rovi variant of ParseChannelMap. Every accepted channel goes into
        /// LstChannelMap_CableDigital_ATSC_UI as a DEFAULT room-type cable channel, whichever
        /// roomtype element it came from. PTC and program number come straight from the ptcNo and
        /// programNo columns, and qam_major and qam_minor are kept as the major and minor numbers.
        /// Roomtypes are accepted by the same three names, but an empty name is not mapped to
        /// Default here.
        /// </summary>
        public void ParseChannelMap_Rovi(string sPath)
        {
            DataSet ds = null;

            try
            {

                ChannelInfoForGenre.TotalRoomtypes = 0;

                LstChannelMap_AirAnalog_ATSC_UI.Clear();
                LstChannelMap_CableAnalog_ATSC_UI.Clear();
                LstChannelMap_AirDigital_ATSC_UI.Clear();
                LstChannelMap_CableDigital_ATSC_UI.Clear();
                LstChannelMap_CableIP_ATSC_UI.Clear();

                int i;
                int j;
                TTDigitalMemoryItemATSC item_data;
                item_data = new TTDigitalMemoryItemATSC();
                ds = new DataSet();
                XmlTextReader Xr1;
                FileStream readFs = new FileStream(sPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(readFs);
                readFs.Close();
                XmlNodeList nodes = doc.GetElementsByTagName("roomtype");
                i = 0;

                for (int k = 0; k <= nodes.Count - 1; k++)
                {
                    if (nodes.Item(k) != null)
                    {

                        Xr1 = null;
                        Xr1 = new XmlTextReader(nodes.Item(k).OuterXml, XmlNodeType.Element, new XmlParserContext(null, null, null, XmlSpace.None));
                        ds.ReadXml(Xr1, XmlReadMode.InferSchema);

                        if (ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Default"
                        || ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Public"
                        || ds.Tables["roomtype"].Rows[k]["name"].ToString() == "Roomtype3")
                        {

                            ChannelInfoForGenre.TotalRoomtypes++;
                            roomTypeList.Add(k);
                        }
                        else
                        {
                            continue;
                        }

                        for (j = i; j < ds.Tables["channel"].Rows.Count; j++)
                        {
                            bool flagForAdd = true;

                            // Room type is set to DEFAULT and antenna to cable for every channel,
                            // whatever its roomtype element.
                            item_data.RoomType = (int)EEPGROOMTYPE.DEFAULT;

                            //Channel sets as Cable channel
                            item_data.t_antenna = 1;
                            item_data.t_channelName = Utils.Utils.ChangeChannelstringtounicode(Convert.ToString(ds.Tables["channel"].Rows[j]["channel_name"].ToString(), CultureInfo.InvariantCulture));
                            item_data.channel_id_Map = Convert.ToInt32(ds.Tables["channel"].Rows[j]["id"].ToString(), CultureInfo.InvariantCulture);
                            // Rows with an empty qam_major or qam_minor are skipped and add no
                            // entry.
                            if ((ds.Tables["channel"].Rows[j]["qam_major"].ToString() == string.Empty) || (ds.Tables["channel"].Rows[j]["qam_minor"].ToString() == string.Empty))
                            {
                                continue;
                            }

                            item_data.t_majorNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_major"].ToString(), CultureInfo.InvariantCulture);
                            item_data.t_minorNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["qam_minor"].ToString(), CultureInfo.InvariantCulture);
                            item_data.t_programNumber = Convert.ToUInt16(ds.Tables["channel"].Rows[j]["programNo"].ToString(), CultureInfo.InvariantCulture);
                            // Convert.ToByte limits the PTC to 0..255; a larger or non-numeric
                            // ptcNo throws and the parse ends with ER_UNKNOWN.
                            item_data.t_ptc = Convert.ToByte(ds.Tables["channel"].Rows[j]["ptcNo"].ToString(), CultureInfo.InvariantCulture);
                            if (ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("8VSB"))
                            {
                                item_data.t_modulationMode = 3; //8VSB=3
                            }
                            else if ((ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("64QAM")) || (ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("QAM64")))
                            {
                                item_data.t_modulationMode = 1; //64QAM=1
                            }
                            else if ((ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("256QAM")) || (ds.Tables["channel"].Rows[j]["modulation"].ToString().Contains("QAM256")))
                            {
                                item_data.t_modulationMode = 2; //256QAM=2
                            }
                            else
                            {
                            }
                            item_data.t_videoPid = 0xFFFF;
                            item_data.t_pcr = 0xFFFF;
                            item_data.t_exist = 1;
                            item_data.t_eliminate = 0;
                            item_data.t_remember = 1;
                            item_data.t_locked = 0;
                            item_data.t_refreshRate = 0;
                            item_data.t_hideGuide = 0;
                            item_data.t_definedResolution = 0;
                            item_data.t_horizontalRes = 0xFFFF;
                            item_data.t_verticalRes = 0xFFFF;
                            item_data.t_sourceId = 0;
                            item_data.t_transportStreamId = -1;
                            item_data.t_refreshRate = 0;
                            item_data.t_videoEncodeType = 0xFF;
                            if (StaticMembers.Year.Equals("2013") || StaticMembers.Year.Equals("2014") || StaticMembers.Year.Equals("2015") || StaticMembers.Year.Equals("2016") || StaticMembers.Year.Equals("2017"))
                            {
                                item_data.t_flag3DChannel = 0;
                            }
                            else
                            {
                                item_data.t_flag3DChannel = 0xFF;
                            }
                            item_data.t_subVideoPid = 0xFFFF;
                            item_data.t_favorite = 0;
                            item_data.t_favoritesOrder = new int[5];
                            for (int k2 = 0; k2 < 5; k2++)
                            {
                                item_data.t_favoritesOrder[k2] = 0;
                            }
                            item_data.t_hidden = 0;
                            item_data.t_rememberedbySI = '1';
                            item_data.t_serviceType = 1;
                            item_data.t_frequency = 0;
                            item_data.t_hotelProgramType = 1;
                            LstChannelMap_CableDigital_ATSC_UI.Add(item_data);
                        }
                        i = j;
                    }
                }
                ds.Dispose();
            }
            catch (TVAppException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            finally
            {
                if (ds != null) ds.Dispose();
            }
        }

        /// <summary>
        /// Appends one ChannelInfo for each entry of the list selected by (antennaTypeVal &lt;&lt;
        /// 1) | tunerTypeVal to the shared _ChannelInfoList: 0 air analog, 1 air digital, 2 cable
        /// analog, 3 cable digital, 7 IP channels. Other values add nothing. The bank byte in
        /// t_favorite is split into bank1 (bit 2), bank2 (bit 1) and bank3 (bit 0), so 0b101 gives
        /// 1, 0, 1. Null, format and index errors become ER_UNKNOWN.
        /// </summary>
        public void UpdateATSCLists(int antennaTypeVal, int tunerTypeVal)
        {
            // Example: antenna 1 and tuner 1 give (1 << 1) | 1 = 3; antenna 3 and tuner 1 give (3
            // << 1) | 1 = 7.
            int index = (antennaTypeVal << 1) | tunerTypeVal;

            try
            {

                switch (index)
                {
                    case 0:
                        {
                            for (int i = 0; i < List_AirAnalog_ATSC_UI.Count; i++)
                            {
                                ChannelInfo temp_data = new ChannelInfo();
                                temp_data.majorNumber = (int)List_AirAnalog_ATSC_UI[i].t_majorNumber;
                                temp_data.roomType = List_AirAnalog_ATSC_UI[i].RoomType;
                                // Trailing NUL characters left by the fixed-length name fields are
                                // removed for display.
                                temp_data.channelName = List_AirAnalog_ATSC_UI[i].t_channelName.TrimEnd(new char[] { '\0' });
                                temp_data.ptcNumber = (int)List_AirAnalog_ATSC_UI[i].t_ptc;
                                temp_data.programType = List_AirAnalog_ATSC_UI[i].t_hotelProgramType.ToString(CultureInfo.InvariantCulture);
                                temp_data.bank1 = (List_AirAnalog_ATSC_UI[i].t_favorite >> 2) & 0x1;
                                temp_data.bank2 = (List_AirAnalog_ATSC_UI[i].t_favorite >> 1) & 0x1;
                                temp_data.bank3 = (List_AirAnalog_ATSC_UI[i].t_favorite) & 0x1;
                                temp_data.favorite = List_AirAnalog_ATSC_UI[i].t_favorite;
                                temp_data.antennaType = (int)EAntennaType.ANTENNA_AIR;
                                temp_data.tunerType = (int)ETunerType.ATV;
                                // Analog display numbers are just the major number, with hidden
                                // forced to 0.
                                temp_data.strDispnum = temp_data.majorNumber.ToString();
                                temp_data.hidden = 0;

                                HotelBackendTool.Entity.StaticMembers._ChannelInfoList.Add(temp_data);
                                filterListForRoomtype.Add(i);
                            }
                        }
                        break;

                    case 1:
                        {
                            for (int i = 0; i < List_AirDigital_ATSC_UI.Count; i++)
                            {
                                ChannelInfo temp_data = new ChannelInfo();
                                temp_data.roomType = List_AirDigital_ATSC_UI[i].RoomType;
                                temp_data.majorNumber = (int)List_AirDigital_ATSC_UI[i].t_majorNumber;
                                temp_data.channelName = List_AirDigital_ATSC_UI[i].t_channelName.TrimEnd(new char[] { '\0' });
                                temp_data.programNumber = (int)List_AirDigital_ATSC_UI[i].t_programNumber;
                                temp_data.ptcNumber = (int)List_AirDigital_ATSC_UI[i].t_ptc;
                                temp_data.programType = List_AirDigital_ATSC_UI[i].t_hotelProgramType.ToString(CultureInfo.InvariantCulture);
                                temp_data.bank1 = (List_AirDigital_ATSC_UI[i].t_favorite >> 2) & 0x1;
                                temp_data.bank2 = (List_AirDigital_ATSC_UI[i].t_favorite >> 1) & 0x1;
                                temp_data.bank3 = (List_AirDigital_ATSC_UI[i].t_favorite) & 0x1;
                                temp_data.hidden = List_AirDigital_ATSC_UI[i].t_hidden;
                                temp_data.modulation = List_AirDigital_ATSC_UI[i].t_modulationMode;
                                temp_data.majorNumber = (int)List_AirDigital_ATSC_UI[i].t_majorNumber;
                                temp_data.minorNumber = (int)List_AirDigital_ATSC_UI[i].t_minorNumber;
                                temp_data.antennaType = (int)EAntennaType.ANTENNA_AIR;
                                temp_data.tunerType = (int)ETunerType.DTV;
                                temp_data.favorite = (byte)List_AirDigital_ATSC_UI[i].t_favorite;
                                // hidden is assigned twice in this case; this second value, from
                                // t_hideGuide, is the one kept.
                                temp_data.hidden = List_AirDigital_ATSC_UI[i].t_hideGuide;
                                temp_data.tsId = (int)List_AirDigital_ATSC_UI[i].t_transportStreamId;
                                temp_data.transportStreamId = (int)List_AirDigital_ATSC_UI[i].t_transportStreamId;

                                // The display number is major-minor when a minor exists, such as
                                // 7-3, and otherwise just the major, such as 7. Digital channels
                                // built from XML have minor 0 and therefore show only the major.
                                if (List_AirDigital_ATSC_UI[i].t_minorNumber != 0)
                                {
                                    temp_data.strDispnum = List_AirDigital_ATSC_UI[i].t_majorNumber.ToString(CultureInfo.InvariantCulture) + "-" + List_AirDigital_ATSC_UI[i].t_minorNumber.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    temp_data.strDispnum = List_AirDigital_ATSC_UI[i].t_majorNumber.ToString(CultureInfo.InvariantCulture);
                                }

                                HotelBackendTool.Entity.StaticMembers._ChannelInfoList.Add(temp_data);
                                filterListForRoomtype.Add(i);
                            }
                        }
                        break;

                    case 2:
                        {
                            for (int i = 0; i < List_CableAnalog_ATSC_UI.Count; i++)
                            {
                                ChannelInfo temp_data = new ChannelInfo();
                                temp_data.roomType = List_CableAnalog_ATSC_UI[i].RoomType;
                                temp_data.majorNumber = (int)List_CableAnalog_ATSC_UI[i].t_majorNumber;
                                temp_data.channelName = List_CableAnalog_ATSC_UI[i].t_channelName.TrimEnd(new char[] { '\0' });
                                temp_data.ptcNumber = (int)List_CableAnalog_ATSC_UI[i].t_ptc;
                                temp_data.programType = List_CableAnalog_ATSC_UI[i].t_hotelProgramType.ToString(CultureInfo.InvariantCulture);
                                temp_data.bank1 = (List_CableAnalog_ATSC_UI[i].t_favorite >> 2) & 0x1;
                                temp_data.bank2 = (List_CableAnalog_ATSC_UI[i].t_favorite >> 1) & 0x1;
                                temp_data.bank3 = (List_CableAnalog_ATSC_UI[i].t_favorite) & 0x1;
                                temp_data.favorite = List_CableAnalog_ATSC_UI[i].t_favorite;
                                temp_data.hidden = 0;
                                temp_data.antennaType = (int)EAntennaType.ANTENNA_CABLE;
                                temp_data.tunerType = (int)ETunerType.ATV;
                                temp_data.strDispnum = temp_data.majorNumber.ToString();

                                HotelBackendTool.Entity.StaticMembers._ChannelInfoList.Add(temp_data);
                                filterListForRoomtype.Add(i);
                            }
                        }
                        break;

                    case 3:
                        {
                            for (int i = 0; i < List_CableDigital_ATSC_UI.Count; i++)
                            {
                                ChannelInfo temp_data = new ChannelInfo();
                                temp_data.roomType = List_CableDigital_ATSC_UI[i].RoomType;
                                temp_data.majorNumber = (int)List_CableDigital_ATSC_UI[i].t_majorNumber;
                                temp_data.channelName = List_CableDigital_ATSC_UI[i].t_channelName.TrimEnd(new char[] { '\0' });
                                temp_data.programNumber = (int)List_CableDigital_ATSC_UI[i].t_programNumber;
                                temp_data.ptcNumber = (int)List_CableDigital_ATSC_UI[i].t_ptc;
                                temp_data.programType = List_CableDigital_ATSC_UI[i].t_hotelProgramType.ToString(CultureInfo.InvariantCulture);
                                temp_data.bank1 = (List_CableDigital_ATSC_UI[i].t_favorite >> 2) & 0x1;
                                temp_data.bank2 = (List_CableDigital_ATSC_UI[i].t_favorite >> 1) & 0x1;
                                temp_data.bank3 = (List_CableDigital_ATSC_UI[i].t_favorite) & 0x1;
                                temp_data.hidden = List_CableDigital_ATSC_UI[i].t_hideGuide;
                                temp_data.modulation = List_CableDigital_ATSC_UI[i].t_modulationMode;
                                temp_data.majorNumber = (int)List_CableDigital_ATSC_UI[i].t_majorNumber;
                                temp_data.minorNumber = (int)List_CableDigital_ATSC_UI[i].t_minorNumber;
                                temp_data.antennaType = (int)EAntennaType.ANTENNA_CABLE;
                                temp_data.tunerType = (int)ETunerType.DTV;
                                temp_data.favorite = (byte)List_CableDigital_ATSC_UI[i].t_favorite;
                                temp_data.tsId = (int)List_CableDigital_ATSC_UI[i].t_transportStreamId;
                                temp_data.transportStreamId = (int)List_CableDigital_ATSC_UI[i].t_transportStreamId;

                                if (List_CableDigital_ATSC_UI[i].t_minorNumber != 0)
                                {
                                    temp_data.strDispnum = List_CableDigital_ATSC_UI[i].t_majorNumber.ToString(CultureInfo.InvariantCulture) + "-" + List_CableDigital_ATSC_UI[i].t_minorNumber.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    temp_data.strDispnum = List_CableDigital_ATSC_UI[i].t_majorNumber.ToString(CultureInfo.InvariantCulture);
                                }
                                HotelBackendTool.Entity.StaticMembers._ChannelInfoList.Add(temp_data);
                                filterListForRoomtype.Add(i);
                            }
                        }
                        break;

                    case 7:
                        {
                            for (int i = 0; i < list_for_ui_CableIPChannelsATSC.Count; i++)
                            {
                                ChannelInfo temp_data = new ChannelInfo();
                                // IP entries take a running number from chNumber, which increases
                                // by one for each entry.
                                temp_data.number = chNumber++;
                                temp_data.majorNumber = (int)list_for_ui_CableIPChannelsATSC[i].t_major;
                                temp_data.minorNumber = (int)list_for_ui_CableIPChannelsATSC[i].t_minor;
                                temp_data.programNumber = (int)list_for_ui_CableIPChannelsATSC[i].t_programNumber;
                                temp_data.originNetId = (int)list_for_ui_CableIPChannelsATSC[i].t_originNetId;
                                temp_data.transportStreamId = (int)list_for_ui_CableIPChannelsATSC[i].t_transportStreamId;
                                temp_data.tRemember = list_for_ui_CableIPChannelsATSC[i].t_remember;
                                temp_data.hidden = list_for_ui_CableIPChannelsATSC[i].t_hidden;
                                temp_data.serviceType = (int)list_for_ui_CableIPChannelsATSC[i].t_serviceType;
                                temp_data.modulation = (byte)list_for_ui_CableIPChannelsATSC[i].t_modulationMode;
                                temp_data.favorite = list_for_ui_CableIPChannelsATSC[i].t_hotelBank;
                                temp_data.url = list_for_ui_CableIPChannelsATSC[i].t_url;
                                temp_data.ProgramTypeNumber = list_for_ui_CableIPChannelsATSC[i].t_hotelProgramType;
                                temp_data.tExist = list_for_ui_CableIPChannelsATSC[i].t_exist;
                                temp_data.channelName = list_for_ui_CableIPChannelsATSC[i].t_channelName.TrimEnd(new char[] { '\0' });
                                // favorite is nullable here, so a null bank byte gives null bank
                                // flags rather than 0.
                                temp_data.bank1 = (temp_data.favorite.HasValue) ? (temp_data.favorite >> 2 & 0x1) : (int?)null;
                                temp_data.bank2 = (temp_data.favorite.HasValue) ? (temp_data.favorite >> 1 & 0x1) : (int?)null;
                                temp_data.bank3 = (temp_data.favorite.HasValue) ? (temp_data.favorite & 0x1) : (int?)null;
                                temp_data.programGuide = list_for_ui_CableIPChannelsATSC[i].pad2;
                                temp_data.ptcNumber = (int)list_for_ui_CableIPChannelsATSC[i].t_ptc;
                                temp_data.tType = list_for_ui_CableIPChannelsATSC[i].t_type;
                                temp_data.antennaType = (int)EAntennaType.ANTENNA_ANOTHER;
                                HotelBackendTool.Entity.StaticMembers._ChannelInfoList.Add(temp_data);
                                filterListForRoomtype.Add(i);
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (NullReferenceException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            catch (FormatException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            catch (IndexOutOfRangeException)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
        }

        /// <summary>
        /// Fills the static air and cable PTC tables with the same breakpoints as
        /// Load_DafaultPTCFreq. The constructor calls this one before it reads any default file.
        /// </summary>
        public void Load_ATSCPTCFreq()
        {
            ParseBinaryFile.file_PTCAir.Clear();
            ParseBinaryFile.file_PTCCable.Clear();
            EFrequency eTypeFreq = EFrequency.eKOREA;

            byte curTunerType = (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV");
            if (curTunerType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV") || curTunerType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"))
            {
                AddPtcAir(2, eTypeFreq, 57);
                AddPtcAir(5, eTypeFreq, 79);
                AddPtcAir(7, eTypeFreq, 177);
                AddPtcAir(14, eTypeFreq, 473);
                AddPtcAir(70, eTypeFreq, -1);
                AddPtcAir(-1, eTypeFreq, 0);
                AddPtcCable(1, eTypeFreq, 75);
                AddPtcCable(2, eTypeFreq, 57);
                AddPtcCable(5, eTypeFreq, 79);
                AddPtcCable(7, eTypeFreq, 177);
                AddPtcCable(14, eTypeFreq, 123);
                AddPtcCable(23, eTypeFreq, 219);
                AddPtcCable(95, eTypeFreq, 93);
                AddPtcCable(100, eTypeFreq, 651);
                AddPtcCable(136, eTypeFreq, -1);
                AddPtcCable(-1, eTypeFreq, 0);
            }
            else
            {
                switch (eTypeFreq)
                {
                    case EFrequency.eKOREA:
                        AddPtcCable(1, eTypeFreq, 75);
                        AddPtcCable(2, eTypeFreq, 57);
                        AddPtcCable(5, eTypeFreq, 79);
                        AddPtcCable(7, eTypeFreq, 117);
                        AddPtcCable(14, eTypeFreq, 123);
                        AddPtcCable(23, eTypeFreq, 219);
                        AddPtcCable(95, eTypeFreq, 93);
                        AddPtcCable(100, eTypeFreq, 651);
                        AddPtcCable(136, eTypeFreq, -1);
                        AddPtcCable(-1, eTypeFreq, 0);
                        break;
                    case EFrequency.eJAPAN:
                        AddPtcAir(1, eTypeFreq, 73.75);
                        AddPtcAir(2, eTypeFreq, 55.75);
                        AddPtcAir(5, eTypeFreq, 79.75);
                        AddPtcAir(7, eTypeFreq, 175.75);
                        AddPtcAir(14, eTypeFreq, 121.75);
                        AddPtcAir(23, eTypeFreq, 217.75);
                        AddPtcAir(95, eTypeFreq, 91.75);
                        AddPtcAir(100, eTypeFreq, 649.75);
                        AddPtcAir(136, eTypeFreq, -1);
                        AddPtcAir(-1, eTypeFreq, 0);
                        break;
                    case EFrequency.eUAS:
                        AddPtcAir(1, eTypeFreq, 75);
                        AddPtcAir(2, eTypeFreq, 57);
                        AddPtcAir(5, eTypeFreq, 81);
                        AddPtcAir(7, eTypeFreq, 177);
                        AddPtcAir(14, eTypeFreq, 123);
                        AddPtcAir(23, eTypeFreq, 219);
                        AddPtcAir(95, eTypeFreq, 93);
                        AddPtcAir(100, eTypeFreq, 651);
                        AddPtcAir(136, eTypeFreq, -1);
                        AddPtcAir(-1, eTypeFreq, 0);
                        break;
                    default:
                        AddPtcAir(-1, eTypeFreq, 0);
                        break;
                }
            }
        }
        /// <summary>
        /// Reads 400-byte IP channel records from map-CableI into list_for_ui_CableIPChannelsATSC.
        /// Multi-byte fields are little-endian, the 255-byte URL is read one byte per character,
        /// and the 100-byte name is byte-swapped UTF-16. No exist or CRC check is applied, so every
        /// complete record is added. Any exception makes the method return false instead of
        /// throwing.
        /// </summary>
        protected bool LoadATSCIPChannels(string path)
        {
            string filepath = @"/map-CableI";
            ushort uiTTEipChannelItem_C_SIZE = 400;
            FileStream datafillVariable = null;

            try
            {
                // FileMode.Open throws if the file is missing; the catch below turns that into a
                // false result.
                datafillVariable = new FileStream(path + filepath, FileMode.Open, FileAccess.Read);
                EIPChannelATSC ipChannelInfo = new EIPChannelATSC();
                byte[] readBuf = new byte[uiTTEipChannelItem_C_SIZE];

                ushort bufferfillvariable;
                ushort uiOffset = 0;
                while (datafillVariable.Length != 0)
                {
                    bufferfillvariable = 0;

                    int cnt = datafillVariable.Read(readBuf, 0, uiTTEipChannelItem_C_SIZE);
                    if (cnt < uiTTEipChannelItem_C_SIZE)
                        break;

                    // Layout: major, minor, program number and original network id (2 bytes each),
                    // transport stream id (4), five one-byte fields, URL (255), program type,
                    // exist, two pad bytes, name (100), five 4-byte favorites slots, PTC (2), type
                    // and CRC, 400 bytes in all.
                    ipChannelInfo.t_major = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    ipChannelInfo.t_minor = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    ipChannelInfo.t_programNumber = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    ipChannelInfo.t_originNetId = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    ipChannelInfo.t_transportStreamId = (readBuf[bufferfillvariable + 3] & 0xFF) << 24 | (readBuf[bufferfillvariable + 2] & 0xFF) << 16 | (readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable];
                    bufferfillvariable += 4;
                    ipChannelInfo.t_remember = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    ipChannelInfo.t_hidden = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    ipChannelInfo.t_serviceType = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    ipChannelInfo.t_modulationMode = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    ipChannelInfo.t_hotelBank = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    // URL bytes become chars one for one, so trailing zeros stay in t_url as NUL
                    // characters.
                    char[] arrURLString = new char[255];
                    for (ushort j = 0; j < 255; j++)
                    {
                        arrURLString[j] = Convert.ToChar(readBuf[bufferfillvariable + j]);
                    }
                    string strTitle = new string(arrURLString);
                    ipChannelInfo.t_url = strTitle;
                    bufferfillvariable += 255;
                    ipChannelInfo.t_hotelProgramType = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    ipChannelInfo.t_exist = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    ipChannelInfo.pad2 = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    ipChannelInfo.pad3 = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    // The 50-character name is stored high byte first, so each pair is swapped
                    // before decoding, as in the digital channel reader.
                    byte[] temp = new byte[100];
                    for (ushort j = 0; j < 100; j += 2)
                    {
                        temp[j] = (byte)readBuf[bufferfillvariable + j + 1];
                        temp[j + 1] = (byte)readBuf[bufferfillvariable + j];
                    }
                    char[] arrString = Encoding.Unicode.GetChars(temp);
                    string strChannelName = new string(arrString);
                    ipChannelInfo.t_channelName = strChannelName;
                    bufferfillvariable += 100;
                    ipChannelInfo.t_favoritesOrder = new int[5];
                    for (int j = 0; j < 5; j++)
                    {
                        // Favorites slots are read here as full little-endian 32-bit values,
                        // whereas the analog and digital readers take only the low byte.
                        ipChannelInfo.t_favoritesOrder[j] = (readBuf[bufferfillvariable + 3] & 0xFF) << 24 | (readBuf[bufferfillvariable + 2] & 0xFF) << 16 | (readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable];
                        bufferfillvariable += 4;
                    }
                    ipChannelInfo.t_ptc = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    ipChannelInfo.t_type = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    ipChannelInfo.crc = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    // Every complete record is appended, all-zero ones included.
                    list_for_ui_CableIPChannelsATSC.Add(ipChannelInfo);
                    uiOffset += uiTTEipChannelItem_C_SIZE;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (datafillVariable != null)
                {
                    datafillVariable.Close();
                    datafillVariable.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Writes list_for_ui_CableIPChannelsATSC to map-CableI in the 400-byte layout
        /// LoadATSCIPChannels reads, or deletes the file when the list is empty. FileMode.Create
        /// truncates an existing file, and nothing is padded after the last record. Any exception
        /// makes the method return false.
        /// </summary>
        protected bool SaveATSCIPChannels(string path)
        {
            string filepath = @"/map-CableI";
            ushort uiTTIPChannelItemSize = 400;
            FileStream datafillVariable = null;

            try
            {
                if (list_for_ui_CableIPChannelsATSC.Count > 0)
                {
                    datafillVariable = new FileStream(path + filepath, FileMode.Create);
                    EIPChannelATSC ipChannelInfo = new EIPChannelATSC();
                    ushort bufferfillvariable;

                    for (ushort i = 0; i < list_for_ui_CableIPChannelsATSC.Count; i++)
                    {
                        byte[] buf = new byte[uiTTIPChannelItemSize];
                        bufferfillvariable = 0;
                        ipChannelInfo = list_for_ui_CableIPChannelsATSC[i];

                        buf[bufferfillvariable] = (byte)(ipChannelInfo.t_major & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((ipChannelInfo.t_major & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)(ipChannelInfo.t_minor & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((ipChannelInfo.t_minor & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)(ipChannelInfo.t_programNumber & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((ipChannelInfo.t_programNumber & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)(ipChannelInfo.t_originNetId & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((ipChannelInfo.t_originNetId & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)(ipChannelInfo.t_transportStreamId & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((ipChannelInfo.t_transportStreamId & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((ipChannelInfo.t_transportStreamId & 0x00FF0000) >> 16);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((ipChannelInfo.t_transportStreamId & 0xFF000000) >> 24);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = ipChannelInfo.t_remember;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = ipChannelInfo.t_hidden;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = ipChannelInfo.t_serviceType;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = ipChannelInfo.t_modulationMode;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = ipChannelInfo.t_hotelBank;
                        bufferfillvariable += 1;
                        // A null URL leaves its 255 bytes zero in the fresh buffer; otherwise each
                        // character is cast to its low byte.
                        if (ipChannelInfo.t_url != null)
                        {
                            for (ushort j = 0; j < ipChannelInfo.t_url.Length; j++)
                            {
                                buf[bufferfillvariable + j] = (byte)ipChannelInfo.t_url[j];
                            }
                            for (ushort j = 0; j < (255 - ipChannelInfo.t_url.Length); j++)
                            {
                                buf[bufferfillvariable + ipChannelInfo.t_url.Length + j] = 0x00;
                            }
                        }
                        bufferfillvariable += 255;
                        buf[bufferfillvariable] = ipChannelInfo.t_hotelProgramType;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = ipChannelInfo.t_exist;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = ipChannelInfo.pad2;
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = ipChannelInfo.pad3;
                        bufferfillvariable += 1;
                        // The name is byte-swapped into big-endian UTF-16, like the digital
                        // channel names, and a null name leaves the field zero.
                        if (ipChannelInfo.t_channelName != null)
                        {
                            byte[] temp = Encoding.Unicode.GetBytes(ipChannelInfo.t_channelName);
                            for (ushort j = 0; j < temp.Length; j += 2)
                            {
                                buf[bufferfillvariable + j] = (byte)temp[j + 1];
                                buf[bufferfillvariable + j + 1] = (byte)temp[j];
                            }
                            for (ushort j = 0; j < (12 - temp.Length); j++)
                            {
                                buf[bufferfillvariable + temp.Length + j] = 0x00;
                            }
                        }
                        bufferfillvariable += 100;
                        //Favorites order
                        for (int j = 0; j < 5; j++)
                        {
                            // Favorites order slots are set to -1 on the in-memory entry and
                            // stored as 0xFF bytes.
                            ipChannelInfo.t_favoritesOrder[j] = -1;
                            buf[bufferfillvariable] = (byte)(ipChannelInfo.t_favoritesOrder[j] & 0xFF);
                            bufferfillvariable += 1;
                            buf[bufferfillvariable] = (byte)((ipChannelInfo.t_favoritesOrder[j] & 0xFF00) >> 8);
                            bufferfillvariable += 1;
                            buf[bufferfillvariable] = (byte)((ipChannelInfo.t_favoritesOrder[j] & 0xFF0000) >> 16);
                            bufferfillvariable += 1;
                            buf[bufferfillvariable] = (byte)((ipChannelInfo.t_favoritesOrder[j] & 0xFF000000) >> 24);
                            bufferfillvariable += 1;
                        }
                        buf[bufferfillvariable] = (byte)(ipChannelInfo.t_ptc & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((ipChannelInfo.t_ptc & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = ipChannelInfo.t_type;
                        bufferfillvariable += 1;
                        // The CRC is taken over the buffer before its last byte is set, then
                        // written into that byte.
                        byte crc = CalculateCRC(buf, uiTTIPChannelItemSize);
                        buf[bufferfillvariable] = crc;
                        bufferfillvariable += 1;
                        datafillVariable.Write(buf, 0, uiTTIPChannelItemSize);
                    }
                }
                else
                {
                    // An empty IP list removes any map-CableI the default copy put in place, so no
                    // old IP channels stay in the output.
                    if (File.Exists(path + filepath))
                    {
                        File.Delete(path + filepath);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (datafillVariable != null)
                {
                    datafillVariable.Close();
                    datafillVariable.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Writes list_GenreChannel to HotelCh as 66-byte records: channel type, PTC (2), transport
        /// stream id (4), TTPN (2), dummy (2), reference count, genre (4) and a 50-byte country
        /// list. An empty list deletes the file instead. More than 5 * MAX_PROGRAM_COUNT entries,
        /// or a stream that cannot be written, returns false. Exceptions are rethrown to the
        /// caller.
        /// </summary>
        private bool Save_HotelCh2016(string sPath)
        {
            FileStream datafillVariable = null;
            try
            {
                ushort uiTTChannelGenreSize = 66;

                if (list_GenreChannel.Count <= 0)
                {
                    if (File.Exists(sPath + @"/HotelCh"))
                    {
                        File.Delete(sPath + @"/HotelCh");
                    }
                    return true;
                }

                // OpenOrCreate followed by SetLength(0) replaces any copied HotelCh with the
                // encoded list.
                datafillVariable = new FileStream(sPath + @"/HotelCh", FileMode.OpenOrCreate);


                if ((!datafillVariable.CanWrite) || list_GenreChannel.Count > 5 * MAX_PROGRAM_COUNT)
                {
                    Console.WriteLine(@"File Operation: Write Failed in HotelCh " + "\n");
                    return false;

                }
                datafillVariable.SetLength(0);
                GenreTv updateList = new GenreTv();
                byte[] buf = new byte[uiTTChannelGenreSize];

                ushort bufferfillvariable;

                for (ushort i = 0; i < list_GenreChannel.Count; i++)
                {
                    bufferfillvariable = 0;
                    updateList = list_GenreChannel[i];
                    int extSrcIdAir = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                    int extSrcIdCab = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");

                    // External source entries are stored with PTC 69. When the file is read back,
                    // their PTC is set from TTPN rather than from this value.
                    if (updateList.T_channelType == (byte)extSrcIdAir || updateList.T_channelType == (byte)extSrcIdCab)
                    {
                        updateList.T_ptc = 69;
                    }

                    buf[bufferfillvariable] = updateList.T_channelType;
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)(updateList.T_ptc & 0xFF);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_ptc & 0xFF00) >> 8);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)(updateList.T_TSId & 0xFF);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_TSId & 0xFF00) >> 8);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_TSId & 0xFF0000) >> 16);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_TSId & 0xFF000000) >> 24);
                    bufferfillvariable += 1;

                    buf[bufferfillvariable] = (byte)(updateList.T_TTPN & 0xFF);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_TTPN & 0xFF00) >> 8);
                    bufferfillvariable += 1;
                    // A zero dummy is written as two 0xFF bytes, because OR-ing with 0xFF sets
                    // every bit of the low byte; for example TTPN 0x1234 gives (byte)0x12FF =
                    // 0xFF. A non-zero dummy is written little-endian.
                    if (updateList.T_Dummy == 0)
                    {
                        buf[bufferfillvariable] = (byte)(updateList.T_TTPN | 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)(updateList.T_TTPN | 0xFF);
                        bufferfillvariable += 1;
                    }
                    else
                    {
                        buf[bufferfillvariable] = (byte)(updateList.T_Dummy & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.T_Dummy & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                    }
                    buf[bufferfillvariable] = updateList.T_refCount;
                    bufferfillvariable += 1;

                    buf[bufferfillvariable] = (byte)(updateList.T_Genre & 0xFF);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_Genre & 0xFF00) >> 8);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_Genre & 0xFF0000) >> 16);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_Genre & 0xFF000000) >> 24);
                    bufferfillvariable += 1;

                    // A missing country list is written as 50 0xFF bytes; a present one must hold
                    // at least 50 entries.
                    for (int j = 0; j < 50; j++)
                    {
                        if (updateList.T_countryList != null)
                            buf[bufferfillvariable + j] = updateList.T_countryList[j];
                        else
                            buf[bufferfillvariable + j] = 0xFF;

                    }
                    bufferfillvariable += 50;

                    // The offsets above total 66, so every record in the list is written.
                    if (bufferfillvariable == uiTTChannelGenreSize)
                    {
                        datafillVariable.Write(buf, 0, uiTTChannelGenreSize);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (datafillVariable != null)
                    datafillVariable.Close();
            }

        }

        /// <summary>
        /// Same encoding as Save_HotelCh2016, but with a 100-byte country list, giving 116-byte
        /// records.
        /// </summary>
        private bool Save_HotelCh2017(string sPath)
        {
            FileStream datafillVariable = null;
            try
            {
                ushort uiTTChannelGenreSize = 116;

                if (list_GenreChannel.Count <= 0)
                {
                    if (File.Exists(sPath + @"/HotelCh"))
                    {
                        File.Delete(sPath + @"/HotelCh");
                    }
                    return true;
                }

                datafillVariable = new FileStream(sPath + @"/HotelCh", FileMode.OpenOrCreate);


                if ((!datafillVariable.CanWrite) || list_GenreChannel.Count > 5 * MAX_PROGRAM_COUNT)
                {
                    Console.WriteLine(@"File Operation: Write Failed in HotelCh " + "\n");
                    return false;

                }
                datafillVariable.SetLength(0);
                GenreTv updateList = new GenreTv();
                byte[] buf = new byte[uiTTChannelGenreSize];

                ushort bufferfillvariable;

                for (ushort i = 0; i < list_GenreChannel.Count; i++)
                {
                    bufferfillvariable = 0;
                    updateList = list_GenreChannel[i];
                    int extSrcIdAir = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                    int extSrcIdCab = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");

                    if (updateList.T_channelType == (byte)extSrcIdAir || updateList.T_channelType == (byte)extSrcIdCab)
                    {
                        updateList.T_ptc = 69;
                    }

                    buf[bufferfillvariable] = updateList.T_channelType;
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)(updateList.T_ptc & 0xFF);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_ptc & 0xFF00) >> 8);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)(updateList.T_TSId & 0xFF);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_TSId & 0xFF00) >> 8);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_TSId & 0xFF0000) >> 16);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_TSId & 0xFF000000) >> 24);
                    bufferfillvariable += 1;

                    buf[bufferfillvariable] = (byte)(updateList.T_TTPN & 0xFF);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_TTPN & 0xFF00) >> 8);
                    bufferfillvariable += 1;
                    if (updateList.T_Dummy == 0)
                    {
                        buf[bufferfillvariable] = (byte)(updateList.T_TTPN | 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)(updateList.T_TTPN | 0xFF);
                        bufferfillvariable += 1;
                    }
                    else
                    {
                        buf[bufferfillvariable] = (byte)(updateList.T_Dummy & 0xFF);
                        bufferfillvariable += 1;
                        buf[bufferfillvariable] = (byte)((updateList.T_Dummy & 0xFF00) >> 8);
                        bufferfillvariable += 1;
                    }
                    buf[bufferfillvariable] = updateList.T_refCount;
                    bufferfillvariable += 1;

                    buf[bufferfillvariable] = (byte)(updateList.T_Genre & 0xFF);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_Genre & 0xFF00) >> 8);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_Genre & 0xFF0000) >> 16);
                    bufferfillvariable += 1;
                    buf[bufferfillvariable] = (byte)((updateList.T_Genre & 0xFF000000) >> 24);
                    bufferfillvariable += 1;

                    // The country list takes 100 bytes here, and a missing list is written as 0xFF
                    // bytes.
                    for (int j = 0; j < 100; j++)
                    {
                        if (updateList.T_countryList != null)
                            buf[bufferfillvariable + j] = updateList.T_countryList[j];
                        else
                            buf[bufferfillvariable + j] = 0xFF;

                    }
                    bufferfillvariable += 100;

                    if (bufferfillvariable == uiTTChannelGenreSize)
                    {
                        datafillVariable.Write(buf, 0, uiTTChannelGenreSize);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (datafillVariable != null)
                    datafillVariable.Close();
            }

        }
        /// <summary>
        /// Reads 116-byte HotelCh records into list_GenreChannel, keeping only those whose
        /// reference count is non-zero. For external source channel types the PTC is replaced by
        /// TTPN, so the fixed 69 written by the savers does not come back. Trailing partial records
        /// are ignored, and any exception is rethrown.
        /// </summary>
        private bool LoadFile_HotelCh2017(string sPath)
        {
            FileStream datafillVariable = null;
            try
            {
                ushort uiTTChannelGenreSize = 116;
                GenreTv updateList = new GenreTv();
                datafillVariable = new FileStream(sPath + @"/HotelCh", FileMode.Open, FileAccess.Read);

                byte[] readBuf = new byte[uiTTChannelGenreSize];


                ushort bufferfillvariable;
                ushort uiOffset = 0;

                while (datafillVariable.Length != 0)
                {
                    bufferfillvariable = 0;
                    // Clearing the buffer before each read keeps bytes of the previous record out
                    // of a short final read, which is discarded anyway.
                    Array.Clear(readBuf, 0, readBuf.Length);
                    int cnt = datafillVariable.Read(readBuf, 0, uiTTChannelGenreSize);
                    if (cnt < uiTTChannelGenreSize)
                        break;

                    updateList.T_channelType = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    updateList.T_ptc = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    updateList.T_TSId = (readBuf[bufferfillvariable + 3] & 0xFF) << 24 | (readBuf[bufferfillvariable + 2] & 0xFF) << 16 | (readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable];
                    bufferfillvariable += 4;
                    updateList.T_TTPN = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    updateList.T_Dummy = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    updateList.T_refCount = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;

                    updateList.T_Genre = (readBuf[bufferfillvariable + 3] & 0xFF) << 24 | (readBuf[bufferfillvariable + 2] & 0xFF) << 16 | (readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable];
                    bufferfillvariable += 4;
                    // Each record gets a new 100-byte country array before the bytes are copied
                    // in.
                    updateList.T_countryList = new byte[100];

                    for (ushort j = 0; j < 100; j++)
                    {
                        updateList.T_countryList[j] = readBuf[bufferfillvariable + j];
                    }
                    bufferfillvariable += 100;

                    // A reference count of 0 marks an unused slot, all-zero records included.
                    if (updateList.T_refCount != 0)
                    {
                        int extSrcIdAir = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                        int extSrcIdCab = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");

                        if (updateList.T_channelType == extSrcIdAir || updateList.T_channelType == extSrcIdCab)
                        {
                            updateList.T_ptc = updateList.T_TTPN;
                        }

                        list_GenreChannel.Add(updateList);
                    }
                    uiOffset += uiTTChannelGenreSize;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (datafillVariable != null)
                    datafillVariable.Close();
            }
            return true;
        }

        /// <summary>
        /// Same as LoadFile_HotelCh2017, for the 66-byte 2016 layout with a 50-byte country list.
        /// </summary>
        private bool LoadFile_HotelCh2016(string sPath)
        {
            FileStream datafillVariable = null;
            try
            {
                ushort uiTTChannelGenreSize = 66;

                datafillVariable = new FileStream(sPath + @"/HotelCh", FileMode.Open, FileAccess.Read);

                GenreTv updateList = new GenreTv();

                byte[] readBuf = new byte[uiTTChannelGenreSize];


                ushort bufferfillvariable;
                ushort uiOffset = 0;

                while (datafillVariable.Length != 0)
                {
                    bufferfillvariable = 0;
                    Array.Clear(readBuf, 0, readBuf.Length);
                    int cnt = datafillVariable.Read(readBuf, 0, uiTTChannelGenreSize);
                    if (cnt < uiTTChannelGenreSize)
                        break;

                    updateList.T_channelType = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;
                    updateList.T_ptc = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    updateList.T_TSId = (readBuf[bufferfillvariable + 3] & 0xFF) << 24 | (readBuf[bufferfillvariable + 2] & 0xFF) << 16 | (readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable];
                    bufferfillvariable += 4;
                    updateList.T_TTPN = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    updateList.T_Dummy = (ushort)((readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable]);
                    bufferfillvariable += 2;
                    updateList.T_refCount = readBuf[bufferfillvariable];
                    bufferfillvariable += 1;

                    updateList.T_Genre = (readBuf[bufferfillvariable + 3] & 0xFF) << 24 | (readBuf[bufferfillvariable + 2] & 0xFF) << 16 | (readBuf[bufferfillvariable + 1] & 0xFF) << 8 | readBuf[bufferfillvariable];
                    bufferfillvariable += 4;
                    updateList.T_countryList = new byte[50];

                    for (ushort j = 0; j < 50; j++)
                    {
                        updateList.T_countryList[j] = readBuf[bufferfillvariable + j];
                    }
                    bufferfillvariable += 50;

                    if (updateList.T_refCount != 0)
                    {
                        int extSrcIdAir = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC");
                        int extSrcIdCab = GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC");

                        if (updateList.T_channelType == extSrcIdAir || updateList.T_channelType == extSrcIdCab)
                        {
                            updateList.T_ptc = updateList.T_TTPN;
                        }

                        list_GenreChannel.Add(updateList);
                    }
                    uiOffset += uiTTChannelGenreSize;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (datafillVariable != null) datafillVariable.Close();
            }
            return true;
        }
        #endregion Functions
    }
}
