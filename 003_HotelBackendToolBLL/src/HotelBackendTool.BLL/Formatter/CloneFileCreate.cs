/*
 * Builds a device clone image by appending the files of one directory to a single Clone.dat
 * stream, each under a device path chosen from its name, and keeps version fields in stream-info
 * XML files current. CreateTempCloneData walks the directory and skips a fixed set of names. It
 * hands each other file to addinCloneFile, which picks a path under /mtd_chmap, /mtd_rwarea or the
 * widget folder and passes that path with the shared output stream to Utils.writeDataInFile; the
 * EPG entries are written last. UpdateStreamInfoCloneVersionBin stamps a model number and software
 * version into const elements. GetStreamInfoCloneVersion reads a hex data version, stores it in
 * StaticMembers.m_dataVersion, and can bump it and save it back.
 */
using System;
using System.IO;
using System.Xml;

using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.Entity;
using HotelBackendTool.BLL.Utils;

namespace HotelBackendTool.BLL.Formatter
{
    /// <summary>
    /// Holds no instance state: the fields and the working methods are all static, so they can be
    /// called without the instance from getInstance.
    /// </summary>
    internal class CloneFileCreate
    {
        #region CloneFileCreate
        private CloneFileCreate() { }
        /// <summary>
        /// Initializes the Singleton instance
        /// </summary>
        private static CloneFileCreate cloneInstance;
        /// <summary>
        /// Create the Singleton instance
        /// </summary>
        /// <returns>new_instance</returns>
        public static CloneFileCreate getInstance()
        {
            // Creates the instance lazily on the first call; later calls return that same object.
            if (cloneInstance == null)
            {
                cloneInstance = new CloneFileCreate();
            }
            return cloneInstance;
        }
        #endregion CloneFileCreate

        #region static string
        /// <summary>
        /// Initializes the static string
        /// </summary>
        static string strMapAirA = "map-AirA";
        static string strMapAirD = "map-AirD";
        static string strMapAirE = "map-AirE";
        static string strMapCableA = "map-CableA";
        static string strMapCableD = "map-CableD";
        static string strMapCableE = "map-CableE";
        static string strPtcAir = "PTCAIR";
        static string strPtcCable = "PTCCABLE";
        static string strPtcList = "PTCList";
        static string strTsidList = "TSIDList";
        static string strFineTune = "FineTune";
        static string strRadioMap = "RadioMap";
        static string strMapStateD = "map-SateD";
        static string strServiceProviders = "ServiceProviders";

        /// <summary>
        /// StreamInfo_Binary.xml is the stream-info file that UpdateStreamInfoCloneVersionBin edits
        /// when yearSelection is 0.
        /// </summary>
        static string strBinaryStreamFileName = "StreamInfo_Binary.xml";
        /// <summary>
        /// const, modelnum and version are matched against element names and attribute values in
        /// the stream-info XML files.
        /// </summary>
        static string strConst = "const";
        static string strModelNum = "modelnum";
        static string strVersion = "version";

        /// <summary>
        /// Printed to the console when Clone.dat is opened but its stream reports it cannot be
        /// written.
        /// </summary>
        static string strFileOpError = "File Operation: Write Failed in Clone or Path selected is not correct\n";
        /// <summary>
        /// The names from SIRCH_ID through Clone_Sat.dat are left out of Clone.dat by
        /// CreateTempCloneData.
        /// </summary>
        static string strSirchId = "SIRCH_ID";
        static string strCloneDat = "Clone.dat";
        static string strReachFileList = "ReachFileList.txt";
        static string strSirchVersion = "SIRCH_VERSION";
        static string strLogoBmp = "LogoBMP";
        static string strLogoBoth = "LogoBOTH";
        static string strLogoAvi = "LogoAVI";
        static string strCloneSatDat = "Clone_Sat.dat";
        /// <summary>
        /// EPG.dat and EPG.xml are held back by CreateTempCloneData and written at the end under
        /// the /mtd_rwarea paths below.
        /// </summary>
        static string strEpgDat = "EPG.dat";
        static string strEpgXml = "EPG.xml";
        static string strMtdEpgDat = "/mtd_rwarea/EPG.dat";
        static string strMtdEpgXml = "/mtd_rwarea/EPG.xml";
        static string strTvAppExcep = "Error while upgrading software version";
        static string strStreamCloneFile = "StreamInfo_Clone.xml";
        #endregion  static string

        /// <summary>
        /// To add prefix to the file, which could judge the file which belongs to
        /// </summary>
        /// <param name="targetDir">The main directory, which contains all the files</param>
        /// <param name="file">The file which has been converted Binary stream </param>
        /// <param name="fs">The output stream file</param>
        public static void addinCloneFile(string targetDir, FileInfo file, FileStream fs)
        {
            try
            {
                string filepath = string.Empty;

                // Names match only when CompareTo returns 0, that is, when the whole name equals
                // the constant; every name in this group goes under /mtd_chmap with its own name,
                // e.g. PTCAIR becomes /mtd_chmap/PTCAIR.
                if ((file.Name.CompareTo(strMapAirA) == 0) ||
                   (file.Name.CompareTo(strMapAirD) == 0) ||
                   (file.Name.CompareTo(strMapAirE) == 0) ||
                   (file.Name.CompareTo(strMapCableA) == 0) ||
                   (file.Name.CompareTo(strMapCableD) == 0) ||
                   (file.Name.CompareTo(strMapCableE) == 0) ||
                   (file.Name.CompareTo(strPtcAir) == 0) ||
                   (file.Name.CompareTo(strPtcCable) == 0) ||
                   (file.Name.CompareTo(strPtcList) == 0) ||
                   (file.Name.CompareTo(strTsidList) == 0) ||
                   (file.Name.CompareTo(strFineTune) == 0) ||
                   (file.Name.CompareTo(strRadioMap) == 0) ||
                   (file.Name.CompareTo(strMapStateD) == 0) ||
                   (file.Name.CompareTo(strServiceProviders) == 0))
                {
                    filepath = "/mtd_chmap/" + file.Name;
                }
                else if (file.Name.CompareTo("map-ChKey") == 0)
                {
                    filepath = "/mtd_chmap/map-ChKey";
                }
                else if (file.Name.CompareTo("FADAT") == 0)
                {
                    // FADAT, SSDAT and PLDAT get the same /mtd_rwarea path that the final else
                    // would give them.
                    filepath = "/mtd_rwarea/FADAT";
                }
                else if (file.Name.CompareTo("SSDAT") == 0)
                {
                    filepath = "/mtd_rwarea/SSDAT";
                }
                else if (file.Name.CompareTo("PLDAT") == 0)
                {
                    filepath = "/mtd_rwarea/PLDAT";
                }
                //add for widget
                else if (file.Name.CompareTo("clone.xml") == 0)
                {
                    // A widget clone.xml goes to the widget manager folder rather than the flat
                    // rwarea; the match is exact and case-sensitive, so Clone.xml falls to the
                    // else branch.
                    filepath = "/mtd_down/common/WidgetMgr/clone.xml";
                }
                else
                {
                    // Any other name falls back to the rwarea, e.g. SETTINGS becomes
                    // /mtd_rwarea/SETTINGS.
                    filepath = "/mtd_rwarea/" + file.Name;
                }

                // Only the chosen device path and the shared output stream are passed on; neither
                // the FileInfo nor targetDir reaches the helper.
                if (filepath != string.Empty)
                    Utils.Utils.writeDataInFile(filepath, fs);
            }
            catch
            {
                // Any failure, including one inside writeDataInFile, is replaced by a
                // TVAppException carrying the ER_BINARY_DATA code text; the original exception is
                // not kept.
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
        }

        /// <summary>
        /// UpdateStreamInfoCloneVersionBin
        /// </summary>
        /// <param name="strConfigFileName">The file path </param>
        /// <param name="strSoftVersionBin">The software version </param>
        /// <param name="strModelno">the model  number</param>
        /// <param name="yearSelection">the material year selected </param>
        public static int UpdateStreamInfoCloneVersionBin(string strConfigFileName, string strSoftVersionBin, string strModelno, int yearSelection)
        {
            // Returns 0 when the file exists and was processed, and -1 when it is missing, in
            // which case nothing is written.
            int nRc = 0;
            XmlDocument xmlSIDoc = new XmlDocument();
            // A null XmlResolver stops Load from fetching external DTDs or entities.
            xmlSIDoc.XmlResolver = null;
            string strSIXmlPath = string.Empty;
            // yearSelection 0 picks StreamInfo_Binary.xml; any other value picks
            // StaticMembers.OTAConfigurationFile. The name is appended directly, so
            // strConfigFileName must already end with a separator: "cfg/" gives
            // "cfg/StreamInfo_Binary.xml".
            if (yearSelection == 0)
            {
                strSIXmlPath = strConfigFileName + strBinaryStreamFileName;
            }
            else
            {
                strSIXmlPath = strConfigFileName + StaticMembers.OTAConfigurationFile;
            }
            if (File.Exists(strSIXmlPath))
            {
                // Load and the FirstChild cast run outside the try, so their exceptions reach the
                // caller unchanged; the settings are expected among the children of the root's
                // first child.
                xmlSIDoc.Load(strSIXmlPath);
                XmlElement root = xmlSIDoc.DocumentElement;
                XmlElement rootElement = (XmlElement)root.FirstChild;
                XmlNodeList nodesSI = rootElement.ChildNodes;
                try
                {
                    for (int outer = 0; outer < nodesSI.Count; outer++)
                    {
                        int mInnCount = 0;
                        // Each const element is read by position: attribute 0 names the setting
                        // and attribute 1 holds its value, so for an element whose attributes are
                        // "version" and "0x0001" the second is overwritten with strSoftVersionBin.
                        if (nodesSI[outer].Name == strConst)
                        {
                            if (nodesSI[outer].Attributes[mInnCount].Value == strModelNum)
                            {
                                mInnCount++;
                                nodesSI[outer].Attributes[mInnCount].Value = strModelno;
                            }

                            // The loop keeps going after a modelnum element and stops at the first
                            // version element, so a modelnum const placed after the version const
                            // is not updated.
                            if (nodesSI[outer].Attributes[mInnCount].Value == strVersion)
                            {
                                mInnCount++;
                                nodesSI[outer].Attributes[mInnCount].Value = strSoftVersionBin;
                                break;
                            }
                        }
                    }
                    // The file is saved once after the scan, even when no const element matched.
                    xmlSIDoc.Save(strSIXmlPath);
                }
                catch (Exception excep)
                {
                    // Errors while editing or saving keep only their message in the new
                    // TVAppException.
                    throw new TVAppException(excep.Message);
                }
            }
            else
            {
                nRc = -1;
            }

            return nRc;
        }

        /// <summary>
        /// CreateTempCloneData(string tempPath)
        /// </summary>
        /// <param name="tempPath">The destination path of the clone file ,which is to be created</param>
        public static void CreateTempCloneData(string tempPath)
        {
            FileStream fs = null;
            try
            {
                // The listing is taken before Clone.dat is created, so a new Clone.dat is not in
                // it; one left from an earlier run would be, and is skipped by name.
                DirectoryInfo dirInfo = new DirectoryInfo(tempPath);
                FileInfo[] files = dirInfo.GetFiles();
                string picPath = tempPath + "/Clone.dat";
                // FileMode.Create truncates an existing Clone.dat, so each call rebuilds it from
                // scratch.
                fs = new FileStream(picPath, FileMode.Create);
                if (!fs.CanWrite)
                {
                    Console.WriteLine(strFileOpError);
                    // Returning here still runs the finally block, which closes the stream.
                    return;
                }
                // EPG files are only flagged in the loop so that they are appended after all other
                // files, EPG.dat before EPG.xml, whatever order GetFiles returns.
                int epgDatfound = 0;
                int epgXmlfound = 0;
                foreach (FileInfo f in files)
                {
                    if (!(f.Name.CompareTo(strSirchId) == 0 ||
                        f.Name.CompareTo(strCloneDat) == 0 ||
                        f.Name.CompareTo(strReachFileList) == 0 ||
                        f.Name.CompareTo(strSirchVersion) == 0 ||
                        f.Name.CompareTo(strLogoBmp) == 0 ||
                        f.Name.CompareTo(strLogoBoth) == 0 ||
                        f.Name.CompareTo(strLogoAvi) == 0 ||
                        f.Name.CompareTo(strCloneSatDat) == 0))
                    {
                        if (f.Name.CompareTo(strEpgDat) == 0)
                        {
                            epgDatfound = 1;
                        }
                        else if (f.Name.CompareTo(strEpgXml) == 0)
                        {
                            epgXmlfound = 1;
                        }
                        else
                        {
                            // All other files share the one stream, so their entries follow the
                            // GetFiles order, which is not guaranteed to be sorted.
                            addinCloneFile(tempPath, f, fs);
                        }
                    }
                }
                if (epgDatfound == 1)
                {
                    epgDatfound = 0;
                    // Only the device path is handed over here, as in addinCloneFile.
                    Utils.Utils.writeDataInFile(strMtdEpgDat, fs);
                }
                if (epgXmlfound == 1)
                {
                    epgXmlfound = 0;
                    Utils.Utils.writeDataInFile(strMtdEpgXml, fs);
                }
            }
            catch
            {
                // Any failure, including a TVAppException from addinCloneFile, is rethrown as a
                // new TVAppException with the ER_BINARY_DATA code.
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                if (fs != null)
                {
                    // Runs on every path, so after a failure a partly written Clone.dat stays on
                    // disk.
                    fs.Close();
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// GetStreamInfoCloneVersion(string strConfigFileName)
        /// </summary>
        /// <param name="strConfigFileName">The file path</param>
        /// <returns>m_dataversion</returns>
        public static int GetStreamInfoCloneVersion(string strConfigFileName, bool updateXml)
        {
            XmlDocument xmlSIDoc = new XmlDocument();
            xmlSIDoc.XmlResolver = null;
            // Reads StreamInfo_Clone.xml under strConfigFileName; the result stays -1 when the
            // file is missing or no const element has version as attribute 0.
            string strSIXmlPath = strConfigFileName + strStreamCloneFile;
            int m_dataversion = -1;
            if (File.Exists(strSIXmlPath))
            {
                xmlSIDoc.Load(strSIXmlPath);
                XmlElement root = xmlSIDoc.DocumentElement;
                XmlElement rootElement = (XmlElement)root.FirstChild;
                XmlNodeList nodesSI = rootElement.ChildNodes;
                try
                {
                    for (int outer = 0; outer < nodesSI.Count; outer++)
                    {
                        int mInnCount = 0;
                        if (nodesSI[outer].Name == strConst)
                        {
                            if (nodesSI[outer].Attributes[mInnCount].Value == strVersion)
                            {
                                mInnCount++;
                                // The first two characters, the 0x prefix, are dropped and the
                                // rest is parsed as hex: "0x00ff" gives 255. A value shorter than
                                // two characters or with non-hex digits throws and becomes the
                                // TVAppException below.
                                m_dataversion = int.Parse(nodesSI[outer].Attributes[mInnCount].Value.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier);
                                // The shared StaticMembers.m_dataVersion holds the version read,
                                // whether or not updateXml is set.
                                StaticMembers.m_dataVersion = m_dataversion;
                                m_dataversion = StaticMembers.m_dataVersion;
                                if (updateXml)
                                {
                                    string test = null;
                                    // With updateXml, the version goes up by one and is written
                                    // back as 0x plus at least four lowercase hex digits: 0x00ff
                                    // becomes 0x0100, while 65534 (0xfffe) goes back to 0x0000.
                                    if (m_dataversion == 65534)
                                    {
                                        test = string.Format("0x{0,4:x4}", 0000);
                                        m_dataversion = 0000;
                                    }
                                    else
                                    {
                                        test = string.Format("0x{0,4:x4}", ++m_dataversion);
                                    }
                                    // The shared version is set to the new value before saving, so
                                    // it matches the value this method returns.
                                    StaticMembers.m_dataVersion = m_dataversion;
                                    nodesSI[outer].Attributes[mInnCount].Value = test;
                                    xmlSIDoc.Save(strSIXmlPath);
                                }
                                // Only the first const element whose attribute 0 is version is
                                // used.
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    // Any parse, attribute or save failure ends up as a TVAppException with a
                    // fixed upgrade message; the original exception is not kept.
                    throw new TVAppException(strTvAppExcep);
                }
            }
            return m_dataversion;
        }
    }
}
