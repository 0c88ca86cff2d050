using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.BLL.Formatter;
using HotelBackendTool.BLL.Tickers;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.Entity.Hospitality;
using HotelBackendTool.Entity.TVConfig;



namespace HotelBackendTool.BLL.Parser.Channel
{
    /// <summary>
    /// Description: This is a (dummy) base class for common attributes and methods that super classes needs       
    /// </summary>
    internal partial class ParseBinaryFile
    {
        #region  ---------------------------------------Private variables--------------------

        #region Master File Attributes

        #region Satellite Pre-order
        /// <summary>
        /// These are static, so all parser instances share one satellite and transponder list.
        /// </summary>
        protected static List<TTSatInfo> list_SatalliteDB;
        protected static List<TTTransponderInfo> list_TransponderDB;
        #endregion

        #region User Transponder Attributes
        protected static List<TTTransponderInfo> list_UserTransponderDB;
        #endregion

        #region Service Provider Pre-order
        protected List<TTServiceProviderInfo> list_ServiceProvider;
        #endregion

        #endregion

        #region UI attributes
        // ---Channel Control & Channel List----->DVB

        // For UI purpose only - For DVB-S
        protected List<TTDigitalMemoryItemSat> list_for_ui_Sat;

        // For UI purpose only - For DVB-T ANALOG
        protected List<TTAnalogMemoryItemDVB> list_for_ui_AirA;

        // For UI purpose only - For DVB-T DIGITAL
        protected List<ACTTDigitalMemoryItemDVB> list_for_ui_AirD;

        // For UI purpose only - For DVB-C ANALOG
        protected List<TTAnalogMemoryItemDVB> list_for_ui_CableA;

        //For UI Purpose only - For DVB-C DIGITAL
        protected List<ACTTDigitalMemoryItemDVB> list_for_ui_CableD;

        // For UI purpose only - For DVB-C Ip channels ATSC
        protected List<EIPChannelATSC> list_for_ui_CableIPChannelsATSC;

        // For UI purpose only - For DVB-C Ip channels DVB
        protected List<EIPChannelDVB> list_for_ui_CableIPChannelsDVB;

        // ---Channel Control & Channel List----->ATSC

        //For UI purpose only - For ATSC-T AIR ANALOG
        protected List<TTAnalogMemoryItemATSC> List_AirAnalog_ATSC_UI;

        //For UI purpose only - For ATSC-T AIR DIGITAL
        protected List<TTDigitalMemoryItemATSC> List_AirDigital_ATSC_UI;

        //For UI purpose only - For ATSC-C CABLE ANALOG
        protected List<TTAnalogMemoryItemATSC> List_CableAnalog_ATSC_UI;

        //For UI purpose only - For ATSC-C CABLE DIGITAL
        protected List<TTDigitalMemoryItemATSC> List_CableDigital_ATSC_UI;

        // ALLM's ATSC Implementation for 2015 UI purpose ONLY - For ATSC-T AIR ANALOG
        protected List<TTAnalogMemoryItemATSC> List_AirAnalog_ATSC_UIX15;

        // ALLM's ATSC Implementation for 2015 UI purpose ONLY - For ATSC-C CABLE ANALOG
        protected List<TTAnalogMemoryItemATSC> List_CableAnalog_ATSC_UIX15;

        // ALLM's ATSC Implementation for 2015 UI purpose ONLY - For ATSC-T AIR DIGITAL
        protected List<TTDigitalMemoryItemATSCX15> List_AirDigital_ATSC_UIX15;

        // ALLM's ATSC Implementation for 2015 UI purpose ONLY - For ATSC-C CABLE DIGITAL
        protected List<TTDigitalMemoryItemATSCX15> List_CableDigital_ATSC_UIX15;

        #endregion
        // List of hotelfactorydataitems containg the entire file.

        // Path where hotel logo is present
        private string m_HotelLogoPath;

        // Path where hotel logo  has to be presented
        private static String transOutPutPath;


        //////////////////////////////////

        // For UI purpose only - For DVB-T DIGITAL
        protected List<TTExtSourceMemoryItem> list_for_ui_AirEx;

        //For UI Purpose only - For DVB-C DIGITAL

        protected List<TTExtSourceMemoryItem> list_for_ui_CableEx;

        /////////////////////////////

        #endregion -----------------------------------Private variables--------------------

        #region Public variables
        /// <summary>
        /// Method member to set channel number 
        /// </summary>
        internal int chNumber { get; set; }
        /// <summary>
        /// Method memeber to set EPG flag
        /// </summary>
        protected bool bEPG { get; set; }

        /// <summary>
        /// Method memeber to save EPG flag
        /// </summary>
        protected bool bIsSaveServerEPG { get; set; }
        public List<GenreTv> list_GenreChannel;
        //To Make EP Production Code Work
        private const int MAX_CHANNEL_GENRE_COUNT = 13;
        #endregion



        #region -----------------Protected methods ---------------


        // Provide some dummy implementation for all the below
        // methods to reduce unnecessary code redundance
        public virtual bool Load_Channel_Files(string sPath)
        {
            // Default implementations for subclasses that do not override them. Load and binary
            // save report false, while the XML save reports true. Save_File uses the binary save
            // result as chkSaveFormatter when no FADAT file is written.
            return false;
        }

        public virtual bool Save_Channel_FilesinXML(string sPath)
        {
            return true;
        }
        public virtual bool Save_Channel_Files(string outputPath, bool bIPG)
        {
            return false;
        }

        #endregion


        protected List<int> roomTypeList = new List<int>();


        #region Private Methods
        /*************************************ALLM 2012********************************/
        protected ParseBinaryFile()
        {
            // fileData is created only if it is still null, so an existing list is kept across
            // instances. Only the Sat, AirA, CableA and AirD UI lists are created here, and the
            // others stay null until set.
            if (fileData == null)
            {
                fileData = new List<HospitalityFactoryItem>();
            }

            list_for_ui_Sat = new List<TTDigitalMemoryItemSat>();

            list_for_ui_AirA = new List<TTAnalogMemoryItemDVB>();

            list_for_ui_CableA = new List<TTAnalogMemoryItemDVB>();

            ////////////////////
            list_for_ui_AirD = new List<ACTTDigitalMemoryItemDVB>();

            PopulateChannelDictAsPeryear();

        }


        protected Dictionary<KeyValuePair<string, string>, int> dictChannelType = null;
        protected Dictionary<KeyValuePair<string, string>, int> dictChannelSource = null;
        protected Dictionary<KeyValuePair<string, string>, int> dictChannelTunner = null;

        // Changes for Max program count
        // This will be replaced by max programs supported by the TV according to UI requirement document
        protected UInt16 MAX_PROGRAM_COUNT = 1000;

        protected bool HotelDataReset_flag = false;

        private UInt16 uiTTPtcStorageElementSize = 12;
        private UInt16 uiTTExtSourceMemoryItemSize = 12;

        private string srcDir = String.Empty;
        private string tgtDir = String.Empty;
        private string actlPath = string.Empty;
        private string cHotelServerIPSettings = "Hotel_Server_IP_Setting";
        private string cHotelServerIPSettingsFile = "Hotel_Server_IP_Setting.txt";
        private string cHotelServerHMSSettings = "Hotel_HMS_Server_URL_Info";    // new file to write url settings

        /// <summary>
        /// Check the given directory is existing or not
        /// </summary>
        /// <param name="LoadPath">Directory Path</param>
        /// <returns> Returns -1 if the directory does not exist, else 0</returns>
        /// 
        private static int CheckFileExistorNot(string LoadPath)
        {
            int len = 0;
            string path = string.Empty;
            string names = string.Empty;

            try
            {
                path = LoadPath;
                // check if the given directory is existing or not
                if (Directory.Exists(path))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(path);
                    FileInfo[] files = dirInfo.GetFiles();

                    foreach (var file in files)
                    {
                        names += file.Name;
                    }
                }
                else
                    len = -1;
            }
            catch (TVAppException restoreDefaultException)
            {
                throw new TVAppException(restoreDefaultException.Message);
            }
            catch (FileNotFoundException ioException)
            {
                throw new TVAppException(ioException.Message);
            }
            catch (Exception ioException)
            {
                throw new TVAppException(ioException.Message);
            }
            return len;
        }

        /// <summary>
        /// Check for file read only check attribute
        /// </summary>
        /// <param name="actualPath"></param>
        /// <returns>Returns 0 on success</returns>
        /// 
        private static int CheckReadOnlyandChnage(string actualPath)
        {
            int count = 0;
            String flags = "ReadOnly";
            String flags2 = "Archive";
            try
            {
                string path = actualPath;
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                // An empty folder counts as success. Any failure is rethrown as TVAppException, so
                // callers see an exception rather than a -1 return.
                if (dirInfo.GetFiles().Count() == 0)
                    return 0;
                FileInfo[] files = dirInfo.GetFiles();


                foreach (var file in files)
                {
                    // Only files whose attributes are exactly ReadOnly, or ReadOnly plus Archive,
                    // are reset to Normal. Files with any other flag, for example Hidden, keep
                    // their attributes.
                    if (file.Attributes.ToString() == "ReadOnly, Archive" || file.Attributes.ToString() == "ReadOnly")
                    {
                        file.Attributes = FileAttributes.Normal;
                    }
                }
            }
            catch (TVAppException e)
            {
                count = -1;
                throw new TVAppException(e.Message);
            }
            catch (FileNotFoundException ioException)
            {
                count = -1;
                throw new TVAppException(ioException.Message);
            }
            catch (Exception generalException)
            {
                count = -1;
                throw new TVAppException(generalException.Message);
            }
            return count;
        }


        private bool Save_File(string sPath, Configuration hotelDataSet)
        {

            bool b_File_Copy = false;
            bool chkSaveFormatter = false;

            try
            {
                string path = sPath;
                //create destination directory
                string sModel_path = path;
                sModel_path = sModel_path + "/";
                // first copy folder to hard-disk and agar on time se jyda hua to
                // copy the latest folder to original.
                string PTCAIRLoadPath = string.Empty;
                FileUtils.getPathLocation(ref PTCAIRLoadPath);
                string actLoadPath = PTCAIRLoadPath;   // forming the exact path
                PTCAIRLoadPath = PTCAIRLoadPath + "/Clone Data/" + StaticMembers.swModel + "/Clone";
                string temp_cloneFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/temp_clone";

                // if clone path is set to default (i.e. save)
                if (StaticMembers.Load_path != null)
                {
                    // Exception is thrown when the directory is not found
                    if (CheckFileExistorNot(StaticMembers.Load_path) == -1)
                    {
                        throw new TVAppException(ErrorCodes.ER_CLONE_FOLDER_NOT_FOUND);
                    }

                    path = System.IO.Path.Combine(path, StaticMembers.m_Version.Substring(0)) + "/Clone";          // considering full version name is saved in the clone folder name only (for backward compatibility)
                }

                // only if the saving location is different than the clone selected location 
                // set the value of sModel
                if (path != StaticMembers.Load_path)
                {
                    sModel_path = System.IO.Path.Combine(sModel_path, StaticMembers.m_Version.Substring(0)) + "/Clone";

                    // if directory already exist delete the files under it and then recreate it
                    if (System.IO.Directory.Exists(sModel_path) && sModel_path != PTCAIRLoadPath)
                    {
                        // temp_clone is cleared first so that no files from an earlier save get
                        // restored later.
                        if (Directory.Exists(temp_cloneFolderPath))
                        {
                            System.IO.Directory.Delete(temp_cloneFolderPath, true);
                        }
                        Directory.CreateDirectory(temp_cloneFolderPath);

                        if (sModel_path != null)
                        {
                            DirectoryInfo clodeDirPath = new DirectoryInfo(sModel_path);
                            FileInfo[] cloneFile = clodeDirPath.GetFiles();

                            foreach (FileInfo strTempFile in cloneFile)
                            {
                                string strFinalTempPath = System.IO.Path.Combine(temp_cloneFolderPath, strTempFile.Name);
                                strTempFile.CopyTo(strFinalTempPath, true);
                            }
                            System.IO.Directory.Delete(sModel_path, true);
                            System.IO.Directory.CreateDirectory(sModel_path);
                        }
                        b_File_Copy = true;
                    }
                    else // create a directory
                    {
                        b_File_Copy = false;
                        System.IO.Directory.CreateDirectory(sModel_path);
                    }

                }
                else
                {
                    sModel_path = StaticMembers.Load_path;
                }

                if (sModel_path != null)
                {
                    // If this satement is true that means clone folder to be modified is set to read only.
                    if (CheckReadOnlyandChnage(sModel_path) == -1)
                    {
                        throw new TVAppException(ErrorCodes.ER_CLONE_FOLDER_NOT_FOUND);
                    }

                    // The channel files are written before the EPG, logo, ticker and settings
                    // files, and all of them before Clone.dat. Clone.dat lists whatever is in the
                    // folder at that point.
                    chkSaveFormatter = Save_Channel_Files(sModel_path, false);
                    Save_PTCAIRFile(sModel_path, "/PTCAIR");
                    Save_PTCCABLEFile(sModel_path, "/PTCCABLE");
                }
                //copy the EPG file if present
                if (hotelDataSet.IPG != null)
                {
                    if (File.Exists(hotelDataSet.IPG))
                    {
                        File.Copy(hotelDataSet.IPG, sModel_path + "/EPG.dat", true);
                    }
                }
                //copy the EPG xml if present
                if (hotelDataSet.IPGXML != null)
                {
                    if (File.Exists(hotelDataSet.IPGXML))
                    {
                        File.Copy(hotelDataSet.IPGXML, sModel_path + "/EPG.xml", true);
                    }
                }

                //copy that logo if present
                if (hotelDataSet.Logo != null)
                {
                    if (File.Exists(hotelDataSet.Logo))
                    {
                        File.Copy(hotelDataSet.Logo, sModel_path + "/quavilor.bmp", true);
                    }
                }

                if (hotelDataSet.Ticker != null)
                {
                    //Copy the XMl
                    if (File.Exists(hotelDataSet.Ticker))
                    {
                        File.Copy(hotelDataSet.Ticker, sModel_path + "/ticker.xml", true);
                        string TickerPath = System.IO.Path.GetDirectoryName(hotelDataSet.Ticker);
                        //Copy all the flash text files if the text files is present
                        if (File.Exists(Path.Combine(TickerPath, "TickerFilesList.txt")))
                        {
                            string[] TickerFileslist = File.ReadAllLines(Path.Combine(TickerPath, "TickerFilesList.txt"));
                            // Each line of TickerFilesList.txt is taken as a file name next to the
                            // ticker XML. A name that does not exist is skipped. An empty line
                            // resolves to the directory, so it is skipped too.
                            foreach (string tickerfilename in TickerFileslist)
                            {
                                if (File.Exists(Path.Combine(TickerPath, tickerfilename)))
                                {
                                    File.Copy(Path.Combine(TickerPath, tickerfilename), Path.Combine(sModel_path, tickerfilename), true);
                                    // The copied file is made Normal so that a later save can
                                    // overwrite it.
                                    File.SetAttributes(Path.Combine(sModel_path, tickerfilename), FileAttributes.Normal);
                                }
                            }
                            File.Copy(Path.Combine(TickerPath, "TickerFilesList.txt"), Path.Combine(sModel_path, "TickerFilesList.txt"), true);

                        }
                    }
                }

                //write the server IP setting file with the new and deafult ip setting.

                FileStream fs = null;
                try
                {
                    if (hotelDataSet.ServerIPSetting != null)
                    {
                        // The old file is deleted and the new one created in its place. Disposing
                        // the StreamWriter also closes fs, so closing it again in finally does no
                        // harm.
                        if (File.Exists(sModel_path + "/" + cHotelServerIPSettings))
                        {
                            File.Delete(sModel_path + "/" + cHotelServerIPSettings);
                        }
                        fs = new FileStream(sModel_path + "/" + cHotelServerIPSettings, FileMode.Create);
                        using (StreamWriter writer = new StreamWriter(fs))
                        {
                            writer.Write(hotelDataSet.ServerIPSetting);
                        }
                    }
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                        fs.Dispose();
                    }
                }


                //Copy the server setting file
                fs = null;
                try
                {
                    if (hotelDataSet.ServerHMSSetting != null)
                    {
                        if (File.Exists(sModel_path + "/" + cHotelServerHMSSettings))
                        {
                            File.Delete(sModel_path + "/" + cHotelServerHMSSettings);
                        }
                        fs = new FileStream(sModel_path + "/" + cHotelServerHMSSettings, FileMode.Create);
                        using (StreamWriter writer = new StreamWriter(fs))
                        {
                            writer.Write(hotelDataSet.ServerHMSSetting);
                        }
                    }
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                        fs.Dispose();
                    }
                }


                //copy that logo if present
                if (m_HotelLogoPath != null)
                {
                    // The logo is also copied two levels above the clone folder, which is sPath
                    // itself. This copy is skipped when the source already is that file, because
                    // File.Copy onto itself throws.
                    if (m_HotelLogoPath != Path.GetFullPath(sModel_path + "/../../quavilor.bmp"))
                    {
                        File.Copy(m_HotelLogoPath, sModel_path + "/../../quavilor.bmp", true);//copy bmp to USB folder also so that it can restore back
                    }
                    File.Copy(m_HotelLogoPath, sModel_path + "/quavilor.bmp", true);             // to save logo to local

                    // to set the cener logo to hard disk( to be a default one)
                    File.Copy(m_HotelLogoPath, PTCAIRLoadPath + "/quavilor.bmp", true);
                }

                /******************************DATA_struct********************************** */

                if (StaticMembers.m_Region.CompareTo("SA") != 0)
                {
                    // For these models both FADAT variants are written. Only the result of the
                    // second call is kept in chkSaveFormatter.
                    if (StaticMembers.Year == "2015" && (StaticMembers.swModel.Contains("T-MS14") || StaticMembers.swModel.Contains("T-NT14U")))
                    {
                        chkSaveFormatter = FactoryFormatter.Save_FADATFile_IPSupport(sModel_path, "XML",
                        "PASSWORD", StaticMembers.TVModelName);
                        chkSaveFormatter = FactoryFormatter.Save_FADATFile_NonIPSupport(sModel_path, "XML",
                        "PASSWORD", StaticMembers.TVModelName);

                    }
                    else if (StaticMembers.Year == "2015")
                    {
                        chkSaveFormatter = FactoryFormatter.Save_FADATFile_NonIPSupport(sModel_path, "XML",
                        "PASSWORD", StaticMembers.TVModelName);
                    }
                    else
                    {
                        chkSaveFormatter = FactoryFormatter.Save_FADATFile_2011(sModel_path, "XML",
                      "PASSWORD", StaticMembers.TVModelName);
                    }
                }
                //********************************************************
                // Size of the clone files directory should not exceed 30 MB
                // if exceeds throw he exception to the UI
                if (!this.checkFolderSize(sModel_path))
                {
                    return false;
                }

                if (chkSaveFormatter)
                {
                    CopyFilesToDefaultPath(sModel_path);

                }
                /************ Copy Clone Image file  ***************/

                // Make Clone.dat

                if (!StaticMembers.Load_flag)   // this is save flag
                {
                    // Load_flag false means save. Clone.dat is then built from the default
                    // directory under the application path.
                    string PTCAIRPath = this.Get_DefaultDir();
                    TickerBL tickerbl = new TickerBL();
                    // move this code if required
                    tickerbl.CreateTickerXML(StaticMembers.TickerMain, sModel_path);
                    // Copy the data to hard disk
                    this.Save_CloneDat((actLoadPath + "/" + PTCAIRPath), sModel_path);
                    Save_CloneImageFile((actLoadPath + "/" + PTCAIRPath), sModel_path);
                    
                }
                else
                {
                    // When loading, the source is the default hard-disk clone folder. If that is
                    // also the target, Load_path is used instead, which can lead Save_CloneDat
                    // into its Clone_back.dat case.
                    string tempPath = System.IO.Path.Combine((actLoadPath + "/Clone Data/"), StaticMembers.swModel) + "/Clone";
                    if (tempPath == sModel_path)
                        tempPath = StaticMembers.Load_path;
                    TickerBL tickerbl = new TickerBL();
                    // move this code if needed
                    tickerbl.CreateTickerXML(StaticMembers.TickerMain, sModel_path);
                    this.Save_CloneDat(tempPath, sModel_path);
                    Save_CloneImageFile(tempPath, sModel_path);

                    
                }

                // Size needs to be recalculated so again check it.
                // chech for file size again as the clone image and dat files are getting
                // generated at this point only
                if (!this.checkFolderSize(sModel_path))
                {
                    return false;
                }

                /******************************ClONE Cirtificate Data*************** */

                if (chkSaveFormatter)
                {
                    // The backup is restored only after a successful formatter save. A backed-up
                    // file is copied back only if this save did not produce a file of the same
                    // name and it is not one of the map files listed below. Map files are never
                    // restored from the backup.
                    if (b_File_Copy)
                    {
                        DirectoryInfo actlDirPath = new DirectoryInfo(temp_cloneFolderPath);
                        FileInfo[] file = actlDirPath.GetFiles();
                        string[] mapFilesList = { "map-AirE", "map-CableE", "map-AirA", "map-AirD", "map-CableD", "map-CableA", "map-SateD", "map-CableI", "map-AirA_Public", "map-AirA_Roomtype3", "map-AirD_Public", "map-AirD_Roomtype3", "map-CableA_Public", "map-CableA_Roomtype3", "map-CableD_Public", "map-CableD_Roomtype3", "map-AirtelD"  };


                        foreach (FileInfo strFile in file)
                        {
                            if (!System.IO.File.Exists(System.IO.Path.Combine(sModel_path, strFile.ToString()))
                                && !mapFilesList.Any(s => s.ToString() == strFile.ToString()))
                            {
                                File.Copy(System.IO.Path.Combine(temp_cloneFolderPath, strFile.ToString()), Path.Combine(sModel_path, strFile.ToString()), true);
                            }
                        }
                    }


                }
                
            }
            catch (IOException exp)
            {
                throw exp;
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return true;
        }

        /// <summary>
        /// This function collects all the file and sums the size and check the size
        /// if 30 MB or less returns true, if more throws an exception
        /// </summary>
        /// <param name="actualPath">LowerCase path of Clone Directory</param>
        /// <returns></returns>
        private bool checkFolderSize(string actualPath)
        {
            //Check directory is present or not
            if (actualPath == null || actualPath == String.Empty)
                return false;
            if (!Directory.Exists(actualPath))
                return false;

            // The limit is 30 × 1024 × 1024 = 31,457,280 bytes. Exactly that size passes, and one
            // byte more throws. The method returns false only for an empty or missing path, and it
            // throws for any size over the limit.
            if ((FolderSize(actualPath)) / (1024.0 * 1024.0) > 30)
            {
                throw new TVAppException(ErrorCodes.ER_CLONE_FILE_SIZE_GR_30_MB);
            }
            return true;
        }


        /// <summary>
        /// copy default files from clone directory to default(Airports directory) and srclanguagesupport,
        /// fallanguagesupport and charsetlanguagesupport
        /// </summary>
        /// <param name="sourceDir">where ui savd files from selected location</param>
        /// <param name="targetDir">where to copy</param> 
        protected void Copy_default_files(String sourceDir, String targetDir)
        {
            if (!Directory.Exists(sourceDir) || !Directory.Exists(targetDir))
                return;

            // Sets the shared srcDir and tgtDir fields, which Save_CloneDat also sets.
            srcDir = sourceDir;
            tgtDir = targetDir;

            try
            {
                string[] files;
                files = System.IO.Directory.GetFileSystemEntries(srcDir);
                string fileStr;

                // Files to be kept in Airports folder while saving, not to be modified while save
                String[] FilesToKeepInAirports = { "/SatDataBase.dat", "/TransponderDataBase.dat", "/UserTransponderDataBase.dat",
                                                "/ServiceProviders","/map-SateD"};

                //  If Sat file is not read, Clone_Sat.dat should not be copied to clone folder.
                //  If not condition is not handled, Clone.dat would be overwritten with empty Clone_sat.dat
                //  That previously lead to MSPM error F313
                bool bSatFileRead = IsSatFileRead();
                for (int i = 0; i < files.Length; i++)
                {
                    // A leading "/" is added so the name matches the FilesToKeepInAirports entries
                    // and can be appended directly to tgtDir.
                    fileStr = "/" + Path.GetFileName(files[i]);

                    bool BelongsToAirports = FilesToKeepInAirports.Contains(fileStr);

                    // logo file is leit on user to copy or not
                    if (fileStr.Contains(".png") || fileStr.Contains("HotelMenu.xml") || fileStr.Contains("HotelMenu.dat") || fileStr.Contains("ticker.xml")
                        || fileStr.Contains(".gif") || fileStr.Contains("ReachFileList.txt"))
                    {
                    }
                    else if (BelongsToAirports == false) // else stuff that gets copied to clone folder always
                    {
                        // A source Clone.dat is never copied in any branch. When the sat file was
                        // read, Clone_Sat.dat is written to the target as Clone.dat. Otherwise it
                        // is copied under its own name.
                        if (fileStr == "/Clone_Sat.dat" && bSatFileRead) // while copying Clone_Sat.dat to clone folder (if sat was read)
                        {
                            fileStr = "/Clone.dat";  // replace Clone.dat with Clone_Sat.dat
                            File.Copy(files[i], tgtDir + fileStr, true); // replace Clone.dat with file from Clone_Sat.dat
                        }
                        else if (fileStr != "/Clone.dat") // dont overwrite clone.dat with Empty Clone_Sat.dat (if sat was not read)
                        {
                            File.Copy(files[i], tgtDir + fileStr, true); //  overwrite clone.dat with file from CoreData (if not sat file - for every other files normally ) 
                        }
                    }
                    else // else stuff that gets copied to default airports folder if and only if Sat was read (Except Clone_Sat.dat)
                    {
                        // Save the required files to airports folder.
                        // Note: If sat file is nt read then one should Not save that file to airports folder,
                        //       else it might overwrite data for other functionalities!! Pls maintain the code
                        //       if anything new is implemented.
                        if (bSatFileRead)
                        {
                            File.Copy(files[i], tgtDir + fileStr, true);
                        }
                    }
                }
                // Clears read-only on the copied files so that a later save can overwrite them.
                CheckReadOnlyandChnage(tgtDir);
            }
            catch (Exception exep)
            {
                throw exep;
            }
        }

        /// <summary>
        /// Responsible for copyihng iamge file at 0 kernel
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <param name="targetDir"></param>
        /// <returns></returns>
        private static bool Save_CloneImageFile(String sourceDir, String targetDir)
        {
            if (!Directory.Exists(sourceDir) || !Directory.Exists(targetDir))
                return false;

            FileStream fs = null;
            try
            {
                String imagepath = String.Empty;
                string str = String.Empty;
                imagepath = "HotelMenu.xml";
                str = "/mtd_rwarea/HotelMenu.xml";

                UInt32 uiPtcStorageElementSize = 256;

                string[] files;
                files = System.IO.Directory.GetFileSystemEntries(targetDir);

                // Opened in Append mode, so these records go after the entries Save_CloneDat has
                // just written. Save_CloneDat truncates Clone.dat, so it must run first, as
                // Save_File does. An early return here leaves the file unchanged, and finally
                // closes the stream.
                fs = new System.IO.FileStream(targetDir + "/Clone.dat", System.IO.FileMode.Append);

                if (!(fs.CanWrite) || (files.Length > 380))  // Why 380?
                {
                    return false;
                }

                // Each record is a fixed 256-byte slot holding "/mtd_rwarea/" plus a file name,
                // zero-padded. For example "/mtd_rwarea/EPG.dat" fills 19 bytes and is followed by
                // 237 zeros. A path longer than 256 characters is cut at 256 with no terminator,
                // and each char keeps only its low 8 bits.
                byte[] strdata = new byte[uiPtcStorageElementSize];

                // The fixed records go first, in this order: HotelMenu.xml, EPG.dat, EPG.xml, then
                // the ticker XML. The image records follow. Each one is written only if that exact
                // full path is among the entries listed above.
                if (files.Contains(Path.Combine(targetDir, imagepath)))
                {
                    for (int i = 0; i < uiPtcStorageElementSize; i++)
                    {
                        if (i < str.Length)
                            strdata[i] = (byte)str[i];
                        else
                            strdata[i] = (byte)0;
                    }
                    fs.Write(strdata, 0, (int)uiPtcStorageElementSize);
                }
                if (files.Contains(Path.Combine(targetDir, "EPG.dat")))
                {
                    str = "/mtd_rwarea/EPG.dat";
                    for (int i = 0; i < uiPtcStorageElementSize; i++)
                    {
                        if (i < str.Length)
                        { strdata[i] = (byte)str[i]; }
                        else
                        { strdata[i] = (byte)0; }
                    }
                    fs.Write(strdata, 0, (int)uiPtcStorageElementSize);
                }
                if (files.Contains(Path.Combine(targetDir, "EPG.xml")))
                {
                    str = "/mtd_rwarea/EPG.xml";
                    for (int i = 0; i < uiPtcStorageElementSize; i++)
                    {
                        if (i < str.Length)
                        { strdata[i] = (byte)str[i]; }
                        else
                        { strdata[i] = (byte)0; }
                    }
                    fs.Write(strdata, 0, (int)uiPtcStorageElementSize);
                }

                if (files.Contains(Path.Combine(targetDir, StaticMembers.TickerMain.File_TickerXML)))
                {
                    str = "/mtd_rwarea/" + StaticMembers.TickerMain.File_TickerXML;
                    for (int i = 0; i < uiPtcStorageElementSize; i++)
                    {
                        if (i < str.Length)
                            strdata[i] = (byte)str[i];
                        else
                            strdata[i] = (byte)0;
                    }
                    fs.Write(strdata, 0, (int)uiPtcStorageElementSize);
                }


                for (int i = 0; i < files.Length; i++)
                {
                    String strPath = "/mtd_rwarea/";
                    string srcStr = files[i];
                    int lastIndex = srcStr.LastIndexOf(Path.DirectorySeparatorChar);
                    string sourcePath = srcStr.Substring(lastIndex + 1);
                    // The extensions are matched anywhere in the name, not only at the end, and
                    // .png is tried before .bmp, .jpeg and .gif.
                    int idx = sourcePath.IndexOf(".png");
                    if (idx < 0)          // to check .bmp file whether it is existing or not
                    {
                        idx = sourcePath.IndexOf(".bmp");
                        if (idx < 0)
                        {
                            idx = sourcePath.IndexOf(".jpeg");
                            if (idx < 0)
                            {
                                idx = sourcePath.IndexOf(".gif");
                            }
                        }
                    }

                    //cother .png images to be written as well
                    if (idx > 0)
                    {
                        strPath += sourcePath; // obtain the file name.
                        for (int b = 0; b < uiPtcStorageElementSize; b++)
                        {
                            if (b < strPath.Length)
                                strdata[b] = (byte)strPath[b];
                            else
                                strdata[b] = (byte)0;
                        }
                        fs.Write(strdata, 0, (int)uiPtcStorageElementSize);
                    }
                }

                return true;
            }
            catch (Exception exp)
            {
                throw exp;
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
        /// check the file size less than 30mb while saving first and then at 0 kernel
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <param name="targetDir"></param>
        /// <returns></returns>
        private bool Save_CloneDat(String sourceDir, String targetDir)
        {
            if (!Directory.Exists(sourceDir) || !Directory.Exists(targetDir))
                return false;

            FileStream fs = null;
            int iCloneNameChanged = 0;

            srcDir = sourceDir;
            tgtDir = targetDir;

            try
            {
                string PTCAIRLoadPath = string.Empty;
                FileUtils.getPathLocation(ref PTCAIRLoadPath);
                string temp_LoadPath = "/Clone Data/" + StaticMembers.swModel + "/Clone";

                PTCAIRLoadPath += temp_LoadPath;
                if (!Directory.Exists(PTCAIRLoadPath)) return false;

                string[] files;
                // This list is taken before Clone.dat or Clone_back.dat is created, so the 380
                // limit counts only the files that were already there. The later
                // dirInfo.GetFiles() call does see the new file, which is why both names are in
                // the skip list below.
                files = System.IO.Directory.GetFileSystemEntries(tgtDir);

                // This is the case of saving onto the default hard-disk clone folder that was also
                // the load path. The entries are written to Clone_back.dat, then copied over
                // Clone.dat and deleted at the end.
                if (srcDir == tgtDir && PTCAIRLoadPath == StaticMembers.Load_path)
                {
                    // To handle the case where user selects the load path and
                    //  save the file to same directory where loaded
                    fs = new System.IO.FileStream(tgtDir + "/Clone_back.dat", System.IO.FileMode.Create);
                    iCloneNameChanged = 1;
                }
                else
                    fs = new System.IO.FileStream(tgtDir + "/Clone.dat", System.IO.FileMode.Create);

                if (!(fs.CanWrite) || (files.Length > 380))  // Why 380?
                {
                    fs.Close();
                    return false;
                }

                DirectoryInfo dirInfo = new DirectoryInfo(tgtDir);

                // PLDAT and SSDAT entries are always written first. The match is a substring test
                // on the full path. Both names are also in the skip list below, so they are not
                // written a second time.
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i].Contains("PLDAT"))
                    {
                        AddInCLoneFile("PLDAT", fs);
                    }
                    else if (files[i].Contains("SSDAT"))
                    {
                        AddInCLoneFile("SSDAT", fs);
                    }
                }
                // Every remaining file becomes an entry unless it is an image, text or XML file,
                // an EPG, clone or logo file, or one of the names handled above.
                foreach (FileInfo fileName in dirInfo.GetFiles())
                {
                    // conditions added for if only default clone
                    //Changes made for New Image writing clone
                    if (fileName.Extension == ".png" || fileName.Extension == ".txt" || fileName.Extension == ".xml" || fileName.Extension == ".bmp" || fileName.Extension == ".gif" ||
                       fileName.Name == "EPG.dat" || fileName.Name == "Clone.dat" || fileName.Name == "HotelMenu.dat" || fileName.Name == "SSDAT" || fileName.Name == "PLDAT" ||
                       fileName.Name == "Clone_back.dat" || fileName.Name == "LogoBMP" || fileName.Name == "LogoAVI" || fileName.Name == "LogoBOTH" || fileName.Name == "Clone_Sat.dat" ||
                       fileName.Name == "EPG.xml")
                    {
                        continue;
                    }
                    AddInCLoneFile(fileName.Name, fs);
                }

                if (iCloneNameChanged == 1)
                {
                    // The stream is closed before the copy so that Clone_back.dat is flushed and
                    // no longer held open. Closing it again in finally does no harm.
                    fs.Close();
                    System.IO.File.Copy(tgtDir + "/Clone_back.dat", tgtDir + "/Clone.dat", true);
                    System.IO.File.Delete(tgtDir + "/Clone_back.dat");
                }
                return true;
            }
            catch (Exception exp)
            {
                throw exp;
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
        /// To save the Product ID file in USB Clone location
        /// </summary>
        /// <param name="targetDir"></param>
        /// <returns></returns>
        protected bool SaveFile_ProductCloneID(String targetDir)
        {
            if (!Directory.Exists(targetDir))
                return false;

            FileStream fs = null;

            tgtDir = targetDir;

            try
            {
                UInt32 tunerType;

                // For 2015 to 2018 the tuner type comes from GetTvTuner. Other years use a fixed
                // air-and-cable index from the enum of that generation.
                if (StaticMembers.Year == "2015" || StaticMembers.Year == "2016" || StaticMembers.Year == "2017" || StaticMembers.Year == "2018")//Change made based on new Product Clone Information value as 10, that's different for 2015 TVs
                {
                    tunerType = GetTvTuner();
                }
                else if (StaticMembers.Year == "2012")
                {
                    tunerType = (UInt32)ETVTunner.ETV_TUNER_AIR_CABLE_INDEX.GetHashCode();
                }
                else
                {
                    tunerType = (UInt32)ETVTunner2013.ETV_TUNER_AIR_CABLE_INDEX.GetHashCode();
                }

                // Change to MSAD the brain file 0 kernel structure
                fs = new System.IO.FileStream(tgtDir + "/ProductCloneInfo", System.IO.FileMode.Create);

                if (!(fs.CanWrite))
                {
                    return false;
                }

                // Writing the TV Tuner
                byte[] strdata = new byte[4];
                strdata[3] = (byte)((tunerType & 0xFF000000) >> 24);
                strdata[2] = (byte)((tunerType & 0x00FF0000) >> 16);
                strdata[1] = (byte)((tunerType & 0x0000FF00) >> 8);
                strdata[0] = (byte)((tunerType & 0x000000FF) >> 0);

                fs.Write(strdata, 0, 4);

                // Copy the region code and version  suffix with version is only for 12 Panel onwards
                string strVersion = string.Empty;

                // Added for backward compatibility for maintaining Rival clone pattern
                if (StaticMembers.m_Version != null)
                {
                    if (StaticMembers.Year == "2012")
                    { if (StaticMembers.m_sRegion == "US" || StaticMembers.m_sRegion == "USA") strVersion = "@US"; else strVersion = "@EU"; }

                    else if (StaticMembers.Year == "2013")
                    {
                        if (StaticMembers.m_sRegion == "US" || StaticMembers.m_sRegion == "KOR")
                        {
                            if (StaticMembers.m_extractedModel == "HB673" || StaticMembers.m_extractedModel == "HC673")
                                strVersion = "@USP";
                            else
                                strVersion = "@USB";
                        }

                        // For 2013 outside US and KOR the suffix starts directly with "#", and it
                        // has no "@" part.
                        strVersion = strVersion + "#" + Utils.Utils.getSModel(StaticMembers.TVModelName).ToString() + "%";
                    }
                    else if (StaticMembers.Year == "2014" || StaticMembers.Year == "2015" || StaticMembers.Year == "2016" || StaticMembers.Year == "2017" || StaticMembers.Year == "2018")
                    {
                        if (StaticMembers.m_sRegion.ToString() == "US" || StaticMembers.m_sRegion.ToString() == "KOR")
                        {
                            if (StaticMembers.m_extractedModel.ToString() == "HC673" || StaticMembers.m_extractedModel.ToString() == "HC693" || StaticMembers.m_extractedModel.ToString() == "HE473"
                                || StaticMembers.m_extractedModel.ToString() == "HE593" || StaticMembers.m_extractedModel.ToString() == "HE473F")
                                strVersion = "@USP";
                            else
                                strVersion = "@USB";
                        }
                        if (StaticMembers.swModel.Contains("T-NT14U"))
                            strVersion = strVersion + "#" + Utils.Utils.getSModel(StaticMembers.TVModelName).ToString() + "%";
                        else
                            strVersion = strVersion + "#" + Utils.Utils.getSModel(StaticMembers.TVModelName).ToString() + "%";
                    }
                    else
                    {
                        // do nothing
                    }

                    // The string is the version followed by the suffix, with no terminator.
                    // PadRight to its own length adds nothing. For example, a 10-character version
                    // with the suffix "@USB#5%" gives 17 bytes. For years not listed above only
                    // the version is written. If m_Version is null, the file holds just the 4
                    // tuner bytes.
                    int len = StaticMembers.m_Version.Length + strVersion.Length;

                    byte[] strdata2 = new byte[len];
                    string str = (StaticMembers.m_Version + strVersion).PadRight(len, '\0');

                    for (int i = 0; i < (int)len; i++)
                    {
                        // Each char is truncated to its low byte.
                        strdata2[i] = (byte)str[i];
                    }

                    fs.Write(strdata2, 0, len);
                }
                return true;
            }
            catch (Exception exp)
            {
                throw exp;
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




        #endregion -----------------------------------Private Methods--------------------
    }
}
