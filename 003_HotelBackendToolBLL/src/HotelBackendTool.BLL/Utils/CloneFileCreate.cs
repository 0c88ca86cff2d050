/*
 * Builds and versions TV clone packages on disk. CreateTempCloneData writes Clone.dat, an index of
 * fixed 256-byte, zero-padded device paths, one per file in a temporary clone folder, skipping
 * chosen names and always listing EPG.dat last. The two StreamInfo methods edit const elements in
 * an XML configuration. One sets the model number and software version; the other reads the hex
 * data version into StaticMembers.m_dataVersion and can bump it and save the file.
 */
using System;
using System.IO;

namespace HotelBackendTool.BLL.Utils
{
    /// <summary>
    /// Offers a lazily created single instance, though every working method is static and none of
    /// them uses it.
    /// </summary>
    public class CloneFileCreate
    {
        private static CloneFileCreate CloneInstance;
        private CloneFileCreate()
        {

        }
        public static CloneFileCreate getInstance()
        {
            if (CloneInstance == null)
            {
                CloneInstance = new CloneFileCreate();
            }
            return CloneInstance;
        }

        /// <summary>
        /// Maps a file name to its device path and appends it as one record. Channel-map names such
        /// as map-AirA, PTCList or ServiceProviders, and map-ChKey, go under /mtd_chmap/. Every
        /// other name, including FADAT, SSDAT and PLDAT, goes under /mtd_rwarea/. Names are matched
        /// exactly and case-sensitively against the file's ToString() text.
        /// </summary>
        public static void addinCloneFile(string targetDir, FileInfo file, FileStream fs)
        {
            string sFileName = string.Empty;
            if (file.ToString().CompareTo("map-AirA") == 0 || file.ToString().CompareTo("map-AirD") == 0
                || file.ToString().CompareTo("map-AirE") == 0 || file.ToString().CompareTo("map-CableA") == 0
                || file.ToString().CompareTo("map-CableD") == 0 || file.ToString().CompareTo("map-CableE") == 0
                || file.ToString().CompareTo("PTCAIR") == 0 || file.ToString().CompareTo("PTCCABLE") == 0
                || file.ToString().CompareTo("PTCList") == 0 || file.ToString().CompareTo("TSIDList") == 0
                || file.ToString().CompareTo("FineTune") == 0 || file.ToString().CompareTo("RadioMap") == 0
                || file.ToString().CompareTo("map-SateD") == 0 || file.ToString().CompareTo("ServiceProviders") == 0)
            {
                sFileName = "/mtd_chmap/" + file;
            }
            else
                if (file.ToString().CompareTo("map-ChKey") == 0)
            {
                sFileName = "/mtd_chmap/map-ChKey";
            }
            else
            {
                if (file.ToString().CompareTo("FADAT") == 0)
                {
                    sFileName = "/mtd_rwarea/FADAT";
                }
                else
                    if (file.ToString().CompareTo("SSDAT") == 0)
                    {
                        sFileName = "/mtd_rwarea/SSDAT";
                    }
                    else
                        if (file.ToString().CompareTo("PLDAT") == 0)
                        {
                            sFileName = "/mtd_rwarea/PLDAT";
                        }
                        else
                        {
                            sFileName = "/mtd_rwarea/" + file;
                        }
            }
            if (sFileName != string.Empty)
                writeDataInFile(sFileName, fs);

        }

        /// <summary>
        /// Writes exactly MAX_CC_COUNT (256) bytes: each path character cast to a byte, then zeros.
        /// For /mtd_rwarea/FADAT that is 17 path bytes and 239 zeros. A path longer than 256
        /// characters is cut at 256, and characters above 255 keep only their low byte.
        /// </summary>
        public static void writeDataInFile(string sExtraFile, FileStream fs)
        {
            UInt32 sLenght = ConstValues.MAX_CC_COUNT;
            Byte[] sSpace = new Byte[sLenght];
            for (ushort i = 0; i < sLenght; i++)
            {
                if (i < sExtraFile.Length)
                    sSpace[i] = (byte)(sExtraFile[i]);
                else
                    sSpace[i] = 0;
            }
            fs.Write(sSpace, 0, (int)sLenght);
        }

        

        /// <summary>
        /// Updates const elements of a StreamInfo XML file and saves it. YearSelection 0 selects
        /// StreamInfo_Binary.xml, and any other value selects the OTA configuration file named in
        /// StaticMembers. Either name is appended directly to strConfigFileName, so that argument
        /// must end with a path separator. Returns 0 on success, and -1 when the file is missing or
        /// a FormatException occurs, in which case nothing is saved.
        /// </summary>
        public static int UpdateStreamInfoCloneVersionBin(string strConfigFileName, string strSoftVersionBin, string strModelno, int YearSelection)
        {
            int ret = 0;
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            string StreamInfoFile = string.Empty;

            if (YearSelection == 0) StreamInfoFile = strConfigFileName + "StreamInfo_Binary.xml";
            else
                StreamInfoFile = strConfigFileName + HotelBackendTool.Entity.StaticMembers.OTAConfigurationFile;
            if (File.Exists(StreamInfoFile))
            {
                doc.Load(StreamInfoFile);
                System.Xml.XmlElement root = doc.DocumentElement;
                // Only the children of the root's first child element are scanned.
                System.Xml.XmlElement child = (System.Xml.XmlElement)root.FirstChild;
                System.Xml.XmlNodeList list = child.ChildNodes;
                try
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        int id = 0;
                        if (list[i].Name == "const")
                        {

                            // On a const element whose first attribute is modelnum, the second
                            // attribute receives the model number, and the version test below then
                            // looks at that second attribute.
                            if (list[i].Attributes[id].Value == "modelnum")
                            {
                                id++;
                                list[i].Attributes[id].Value = strModelno;
                            }
                            // The first const whose tested attribute is version has its next
                            // attribute replaced and ends the scan, so later const elements are
                            // left alone.
                            if (list[i].Attributes[id].Value == "version")
                            {
                                id++;
                                list[i].Attributes[id].Value = strSoftVersionBin;
                                break;
                            }

                        }
                    }
                    // The file is saved even when no const matched, which rewrites it unchanged.
                    doc.Save(StreamInfoFile);
                }
                catch (FormatException)
                {
                    ret = -1;
                }
            }
            else
            {
                ret = -1;
            }
            return ret;
        }
      
        /// <summary>
        /// Creates or overwrites Clone.dat in TempPath and appends one record per file found there.
        /// The file list is taken before Clone.dat is opened, so a Clone.dat from an earlier run
        /// appears in it and is skipped along with the other excluded names. If the path contains
        /// invalid characters, nothing is written.
        /// </summary>
        public static void CreateTempCloneData(String TempPath)
        {
            DirectoryInfo df = new DirectoryInfo(TempPath);
            FileInfo[] filepath = df.GetFiles();
            FileStream dataSpace = null;
            string sSendDataPath = TempPath + "/" + "Clone.dat";
            char[] catINvalid = System.IO.Path.GetInvalidPathChars();
            if (sSendDataPath.IndexOfAny(catINvalid) >= 0)
            {
                
            }
            else
            {
                dataSpace = new FileStream(sSendDataPath, FileMode.Create);
                if (!dataSpace.CanWrite)
                {
                    Console.WriteLine("File Operation: Write Failed in Clone or Path selected is not correct\n");
                }
                else
                {
                    int epgDatFlg = 0;
                    foreach (FileInfo file in filepath)
                    {
                        if (file.ToString().CompareTo("SIRCH_ID") == 0 || file.ToString().CompareTo("Clone.dat") == 0 ||
                            file.ToString().CompareTo("ReachFileList.txt") == 0 || file.ToString().CompareTo("SIRCH_VERSION") == 0 ||
                            file.ToString().CompareTo("LogoBMP") == 0 || file.ToString().CompareTo("LogoBOTH") == 0 ||
                            file.ToString().CompareTo("LogoAVI") == 0 || file.ToString().CompareTo("Clone_Sat.dat") == 0)
                        {
                            continue;
                        }
                        // EPG.dat is remembered rather than written, so its record always comes
                        // after every other file's, whatever order GetFiles returns.
                        if (file.ToString().CompareTo("EPG.dat") == 0)
                        {
                            epgDatFlg = 1;
                        }
                        else
                        addinCloneFile(TempPath, file, dataSpace);
                    }

                    if (epgDatFlg == 1)
                    {
                        epgDatFlg = 0;
                        writeDataInFile("/mtd_rwarea/EPG.dat", dataSpace);
                    }
                    dataSpace.Close();
                    dataSpace.Dispose();
                }
            }
        }
        /// <summary>
        /// Reads the data version from StreamInfo_Clone.xml. The first const whose first attribute
        /// is version has its second attribute parsed as hex after dropping two leading characters,
        /// so 0x0009 gives 9. The value is stored in StaticMembers.m_dataVersion and returned, with
        /// -1 when the file or element is missing. A value that fails to parse raises a general
        /// Exception.
        /// </summary>
        public static int GetStreamInfoCloneVersion(string strConfigFileName, bool updateXml)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            string StreamInfoFile = null;
            StreamInfoFile = strConfigFileName + "StreamInfo_Clone.xml";
            int version = -1;
            if (File.Exists(StreamInfoFile))
            {

                doc.Load(StreamInfoFile);
                System.Xml.XmlElement root = doc.DocumentElement;
                System.Xml.XmlElement child = (System.Xml.XmlElement)root.FirstChild;
                System.Xml.XmlNodeList list = child.ChildNodes;
                try
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        int id = 0;
                        if (list[i].Name == "const")
                        {
                            if (list[i].Attributes[id].Value == "version")
                            {
                                id++;
                                HotelBackendTool.Entity.StaticMembers.m_dataVersion = int.Parse(list[i].Attributes[id].Value.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier);
                                version = HotelBackendTool.Entity.StaticMembers.m_dataVersion;
                                // With updateXml the version is advanced and written back as 0x
                                // plus four lowercase hex digits: 0x0009 becomes 0x000a, while
                                // 0xFFFE wraps to 0x0000 and 0 is returned.
                                if (updateXml)
                                {
                                    string strDataVersion;
                                    if (version == 0xFFFE)
                                    {
                                        strDataVersion = string.Format("0x{0,4:x4}", 0);
                                        version = 0;
                                    }
                                    else
                                    {
                                        strDataVersion = string.Format("0x{0,4:x4}", ++version);
                                    }
                                    HotelBackendTool.Entity.StaticMembers.m_dataVersion = version;
                                    list[i].Attributes[id].Value = strDataVersion;
                                    doc.Save(StreamInfoFile);
                                }
                                break;
                            }
                        }
                    }
                }
                catch (FormatException)
                {
                    throw new System.Exception("Error while upgrading software version");
                }

            }
            return version;
        }
    }
}
