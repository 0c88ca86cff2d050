/*
 * Builds input files for an external stream tool (tvssu) and runs it to produce output .mpg
 * streams, in a binary flow and a clone flow. In the binary flow, GetVersionInfo reads a model
 * name and binary version from info.txt, and UpdateTVBinStreamVersionInfo maps the model to an ID
 * through GetModel and fills the installPath field. ProcessOTASubDescriptor stages SumImage, OTA
 * files and a subdescriptor and chooses yearSelection, which GenerateMergeBinarytoTv uses to pick
 * the tool form before cleaning up. MergeClonefilestoTV zips the clone folder and patches the
 * zip's length and CRC-32 into a copy of a subdescriptor template before running the tool. Paths
 * from StaticMembers and parameters are joined directly with file names, so most must end in a
 * separator.
 */
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.Entity;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;

namespace HotelBackendTool.BLL.Formatter
{
    /// <summary>
    /// A single shared instance comes from getInstance, and its fields carry values between calls.
    /// For example, installPath is set by UpdateTVBinStreamVersionInfo and read later by
    /// GenerateMergeBinarytoTv.
    /// </summary>
    class MergeBinaryandClone
    {
        #region Members

        /// <summary>
        /// Holds the bBatchInit flag last handed to MergeCloneFiles or GenerateStream before they
        /// delegate.
        /// </summary>
        bool batchInit = false;
        /// <summary>
        /// Set by GetVersionInfo to the folder it read info.txt from.
        /// </summary>
        private string binaryFolderPath = string.Empty;
        /// <summary>
        /// Zip path given to the most recent CompressFilestoZip call.
        /// </summary>
        String outZipFile = string.Empty;

        static MergeBinaryandClone mergeBinaryCloneInstance;

        /// <summary>
        /// Success code returned by the int-returning methods; GetVersionInfo returns -1 when it
        /// gets no version text.
        /// </summary>
        const int ERROR_SUCCESS = 0;
        /// <summary>
        /// Starting pid in SuspendVentus and ResumeVentus; a pid of 0 is never suspended or
        /// resumed.
        /// </summary>
        const int pidVal = 0;

        /// <summary>
        /// Filled only by UpdateTVBinStreamVersionInfo through FileUtils.getPathLocation.
        /// GenerateMergeBinarytoTv passes this field, not its own parameter, to DeleteOTAFile, so
        /// it stays empty unless the update ran first on this instance.
        /// </summary>
        string installPath = string.Empty;

        /// <summary>
        /// Lookup table shared by every CalculateCRC32 call and filled once by the static
        /// constructor.
        /// </summary>
        private static uint[] uCTbl = new uint[256];

        private readonly MergeCloneToTv mergeCloneToTv = new MergeCloneToTv();

        #endregion

        #region TVSystemCopy

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetDiskFreeSpaceEx(string lpDirectoryName,
                out ulong lpFreeBytesAvailable,
                out ulong lpTotalNumberOfBytes,
                out ulong lpTotalNumberOfFreeBytes);

        /// <summary>
        /// Worker that ProcessOTASubDescriptor uses for the third OTA file copy. Its handler is
        /// detached and reattached on each use.
        /// </summary>
        private readonly BackgroundWorker bw1 = new BackgroundWorker();
        /// <summary>
        /// Access rights passed to OpenThread; the values match the Win32 THREAD_TERMINATE and
        /// THREAD_SUSPEND_RESUME rights, and only SUSPEND_RESUME is ever requested here.
        /// </summary>
        public enum ThreadAccess : int
        {
            TERMINATE = 0x0001,
            SUSPEND_RESUME = 0x0002,
        }

        #endregion

        /// <summary>
        /// Fills the 256-entry CRC-32 table. Each byte value n is shifted right eight times, and
        /// the reflected polynomial is XORed in whenever the bit shifted out is 1. Entry n is then
        /// the contribution of byte n, so CalculateCRC32 can process a whole byte with one lookup.
        /// </summary>
        static MergeBinaryandClone()
        {
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    // Reflected, least-significant-bit-first step: the low bit decides whether the
                    // polynomial is folded in after the shift.
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                uCTbl[n] = c;
            }
        }

        /// <summary>
        /// DoWork handler started by ProcessOTASubDescriptor that copies the second entry of
        /// ThreeFileOTA into the install folder. It ignores sender and event args and looks up both
        /// paths itself.
        /// </summary>
        private void ThreadStartingPoint(object sender, DoWorkEventArgs e)
        {
            string selectedFolderPath = string.Empty;
            FileUtils.getPathLocation(ref selectedFolderPath);
            // A separator is appended so CopyOTAFile can join the folder with a file name.
            selectedFolderPath += "\\";

            // The source is StaticMembers.currentCloneTvBinaryPath, not the strBinaryFolderPath
            // given to ProcessOTASubDescriptor.
            string binaryFolderPath = StaticMembers.currentCloneTvBinaryPath;
            OTAFileListSelection.CopyOTAFile(binaryFolderPath, selectedFolderPath, OTAFileListSelection.ThreeFileOTA[1]);
        }

        /// <summary>
        /// Same as ThreadStartingPoint but for the third entry of ThreeFileOTA; it is attached to
        /// the bw1 field.
        /// </summary>
        private void CopyStartingPoint(object sender, DoWorkEventArgs e)
        {
            string selectedFolderPath = string.Empty;
            FileUtils.getPathLocation(ref selectedFolderPath);
            selectedFolderPath += "\\";
            string binaryFolderPath = StaticMembers.currentCloneTvBinaryPath;

            OTAFileListSelection.CopyOTAFile(binaryFolderPath, selectedFolderPath, OTAFileListSelection.ThreeFileOTA[2]);
        }

        /// <summary>
        /// Private, so instances come only from getInstance.
        /// </summary>
        private MergeBinaryandClone()
        {
        }

        /// <summary>
        /// The first call creates the instance and later calls return that same object, so all
        /// callers share its fields.
        /// </summary>
        public static MergeBinaryandClone getInstance()
        {
            if (mergeBinaryCloneInstance == null)
                mergeBinaryCloneInstance = new MergeBinaryandClone();

            return mergeBinaryCloneInstance;
        }

        #region Generate Binary Stream

        /// <summary>
        /// Runs the stream tool for the binary flow, then removes the staged inputs and opens the
        /// output folder in Explorer. yearSelection picks the tool: 0 uses tvssu_237.exe with
        /// SeedsPath and StreamInfo_Binary.xml, and 1 uses tvssu_dbg with a fixed input name and
        /// the configured OTA file. Any other value leaves FileName unset, so Start throws and the
        /// caller gets ER_TV_SSU_UTIL_FAILED. Returns true on success; failures surface as
        /// TVAppException.
        /// </summary>
        public bool GenerateMergeBinarytoTv(int iOTAFile, string installPathGenerate, int yearSelection)
        {
            string OutputDirectoryPath = string.Empty;
            Process myProcess = new Process();
            try
            {
                OutputDirectoryPath = StaticMembers.outputPath;

                // StaticMembers.outputPath is joined directly with the file name, so it must end
                // with a separator.
                string completepathBinaryStream = OutputDirectoryPath + "Binary_Outputstream.mpg";
                String arguments = string.Empty;
                if (yearSelection == 0)
                {
                    myProcess.StartInfo.FileName = "tvssu_237.exe";
                    // The input and output paths are wrapped in single quotes for the tool.
                    arguments = "-i '" + SeedsPath + "' -x StreamInfo_Binary.xml -o '" + completepathBinaryStream + "'";
                }
                else if (yearSelection == 1)
                {
                    myProcess.StartInfo.FileName = "tvssu_dbg";
                    // In this form the names are unquoted, and the input file name is resolved
                    // against the working directory set below.
                    arguments = "-i SIRCH_Quavilor_Stream.mpg -x " + StaticMembers.OTAConfigurationFile + " -o " + completepathBinaryStream;
                }
                String finalPath = String.Empty;
                FileUtils.getPathLocation(ref finalPath);
                myProcess.StartInfo.Arguments = arguments;
                // The tool runs in the install folder, so relative names such as
                // StreamInfo_Binary.xml and the OTA configuration file resolve there.
                myProcess.StartInfo.WorkingDirectory = finalPath;
                myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The named process is paused only for the tool run and resumed once WaitForExit
                // returns.
                SuspendVentus();
                myProcess.Start();
                myProcess.WaitForExit();
                ResumeVentus();
            }
            catch (System.Exception)
            {
                // Failures in setup, launch or waiting all map to one code, including the one
                // caused by an unset FileName.
                throw new TVAppException(ErrorCodes.ER_TV_SSU_UTIL_FAILED);
            }
            finally
            {
                myProcess.Dispose();
            }

            #region Delete Unwanted File

            Process myProcessNew = new Process();

            try
            {
                // Removes the SumImage and OTASubdescriptor staged by ProcessOTASubDescriptor;
                // File.Delete does not throw for a file that is absent.
                File.Delete(installPathGenerate + "SumImage");
                File.Delete(installPathGenerate + "OTASubdescriptor");

                if (iOTAFile != 0)
                {
                    // Uses the installPath field filled by UpdateTVBinStreamVersionInfo, not
                    // installPathGenerate.
                    OTAFileListSelection.DeleteOTAFile(installPath);
                }

                // Explorer is opened on the output folder, which DirectoryInfo expands to a full
                // path first.
                myProcessNew.StartInfo.FileName = "explorer.exe";
                DirectoryInfo d = new DirectoryInfo(OutputDirectoryPath);
                string strNewPath = d.FullName;
                myProcessNew.StartInfo.Arguments = strNewPath;
                myProcessNew.Start();
                return true;
            }
            catch (System.Exception)
            {
                // Cleanup or Explorer failures map to ER_UNKNOWN, apart from the tool failures
                // above.
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }
            finally
            {
                myProcessNew.Close();
                myProcessNew.Dispose();
            }
            #endregion
        }


        /// <summary>
        /// Fills the installPath field and maps the model name to its ID with GetModel. It then has
        /// CloneFileCreate write the binary version, ID and yearSelection into the stream info.
        /// GetModel trims this method's copy of strVersionName; the caller's string is unchanged
        /// because the parameter here is by value. Returns ERROR_SUCCESS whenever it completes;
        /// helper exceptions propagate.
        /// </summary>
        public int UpdateTVBinStreamVersionInfo(string strVersionName, string strbinversionno, int yearSelection)
        {
            FileUtils.getPathLocation(ref installPath);

            string sirchIdnum = GetModel(ref strVersionName);

            CloneFileCreate.UpdateStreamInfoCloneVersionBin(installPath, strbinversionno, sirchIdnum, yearSelection);
            return ERROR_SUCCESS;
        }

        #endregion

        #region Information about TV Version

        /// <summary>
        /// Returns Model Version  and Binary Version
        /// </summary>
        /// <param name="strBinaryFolderPath"></param>
        /// <param name="strVersionName"></param>
        /// <param name="strbinversionno"></param>
        /// <returns></returns>
        public int GetVersionInfo(String strBinaryFolderPath, out String strVersionName, out String strbinversionno)
        {
            // The folder must end with a separator because info.txt is appended directly.
            binaryFolderPath = strBinaryFolderPath;
            // Reads the whole file as text; getstreaminfocloneversionbin throws TVAppException for
            // a missing or empty file.
            String pcVerInfo = getstreaminfocloneversionbin(binaryFolderPath + "info.txt");

            if (pcVerInfo == string.Empty)
            {
                strVersionName = string.Empty;
                strbinversionno = string.Empty;
                return -1;
            }
            else
            {
                // The text is split at the first space. Everything up to and including the space
                // becomes the model name, and the next four characters become the binary version.
                // For example, "ABC 0123x" gives name "ABC " (trailing space kept, later trimmed
                // by GetModel) and version "0123". Substring throws if fewer than four characters
                // follow the space. With no space, IndexOf returns -1, so the name is empty and
                // the version is the first four characters.
                strbinversionno = pcVerInfo.Substring(pcVerInfo.IndexOf(' ') + 1, 4);
                strVersionName = pcVerInfo.Substring(0, pcVerInfo.IndexOf(' ') + 1);
            }
            return ERROR_SUCCESS;
        }
        #endregion

        /// <summary>
        /// Sets the version constant in StreamInfo_Clone.xml inside the folder strConfigFileName,
        /// which must end with a separator. It scans the children of the root's first child for the
        /// first const element whose first attribute value is "version", then overwrites that
        /// element's second attribute. Nothing happens when the file is absent; once loaded, the
        /// document is saved even if no element matched.
        /// </summary>
        public static void UpdateStreamInfoCloneVersion(String strConfigFileName, String strSoftVersion)
        {
            XmlDocument document = new XmlDocument();
            String strFileNameFinal = strConfigFileName + "StreamInfo_Clone.xml";

            if (File.Exists(strFileNameFinal))
            {
                document.Load(strFileNameFinal);
                XmlElement root = document.DocumentElement;
                // Precondition: the root's first child must be an element, or this cast throws
                // InvalidCastException.
                XmlElement element = (XmlElement)root.FirstChild;
                XmlNodeList childList = element.ChildNodes;

                try
                {
                    for (int i = 0; i < childList.Count; i++)
                    {
                        // index1 restarts at 0 for each child: attribute 0 names the constant and,
                        // after the increment, attribute 1 holds its value.
                        int index1 = 0;
                        if (childList[i].Name == "const")
                        {
                            if (childList[i].Attributes[index1].Value == "version")
                            {
                                index1++;
                                int version = 0;

                                // A null version reuses the value already held in
                                // StaticMembers.m_dataVersion.
                                if (strSoftVersion == null)
                                {
                                    version = StaticMembers.m_dataVersion;
                                }
                                else
                                {
                                    // Parsed as bare hex digits, since AllowHexSpecifier does not
                                    // accept a 0x prefix. So "1A" gives 26, while "0x1A" throws
                                    // FormatException.
                                    version = int.Parse(strSoftVersion, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                                }

                                // Writes 0x followed by at least four lowercase hex digits: 26
                                // becomes "0x001a" and 0x12345 becomes "0x12345".
                                String strVersion = String.Format("0x{0,4:x4}", version);
                                // Stored back so a later call with a null version reuses it.
                                StaticMembers.m_dataVersion = version;

                                childList[i].Attributes[index1].Value = strVersion;
                                break;
                            }
                        }
                    }
                    document.Save(strFileNameFinal);
                }
                catch (System.FormatException)
                {
                    // Only a FormatException from parsing is translated to ER_UNKNOWN; other
                    // exceptions inside the try propagate as they are.
                    throw new TVAppException(ErrorCodes.ER_UNKNOWN);
                }
            }
        }

        /// <summary>
        /// Stages the binary-flow inputs from strBinaryFolderPath into installPath, which must end
        /// with a separator, and reports the tool form through yearSelection. A SumImage in the
        /// binary folder selects 0. Otherwise, a non-zero iOTAFile copies OTA files and selects 1,
        /// and in the remaining case yearSelection keeps its incoming value. Any staged
        /// subdescriptor is then replaced from the binary folder. Returns ERROR_SUCCESS whenever it
        /// completes; IO errors propagate.
        /// </summary>
        public int ProcessOTASubDescriptor(int iOTAFile, string installPath, String strBinaryFolderPath, ref int yearSelection)
        {
            FileInfo fileInfo;

            // Staged files are made writable before deletion because File.Delete throws on a
            // read-only file.
            if (File.Exists(installPath + "SumImage"))
            {
                fileInfo = new FileInfo(installPath + "SumImage");
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }
                File.Delete(installPath + "SumImage");
            }

            if (iOTAFile != 0)
            {
                // Refreshes the configuration file and clears OTA files from an earlier run before
                // any new ones are copied.
                OTAFileListSelection.setCongigurationFile();
                OTAFileListSelection.DeleteOTAFile(installPath);
            }

            if (File.Exists(strBinaryFolderPath + "\\SumImage"))
            {
                // SumImage takes priority: when it exists, no OTA file is copied here even if
                // iOTAFile is non-zero.
                yearSelection = 0;

                //TVSystemCopy
                File.Copy(strBinaryFolderPath + "\\SumImage", installPath + "SumImage", true);

                // File.Copy carries over the source's read-only attribute, so it is cleared to let
                // later runs delete the copy.
                fileInfo = new FileInfo(installPath + "SumImage");
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }

            }
            else if (iOTAFile != 0)
            {
                yearSelection = 1;
                // numberofOTAFile decides what is copied. Every value copies ThreeFileOTA[0], 2
                // also copies [1], and 3 copies [1] and [2] as well.
                int NoOTAFile = StaticMembers.numberofOTAFile;

                if (NoOTAFile == 2 || NoOTAFile == 3)
                {
                    // The copy runs on a worker, but the loop polls IsBusy every 10 ms, so this
                    // thread waits for it before moving on.
                    BackgroundWorker bw = new BackgroundWorker(); //1
                    bw.DoWork += new DoWorkEventHandler(ThreadStartingPoint); //2
                    bw.RunWorkerAsync();                           //3
                    while (bw.IsBusy) { Thread.Sleep(10); }
                    bw.Dispose();
                }

                if (NoOTAFile == 3)
                {
                    // Detaching the handler before attaching it keeps exactly one subscription on
                    // the reused bw1, so repeated calls do not run CopyStartingPoint twice per
                    // RunWorkerAsync.
                    bw1.DoWork -= new DoWorkEventHandler(CopyStartingPoint);
                    bw1.DoWork += new DoWorkEventHandler(CopyStartingPoint); //2
                    bw1.RunWorkerAsync(); //3
                    while (bw1.IsBusy) { Thread.Sleep(10); }
                }

                // The first OTA file comes from strBinaryFolderPath, while the worker copies read
                // from StaticMembers.currentCloneTvBinaryPath.
                OTAFileListSelection.CopyOTAFile(strBinaryFolderPath, installPath, OTAFileListSelection.ThreeFileOTA[0]);
            }
            else
            {
                //Ignore
            }

            // Both subdescriptor names are cleared first, so at most the one copied below remains
            // staged.
            if (File.Exists(installPath + "OTASubdescriptor"))
            {
                fileInfo = new FileInfo(installPath + "OTASubdescriptor");

                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }

                File.Delete(installPath + "OTASubdescriptor");
            }

            if (File.Exists(installPath + "dvb_subdescriptor_1.dat"))
            {
                fileInfo = new FileInfo(installPath + "dvb_subdescriptor_1.dat");
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }
                File.Delete(installPath + "dvb_subdescriptor_1.dat");
            }


            // OTASubdescriptor is preferred, and dvb_subdescriptor_1.dat is used only when it is
            // absent; with neither present, nothing is staged.
            if (File.Exists(strBinaryFolderPath + "\\OTASubdescriptor"))
            {
                //TVSystemCopy
                File.Copy(strBinaryFolderPath + "\\OTASubdescriptor", installPath + "OTASubdescriptor", true);

                fileInfo = new FileInfo(installPath + "OTASubdescriptor");
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }

            }
            else if (File.Exists(strBinaryFolderPath + "\\dvb_subdescriptor_1.dat"))
            {
                //TVSystemCopy
                File.Copy(strBinaryFolderPath + "\\dvb_subdescriptor_1.dat", installPath + "dvb_subdescriptor_1.dat", true);
                fileInfo = new FileInfo(installPath + "dvb_subdescriptor_1.dat");
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }

            }
            else
            {
                //Ignore
            }


            //TVSystemCopy
            bw1.Dispose();
            // Returned on every path that completes; callers learn the outcome through
            // yearSelection and the staged files.
            return ERROR_SUCCESS;
        }

        #region Method for conversion of siprchIdNumber

        /// <summary>
        /// Returns the SIRCH ID number for the given model version name
        /// </summary>
        /// <param name="strVersionName"></param>
        /// <returns></returns>
        public static string GetModel(ref String strVersionName)
        {
            string SirchIdNumber = string.Empty;

            // Trailing NULs and spaces are removed, and because strVersionName is by ref the
            // caller's variable is trimmed too. The trailing space left by GetVersionInfo is
            // dropped here.
            strVersionName = strVersionName.TrimEnd(new char[] { '\0', ' ' });
            // StaticMembers.Year chooses the table. A name not listed for that year returns an
            // empty string, except in the 2015 table and the final table, which fall back to a
            // default ID. The same name can map to different IDs in different years.
            if (StaticMembers.Year == "2018")
            {
                if (strVersionName == "T-NT17LAKUCB")
                {
                    SirchIdNumber = "0x1009";
                }
                else if (strVersionName == "T-NT17LDEUCB")
                {
                    SirchIdNumber = "0x100A";
                }
            }
            else if (StaticMembers.Year == "2017")
            {
                if (strVersionName == "T-N17LCDEUCB")
                {
                    SirchIdNumber = "0x1009";
                }
                else if (strVersionName == "NT17LDEUCB")
                {
                    SirchIdNumber = "0x100A";
                }
                else if (strVersionName == "T-NT17LIPHCB")
                {
                    SirchIdNumber = "0x100B";
                }
            }
            else if (StaticMembers.Year == "2016")
            {
                if (strVersionName == "T-NT16LDEUCB")
                {
                    SirchIdNumber = "0x0794";
                }
                else if (strVersionName == "T-NT16LAKUCB")
                {
                    SirchIdNumber = "0x1785";
                }
                else if (strVersionName == "T-N14UKDEUCB")
                {
                    SirchIdNumber = "0x0790";
                }
                else if (strVersionName == "T-N14UKDCNCB")
                {
                    SirchIdNumber = "0x0791";
                }
                else if (strVersionName == "T-M14HKDEUCB")
                {
                    SirchIdNumber = "0x0792";
                }
                else if (strVersionName == "T-M14HKDCNCB")
                {
                    SirchIdNumber = "0x0793";
                }
                else if (strVersionName == "T-N14UKAKUCB")
                {
                    SirchIdNumber = "0x1783";
                }
                else if (strVersionName == "T-M14HKAKUCB")
                {
                    SirchIdNumber = "0x1784";
                }

                // This chain runs after the one above rather than as its else branch. The two
                // lists share no names, so at most one of them sets the ID.
                if (strVersionName == "T-N17LCDEUCB")
                {
                    SirchIdNumber = "0x1009";
                }
                else if (strVersionName == "NT17LDEUCB")
                {
                    SirchIdNumber = "0x100A";
                }
                else if (strVersionName == "T-NT17LIPHCB")
                {
                    SirchIdNumber = "0x100B";
                }
                else if (strVersionName == "T-NT17LAKUCB")
                {
                    SirchIdNumber = "0x3003";
                }
            }
            else if (StaticMembers.Year == "2015")
            {
                if (strVersionName == "T-MS14JDEUCB")
                {
                    SirchIdNumber = "0x0E1E";
                }
                else if (strVersionName == "T-N14LJDEUCB")
                {
                    SirchIdNumber = "0x0E1F";
                }
                else if (strVersionName == "T-NT14UDEUCB")
                {
                    SirchIdNumber = "0x0E04";
                }
                else if (strVersionName == "T-NT14UAKUCB")
                {
                    SirchIdNumber = "0x2E00";
                }
                else if (strVersionName == "T-MS14JAKUCB")
                {
                    SirchIdNumber = "0x2E05";
                }
                else if (strVersionName == "T-N14LJAKUCB")
                {
                    SirchIdNumber = "0x2E06";
                }
                else if (strVersionName == "T-MS14JDCNCB")
                {
                    SirchIdNumber = "0x0E35";
                }
                else if (strVersionName == "T-NT14UDCNCB")
                {
                    SirchIdNumber = "0x0E34";
                }
                else if (strVersionName == "T-MS14JUABCB")
                {
                    SirchIdNumber = "0x0E1E";
                }
                else if (strVersionName == "T-NT14UDEUCB")
                {
                    SirchIdNumber = "0x0E04";
                }
                else if (strVersionName == "T-N14LJIBRCB")
                {
                    SirchIdNumber = "0x079F";
                }
                else
                {
                    // Unlisted names in the 2015 table fall back to this ID.
                    SirchIdNumber = "0x0E1E";
                }
            }
            else
            {
               //TVSystem copy

               if (strVersionName == "T-GASDEUCB") {
                  SirchIdNumber = "0x0A20";
               } else if (strVersionName == "T-GASAUSCB") {
                  SirchIdNumber = "0x0A21";
               } else if (strVersionName == "T-MST4AUSCB") {
                  SirchIdNumber = "0x0A1C";
               } else if (strVersionName == "T-MST4AUSCP") {
                  SirchIdNumber = "0x0A1F";
               } else if (strVersionName == "T-MST9AUSCB") {
                  SirchIdNumber = "0x2B0A";
               } else if (strVersionName == "T-MST9DEUCB") {
                  SirchIdNumber = "0x0B12";
               } else if (strVersionName == "T-MST9DEUCP") {
                  SirchIdNumber = "0x0B2F";
               } else if (strVersionName == "T-MST9AUSCP") {
                  SirchIdNumber = "0x2B16";
               } else if (strVersionName == "T-NVTE4AUSCB") {
                  SirchIdNumber = "0x2B0C";
               } else if (strVersionName == "T-MST10PAUSCB") {
                  SirchIdNumber = "0x2B17";
               } else if (strVersionName == "T-MST10PDEUCB") {
                  SirchIdNumber = "0x0B2A";
               } else if (strVersionName == "T-MST10PDCNCB") {
                  SirchIdNumber = "0x0B2D";
               } else if (strVersionName == "T-MST10PIBRCB") {
                  SirchIdNumber = "0x0C01";
               } else if (strVersionName == "T-MST10PAUSCP") {
                  SirchIdNumber = "0x2B19";
               } else if (strVersionName == "T-NVTF6DEUCB") {
                  SirchIdNumber = "0x0C24";
               } else if (strVersionName == "T-NVTF6AKUCB") {
                  SirchIdNumber = "0x2C10";
               } else if (strVersionName == "T-MST12AKUCB") {
                  SirchIdNumber = "0x2C0C";
               } else if (strVersionName == "T-MST12DEUCB" || strVersionName == "T-MST12DEUCB") {
                  SirchIdNumber = "0x0C15";
               } else if (strVersionName == "T-NT14LAKUCB") {
                  SirchIdNumber = "0x2D04";
               } else if (strVersionName == "T-NT14LDEUCB") {
                  SirchIdNumber = "0x0D0B";
               } else if (strVersionName == "T-MST14DEUCB") {
                  SirchIdNumber = "0x0D15";
               } else if (strVersionName == "T-MST14AKUCB") {
                  SirchIdNumber = "0x2D08";
               } else if (strVersionName == "T-MST14DCNCB") {
                  SirchIdNumber = "0x0D24";
               } else if (strVersionName == "T-MST14UABCB") {
                  SirchIdNumber = "0x0D2E";
               } else if (strVersionName == "T-MS14JDEUCB") {
                  SirchIdNumber = "0x0E1E";
               } else if (strVersionName == "T-N14LJDEUCB") {
                  SirchIdNumber = "0x0E1F";
               } else {
                  // Default for unlisted names when no year-specific table applies.
                  SirchIdNumber = "0x2b0a";
               }
            }
            return SirchIdNumber;
        }

        #endregion

        #region Clone

        /// <summary>
        /// Clone flow. In interactive mode it first writes the SIRCH ID. It then validates the
        /// clone folder, zips every file in it, and patches a copy of the
        /// OTASubdescriptor_Clonefile template with the zip's length and CRC-32. After that it runs
        /// tvssu_237.exe with StreamInfo_Clone.xml and removes the working zip and subdescriptor.
        /// With bBatchInit false most failures throw a specific TVAppException; with it true most
        /// are logged to Debug and return false, though read/write, seed-path and cleanup failures
        /// still throw.
        /// </summary>
        public bool MergeClonefilestoTV(int iSirchID, bool bBatchInit)
        {
            string selectedFolderPath = String.Empty;
            FileUtils.getPathLocation(ref selectedFolderPath);
            // The install folder, with a separator, holds the template, the working zip and
            // subdescriptor, and the tool.
            selectedFolderPath = selectedFolderPath + "\\";
            // The clone folder path must end with a separator because file names are appended
            // directly.
            string binaryFolderPath = StaticMembers.currentCloneTvBinaryPath;

            if (!bBatchInit)
            {
                FileStream SIRCH_ID_stream = null;
                byte[] SIRCH_ID_Buff;   //Create helper variables that will be used to read from the file
                try
                {
                    SIRCH_ID_Buff = new byte[4];
                    // Stored least-significant byte first: 0x100A becomes 0A 10 00 00.
                    SIRCH_ID_Buff[3] = (byte)((iSirchID & 0xff000000) >> 24);
                    SIRCH_ID_Buff[2] = (byte)((iSirchID & 0x00ff0000) >> 16);
                    SIRCH_ID_Buff[1] = (byte)((iSirchID & 0x0000ff00) >> 8);
                    SIRCH_ID_Buff[0] = (byte)((iSirchID & 0x000000ff));

                    binaryFolderPath += "SIRCH_ID";
                    // FileMode.Create truncates any existing SIRCH_ID, so the file holds exactly
                    // these four bytes.
                    SIRCH_ID_stream = new FileStream(binaryFolderPath, FileMode.Create);
                    SIRCH_ID_stream.Write(SIRCH_ID_Buff, 0, 4);
                }
                catch
                {
                   // A failure creating or writing the file, including a missing clone folder, is
                   // reported as an OTA read/write issue; finally still closes the stream.
                   throw new TVAppException(ErrorCodes.ER_OTA_RD_WR_ISSUE);
                }
                finally
                {
                    if (SIRCH_ID_stream != null)
                    {
                        SIRCH_ID_stream.Close();
                        SIRCH_ID_stream.Dispose();
                    }
                }
            }

            // Each validation below throws in interactive mode and returns false in batch mode.
            String newPath = StaticMembers.currentCloneTvBinaryPath;
            if (!Directory.Exists(newPath))
            {
               if (!bBatchInit){
                  throw new TVAppException(ErrorCodes.ER_CLONE_FOLDER_DOES_NOT_EXIST);
               }
               Debug.WriteLine("\nClone file location doesn't exist. Please check the path.  ERROR!!");
               return false;
            }
            if (!File.Exists(newPath + "Clone.dat"))
            {
                if (!bBatchInit){
                   throw new TVAppException(ErrorCodes.ER_CLONE_FILE_DOES_NOT_EXIST);
                }
                Debug.WriteLine("\nClone files not found! ERROR!!");
                return false;
            }
            if (File.Exists(newPath + "quavilor.bmp_clone"))
            {
                FileStream CloneFileBmp1 = new FileStream(newPath + "quavilor.bmp_clone", FileMode.Open);
                try
                {
                    // The clone bitmap may be at most 1555268 bytes; a larger file stops the
                    // merge.
                    if (CloneFileBmp1.Length > 1555268)
                    {
                        if (!bBatchInit){
                           throw new TVAppException(ErrorCodes.ER_CLONE_FILE_SIZE_EXCEEDED);
                        }
                        Debug.WriteLine("\nClone files Size is more than 1.55MB!. ERROR");
                        return false;
                    }
                }
                finally
                {
                    CloneFileBmp1.Close();
                    CloneFileBmp1.Dispose();
                }
            }
            // Old outputs are removed first. Removing the zip matters because CompressFilestoZip
            // opens it with OpenOrCreate and would otherwise add to a previous archive.
            if (File.Exists(selectedFolderPath + "SumImage"))
            {
                File.Delete(selectedFolderPath + "SumImage");
            }
            if (File.Exists(selectedFolderPath + "CloneGZip.zip"))
            {
                File.Delete(selectedFolderPath + "CloneGZip.zip");
            }

            // Created in the clone folder before the folder is listed, so the version file is
            // packed into the zip with the other clone files.
            FileUtils.Create_VersionFile(newPath + "SIRCH_VERSION");

            DirectoryInfo directory = new DirectoryInfo(newPath);
            // Each top-level file becomes one part, and the package is reopened and saved for
            // every file. Subfolders are not included because GetFiles lists only the top
            // directory.
            foreach (FileInfo fi in directory.GetFiles())
            {
                CompressFilestoZip(selectedFolderPath + "CloneGZip.zip", fi);
            }

            // An empty clone folder leaves no zip, since CompressFilestoZip is never called.
            if (!File.Exists(selectedFolderPath + "CloneGZip.zip"))
            {
                if (!bBatchInit){
                  throw new TVAppException(ErrorCodes.ER_NO_CLONE_FILE_TO_MERGE);
                }
                Debug.WriteLine("\nApplication finds no clone files to be merged. Error");
                return false;
            }
            if (!File.Exists(selectedFolderPath + "OTASubdescriptor_Clonefile"))
            {
                if (!bBatchInit){
                    throw new TVAppException(ErrorCodes.ER_SYS_FILE_MISS_OTA_CLONE_FILE);
                }
                Debug.WriteLine("\nSystem files missing :: OTASubdescriptor_Clonefile . ERROR!!");
                return false;
            }

            // The template is copied rather than patched in place, so it stays intact for the next
            // merge; overwrite replaces any leftover working copy.
            File.Copy(selectedFolderPath + "OTASubdescriptor_Clonefile", selectedFolderPath + "OTASubdescriptor", true);

            FileStream CloneGzipfileinfo = File.Open(selectedFolderPath + "CloneGZip.zip", FileMode.Open);
            // Opened read-write so the length and checksum can be written at fixed offsets in the
            // copy.
            FileStream OTASubfileinfo = File.Open(selectedFolderPath + "OTASubdescriptor", FileMode.Open, FileAccess.ReadWrite);

            try
            {
                // A zero-length zip means compression produced nothing. The finally block below
                // still closes both streams on this early return.
                if (CloneGzipfileinfo.Length == 0)
                {
                    if (!bBatchInit){
                      throw new TVAppException(ErrorCodes.ER_CLONE_COMPRESSION_FAILED);
                    }
                    Debug.WriteLine("\nCompression of Clone files Failed");
                    return false;
                }

                byte[] FileBuffer = new byte[CloneGzipfileinfo.Length];
                // The whole zip is read into memory so the checksum can cover every byte.
                CloneGzipfileinfo.Read(FileBuffer, 0, (int)CloneGzipfileinfo.Length);

                byte[] checksum_CRC32 = new byte[4];
                checksum_CRC32 = CalculateCRC32(FileBuffer);
                // The length is built most-significant byte first and then reversed to
                // least-significant first: a 74565-byte (0x12345) zip gives 45 23 01 00.
                // Convert.ToUInt32 throws for lengths above uint.MaxValue.
                byte[] CompressedFileSize = new byte[4];
                CompressedFileSize[0] = (byte)((0xff000000 & Convert.ToUInt32(CloneGzipfileinfo.Length)) >> 24);
                CompressedFileSize[1] = (byte)((0x00ff0000 & Convert.ToUInt32(CloneGzipfileinfo.Length)) >> 16);
                CompressedFileSize[2] = (byte)((0x0000ff00 & Convert.ToUInt32(CloneGzipfileinfo.Length)) >> 8);
                CompressedFileSize[3] = (byte)((0x000000ff & Convert.ToUInt32(CloneGzipfileinfo.Length)));
                Array.Reverse(CompressedFileSize);

                // The length goes to bytes 13 to 16 of the copy and the CRC-32 to bytes 17 to 20,
                // both little-endian, overwriting what the template held there.
                OTASubfileinfo.Position = 13;
                OTASubfileinfo.Write(CompressedFileSize, 0, 4);  //Uncompressed size
                OTASubfileinfo.Write(checksum_CRC32, 0, 4);
            }
            catch (System.IO.FileFormatException)
            {
                // A FileFormatException maps to a separate code in interactive mode. In batch mode
                // every error here becomes ER_OTA_RD_WR_ISSUE and is thrown, not returned as
                // false.
                if (!bBatchInit){
                    throw new TVAppException(ErrorCodes.ER_OTA_CLONE_FILE_MISSING);
                }
                throw new TVAppException(ErrorCodes.ER_OTA_RD_WR_ISSUE);
            }
            catch(System.Exception)
            {
                if (!bBatchInit){
                    throw new TVAppException(ErrorCodes.ER_OTA_RD_WR_ISSUE);
                }
                throw new TVAppException(ErrorCodes.ER_OTA_RD_WR_ISSUE);
            }
            finally
            {
                OTASubfileinfo.Close();
                OTASubfileinfo.Dispose();

                CloneGzipfileinfo.Close();
                CloneGzipfileinfo.Dispose();

            }
            try
            {
                // The text between the last backslash and the last dot of SeedsPath must equal the
                // fixed name below. For example, C:\seeds\abc.mpg yields abc; the folder and
                // extension are not compared.
                string SIRCHStreamBrowse = SeedsPath;
                SIRCHStreamBrowse = SIRCHStreamBrowse.Substring(SIRCHStreamBrowse.LastIndexOf('\\') + 1, SIRCHStreamBrowse.LastIndexOf('.') - SIRCHStreamBrowse.LastIndexOf('\\') - 1);

                if (SIRCHStreamBrowse != "SIRCH_Quavilor_Stream")
                {
                    if (!bBatchInit){
                    throw new TVAppException(ErrorCodes.ER_BROWSE_SIRCH_STREAM);
                    }
                    Debug.WriteLine("\nPlease browse SIRCH Quavilor Stream.mpg. Application is not yet configured for other Seed streams");
                    return false;
                }
            }
            catch (System.Exception)
            {
                // Parse failures are reported as ER_CLONE_COMPRESSION_FAILED in both modes, for
                // example a null SeedsPath, or a last dot before the last backslash that makes the
                // Substring length negative.
                if (!bBatchInit){
                    throw new TVAppException(ErrorCodes.ER_CLONE_COMPRESSION_FAILED);
                }
                else{
                   throw new TVAppException(ErrorCodes.ER_CLONE_COMPRESSION_FAILED);
                }             
            }

            string outputDirectoryPath = StaticMembers.outputPath;

            Process myProcess = new Process();
            try
            {

                string complepathCloneStream = outputDirectoryPath + "Clone_Outputstream.mpg";

                // The tool must be in the install folder; in batch mode its absence returns false
                // with no Debug message.
                if (!File.Exists(selectedFolderPath + "tvssu_237.exe"))
                {
                    if (!bBatchInit){
                       throw new TVAppException(ErrorCodes.ER_TV_SSU_UTIL_MISSING);
                    }
                    return false;
                }
                myProcess.StartInfo.FileName = "tvssu_237.exe";
                myProcess.StartInfo.WorkingDirectory = selectedFolderPath;
                myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                // Same tool and quoting as the binary flow, but with StreamInfo_Clone.xml, the
                // file name that UpdateStreamInfoCloneVersion edits.
                string arguments = "-i '" + SeedsPath + "' -x StreamInfo_Clone.xml -o '" + complepathCloneStream + "'";
                myProcess.StartInfo.Arguments = arguments;
                // The named process is paused only around the tool run, as in
                // GenerateMergeBinarytoTv.
                SuspendVentus();
                myProcess.Start();
                myProcess.WaitForExit();
                ResumeVentus();

            }
            catch
            {
                if (!bBatchInit){
                   throw new TVAppException(ErrorCodes.ER_TV_SSU_UTIL_FAILED);
                }
                Debug.WriteLine("\nTVSSU utility failed! Check StreamInfo_Clone.xml or tvssu_237.exe in installation folder!");
                return false;
            }
            finally
            {
                myProcess.Close();
                myProcess.Dispose();

            }
            #region Delete UnWanted Files

            Process myProcessNew = new Process();

            try
            {
                // The working zip and subdescriptor are removed once the tool has used them; the
                // template stays in place.
                File.Delete(selectedFolderPath + "CloneGZip.zip");
                File.Delete(selectedFolderPath + "OTASubdescriptor");
                // Only interactive mode opens Explorer on the output folder; both modes return
                // true here.
                if (!bBatchInit)
                {
                    myProcessNew.StartInfo.FileName = "explorer.exe";
                    DirectoryInfo d = new DirectoryInfo(outputDirectoryPath);
                    string strNewPath = d.FullName;
                    myProcessNew.StartInfo.Arguments = strNewPath;
                    myProcessNew.Start();
                    return true;
                }
                else
                {
                    return true;
                }

            }
            catch
            {
                // Cleanup failures throw in both modes, with slightly different messages.
                if (!bBatchInit){
                  throw new TVAppException("Some files are missing. Please check for clone and stream files");
                }
                throw new TVAppException("\nSome files are missing. Please check for clone and stream filesError");
            }
            finally
            {
                myProcessNew.Close();
                myProcessNew.Dispose();
                
            }
            #endregion

        }
        /// <summary>
        /// Reads an entire file into a string, widening each byte to one char with no text
        /// decoding, so byte 0xE9 becomes U+00E9. A missing or empty file throws
        /// ER_DATA_FILE_NOT_VALID, and any other exception is rethrown under the same code.
        /// </summary>
        public static string getstreaminfocloneversionbin(string strConfigFilename)
        {
            string pstrSoftVer = string.Empty;
            try
            {
                if (!File.Exists(strConfigFilename))
                {
                    throw new TVAppException(ErrorCodes.ER_DATA_FILE_NOT_VALID);
                }

                // FileShare.None keeps other processes from opening the file while it is read.
                FileStream fileInfo = File.Open(strConfigFilename, FileMode.Open, FileAccess.Read, FileShare.None);
                if (fileInfo.Length == 0)
                {
                    fileInfo.Close();
                    throw new TVAppException(ErrorCodes.ER_DATA_FILE_NOT_VALID);
                }

                byte[] FileBuffer = new byte[fileInfo.Length];
                fileInfo.Read(FileBuffer, 0, (int)fileInfo.Length);
                char[] VerInfoChar = new char[fileInfo.Length];

                for (int i = 0; i < fileInfo.Length; i++)
                {
                    VerInfoChar[i] = (char)FileBuffer[i];
                }

                pstrSoftVer = new string(VerInfoChar);
                fileInfo.Close();

            }
            catch (System.Exception)
            {
                throw new TVAppException(ErrorCodes.ER_DATA_FILE_NOT_VALID);
            }
            return pstrSoftVer;
        }


        #region Suspend and resume Ventus

        /// <summary>
        /// Suspends every thread of the first running process with the given name and does nothing
        /// when none is running. Returns true on every path, so the result does not say whether
        /// anything was suspended.
        /// </summary>
        public bool SuspendVentus()
        {
            int iPid = pidVal;
            Process[] runningModController = Process.GetProcessesByName("Modulator Controller");

            if (runningModController.Length == 0)
            {
                return true;
            }
            else
            {
                // Only the first match is used when several processes share the name.
                iPid = runningModController[0].Id;
                if (iPid != 0)
                {
                    SuspendProcess(iPid);
                }
                return true;
            }
        }

        /// <summary>
        /// Mirror of SuspendVentus that resumes the threads of the first process with that name.
        /// Win32 keeps a suspend count per thread, so each SuspendVentus needs a matching
        /// ResumeVentus before the threads run again.
        /// </summary>
        public bool ResumeVentus()
        {
            int iPid = pidVal;
            Process[] runningModController = Process.GetProcessesByName("Modulator Controller");

            if (runningModController.Length == 0)
            {
                return true;
            }
            else
            {

                iPid = runningModController[0].Id;
                if (iPid != 0)
                {
                    ResumeProcess(iPid);
                }
                return true;
            }
        }

        /// <summary>
        /// For each thread it opens a handle with SUSPEND_RESUME access, calls ResumeThread and
        /// closes the handle. The loop stops at the first thread that cannot be opened, leaving the
        /// rest untouched. GetProcessById throws if no process has that pid.
        /// </summary>
        public static void ResumeProcess(int pid)
        {
            Process process = Process.GetProcessById(pid);

            if (process.ProcessName == string.Empty)
            {
                return;
            }

            foreach (ProcessThread pT in process.Threads)
            {
                IntPtr pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)(pT.Id));

                if (pOpenThread == IntPtr.Zero)
                {
                    break;
                }
                ResumeThread(pOpenThread);
                CloseHandle(pOpenThread);
            }
        }

        // DLLImport for Suspend and resume Ventus

        [DllImport("kernel32.dll")]
        private static extern uint SuspendThread(IntPtr hThread);
        [DllImport("kernel32.dll")]
        private static extern IntPtr OpenThread(ThreadAccess dwDesiredAccess, bool bInheritHandle, uint dwThreadId);
        /// <summary>
        /// Same pattern as ResumeProcess but calling SuspendThread. A thread that cannot be opened
        /// ends the loop, so later threads keep running.
        /// </summary>
        private static void SuspendProcess(int pid)
        {
            Process process = Process.GetProcessById(pid);

            if (process.ProcessName == string.Empty)
            {
                return;
            }

            foreach (ProcessThread pT in process.Threads)
            {
                IntPtr pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)(pT.Id));

                if (pOpenThread == IntPtr.Zero)
                {
                    break;
                }
                SuspendThread(pOpenThread);
                CloseHandle(pOpenThread);
            }
        }

        // DLLImport for Suspend and resume Ventus
        [DllImport("kernel32.dll")]
        private static extern int ResumeThread(IntPtr hThread);
        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        #endregion


        /// <summary>
        /// Adds one file as a part of the zip package at strOutZipFile, creating the package if
        /// needed and replacing any part with the same name. Names containing .png are stored
        /// uncompressed; all others, .bmp included, use normal compression. The test uses Contains,
        /// so a name like a.png.txt also counts as an image. Disposing the package saves it, and
        /// any failure is reported as ER_TV_SSU_UTIL_FAILED.
        /// </summary>
        public void CompressFilestoZip(String strOutZipFile, FileInfo fiInfo)
        {
            outZipFile = strOutZipFile;
            Int32 iIsImageFile = 0;
            PackagePart packagePart = null;


            try
            {
                using (Package zip = Package.Open(outZipFile, FileMode.OpenOrCreate))
                {
                    string strFilename = fiInfo.Name;

                    if (strFilename.Contains(".bmp"))
                    {
                    }
                    else if (strFilename.Contains(".png"))
                    {
                        iIsImageFile = 1;
                    }
                    else
                        iIsImageFile = 0;

                    // The part URI is built from the bare file name, so files with the same name
                    // replace each other's part.
                    strFilename = ".\\" + strFilename;
                    Uri partUri = PackUriHelper.CreatePartUri(new Uri(strFilename, UriKind.Relative));
                    if (zip.PartExists(partUri))
                    {
                        zip.DeletePart(partUri);
                    }
                    if (iIsImageFile != 1)
                    {
                        packagePart = zip.CreatePart(partUri, "", CompressionOption.Normal);
                    }
                    else
                    {
                        packagePart = zip.CreatePart(partUri, "", CompressionOption.NotCompressed);
                    }


                    using (FileStream fileStream = new FileStream(fiInfo.FullName, FileMode.Open, FileAccess.Read))
                    {
                        using (Stream destinationStream = packagePart.GetStream())
                        {
                            CopyStreams(fileStream, destinationStream);
                        }
                    }
                }
            }
            catch(System.Exception)
            {
                throw new TVAppException(ErrorCodes.ER_TV_SSU_UTIL_FAILED);
            }
        }

        /// <summary>
        /// Copies in 32 KB chunks until Read reports the end of input; neither stream is closed
        /// here.
        /// </summary>
        static void CopyStreams(System.IO.Stream inStream, System.IO.Stream outStream)
        {
            byte[] buf = new byte[32768];
            while (true)
            {
                int bytesRead = inStream.Read(buf, 0, buf.Length);
                if (bytesRead <= 0)
                    break;
                outStream.Write(buf, 0, bytesRead);
            }
        }

        /// <summary>
        /// Table-driven CRC-32 over the whole buffer, starting from all ones and ending with an XOR
        /// of all ones, returned least-significant byte first. For the nine ASCII bytes "123456789"
        /// the checksum is 0xCBF43926, returned as 26 39 F4 CB. An empty buffer gives four zero
        /// bytes.
        /// </summary>
        public static byte[] CalculateCRC32(byte[] buffer)
        {
            uint checksum_CRC32;
            uint ulIdx;

            checksum_CRC32 = 0xFFFFFFFF;
            for (uint i = 0; i < buffer.Length; i++)
            {
                ulIdx = (checksum_CRC32 & 0xFF) ^ buffer[i];
                // The low byte of the running value XOR the input byte picks the table entry,
                // which is XORed into the value after it shifts right by eight.
                checksum_CRC32 = (checksum_CRC32 >> 8) ^ uCTbl[ulIdx];
            }
            checksum_CRC32 ^= 0xFFFFFFFF;
            byte[] sendingArray = new byte[4];

            sendingArray[0] = (byte)((checksum_CRC32) >> 24);
            sendingArray[1] = (byte)((checksum_CRC32) >> 16);
            sendingArray[2] = (byte)((checksum_CRC32) >> 8);
            sendingArray[3] = (byte)((checksum_CRC32));
            // The bytes are laid out most-significant first and then reversed, matching the
            // little-endian length written next to them.
            Array.Reverse(sendingArray);
            return sendingArray;

        }

        #endregion

        /// <summary>
        /// Records the mode in batchInit and delegates to MergeCloneToTv.MergeCloneFiles, passing
        /// on the given instance and ID.
        /// </summary>
        public void MergeCloneFiles(bool bBatchInit, String installPathMerge, MergeBinaryandClone mergeBinaryAndClone, int iSirchID)
        {
            batchInit = bBatchInit;
            MergeCloneToTv.MergeCloneFiles(batchInit, installPathMerge, mergeBinaryAndClone, iSirchID);

        }
        /// <summary>
        /// Records the mode in batchInit and delegates to MergeCloneToTv.GenerateStream with the
        /// given instance.
        /// </summary>
        public void GenerateStream(bool bBatchInit, String installPathGenerate, MergeBinaryandClone mergeBinaryAndClone)
        {
            batchInit = bBatchInit;
            MergeCloneToTv.GenerateStream(batchInit, installPathGenerate, mergeBinaryAndClone);
        }

        /// <summary>
        /// Full path of the seed stream, passed with -i in the clone flow and in the binary flow
        /// when yearSelection is 0. The clone flow also requires its base name to match a fixed
        /// name.
        /// </summary>
        public String SeedsPath { get; set; }
    }
}
