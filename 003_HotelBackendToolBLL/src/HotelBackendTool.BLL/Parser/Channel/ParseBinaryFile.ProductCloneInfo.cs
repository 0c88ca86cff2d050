/*
 * Writes a ProductCloneInfo binary into a target folder: a 4-byte tuner type followed by a version
 * string with a region and model suffix. The tuner type comes from an earlier ProductCloneInfo in
 * the local temp_clone folder if one exists; otherwise GetTvTuner derives it from the
 * StaticMembers settings (Year, Region, TVModelName, swModel, m_Panel). The suffix depends on
 * StaticMembers.Year and the region fields, and on Utils.Utils.getSModel applied to TVModelName.
 * CalculateCRC is a separate helper that sums bytes into an 8-bit checksum.
 */
using System;
using System.IO;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using System.Linq;

namespace HotelBackendTool.BLL.Parser.Channel
{
    partial class ParseBinaryFile
    {
        /// <summary>
        /// Returns false without writing if targetDir does not exist, and true once the tuner bytes
        /// and any version string are written. Exceptions from the file calls are rethrown to the
        /// caller after the output stream is closed.
        /// </summary>
        protected bool Save_ProductCloneInfo(string targetDir)
        {
            if (Directory.Exists(targetDir))
            {
                FileStream wrConfigBinary = null;
                // Stores the folder in the shared tgtDir field, and the output path below is built
                // from that field.
                tgtDir = targetDir;
                try
                {

                    // Tuner type to write: either read back from an earlier clone or computed by
                    // GetTvTuner.
                    uint v_uiTVTunerType_1 = 0;

                        string sFolderName, TempPath;
                        // The earlier clone is looked for under the per-user local application
                        // data folder, in temp_clone/ProductCloneInfo.
                        sFolderName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                        TempPath = sFolderName + "/temp_clone";

                        string TunerTypePath =TempPath + "/ProductCloneInfo";
                        // If a clone file exists, its stored tuner type is used instead of
                        // recomputing it, so a cloned product keeps its original tuner.
                        if (File.Exists(TunerTypePath))
                        {
                            FileInfo file_info = new FileInfo(TunerTypePath);
                            // Four-byte buffer starts zeroed, but only two bytes are read into it,
                            // so the upper two bytes of the result are always zero.
                            byte[] tunertypedata = new byte[4];
                            using (FileStream fsproductinfo = File.OpenRead(TunerTypePath))
                            {
                                // Reads at most the first 2 bytes; if the file is shorter, the
                                // unread bytes stay zero.
                                int readSize = fsproductinfo.Read(tunertypedata, 0, 2);
                                // BitConverter uses the machine's byte order; on a little-endian
                                // machine, file bytes 05 01 give 0x0105 = 261.
                                v_uiTVTunerType_1 = (uint)BitConverter.ToInt32(tunertypedata, 0);
                            }
                        }
                        else
                        {
                             // No earlier clone, so the tuner type is derived from the current
                             // model settings.
                             v_uiTVTunerType_1 = GetTvTuner();
                        }

                    // FileMode.Create truncates any existing ProductCloneInfo in the target
                    // folder.
                    wrConfigBinary = new FileStream(tgtDir + "/ProductCloneInfo", FileMode.Create);
                    // If the stream cannot be written, the method returns false; the finally block
                    // still closes the stream.
                    if (!wrConfigBinary.CanWrite)
                    {
                        Console.WriteLine("File Operation: Write Failed in  or Path selected is not correct\n");
                        return false;
                    }
                    // Tuner type is stored little-endian regardless of machine byte order: for
                    // example 0x00000105 becomes bytes 05 01 00 00.
                    byte[] EEInfoData = new byte[4];
                    EEInfoData[3] = (byte)((v_uiTVTunerType_1 & 0xff000000) >> 24);
                    EEInfoData[2] = (byte)((v_uiTVTunerType_1 & 0x00ff0000) >> 16);
                    EEInfoData[1] = (byte)((v_uiTVTunerType_1 & 0x0000ff00) >> 8);
                    EEInfoData[0] = (byte)((v_uiTVTunerType_1 & 0x000000ff));
                    // These 4 bytes always come first; the version text, if any, follows directly
                    // with no length prefix.
                    wrConfigBinary.Write(EEInfoData, 0, 4);

                    // Add Code for managing ProductCloneInfo
                    string strUITextReview = string.Empty;

                    // Without a version string, only the 4 tuner bytes are written.
                    if (StaticMembers.m_Version != null)
                    {
                        // Years 2012, 2013 to 2015 and 2016 to 2018 each add their own suffix; any
                        // other year leaves the suffix empty, so only m_Version is written.
                        if (StaticMembers.Year == "2012")
                        {
                            // 2012 picks the suffix from m_Region, not m_sRegion: "US" or "USA"
                            // gives "@US", any other value "@EU".
                            if (StaticMembers.m_Region == "US" || StaticMembers.m_Region == "USA")
                            {
                                strUITextReview = "@US";
                            }
                            else
                            {
                                strUITextReview = "@EU";
                            }
                        }
                        else if (StaticMembers.Year == "2016" || StaticMembers.Year == "2017" || StaticMembers.Year == "2018")
                        {
                            // Exact, case-sensitive match against the list; a region outside it
                            // leaves the suffix empty before the model part is appended.
                            string sRegion = StaticMembers.m_sRegion;
                            string[] sRegionlist = new[] { "EU", "CHI", "ASIA", "TAIWAN", "MEA", "PHI" };

                            if (sRegionlist.Any(d => d.ToString() == sRegion))
                            {
                                strUITextReview = "@EUB";
                            }
                            else
                            {
                            }
                            // Both branches append the same "#<getSModel result>%" part, so the
                            // model part is added whether or not swModel contains "T-N14U".
                            if (StaticMembers.swModel.Contains("T-N14U"))
                            {
                                strUITextReview += "#" + Utils.Utils.getSModel(StaticMembers.TVModelName).ToString() + "%";
                            }
                            else
                            {
                                strUITextReview += "#" + Utils.Utils.getSModel(StaticMembers.TVModelName).ToString() + "%";
                            }
                        }
                        else if (StaticMembers.Year == "2013" || StaticMembers.Year == "2014" || StaticMembers.Year == "2015")
                        {
                            // For 2013 to 2015, EU, CHI, ASIA, TAIWAN, MEA and BRA all give
                            // "@EUB", whatever m_extractedModel is; other regions leave it empty.
                            if (StaticMembers.m_sRegion == "EU" || StaticMembers.m_sRegion == "CHI")
                            {
                                if (StaticMembers.m_extractedModel == "HB673" || StaticMembers.m_extractedModel == "HC673")
                                {
                                    strUITextReview = "@EUB";

                                }
                                else
                                {
                                    strUITextReview = "@EUB";
                                }
                            }
                            else if (StaticMembers.m_sRegion == "ASIA" || StaticMembers.m_sRegion == "TAIWAN" || StaticMembers.m_sRegion == "MEA" || StaticMembers.m_sRegion == "BRA")
                            {
                                // Unlike the 2016 to 2018 list, this list includes BRA but not
                                // PHI.
                                strUITextReview = "@EUB";
                            }
                            else
                            {
                            }
                            // Both branches append the same "#<model>%" part, as in the 2016 to
                            // 2018 block.
                            if (StaticMembers.swModel.Contains("T-NT14U"))
                            {
                                strUITextReview += "#" + Utils.Utils.getSModel(StaticMembers.TVModelName).ToString() + "%";
                            }
                            else
                            {
                                strUITextReview += "#" + Utils.Utils.getSModel(StaticMembers.TVModelName).ToString() + "%";
                            }
                        }

                        // strSize counts characters, not encoded bytes, because each character
                        // becomes exactly one byte below.
                        int strSize = StaticMembers.m_Version.Length + strUITextReview.Length;

                        byte[] strData = new byte[strSize];
                        // The combined string is already strSize characters long. For example,
                        // version "V1" with Year 2012 and region "US" gives "V1@US", 5 characters.
                        string strTempValue1Upd = (StaticMembers.m_Version + strUITextReview).PadRight(strSize, '\0');
                        // Each char is cast to byte, keeping only its low 8 bits, so characters
                        // above U+00FF are not preserved.
                        for (int j = 0; j < strSize; j++)
                        {
                            strData[j] = (byte)strTempValue1Upd[j];
                        }

                        // The string is written without a terminator or length field, so a reader
                        // must take everything after the first 4 bytes as text.
                        wrConfigBinary.Write(strData, 0, strSize);
                    }

                    // Reached only after both writes succeed; the finally block then closes the
                    // stream.
                    return true;
                }
				catch (Exception)
				{
                    // Rethrows unchanged, so the caller sees the original exception and stack
                    // trace after the finally block runs.
                    throw;
				}
                finally
                {
                    // The stream may still be null if the exception happened before it was
                    // created, for example while reading the temp clone.
                    if (null != wrConfigBinary)
                    {
                        wrConfigBinary.Close();
                        wrConfigBinary.Dispose();
                    }
                }
            }

            // Reached only when targetDir does not exist.
            return false;
        }

        /// <summary>
        /// Maps the StaticMembers settings to a tuner enum value. The first branch that matches
        /// wins, so a more specific test must come before a broader one that would also match.
        /// Reads Region, TVModelName, swModel and m_Panel where reached, so these must be non-null
        /// on the paths taken.
        /// </summary>
        private static uint GetTvTuner()
        {

            // Fallback value 1 is returned whenever no branch below assigns a tuner.
            int v_uiTVTunerType_1 = 1;

            // Satellite-enabled 2016 models are checked first. For years other than 2016 and 2017
            // this branch assigns nothing and returns 1, without trying the later branches.
            if (BLL.Utils.Utils.GetSatEnable2016Models() == true)
            {
                if (StaticMembers.Year == "2016" || StaticMembers.Year == "2017")
                {
                    // An EU model containing "E690" with a panel containing "24" gets the 2015
                    // smart twin satellite value; every other model here gets ATSC_SAT_TWIN.
                    if (StaticMembers.Region.Equals("EU") && (StaticMembers.TVModelName.Contains("E690") && StaticMembers.m_Panel.Contains("24")))
                    {
                        // GetHashCode on an enum value yields the hash of its underlying value,
                        // which for an int-backed enum is the number itself; this is how each enum
                        // member becomes the integer result.
                        v_uiTVTunerType_1 = ((Smart_TunerType2015.DVB_SAT_CI_TDT_TWIN).GetHashCode());
                    }
                    else
                    {
                        v_uiTVTunerType_1 = ((TunerTypeATSC2016.ATSC_SAT_TWIN).GetHashCode());
                    }
                }
            }
            else if (IsSatFileRead() == true)
            {
                // This branch runs only when the satellite-enabled 2016 check is false and
                // IsSatFileRead returns true.
                if (StaticMembers.Year == "2015")
                {
                    // Region is tested with CompareTo, which compares using the current culture; a
                    // value of 0 means equal. ED590, ED690, ED790, ED890 and ED696 share one tuner
                    // value.
                    if (StaticMembers.Region.CompareTo("EU") == 0 && ((StaticMembers.TVModelName.Contains("ED590") || StaticMembers.TVModelName.Contains("ED690") || StaticMembers.TVModelName.Contains("ED790") || StaticMembers.TVModelName.Contains("ED890")) || StaticMembers.TVModelName.Contains("ED696")))
                    {
                        v_uiTVTunerType_1 = ((Smart_TunerType2015.DVB_SAT_CI_TDT_TWIN).GetHashCode());
                    }
                }
                else if (StaticMembers.Year == "2012")
                {
                    // All 2012 models on this path get the same cable value.
                    v_uiTVTunerType_1 = ((ETVTunner.CABLE_CUSTOM_NA_CARIBBEAN).GetHashCode());
                }
                else
                {
                    // Other years are matched on the exact swModel string; a swModel not listed
                    // leaves the fallback 1.
                    if (StaticMembers.swModel.Equals("T-NVTF6DEUCB"))
                    {
                        v_uiTVTunerType_1 = ((ETVTunner2013.ETV_WARSAW_SAT_OFFSET).GetHashCode());
                    }
                    else if (StaticMembers.swModel.Equals("T-MST12DEUCB"))
                    {
                        v_uiTVTunerType_1 = ((ETVTunner2013.ETV_WARSAW_SAT_OFFSET).GetHashCode());
                    }
                    else if (StaticMembers.swModel.Equals("T-NT14LDEUCB"))
                    {
                        v_uiTVTunerType_1 = ((ETVTunner2014.ETV_WARSAW_SAT_OFFSET_2014).GetHashCode());
                    }
                    else if (StaticMembers.swModel.Equals("T-MST14DEUCB"))
                    {
                        v_uiTVTunerType_1 = ((ETVTunner2014.ETV_WARSAW_SAT_OFFSET_2014).GetHashCode());
                    }
                }
            }
            else
            {
                // Without satellite settings, the tuner is chosen by year and then by region and
                // model substrings. Contains is substring matching, so "470" also matches "470T"
                // or "E470".
                if (StaticMembers.Year == "2018")
                {
                    // US models containing 470, 477 or 478 get ISDBT_CABLE_SAT, and so does any
                    // 2018 model not matched below, as the final else shows.
                    if (StaticMembers.Region.CompareTo("US") == 0 && (StaticMembers.TVModelName.Contains("470") || StaticMembers.TVModelName.Contains("477") || StaticMembers.TVModelName.Contains("478")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2018.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("KOR") == 0 && (StaticMembers.TVModelName.Contains("570")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2018.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("EU") == 0 && StaticMembers.TVModelName.Contains("470"))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2018.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if ((StaticMembers.Region.CompareTo("ASIA") == 0 || StaticMembers.Region.CompareTo("PHI") == 0) && (StaticMembers.TVModelName.Contains("570")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2018.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("CHI") == 0 && (StaticMembers.TVModelName.Contains("570")))
                    {
                        // CHI models containing 570 are the only 2018 case that gets
                        // USA_ISDBT_CABLE_SAT.
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2018.USA_ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else
                    {
                        // Any other 2018 region or model still gets ISDBT_CABLE_SAT rather than
                        // the fallback 1.
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2018.ISDBT_CABLE_SAT).GetHashCode());
                    }
                }
                else if (StaticMembers.Year == "2017")
                {
                    // For 2017, a region or model not listed leaves the fallback 1, because this
                    // chain has no final else.
                    if (StaticMembers.Region.CompareTo("EU") == 0 && (StaticMembers.TVModelName.Contains("470") || StaticMembers.TVModelName.Contains("460")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("CHI") == 0 && StaticMembers.TVModelName.Contains("570"))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_CI).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("ASIA") == 0 && (StaticMembers.TVModelName.Contains("460FK") || StaticMembers.TVModelName.Contains("460HK") || StaticMembers.TVModelName.Contains("570FK") || StaticMembers.TVModelName.Contains("570HK")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("PHI") == 0 && (StaticMembers.TVModelName.Contains("460FG") || StaticMembers.TVModelName.Contains("460HG")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("ASIA") == 0 && (StaticMembers.TVModelName.Contains("460HW")))
                    {
                        // ASIA 460HW gets a different value from ASIA 460FK or 460HK above,
                        // because the substrings differ.
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_CI_TWIN).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("KOR") == 0 && StaticMembers.TVModelName.Contains("570"))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                }
                else if (StaticMembers.Year == "2016")
                {
                    // CHI models containing 680, 690, 692 or 890 are tested before CHI 570, and
                    // get the China twin value.
                    if (StaticMembers.Region.CompareTo("CHI") == 0 && (StaticMembers.TVModelName.Contains("680") || StaticMembers.TVModelName.Contains("690") || StaticMembers.TVModelName.Contains("692") || StaticMembers.TVModelName.Contains("890")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeChina2016.ATSC_DVBC_TWIN).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("CHI") == 0 && StaticMembers.TVModelName.Contains("570"))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_CI).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("US") == 0 && (StaticMembers.TVModelName.Contains("690") || StaticMembers.TVModelName.Contains("890") || StaticMembers.TVModelName.Contains("691") || StaticMembers.TVModelName.Contains("692") || StaticMembers.TVModelName.Contains("693") || StaticMembers.TVModelName.Contains("694")))
                    {
                        // The US model lists for 2016 mirror the 2015 ones. 690, 890 and 691 to
                        // 694 get ATSC_CABLE_TWIN, and the 470 group below gets ISDBT_CABLE_SAT.
                        v_uiTVTunerType_1 = ((TunerTypeATSC2016.ATSC_CABLE_TWIN).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("KOR") == 0 && (StaticMembers.TVModelName.Contains("690")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeATSC2016.ATSC_CABLE_TWIN).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("US") == 0 && (StaticMembers.TVModelName.Contains("470") || StaticMembers.TVModelName.Contains("478") || StaticMembers.TVModelName.Contains("477") || StaticMembers.TVModelName.Contains("670") || StaticMembers.TVModelName.Contains("460") || StaticMembers.TVModelName.Contains("677") || StaticMembers.TVModelName.Contains("678") || StaticMembers.TVModelName.Contains("473")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("KOR") == 0 && (StaticMembers.TVModelName.Contains("570") || StaticMembers.TVModelName.Contains("580")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("EU") == 0 && (StaticMembers.TVModelName.Contains("470") || StaticMembers.TVModelName.Contains("470T") || StaticMembers.TVModelName.Contains("670") || StaticMembers.TVModelName.Contains("673") || StaticMembers.TVModelName.Contains("460AK") || StaticMembers.TVModelName.Contains("460SK") || StaticMembers.TVModelName.Contains("460")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.Equals("EU") && (StaticMembers.TVModelName.Contains("E690") && StaticMembers.m_Panel.Contains("24")))
                    {
                        // The E690 test with a 24-inch panel must stay before the general
                        // E690/E890 test; otherwise those models would get
                        // DVBT_CABLE_SAT_CI_TWIN_EU.
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_TDT_TWIN).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("EU") == 0 && (StaticMembers.TVModelName.Contains("E690") || StaticMembers.TVModelName.Contains("E890")))
                    {
                        // Reached only for EU E690 models whose m_Panel lacks "24", and for any EU
                        // E890 model.
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_CI_TWIN_EU).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("EU") == 0 && StaticMembers.TVModelName.Contains("E590"))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_CI_2TDT_TWIN).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("EU") == 0 && StaticMembers.TVModelName.Contains("E694"))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_CI_2TDT_TWIN).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("ASIA") == 0 && (StaticMembers.TVModelName.Contains("460FK") || StaticMembers.TVModelName.Contains("460HK") || StaticMembers.TVModelName.Contains("460SK") || StaticMembers.TVModelName.Contains("460DK") || StaticMembers.TVModelName.Contains("570FK") || StaticMembers.TVModelName.Contains("570HK") || StaticMembers.TVModelName.Contains("570SK") || StaticMembers.TVModelName.Contains("460SW") || StaticMembers.TVModelName.Contains("570SW") || StaticMembers.TVModelName.Contains("650") || StaticMembers.TVModelName.Contains("470FK")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("ASIA") == 0 && (StaticMembers.TVModelName.Contains("690DW")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_CI_TWIN).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("ASIA") == 0 && (StaticMembers.TVModelName.Contains("690DK") || StaticMembers.TVModelName.Contains("890") || StaticMembers.TVModelName.Contains("590")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_CI_2TDT_TWIN_ASIA).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("TAIWAN") == 0 && StaticMembers.TVModelName.Contains("E690"))
                    {
                        // TAIWAN E690 is tested before the catch-all TAIWAN branch; any other
                        // TAIWAN model gets ISDBT_CABLE_SAT.
                        v_uiTVTunerType_1 = ((TunerTypeDVB2016.DVBT_CABLE_SAT_CI).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("TAIWAN") == 0)
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("BRA") == 0)
                    {
                        v_uiTVTunerType_1 = ((TunerTypeATSC2016.ATSC_CABLE_TWIN_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("PHI") == 0 && (StaticMembers.TVModelName.Contains("460FG") || StaticMembers.TVModelName.Contains("460HG")))
                    {
                        v_uiTVTunerType_1 = ((TunerTypeNonSmart2016.ISDBT_CABLE_SAT).GetHashCode());
                    }
                    else
                    {

                    }
                }
                else if (StaticMembers.Year == "2015")
                {
                    // 2015 has its own enumerations, NonSmart_TunerType2015 and
                    // Smart_TunerType2015; an unmatched region or model leaves the fallback 1.
                    if (StaticMembers.Region.CompareTo("CHI") == 0 && (StaticMembers.TVModelName.Contains("670") || StaticMembers.TVModelName.Contains("690") || StaticMembers.TVModelName.Contains("560") || StaticMembers.TVModelName.Contains("570") || StaticMembers.TVModelName.Contains("890") || StaticMembers.TVModelName.Contains("680")))
                    {
                        v_uiTVTunerType_1 = ((NonSmart_TunerType2015.INTERNAL_CHINA).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("US") == 0 && (StaticMembers.TVModelName.Contains("690") && (StaticMembers.m_Panel.Contains("22") || StaticMembers.m_Panel.Contains("24"))))
                    {
                        // US 690 models with a 22 or 24 panel are tested before the general US 690
                        // list, which would otherwise give them ATSC.
                        v_uiTVTunerType_1 = ((Smart_TunerType2015.DVB_SAT_CI_TDT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("US") == 0 && (StaticMembers.TVModelName.Contains("690") || StaticMembers.TVModelName.Contains("890") || StaticMembers.TVModelName.Contains("691") || StaticMembers.TVModelName.Contains("692") || StaticMembers.TVModelName.Contains("693") || StaticMembers.TVModelName.Contains("694")))
                    {
                        v_uiTVTunerType_1 = ((Smart_TunerType2015.ATSC).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("US") == 0 && (StaticMembers.TVModelName.Contains("470") || StaticMembers.TVModelName.Contains("478") || StaticMembers.TVModelName.Contains("477") || StaticMembers.TVModelName.Contains("670") || StaticMembers.TVModelName.Contains("460") || StaticMembers.TVModelName.Contains("677") || StaticMembers.TVModelName.Contains("678")))
                    {
                        v_uiTVTunerType_1 = ((NonSmart_TunerType2015.INTERNAL_USA).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("KOR") == 0 && (StaticMembers.TVModelName.Contains("470") || StaticMembers.TVModelName.Contains("670") || (StaticMembers.TVModelName.Contains("560"))))
                    {
                        v_uiTVTunerType_1 = ((NonSmart_TunerType2015.INTERNAL).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("EU") == 0 && (StaticMembers.TVModelName.Contains("460") || StaticMembers.TVModelName.Contains("450") || StaticMembers.TVModelName.Contains("470T")))
                    {
                        v_uiTVTunerType_1 = ((NonSmart_TunerType2015.INTERNAL).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("EU") == 0 && (StaticMembers.TVModelName.Contains("470") || StaticMembers.TVModelName.Contains("670") || StaticMembers.TVModelName.Contains("673")))
                    {
                        v_uiTVTunerType_1 = ((NonSmart_TunerType2015.INTERNAL_SAT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("EU") == 0 && (StaticMembers.TVModelName.Contains("460SG")))
                    {
                        v_uiTVTunerType_1 = ((NonSmart_TunerType2015.INTERNAL).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("EU") == 0 && (StaticMembers.TVModelName.Contains("ED590") || StaticMembers.TVModelName.Contains("ED690") || StaticMembers.TVModelName.Contains("ED790") || StaticMembers.TVModelName.Contains("ED890") || StaticMembers.TVModelName.Contains("ED696")))
                    {
                        v_uiTVTunerType_1 = ((Smart_TunerType2015.DVB_SAT_CI_TDT_TWIN).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("ASIA") == 0 && (StaticMembers.TVModelName.Contains("890UK") || StaticMembers.TVModelName.Contains("890WK") || StaticMembers.TVModelName.Contains("590HK") || StaticMembers.TVModelName.Contains("590BK") || StaticMembers.TVModelName.Contains("690DK") || StaticMembers.TVModelName.Contains("690EK") || StaticMembers.TVModelName.Contains("470GK") || StaticMembers.TVModelName.Contains("470BK") || StaticMembers.TVModelName.Contains("670AK") || StaticMembers.TVModelName.Contains("670CK") || StaticMembers.TVModelName.Contains("470SK") || StaticMembers.TVModelName.Contains("690AB")))
                    {
                        v_uiTVTunerType_1 = ((Smart_TunerType2015.DVB_SAT_CI_TDT_2).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("ASIA") == 0 && (StaticMembers.TVModelName.Contains("590HW") || StaticMembers.TVModelName.Contains("590BW") || StaticMembers.TVModelName.Contains("690DW") || StaticMembers.TVModelName.Contains("690EW") || StaticMembers.TVModelName.Contains("670AW") || StaticMembers.TVModelName.Contains("670CW") || StaticMembers.TVModelName.Contains("470GW") || StaticMembers.TVModelName.Contains("470BW") || StaticMembers.TVModelName.Contains("470FW") || StaticMembers.TVModelName.Contains("470SW")))
                    {
                        v_uiTVTunerType_1 = ((Smart_TunerType2015.DVB_SAT_CI_TDT).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("TAIWAN") == 0)
                    {
                        v_uiTVTunerType_1 = ((Smart_TunerType2015.DVB_SAT_CI_TDT_MEA).GetHashCode());
                    }
                    else if (StaticMembers.Region.CompareTo("BRA") == 0)
                    {
                        v_uiTVTunerType_1 = ((Smart_TunerType2015.INTERNAL_USA_BRAZIL).GetHashCode());
                    }
                    else { }
                }
                else if (StaticMembers.Year == "2012")
                {
                    // For 2012, only these three exact model names get the FN402_3D_A_BOARD value;
                    // every other 2012 model gets DEFAULT.
                    if (StaticMembers.TVModelName == "HG32EA670SK" || StaticMembers.TVModelName == "HG40EA670SK" || StaticMembers.TVModelName == "HG46EA670SK")
                    {
                        v_uiTVTunerType_1 = ((ETVTunner.FN402_3D_A_BOARD).GetHashCode());
                    }
                    else
                    {
                        v_uiTVTunerType_1 = ((ETVTunner.DEFAULT).GetHashCode());
                    }
                }
                else
                {
                    // Reached for any year not handled above, including 2013 and 2014. CHI picks
                    // the 2013 or 2014 QAM value by year.
                    if (StaticMembers.Region.CompareTo("CHI") == 0)
                    {
                        // Any year other than 2014 that reaches here, for example 2013 or an
                        // unlisted later year, uses the 2013 enumeration.
                        if (StaticMembers.Year != "2014")
                        {
                            v_uiTVTunerType_1 = ((ETVTunner2013.ETV_QAM_16_COMMON).GetHashCode());
                        }
                        else
                        {
                            v_uiTVTunerType_1 = ((ETVTunner_CHI_2014.ETV_QAM_16_COMMON_2014).GetHashCode());
                        }
                    }
                    else if (StaticMembers.Region.CompareTo("TAIWAN") == 0)
                    {
                        // TAIWAN gets the 2014 Taiwan value for every year that reaches this
                        // branch, not only 2014.
                        v_uiTVTunerType_1 = ((ETVTunner_CHI_2014.ETV_QAM_16_TAIWAN_2014).GetHashCode());
                    }
                    else
                    {
                        // 2014 special cases need both an exact swModel and a model substring. A
                        // T-NT14LDEUCB model containing 770 gets the DVBC package value, and one
                        // containing 465 gets the TDT package value.
                        if (StaticMembers.Year == "2014" && StaticMembers.swModel.Equals("T-NT14LDEUCB") && StaticMembers.TVModelName.Contains("770"))
                        {
                            v_uiTVTunerType_1 = ((ETVTunner2014.ETV_WARSAW_DVBC_PACKAGE_4ATSC_OFFSET_2014).GetHashCode());
                        }
                        else if (StaticMembers.Year == "2014" && StaticMembers.swModel.Equals("T-NT14LDEUCB") && StaticMembers.TVModelName.Contains("465"))
                        {
                            v_uiTVTunerType_1 = ((ETVTunner2014.ETV_WARSAW_TDT_PACKAGE_4ATSC_OFFSET_2014).GetHashCode());
                        }
                        else if (StaticMembers.Year == "2014" && StaticMembers.swModel.Equals("T-MST14UABCB") && StaticMembers.TVModelName.Contains("95"))
                        {
                            v_uiTVTunerType_1 = ((ETVTunner2014.ETV_WARSAW_TDT_PACKAGE_4ATSC_OFFSET_2014).GetHashCode());
                        }
                        else if (StaticMembers.Year == "2014")
                        {
                            v_uiTVTunerType_1 = ((ETVTunner2014.ETV_WARSAW_OFFSET_2014).GetHashCode());
                        }
                        else
                        {
                            // Non-2014 years outside CHI and TAIWAN all get the 2013 WARSAW offset
                            // value.
                            v_uiTVTunerType_1 = ((ETVTunner2013.ETV_WARSAW_OFFSET).GetHashCode());
                        }
                    }
                }
            }
            // The int is cast to uint unchanged in the default unchecked context, so a negative
            // enum value would become a large unsigned number.
            return (uint)v_uiTVTunerType_1;
        }
        /// <summary>
        /// Adds up buff[0] to buff[uiSize - 2] into an 8-bit sum; the byte at uiSize - 1 is not
        /// included. uiSize must not exceed buff.Length, or indexing throws.
        /// </summary>
        public static byte CalculateCRC(byte[] buff, ushort uiSize)
        {
            // byte addition wraps modulo 256 in the default unchecked context. For example 0xF0 +
            // 0x20 gives 0x110, kept as 0x10.
            byte CRC = 0;
            int i;

            // uiSize is promoted to int, so for uiSize 0 the limit is -1 and the loop does not
            // run; uiSize 0 or 1 returns 0.
            for (i = 0; i < (uiSize - 1); i++)
            {
                CRC += buff[i];
            }

            // Result is only the wrapped sum, with no final inversion or complement.
            return CRC;
        }
    }
}
