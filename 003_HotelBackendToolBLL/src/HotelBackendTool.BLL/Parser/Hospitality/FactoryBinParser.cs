/*
 * Reads factory clone data from files in a working directory and uses it to mark entries of the
 * shared master TV information as selected. GetModel_2012 parses the fixed-layout header of the
 * FADAT file into StaticMembers fields for version, region, model and panel, and maps the raw
 * region onto a smaller set of regions. LoadFactoryBin calls it first, then uses those fields to
 * pick the matching region and model in StaticMembers.tvMasterInfo, and asks getTunner for the
 * tuner type on some model series. Load_FADATFile_2011 separately reads the id/value records of
 * FADAT or NEW_FADAT, checks them against a trailing checksum byte and merges in a value built
 * from SecurityPassword.dat. Results travel mostly through StaticMembers, so GetModel_2012 must
 * run before the selection logic reads those fields.
 */
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using HotelBackendTool.BLL.Exceptions;
using System;
using System.Runtime.InteropServices;
using System.Text;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Hospitality;
using HotelBackendTool.Entity.Channel;
using TVMasterInfo = HotelBackendTool.Entity.TVMasterInfo;

namespace HotelBackendTool.BLL.Parser.Hospitality
{
    /// <summary>
    /// Holds only static methods; all the state they read and write lives in StaticMembers.
    /// </summary>
    internal class FactoryBinParser
    {
        #region Load Operation

        /// <summary>
        /// Selects one region and, for non-default regions, one model in StaticMembers.tvMasterInfo
        /// from what GetModel_2012 reads out of workingDir/FADAT. It returns quietly when the
        /// model, panel or region is empty, when the directory is missing, or when the version is
        /// empty or starts with '?'. It throws ER_INVALID_CLONE_FILE when the header cannot be
        /// read, the region is not in RegionList, or the model list is scanned to its last entry
        /// without a match.
        /// </summary>
        public static void LoadFactoryBin(String workingDir)
        {
            char c = '?';
            string cDefault = "DEFAULT";
            
            string version = null;

            // The out arguments are static fields, so GetModel_2012 writes m_sPanel, m_sRegion and
            // m_extractedModel directly. On failure, the load flag and path it may have set are
            // reset before throwing.
            if (!FactoryBinParser.GetModel_2012(out StaticMembers.m_sPanel, out StaticMembers.m_sRegion, out StaticMembers.m_extractedModel, out version, workingDir))
            {
                StaticMembers.Load_flag = false;
                StaticMembers.Load_path = null;
                throw new TVAppException(ErrorCodes.ER_INVALID_CLONE_FILE);
            }
            else
            {
                if (StaticMembers.m_extractedModel.Length != 0 && StaticMembers.m_sPanel.Length != 0 && StaticMembers.m_sRegion.Length != 0)
                {
                    if (!Directory.Exists(workingDir))
                        return;                    
                    // A version whose first character is '?' is treated as carrying no usable
                    // model data, and nothing is selected.
                    if (!string.IsNullOrEmpty(version) && version[0] != c)
                    {
                        // Region names must match exactly and case-sensitively. The first match
                        // wins, so a duplicate name later in the list is never selected.
                        List<TVMasterInfo.RegionInfo> regionList = StaticMembers.tvMasterInfo.RegionList;

                        TVMasterInfo.RegionInfo regionInfo = null;
                        foreach (TVMasterInfo.RegionInfo ri in regionList)
                        {
                            if (ri.Region.Equals(StaticMembers.m_sRegion))
                            {
                                regionInfo = ri;
                                break;
                            }
                        }

                        if (regionInfo == null)
                        {
                            throw new TVAppException(ErrorCodes.ER_INVALID_CLONE_FILE);
                        }

                        regionInfo.IsSelected = true;

                        // Region.Default becomes "DEFAULT" when uppercased, so a Default clone
                        // stops after selecting the region and no model is matched.
                        if (StaticMembers.m_sRegion.ToUpper() != cDefault)
                        {
                            string intrlrgAbbr = null;
                            string tempModel = null;
                            // Builds the key used to find the model. Models shorter than 6
                            // characters give a 4-character abbreviation and longer ones give 5.
                            // The model needs at least 5 characters, or Substring throws. Example:
                            // "ABCDE" gives "BCDE", and prefixing "AB" makes the 6-character key
                            // "ABBCDE".
                            if (StaticMembers.m_extractedModel.Length < 6)

                            {
                                intrlrgAbbr = StaticMembers.m_extractedModel.Substring(1, 4);
                            }
                            else
                            {
                                intrlrgAbbr = StaticMembers.m_extractedModel.Substring(1, 5);
                            }
                            string modelInterLgStyle = StaticMembers.m_extractedModel.Substring(0, 2) + intrlrgAbbr;
                            // For models starting with 'H', the key is rebuilt from the first two
                            // panel characters, a region letter and the abbreviation. For example,
                            // panel "32…" with the EU region and abbreviation "BCDE" gives
                            // "32EBCDE". Regions in none of the groups below keep the key from the
                            // previous line. The panel must have at least 2 characters.
                            if (StaticMembers.m_extractedModel[0] == 'H')
                            {
                                if (StaticMembers.m_sRegion == ConstValues.Region.US.ToString() || StaticMembers.m_sRegion == ConstValues.Region.USA.ToString() || StaticMembers.m_sRegion == ConstValues.Region.KOR.ToString() || StaticMembers.m_sRegion == ConstValues.Region.BRA.ToString())
                                {
                                    modelInterLgStyle = StaticMembers.m_sPanel.Substring(0, 2) + "N" + intrlrgAbbr;
                                }
                                else
                                {
                                    if (StaticMembers.m_sRegion == ConstValues.Region.EU.ToString())
                                    {
                                        modelInterLgStyle = StaticMembers.m_sPanel.Substring(0, 2) + "E" + intrlrgAbbr;
                                    }
                                    else if (StaticMembers.m_sRegion == ConstValues.Region.MEA.ToString() || StaticMembers.m_sRegion == ConstValues.Region.ASIA.ToString() || StaticMembers.m_sRegion == ConstValues.Region.CHI.ToString() || StaticMembers.m_sRegion == ConstValues.Region.ED_DTV.ToString() || StaticMembers.m_sRegion == ConstValues.Region.TAIWAN.ToString() || StaticMembers.m_sRegion == ConstValues.Region.PHI_DTV.ToString() || StaticMembers.m_sRegion == ConstValues.Region.PHI.ToString())
                                    {
                                        modelInterLgStyle = StaticMembers.m_sPanel.Substring(0, 2) + "A" + intrlrgAbbr;
                                    }
                                    else
                                    {
                                        if (StaticMembers.m_sRegion == ConstValues.Region.SA.ToString() || StaticMembers.m_sRegion == ConstValues.Region.CHILE.ToString() || StaticMembers.m_sRegion == ConstValues.Region.COLOMBIA.ToString())
                                        {
                                            modelInterLgStyle = StaticMembers.m_sPanel.Substring(0, 2) + "N" + intrlrgAbbr;
                                        }
                                    }
                                }
                            }
                            string b;
                            List<TVMasterInfo.ModelInfo> modelList = StaticMembers.tvMasterInfo.ModelList;
                            // Scans the master model list for the first name whose characters from
                            // index 2 equal the key. On a match the loop breaks before the
                            // last-index check, so a match on the final entry does not throw. An
                            // empty list skips the loop entirely and throws nothing.
                            for (int i = 0; i < modelList.Count; i++)

                            {
                                b = modelList[i].TVModelName;
                                if (StaticMembers.m_extractedModel[0] != 'H')
                                {
                                    // Non-'H' models compare a 6-character slice and only break.
                                    // No model entry is marked selected in this branch.
                                    if (b.Substring(2, 6) == modelInterLgStyle)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    Debug.WriteLine(b);

                                    // The slice length follows the key length: 7 characters for
                                    // short models and 8 for longer ones. For the ten names listed
                                    // below, the eighth character is forced to "F" rather than
                                    // taken from the name.
                                    if (StaticMembers.m_extractedModel.Length < 6)
                                    {
                                        tempModel = b.Substring(2, 7);
                                    }
                                    else
                                    {
                                        if (b == "HG32NE460FF" || b == "HG32NE470FF" || b == "HG32NE477FF" || b == "HG50NE460HF" || b == "HG50NE470HF" || b == "HG50NE477HF" || b == "HG32NE473FF" || b == "HG50NE478HF" || b == "HG32EE590HK" || b == "HG49EE590HK")
                                        {
                                            tempModel = b.Substring(2, 7) + "F";
                                        }
                                        else
                                        {
                                            tempModel = b.Substring(2, 8);
                                        }
                                    }

                                    if (tempModel == modelInterLgStyle)
                                    {
                                        string mValue = StaticMembers.m_extractedModel;

                                        int TunnerType = 0;
                                        // HA670 reads the tuner type. With SKT2, the list entry is
                                        // renamed to its first 9 characters plus "SK" and
                                        // selected; with any other tuner it is selected unchanged.
                                        // A name shorter than 9 characters would make Substring
                                        // throw.
                                        if (mValue.Equals(ConstValues.ModelSeries.HA670.ToString()))
                                        {
                                            TunnerType = getTunner(workingDir);
                                            if (TunnerType == (int)ETVTunner.SKT2)
                                            {
                                                TVMasterInfo.ModelInfo model = modelList[i];
                                                model.TVModelName = model.TVModelName.Substring(0, 9) + "SK";
                                                model.IsSelected = true;

                                            }

                                            else
                                            {
                                                TVMasterInfo.ModelInfo model = modelList[i];
                                                model.IsSelected = true;
                                            }
                                        }
                                        else if (StaticMembers.m_sRegion == ConstValues.Region.ASIA.ToString())
                                        {
                                            if (mValue.ToString() == ConstValues.ModelSeries.HE690.ToString())
                                            {
                                                TunnerType = getTunner(workingDir);
                                                if (TunnerType == (int)TunerTypeDVB2016.IDT_KOR_TUBRO2016_DVB_T2_usen_UART)
                                                {
                                                    StaticMembers.TVModelName = StaticMembers.TVModelName.Substring(0, 10) + "K";

                                                }

                                                else if (TunnerType == (int)TunerTypeDVB2016.IDT_WORLD_TB_2016_DVB_T2_UART0)
                                                {
                                                    StaticMembers.TVModelName = StaticMembers.TVModelName.Substring(0, 10) + "W";

                                                }

                                                else
                                                {
                                                    TVMasterInfo.ModelInfo model = modelList[i];
                                                    model.IsSelected = true;
                                                }
                                            }
                                            else if (mValue.ToString() == ConstValues.ModelSeries.HD690.ToString() || mValue.ToString() == ConstValues.ModelSeries.HD590.ToString() || mValue.ToString() == ConstValues.ModelSeries.HD470.ToString() || mValue.ToString() == ConstValues.ModelSeries.HD670.ToString())
                                            {
                                                // Keys containing "24AD" skip the tuner read, so
                                                // such a model breaks out of the loop with no entry
                                                // selected and no exception.
                                                if (!modelInterLgStyle.Contains("24AD"))
                                                {
                                                    TunnerType = getTunner(workingDir);
                                                    if (TunnerType == (int)Smart_TunerType2015.IDT_KOR_TUBRO2016_DVB_T2_usen_UART)
                                                    {
                                                        StaticMembers.TVModelName = StaticMembers.TVModelName.Substring(0, 10) + "K";
                                                    }
                                                    else if (TunnerType == (int)Smart_TunerType2015.IDT_WORLD_TB_2016_DVB_T2_UART0)
                                                    {
                                                        StaticMembers.TVModelName = StaticMembers.TVModelName.Substring(0, 10) + "W";
                                                    }
                                                    else
                                                    {
                                                        TVMasterInfo.ModelInfo model = modelList[i];
                                                        model.IsSelected = true;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            TVMasterInfo.ModelInfo model = modelList[i];
                                            model.IsSelected = true;
                                        }
                                        break;
                                    }
                                }
                                // Reaching the last index without a break means no list entry
                                // matched the key, so the clone file is rejected.
                                if (i == modelList.Count - 1)
                                {
                                    throw new TVAppException(ErrorCodes.ER_INVALID_CLONE_FILE);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the tuner type stored in the first four bytes of ProductCloneInfo in sPath, read
        /// as a little-endian 32-bit integer. Example: bytes 02 00 00 00 give 2. The buffer starts
        /// zeroed, so bytes missing from a shorter file count as 0. Any failure, such as a missing
        /// file, reaches the caller.
        /// </summary>
        public static int getTunner(String sPath)
        {
            int TunnerType = 0;
            FileStream fs = null;
            string productCloneInfo = "ProductCloneInfo";
            try
            {
                fs = new FileStream(Path.Combine(sPath, productCloneInfo), FileMode.Open);

                byte[] Tunner = new byte[4];

                fs.Read(Tunner, 0, 4);
                TunnerType = ((Tunner[3] & 255) << 24) | ((Tunner[2] & 255) << 16) | ((Tunner[1] & 255) << 8) | (Tunner[0]);

            }
            catch (Exception e)
            {

                throw e;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                    fs.Close();
                }
            }
            return TunnerType;
        }

        /// <summary>
        /// Reads the factory records of a FADAT file and returns them with the file's version
        /// string. The layout is a 128-byte header whose first 16 bytes hold the version, a 2-byte
        /// little-endian data length, fixed-size records, and one checksum byte. Missing files
        /// raise ER_INPUT_FADAT_NOT_FOUND. Other failures, including a checksum mismatch, raise
        /// ER_INPUT_FADAT_NOT_VALID.
        /// </summary>
        public static FADATEntity Load_FADATFile_2011(string sPath)
        {
            FADATEntity fadatEntity = null;
            List<HospitalityFactoryItem> FadatItemList = null;
            string version = "T-TDT5DEUC";


            FadatItemList = new List<HospitalityFactoryItem>();
            StreamReader fadatFile = null;
            ushort dataLength;
            byte crc = 0;
            char gMinus = '\0';
            char gTrim = '-';
            int gIndex = 0, Fadat_VersionSize = 16, gShort = 8, gMax = 255, gMiddle = 16, gLeft = 24, FADAT_Size = 128, lengthSize = 2;
            uint serialNumber = 112;
            uint UInt = 1001;
            uint pinCodeId = 643;
            string newValue ="1";


            FadatItemList.Clear();
            try
            {
                string fileName = string.Empty;
                // NEW_FADAT is preferred only when StaticMembers.Year is "2015" and that file
                // exists; otherwise FADAT is used.
                if (StaticMembers.Year == "2015" && File.Exists(sPath + "/NEW_FADAT"))
                    fileName = sPath + "/NEW_FADAT";
                else
                    fileName = sPath + "/FADAT";
                if (!File.Exists(fileName))
                {
                  throw new TVAppException(ErrorCodes.ER_INPUT_FADAT_NOT_FOUND);
                }

                fadatFile = new StreamReader(fileName);

                byte[] byDataLength = new byte[2];
                byte[] byVersion = new byte[FADAT_Size];
                fadatFile.BaseStream.Read(byVersion, gIndex, FADAT_Size);
                version = Encoding.ASCII.GetString(byVersion);

                #region Remove NULL String
                // Keeps the first 16 characters and cuts just before the second '-'. Then trailing
                // characters equal to gMinus, which holds '\0', are removed. Example: "T-ABC-XYZ"
                // followed by NULs becomes "T-ABC". With fewer than two dashes only the NUL trim
                // applies.
                version = version.Substring(gIndex, Fadat_VersionSize);
                string verTemp = version;
                int firstString = verTemp.IndexOf(gTrim, gIndex);
                int secondString = verTemp.IndexOf(gTrim, firstString + 1);
                if (secondString != -1)
                {
                    verTemp = verTemp.Substring(gIndex, secondString);
                }
                version = verTemp;

                version = version.TrimEnd(gMinus);
                #endregion

                fadatFile.BaseStream.Read(byDataLength, gIndex, lengthSize);
                // Little-endian length. Example: bytes 0x20 0x01 give 0x0120 = 288 bytes of
                // records.
                dataLength = (ushort)(((byDataLength[1] & gMax) << gShort) | byDataLength[0] & gMax);

                // The checksum is a byte-wide running sum that wraps modulo 256. It starts with
                // the two length bytes and adds CalculateCRC of each record.
                crc += (byte)(byDataLength[0] + byDataLength[1]);

                HospitalityFactoryItem fadatFactoryItem;

                ushort fadatFactoryItemSize = (ushort)Marshal.SizeOf(typeof(HospitalityFactoryItem));
                byte[] byValue = new byte[fadatFactoryItemSize];



                // Reads whole records until the byte count reaches dataLength, which gives
                // dataLength divided by the record size, rounded up. For example, a record size of
                // 8 and a length of 24 give three records.
                for (ushort dataIndex = 0; dataIndex < dataLength; dataIndex += fadatFactoryItemSize)

                {
                    fadatFile.BaseStream.Read(byValue, gIndex, fadatFactoryItemSize);

                    // Bytes 0–3 form the unsigned id and bytes 4–7 a signed value, both
                    // little-endian. The value is stored as its decimal text, so bytes FF FF FF FF
                    // give "-1".
                    fadatFactoryItem.uiSpecialId = ((byValue[3] & 255u) << gLeft) | ((byValue[2] & 255u) << gMiddle) | ((byValue[1] & 255u) << gShort) | (byValue[0] & 255u);
                    fadatFactoryItem.iValue = (((byValue[7] & gMax) << gLeft) | ((byValue[6] & gMax) << gMiddle) | ((byValue[5] & gMax) << gShort) | (byValue[4] & gMax)).ToString();

                    // A record with id 112 (serialNumber) is stored as id 1001 with value "1"
                    // instead of its file contents.
                    if (fadatFactoryItem.uiSpecialId == serialNumber)
                    {
                        fadatFactoryItem.uiSpecialId = UInt;
                        fadatFactoryItem.iValue = newValue;
                    }
                    FadatItemList.Add(fadatFactoryItem);
                    crc += StaticMembers.CalculateCRC(byValue, (ushort)(fadatFactoryItemSize + 1));
                }

                // The single byte after the records must equal the running sum. Any difference
                // rejects the whole file.
                fadatFile.BaseStream.Read(byValue, gIndex, 1);
                if (byValue[0] != crc)
                {
                    throw new TVAppException(ErrorCodes.ER_INPUT_FADAT_NOT_VALID);
                }

                // When SecurityPassword.dat exists, its text becomes uppercase hex of each
                // character code. Example: "12" becomes "3132". All records with id 643 are then
                // replaced by one carrying that hex string. An empty file leaves the records
                // untouched. Any exception inside this block is swallowed, so the parsed FADAT
                // records are kept.
                try
                {

                    string sPassword = sPath + "/SecurityPassword.dat";
                    String hexStr = string.Empty;
                    if (File.Exists(sPassword))
                    {
                        String sText = string.Empty;
                        using (StreamReader sReader = new StreamReader(sPassword))
                        {
                            sText = sReader.ReadToEnd();
                        }
                        for (int index = 0; index < sText.Length; index++)
                        {
                            char ch = sText[index];
                            int ascValue = (int)ch;
                            string hex = ascValue.ToString("X2");
                            hexStr += hex;
                        }
                        for (int index = FadatItemList.Count - 1; index >= 0; index--)
                        {
                            if (FadatItemList[index].uiSpecialId == pinCodeId && hexStr != string.Empty)
                            {
                                FadatItemList.RemoveAt(index);

                            }
                        }

                        if (hexStr != string.Empty)
                        {
                            HospitalityFactoryItem item = new HospitalityFactoryItem();
                            item.uiSpecialId = pinCodeId;
                            item.iValue = hexStr;
                            FadatItemList.Add(item);
                        }

                    }
                }
                catch
                {
                }
            }

            catch (TVAppException)
            {
                throw;
            }
            catch (NullReferenceException)
            {
                throw new TVAppException(ErrorCodes.ER_INPUT_FADAT_NOT_VALID);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_INPUT_FADAT_NOT_VALID);
            }
            finally
            {
                if (fadatFile != null)
                {
                    fadatFile.Close();
                    fadatFile.Dispose();
                }

                // The entity is built on every exit, but it is only returned when no exception
                // escapes.
                fadatEntity = new FADATEntity();

                fadatEntity.fileData = FadatItemList;
                fadatEntity.Version = version;
            }
            return fadatEntity;
        }

        /// <summary>
        /// Parses the FADAT header in sPath into StaticMembers.m_Version, m_Region,
        /// m_extractedModel and m_Panel, and sets Load_flag and Load_path. It returns false when
        /// the first byte is zero. In every exit path, the finally block copies the four static
        /// fields into the out parameters, so the nulls assigned before an early return or throw
        /// are replaced by whatever those fields hold.
        /// </summary>
        public static bool GetModel_2012(out string pPanel, out string pRegion, out string pModelValue, out string pVerValue, string sPath)
        {
            int gReadIndex = 0;
            int gMaxLengthValue = 20;

            bool success = false;
            FileStream binFile = null;
            char gNull = '\0';
            char gMinus = '-';
            string gAnalog = "HD";
            string gDigital = "HE";

            try
            {
                string fileName = sPath + "/FADAT";
                if (!File.Exists(fileName))
                {
                    pModelValue = null;
                    pVerValue = null;
                    pPanel = null;
                    pRegion = null;

                    throw new TVAppException(ErrorCodes.ER_INPUT_FILE_NOT_FOUND);
                }

                binFile = new FileStream(sPath + "/FADAT", FileMode.Open, FileAccess.Read);

                // The header fields are read in sequence: 25 bytes (version in the first 16), 20
                // bytes region, 15 bytes model, then 68 bytes panel.
                byte[] byteArray = new byte[25];
                binFile.Read(byteArray, gReadIndex, 25);

                if (byteArray[0] == gReadIndex)
                {
                    pModelValue = null;
                    pVerValue = null;
                    pPanel = null;
                    pRegion = null;
                    return false;
                }

                StaticMembers.m_Version = Encoding.ASCII.GetString(byteArray);
                StaticMembers.m_Version = StaticMembers.m_Version.Substring(gReadIndex, 16);
                string versionTemp = StaticMembers.m_Version;

                // The version is cut before its second '-' and then stripped of trailing NULs.
                // This matches the version handling in Load_FADATFile_2011.
                int startIndex = versionTemp.IndexOf(gMinus, gReadIndex);
                int endIndex = versionTemp.IndexOf(gMinus, startIndex + 1);
                if (endIndex != -1)
                {
                    versionTemp = versionTemp.Substring(gReadIndex, endIndex);
                }
                StaticMembers.m_Version = versionTemp;

                StaticMembers.m_Version = StaticMembers.m_Version.TrimEnd(gNull);
                byte[] byteTempAreaArray = new byte[gMaxLengthValue];
                binFile.Read(byteTempAreaArray, gReadIndex, gMaxLengthValue);
                StaticMembers.m_Region = Encoding.ASCII.GetString(byteTempAreaArray);
                StaticMembers.m_Region = StaticMembers.m_Region.Trim(gNull);

                byte[] byteTempAreaArray1 = new byte[15];
                binFile.Read(byteTempAreaArray1, gReadIndex, 15);
                StaticMembers.m_extractedModel = Encoding.ASCII.GetString(byteTempAreaArray1);
                // The model ends at its first NUL. A 15-byte field with no NUL makes IndexOf
                // return -1 and Substring throw, which is passed to the caller.
                StaticMembers.m_extractedModel = StaticMembers.m_extractedModel.Substring(gReadIndex, StaticMembers.m_extractedModel.IndexOf(gNull));
                StaticMembers.m_extractedModel = StaticMembers.m_extractedModel.Trim(gNull);

                // A region text that is not an exact, case-sensitive Region name falls back to
                // KOR. The default case below only catches defined names not listed, which become
                // MEA.
                ConstValues.Region areaType = ConstValues.Region.KOR;
                if (Enum.IsDefined(typeof(ConstValues.Region), StaticMembers.m_Region))
                {
                    areaType = (ConstValues.Region)Enum.Parse(typeof(ConstValues.Region), StaticMembers.m_Region);
                }
                switch (areaType)
                {
                    case ConstValues.Region.KOR:
                        StaticMembers.m_Region = ConstValues.Region.KOR.ToString();
                        break;

                    case ConstValues.Region.US:
                    case ConstValues.Region.USA:
                        StaticMembers.m_Region = ConstValues.Region.US.ToString();
                        break;

                    case ConstValues.Region.EU:
                    case ConstValues.Region.PANEURO:
                    case ConstValues.Region.PANNORDIG:
                        StaticMembers.m_Region = ConstValues.Region.EU.ToString();
                        break;

                    case ConstValues.Region.ASIA:
                    case ConstValues.Region.ASIA_ATV:
                    case ConstValues.Region.ASIA_DTV:
                        StaticMembers.m_Region = ConstValues.Region.ASIA.ToString();
                        break;

                    // ED_DTV and HKG are recorded in CloneRegion and their own flags, but
                    // selection uses ASIA and CHI respectively.
                    case ConstValues.Region.ED_DTV:
                        
                        {
                            StaticMembers.ED_DTV = true;
                            StaticMembers.CloneRegion = ConstValues.Region.ED_DTV.ToString();
                            StaticMembers.m_Region = ConstValues.Region.ASIA.ToString();
                        }
                        break;

                    case ConstValues.Region.TAIWAN:
                        
                        {

                            StaticMembers.m_Region = ConstValues.Region.TAIWAN.ToString();
                        }
                        break;

                    case ConstValues.Region.BRA:
                        
                        {
                            
                            StaticMembers.m_Region = ConstValues.Region.BRA.ToString();
                        }
                        break;

                    case ConstValues.Region.SA:
                    case ConstValues.Region.CHILE:
                    case ConstValues.Region.COLOMBIA:
                        StaticMembers.m_Region = ConstValues.Region.SA.ToString();
                        break;

                    case ConstValues.Region.CHI:
                        StaticMembers.m_Region = ConstValues.Region.CHI.ToString();
                        break;

                    case ConstValues.Region.HKG:
                        
                        {
                            StaticMembers.HKG = true;
                            StaticMembers.CloneRegion = ConstValues.Region.HKG.ToString();
                            StaticMembers.m_Region = ConstValues.Region.CHI.ToString();
                        }
                        break;
                    case ConstValues.Region.Default:
                        StaticMembers.m_Region = ConstValues.Region.Default.ToString();
                        break;
                    case ConstValues.Region.PHI_DTV:
                        StaticMembers.m_Region = ConstValues.Region.PHI.ToString();
                        break;
                    // South Africa maps to ASIA (keeping S_AFR as CloneRegion) when the model
                    // contains "HD" or "HE", and to MEA otherwise.
                    case ConstValues.Region.S_AFR:
                        if (StaticMembers.m_extractedModel.Contains(gAnalog) || StaticMembers.m_extractedModel.Contains(gDigital))
                        {
                            StaticMembers.m_Region = ConstValues.Region.ASIA.ToString();
                            StaticMembers.CloneRegion = ConstValues.Region.S_AFR.ToString();
                        }
                        else
                        {
                            StaticMembers.m_Region = ConstValues.Region.MEA.ToString();
                        }
                        break;
                    default:
                        StaticMembers.m_Region = ConstValues.Region.MEA.ToString();
                        break;
                }

                byte[] byteTempAreaArray2 = new byte[68];
                binFile.Read(byteTempAreaArray2, gReadIndex, 68);

                StaticMembers.m_Panel = Encoding.ASCII.GetString(byteTempAreaArray2);
                // The panel is cut at its first NUL; without one in the 68 bytes, Substring
                // throws.
                StaticMembers.m_Panel = StaticMembers.m_Panel.Substring(gReadIndex, StaticMembers.m_Panel.IndexOf(gNull));
                StaticMembers.m_Panel = StaticMembers.m_Panel.Trim(gNull);

                StaticMembers.Load_flag = true;
                StaticMembers.Load_path = sPath;

                // Models containing "HD" that ended up in MEA are moved to ASIA. This runs after
                // the switch, so it also catches the default case.
                if (StaticMembers.m_extractedModel.Contains(gAnalog) && StaticMembers.m_Region.Contains(ConstValues.Region.MEA.ToString()))
                {
                    StaticMembers.m_Region = ConstValues.Region.ASIA.ToString();
                }

                if (StaticMembers.m_Region != string.Empty)
                {
                    success = true;
                }
            }
            catch (TVAppException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                
                if (binFile != null)
                {

                    binFile.Close();
                    binFile.Dispose();
                }

                pModelValue = StaticMembers.m_extractedModel;
                pVerValue = StaticMembers.m_Version;
                pPanel = StaticMembers.m_Panel;
                pRegion = StaticMembers.m_Region;
            }
            return success;
        }


        #endregion


    }
}
