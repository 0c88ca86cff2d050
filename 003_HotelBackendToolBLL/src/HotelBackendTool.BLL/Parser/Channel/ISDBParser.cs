/*
 * Reads and writes the binary channel-map files of an ISDB television set. These are the analog
 * and digital air and cable maps, a satellite channel map, the satellite, transponder and
 * service-provider databases, and a HotelCh genre file, each made of fixed-size little-endian
 * records. Most loaders clear their public static list, read whole records until a read comes back
 * short, check the trailing CRC byte where the record has one, and append the records they keep.
 * The savers walk the same lists and pack each entry into a buffer in the same byte order; the
 * channel maps are then padded with zeros to record size times MAX_PROGRAM_COUNT. The constructor
 * fills the lists from a default folder chosen by SetStructSize, while Load_Channel_Files and
 * Save_Channel_Files work on a caller's folder. Satellite channels resolve names and tuning data
 * through the satellite, transponder and provider lists, so those lists must be loaded before
 * map-SateD.
 */
using System;
using System.IO;
using System.Text;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.BLL.Utils;
using System.Collections.Generic;
using System.Linq;
using HotelBackendTool.BLL.Exceptions;

namespace HotelBackendTool.BLL.Parser.Channel
{
    /// <summary>
    /// Adds the ISDB record layouts and file routines to ParseBinaryFile, from which CalculateCRC,
    /// MAX_PROGRAM_COUNT, the PTC tables file_PTCAir and file_PTCCable and the external-source
    /// lists come, since none of them is declared in this class.
    /// </summary>
    class ISDBParser : ParseBinaryFile
    {
        /// <summary>
        /// Length of the header in front of the records in SatDataBase.dat and in both transponder
        /// databases. A file too short to hold it makes the loader throw TVAppException before any
        /// record is read.
        /// </summary>
        private const Int32 SATDB_HEADER_SZ = 4;
        /// <summary>
        /// Record sizes in bytes. Each loader reads exactly this many bytes per record, and each
        /// saver writes a record only when its packing offset lands on this value. For the digital
        /// map the count runs like this: 8 bytes of major, minor, video PID and PCR, then 10 flag
        /// bytes, 8 bytes of program number, resolution and type fields, 6 of PTC and network IDs,
        /// 100 of name, 8 of logo, source and TS ID, 20 of favorites, 6 of controls and refresh
        /// rate, then program type and CRC, for 168 in all.
        /// </summary>
        private ushort uiACTTDigitalMemoryItemISDBSize = 168;
        /// <summary>
        /// Analog map record: 12 single-byte fields, four 16-bit words, a 12-byte name, a 4-byte
        /// float frequency, 20 bytes of favorites, a 4-byte spare word and four trailing bytes
        /// ending in the CRC. That is 12 + 8 + 12 + 4 + 20 + 4 + 4 = 64.
        /// </summary>
        private ushort uiTTAnalogMemoryItemISDBSize = 64;
        /// <summary>
        /// Both the satellite-map loader and the saver overwrite this with 168 before sizing their
        /// buffer, matching the 168 bytes their field walk covers.
        /// </summary>
        private ushort uiTTDigitalMemoryItemSatSize = 172;
        /// <summary>
        /// SatDataBase.dat record: the use flag, two 4-byte IDs and the 64-byte name take 73 bytes,
        /// and the loader steps over the remaining 72 to reach 145.
        /// </summary>
        private ushort uiTTSatInfoSize = 145;
        /// <summary>
        /// Transponder record: one use-flag byte plus eleven 4-byte integers, 1 + 44 = 45.
        /// </summary>
        private ushort uiTTTransponderInfoSize = 45;
        /// <summary>
        /// Service-provider record: four 16-bit words and a 100-byte name area, 8 + 100 = 108.
        /// </summary>
        private ushort uiTTServiceProviderInfoSize = 108;
        /// <summary>
        /// HotelCh record: type 1, PTC 2, TS ID 4, TTPN 2, two further bytes, reference count 1,
        /// genre 4 and a 20-byte country list, 36 in all.
        /// </summary>
        private ushort uiSizeGenreTv = 36;
        private const UInt16 SYM_LOW = 6546;
        private const UInt16 SYM_HIGH = 6875;

        /// <summary>
        /// In-memory copy of one map-AirD or map-CableD record. The load and save routines walk
        /// these fields in the file's byte order, with every multi-byte value stored low byte
        /// first; t_favorite has no bytes of its own in the record.
        /// </summary>
        public struct ACTTDigitalMemoryItemISDB
        {
            public ushort t_major;
            public ushort t_minor;
            public ushort t_videoPid;
            public ushort t_pcr;
            public byte t_exist;
            public byte t_eliminate;
            public byte t_remember;
            public byte t_antenna;
            public byte t_type;  // ED_AIR, ED_CABLE, ED_SATELLITE
            public byte t_modulationMode;
            public byte t_hidden;   // FAVORITE, HIDDEN, SKIP
            public byte t_bandwidth;
            public byte t_locked;
            public byte t_hotelBank;
            public ushort t_programNumber;

            public ushort t_horizontalRes;
            public ushort t_verticalRes;

            public byte t_definedResolution;
            public byte t_videoEncodeType;

            public ushort t_ptc;
            public ushort t_originNetId;
            public ushort t_networkId;
            /// <summary>
            /// Always 100 characters after loading, one per file byte, trailing NULs included, so
            /// it maps back to exactly 100 bytes on save.
            /// </summary>
            public string t_channelName;
            public ushort t_logoId;
            public ushort t_sourceId;
            public int t_transportStreamId;
            /// <summary>
            /// Five 4-byte slots. The loader allocates a new array for every record, and the savers
            /// overwrite every slot with -1 in place.
            /// </summary>
            public int[] t_favoritesOrder;
            public ushort t_BroadcasterID;
            public byte t_RemoteKeyControlID;
            public byte t_serviceType;
            public byte t_digitalCopyControl;
            public byte t_audioOutputControl;
            public ushort t_dummy_short;
            public ushort t_refreshRate;

            public byte t_hotelProgramType;
            public byte crc;
            public byte t_favorite;
        }

        /// <summary>
        /// In-memory copy of one 64-byte map-AirA or map-CableA record, fields in file order.
        /// </summary>
        public struct TTAnalogMemoryItemISDB
        {
            public byte t_exist; //0 - Empty Not used 1-Exist
            public byte t_remember;
            public byte t_eliminate;
            public byte t_antenna;
            public byte t_dummy_char2;
            public byte t_modulationMode;
            public byte t_locked;
            public byte t_colorSystem;
            public byte t_soundSystem;
            public byte t_ptc;
            public byte t_serviceStatus;
            public byte t_definedResolution;
            public ushort t_lockedStartTime;
            public ushort t_lockedEndTime;
            public ushort t_programNumber;
            public ushort t_length;

            /// <summary>
            /// Twelve characters, one per file byte, with any NUL padding kept.
            /// </summary>
            public string t_channelName;
            /// <summary>
            /// Stored as the four bytes BitConverter produces for a float. Records with 0 here are
            /// not added to the lists.
            /// </summary>
            public float t_frequency;
            public int[] t_favoritesOrder;
            public int t_dummy_int;
            public byte t_hotelBank;
            public byte t_hotelProgramType;
            public byte t_serviceType;
            public byte crc;
            public byte t_favorite;
        }

        /// <summary>
        /// In-memory copy of one 168-byte map-SateD record. t_ptc carries the transponder ID the
        /// loader looks up, and the fields after crc are filled from the provider, satellite and
        /// transponder lists rather than read from the record.
        /// </summary>
        public struct TTDigitalMemoryItemSat
        {
            public ushort t_programNumber;
            public ushort t_videoPid;
            public ushort t_pcr;
            public byte t_videoEncodeType;
            public byte t_exist;
            public byte t_eliminate;
            public byte t_remember;
            public byte t_antenna;
            public byte t_type;
            public byte t_modulationMode;
            public byte t_locked;
            public byte t_serviceType;
            public byte t_refreshRate;
            public ushort t_serviceId;
            public ushort t_ptc;
            public int t_satelliteId;
            public int t_transportStreamId;
            public ushort t_originNetId;
            public ushort t_networkId;
            public ushort t_horizontalRes;
            public ushort t_verticalRes;
            public string t_channelName;
            public byte t_scrambled;
            public byte t_definedResolution;
            public ushort t_providerNameIndex;
            public int[] t_favoritesOrder;
            public int t_dummy_int;
            public byte t_hotelBank;
            public byte t_dummy_char;
            public ushort t_dummy_short1;
            public ushort t_dummy_short;
            public byte t_hotelProgramType;
            public byte crc;
            public string t_sSrvProName;
            public string t_sSatelliteName;
            public int t_transponderFreq;
            public int t_symbolRate;
            public byte t_pol;
            public byte t_fec;
            public byte t_favorite;
        }

        /// <summary>
        /// One satellite from SatDataBase.dat. Only records whose use flag is 0x55 reach the list.
        /// </summary>
        public struct TTSatInfo
        {
            public byte t_useFlag;
            public int t_satelliteId;
            public int t_transponderNo;
            public string t_sSatname;
        }

        /// <summary>
        /// One record from TransponderDataBase.dat or UserTransponderDataBase.dat. t_ntransponderId
        /// is the key that satellite channels keep in t_ptc.
        /// </summary>
        public struct TTTransponderInfo
        {
            public byte t_useFlag;
            public int t_ntransponderId;
            public int t_nsatelliteId;
            public int t_fFreq;
            public int t_nSymbolRate;
            public int t_polarisation;
            public int t_modulation;
            public int t_fecInner;
            public int t_nhasOAD;
            public int t_nPID;
            public int t_nSigAlgId;
            public int t_nDataFormat;
        }

        /// <summary>
        /// One service provider. t_uiNameIndex is the value satellite channels keep in
        /// t_providerNameIndex, and t_uiSrvProLen caps how many name characters the loader takes.
        /// </summary>
        public struct TTServiceProviderInfo
        {
            public ushort t_tvMode;
            public ushort t_uiNameIndex;
            public ushort t_uiCount;
            public ushort t_uiSrvProLen;
            public string t_sSrvProName;
        }

        /// <summary>
        /// One HotelCh entry. Records with a zero t_refCount are dropped on load, and t_countryList
        /// holds 20 bytes after loading.
        /// </summary>
        public struct GenreTv
        {
            public byte t_channelType;
            public ushort t_ptc;
            public Int32 t_TSId;
            public ushort t_TTPN;
            public byte t_refCount;
            public Int32 t_Genre;
            public byte[] t_countryList;
        }


        /// <summary>
        /// Public static, so the UI can read parsed data without holding the parser. Every instance
        /// shares these lists, and the constructor replaces them with empty ones before loading
        /// defaults, discarding anything an earlier instance loaded.
        /// </summary>
        public static List<TTAnalogMemoryItemISDB> list_for_ui_ISDB_AirA;
        public static List<TTAnalogMemoryItemISDB> list_for_ui_ISDB_CableA;
        public static List<ACTTDigitalMemoryItemISDB> list_for_ui_ISDB_AirD;
        public static List<ACTTDigitalMemoryItemISDB> list_for_ui_ISDB_CableD;
        public static List<TTDigitalMemoryItemSat> list_for_ui_ISDB_Sat;
        public static List<TTSatInfo> list_ISDB_SatalliteDB;
        public static List<TTTransponderInfo> list_ISDB_TransponderDB;
        /// <summary>
        /// User-added transponders, kept apart from the factory list. Lookups search the factory
        /// list first and fall back to this one.
        /// </summary>
        public static List<TTTransponderInfo> list_ISDB_UserTransponderDB;
        public static List<TTServiceProviderInfo> list_ISDB_ServiceProvider;
        public static List<GenreTv> list_ISDB_GenreChannel;

        /// <summary>
        /// Folder of the default map files, set by SetStructSize. File names are appended to it
        /// with a leading backslash.
        /// </summary>
        private string DAFAULT_PATH;


        private enum EDataFormat
        {
            EDF_UNKNOWN,
            SSU_DC
        };

        private enum ESigAlgId
        {
            NONE,
            ASTRA_LOCAL,
            SIRIUS_LOCAL,
        };

        /// <summary>
        /// Builds fresh static lists and fills them from the default folder. SetStructSize must run
        /// before any file check because it sets DAFAULT_PATH. Each file is loaded only if it
        /// exists, so a missing default leaves its list empty. CheckExternalPTCDefault runs after
        /// the air analog map and the external-source maps are in, since it compares the two.
        /// </summary>
        public ISDBParser()
        {
            DAFAULT_PATH = string.Empty;

            // Keeps parser information for easy UI access
            list_for_ui_ISDB_AirA = new List<TTAnalogMemoryItemISDB>();
            list_for_ui_ISDB_CableA = new List<TTAnalogMemoryItemISDB>();
            list_for_ui_ISDB_AirD = new List<ACTTDigitalMemoryItemISDB>();
            list_for_ui_ISDB_CableD = new List<ACTTDigitalMemoryItemISDB>();
            list_ISDB_SatalliteDB = new List<TTSatInfo>();
            list_ISDB_TransponderDB = new List<TTTransponderInfo>();
            list_ISDB_UserTransponderDB = new List<TTTransponderInfo>();
            list_for_ui_ISDB_Sat = new List<TTDigitalMemoryItemSat>();
            list_for_ui_AirEx = new List<TTExtSourceMemoryItem>();
            list_for_ui_CableEx = new List<TTExtSourceMemoryItem>();
            list_ISDB_ServiceProvider = new List<TTServiceProviderInfo>();

            if (list_ISDB_GenreChannel != null)
            {
                list_ISDB_GenreChannel = null;
            }

            list_ISDB_GenreChannel = new List<GenreTv>();

            Console.WriteLine("ISDB parser constructor called");

            //Check size of struct according to year
            SetStructSize();

            // Reads the factory defined PTC
            Load_DafaultPTCFreq();

            // Only the analog maps go through Load_Default_Channel_List here. The constructor does
            // not read the digital maps or map-SateD.
            if (File.Exists(DAFAULT_PATH + "\\map-AirA"))
            {
                Load_Default_Channel_List((byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"));
            }

            if (File.Exists(DAFAULT_PATH + "\\map-CableA"))
            {
                Load_Default_Channel_List((byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"));
            }

            if (File.Exists(DAFAULT_PATH + "\\map-AirE"))
            {
                LoadFile_ExternalMemory(DAFAULT_PATH, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"));
            }

            if (File.Exists(DAFAULT_PATH + "\\map-CableE"))
            {
                LoadFile_ExternalMemory(DAFAULT_PATH, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"));
            }

            // The satellite and provider databases feed the name lookups. TransponderDataBase.dat
            // is loaded as the factory list, with bTransU false.
            if (File.Exists(DAFAULT_PATH + "\\SatDataBase.dat"))
            {
                LoadFile_SatelliteDB(DAFAULT_PATH);
            }

            if (File.Exists(DAFAULT_PATH + "\\ServiceProviders"))
            {
                LoadFile_ServiceProviderDB(DAFAULT_PATH);
            }

            if (File.Exists(DAFAULT_PATH + "\\TransponderDataBase.dat"))
            {
                LoadFile_TransponderDB(DAFAULT_PATH, false);
            }

            // Must follow the map-AirA and map-AirE loads, because it removes air analog entries
            // that collide with external-source items.
            CheckExternalPTCDefault();

            // HotelCh entries are appended to the list created earlier in this constructor.
            if (File.Exists(DAFAULT_PATH + "\\HotelCh"))
            {
                LoadFile_HotelCh(DAFAULT_PATH);
            }

        }

        /// <summary>
        /// Removes from the air analog list every entry whose t_programNumber equals the t_ptc of
        /// an air external-source item whose own t_programNumber is non-zero. Find returns the
        /// first matching item, and when none matches the check relies on the returned item having
        /// t_programNumber 0, which keeps the entry.
        /// </summary>
        public void CheckExternalPTCDefault()
        {
            TTExtSourceMemoryItem TempResult = new TTExtSourceMemoryItem();

            if (list_for_ui_AirEx != null)
            {
                if (list_for_ui_ISDB_AirA != null)
                {
                    for (int i = 0; i < list_for_ui_ISDB_AirA.Count; i++)
                    {
                        TempResult.t_programNumber = 0;
                        TempResult = list_for_ui_AirEx.Find(item =>
                        {
                            if (item.t_ptc == list_for_ui_ISDB_AirA[i].t_programNumber)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        });

                        // After RemoveAt the following entry shifts into index i, so i is stepped
                        // back to examine it on the next pass. Without the step back, the entry
                        // right after each removed one would never be checked.
                        if (TempResult.t_programNumber != 0)
                        {
                            list_for_ui_ISDB_AirA.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the analog and digital record sizes and picks DAFAULT_PATH. When
        /// StaticMembers.Load_flag is set, it uses the folder of a previous load; otherwise it uses
        /// a model-specific folder under the path from FileUtils.getPathLocation. Models other than
        /// the listed strings fall back to the ISDB_HD folder.
        /// </summary>
        private void SetStructSize()
        {
            string Path = string.Empty;
            FileUtils.getPathLocation(ref Path);

            uiTTAnalogMemoryItemISDBSize = 64;
            uiACTTDigitalMemoryItemISDBSize = 168;

            if (StaticMembers.Load_flag)
            {
                DAFAULT_PATH = StaticMembers.Load_path;
            }
            else
            {
                if (StaticMembers.ModelName == "T-MST9IBRCB" || StaticMembers.ModelName == "T-MST9IBRCP")
                {
                    DAFAULT_PATH = Path + @"\Default\ISDB_HD\";
                }
                else if (StaticMembers.ModelName == "T-MST10PIBRCB")
                {
                    DAFAULT_PATH = Path + @"\Default\ISDB_FHDX10\";
                }
                else
                {
                    DAFAULT_PATH = Path + @"\Default\ISDB_HD\";
                }
            }
        }

        /// <summary>
        /// Dispatches on the channel-type code for StaticMembers.Year. ATV and CATV go to the
        /// analog loader, and DTV and CDTV go to the digital loader with bIsAir true or false. Any
        /// other code returns false without touching a file. Each comparison fetches the code again
        /// with GetValFrmChnlDictAsPerYear.
        /// </summary>
        private bool Load_Default_Channel_List(Byte eType)
        {
            bool bResult = false;

            if (eType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"))
            {
                bResult = LoadFile_Analog(DAFAULT_PATH, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"));
            }
            else if (eType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"))
            {
                bResult = LoadFile_AirDigitalISDB(DAFAULT_PATH, true);
            }
            else if (eType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"))
            {
                bResult = LoadFile_Analog(DAFAULT_PATH, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"));
            }
            else if (eType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV"))
            {
                bResult = LoadFile_AirDigitalISDB(DAFAULT_PATH, false);
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }


        /// <summary>
        /// Thin wrapper that always uses the 2011 record layout.
        /// </summary>
        private bool LoadFile_AirDigitalISDB(string sPath, bool bIsAir)
        {
            bool bResult = false;

            bResult = LoadFile_AirDigitalISDB_2011(sPath, bIsAir);

            return bResult;
        }

        /// <summary>
        /// Clears the air or cable digital list and rebuilds it from map-AirD or map-CableD. A
        /// record is listed only when t_exist is non-zero, t_eliminate is not 1, its CRC matches
        /// and t_ptc is non-zero. A CRC mismatch throws TVAppException and stops the whole load,
        /// leaving the list with the records accepted so far. It returns true or throws.
        /// </summary>
        private bool LoadFile_AirDigitalISDB_2011(string sPath, bool bIsAir)
        {
            FileStream f = null;
            string stringPath;

            if (bIsAir)
            {
                list_for_ui_ISDB_AirD.Clear();
                stringPath = "\\map-AirD"; // Open Digital Map
            }
            else
            {
                list_for_ui_ISDB_CableD.Clear();
                stringPath = "\\map-CableD"; // Open Digital Map
            }

            try
            {
                f = new FileStream(sPath + stringPath, FileMode.Open, FileAccess.Read);
                // One struct is reused for every record, and Add stores a copy of it. The copy
                // still shares the t_favoritesOrder array reference, which is why that array is
                // allocated afresh for each record.
                ACTTDigitalMemoryItemISDB temp = new ACTTDigitalMemoryItemISDB();
                Byte[] dataArray = new Byte[uiACTTDigitalMemoryItemISDBSize];
                UInt16 uiByteOffset;
                UInt16 u4ByteCount = 0;

                // f.Length never changes inside the loop, so it ends only through the short-read
                // break. An empty file or a trailing partial record yields no further entries.
                while (f.Length != 0)
                {
                    uiByteOffset = 0;

                    Int32 bytesread = f.Read(dataArray, 0, uiACTTDigitalMemoryItemISDBSize);
                    
                    if (bytesread < uiACTTDigitalMemoryItemISDBSize)
                    {
                        break;
                    }

                    // Two-byte fields are little-endian: bytes 0x34 then 0x12 give 0x1234.
                    temp.t_major = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;

                    temp.t_minor = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;

                    temp.t_videoPid = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;

                    temp.t_pcr = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;

                    temp.t_exist = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_eliminate = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_remember = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_antenna = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_type = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_modulationMode = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_hidden = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_bandwidth = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_locked = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_hotelBank = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_programNumber = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_horizontalRes = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_verticalRes = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_definedResolution = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_videoEncodeType = dataArray[uiByteOffset];
                    uiByteOffset += 1;


                    temp.t_ptc = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_originNetId = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_networkId = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;

                    // The 100 name bytes become 100 chars one to one, so NUL padding stays in the
                    // string and the name packs back into the same 100 bytes on save.
                    char[] charCName = new char[100];
                    string strCName;
                    for (ushort i = 0; i < 100; i++)
                    {
                        charCName[i] = (char)dataArray[uiByteOffset + i];
                    }
                    strCName = new string(charCName);

                    temp.t_channelName = strCName;
                    uiByteOffset += 100;

                    temp.t_logoId = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_sourceId = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_transportStreamId = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;

                    // Slots 0 to 2 set bits 2, 1 and 0 of t_favorite when they are non-zero. For
                    // example, slots 7, 0, 3 give 4 | 1 = 5. The statement after the loop then
                    // replaces t_favorite with t_hotelBank.
                    temp.t_favoritesOrder = new int[5];
                    for (int i = 0; i < 5; i++)
                    {
                        temp.t_favoritesOrder[i] = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                        uiByteOffset += 4;
                        if (i < 3)
                        {
                            if (temp.t_favoritesOrder[i] != 0)
                            {
                                byte nTemp = (byte)(1 << (2 - i));
                                temp.t_favorite = (byte)(temp.t_favorite | nTemp);
                            }
                        }
                    }

                    // From here on t_favorite holds the hotel bank byte for the UI.
                    temp.t_favorite = temp.t_hotelBank;

                    temp.t_digitalCopyControl = dataArray[uiByteOffset];
                    uiByteOffset += 1;
                    temp.t_audioOutputControl = dataArray[uiByteOffset];
                    uiByteOffset += 1;

                    temp.t_dummy_short = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;

                    temp.t_refreshRate = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;

                    temp.t_hotelProgramType = dataArray[uiByteOffset];
                    uiByteOffset += 1;

                    temp.crc = dataArray[uiByteOffset];
                    uiByteOffset += 1;

                    // Empty slots (t_exist 0) and eliminated slots (t_eliminate 1) are passed over
                    // without a CRC check.
                    if (temp.t_exist == 0)
                    {
                        // Empty channel
                        // nothing to do
                    }
                    else
                    {
                        if (temp.t_eliminate != 1)
                        {
                            // CalculateCRC is given the record buffer and the full record size,
                            // and its result must equal the record's last byte.
                            Byte Local_crc = CalculateCRC(dataArray, uiACTTDigitalMemoryItemISDBSize);
                            if (Local_crc != temp.crc)
                            {
                                throw new TVAppException("Error: ISDB Channel File data is not valid");
                            }
                            if (bIsAir)
                            {
                                // Entries with PTC 0 are dropped even when their CRC is valid.
                                if (temp.t_ptc != 0)
                                {
                                    list_for_ui_ISDB_AirD.Add(temp);
                                }
                            }
                            else
                            {
                                if (temp.t_ptc != 0)
                                {
                                    list_for_ui_ISDB_CableD.Add(temp);
                                }
                            }
                        }
                    }
                    u4ByteCount += uiACTTDigitalMemoryItemISDBSize;
                }
                f.Close();
            }
            catch (NullReferenceException ex)
            {
                throw new NullReferenceException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex;  // unhanded exception
            }
            finally
            {
                // The finally closes the stream on every path, including after an exception raised
                // mid-record.
                if (f != null)
                {
                    f.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Thin wrapper that always writes the 2011 record layout.
        /// </summary>
        private bool Save_AirDigital(string sPath, Byte bType)
        {
            bool bResult = false;

            bResult = Save_AirDigital_2011(sPath, bType);

            return bResult;
        }

        /// <summary>
        /// Writes the air list to map-AirD when bType is the DTV code and the cable list to
        /// map-CableD otherwise, one 168-byte record per entry in list order. It then pads the file
        /// with zeros up to 168 × MAX_PROGRAM_COUNT bytes. An unwritable stream or a list longer
        /// than MAX_PROGRAM_COUNT returns false, which Save_Channel_Files turns into a
        /// TVAppException.
        /// </summary>
        private bool Save_AirDigital_2011(string sPath, Byte bType)
        {
            string stringPath;
            List<ACTTDigitalMemoryItemISDB> local_list_for_ui_ISDB_AirD_Cable_D = new List<ACTTDigitalMemoryItemISDB>();

            if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"))
            {
                stringPath = "\\map-AirD"; // Open Digital Map
                // The local variable only refers to the static list; no copy is made.
                local_list_for_ui_ISDB_AirD_Cable_D = list_for_ui_ISDB_AirD;
            }
            else
            {
                stringPath = "\\map-CableD";// Open Digital Map
                local_list_for_ui_ISDB_AirD_Cable_D = list_for_ui_ISDB_CableD;
            }

            FileStream f = null;

            try
            {
                f = new FileStream(sPath + stringPath, FileMode.Create);

                if (!f.CanWrite || local_list_for_ui_ISDB_AirD_Cable_D.Count() > MAX_PROGRAM_COUNT)
                {
                    Console.WriteLine("File Operation: Write Failed in map-AirD \n");
                    return false;
                }


                ACTTDigitalMemoryItemISDB temp = new ACTTDigitalMemoryItemISDB();


                Byte[] dataArray = new Byte[uiACTTDigitalMemoryItemISDBSize];
                UInt16 uiByteOffset;
                UInt32 remaining;

                for (ushort i = 0; i < local_list_for_ui_ISDB_AirD_Cable_D.Count(); i++)
                {
                    uiByteOffset = 0;
                    // temp is a copy of the list element, so clearing t_favorite below does not
                    // change the list. t_favoritesOrder is the same array object, though, so the
                    // -1 writes below also change the list's array.
                    temp = local_list_for_ui_ISDB_AirD_Cable_D[i];
                    dataArray[uiByteOffset] = (byte)(temp.t_major & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_major & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_minor & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_minor & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_videoPid & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_videoPid & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_pcr & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_pcr & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_exist;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_eliminate;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_remember;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_antenna;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_type;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_modulationMode;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_hidden;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_bandwidth;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_locked;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_hotelBank;
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_programNumber & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_programNumber & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_horizontalRes & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_horizontalRes & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_verticalRes & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_verticalRes & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = temp.t_definedResolution;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_videoEncodeType;
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_ptc & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_ptc & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_originNetId & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_originNetId & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_networkId & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_networkId & 0xFF00) >> 8);
                    uiByteOffset++;

                    // Each char is narrowed to one byte and the rest of the 100-byte area is
                    // zeroed. A name loaded from file is already 100 characters, so the padding
                    // loop runs zero times for it.
                    if (temp.t_channelName != null)
                    {
                        for (ushort j = 0; j < temp.t_channelName.Length; j++)
                        {
                            dataArray[uiByteOffset + j] = (byte)temp.t_channelName[j];
                        }

                        for (ushort j = 0; j < (100 - temp.t_channelName.Length); j++)
                        {
                            dataArray[uiByteOffset + temp.t_channelName.Length + j] = 0;
                        }
                    }
                    uiByteOffset += 100;

                    dataArray[uiByteOffset] = (byte)(temp.t_logoId & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_logoId & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_sourceId & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_sourceId & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_transportStreamId & 0x000000FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_transportStreamId & 0x0000FF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_transportStreamId & 0x00FF0000) >> 16);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_transportStreamId & 0xFF000000) >> 24);
                    uiByteOffset++;


                    // Every favorites slot is written as -1, so each slot becomes the bytes FF FF
                    // FF FF whatever the list held. t_favorite itself is never stored.
                    temp.t_favorite = 0;
                    for (int j = 0; j < 5; j++)
                    {
                        temp.t_favoritesOrder[j] = -1;
                        dataArray[uiByteOffset] = (byte)(temp.t_favoritesOrder[j] & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_favoritesOrder[j] & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_favoritesOrder[j] & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_favoritesOrder[j] & 0xFF000000) >> 24);
                        uiByteOffset++;
                    }

                    dataArray[uiByteOffset] = temp.t_digitalCopyControl;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_audioOutputControl;
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_dummy_short & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_dummy_short & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_refreshRate & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_refreshRate & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = temp.t_hotelProgramType;
                    uiByteOffset++;

                    // The CRC is the last byte of the record, so packing ends with the offset at
                    // exactly 168.
                    temp.crc = CalculateCRC(dataArray, uiACTTDigitalMemoryItemISDBSize);
                    dataArray[uiByteOffset] = temp.crc;
                    uiByteOffset++;

                    // The write happens only when the field walk fills the record exactly. A
                    // layout change that alters the byte total would drop every record rather than
                    // write a misaligned file.
                    if (uiByteOffset == uiACTTDigitalMemoryItemISDBSize)
                    {
                        f.Write(dataArray, 0, (int)uiACTTDigitalMemoryItemISDBSize);
                    }
                }

                // Zero padding brings the file to 168 × MAX_PROGRAM_COUNT bytes. For example, 10
                // entries written leave 168 × MAX_PROGRAM_COUNT − 1680 zero bytes. Zeroed records
                // have t_exist 0, so the loader skips them.
                remaining = (uint)((uiACTTDigitalMemoryItemISDBSize * MAX_PROGRAM_COUNT) - (uint)f.Length);
                if (remaining != 0)
                {
                    Byte[] dataArrayRem = new Byte[remaining];
                    f.Write(dataArrayRem, 0, (int)remaining);
                }

                f.Close();
            }
            catch (NullReferenceException ex)
            {
                // Here a null reference surfaces as TVAppException rather than as a rethrown
                // NullReferenceException.
                throw new TVAppException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (f != null) { f.Close(); f.Dispose(); };
            }

            return true;
        }

        /// <summary>
        /// Thin wrapper that always uses the 2011 analog layout.
        /// </summary>
        private bool LoadFile_Analog(string sPath, Byte bType)
        {
            bool bResult = false;

            bResult = LoadFile_Analog_2011(sPath, bType);

            return bResult;
        }

        /// <summary>
        /// Clears the air or cable analog list and refills it from map-AirA or map-CableA. bType is
        /// compared with the ATV code, and any other value means cable. A record is listed when
        /// t_exist is non-zero, t_eliminate is not 1, the CRC matches and t_frequency is non-zero.
        /// A CRC mismatch throws TVAppException and ends the load.
        /// </summary>
        private bool LoadFile_Analog_2011(string sPath, Byte bType)
        {
            string stringPath;

            if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"))
            {
                list_for_ui_ISDB_AirA.Clear();
                stringPath = "\\map-AirA"; // Open Analog Map
            }
            else
            {
                list_for_ui_ISDB_CableA.Clear();
                stringPath = "\\map-CableA"; // Open Analog Map
            }

            FileStream f = null;

            try
            {
                f = new FileStream(sPath + stringPath, FileMode.Open, FileAccess.Read);
                TTAnalogMemoryItemISDB temp = new TTAnalogMemoryItemISDB();
                Byte[] dataArray = new Byte[uiTTAnalogMemoryItemISDBSize];
                UInt16 uiByteOffset;
                UInt16 u4ByteCount = 0;

                while (f.Length != 0)
                {
                    uiByteOffset = 0;

                    Int32 bytesread = f.Read(dataArray, 0, uiTTAnalogMemoryItemISDBSize);

                    if (bytesread < uiTTAnalogMemoryItemISDBSize)
                    {
                        break;
                    }

                    temp.t_exist = dataArray[uiByteOffset++];
                    temp.t_remember = dataArray[uiByteOffset++];
                    temp.t_eliminate = dataArray[uiByteOffset++];

                    // Eliminated records are passed over after only three bytes are decoded,
                    // before any CRC check.
                    if (temp.t_eliminate == 1)
                    {
                        u4ByteCount += uiTTAnalogMemoryItemISDBSize;
                        continue;
                    }

                    temp.t_antenna = dataArray[uiByteOffset++];
                    temp.t_dummy_char2 = dataArray[uiByteOffset++];
                    temp.t_modulationMode = dataArray[uiByteOffset++];
                    temp.t_locked = dataArray[uiByteOffset++];
                    temp.t_colorSystem = dataArray[uiByteOffset++];
                    temp.t_soundSystem = dataArray[uiByteOffset++];
                    temp.t_ptc = dataArray[uiByteOffset++];
                    temp.t_serviceStatus = dataArray[uiByteOffset++];
                    temp.t_definedResolution = dataArray[uiByteOffset++];
                    // Each 16-bit field is low byte first. C# evaluates the left operand of |
                    // before the right, so the first ++ reads the low byte and the second the high
                    // byte. Bytes 0x10 then 0x02 give 0x0210.
                    temp.t_lockedStartTime = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    temp.t_lockedEndTime = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    temp.t_programNumber = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    temp.t_length = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    var charName = new char[12];
                    string strName;
                    for (ushort i = 0; i < 12; i++)
                    {
                        charName[i] = (char)dataArray[uiByteOffset + i];
                    }
                    strName = new string(charName);
                    temp.t_channelName = strName;
                    uiByteOffset += 12;
                    // BitConverter reads these four bytes in the machine's byte order.
                    temp.t_frequency = BitConverter.ToSingle(dataArray, uiByteOffset);
                    uiByteOffset += 4;

                    temp.t_favorite = 0;
                    // Slots 0 to 2 set bits 2, 1 and 0 of t_favorite when non-zero. t_favorite is
                    // reset to 0 first because temp is reused across records.
                    temp.t_favoritesOrder = new int[5];
                    for (int i = 0; i < 5; i++)
                    {
                        temp.t_favoritesOrder[i] = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                        uiByteOffset += 4;
                        if (i < 3)
                        {
                            if (temp.t_favoritesOrder[i] != 0)
                            {
                                byte nTemp = (byte)(1 << (2 - i));
                                temp.t_favorite = (byte)(temp.t_favorite | nTemp);
                            }
                        }
                    }

                    temp.t_dummy_int = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;
                    temp.t_hotelBank = dataArray[uiByteOffset++];
                    // t_favorite is replaced by the hotel bank byte. SaveFile_Analog_2011 copies
                    // t_favorite back into t_hotelBank, so a UI change to t_favorite ends up in
                    // the file's hotel bank byte.
                    temp.t_favorite = temp.t_hotelBank;
                    temp.t_hotelProgramType = dataArray[uiByteOffset++];
                    temp.t_serviceType = dataArray[uiByteOffset++];
                    temp.crc = dataArray[uiByteOffset++];

                    if (temp.t_exist == 0)
                    {
                        // Empty channel
                        continue;
                    }
                    else
                    {
                        if (temp.t_eliminate == 1)
                            continue;
                        // The CRC covers the 64-byte buffer as passed to CalculateCRC and must
                        // equal the record's last byte.
                        Byte Local_crc = CalculateCRC(dataArray, uiTTAnalogMemoryItemISDBSize);
                        if (Local_crc != temp.crc)
                        {
                            throw new TVAppException("Error: ISDB Channel File data is not valid");
                        }
                        // Entries with frequency 0 are not listed.
                        if (temp.t_frequency != 0)
                        {
                            if (bType == (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"))
                            {
                                list_for_ui_ISDB_AirA.Add(temp);
                            }
                            else
                            {
                                list_for_ui_ISDB_CableA.Add(temp);
                            }
                        }
                    }

                    u4ByteCount += uiTTAnalogMemoryItemISDBSize;
                }
            }
            catch (NullReferenceException ex)
            {
                throw new NullReferenceException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex; // unhandled exception
            }
            finally
            {
                if (f != null) { f.Close(); f.Dispose(); };
            }

            return true;
        }
        
        /// <summary>
        /// Thin wrapper that always writes the 2011 analog layout.
        /// </summary>
        private bool SaveFile_Analog(string sPath, Byte bType)
        {
            bool bResult;

            bResult = SaveFile_Analog_2011(sPath, bType);

            return bResult;
        }

        /// <summary>
        /// Writes the ATV list to map-AirA when bType is the ATV code and the cable list to
        /// map-CableA otherwise, one 64-byte record per entry. It then pads with zeros to 64 ×
        /// MAX_PROGRAM_COUNT bytes. An unwritable stream returns false.
        /// </summary>
        private bool SaveFile_Analog_2011(string sPath, Byte bType)
        {
            FileStream f = null;

            try
            {
                string stringPath;
                List<TTAnalogMemoryItemISDB> local_list_for_ui_ISDB_AirA_Cable_A = new List<TTAnalogMemoryItemISDB>();

                if (bType == (byte)(GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV")))
                {
                    stringPath = "\\map-AirA"; // Open Analog Map
                    local_list_for_ui_ISDB_AirA_Cable_A = list_for_ui_ISDB_AirA;
                }
                else
                {
                    stringPath = "\\map-CableA";// Open Analog Map
                    local_list_for_ui_ISDB_AirA_Cable_A = list_for_ui_ISDB_CableA;
                }

                f = new FileStream(sPath + stringPath, FileMode.Create);

                if (!f.CanWrite)
                {
                    Console.WriteLine("File Operation: Write Failed in map-AirA \n");
                    return false;
                }


                TTAnalogMemoryItemISDB temp = new TTAnalogMemoryItemISDB();
                Byte[] dataArray = new Byte[uiTTAnalogMemoryItemISDBSize];
                UInt16 uiByteOffset = 0;
                UInt32 remaining;

                for (ushort i = 0; i < local_list_for_ui_ISDB_AirA_Cable_A.Count(); i++)
                {
                    // temp is a struct copy, but t_favoritesOrder is shared with the list entry,
                    // so setting the slots to -1 below also changes the list's array.
                    temp = local_list_for_ui_ISDB_AirA_Cable_A[i];
                    uiByteOffset = 0;

                    dataArray[uiByteOffset++] = temp.t_exist;
                    dataArray[uiByteOffset++] = temp.t_remember;
                    dataArray[uiByteOffset++] = temp.t_eliminate;
                    dataArray[uiByteOffset++] = temp.t_antenna;
                    dataArray[uiByteOffset++] = temp.t_dummy_char2;
                    dataArray[uiByteOffset++] = temp.t_modulationMode;
                    dataArray[uiByteOffset++] = temp.t_locked;
                    dataArray[uiByteOffset++] = temp.t_colorSystem;
                    dataArray[uiByteOffset++] = temp.t_soundSystem;
                    dataArray[uiByteOffset++] = temp.t_ptc;
                    dataArray[uiByteOffset++] = temp.t_serviceStatus;
                    dataArray[uiByteOffset++] = temp.t_definedResolution;
                    dataArray[uiByteOffset++] = (byte)(temp.t_lockedStartTime & 0x00FF);
                    dataArray[uiByteOffset++] = (byte)((temp.t_lockedStartTime & 0xFF00) >> 8);
                    dataArray[uiByteOffset++] = (byte)(temp.t_lockedEndTime & 0x00FF);
                    dataArray[uiByteOffset++] = (byte)((temp.t_lockedEndTime & 0xFF00) >> 8);

                    dataArray[uiByteOffset++] = (byte)(temp.t_programNumber & 0x00FF);
                    dataArray[uiByteOffset++] = (byte)((temp.t_programNumber & 0xFF00) >> 8);
                    dataArray[uiByteOffset++] = (byte)(temp.t_length & 0x00FF);
                    dataArray[uiByteOffset++] = (byte)((temp.t_length & 0xFF00) >> 8);

                    // Name chars are narrowed to bytes and zero-padded to 12. Names loaded from
                    // file are already 12 long, so the padding loop runs zero times for them.
                    for (ushort j = 0; j < (ushort)temp.t_channelName.Length; j++)
                    {
                        dataArray[uiByteOffset + j] = (byte)temp.t_channelName[j];
                    }

                    for (ushort j = 0; j < (12 - temp.t_channelName.Length); j++)
                    {
                        dataArray[uiByteOffset + temp.t_channelName.Length + j] = 0;
                    }
                    uiByteOffset += 12;

                    // Written with BitConverter, matching how the loader reads the float back.
                    byte[] temp_float = new byte[4];
                    temp_float = BitConverter.GetBytes(temp.t_frequency);
                    for (int j = 0; j < 4; j++)
                    {
                        dataArray[uiByteOffset++] = temp_float[j];
                    }

                    // The hotel bank byte written is whatever the UI left in t_favorite, the field
                    // the loader filled from it.
                    temp.t_hotelBank = temp.t_favorite;
                    temp.t_favorite = 0;

                    for (int j = 0; j < 5; j++)
                    {
                        temp.t_favoritesOrder[j] = -1;
                        dataArray[uiByteOffset] = (byte)(temp.t_favoritesOrder[j] & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_favoritesOrder[j] & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_favoritesOrder[j] & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_favoritesOrder[j] & 0xFF000000) >> 24);
                        uiByteOffset++;
                    }

                    dataArray[uiByteOffset] = (byte)(temp.t_dummy_int & 0x000000FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_dummy_int & 0x0000FF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_dummy_int & 0x00FF0000) >> 16);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_dummy_int & 0xFF000000) >> 24);
                    uiByteOffset++;

                    dataArray[uiByteOffset++] = temp.t_hotelBank;
                    dataArray[uiByteOffset++] = temp.t_hotelProgramType;
                    dataArray[uiByteOffset++] = temp.t_serviceType;

                    // The CRC is the final byte, so the offset reaches 64 only if every field
                    // above kept its size.
                    temp.crc = CalculateCRC(dataArray, uiTTAnalogMemoryItemISDBSize);
                    dataArray[uiByteOffset++] = temp.crc;
                    if (uiByteOffset == uiTTAnalogMemoryItemISDBSize)
                    {
                        f.Write(dataArray, 0, (int)uiTTAnalogMemoryItemISDBSize);
                    }
                }
                f.Flush();
                local_list_for_ui_ISDB_AirA_Cable_A = null;
                // Padding brings the file to 64 × MAX_PROGRAM_COUNT bytes. For example, 3 entries
                // written leave 64 × MAX_PROGRAM_COUNT − 192 zero bytes.
                remaining = (uint)((uiTTAnalogMemoryItemISDBSize * MAX_PROGRAM_COUNT) - (uint)f.Length);
                if (remaining != 0)
                {
                    Byte[] dataArrayRem = new Byte[remaining];
                    f.Write(dataArrayRem, 0, (int)remaining);
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (f != null) { f.Close(); };
            }

            return true;
        }

        /// <summary>
        /// Thin wrapper that always uses the 2011 satellite layout.
        /// </summary>
        private bool LoadFile_Satellite(string sPath)
        {
            bool bResult = false;

            bResult = LoadFile_Satellite_2011(sPath);

            return bResult;
        }

        /// <summary>
        /// Rebuilds list_for_ui_ISDB_Sat from map-SateD. Each accepted record takes its provider
        /// name from t_providerNameIndex and its satellite name from t_satelliteId. Its frequency,
        /// symbol rate, polarisation and FEC come from the transponder whose ID equals t_ptc, so
        /// the satellite, provider and transponder lists must already be loaded. Records with
        /// t_exist 0, t_eliminate 1 or t_ptc 0 are left out, and a CRC mismatch throws
        /// TVAppException.
        /// </summary>
        private bool LoadFile_Satellite_2011(string sPath)
        {
            FileStream f = null;

            try
            {
                if (list_for_ui_ISDB_Sat != null)
                {
                    list_for_ui_ISDB_Sat.Clear();
                }

                // Fixes the record size at 168 before the buffer below is sized from it.
                uiTTDigitalMemoryItemSatSize = (ushort)168;

                f = new FileStream(sPath + "\\map-SateD", FileMode.Open, FileAccess.Read);

                TTDigitalMemoryItemSat temp = new TTDigitalMemoryItemSat();
                Byte[] dataArray = new Byte[uiTTDigitalMemoryItemSatSize];
                UInt16 uiByteOffset;
                UInt16 u4ByteCount = 0;

                // As in the other loaders, only a short read ends this loop, because f.Length
                // stays constant.
                while (f.Length != 0)
                {
                    uiByteOffset = 0;

                    Int32 bytesread = f.Read(dataArray, 0, uiTTDigitalMemoryItemSatSize);
                    
                    if (bytesread < uiTTDigitalMemoryItemSatSize)
                    {
                        break;
                    }

                    temp.t_programNumber = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_videoPid = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_pcr = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_videoEncodeType = dataArray[uiByteOffset++];

                    temp.t_exist = dataArray[uiByteOffset++];
                    temp.t_eliminate = dataArray[uiByteOffset++];

                    temp.t_remember = dataArray[uiByteOffset++];
                    temp.t_antenna = dataArray[uiByteOffset++];
                    temp.t_type = dataArray[uiByteOffset++];
                    temp.t_modulationMode = dataArray[uiByteOffset++];
                    temp.t_locked = dataArray[uiByteOffset++];
                    temp.t_serviceType = dataArray[uiByteOffset++];
                    temp.t_refreshRate = dataArray[uiByteOffset++];
                    temp.t_serviceId = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;

                    temp.t_ptc = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_satelliteId = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;

                    temp.t_transportStreamId = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;
                    temp.t_originNetId = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_networkId = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;

                    temp.t_horizontalRes = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_verticalRes = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;


                    // The name area is 100 bytes copied one to one into chars, NULs included.
                    char[] charCName = new char[100];
                    string strCName;
                    for (ushort i = 0; i < 100; i++)
                    {
                        charCName[i] = (char)dataArray[uiByteOffset + i];
                    }
                    strCName = new string(charCName);

                    temp.t_channelName = strCName;
                    uiByteOffset += 100;

                    temp.t_scrambled = dataArray[uiByteOffset++];
                    temp.t_definedResolution = dataArray[uiByteOffset++];
                    temp.t_providerNameIndex = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_favorite = 0;
                    temp.t_favoritesOrder = new int[5];
                    // Slots 0 to 2 map to bits 2, 1 and 0 of t_favorite, and t_hotelBank then
                    // replaces that value for the UI.
                    for (int i = 0; i < 5; i++)
                    {
                        temp.t_favoritesOrder[i] = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                        uiByteOffset += 4;
                        if (i < 3)
                        {
                            if (temp.t_favoritesOrder[i] != 0)
                            {
                                byte nTemp = (byte)(1 << (2 - i));
                                temp.t_favorite = (byte)(temp.t_favorite | nTemp);
                            }
                        }
                    }

                    temp.t_hotelBank = dataArray[uiByteOffset];
                    uiByteOffset += 1;

                    temp.t_favorite = temp.t_hotelBank;
                    temp.t_dummy_int = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    temp.t_dummy_char = dataArray[uiByteOffset++];
                    temp.t_dummy_short1 = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_dummy_short = (ushort)((dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 2;
                    temp.t_hotelProgramType = dataArray[uiByteOffset++];
                    temp.crc = dataArray[uiByteOffset++];

                    if (temp.t_exist == 0)
                    {
                        continue;
                    }
                    else
                    {
                        if (temp.t_eliminate == 1)
                            continue;
                        // The CRC is checked only after the exist and eliminate tests pass, so
                        // empty slots never fail it.
                        Byte Local_crc = CalculateCRC(dataArray, uiTTDigitalMemoryItemSatSize);

                        if (Local_crc != temp.crc)
                        {
                            throw new TVAppException("Error: ISDB Channel File data is not valid");
                        }
                        // GetServiceProName and GetSatelliteName return null when no entry
                        // matches.
                        temp.t_sSrvProName = GetServiceProName(temp.t_providerNameIndex);
                        temp.t_sSatelliteName = GetSatelliteName(temp.t_satelliteId);
                        TTTransponderInfo tTransponderInfo = GetTransponderByTranID(temp.t_ptc);
                        // GetTransponderByTranID returns an all-zero struct when neither
                        // transponder list has the ID. A zero t_ntransponderId therefore means no
                        // match, and the tuning fields are not set from it.
                        if (tTransponderInfo.t_ntransponderId != 0)
                        {
                            temp.t_transponderFreq = tTransponderInfo.t_fFreq;
                            temp.t_symbolRate = tTransponderInfo.t_nSymbolRate;
                            temp.t_pol = (Byte)tTransponderInfo.t_polarisation;
                            temp.t_fec = (Byte)tTransponderInfo.t_fecInner;
                        }
                        if (list_for_ui_ISDB_Sat != null && temp.t_ptc != 0)
                        {
                            list_for_ui_ISDB_Sat.Add(temp);
                        }
                    }
                    u4ByteCount += uiTTDigitalMemoryItemSatSize;
                }
            }
            catch (NullReferenceException ex)
            {
                throw new NullReferenceException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex; // unhandled exception
            }
            finally
            {
                if (f != null)
                {
                    f.Close();
                    f.Dispose();
                }
            }
            return true;
        }


        /// <summary>
        /// Rebuilds list_ISDB_SatalliteDB from SatDataBase.dat, which holds a 4-byte header that
        /// must be present followed by 145-byte records. Only records whose first byte is 0x55 are
        /// decoded and kept.
        /// </summary>
        private bool LoadFile_SatelliteDB(string sPath)
        {
            FileStream f = null;
            try
            {
                if (list_ISDB_SatalliteDB != null)
                {
                    list_ISDB_SatalliteDB.Clear();
                }
                f = new FileStream(sPath + "\\SatDataBase.dat", FileMode.Open, FileAccess.Read);
                TTSatInfo temp = new TTSatInfo();
                Byte[] dataArray = new Byte[uiTTSatInfoSize];
                byte[] SatUseFlagBuffer = new byte[SATDB_HEADER_SZ];
                // A file shorter than the header is rejected with TVAppException before any record
                // is read.
                if (f.Read(SatUseFlagBuffer, 0, SATDB_HEADER_SZ) < SATDB_HEADER_SZ)
                {
                    throw new TVAppException("SatelliteDB.dat file is not valid");
                }
                UInt32 siDataVer = (uint)(((SatUseFlagBuffer[3] & 0xFF) << 24) | ((SatUseFlagBuffer[2] & 0xFF) << 16) | ((SatUseFlagBuffer[1] & 0xFF) << 8) | (SatUseFlagBuffer[0] & 0xFF));
                UInt16 uiByteOffset;
                UInt16 u4ByteCount = 0;

                while (f.Length != 0)
                {
                    uiByteOffset = 0;
                    Int32 bytesread = f.Read(dataArray, 0, uiTTSatInfoSize);
                    if (bytesread < uiTTSatInfoSize)
                    {
                        break;
                    }
                    temp.t_useFlag = dataArray[uiByteOffset++];

                    // Records with any other use flag are passed over without further decoding.
                    if (temp.t_useFlag != 0x55)
                    {
                        continue;
                    }

                    temp.t_satelliteId = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;
                    temp.t_transponderNo = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;
                    
                    // The 64-byte name area is read as 32 two-byte units, keeping the first byte
                    // of each, so bytes 'A', 0, 'B', 0 give "AB". The array has one spare slot
                    // that stays NUL, and TrimEnd removes it along with any other trailing NULs.
                    var charName = new char[64 / 2 + 1];
                    ushort j = 0;
                    for (ushort i = 0; j < 64 / 2; i += 2)
                    {
                        charName[j] = (char)dataArray[uiByteOffset + i];
                        j++;
                    }
                    string strName = new string(charName);
                    temp.t_sSatname = strName.TrimEnd('\0');
                    uiByteOffset += 64;

                    // Moves the offset to the end of the record; the 72 bytes after the name are
                    // not decoded.
                    uiByteOffset += (ushort)(uiTTSatInfoSize - uiByteOffset);

                    if(list_ISDB_SatalliteDB != null) list_ISDB_SatalliteDB.Add(temp);
                    u4ByteCount += uiTTSatInfoSize;
                }
            }
            catch (NullReferenceException ex)
            {
                throw new NullReferenceException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex;  // unhandled exception
            }
            finally
            {
                if (f != null)
                {
                    f.Close();
                    f.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Loads the factory list from TransponderDataBase.dat when bTransU is false, or the user
        /// list from UserTransponderDataBase.dat when it is true, after a required 4-byte header.
        /// Every 45-byte record is kept whatever its use flag, decoded as eleven little-endian
        /// 4-byte integers after the flag byte.
        /// </summary>
        private bool LoadFile_TransponderDB(string sPath, bool bTransU)
        {
            FileStream f = null;
            try
            {
                string stringPath;
                if (!bTransU)
                {
                    if (list_ISDB_TransponderDB != null)
                    {
                        list_ISDB_TransponderDB.Clear();
                    }
                    stringPath = "\\TransponderDataBase.dat";
                }
                else
                {
                    if (list_ISDB_UserTransponderDB != null)
                    {
                        list_ISDB_UserTransponderDB.Clear();
                    }
                    stringPath = "\\UserTransponderDataBase.dat";
                }
                f = new FileStream(sPath + stringPath, FileMode.Open, FileAccess.Read);
                TTTransponderInfo temp = new TTTransponderInfo();
                Byte[] dataArray = new Byte[uiTTTransponderInfoSize]; //tran_size
                byte[] TrUseFlagBuffer = new byte[SATDB_HEADER_SZ];
                // A file shorter than the header is rejected with TVAppException.
                if (f.Read(TrUseFlagBuffer, 0, SATDB_HEADER_SZ) < SATDB_HEADER_SZ)
                {
                    throw new TVAppException("TransponderDataBase.dat file is not valid");
                }
                UInt32 trDataVer = (uint)(((TrUseFlagBuffer[3] & 0xFF) << 24) | ((TrUseFlagBuffer[2] & 0xFF) << 16) | ((TrUseFlagBuffer[1] & 0xFF) << 8) | (TrUseFlagBuffer[0] & 0xFF));
                UInt16 uiByteOffset;
                UInt16 u4ByteCount = 0;

                while (f.Length != 0)
                {
                    uiByteOffset = 0;

                    Int32 bytesread = f.Read(dataArray, 0, uiTTTransponderInfoSize);
                    if (bytesread < uiTTTransponderInfoSize)
                    {
                        break;
                    }
                    temp.t_useFlag = dataArray[uiByteOffset++];

                    temp.t_ntransponderId = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	Transponder ID
                    temp.t_nsatelliteId = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	Satellite ID
                    temp.t_fFreq = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	Frequency
                    temp.t_nSymbolRate = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	Symbol Rate
                    temp.t_polarisation = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	Polarisation
                    temp.t_modulation = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	Modulation
                    temp.t_fecInner = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	FecInner
                    temp.t_nhasOAD = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	has OAD
                    temp.t_nPID = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	PID
                    temp.t_nSigAlgId = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	Signal Algorithm
                    temp.t_nDataFormat = ((dataArray[uiByteOffset + 3] & 0xFF) << 24 | (dataArray[uiByteOffset + 2] & 0xFF) << 16 | (dataArray[uiByteOffset + 1] & 0xFF) << 8 | dataArray[uiByteOffset]);
                    uiByteOffset += 4;	    //	Data Format
                    uiByteOffset += (ushort)(uiTTTransponderInfoSize - uiByteOffset);  //	reserved
                    // With bTransU false the factory list receives the record. Otherwise, or when
                    // the factory list is null, the user list does.
                    if (!bTransU && list_ISDB_TransponderDB != null)
                    {
                        list_ISDB_TransponderDB.Add(temp);
                    }
                    else if (list_ISDB_UserTransponderDB != null)
                    {
                        list_ISDB_UserTransponderDB.Add(temp);
                    }

                    u4ByteCount += uiTTTransponderInfoSize;
                }
            }
            catch (NullReferenceException ex)
            {
                throw new NullReferenceException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (f != null)
                {
                    f.Close();
                    f.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Thin wrapper that always uses the 2010 provider layout.
        /// </summary>
        private bool LoadFile_ServiceProviderDB(string sPath)
        {
            bool bResult = false;

            bResult = LoadFile_ServiceProviderDB_2010(sPath);

            return bResult;
        }

        /// <summary>
        /// Rebuilds list_ISDB_ServiceProvider from ServiceProviders, a file of 108-byte records
        /// with no header. Records are kept without a flag or CRC check.
        /// </summary>
        private bool LoadFile_ServiceProviderDB_2010(string sPath)
        {
            try
            {
                if (list_ISDB_ServiceProvider != null)
                {
                    list_ISDB_ServiceProvider.Clear();
                }
                FileStream f = new FileStream(sPath + "\\ServiceProviders", FileMode.Open, FileAccess.Read);
                TTServiceProviderInfo temp = new TTServiceProviderInfo();
                Byte[] dataArray = new Byte[uiTTServiceProviderInfoSize];
                UInt16 uiByteOffset;
                UInt16 u4ByteCount = 0;

                while (f.Length != 0)
                {
                    uiByteOffset = 0;

                    Int32 bytesread = f.Read(dataArray, 0, uiTTServiceProviderInfoSize);
                    
                    if (bytesread < uiTTServiceProviderInfoSize)
                    {
                        break;
                    }

                    // Each word is low byte first, relying on C#'s left-to-right evaluation of the
                    // two ++ reads.
                    temp.t_tvMode = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    temp.t_uiNameIndex = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    temp.t_uiCount = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    temp.t_uiSrvProLen = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    ushort i = 0;
                    var charCName = new char[100 / 2 + 1];

                    // Takes the second byte of each two-byte unit, up to 50 characters or
                    // t_uiSrvProLen, whichever is smaller. With a length of 3 and bytes 0, 'A', 0,
                    // 'B', 0, 'C', the name is "ABC". Unused slots stay NUL and are trimmed.
                    for (ushort j = 0; i < 100 / 2 && i < temp.t_uiSrvProLen; j += 2)
                    {
                        charCName[i] = (char)dataArray[uiByteOffset + j + 1];
                        i++;
                    }

                    string strCName = new string(charCName);
                    temp.t_sSrvProName = strCName.TrimEnd('\0');
                    uiByteOffset += 100;
                    if (list_ISDB_ServiceProvider != null) list_ISDB_ServiceProvider.Add(temp);
                    u4ByteCount += uiTTServiceProviderInfoSize;
                }

                f.Close();
            }
            catch (NullReferenceException ex)
            {
                throw new NullReferenceException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }


        private bool LoadFile_ServiceProviderDB_2011(string sPath)
        {
            FileStream f = null;

            try
            {
                if (list_ISDB_ServiceProvider != null)
                {
                    list_ISDB_ServiceProvider.Clear();
                }
                f = new FileStream(sPath + "\\ServiceProviders", FileMode.Open, FileAccess.Read);
                TTServiceProviderInfo temp = new TTServiceProviderInfo();
                Byte[] dataArray = new Byte[uiTTServiceProviderInfoSize];
                UInt16 uiByteOffset;
                UInt16 u4ByteCount = 0;

                while (f.Length != 0)
                {
                    uiByteOffset = 0;

                    Int32 bytesread = f.Read(dataArray, 0, uiTTServiceProviderInfoSize);

                    if (bytesread < uiTTServiceProviderInfoSize)
                    {
                        break;
                    }

                    temp.t_tvMode = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    temp.t_uiNameIndex = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    temp.t_uiCount = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    temp.t_uiSrvProLen = (ushort)(dataArray[uiByteOffset++] | (dataArray[uiByteOffset++] & 0xFF) << 8);
                    ushort i = 0;
                    var charCName = new char[114 / 2 + 1];

                    for (ushort j = 0; i < 114; j += 2)
                    {
                        charCName[i] = (char)dataArray[uiByteOffset + j + 1];
                        i++;
                    }

                    string strCName = new string(charCName);
                    temp.t_sSrvProName = strCName;
                    uiByteOffset += 114; 
                    if (list_ISDB_ServiceProvider != null) list_ISDB_ServiceProvider.Add(temp);
                    u4ByteCount += uiTTServiceProviderInfoSize;
                }

                f.Close();
            }
            catch (NullReferenceException ex)
            {
                throw new NullReferenceException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Saves map-SateD and then the user transponder database. The result reflects only the map
        /// save, so an empty user list, which makes that second save return false, does not fail
        /// the call.
        /// </summary>
        private bool SaveFile_Satellite(string sPath)
        {
            bool bResult = false;

            bResult = SaveFile_Satellite_2011(sPath);
            SaveFile_UserTransponderDB(sPath);
            return bResult;
        }

        /// <summary>
        /// Makes sure each satellite channel's tuning parameters exist as a transponder. Channels
        /// whose satellite name resolves to ID 0 are skipped. When neither list has a transponder
        /// with the same satellite ID, FEC, frequency, polarisation and symbol rate, one is
        /// appended to the user list. Its ID is the two list sizes plus one, so with 120 factory
        /// and 3 user entries the new ID is 124.
        /// </summary>
        public void GenerateSat_Transponder()
        {
            TTDigitalMemoryItemSat temp = new TTDigitalMemoryItemSat();

            for (ushort i = 0; i < list_for_ui_ISDB_Sat.Count(); i++)
            {
                temp = list_for_ui_ISDB_Sat[i];
                int nSatID = GetSatelliteID(temp.t_sSatelliteName);
                if (nSatID == 0)
                    continue;

                TTTransponderInfo findtrans = new TTTransponderInfo();
                findtrans.t_ntransponderId = -1;
                findtrans.t_nsatelliteId = nSatID;
                findtrans.t_fecInner = temp.t_fec;
                findtrans.t_fFreq = temp.t_transponderFreq;
                findtrans.t_polarisation = temp.t_pol;
                findtrans.t_nSymbolRate = temp.t_symbolRate;
                findtrans.t_useFlag = 0;
                findtrans.t_nDataFormat = 0;
                findtrans.t_nhasOAD = 0;
                findtrans.t_nPID = 0;
                findtrans.t_nSigAlgId = 0;
                findtrans.t_modulation = 0;
                findtrans = GetTransponderInfo(findtrans);
                // A failed lookup returns an all-zero struct, so the search fields are filled in
                // again before the entry is added.
                if (findtrans.t_ntransponderId == 0)
                {
                    findtrans.t_nsatelliteId = nSatID;
                    findtrans.t_fecInner = temp.t_fec;
                    findtrans.t_fFreq = temp.t_transponderFreq;
                    findtrans.t_polarisation = temp.t_pol;
                    findtrans.t_nSymbolRate = temp.t_symbolRate;

                    findtrans.t_ntransponderId = list_ISDB_UserTransponderDB.Count() + list_ISDB_TransponderDB.Count() + 1;
                    list_ISDB_UserTransponderDB.Add(findtrans);
                }
            }
        }
        
        /// <summary>
        /// Writes list_for_ui_ISDB_Sat to map-SateD as 168-byte records and pads with zeros to 168
        /// × MAX_PROGRAM_COUNT bytes. Before packing, each entry's provider index is recomputed
        /// from its provider name and its satellite ID from its satellite name. Entries whose
        /// satellite name gives ID 0 are not written, so they are absent from the file. An
        /// unwritable stream or too many entries throws TVAppException.
        /// </summary>
        private bool SaveFile_Satellite_2011(string sPath)
        {
            FileStream f = null;
            try
            {

                uiTTDigitalMemoryItemSatSize = (ushort)168;
                f = new FileStream(sPath + "\\map-SateD", FileMode.Create);
                if (!f.CanWrite || list_for_ui_ISDB_Sat.Count() > MAX_PROGRAM_COUNT)
                {
                    throw new TVAppException(ErrorCodes.ER_WRITE_FAILED_MAP_AIRD);
                }

                TTDigitalMemoryItemSat temp = new TTDigitalMemoryItemSat();
                Byte[] dataArray = new Byte[uiTTDigitalMemoryItemSatSize];
                UInt16 uiByteOffset;
                UInt32 remaining;

                for (ushort i = 0; i < list_for_ui_ISDB_Sat.Count(); i++)
                {
                    uiByteOffset = 0;
                    temp = list_for_ui_ISDB_Sat[i];

                    // GetServiceProvider returns 0 when no provider has this name.
                    temp.t_providerNameIndex = GetServiceProvider(temp.t_sSrvProName);
                    int nSatID = GetSatelliteID(temp.t_sSatelliteName);
                    if (nSatID == 0)
                        continue;

                    temp.t_satelliteId = nSatID;
                    TTTransponderInfo findtrans = new TTTransponderInfo();
                    findtrans.t_ntransponderId = -1;
                    findtrans.t_nsatelliteId = temp.t_satelliteId;
                    findtrans.t_fecInner = temp.t_fec;
                    findtrans.t_fFreq = temp.t_transponderFreq;
                    findtrans.t_polarisation = temp.t_pol;
                    findtrans.t_nSymbolRate = temp.t_symbolRate;
                    findtrans.t_useFlag = 0;
                    findtrans.t_nDataFormat = 0;
                    findtrans.t_nhasOAD = 0;
                    findtrans.t_nPID = 0;
                    findtrans.t_nSigAlgId = 0;
                    findtrans.t_modulation = 0;

                    dataArray[uiByteOffset] = (byte)(temp.t_programNumber & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_programNumber & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_videoPid & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_videoPid & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_pcr & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_pcr & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = temp.t_videoEncodeType;
                    uiByteOffset++;

                    dataArray[uiByteOffset] = temp.t_exist;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_eliminate;
                    uiByteOffset++;

                    dataArray[uiByteOffset] = temp.t_remember;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_antenna;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_type;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_modulationMode;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_locked;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_serviceType;
                    uiByteOffset++;

                    dataArray[uiByteOffset] = temp.t_refreshRate;
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_serviceId & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_serviceId & 0xFF00) >> 8);
                    uiByteOffset++;
                    // t_ptc is written unchanged. On load it is the ID looked up in the
                    // transponder lists.
                    dataArray[uiByteOffset] = (byte)(temp.t_ptc & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_ptc & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_satelliteId & 0x000000FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_satelliteId & 0x0000FF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_satelliteId & 0x00FF0000) >> 16);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_satelliteId & 0xFF000000) >> 24);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_transportStreamId & 0x000000FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_transportStreamId & 0x0000FF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_transportStreamId & 0x00FF0000) >> 16);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_transportStreamId & 0xFF000000) >> 24);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_originNetId & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_originNetId & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_networkId & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_networkId & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_horizontalRes & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_horizontalRes & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = (byte)(temp.t_verticalRes & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_verticalRes & 0xFF00) >> 8);
                    uiByteOffset++;

                    // Names loaded from file are already 100 chars, so the zero-padding loop runs
                    // zero times for them.
                    for (ushort j = 0; j < (ushort)temp.t_channelName.Length; j++)
                    {
                        dataArray[uiByteOffset + j] = (byte)temp.t_channelName[j];
                    }

                    for (ushort j = 0; j < (100 - temp.t_channelName.Length); j++)
                    {
                        dataArray[uiByteOffset + temp.t_channelName.Length + j] = 0;
                    }
                    uiByteOffset += 100;

                    dataArray[uiByteOffset] = temp.t_scrambled;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_definedResolution;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_providerNameIndex & 0x000000FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_providerNameIndex & 0x0000FF00) >> 8);
                    uiByteOffset++;

                    // The hotel bank byte comes from t_favorite, where the loader placed it for
                    // the UI.
                    temp.t_hotelBank = temp.t_favorite;
                    temp.t_favorite = 0;

                    {
                        int _1stFavorites = 0, _2ndFavorites = 0, _3rdFavorites = 0;

                        temp.t_favorite = 0;
                        _1stFavorites = (temp.t_favorite >> 2) & 0x01;
                        _2ndFavorites = (temp.t_favorite >> 1) & 0x01;
                        _3rdFavorites = (temp.t_favorite >> 0) & 0x01;

                        // All five favorites slots are written as -1, FF FF FF FF each. Because
                        // the array is shared with the list entry, the list's slots become -1 as
                        // well.
                        for (int j = 0; j < 5; j++)
                        {
                            temp.t_favoritesOrder[j] = -1; //5 favourites
                            dataArray[uiByteOffset] = (byte)(temp.t_favoritesOrder[j] & 0x000000FF);
                            uiByteOffset++;
                            dataArray[uiByteOffset] = (byte)((temp.t_favoritesOrder[j] & 0x0000FF00) >> 8);
                            uiByteOffset++;
                            dataArray[uiByteOffset] = (byte)((temp.t_favoritesOrder[j] & 0x00FF0000) >> 16);
                            uiByteOffset++;
                            dataArray[uiByteOffset] = (byte)((temp.t_favoritesOrder[j] & 0xFF000000) >> 24);
                            uiByteOffset++;
                        }
                    }
                    dataArray[uiByteOffset] = temp.t_hotelBank;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = temp.t_dummy_char;
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_dummy_short1 & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_dummy_short1 & 0xFF00) >> 8);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)(temp.t_dummy_short & 0x00FF);
                    uiByteOffset++;
                    dataArray[uiByteOffset] = (byte)((temp.t_dummy_short & 0xFF00) >> 8);
                    uiByteOffset++;

                    dataArray[uiByteOffset] = temp.t_hotelProgramType;
                    uiByteOffset++;

                    temp.crc = CalculateCRC(dataArray, uiTTDigitalMemoryItemSatSize);
                    dataArray[uiByteOffset] = temp.crc;
                    uiByteOffset++;

                    // The record is written only if the offset reached exactly 168.
                    if (uiByteOffset == uiTTDigitalMemoryItemSatSize)
                    {
                        f.Write(dataArray, 0, (int)uiTTDigitalMemoryItemSatSize);
                    }
                }

                // Pads to 168 × MAX_PROGRAM_COUNT bytes, less whatever the records already took.
                remaining = (uint)((uiTTDigitalMemoryItemSatSize * MAX_PROGRAM_COUNT) - (uint)f.Length);
                if (remaining != 0)
                {
                    Byte[] dataArrayRem = new Byte[remaining];
                    f.Write(dataArrayRem, 0, (int)remaining);
                }
            }
            catch (NullReferenceException ex)

            {
                throw new NullReferenceException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (f != null) f.Close();
            }

            return true;
        }

        /// <summary>
        /// Writes list_ISDB_UserTransponderDB to UserTransponderDataBase.dat: a 4-byte header whose
        /// first byte depends on the model and whose other bytes are zero, then one 45-byte record
        /// per entry. An empty list returns false before the file is opened. More than
        /// MAX_PROGRAM_COUNT + 2000 entries or an unwritable stream also returns false. No padding
        /// follows the records.
        /// </summary>
        private bool SaveFile_UserTransponderDB(string sPath)
        {
            FileStream f = null;
            try
            {
                // When the list is null this check is passed, and the file is still created
                // holding only the header.
                if (list_ISDB_UserTransponderDB != null && list_ISDB_UserTransponderDB.Count() <= 0)
                {
                    return false;
                }
                f = new FileStream(sPath + "\\UserTransponderDataBase.dat", FileMode.Create);
                if (!f.CanWrite || (list_ISDB_UserTransponderDB != null && list_ISDB_UserTransponderDB.Count() > MAX_PROGRAM_COUNT + 2000))
                {
                    Console.WriteLine("File Operation: Write Failed in map-AirD \n");
                    return false;
                }

                Byte[] dataArray = new Byte[4];
                // LoadFile_TransponderDB requires these four bytes to be present before the first
                // record.
                if (StaticMembers.ModelName == "T-GASDEUCB")
                {
                    dataArray[0] = (byte)130;
                }
                else
                {
                    dataArray[0] = (byte)148;
                }
                f.Write(dataArray, 0, 4);

                TTTransponderInfo temp = new TTTransponderInfo();
                dataArray = new Byte[uiTTTransponderInfoSize];
                UInt16 uiByteOffset;

                if (list_ISDB_UserTransponderDB != null)
                {
                    for (ushort i = 0; i < list_ISDB_UserTransponderDB.Count(); i++)
                    {
                        uiByteOffset = 0;
                        // Only the ID, satellite ID, frequency, symbol rate, polarisation and FEC
                        // come from the entry. The use flag and the remaining integers are written
                        // as zero.
                        temp.t_ntransponderId = list_ISDB_UserTransponderDB[i].t_ntransponderId;
                        temp.t_fFreq = list_ISDB_UserTransponderDB[i].t_fFreq;
                        temp.t_nSymbolRate = list_ISDB_UserTransponderDB[i].t_nSymbolRate;
                        temp.t_polarisation = list_ISDB_UserTransponderDB[i].t_polarisation;
                        temp.t_fecInner = list_ISDB_UserTransponderDB[i].t_fecInner;
                        temp.t_modulation = 0;
                        temp.t_nDataFormat = 0;
                        temp.t_nhasOAD = 0;
                        temp.t_nPID = 0;
                        temp.t_nSigAlgId = 0;
                        temp.t_nsatelliteId = list_ISDB_UserTransponderDB[i].t_nsatelliteId;

                        temp.t_useFlag = 0;

                        dataArray[uiByteOffset] = temp.t_useFlag;
                        uiByteOffset++;

                        dataArray[uiByteOffset] = (byte)(temp.t_ntransponderId & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_ntransponderId & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_ntransponderId & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_ntransponderId & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_nsatelliteId & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nsatelliteId & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nsatelliteId & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nsatelliteId & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_fFreq & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_fFreq & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_fFreq & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_fFreq & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_nSymbolRate & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nSymbolRate & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nSymbolRate & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nSymbolRate & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_polarisation & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_polarisation & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_polarisation & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_polarisation & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_modulation & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_modulation & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_modulation & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_modulation & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_fecInner & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_fecInner & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_fecInner & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_fecInner & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_nhasOAD & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nhasOAD & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nhasOAD & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nhasOAD & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_nPID & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nPID & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nPID & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nPID & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_nSigAlgId & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nSigAlgId & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nSigAlgId & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nSigAlgId & 0xFF000000) >> 24);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)(temp.t_nDataFormat & 0x000000FF);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nDataFormat & 0x0000FF00) >> 8);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nDataFormat & 0x00FF0000) >> 16);
                        uiByteOffset++;
                        dataArray[uiByteOffset] = (byte)((temp.t_nDataFormat & 0xFF000000) >> 24);
                        uiByteOffset++;
                        // The record is written only when the offset reached exactly 45.
                        if (uiByteOffset == uiTTTransponderInfoSize)
                        {
                            f.Write(dataArray, 0, (int)uiTTTransponderInfoSize);
                        }
                    }
                }
            }
            catch (NullReferenceException ex)

            {
                throw new NullReferenceException(ex.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (f != null) f.Close();
            }

            return true;
        }

        /// <summary>
        /// Returns the name of the first satellite with this ID, or null when none matches, since
        /// Find then returns a default TTSatInfo.
        /// </summary>
        public string GetSatelliteName(int iSatID)
        {
            TTSatInfo result = new TTSatInfo();
            result.t_satelliteId = 0;

            result = list_ISDB_SatalliteDB.Find(item =>
                {
                    if (item.t_satelliteId == iSatID)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });

            return result.t_sSatname;
        }

        /// <summary>
        /// Looks up a transponder by ID in the factory list, then in the user list if the factory
        /// list has none. A miss in both returns an all-zero struct, which callers detect through
        /// t_ntransponderId 0.
        /// </summary>
        public static TTTransponderInfo GetTransponderByTranID(int iTranId)
        {
            TTTransponderInfo result = new TTTransponderInfo();
            result.t_ntransponderId = 0;

            result = list_ISDB_TransponderDB.Find(item =>
            {
                if (item.t_ntransponderId == iTranId)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });
            if (result.t_ntransponderId == 0)
                result = list_ISDB_UserTransponderDB.Find(item =>
                {
                    if (item.t_ntransponderId == iTranId)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });

            return result;
        }

        /// <summary>
        /// Finds a transponder matching satellite ID, FEC, frequency, polarisation and symbol rate,
        /// trying the factory list before the user list. The ID and other fields of tValue play no
        /// part. A miss returns an all-zero struct.
        /// </summary>
        public static TTTransponderInfo GetTransponderInfo(TTTransponderInfo tValue)
        {
            TTTransponderInfo result = new TTTransponderInfo();
            result.t_ntransponderId = 0;

            result = list_ISDB_TransponderDB.Find(item =>
                {
                    if (item.t_nsatelliteId == tValue.t_nsatelliteId &&
                        tValue.t_fecInner == item.t_fecInner &&
                        tValue.t_fFreq == item.t_fFreq &&
                        tValue.t_polarisation == item.t_polarisation &&
                        tValue.t_nSymbolRate == item.t_nSymbolRate)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });

            if (result.t_ntransponderId == 0)
                result = list_ISDB_UserTransponderDB.Find(item =>
                {
                    if (item.t_nsatelliteId == tValue.t_nsatelliteId &&
                        tValue.t_fecInner == item.t_fecInner &&
                        tValue.t_fFreq == item.t_fFreq &&
                        tValue.t_polarisation == item.t_polarisation &&
                        tValue.t_nSymbolRate == item.t_nSymbolRate)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });

            return result;
        }

        /// <summary>
        /// Returns the provider name for a name index, or null when no provider has that index.
        /// </summary>
        public string GetServiceProName(ushort uiSrvProIdx)
        {
            TTServiceProviderInfo result = new TTServiceProviderInfo();
            result.t_sSrvProName = null;

            result = list_ISDB_ServiceProvider.Find(item =>
            {
                if (item.t_uiNameIndex == uiSrvProIdx)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });

            return result.t_sSrvProName;
        }

        /// <summary>
        /// Reverse of GetServiceProName: returns the index of the first provider with exactly this
        /// name, or 0 when none matches.
        /// </summary>
        public ushort GetServiceProvider(string sSrvProName)
        {
            TTServiceProviderInfo result = new TTServiceProviderInfo();
            result.t_uiNameIndex = 0;

            result = list_ISDB_ServiceProvider.Find(item =>
            {
                if (item.t_sSrvProName == sSrvProName)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });

            return result.t_uiNameIndex;
        }

        /// <summary>
        /// Reloads each map that exists in sPath, refreshing the record sizes and default path
        /// first through SetStructSize. Satellite files are read only when IsSatFileRead() is true,
        /// and in a fixed order: the satellite database, the factory and user transponder databases
        /// and the provider database come before map-SateD, because its loader resolves names and
        /// tuning data from them. A missing file leaves its list as it was, and the result is that
        /// of the last loader run.
        /// </summary>
        public override bool Load_Channel_Files(string sPath)
        {
            bool bResult = false;

            SetStructSize();

            if (File.Exists(sPath + "\\map-AirA"))
            {
                bResult = LoadFile_Analog(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"));
                // The analog loader returns true or throws, so its own exceptions usually surface
                // before this code is raised.
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AIRA);
                }
            }

            if (File.Exists(sPath + "\\map-CableA"))
            {
                bResult = LoadFile_Analog(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"));
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CABLEA);
                }
            }

            if (File.Exists(sPath + "\\map-AirD"))
            {
                bResult = LoadFile_AirDigitalISDB(sPath, true);
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AIRD);
                }
            }
            if (File.Exists(sPath + "\\map-CableD"))
            {
                bResult = LoadFile_AirDigitalISDB(sPath, false);
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CABLED);
                }
            }
            if (File.Exists(sPath + "\\map-AirE"))
            {
                bResult = LoadFile_ExternalMemory(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"));
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AIRE);
                }
            }

            if (File.Exists(sPath + "\\map-CableE"))
            {
                bResult = LoadFile_ExternalMemory(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"));
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CABLEE);
                }
            }
            

            // Without satellite support this returns the result of the last terrestrial load,
            // which stays false if none of those files exist in sPath.
            if (!IsSatFileRead())
            {
                return bResult;
            }

            if (File.Exists(sPath + "\\SatDataBase.dat"))
            {
                bResult = LoadFile_SatelliteDB(sPath);
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_SATDATABASE);
                }
            }

            if (File.Exists(sPath + "\\TransponderDataBase.dat"))
            {
                bResult = LoadFile_TransponderDB(sPath, false);
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_TransponderDataBase);
                }
            }
            if (File.Exists(sPath + "\\UserTransponderDataBase.dat"))
            {
                bResult = LoadFile_TransponderDB(sPath, true);
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_UserTransponderDataBase);
                }
            }
            if (File.Exists(sPath + "\\ServiceProviders"))
            {
                bResult = LoadFile_ServiceProviderDB(sPath);
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_ServiceProviders);
                }
            }

            // map-SateD comes last so its name and transponder lookups see the databases loaded
            // just above.
            if (File.Exists(sPath + "\\map-SateD"))
            {
                bResult = LoadFile_Satellite(sPath);
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_map_SateD);
                }
            }


            return bResult;
        }

        /// <summary>
        /// Copy_default_files runs first, copying from the model's default folder under the
        /// application path or from the folder of the last load. The maps written afterwards
        /// therefore replace any copies with the same name in sPath. Each save that returns false
        /// becomes a TVAppException with its own code, and the first failure stops the rest. The
        /// satellite map and user transponders are saved only when IsSatFileRead() is true, and
        /// product clone info is written last.
        /// </summary>
        public override bool Save_Channel_Files(string sPath, bool bIPG)
        {
            string stringPath = string.Empty;
            FileUtils.getPathLocation(ref stringPath);
            bool bResult = false;

            string sourcePathDB;

            if (!StaticMembers.Load_flag)
            {
                sourcePathDB = Get_DefaultDir();
            }
            else
            {
                sourcePathDB = StaticMembers.Load_path;
            }

            if (!StaticMembers.Load_flag)
            {
                Copy_default_files(stringPath + @"\" + sourcePathDB, sPath);
            }
            else if (StaticMembers.Load_flag)
            {
                Copy_default_files(StaticMembers.Load_path, sPath);
            }

            bResult = SaveFile_Analog(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"));
            if (!bResult)
            {
                throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirA);
            }

            bResult = SaveFile_Analog(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"));
            if (!bResult)
            {
                throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_CableA);
            }

            bResult = Save_AirDigital(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"));
            if (!bResult)
            {
                throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirD);
            }

            bResult = Save_AirDigital(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV"));
            if (!bResult)
            {
                throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_CableD);
            }

            bResult = SaveFile_ExternalMemory(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"));
            if (!bResult)
            {
                throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirE);
            }

            bResult = SaveFile_ExternalMemory(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC"));
            if (!bResult)
            {
                throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_CableE);
            }
            
            // Skipped entirely without satellite support, leaving whatever copy of map-SateD the
            // default copy placed in sPath.
            if (IsSatFileRead())
            {
                bResult = SaveFile_Satellite(sPath);
                if (!bResult)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_SateD);
                }
            }

            bResult = Save_ProductCloneInfo(sPath);    // Save flash info
            if (!bResult)
            {
                throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_ProductCloneInfo);
            }
            
            return bResult;
        }


        /// <summary>
        /// Builds a PTC table entry with this index and frequency, with the dummy and CRC fields at
        /// zero. It is appended to file_PTCAir only when GetPTCfromFrequency returns 65535 for that
        /// frequency on the ATV table.
        /// </summary>
        private void AddPtcAir(int index, EFrequency type, double value)
        {
            TTPtcStorageElement element;
            element.ptc = (ushort)index;
            element.freqType = (byte)type;
            element.freq = (float)value;
            element.dummy = 0;
            element.crc = 0;

            if (GetPTCfromFrequency((float)value, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV")) == 65535)
            {
                file_PTCAir.Add(element);
            }
        }

        /// <summary>
        /// Same as AddPtcAir for the cable table, except that the frequency passes through a ushort
        /// cast, which drops any fraction. The cable frequencies built in Load_DafaultPTCFreq are
        /// whole numbers from 114 to 866 in steps of 8, so nothing is lost.
        /// </summary>
        private void AddPtcCable(int index, EFrequency type, double value)
        {
            TTPtcStorageElement element;
            element.ptc = (ushort)index;
            element.freqType = (byte)type;
            element.freq = (ushort)value;
            element.dummy = 0;
            element.crc = 0;

            if (GetPTCfromFrequency((float)value, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV")) == 65535)
            {
                file_PTCCable.Add(element);
            }
        }

        /// <summary>
        /// Rebuilds both PTC tables. The PTC number comes from i++ on every call, whether or not
        /// the entry is kept, so it counts calls: the air table uses numbers 1 to 275, and 474 is
        /// the 21st call, getting PTC 21. Both tables are sorted by frequency afterwards, which
        /// reorders the entries but keeps their PTC numbers.
        /// </summary>
        public override void Load_DafaultPTCFreq()
        {
            int i = 1;
            EFrequency type = EFrequency.TAB_TV;

            file_PTCAir.Clear();
            AddPtcAir(i++, type, 178.75); //2
            AddPtcAir(i++, type, 186.75); //3
            AddPtcAir(i++, type, 194.75); //4
            AddPtcAir(i++, type, 202.75); //5
            AddPtcAir(i++, type, 210.75); //6
            AddPtcAir(i++, type, 218.75); //7			

            AddPtcAir(i++, type, 56);   //9
            AddPtcAir(i++, type, 64.5); //10
            AddPtcAir(i++, type, 84.5); //11

            AddPtcAir(i++, type, 177.5); //34
            AddPtcAir(i++, type, 186);	//35
            AddPtcAir(i++, type, 194.5);	//36
            AddPtcAir(i++, type, 203.5);	//37

            AddPtcAir(i++, type, 184.5);	//38
            AddPtcAir(i++, type, 191.5);	//39
            AddPtcAir(i++, type, 198.5);	//40
            AddPtcAir(i++, type, 205.5);	//41
            AddPtcAir(i++, type, 212.5);	//42
            AddPtcAir(i++, type, 219.5);	//43
            AddPtcAir(i++, type, 226.5);	//44

            // 49 values: 474, 482, and so on up to 858. A step of 8 from a whole number stays
            // exact in a double.
            for (double value = 474; value <= 858; value += 8)
            {
                AddPtcAir(i++, type, value);
            }

            AddPtcAir(i++, type, 174.5);//a
            AddPtcAir(i++, type, 181.5);//b
            AddPtcAir(i++, type, 188.5);//c
            AddPtcAir(i++, type, 195.5);//d
            AddPtcAir(i++, type, 202.5);//e
            AddPtcAir(i++, type, 209.5);//f
            AddPtcAir(i++, type, 216.5);//10
            AddPtcAir(i++, type, 223.5);//11

            // 98 values from 114 to 890.
            for (double value = 114; value <= 890; value += 8)
                AddPtcAir(i++, type, value);

            // 95 values from 110 to 862.
            for (double value = 110; value <= 862; value += 8)
            {
                AddPtcAir(i++, type, value);
            }

            AddPtcAir(i++, type, 113);
            AddPtcAir(i++, type, 121);
            AddPtcAir(i++, type, 143);
            AddPtcAir(i++, type, 256);
            AddPtcAir(i++, type, 346);

            // Sorting happens only after all entries are in, so lookups that run during the adds
            // see the unsorted list.
            file_PTCAir = file_PTCAir.OrderBy(exp => exp.freq).ToList();

            i = 0;
            type = EFrequency.TAB_TV;
            file_PTCCable.Clear();

            // The post-increment makes i run from 1 to 95 inside the loop, giving frequencies 106
            // + 8i from 114 to 866.
            while (i++ < 95)	//	real freq
                AddPtcCable(i, type, 106 + (i * 8));
            file_PTCCable = file_PTCCable.OrderBy(exp => exp.freq).ToList();
        }

        /// <summary>
        /// Returns the frequency stored for a PTC number, from the air table when bAntenna is true
        /// and the cable table otherwise, or -1 when no entry has that number. Find serves only to
        /// stop at the first match: its return value is ignored and the lambda records the
        /// frequency.
        /// </summary>
        public static float GetPTCatFrequency(ushort uiPtc, bool bAntenna)
        {
            float fFreq = -1;

            if (bAntenna)
            {//	Air Antenna

                file_PTCAir.Find(item =>
                {
                    if (item.ptc == uiPtc)
                    {
                        fFreq = item.freq;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });
            }
            else
            {	//	Cable Antenna

                file_PTCCable.Find(item =>
                {
                    if (item.ptc == uiPtc)
                    {
                        fFreq = item.freq;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });
            }

            return fFreq;
        }

        /// <summary>
        /// Appends HotelCh records to list_ISDB_GenreChannel without clearing it; the constructor
        /// supplies a fresh list before calling it. Records with a zero t_refCount are dropped, and
        /// for channel types 27 and 28, t_ptc is replaced by t_TTPN. Exceptions propagate to the
        /// caller.
        /// </summary>
        private bool LoadFile_HotelCh(string sPath)
        {
            FileStream f = null;
            try
            {
                f = new FileStream(sPath + "\\HotelCh", FileMode.Open, FileAccess.Read);
                GenreTv temp = new GenreTv();
                Byte[] dataArray = new Byte[uiSizeGenreTv];
                UInt16 uiOffset;
                UInt16 uiByteCount = 0;

                while (f.Length != 0)
                {
                    uiOffset = 0;
                    // The buffer is zeroed before each read, so no bytes from the previous record
                    // can appear in this one.
                    Array.Clear(dataArray,0,dataArray.Length);
                    Int32 bytesread = f.Read(dataArray, 0, uiSizeGenreTv);
                    if (bytesread < uiSizeGenreTv)
                    {
                        break;
                    }

                    temp.t_channelType = dataArray[uiOffset++];
                    // Low byte first, relying on the left-to-right evaluation of the two ++ reads.
                    temp.t_ptc = (ushort)(dataArray[uiOffset++] | (dataArray[uiOffset++] & 0xFF) << 8);
                    temp.t_TSId = ((dataArray[uiOffset + 3] & 0xFF) << 24 | (dataArray[uiOffset + 2] & 0xFF) << 16 | (dataArray[uiOffset + 1] & 0xFF) << 8 | dataArray[uiOffset]);
                    uiOffset += 4;
                    // After TTPN the offset steps over two more bytes, which the saver fills with
                    // 0xFF.
                    temp.t_TTPN = (ushort)(dataArray[uiOffset++] | (dataArray[uiOffset++] & 0xFF) << 8);
                    uiOffset += 2;
                    temp.t_refCount = dataArray[uiOffset++];
                    temp.t_Genre = ((dataArray[uiOffset + 3] & 0xFF) << 24 | (dataArray[uiOffset + 2] & 0xFF) << 16 | (dataArray[uiOffset + 1] & 0xFF) << 8 | dataArray[uiOffset]);
                    uiOffset += 4;

                    // A new 20-byte array for each record keeps list entries from sharing one
                    // country list.
                    temp.t_countryList = new byte[20];
                    for (ushort i = 0; i < 20; i++)
                    {
                        temp.t_countryList[i] = dataArray[uiOffset + i];
                    }
                    uiOffset += 20;

                    if (temp.t_refCount != 0)
                    {
                        if(temp.t_channelType == 27 || temp.t_channelType == 28)
                        {
                            temp.t_ptc = temp.t_TTPN;
                        }
                        list_ISDB_GenreChannel.Add(temp);
                    }
                    uiByteCount += uiSizeGenreTv;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (f != null) f.Close();
            }
            return true;
        }
        /// <summary>
        /// Writes list_ISDB_GenreChannel to HotelCh; when the list is empty, it deletes the file
        /// and returns true. More than 5 × MAX_PROGRAM_COUNT entries or an unwritable stream
        /// returns false. For channel types 27 and 28 the PTC written is 69, while the list entry
        /// keeps its own value because temp is a copy.
        /// </summary>
        private bool Save_HotelCh(string sPath)
        {
            FileStream f = null;
            try
            {
                if (!(list_ISDB_GenreChannel.Count() > 0))
                {
                    if (File.Exists(sPath + "\\HotelCh"))
                    {
                        File.Delete(sPath + "\\HotelCh");
                    }
                    return true;
                }

                f = new FileStream(sPath + "\\HotelCh", FileMode.Create);
                if (!f.CanWrite || list_ISDB_GenreChannel.Count() > 5 * MAX_PROGRAM_COUNT)
                {
                    Console.WriteLine("File Operation: Write Failed in HotelCh \n");
                    return false;
                }

                GenreTv temp = new GenreTv();
                Byte[] dataArray = new Byte[uiSizeGenreTv];
                UInt16 iByteOffset;

                for (ushort i = 0; i < list_ISDB_GenreChannel.Count(); i++)
                {
                    iByteOffset = 0;
                    temp = list_ISDB_GenreChannel[i];
                    if(temp.t_channelType == 27 || temp.t_channelType == 28)
                    {
                        temp.t_ptc = 69;
                    }
                    dataArray[iByteOffset] = temp.t_channelType;
                    iByteOffset++;

                    dataArray[iByteOffset] = (byte)(temp.t_ptc & 0x00FF);
                    iByteOffset++;
                    dataArray[iByteOffset] = (byte)((temp.t_ptc & 0xFF00) >> 8);
                    iByteOffset++;

                    dataArray[iByteOffset] = (byte)(temp.t_TSId & 0x000000FF);
                    iByteOffset++;
                    dataArray[iByteOffset] = (byte)((temp.t_TSId & 0x0000FF00) >> 8);
                    iByteOffset++;
                    dataArray[iByteOffset] = (byte)((temp.t_TSId & 0x00FF0000) >> 16);
                    iByteOffset++;
                    dataArray[iByteOffset] = (byte)((temp.t_TSId & 0xFF000000) >> 24);
                    iByteOffset++;

                    dataArray[iByteOffset] = (byte)(temp.t_TTPN & 0x00FF);
                    iByteOffset++;
                    dataArray[iByteOffset] = (byte)((temp.t_TTPN & 0xFF00) >> 8);
                    iByteOffset++;

                    // Both bytes come out as 0xFF: the cast keeps only the low byte, which the OR
                    // with 0x00FF sets to all ones. The loader steps over these two bytes.
                    dataArray[iByteOffset] = (byte)(temp.t_TTPN | 0x00FF);
                    iByteOffset++;
                    dataArray[iByteOffset] = (byte)(temp.t_TTPN | 0x00FF);
                    iByteOffset++;

                    dataArray[iByteOffset] = temp.t_refCount;
                    iByteOffset++;

                    dataArray[iByteOffset] = (byte)(temp.t_Genre & 0x000000FF);
                    iByteOffset++;
                    dataArray[iByteOffset] = (byte)((temp.t_Genre & 0x0000FF00) >> 8);
                    iByteOffset++;
                    dataArray[iByteOffset] = (byte)((temp.t_Genre & 0x00FF0000) >> 16);
                    iByteOffset++;
                    dataArray[iByteOffset] = (byte)((temp.t_Genre & 0xFF000000) >> 24);
                    iByteOffset++;

                    // A null country list is written as 20 bytes of 255.
                    for (int k = 0; k < 20; k++)
                    {
                        if (temp.t_countryList != null)
                            dataArray[iByteOffset + k] = temp.t_countryList[k];
                        else
                            dataArray[iByteOffset + k] = 255;
                    }
                    iByteOffset += 20;

                    // The record is written only when the offset reached exactly 36.
                    if (iByteOffset == uiSizeGenreTv)
                    {
                        f.Write(dataArray, 0, (int)uiSizeGenreTv);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (f != null) f.Close();
            }

            return true;
        }

        /// <summary>
        /// Returns the default folder relative to the application path, chosen by model. It
        /// switches to the matching _RESET folder when HotelDataReset_flag is set, and models not
        /// listed use the ISDB_HD folders. Save_Channel_Files prefixes the result with the path
        /// from FileUtils.getPathLocation.
        /// </summary>
        public override string Get_DefaultDir()
        {
            string sPath = "";
            if (StaticMembers.ModelName == "T-MST9IBRCB")
            {
                if (!HotelDataReset_flag)
                {
                    sPath = @"Default\ISDB_HD\";
                }
                else
                {
                    sPath = @"Default\ISDB_HD_RESET\";
                }
            }
            else if (StaticMembers.ModelName == "T-MST10PIBRCB")
            {
                if (!HotelDataReset_flag)
                {
                    sPath = @"Default\ISDB_FHDX10\";
                }
                else
                {
                    sPath = @"Default\ISDB_FHDX10_RESET\";
                }
            }
            else
            {
                if (!HotelDataReset_flag)
                {
                    sPath = @"Default\ISDB_HD\";
                }
                else
                {
                    sPath = @"Default\ISDB_HD_RESET\";
                }
            }
            return sPath;
        }
    }
}
