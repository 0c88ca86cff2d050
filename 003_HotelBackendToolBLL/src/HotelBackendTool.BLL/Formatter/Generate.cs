/*
 * Builds a clone data package for a TV from a clone folder. MergeClonefilestoTV normalizes the
 * paths, works out which features (clone, ticker, EPG) are present, and validates the folders. It
 * then copies the selected files into a Stream folder under the application base directory and
 * makes sure a ProductCloneInfo file exists under the install path's Stream folder.
 * MergeCloneFiles writes SIRCH_ID and SIRCH_VERSION into the install path's Stream folder and zips
 * its files into CloneGZip.zip. It then moves the zip to the install path, stamps the version into
 * OUConfig.xml and StreamInfo_Clone.xml there, and runs swubuilder.exe, whose .dat outputs are
 * moved to the output folder. Most failures surface as TVAppException with ER_BINARY_DATA, and
 * StreamRegion keeps its value in a static field shared by all instances.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Ticker;
namespace HotelBackendTool.BLL.Formatter
{
    /// <summary>
    /// Holds no per-call state except xDoc, so each public entry point can be called on its own
    /// instance. The static members (StreamRegion, Create_VersionFile, GenerateDATFile,
    /// MofifyOUConfig, MofifyStreamInfo) need no instance.
    /// </summary>
    class Generate
    {

        /// <summary>
        /// Keeps the document last loaded by UpdateNode; it is reloaded from disk on every call.
        /// </summary>
        XDocument xDoc;
        /// <summary>
        /// Name of the settings file, which sits in the application base directory.
        /// </summary>
        string generateXML = "GenerateXML.xml";
        /// <summary>
        /// Element names used by CreateGenerateXML: the root is "Generate" and each other string
        /// names one empty child element.
        /// </summary>
        string generate = "Generate";
        string reachCheck = "ReachCheck";
        string ccloneCheck = "CloneCheck";
        string iPGCheckdisp = "IPGCheck";
        string tickerCheckdisp = "TickerCheck";
        string clonePathdisp = "ClonePath";
        string seedStreamPathdisp = "SeedStreamPath";
        string outputFolderPathdisp = "OutputFolderPath";
        string pollingTimedisp = "PollingTime";
        string pollingForIPGdisp = "PollingForIPG";
        string pollingForTickerdisp = "PollingForTicker";
        string displayModeldisp = "DisplayModel";
        string folderSizedisp = "FolderSize";
        string rreachCheckEnableddisp = "ReachCheckEnabled";
        string ccloneCheckEnableddisp = "CloneCheckEnabled";
        string iiPGCheckEnableddisp = "IPGCheckEnabled";
        string tickerCheckEnableddisp = "TickerCheckEnabled";
        string pollingIPGEnableddisp = "PollingIPGEnabled";
        string pollingTickerEnableddisp = "PollingTickerEnabled";
        /// <summary>
        /// Base directory of the running application. CopyDataToStreamFolder and copyFile build the
        /// Stream folder under it, and the settings XML is stored there.
        /// </summary>
        readonly string executablePath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Any failure, including a TVAppException with a specific code from a helper, is rewrapped
        /// here as ER_BINARY_DATA.
        /// </summary>
        public void GenerateDataToStream(CloneFeature cloneFeature, string clonePath)
        {
            try
            {
                string installPath = string.Empty;

                if (!CopyDataToStreamFolder(cloneFeature, clonePath))
                    return;

                // getPathLocation fills installPath through ref; the ProductCloneInfo steps below
                // work under that path, not under executablePath.
                FileUtils.getPathLocation(ref installPath);

                CloneFileCreate.CreateTempCloneData(installPath + "/Stream");

                // A new file starts as 4 zero bytes. CheckProductCloneInfo then sees a length of 4
                // or less and appends the version and region.
                if (!File.Exists(installPath + "/Stream/ProductCloneInfo"))
                    CreateProductCloneInfo(installPath + "/Stream/ProductCloneInfo");
                CheckProductCloneInfo(installPath + "/Stream/ProductCloneInfo");
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
        }
        /// <summary>
        /// FileMode.Create truncates any existing file, so the result is always exactly four zero
        /// bytes.
        /// </summary>
        private static void CreateProductCloneInfo(string sPath)
        {
            FileStream fs = null;

            try
            {
                fs = new FileStream(sPath, FileMode.Create);
                byte[] data = new byte[4];
                data[0] = 0;
                data[1] = 0;
                data[2] = 0;
                data[3] = 0;
                fs.Write(data, 0, 4);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }
        /// <summary>
        /// Up to 20 bytes are read only to measure the file. If 4 bytes or fewer come back, for
        /// example a fresh file from CreateProductCloneInfo, the text StreamVersion + "@" +
        /// StreamRegion is appended after them. A longer file is left unchanged.
        /// </summary>
        private static void CheckProductCloneInfo(string sPath)
        {
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(sPath);

                byte[] check = new byte[25];
                int iLength = sr.BaseStream.Read(check, 0, 20);
                if (iLength <= 4)
                {
                    // The reader is closed first so the file is no longer held open when the
                    // appending writer opens the same path.
                    sr.Close();
                    using (StreamWriter sw = new StreamWriter(sPath, true))
                    {
                        sw.Write(StaticMembers.StreamVersion);
                        sw.Write("@" + StreamRegion);
                    }
                }
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                if (sr != null)
                {
                    sr.Dispose();
                    sr.Close();
                }
            }
        }
        /// <summary>
        /// Stores the binary and output folders in StaticMembers, each with a trailing "/", after
        /// refreshing the clone version info under the install path. It returns true or throws.
        /// </summary>
        private static bool GenerateStream(string binaryFile, string outputPath)
        {
            string installPath = string.Empty;
            try
            {
                FileUtils.getPathLocation(ref installPath);
                installPath = installPath + "/";

                CloneFileCreate.GetStreamInfoCloneVersion(installPath, true);
                MergeBinaryandClone.UpdateStreamInfoCloneVersion(installPath, null);

                StaticMembers.currentCloneTvBinaryPath = binaryFile + "/";
                StaticMembers.outputPath = outputPath + "/";
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            return true;
        }
        /// <summary>
        /// Writes a "Generate" root with 18 empty child elements, one for each name in the list.
        /// UpdateNode depends on this, because it fills values into existing elements and never
        /// creates new ones.
        /// </summary>
        private void CreateGenerateXML()
        {
            XmlDocument xmlDoc = null;

            try
            {
                xmlDoc = new XmlDocument();
                XmlElement root = (XmlElement)xmlDoc.AppendChild(xmlDoc.CreateElement(generate));
                foreach (string nodeName in new[] { reachCheck, ccloneCheck, iPGCheckdisp, tickerCheckdisp, clonePathdisp, seedStreamPathdisp, outputFolderPathdisp,
                    pollingTimedisp, pollingForIPGdisp, pollingForTickerdisp, displayModeldisp, folderSizedisp, rreachCheckEnableddisp,
                    ccloneCheckEnableddisp, iiPGCheckEnableddisp, tickerCheckEnableddisp, pollingIPGEnableddisp, pollingTickerEnableddisp })
                {
                    root.AppendChild(xmlDoc.CreateElement(nodeName));
                }
                xmlDoc.Save(Path.Combine(executablePath, generateXML));

            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                if (xmlDoc != null)
                {
                    xmlDoc = null;
                }
            }
        }
        /// <summary>
        /// Creates the settings file when missing, then sets the text of the first matching child
        /// of the root. If the element is absent, First() throws and the error surfaces as
        /// ER_BINARY_DATA.
        /// </summary>
        private void UpdateNode(string nodeName, string value)
        {
            try
            {
                if (!File.Exists(Path.Combine(executablePath, generateXML)))
                    CreateGenerateXML();

                // Load and Save join the path by plain concatenation, while the existence check
                // uses Path.Combine, so the two forms agree only when the base directory ends with
                // a separator.
                xDoc = XDocument.Load(executablePath + generateXML);
                var xStartup = from c in xDoc.Elements(generate).Elements(nodeName)
                               select c;
                xStartup.First().Value = value;
                xDoc.Save(executablePath + generateXML);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
        }

        /// <summary>
        /// Either returns true or throws; it never returns false.
        /// </summary>
        private bool CopyDataToStreamFolder(CloneFeature cloneFeature, string clonePath)
        {

            try
            {
                string streamFolder = Path.Combine(executablePath, "Stream");

                // Only files directly in Stream are removed; subfolders are left in place.
                if (!Directory.Exists(streamFolder))
                {
                    Directory.CreateDirectory(streamFolder);
                }
                else
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(streamFolder);
                    foreach (FileInfo file in dirInfo.GetFiles())
                    {
                        // Read-only files cannot be deleted, so each file's attributes are reset
                        // to Normal first.
                        File.SetAttributes((streamFolder + "/" + file.Name), FileAttributes.Normal);
                        file.Delete();
                    }
                }

                // Each feature flag copies its own set of files. A feature that is off leaves
                // those files out of the Stream folder and so out of the zip.
                if (cloneFeature.Clone)
                    CopyCloneFiles(clonePath);

                if (cloneFeature.Ticker)
                    CopyTickerFiles(clonePath);

                if (cloneFeature.IPG)
                    CopyEPGFiles(clonePath);

                return true;
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
        }
        /// <summary>
        /// A missing source file is skipped without error. An existing destination is overwritten,
        /// and its attributes are reset to Normal so the next cleanup pass can delete it.
        /// </summary>
        private void copyFile(string file, string clonePath)
        {
            try
            {
                string destPath = Path.Combine(executablePath, "Stream");
                string sourceFolder = clonePath + "/";
                if (File.Exists(sourceFolder + file))
                {
                    File.Copy(sourceFolder + file, destPath + "/" + file, true);
                    File.SetAttributes(destPath + "/" + file, FileAttributes.Normal);
                }
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
        }

        /// <summary>
        /// Copies every top-level file of the clone folder except the ones that other steps handle
        /// or that are never packaged. Clone.dat itself is excluded even when the Clone feature is
        /// on.
        /// </summary>
        private void CopyCloneFiles(string clonePath)
        {
            try
            {

                string cloneFolderPath = clonePath;
                DirectoryInfo dirInfo = new DirectoryInfo(cloneFolderPath);

                foreach (FileInfo file in dirInfo.GetFiles())
                {
                    string fileName = Path.GetFileName(file.Name);

                    // The HOTELMENU and REACHFILELIST checks match any part of the name without
                    // regard to case. The .png and .jpg checks compare case-sensitively, so
                    // "LOGO.PNG" is still copied.
                    if (fileName != null && (!fileName.ToUpper(CultureInfo.InvariantCulture).Contains("HOTELMENU") &&
                        !fileName.ToUpper(CultureInfo.InvariantCulture).Contains("REACHFILELIST") &&
                        !fileName.Equals(ConstValues.File_TickerListofFiles, StringComparison.CurrentCultureIgnoreCase) &&
                        !fileName.Equals("EPG.dat", StringComparison.CurrentCultureIgnoreCase) &&
                        !fileName.Equals(ConstValues.File_TickerXML, StringComparison.CurrentCultureIgnoreCase) &&
                        !file.Name.Equals("Clone.dat", StringComparison.CurrentCultureIgnoreCase) &&
                        !file.Name.Equals("application.esf", StringComparison.CurrentCultureIgnoreCase) &&
                        !file.Name.Equals("slotCurrent", StringComparison.CurrentCultureIgnoreCase)
                         && !fileName.EndsWith(".png") && !fileName.EndsWith(".jpg")))
                        copyFile(file.Name, clonePath);

                }
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
        }

        /// <summary>
        /// The literal "ticker.xml" is copied first. Each line of the ticker file list is then
        /// taken as a file name relative to clonePath; blank lines or names with no file behind
        /// them are skipped by copyFile.
        /// </summary>
        private void CopyTickerFiles(string clonePath)
        {
            try
            {
                copyFile("ticker.xml", clonePath);

                string tickerFilePath = Path.Combine(clonePath, ConstValues.File_TickerListofFiles);
                if (File.Exists(tickerFilePath))
                {
                    string[] tickerFiles = File.ReadAllLines(tickerFilePath);
                    foreach (string val in tickerFiles)
                        copyFile(val, clonePath);
                }
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
        }
        private void CopyEPGFiles(string clonePath)
        {
            copyFile("EPG.dat", clonePath);
        }
        /// <summary>
        /// Null or empty input is returned unchanged. Otherwise the platform separator is appended
        /// whenever the last character is not '/', so "C:/clone" becomes "C:/clone\" on Windows.
        /// </summary>
        private static string AddSlashSuffix(string inputPath)
        {
            if (!string.IsNullOrEmpty(inputPath))
            {
                if (inputPath.Last() != '/')
                {
                    inputPath = inputPath + Path.DirectorySeparatorChar;
                }
            }
            return inputPath;
        }

        /// <summary>
        /// Features are detected before the folders are validated, and the Stream folder is filled
        /// before groupID and versionID are parsed. A non-numeric ID therefore throws from
        /// int.Parse only after the copy has happened. The method returns true or throws.
        /// </summary>
        public bool MergeClonefilestoTV(string inputClonePath, string outputPath, string groupID, string versionID, string strAllData)
        {
            CloneFeature cloneFeature = new CloneFeature();
            //After Validation, Slash is added without Slash for CliPath.
            inputClonePath = AddSlashSuffix(inputClonePath);
            outputPath = AddSlashSuffix(outputPath);

            GetCloneFeatures(inputClonePath, cloneFeature, strAllData);
            MergeCloneFileValidation(inputClonePath, outputPath);

            GenerateDataToStream(cloneFeature, inputClonePath);

            string installPath = string.Empty;
            FileUtils.getPathLocation(ref installPath);
            installPath = AddSlashSuffix(installPath);
            MergeCloneFiles(installPath, outputPath, int.Parse(groupID, CultureInfo.InvariantCulture), int.Parse(versionID, CultureInfo.InvariantCulture));

            return true;
        }
        /// <summary>
        /// "ALL" in any case turns on each feature whose marker file exists. Otherwise each
        /// comma-separated token is upper-cased and compared exactly; for example "clone,epg" sets
        /// Clone and IPG from Clone.dat and EPG.dat, while " ticker" with a leading space matches
        /// nothing. The return value is always 0.
        /// </summary>
        private static int GetCloneFeatures(string inputClonePath, CloneFeature cloneFeature, string strAllData)
        {
            string[] strCloneType = strAllData.Split(',');
            if (strAllData.ToUpper().ToString(CultureInfo.InvariantCulture) == "ALL")
            {
                cloneFeature.IPG = File.Exists(Path.Combine(inputClonePath, "EPG.dat"));
                cloneFeature.Ticker = File.Exists(Path.Combine(inputClonePath, StaticMembers.TickerMain.File_TickerXML));
                cloneFeature.Clone = File.Exists(Path.Combine(inputClonePath, "Clone.dat"));
            }
            else
            {
                for (int ind = 0; ind < strCloneType.Length; ++ind)
                {
                    if (strCloneType[ind].ToUpper().ToString(CultureInfo.InvariantCulture) == "CLONE")
                    {
                        cloneFeature.Clone = File.Exists(Path.Combine(inputClonePath, "Clone.dat"));
                    }
                    else if (strCloneType[ind].ToUpper().ToString(CultureInfo.InvariantCulture) == "TICKER")
                    {
                        cloneFeature.Ticker = File.Exists(Path.Combine(inputClonePath, StaticMembers.TickerMain.File_TickerXML));
                    }
                    else if (strCloneType[ind].ToUpper().ToString(CultureInfo.InvariantCulture) == "EPG" ||
                             strCloneType[ind].ToUpper().ToString(CultureInfo.InvariantCulture) == "IPG")
                    {
                        cloneFeature.IPG = File.Exists(Path.Combine(inputClonePath, "EPG.dat"));
                    }
                }
            }
            return(0);
        }
        /// <summary>
        /// The checks run in this order: input folder, output folder, Clone.dat, then the size of
        /// quavilor.bmp_clone. The first failure decides the error code. TVAppException is rethrown
        /// as is, and any other error becomes ER_BINARY_DATA.
        /// </summary>
        private static bool MergeCloneFileValidation(string inputClonePath, string outputPath)
        {
            FileStream fs = null;
            try
            {
                if (!Directory.Exists(inputClonePath))
                {
                    throw new TVAppException(ErrorCodes.ER_CLONE_FOLDER_DOES_NOT_EXIST);
                }

                if (!Directory.Exists(outputPath))
                {
                    throw new TVAppException(ErrorCodes.ER_DEST_NOT_EXIST);
                }

                if (!File.Exists(inputClonePath + Path.DirectorySeparatorChar + "Clone.dat"))
                {
                    throw new TVAppException(ErrorCodes.ER_CLONE_FILE_DOES_NOT_EXIST);
                }

                if (File.Exists(inputClonePath + "quavilor.bmp_clone"))
                {
                    fs = new FileStream((inputClonePath + "quavilor.bmp_clone"), FileMode.Open);
                    // A quavilor.bmp_clone file longer than this byte limit is rejected; a file
                    // exactly at the limit passes.
                    if (fs.Length > 1555268)
                    {
                        throw new TVAppException(ErrorCodes.ER_CLONE_FILE_SIZE_EXCEEDED);
                    }
                }
            }
            catch (TVAppException)
            {
                throw;
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                    fs.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// SIRCH_ID must be written before zipping so it ends up inside the archive.
        /// GenerateCloneZip returns true or throws.
        /// </summary>
        public bool MergeCloneFiles(string installPath, string outputPath, int iSirchID, int iVersionID)
        {
            #region Get Values

            WriteSirchToFile(iSirchID, installPath + "Stream");
            if (!GenerateCloneZip(installPath + "Stream", outputPath, iVersionID))
                return false;

            #endregion

            return true;
        }
        /// <summary>
        /// Packs every top-level file of the Stream folder into CloneGZip.zip in the output folder
        /// and moves the zip to the install path. It then updates the version in both XML files,
        /// runs swubuilder there, and deletes the zip. The output folder ends up with the .dat
        /// files, not the zip.
        /// </summary>
        private bool GenerateCloneZip(string strClonefilepath, string outputPath, int iVersionID)
        {
            try
            {
                //Delete if exits
                if (File.Exists(outputPath + "CloneGZip.zip"))
                {
                    // CompressFilestoZip opens the package with OpenOrCreate, so a stale zip left
                    // here would keep its old parts.
                    File.Delete(outputPath + "CloneGZip.zip");
                }
                //Create SIRCH_VERSION File in the directory to be Zipped
                Create_VersionFile(strClonefilepath + "/SIRCH_VERSION", iVersionID);

                DirectoryInfo dirInfo = new DirectoryInfo(strClonefilepath);

                foreach (FileInfo file in dirInfo.GetFiles())
                {
                    // The package is reopened and closed once per file, adding one part each time.
                    CompressFilestoZip((outputPath + "CloneGZip.zip"), file);
                }

                if (!File.Exists(outputPath + "CloneGZip.zip"))
                {
                    // Raised when the folder had no files. The general catch below turns it into
                    // ER_BINARY_DATA.
                    throw new TVAppException(ErrorCodes.ER_NO_CLONE_FILE_TO_MERGE);
                }

                string installPath = string.Empty;
                FileUtils.getPathLocation(ref installPath);
                installPath = AddSlashSuffix(installPath);
                if (File.Exists(installPath + "CloneGZip.zip"))
                {
                    File.Delete(installPath + "CloneGZip.zip");
                }
                File.Move(outputPath + "CloneGZip.zip", installPath + "CloneGZip.zip");

                // The version is written to both XML files before the builder runs.
                MofifyOUConfig(installPath, iVersionID);
                MofifyStreamInfo(installPath, iVersionID);
                GenerateDATFile(installPath, outputPath);

                File.Delete(installPath + "CloneGZip.zip");
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            return true;
        }

        /// <summary>
        /// Adds one file as a part of an Open Packaging Conventions ZIP, which System.IO.Packaging
        /// also gives a [Content_Types].xml entry. A part with the same name is replaced. Names
        /// containing ".png" but not ".bmp" are stored uncompressed; all others use normal
        /// compression.
        /// </summary>
        public void CompressFilestoZip(string strOutZipFile, FileInfo fiInfo)
        {
            int Iscompress = 1;
            PackagePart part = null;
            FileStream SourceStream = null;

            string filePath = strOutZipFile;

            try
            {
                using (Package package = Package.Open(filePath, FileMode.OpenOrCreate))
                {
                    string name = fiInfo.Name;

                    if (!name.Contains(".bmp") && name.Contains(".png"))
                    {
                        Iscompress = 0;
                    }
                    else
                    {
                        Iscompress = 1;
                    }
                    // "./name" becomes the part URI "/name" through CreatePartUri, so each part
                    // sits at the archive root under its file name.
                    name = "./" + name;

                    Uri partUri = PackUriHelper.CreatePartUri(new Uri(name, UriKind.Relative));

                    if (package.PartExists(partUri))
                    {
                        package.DeletePart(partUri);
                    }

                    if (Iscompress == 1)
                    {
                        // The content type is an empty string for every part.
                        part = package.CreatePart(partUri, "", CompressionOption.Normal);
                    }
                    else
                    {
                        part = package.CreatePart(partUri, "", CompressionOption.NotCompressed);
                    }
                    using (SourceStream = new FileStream(fiInfo.FullName, FileMode.Open, FileAccess.Read))
                    {
                        using (Stream dest = part.GetStream())
                        {
                            CopyStreams(SourceStream, dest);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                if (SourceStream != null)
                {
                    SourceStream.Close();
                    SourceStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies in 32 KB chunks until Read returns 0. The streams are left open for the caller to
        /// dispose.
        /// </summary>
        private static void CopyStreams(Stream inStream, Stream outStream)
        {
            byte[] buffer = new byte[32768];
            while (true)
            {
                int bytesRead = inStream.Read(buffer, 0, buffer.Length);
                if (bytesRead <= 0)
                    return;

                outStream.Write(buffer, 0, bytesRead);
            }
        }
        /// <summary>
        /// Writes the ID as 4 bytes, least significant first. For example, 258 (0x00000102) is
        /// stored as 02 01 00 00. Returns the full SIRCH_ID path.
        /// </summary>
        private static string WriteSirchToFile(int iSirchID, string sMergePath)
        {
            FileStream fs = null;
            try
            {
                byte[] bBuf = new byte[4];
                bBuf[3] = (byte)((iSirchID & 0xFF000000) >> 24);
                bBuf[2] = (byte)((iSirchID & 0x00FF0000) >> 16);
                bBuf[1] = (byte)((iSirchID & 0x0000FF00) >> 8);
                bBuf[0] = (byte)((iSirchID & 0x000000FF));

                sMergePath += "/SIRCH_ID";

                fs = new FileStream(sMergePath, FileMode.Create);
                fs.Write(bBuf, 0, 4);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
            return (sMergePath);
        }

        /// <summary>
        /// Writes the version as lowercase hex padded to 4 digits, for example 26 gives "001a".
        /// Only the first 4 characters are written, so 0x12345 becomes "1234". An existing file is
        /// overwritten.
        /// </summary>
        public static bool Create_VersionFile(string sPath, int m_dataVersion)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(sPath, false);

                if (!sw.BaseStream.CanWrite)
                {
                    Console.WriteLine("File Operation: Write Failed in SIRCH_VERSION \n");
                    return false;
                }

                string m_szData = string.Format("{0,4:x4}", m_dataVersion, System.Globalization.CultureInfo.InvariantCulture);
                sw.Write(m_szData, 0, 4);

                sw.Close();
                sw.Dispose();

                return true;
            }
            catch (Exception E)
            {
                throw new TVAppException(E.Message);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Dispose();
                }
            }
        }
        /// <summary>
        /// Copies the OTA subdescriptor template to the output folder and patches it with the zip's
        /// length and CRC32. The length goes 4 bytes from offset 13, and the CRC follows at offset
        /// 17.
        /// </summary>
        private static bool GenerateOTASubDescriptor(string installPath, string outputPath)
        {
            FileStream fs = null;
            FileStream fs_new = null;
            try
            {
                if (!File.Exists(installPath + "OTASubdescriptor_Clonefile"))
                {
                    throw new TVAppException(ErrorCodes.ER_SYS_FILE_MISS_OTA_CLONE_FILE);
                }

                //copying to the clone path and extracting the crc and length for clone
                File.Copy(installPath + "OTASubdescriptor_Clonefile", outputPath + "OTASubdescriptor", true);

                fs = File.Open(outputPath + "CloneGZip.zip", FileMode.Open);

                if (fs.Length == 0)
                {
                    throw new TVAppException(ErrorCodes.ER_CLONE_COMPRESSION_FAILED);
                }

                byte[] image = new byte[fs.Length];
                fs.Read(image, 0, (int)fs.Length);

                byte[] crc = new byte[4];
                crc = MergeBinaryandClone.CalculateCRC32(image);

                byte[] length = new byte[4];
                // The length is built most significant byte first and then reversed. For example,
                // 0x00012345 ends up as 45 23 01 00.
                length[0] = (byte)(((0xFF000000) & Convert.ToUInt32(fs.Length)) >> 24);
                length[1] = (byte)(((0x00FF0000) & Convert.ToUInt32(fs.Length)) >> 16);
                length[2] = (byte)(((0x0000FF00) & Convert.ToUInt32(fs.Length)) >> 8);
                length[3] = (byte)(((0x000000FF) & Convert.ToUInt32(fs.Length)));

                // SWAP the bytes
                Array.Reverse(length);

                fs_new = File.Open(outputPath + "OTASubdescriptor", FileMode.Open, FileAccess.ReadWrite);
                fs_new.Position = 13;
                fs_new.Write(length, 0, 4);
                fs_new.Write(crc, 0, 4);

                return true;
            }
            catch (FileFormatException)
            {
                // A FileFormatException maps to ER_OTA_CLONE_FILE_MISSING. Every other error,
                // including the TVAppExceptions thrown above, maps to ER_OTA_RD_WR_ISSUE.
                throw new TVAppException(ErrorCodes.ER_OTA_CLONE_FILE_MISSING);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_OTA_RD_WR_ISSUE);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }

                if (fs_new != null)
                {
                    fs_new.Close();
                    fs_new.Dispose();
                }
            }
        }
        /// <summary>
        /// Shared by all instances; the setter stores the raw text and the getter reduces it to
        /// "EU" or "US".
        /// </summary>
        private static string streamRegion = string.Empty;
        /// <summary>
        /// The match is case-sensitive: "EU", "ASIA", "CHI", "MEA" and "TAIWAN" give "EU", and
        /// anything else gives "US". That includes "KOR", lowercase "eu" and the empty default.
        /// </summary>
        public static string StreamRegion
        {
            get
            {  
                string retCountry = "US";
                string country = streamRegion;
                switch (country)
                {
                    case "EU":
                        retCountry = "EU";
                        break;
                    case "ASIA":
                        retCountry = "EU";
                        break;
                    case "CHI":
                        retCountry = "EU";
                        break;
                    case "MEA":
                        retCountry = "EU";
                        break;
                    case "TAIWAN":
                        retCountry = "EU";
                        break;
                    case "US":
                        retCountry = "US";
                        break;
                    case "KOR":
                        retCountry = "US";
                        break;                  
                    default:
                        retCountry = "US";
                        break;
                }
                return retCountry;
            }
            set { streamRegion = value; }
        }
        /// <summary>
        /// Runs swubuilder.exe hidden in workingDIr with fixed arguments that name OUConfig.xml,
        /// and waits for it to finish. A nonzero exit code fails the call.
        /// </summary>
        public static void GenerateDATFile(string workingDIr, string outPutPath)
        {
            Process process = new Process();
            try
            {
                process.StartInfo.FileName = "swubuilder.exe";
                process.StartInfo.WorkingDirectory = workingDIr;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                string arg = "-t ota -b 33333 -s dvb -r 5555 OUConfig.xml";
                process.StartInfo.Arguments = arg;
                process.Start();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
                }
                // Each output is moved only if the builder produced it, replacing any older copy
                // in the output folder. atsc_subdescriptor.dat is deleted instead of moved.
                if (File.Exists(workingDIr + "carouseldata.dat"))
                {
                    if (File.Exists(outPutPath + "carouseldata.dat"))
                    {
                        File.Delete(outPutPath + "carouseldata.dat");
                    }
                    File.Move(workingDIr + "carouseldata.dat", outPutPath + "carouseldata.dat");
                }
                if (File.Exists(workingDIr + "dvb_subdescriptor.dat"))
                {
                    if (File.Exists(outPutPath + "dvb_subdescriptor.dat"))
                    {
                        File.Delete(outPutPath + "dvb_subdescriptor.dat");
                    }
                    File.Move(workingDIr + "dvb_subdescriptor.dat", outPutPath + "dvb_subdescriptor.dat");
                }
                if (File.Exists(workingDIr + "atsc_subdescriptor.dat"))
                {
                    File.Delete(workingDIr + "atsc_subdescriptor.dat");
                }
            }
            catch (Exception )
            {
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
            }
            finally
            {
                process.Dispose();
            }
        }

        /// <summary>
        /// Writes the model from MergeBinaryandClone.GetModel as an XML file with an Information
        /// root holding one ModelNumber element. WriteEndDocument closes the open Information
        /// element. GetModel takes sourcePath by ref and may change it.
        /// </summary>
        public static bool PropertiesTVFirmWareTV(string sourcePath, string destPath)
        {
            //Get the model Name
            string model = MergeBinaryandClone.GetModel(ref sourcePath);
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            using (XmlWriter writer = XmlWriter.Create(destPath, settings))
            {
                // Begin writing.
                writer.WriteStartDocument();

                // Write first element.
                writer.WriteStartElement("Information");
                writer.WriteElementString("ModelNumber", model.ToString());
                writer.WriteEndDocument();
            }
            return true;
        }       

        /// <summary>
        /// Nothing is done if OUConfig.xml is missing. Only children of the root's first element
        /// are scanned. The first OUDestinationDesc whose first child has a first attribute named
        /// "version" gets the decimal version, and the scan stops there.
        /// </summary>
        public static void MofifyOUConfig(string workingDIr, int version)
        {
            XmlDocument xmlDocument = new XmlDocument();
            string xmlFilePath = string.Empty;
            xmlFilePath = workingDIr + "OUConfig.xml";

            if (File.Exists(xmlFilePath))
            {
                xmlDocument.Load(xmlFilePath);
                XmlElement root = xmlDocument.DocumentElement;
                XmlElement node = (XmlElement)root.FirstChild;
                XmlNodeList nodelst = node.ChildNodes;
                try
                {
                    for (int i = 0; i < nodelst.Count; i++)
                    {
                        int attribIndex = 0;
                        if (nodelst[i].Name == "OUDestinationDesc")
                        {
                            if (nodelst[i].ChildNodes[0].Attributes[0].Name == "version")
                            {
                                attribIndex++;
                                nodelst[i].ChildNodes[0].Attributes[0].Value = version.ToString(CultureInfo.InvariantCulture);
                                break;
                            }
                        }
                    }

                    xmlDocument.Save(xmlFilePath);
                }
                catch (Exception )
                {
                    throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
                }
            }
        }

        /// <summary>
        /// Nothing is done if StreamInfo_Clone.xml is missing. The first "const" element whose
        /// first attribute value is "version" gets its second attribute set to "0x" plus 4 hex
        /// digits, for example 26 gives "0x001a".
        /// </summary>
        public static void MofifyStreamInfo(string workingDIr, int version)
        {
            XmlDocument xmlDocument = new XmlDocument();
            string xmlFilePath = string.Empty;
            xmlFilePath = workingDIr + "StreamInfo_Clone.xml";

            if (File.Exists(xmlFilePath))
            {
                xmlDocument.Load(xmlFilePath);
                XmlElement root = xmlDocument.DocumentElement;
                XmlElement node = (XmlElement)root.FirstChild;
                XmlNodeList nodelst = node.ChildNodes;
                try
                {
                    for (int i = 0; i < nodelst.Count; i++)
                    {
                        int attribIndex = 0;
                        if (nodelst[i].Name == "const")
                        {
                            if (nodelst[i].Attributes[attribIndex].Value == "version")
                            {
                                attribIndex++;
                                var temp = String.Format("0x{0,4:x4}", version, CultureInfo.InvariantCulture);
                                nodelst[i].Attributes[attribIndex].Value = temp;
                                break;
                            }
                        }
                    }

                    // Saved even when no matching element was found, which rewrites the file
                    // unchanged in content.
                    xmlDocument.Save(xmlFilePath);
                }
                catch (Exception )
                {
                    throw new TVAppException(ErrorCodes.ER_BINARY_DATA.ToString());
                }
            }
        }
    }
}
