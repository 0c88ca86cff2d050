/*
 * Builds a TV properties XML file for one TV model and writes it to OutFilePath. GeneratePropFile
 * is the only public entry point. It validates the constructor inputs, then reads ModelInfo.xml
 * and the model's own configuration XML to fill Year, the tuner type, the Factory block and the
 * external inputs. After that it sets the channel-category flags and loads region-specific
 * PTC-to-frequency tables. When the model supports satellite, it also reads satellite and
 * transponder lists from binary .dat files. All of this collects in the shared Properties object,
 * which is serialized at the end; Year must be set before GetDefaultPath runs, because that method
 * picks the .dat folder by Year.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.IO;
using HotelBackendTool.Entity.TVProperties;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.BLL.Exceptions;

namespace HotelBackendTool.BLL.Parser.TVConfig
{
    /// <summary>
    /// Holds the generation inputs and the Properties object that is filled step by step. An
    /// instance is built with the five inputs, and then GeneratePropFile is called.
    /// </summary>
    class TVPropertiesParser
    {
        /// <summary>
        /// Compared with exact, case-sensitive string equality throughout, against values such as
        /// "US", "USA", "KOR", "EU", "MEA", "CHI", "ASIA", "TAIWAN", "PHI", "BRA" and "ITALY".
        /// </summary>
        public string Region { get; set; }
        public string Series { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// Matched against software tags in GetDefaultPath: by substring for 2015-2017 and by
        /// whole-string equality for 2012-2014.
        /// </summary>
        public string SWname { get; set; }
        public string OutFilePath { get; set; }
        /// <summary>
        /// The constructor leaves this null. GeneratePropFile fills it from the Year attribute in
        /// ModelInfo.xml and then, if present, from the model configuration file, which wins.
        /// </summary>
        public string Year { get; set; }
        /// <summary>
        /// Set as a side effect of LoadFile_SatelliteDB to the folder chosen by GetDefaultPath.
        /// </summary>
        public string sPath { get; set; }

        /// <summary>
        /// Used as the constants 0 and 1 for start indices and range tests; neither is reassigned
        /// in this class.
        /// </summary>
        private int zeroInitialization = 0;
        private int indexOne = 1;
        /// <summary>
        /// Accumulates everything GeneratePropFile gathers and is the object serialized to the
        /// output. It lives as long as the parser instance, so each GeneratePropFile call appends
        /// to the same ExternalInputs list.
        /// </summary>
        Properties Properties = new Properties();

        /// <summary>
        /// Stores the five inputs without checking them; ValidateInput does the checks when
        /// GeneratePropFile runs.
        /// </summary>
        public TVPropertiesParser(string region, string series, string model, string swname, string outFilePath)
        {
            Region = region;
            Series = series;
            Model = model;
            SWname = swname;
            OutFilePath = outFilePath;
        }

        /// <summary>
        /// Chooses the folder of default .dat files under the base location from Year, Region and
        /// SWname. It returns an empty string when no branch matches, for example for Year "2019",
        /// or for Year "2017" with a software name that lacks "T-NT".
        /// </summary>
        private String GetDefaultPath()
        {
            String strPath = String.Empty;
            String FileName = String.Empty;
            String TunerString = String.Empty;
            // Panel may be null. In the 2012-2015 branches a null panel sends the path to the _SAT
            // folder, because the non-satellite test needs a non-null panel.
            string Panel = Utils.Utils.GetPanel(Model);

            // Tuner type passed to GetSatEnable: ATSC for US, USA and KOR, and DVB for every other
            // region.
            if (Region.Equals("US") || Region.Equals("USA") || Region.Equals("KOR"))
                TunerString = "ATSC";
            else
            {
                TunerString = "DVB";
            }
            // getPathLocation fills FileName by reference with the base location that every
            // returned folder is appended to.
            Utils.FileUtils.getPathLocation(ref FileName);
            string tool = SWname;

            //2018
            if (Year == "2018")
            {
                // For 2018 the folder depends only on Region. ASIA and PHI share one folder, and
                // any region not listed falls back to the US folder.
                if (Region.Equals("US") || Region.Equals("USA"))
                {
                    strPath = FileName + "/Default/USNT172018/";
                }
                else if (Region.Equals("KOR"))
                {
                    strPath = FileName + "/Default/KORNT172018/";
                }
                else if (Region.Equals("EU"))
                {
                    strPath = FileName + "/Default/EUNT172018/";
                }
                else if (Region.Equals("ASIA") || Region.Equals("PHI"))
                {
                    strPath = FileName + "/Default/ASIANT172018/";
                }
                else if (Region.Equals("CHI"))
                {
                    strPath = FileName + "/Default/CNNT172018/";
                }
                else
                {
                    strPath = FileName + "/Default/USNT172018/";
                }
            }
            else if (Year == "2017")
            {               

                // For 2017 only software names containing "T-NT" get a folder; any other 2017 name
                // leaves the path empty.
                if (tool.Contains("T-NT")) //NT17
                {
                    strPath = FileName + "/Default/DVB_NT16U/";
                }
            }
            else if (Year == "2016")
            {
                if (tool.Contains("T-M14H")) //16H
                {
                    // For 2016, satellite support comes from GetSatEnable2016Models with no model
                    // arguments, unlike the per-panel check used for 2012-2015.
                    if (Utils.Utils.GetSatEnable2016Models() == false)
                    {
                        strPath = FileName + "/Default/DVB_FHDX16/";
                    }
                    else
                        strPath = FileName + "/Default/DVB_FHDX16_SAT/";
                }
                else if (tool.Contains("T-N14U")) //16U
                {
                    if (Utils.Utils.GetSatEnable2016Models() == false)
                    {
                        strPath = FileName + "/Default/DVB_NOVTKEU16/";
                    }
                    else
                        strPath = FileName + "/Default/DVB_NOVTKEU16_SAT/";
                }
                else if (tool.Contains("T-NT"))
                {
                    strPath = FileName + "/Default/DVB_NT16U/";
                }

            }
            else if (Year == "2015")
            {

                // For 2015 the choice is made by SWname substrings, and the first matching
                // Contains wins, so the order of these tests decides the folder for a name holding
                // more than one tag.
                if (SWname.Contains("T-MS14J")) //15H
                {
                    // The plain folder is taken only when the panel is known and GetSatEnable
                    // returns false. A null panel or satellite support both select the _SAT
                    // folder.
                    if (Panel != null &&
                        Utils.Utils.GetSatEnable(Panel, Utils.Utils.getSModel(Model), TunerString, Region) == false)
                    {
                        strPath = FileName + "/Default/DVB_FHDX15/";
                    }
                    else
                        strPath = FileName + "/Default/DVB_FHDX15_SAT/";
                }
                else if (SWname.Contains("T-N14LJ")) //15U
                {
                    if (Panel != null &&
                        Utils.Utils.GetSatEnable(Panel, Utils.Utils.getSModel(Model), TunerString, Region) == false)
                    {
                        strPath = FileName + "/Default/DVB_NOVTKEU/";
                    }
                    else
                        strPath = FileName + "/Default/DVB_NOVTKEU_SAT/";
                }

                else if (SWname.Contains("T-NT14U"))
                {
                    strPath = FileName + "/Default/DVB_NT15U/";
                }


            }
            else if (Year == "2012")
            {
                // 2012 and 2013-2014 compare whole software names. Any name not listed gives the
                // default DVB_HD folder for 2012, and an empty path for 2013-2014.
                if (SWname == "T-MST9DEUCB" || SWname == "T-MST9DEUCP")
                {
                    if (Panel != null &&
                        Utils.Utils.GetSatEnable(Panel, Utils.Utils.getSModel(Model), TunerString, Region) == false)
                    {
                        strPath = FileName + "/Default/DVB_HD/";
                    }
                    else
                        strPath = FileName + "/Default/DVB_HD_SAT/";
                }
                else if (SWname == "T-MST10PDEUCB")
                {
                    strPath = FileName + "/Default/DVB_FHDX10/";
                }
                else
                {
                    strPath = FileName + "/Default/DVB_HD/";
                }
            }
            else if (Year == "2013" || Year == "2014")
            {
                if (SWname == "T-MST12DEUCB" || SWname == "T-MST14DEUCB" || SWname == "T-MST14DCNCB" ||
                    SWname == "T-MST14UABCB")
                {
                    if (Panel != null &&
                        Utils.Utils.GetSatEnable(Panel, Utils.Utils.getSModel(Model), TunerString, Region) == false)
                    {
                        strPath = FileName + "/Default/DVB_FHDX12/";
                    }
                    else
                        strPath = FileName + "/Default/DVB_FHDX12_SAT/";
                }
                else if (SWname == "T-NVTF6DEUCB" || SWname == "T-NT14LDEUCB")
                {
                    if (Panel != null &&
                        Utils.Utils.GetSatEnable(Panel, Utils.Utils.getSModel(Model), TunerString, Region) == false)
                    {
                        strPath = FileName + "/Default/DVB_NOVTKEU/";
                    }
                    else
                        strPath = FileName + "/Default/DVB_NOVTKEU_SAT/";
                }
            }
            return strPath;
        }

        /// <summary>
        /// Reads TransponderDataBase.dat from the default folder and appends one frequency and one
        /// symbol rate per record to the two caller-supplied lists, so both lists grow in step. The
        /// file is a 4-byte header followed by fixed 45-byte records. A missing file or a header
        /// shorter than 4 bytes throws TVAppException, and other failures are rethrown after the
        /// stream is closed. Returns true when reading finishes.
        /// </summary>
        private bool LoadSatellite_Freq(List<Freq> list_SatFreq, List<Sym> list_SatSymRate)
        {
            FileStream fs = null;
            String PathFilename;
            // Record size in bytes. The buffer is sized to it, and a shorter read ends the loop.
            ushort u16Oneline = 45;
            bool bRet = true;
            try
            {
                PathFilename = GetDefaultPath();
                PathFilename += "/TransponderDataBase.dat";
                if (!File.Exists(PathFilename))
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_TransponderDataBase);
                }
                fs = new FileStream(PathFilename, FileMode.Open, FileAccess.Read);
                TTTransponderInfo TTInfo = new TTTransponderInfo();
                Byte[] pXml_Buffer = new Byte[u16Oneline];
                UInt16 u16LoadPos;
                // The header bytes land in the buffer and are then overwritten by the first
                // record.
                if (fs.Read(pXml_Buffer, 0, 4) < 4) //file foramtex
                {
                    throw new TVAppException(ErrorCodes.ER_TRANSPONDER_FILE_NOT_VALID);
                }
                // fs.Length is the file size and does not shrink as data is read, so the loop ends
                // only at the short read below: at end of file or at a trailing partial record.
                while (fs.Length != 0)
                {
                    u16LoadPos = 0;
                    Freq FreqInfo = new Freq();
                    Sym SymInfo = new Sym();

                    int ReadSize = fs.Read(pXml_Buffer, 0, u16Oneline);
                    if (ReadSize < u16Oneline)
                    {
                        break;
                    }
                    // Record layout: byte 0 is a flag, bytes 1-8 are skipped, bytes 9-12 hold the
                    // frequency and bytes 13-16 the symbol rate, both little-endian; the rest of
                    // the 45 bytes is not read.
                    TTInfo.t_useFlag = pXml_Buffer[u16LoadPos++];
                    u16LoadPos += 8;
                    // Bytes are combined least significant first and divided by 1000 in integer
                    // arithmetic, so any fraction is dropped before storing. For example, bytes 98
                    // 3A 00 00 give 0x3A98 = 15000, stored as 15, and a raw 15999 also gives 15.
                    FreqInfo.FreqValue = ((((pXml_Buffer[u16LoadPos + 3] & 0xff) << 24) | ((pXml_Buffer[u16LoadPos + 2] & 0xff) << 16) | ((pXml_Buffer[u16LoadPos + 1] & 0xff) << 8) | (pXml_Buffer[u16LoadPos + 0] & 0xff)) / 1000);
                    u16LoadPos += 4;
                    // The symbol rate is stored as read, without scaling.
                    SymInfo.SymValue = ((((pXml_Buffer[u16LoadPos + 3] & 0xff) << 24) | ((pXml_Buffer[u16LoadPos + 2] & 0xff) << 16) | ((pXml_Buffer[u16LoadPos + 1] & 0xff) << 8) | (pXml_Buffer[u16LoadPos + 0] & 0xff)));
                    u16LoadPos += 32;
                    u16LoadPos += (ushort)(u16Oneline - u16LoadPos);
                    list_SatFreq.Add(FreqInfo);
                    list_SatSymRate.Add(SymInfo);
                }
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                bRet = false;
                throw ex;
            }
            finally
            {
                // The stream is closed on every path, including the throws above.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Reads SatDataBase.dat from the default folder into a list of satellites with an ID and a
        /// name. Unlike the transponder reader, a missing file is not an error and yields an empty
        /// list. The file is a 4-byte header followed by 145-byte records. A record is kept only
        /// when its first byte is 0x55, and reading stops at the first read shorter than a full
        /// record.
        /// </summary>
        private List<SatelliteInfo> LoadFile_SatelliteDB()
        {
            ushort u16Oneline = 145;
            FileStream fs = null;
            List<SatelliteInfo> oList_Satellite = new List<SatelliteInfo>();
            // Stores the chosen folder in the sPath property as a side effect.
            sPath = GetDefaultPath();
            try
            {
                if (File.Exists(sPath + "/SatDataBase.dat"))
                    fs = new FileStream(sPath + "/SatDataBase.dat", FileMode.Open, FileAccess.Read);
                else
                    return oList_Satellite;

                Byte[] pSD_Buffer = new Byte[u16Oneline];
                if (fs.Read(pSD_Buffer, 0, 4) < 4)//file foramtex
                {
                    throw new TVAppException(ErrorCodes.ER_SAT_FILE_NOT_VALID);
                }
                UInt32 u32Magical = (UInt32)(pSD_Buffer[3] & 0xff) << 24 | (UInt32)(pSD_Buffer[2] & 0xff) << 16 | (UInt32)(pSD_Buffer[1] & 0xff) << 8 | (UInt32)(pSD_Buffer[0] & 0xff);
                ushort u16LoadPos;
                SatelliteInfo SateInfo;
                while (fs.Length != 0)
                {
                    u16LoadPos = 0;
                    SateInfo = new SatelliteInfo();

                    int ReadSize = fs.Read(pSD_Buffer, 0, u16Oneline);
                    if (ReadSize < u16Oneline)
                    {
                        break;
                    }
                    // The marker byte is consumed whether or not it matches, and records without
                    // 0x55 are skipped entirely.
                    if ((byte)pSD_Buffer[u16LoadPos++] == 0x55)
                    {
                        // Satellite ID from bytes 1-4, least significant byte first; for example,
                        // bytes 07 00 00 00 give 7.
                        SateInfo.ID = (int)((pSD_Buffer[u16LoadPos + 3] & 0xff) << 24) | ((pSD_Buffer[u16LoadPos + 2] & 0xff) << 16) |
                                      ((pSD_Buffer[u16LoadPos + 1] & 0xff) << 8) | ((pSD_Buffer[u16LoadPos + 0] & 0xff));
                        u16LoadPos += 4;


                        // The cursor moves past bytes 5-8 to reach the name field at byte 9.
                        int u32Sat_LNB_Power = (int)((pSD_Buffer[u16LoadPos + 3] & 0xff) << 24) | ((pSD_Buffer[u16LoadPos + 2] & 0xff) << 16) |
                                           ((pSD_Buffer[u16LoadPos + 1] & 0xff) << 8) | ((pSD_Buffer[u16LoadPos + 0] & 0xff));
                        u16LoadPos += 4;

                        // The array has one slot more than the characters read, so its last slot
                        // always stays '\0' and is removed by TrimEnd.
                        char[] sArry = new char[(int)EChannelNameLength.MAX_CHANNEL_NAME_LEN / 2 + 1];
                        {
                            UInt16 u16Loop = 0;
                            UInt16 u16Index = 0;
                            // The name field is MAX_CHANNEL_NAME_LEN bytes. The loop takes every
                            // second byte, the first of each two-byte unit, and widens it to a
                            // char, giving MAX_CHANNEL_NAME_LEN / 2 characters. The condition
                            // tests u16Index while the increment advances u16Loop; the two stay
                            // paired through the u16Index++ in the body.
                            for (u16Index = 0; u16Index < ((int)EChannelNameLength.MAX_CHANNEL_NAME_LEN / 2); u16Loop += 2)
                            {
                                sArry[u16Index] = (char)(ushort)pSD_Buffer[u16LoadPos + u16Loop];
                                u16Index++;
                            }
                        }
                        string str = new String(sArry);
                        // Trailing '\0' padding is trimmed, so three characters followed by zero
                        // bytes become a three-character string.
                        SateInfo.Name = str.TrimEnd('\0');
                        u16LoadPos += (int)EChannelNameLength.MAX_CHANNEL_NAME_LEN;

                        // The remaining bytes up to 145 are reserved. The cursor is reset for each
                        // record, so they are simply not read.
                        u16LoadPos += (ushort)(u16Oneline - u16LoadPos); //reserved for future
                        oList_Satellite.Add(SateInfo);
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
            return oList_Satellite;
        }

        /// <summary>
        /// Throws a TVAppException with a field-specific code for the first of Model, Region,
        /// Series, SWname and OutFilePath that is null or empty, checked in that order. Year and
        /// sPath are filled later and are not checked here.
        /// </summary>
        private void ValidateInput()
        {
            if (string.IsNullOrEmpty(Model))
                throw new TVAppException(ErrorCodes.ER_MODEL_EMPTY_NULL);
            if (string.IsNullOrEmpty(Region))
                throw new TVAppException(ErrorCodes.ER_REGION_EMPTY_NULL);
            if (string.IsNullOrEmpty(Series))
                throw new TVAppException(ErrorCodes.ER_SERIES_EMPTY_NULL);
            if (string.IsNullOrEmpty(SWname))
                throw new TVAppException(ErrorCodes.ER_SW_MODEL_EMPTY_NULL);
            if (string.IsNullOrEmpty(OutFilePath))
                throw new TVAppException(ErrorCodes.ER_OUT_PATH_EMPTY_NULL);
        }

        /// <summary>
        /// Builds the BRA air analog table from a fixed list of 68 frequencies, numbering PTCs from
        /// 2 in list order, so 55.25 is PTC 2 and 801.25 is PTC 69.
        /// </summary>
        private List<Freq> Load_PTCFreq_BRA_Analog()
        {
            List<Freq> slofreq = new List<Freq>();
            Freq freq = null;

            string[] pArray =
                {
                "55.25","61.25","67.25","77.25","83.25","175.25","181.25","187.25","193.25","199.25","205.25","211.25","471.25","477.25",
                "483.25","489.25","495.25","501.25","507.25","513.25","519.25","525.25","531.25","537.25","543.25","549.25","555.25","561.25","567.25","573.25","579.25","585.25","591.25","597.25","603.25","609.25",
                "615.25","621.25","627.25","633.25","639.25","645.25","651.25","657.25","663.25","669.25","675.25","681.25","687.25","693.25","699.25",
                "705.25","711.25","717.25","723.25","729.25","735.25","741.25","747.25","753.25","759.25","765.25","771.25","777.25","783.25","789.25","795.25","801.25"
            };

            int nIndex = 2;
            for (int n = 0; n < pArray.Count(); n++)
            {
                freq = new Freq();
                freq.PTC = nIndex++;
                // Parsed with the invariant culture so the '.' separator works under any current
                // culture.
                freq.FreqValue = Convert.ToDouble(pArray[n].ToString(), CultureInfo.InvariantCulture);
                slofreq.Add(freq);
            }

            return slofreq;
        }

        /// <summary>
        /// 64 fixed frequencies numbered from PTC 6 in list order, so 85 is PTC 6, 177 is PTC 7 and
        /// 803 is PTC 69.
        /// </summary>
        private List<Freq> Load_PTCFreq_BRA_DTV()
        {
            List<Freq> slofreq = new List<Freq>();
            Freq freq = null;

            string[] pArray =
                {
                "85","177","183","189","195","201","207","213","473","479","485","491","497","503","509","515","521","527","533","539","545","551","557","563","569",
                "575","581","587","593","599","605","611","617","623","629","635","641","647","653","659",
                "665","671","677","683","689","695","701","707","713","719","725","731","737","743","749","755","761","767","773","779","785","791","797","803"
            };

            int nIndex = 6;
            for (int n = 0; n < pArray.Count(); n++)
            {
                freq = new Freq();
                freq.PTC = nIndex++;
                freq.FreqValue = Convert.ToDouble(pArray[n].ToString(), CultureInfo.InvariantCulture);
                slofreq.Add(freq);
            }

            return slofreq;
        }

        /// <summary>
        /// PTCs follow list position from 1, not frequency order. 73.25 is PTC 1 and 55.25 is PTC
        /// 2, and 91.25 to 115.25 appear after 643.25.
        /// </summary>
        private List<Freq> Load_PTCFreq_BRA_CATV()
        {
            List<Freq> slofreq = new List<Freq>();
            Freq freq = null;

            string[] pArray =
                {
                "73.25","55.25","61.25","67.25","77.25","83.25","175.25","181.25","187.25","193.25","199.25","205.25","211.25","121.25",
                "127.25","133.25","139.25","145.25","151.25","157.25","163.25","169.25","217.25","223.25","229.25","235.25","241.25",
                "247.25","253.25","259.25","265.25","271.25","277.25","283.25","289.25","295.25","301.25","307.25",
                "313.25","319.25","325.25","331.25","337.25","343.25","349.25","355.25","361.25","367.25","373.25",
                "379.25","385.25","391.25","397.25","403.25","409.25","415.25","421.25","427.25","433.25","439.25",
                "445.25","451.25","457.25","463.25","469.25","475.25","481.25","487.25","493.25","499.25","505.25",
                "511.25","517.25","523.25","529.25","535.25","541.25","547.25","553.25","559.25","565.25","571.25",
                "577.25","583.25","589.25","595.25","601.25","607.25","613.25","619.25","625.25","631.25","637.25","643.25","91.25","97.25","103.25","109.25","115.25",
                "649.25","655.25","661.25","667.25","673.25","679.25","685.25","691.25","697.25","703.25","709.25",
                "715.25","721.25","727.25","733.25","739.25","745.25","751.25","757.25","763.25","769.25","775.25",
                "781.25","787.25","793.25","799.25"
            };

            int nIndex = 1;
            for (int n = 0; n < pArray.Count(); n++)
            {
                freq = new Freq();
                freq.PTC = nIndex++;
                freq.FreqValue = Convert.ToDouble(pArray[n].ToString(), CultureInfo.InvariantCulture);
                slofreq.Add(freq);
            }

            return slofreq;
        }

        /// <summary>
        /// Cable digital table of 95 entries computed as 106 + 8 x PTC, so PTC 1 is 114 and PTC 95
        /// is 866. GeneratePropFile also uses it for ASIA, TAIWAN, PHI, EU and MEA.
        /// </summary>
        private List<Freq> Load_PTCFreq_EU_CDTV()
        {
            List<Freq> loFreq = new List<Freq>();
            Freq freq = null;

            for (int i = indexOne; i <= 95; i++)
            {
                freq = new Freq();
                freq.PTC = (ushort)i;
                freq.FreqValue = (106 + i * 8);
                loFreq.Add(freq);
            }
            return loFreq;
        }

        /// <summary>
        /// Builds the CHI air analog table. PTC 1-3 are 49.75, 57.75 and 65.75, and PTC 4-5 are
        /// 77.25 and 85.25. The count then continues in steps of 8: 168.25-216.25 become PTC 6-12,
        /// 471.25-559.25 become PTC 13-24, and 607.25-863.25 become PTC 25-57.
        /// </summary>
        private List<Freq> Load_PTCFreq_CHI_Analog()
        {

            List<Freq> loFreq = new List<Freq>();
            Freq freq = null;

            for (int nIndex = indexOne; nIndex <= 5; nIndex++)
            {
                freq = new Freq();
                if (nIndex > zeroInitialization && nIndex < 4)
                {
                    freq.PTC = nIndex;
                    //MW Band
                    freq.FreqValue = (49.75 + ((nIndex - 1) * 8));
                }
                else if (nIndex > 3 && nIndex < 6)
                {
                    freq.PTC = nIndex;
                    //FM Band
                    freq.FreqValue = (77.25 + ((nIndex - 4) * 8));
                }
                loFreq.Add(freq);
            }
            //VHF NUM4
            int nCount = 6;
            for (double Hz = 168.25; Hz <= 216.25; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }

            for (double Hz = 471.25; Hz <= 559.25; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }

            //UHF
            for (double Hz = 607.25; Hz <= 863.25; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }

            // Seven numbers are skipped after the UHF run, so 567.25-599.25 become PTC 65-69 and
            // PTC 58-64 are not assigned. These frequencies are appended after higher ones, so the
            // list is not sorted by frequency.
            nCount += 7;
            //UHF NUM5
            for (double Hz = 567.25; Hz <= 599.25; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }
            return loFreq;
        }

        /// <summary>
        /// 112.25-160.25 in steps of 8 become PTC 1-7, then 224.25-456.25 become PTC 8-37. The
        /// double loop counters stay exact because each value is a quarter plus a multiple of 8.
        /// </summary>
        private List<Freq> Load_PTCFreq_CHI_CableAnalog()
        {
            List<Freq> vtmpPTCFreq = new List<Freq>();
            Freq freq = null;
            //VHF NUM4
            int nCount = indexOne;
            for (double Hz = 112.25; Hz <= 160.25; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount ++;
                freq.FreqValue = Hz;
                vtmpPTCFreq.Add(freq);
            }

            //UHF
            for (double Hz = 224.25; Hz <= 456.25; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount ++;
                freq.FreqValue = Hz;
                vtmpPTCFreq.Add(freq);
            }
            return vtmpPTCFreq;
        }

        /// <summary>
        /// 115-459 become PTC 1-44 and 466-898 become PTC 45-99, both in steps of 8.
        /// </summary>
        private List<Freq> Load_PTCFreq_CHI_CableDigital()
        {
            List<Freq> vtmpPTCFreq = new List<Freq>();
            Freq freq = null;
            //C
            int nIndex = indexOne;
            for (double Hz = 115; Hz <= 459; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nIndex ++;
                freq.FreqValue = Hz;
                vtmpPTCFreq.Add(freq);
            }

            for (double Hz = 466; Hz <= 898; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nIndex ++;
                freq.FreqValue = Hz;
                vtmpPTCFreq.Add(freq);
            }
            return vtmpPTCFreq;
        }

        /// <summary>
        /// PTC 1-8 are 177.5 + 7 x PTC (184.5 to 233.5), and PTC 9-51 are 522.5 + 7 x (PTC - 9)
        /// (522.5 to 816.5). PTC 52-53 are 52.5 and 60.5, and PTC 54-63 are 80 + 8 x (PTC - 54) (80
        /// to 152). The 54-55 and 56-63 branches use the same formula.
        /// </summary>
        private List<Freq> Load_PTCFreq_ASIA_Analog()
        {
            List<Freq> loFreq = new List<Freq>();
            Freq freq = null;

            for (int nIndex = 1; nIndex <= 63; nIndex++)
            {
                freq = new Freq();
                if (nIndex > zeroInitialization && nIndex < 9)
                {
                    freq.PTC = nIndex;
                    //VHF III
                    freq.FreqValue = (177.50 + ((nIndex) * 7));
                }
                else if (nIndex > 8 && nIndex < 52)
                {
                    freq.PTC = nIndex;
                    //UHF
                    freq.FreqValue = (522.5 + ((nIndex - 9) * 7));
                }
                else if ((nIndex) > 51 && nIndex < 54)
                {
                    freq.PTC = nIndex;
                    //MW Band
                    freq.FreqValue = ((52.50 + ((nIndex - 52) * 8)));
                }
                else if (nIndex > 53 && nIndex < 56)
                {
                    freq.PTC = nIndex;
                    //FM Band
                    freq.FreqValue = ((80 + ((nIndex - 54) * 8)));
                }
                else if (nIndex > 55 && nIndex < 64)
                {
                    freq.PTC = nIndex;
                    //FM Band
                    freq.FreqValue = ((80 + ((nIndex - 54) * 8)));
                }

                loFreq.Add(freq);
            }

            // Further runs continue the count from 64: 474-602 step 8 become PTC 64-80, 610-914
            // step 8 PTC 81-119, 473-803 step 6 PTC 120-175, 178-226 step 8 PTC 176-182, and
            // 552-816 step 8 PTC 183-216. The last loop stops at 816 because 824 exceeds 818. Each
            // call returns a new list.
            int nCount = 64;
            for (double Hz = 474; Hz <= 602; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }

            for (double Hz = 610; Hz <= 914; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }

            for (double Hz = 473; Hz <= 803; Hz += 6)
            {
                freq = new Freq();
                freq.PTC = nCount++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }

            //VHF3
            for (double Hz = 178; Hz <= 226; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }

            //UHF
            for (double Hz = 552; Hz <= 818; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = nCount++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }
            return loFreq;
        }

        /// <summary>
        /// Builds 77 air analog entries, one per PTC 1-77. PTC 1-6 are 178.75 + 8 x (PTC - 1)
        /// (178.75 to 218.75), and PTC 7-13 take fixed values. PTC 14-20 are 184.5 + 7 x (PTC -
        /// 14), PTC 21-69 are 474 + 8 x (PTC - 21) (474 to 858), and PTC 70-77 are 174.5 + 7 x (PTC
        /// - 70). The ranges do not overlap, so each PTC is set by exactly one branch.
        /// </summary>
        private List<Freq> Load_PTCFreq_EU_Analog()
        {
            List<Freq> loPTCFreq = new List<Freq>();
            Freq freq;
            for (int nIndex = indexOne; nIndex < 78; nIndex++)
            {
                freq = new Freq();
                if (nIndex == 7)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (56);
                }
                if (nIndex == 8)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (64.5);
                }
                if (nIndex == 9)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (84.5);
                }
                if (nIndex > 0 && nIndex < 7)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (178.75 + (nIndex - 1) * 8);
                }
                if (nIndex == 10)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (177.5);
                }
                if (nIndex == 11)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (186);
                }
                if (nIndex == 12)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (194.5);
                }
                if (nIndex == 13)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (203.5);
                }
                if (nIndex > 13 && nIndex < 21)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (184.5 + 7 * (nIndex - 14));
                }
                if (nIndex > 20 && nIndex < 70)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (474 + 8 * (nIndex - 21));
                }
                if (nIndex > 69 && nIndex < 78)
                {
                    freq.PTC = nIndex;
                    freq.FreqValue = (174.5 + 7 * (nIndex - 70));
                }
                loPTCFreq.Add(freq);
            }
            return loPTCFreq;
        }

        /// <summary>
        /// Returns the PTC of the last air analog entry whose frequency equals freq exactly, or
        /// index when none matches. It reads Properties.parameters.Air.ATVFrequencies, so that list
        /// must be assigned before the DTV list is built. For EU, digital frequency 474 matches
        /// analog PTC 21 and takes 21 instead of its running index.
        /// </summary>
        private int GetptcFromATV(double freq, int index)
        {
            int ptc = zeroInitialization;
            Freq ptcFreq = Properties.parameters.Air.ATVFrequencies.LastOrDefault(d => d.FreqValue == freq);
            if (ptcFreq != null && Properties.parameters.Air.ATVFrequencies.Any(d => d.FreqValue == freq))
            {
                ptc = ptcFreq.PTC;
            }
            else
            {
                ptc = index;
            }
            return ptc;
        }

        /// <summary>
        /// Returns a single entry with PTC 0 and FreqValue left as constructed.
        /// </summary>
        private List<Freq> Load_PTCFreq_EU_Cable_Analog()
        {
            List<Freq> loFreqCable = new List<Freq>();
            Freq freq = new Freq();
            freq.PTC = zeroInitialization;
            loFreqCable.Add(freq);
            return loFreqCable;
        }

        /// <summary>
        /// Builds air digital entries with a running index from 78: 114-890 step 8 (98 entries,
        /// index 78-175), 110-862 step 8 (95 entries, index 176-270), then 113 and 121 (index 271
        /// and 272). Each takes an analog PTC when its frequency matches one exactly; the index
        /// advances either way.
        /// </summary>
        private List<Freq> Load_PTCFreq_EU_DTV()
        {
            List<Freq> loFreq = new List<Freq>();
            Freq freq = null;
            int index = 78;

            for (double Hz = 114; Hz <= 890; Hz += 8)
            {
                freq = new Freq();               
                freq.PTC = GetptcFromATV(Hz, index);
                index++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }

            for (double Hz = 110; Hz <= 862; Hz += 8)
            {
                freq = new Freq();
                freq.PTC = GetptcFromATV(Hz, index);
                index++;
                freq.FreqValue = Hz;
                loFreq.Add(freq);
            }

            double[] freqList2 = { 113, 121 };
            foreach (double var in freqList2)
            {
                freq = new Freq();
                freq.PTC = GetptcFromATV(var, index);
                index++;
                freq.FreqValue = var;
                loFreq.Add(freq);
            }

            // 143 and 256 always take the running index, 273 and 274, without the analog lookup.
            freq = new Freq();
            freq.PTC = (ushort)index;
            index ++;
            freq.FreqValue = 143;
            loFreq.Add(freq);

            freq = new Freq();
            freq.PTC = (ushort)index;
            index ++;
            freq.FreqValue = 256;
            loFreq.Add(freq);
            return loFreq;
        }

        /// <summary>
        /// Reads a PTC table from PTCAIR or PTCCABLE in the given folder; a missing file gives an
        /// empty list. Each 12-byte record holds a 4-byte float frequency at offset 4 and a 2-byte
        /// PTC at offset 8, decoded with BitConverter in the machine's byte order. Reading stops at
        /// the first short read. The parameter sPath hides the property of the same name.
        /// </summary>
        private List<Freq> Load_PTCStorageElement(string sPath, bool bIsAir)
        {
            List<Freq> loFreq = new List<Freq>();
            Freq freq = null;
            ushort u16Oneline = 12;
            int m_PtcCount = zeroInitialization;
            FileStream fs = null;
            string fileName;

            if (bIsAir) fileName = "/PTCAIR";
            else fileName = "/PTCCABLE";

            try
            {
                if (!File.Exists(sPath + fileName))
                {
                    return loFreq;
                }
                fs = new FileStream(sPath + fileName, FileMode.Open, FileAccess.Read);
                Byte[] arrPTC = new Byte[u16Oneline];
                while (fs.Length != zeroInitialization)
                {
                    m_PtcCount = zeroInitialization;
                    int ReadSize = fs.Read(arrPTC, 0, u16Oneline);
                    if (ReadSize < u16Oneline)
                    {
                        break;
                    }

                    freq = new Freq();
                    m_PtcCount += 4;
                    freq.FreqValue = BitConverter.ToSingle(arrPTC, m_PtcCount);
                    // When the current culture formats the number with a decimal comma, the text
                    // is parsed again with '.' under the invariant culture, so "474,25" becomes
                    // 474.25.
                    if (freq.FreqValue.ToString().Contains(","))
                    {
                        freq.FreqValue = double.Parse(freq.FreqValue.ToString().Replace(",","."), CultureInfo.InvariantCulture);
                    }
                    m_PtcCount += 4;
                    freq.PTC = BitConverter.ToUInt16(arrPTC, m_PtcCount);
                    m_PtcCount += 3;
                    loFreq.Add(freq);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
            return loFreq;
        }

        /// <summary>
        /// Builds the PHI cable analog table from 135 fixed frequencies numbered by list position
        /// from PTC 1, so PTC 1 is 73.25 and PTC 135 is 859.25. The loop bound 135 must match the
        /// array length, since each step reads pArray[nIndex - 1].
        /// </summary>
        private List<Freq> Load_PTCFreq_PHI_Cable_Analog()
        {
            List<Freq> loOutPTCFreq = new List<Freq>();
            Freq freq = null;


            string[] pArray =
            {
                "73.25","55.25","61.25","67.25","77.25","83.25","175.25","181.25","187.25","193.25","199.25","205.25","211.25",
                "121.25","127.25","133.25","139.25","145.25","151.25","157.25","163.25","169.25","217.25","223.25","229.25","235.25",
                "241.25","247.25","253.25","259.25","265.25","271.25","277.25","283.25","289.25","295.25","301.25","307.25",
                "313.25","319.25","325.25","331.25","337.25","343.25","349.25","355.25","361.25","367.25","373.25",
                "379.25","385.25","391.25","397.25","403.25","409.25","415.25","421.25","427.25","433.25",
                "439.25","445.25","451.25","457.25","463.25","469.25","475.25","481.25","487.25","493.25","499.25",
                "505.25","511.25","517.25","523.25","529.25","535.25","541.25","547.25","553.25","559.25","565.25",
                "571.25","577.25","583.25","589.25","595.25","601.25","607.25","613.25","619.25","625.25","631.25","637.25","643.25","91.25","97.25","103.25","109.25","115.25",
                "649.25","655.25","661.25","667.25","673.25","679.25","685.25","691.25","697.25","703.25","709.25",
                "715.25","721.25","727.25","733.25","739.25","745.25","751.25","757.25","763.25","769.25","775.25",
                "781.25","787.25","793.25","799.25","805.25","811.25","817.25","823.25","829.25","835.25","841.25","847.25","853.25","859.25"
            };

            int nIndex = indexOne;
            while (nIndex <= 135)
            {
                freq = new Freq();
                freq.PTC = (ushort)nIndex;
                freq.FreqValue = double.Parse(pArray[nIndex - 1], CultureInfo.InvariantCulture);
                loOutPTCFreq.Add(freq);
                nIndex++;
            }
            return loOutPTCFreq;
        }

        /// <summary>
        /// Runs the whole generation in order: validate the inputs, read ModelInfo.xml, read the
        /// model's own configuration, collect Factory data and external inputs, set the channel
        /// flags, load region PTC tables and satellite data, then serialize Properties to
        /// OutFilePath. Missing configuration files, serialization failures and invalid .dat files
        /// surface as TVAppException, and an existing output file is replaced.
        /// </summary>
        public void GeneratePropFile()
        {         
            bool blTTXLanguageVisible = false;
            ValidateInput();
            string destTVPropFilePath = null;
            string modelConfigFilename = string.Empty;
            // destTVPropFilePath receives the same base location GetDefaultPath uses, and both
            // configuration files are read from its Configuration folder.
            Utils.FileUtils.getPathLocation(ref destTVPropFilePath);
            string ModelInfoFilename = destTVPropFilePath + "/Configuration/ModelInfo.xml";

            // Loading model info file
            if (!File.Exists(ModelInfoFilename))
            {
                throw new TVAppException(ErrorCodes.ER_MODEL_INFO_FILE_NOT_FOUND);
            }
            XDocument doc = XDocument.Load(ModelInfoFilename);
            if (doc != null)
            {                
                // Searches every element of ModelInfo.xml for a TVModelName attribute equal to
                // Model and takes the first in document order. If none matches, the file name
                // stays empty and the path below ends in "/Configuration/.xml".
                XElement model = doc.Descendants().Where(x => (string)x.Attribute("TVModelName") == Model).FirstOrDefault();
                if (model != null)
                {
                    var fileNameAttrib = model.Attribute("FileName");
                    if (fileNameAttrib != null) modelConfigFilename = fileNameAttrib.Value;
                    var yearAttrib = model.Attribute("Year");
                    if (yearAttrib != null)
                    { var yearvalue = yearAttrib.Value; Year = yearvalue; }

                    // Type is set from Region here, but the configuration file's Region attribute
                    // may replace it below. It later selects the channel flags and feeds the
                    // satellite check.
                    if (Region.Equals("US") || Region.Equals("USA") || Region.Equals("KOR"))
                        Properties.Type = "ATSC";
                    else
                    {
                        Properties.Type = "DVB";
                    }               
                    var smartAttrib = model.Attribute("Smart");
                    if (smartAttrib != null)
                    { var smartvalue = smartAttrib.Value; Properties.Smart = smartvalue; }                       
                }
            }

            modelConfigFilename = destTVPropFilePath + "/Configuration/" + modelConfigFilename + ".xml";

            // Loading model specific file to update region specific values
            if (!File.Exists(modelConfigFilename))
            {
                throw new TVAppException(ErrorCodes.ER_MODEL_INFO_FILE_NOT_FOUND);
            }
            doc = XDocument.Load(modelConfigFilename);
            // SingleOrDefault throws if the configuration holds more than one Model element, so at
            // most one is allowed. The Year read here overrides the one from ModelInfo.xml.
            XElement ModelElement = doc.Descendants().Elements("Model").SingleOrDefault();
            if (ModelElement != null)
            {
                var regionAttrib = ModelElement.Attribute("Region");
                if (regionAttrib != null)
                { var regionvalue = regionAttrib.Value; Properties.Type = regionvalue; }

                var yearAttrib = ModelElement.Attribute("Year");
                if (yearAttrib != null)
                { var yearvalue = yearAttrib.Value; Year = yearvalue; }               
            }

            // Getting the source list from the ModelName 
            string factoryXmlStr = null;
            IEnumerable<XElement> factoryElements = doc.Descendants().Elements("Factory");
            if (factoryElements != null)
            {
                // As with Model, at most one Factory element may exist for SingleOrDefault to
                // succeed.
                XElement Factory = doc.Descendants().Elements("Factory").SingleOrDefault();
                if (Factory != null)
                {
                    factoryXmlStr = Factory.ToString(); 
                    if (Factory.Elements("item") != null) //This condition is to list external input list for each and every model in the GUI 
                    {
                        // External inputs come from the value children of the item whose id is
                        // ID_HOTEL_POWER_ON_SOURCE. Each title becomes an Input, except a title
                        // exactly "TV" and any title containing "LAST SAVED" in any letter case.
                        IEnumerable<XElement> extInputs = Factory.Elements("item").Where(d => d.Attribute("id") != null && d.Attribute("id").Value == "ID_HOTEL_POWER_ON_SOURCE").Elements("value");
                        if (extInputs != null)
                        {
                            foreach (var inputs in extInputs)
                            {
                                if (inputs != null && inputs.Attribute("title") != null && inputs.Attribute("title").Value.ToString() != "TV"
                                    && !inputs.Attribute("title").Value.ToString().ToUpper().Contains("LAST SAVED"))
                                {

                                    Properties.ExternalInputs.Add(new Input
                                    {
                                        Text = inputs.Attribute("title").Value.ToString()
                                    });
                                }
                            }
                        }
                        // An ID_HOTEL_REACH_NETWORK_MODE item only raises a flag here. It is
                        // applied as IPDigital = 1 after the channel flags are built, because
                        // GetChannelCatagory returns a new object that replaces
                        // Properties.Channel.
                        if (Factory.Elements("item").Any(d => d.Attribute("id") != null && d.Attribute("id").Value == "ID_HOTEL_REACH_NETWORK_MODE"))
                            blTTXLanguageVisible = true;
                    }
                }
            }

            // The Factory element text is parsed into an XmlDocument and its root is stored as
            // Factory1. The tag rewriting after serialization turns Factory1 back into Factory.
            if (!string.IsNullOrEmpty(factoryXmlStr))
            {
                XmlDocument toolNode = new XmlDocument();
                toolNode.LoadXml(factoryXmlStr);
                Properties.Factory1 = toolNode.DocumentElement;
            }

            // Year may still be null here if neither XML file gave one; GetChannelCatagory reads
            // it only for ASIA and TAIWAN.
            ChannelProperties chProperties = GetChannelCatagory(Properties.Type, Year);
            Properties.Channel = chProperties;
            if (blTTXLanguageVisible)
            {
                Properties.Channel.IPDigital = 1;
            }
            // Makes sure a Satellite object exists before the satellite block below writes into
            // it.
            if (Properties.parameters.Satellite == null)
            {
                Properties.parameters.Satellite = new HotelBackendTool.Entity.TVProperties.Satellite();
            }
            string Panel = Utils.Utils.GetPanel(Model);

            //Load PTC base on Region
            if (Region.Equals("CHI"))
            {
                // Only CHI, ASIA, TAIWAN, PHI, EU, MEA and BRA assign PTC tables. Other regions,
                // such as US, USA and KOR, leave these lists as Properties holds them.
                Properties.parameters.Air.ATVFrequencies = Load_PTCFreq_CHI_Analog();
                Properties.parameters.Cable.CATVFrequencies = Load_PTCFreq_CHI_CableAnalog();
                Properties.parameters.Cable.CDTVFrequencies = Load_PTCFreq_CHI_CableDigital();
            }
            else if (Region.Equals("ASIA") || Region.Equals("TAIWAN"))
            {
                Properties.parameters.Cable.CDTVFrequencies = Load_PTCFreq_EU_CDTV();
                Properties.parameters.Air.ATVFrequencies = Load_PTCFreq_ASIA_Analog();
                Properties.parameters.Air.DTVFrequencies = Load_PTCFreq_ASIA_Analog();
            }
            else if (Region.Equals("PHI"))
            {
                Properties.parameters.Cable.CATVFrequencies = Load_PTCFreq_PHI_Cable_Analog();
                Properties.parameters.Cable.CDTVFrequencies = Load_PTCFreq_EU_CDTV();
                Properties.parameters.Air.ATVFrequencies = Load_PTCFreq_ASIA_Analog();
                Properties.parameters.Air.DTVFrequencies = Load_PTCFreq_ASIA_Analog();
            }
            else if (Region.Equals("EU") || Region.Equals("MEA"))
            {
                // ATV must be assigned before Load_PTCFreq_EU_DTV runs, because that builder looks
                // up each digital frequency in this list to reuse analog PTCs.
                Properties.parameters.Air.ATVFrequencies = Load_PTCFreq_EU_Analog();
                Properties.parameters.Air.DTVFrequencies = Load_PTCFreq_EU_DTV();
                Properties.parameters.Cable.CDTVFrequencies = Load_PTCFreq_EU_CDTV();
            }
            else if (Region.Equals("BRA"))
            {
                Properties.parameters.Air.ATVFrequencies = Load_PTCFreq_BRA_Analog();
                Properties.parameters.Air.DTVFrequencies = Load_PTCFreq_BRA_DTV();
                Properties.parameters.Cable.CATVFrequencies = Load_PTCFreq_BRA_CATV();
            }

            // Satellite data loads only when the panel is known and GetSatEnable approves this
            // model, type and region. Year must already be set, because both readers locate their
            // files through GetDefaultPath.
            if (Panel != null && Utils.Utils.GetSatEnable(Panel, Utils.Utils.getSModel(Model), Properties.Type, Region))
            {
                Properties.parameters.Satellite.Satellites = LoadFile_SatelliteDB();
                List<Freq> freqList = new List<Freq>();
                List<Sym> symRateList = new List<Sym>();
                if (LoadSatellite_Freq(freqList, symRateList))
                {
                    Properties.parameters.Satellite.Frequencies = freqList;
                    // ToList materializes the distinct values before Clear empties the list they
                    // came from, which is the same object as freqList. The rebuilt entries carry
                    // only FreqValue, so 11727, 11727, 12000 become two entries; symbol rates are
                    // deduplicated the same way.
                    var uniqueFreq = Properties.parameters.Satellite.Frequencies.Select(item => item.FreqValue).Distinct().ToList();
                    Properties.parameters.Satellite.Frequencies.Clear();
                    foreach (double fre in uniqueFreq)
                    {
                        Properties.parameters.Satellite.Frequencies.Add(new Freq() { FreqValue = fre });
                    }

                    var uniqueSym = symRateList.Select(item => item.SymValue).Distinct().ToList();
                    Properties.parameters.Satellite.SymbolRates.Clear();
                    foreach (long sym in uniqueSym)
                    {
                        Properties.parameters.Satellite.SymbolRates.Add(new Sym() { SymValue = sym });
                    }
                }
            }
            XmlSerializer ser = new XmlSerializer(Properties.GetType());

            // An existing output is deleted before serializing, and again just before writing.
            if (File.Exists(OutFilePath))
            {
                File.Delete(OutFilePath);
            }

            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            xmlSettings.IndentChars = ("  ");
            xmlSettings.Encoding = new UnicodeEncoding(false, false);
            // No XML declaration is written, and nested elements are indented with two spaces.
            xmlSettings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder();

            try
            {
                using (XmlWriter writer = XmlWriter.Create(sb, xmlSettings))
                {
                    ser.Serialize(writer, Properties);
                }
            }
            catch (Exception)
            {
                // Any serialization failure is reported with the output-folder error code.
                throw new TVAppException(ErrorCodes.ER_OUTPUT_FOLDER);
            }

            string output = sb.ToString();
            // Wrapper tags are removed and Factory1 is renamed to Factory. The order matters:
            // stripping "<Factory>" after the rename would also remove the renamed tags. Only tags
            // written exactly as "<Factory>", without attributes, are matched.
            output = sb.ToString().Replace("<FactoryList>", "").Replace("</FactoryList>", "");
            output = output.Replace("<Factory>", "").Replace("</Factory>", "").Replace("<Factory1>", "<Factory>").Replace("</Factory1>", "</Factory>").Trim();
            string dir = Path.GetDirectoryName(OutFilePath);

            // Creates the output directory if it is missing, then writes the text with a
            // StreamWriter, replacing any file already there.
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            if (File.Exists(OutFilePath)) File.Delete(OutFilePath);
            using (TextWriter streamWriter = new StreamWriter(OutFilePath))
            {
                streamWriter.Write(output);
            }
        }

        /// <summary>
        /// Builds a new ChannelProperties whose flags, set to 1 by tuner type, Region and sometimes
        /// Year, say which channel sources are offered. Flags not set here keep the values
        /// ChannelProperties is constructed with. sModelType is Properties.Type, which the model
        /// configuration may have replaced, so a type that is neither ATSC nor DVB reaches only the
        /// BRA branch.
        /// </summary>
        private ChannelProperties GetChannelCatagory(string sModelType, string Year)
        {
            ChannelProperties Channel = new ChannelProperties();
            // ATSC counts only with US, USA or KOR, and then all six air and cable flags are set.
            if (sModelType.Equals("ATSC") && (Region.Equals("US") || Region.Equals("USA") || Region.Equals("KOR")) )
            {
                //User Menu:Hospitality- NA- CH settings- Full list
                Channel.AirAnalog = 1;
                Channel.AirDigital = 1;
                Channel.AirExternal = 1;
                Channel.CableAnalog = 1;
                Channel.CableDigital = 1;
                Channel.CableExternal = 1;
            }
            else if (Region.Equals("BRA"))
            {
                // BRA is matched on Region alone, before the DVB branch. It sets every flag except
                // CableDigital, which it sets to 0 explicitly.
                Channel.AirAnalog = 1;
                Channel.AirDigital = 1;
                Channel.AirExternal = 1;
                Channel.CableAnalog = 1;
                Channel.CableDigital = 0;
                Channel.CableExternal = 1;
            }
            else if (sModelType.Equals("DVB"))
            {
                // Within DVB the region blocks are independent ifs that only ever set flags to 1.
                // A region in several blocks, such as ASIA here and below, gets the combined
                // result.
                if (Region.Equals("EU") || Region.Equals("MEA") || (Region.Equals("ASIA") || Region.Equals("ITALY")))
                {
                    Channel.AirAnalog = 1;
                    Channel.AirDigital = 1;
                    Channel.AirExternal = 1;
                    Channel.CableDigital = 1;
                    Channel.CableExternal = 1;

                    string Panel1 = Utils.Utils.GetPanel(Model);
                    // SatelliteDigital is enabled only for these regions, and only when the panel
                    // is known and GetSatEnable agrees.
                    if (Panel1 != null &&
                        Utils.Utils.GetSatEnable(Panel1, Utils.Utils.getSModel(Model), sModelType, Region))
                    {
                        Channel.SatelliteDigital = 1;
                    }
                }
                if (Region.Equals("CHI"))
                {
                    Channel.AirAnalog = 1;
                    Channel.AirExternal = 1;
                    Channel.CableAnalog = 1;
                    Channel.CableDigital = 1;
                    Channel.CableExternal = 1;
                }

                if (Region.Equals("PHI"))
                {
                    Channel.AirAnalog = 1;
                    Channel.AirDigital = 1;
                    Channel.AirExternal = 1;
                    Channel.CableAnalog = 1;
                    Channel.CableDigital = 1;
                    Channel.CableExternal = 1;
                }

                if (Region.Equals("ASIA"))
                {
                    Channel.AirAnalog = 1;
                    Channel.AirDigital = 1;
                    Channel.AirExternal = 1;
                    Channel.CableDigital = 1;
                    // Year is read only for ASIA and TAIWAN, so these regions need a non-null
                    // Year.
                    if (Year.Equals("2013") || Year.Equals("2014"))
                    {
                        Channel.CableDigital = 1;
                        Channel.CableExternal = 1;
                    }
                }
                if (Region.Equals("TAIWAN"))
                {
                    // TAIWAN gets flags only for Years 2014-2016; any other Year leaves the
                    // channel object as constructed.
                    if (Year.Equals("2014") || Year.Equals("2015") || Year.Equals("2016"))
                    {
                        Channel.AirDigital = 1;
                        Channel.AirExternal = 1;
                        Channel.CableDigital = 1;
                        Channel.CableExternal = 1;
                    }                   
                }
            }
            return Channel;
        }
    }
}
