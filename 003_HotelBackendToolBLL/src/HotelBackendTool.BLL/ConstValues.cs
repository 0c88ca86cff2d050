/*
 * Holds shared constants and enums for the tool, plus the TVConfig entry points. TVConfig converts
 * a TV's channel and hotel-menu data between binary files and XML, merges clone folders, saves IPG
 * data and copies firmware. Each conversion first loads model, region, panel and year into the
 * static StaticMembers store through Init. It then picks an ATSC or DVB channel parser by region
 * and drives it in a fixed order: the per-year channel dictionary, then the default PTC
 * frequencies, then the conversion itself. Errors surface as TVAppException carrying an ErrorCodes
 * value, and other exceptions are mapped to a generic code. Because state lives in static members,
 * every conversion in a process overwrites what the previous one set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using HotelBackendTool.Entity;
using HotelBackendTool.BLL.Exceptions;

namespace HotelBackendTool.BLL
{
    /// <summary>
    /// Internal holder for enums, fixed lengths, folder and file names, and two process-wide
    /// provider flags.
    /// </summary>
    class ConstValues
    {
        public enum ModelSeries : int
        {
            LD467, LD467H, UD500, UD550, UD5000H, UD5500H, UD650, UD6500H,
            HA476, HA476H, HA590, HA590H, HA670, HA790, HA790H,
            HB675, HB890, HB673, HB690, HC675H, HC675, HC890H, HC890, HC690,
            HC690H, HC890V, HD470, HD590, HD690, HD670, HD696, HD790, HD890,
            HE460, HE460S,  HE470,  HE470T, HE473,  HE477,  HE478,  HE570,  HE580,
            HE590,  HE670,  HE680,  HE690,  HE692,  HE890U, HE890W
        }

        public enum SatelliteModelSeries :int
        {
            HE690, HE690U, HE890U, HE890W, HE692
        }

        public enum ModelType : int
        {
            ATSC, DVB
        }
        
        /// <summary>
        /// Region names are compared as strings elsewhere: Init and getBinParserInstance treat US,
        /// USA and KOR as ATSC and every other value as DVB.
        /// </summary>
        public enum Region : int
        {
            US, USA, EU, ASIA, ASIA_ATV, ASIA_DTV, MEA, TAIWAN, KOR, CHI, ED_DTV, SA,
            CHILE, COLOMBIA, PANEURO, PANNORDIG, BRA, HKG, PHI, PHI_DTV, S_AFR, AFR, Default
        }

        /// <summary>
        /// Each member's value equals its year, so casting a member to int yields the year number
        /// itself.
        /// </summary>
        public enum ModelYear : int { Y2011 = 2011, Y2012 = 2012, Y2013 = 2013, Y2014 = 2014, Y2015 = 2015, Y2016 = 2016, Y2017 = 2017, Y2018 = 2018, Y2020 = 2020, Y2021 = 2021 }

        public const UInt16 VERSION_LEN = 25;
        public const UInt16 REGION_LEN = 20;
        public const UInt16 MODEL_LEN = 15;
        public const UInt16 PANEL_LEN = 68;
        public const int NUM_MODEL_LIST = 20;
        public const UInt32 CRCSeed = 0xFFFFFFFF;
        /// <summary>
        /// Also used as the fixed record size, in bytes, of every entry that
        /// CloneFileCreate.writeDataInFile appends to Clone.dat.
        /// </summary>
        public const UInt32 MAX_CC_COUNT = 256;
        /// <summary>
        /// GenerateTVClone returns SUCCESS; failures there are reported by exception, not by
        /// returning FAILURE.
        /// </summary>
        public const int SUCCESS = 0;
        public const int FAILURE = -1;
        public const char NULL_CHAR = '\0';
        public const string CLONE_DATA = "/Clone Data/";
        public const string CLONE = "/Clone";

        public const string TICKER_FILE_NAME = "ticker.xml";
        /// <summary>
        /// Returns the same text as TICKER_FILE_NAME, so callers may use either the constant or the
        /// property.
        /// </summary>
        public static string File_TickerXML
        {

            get
            {
                return TICKER_FILE_NAME;
            }
        }
        public static string File_TickerListofFiles
        {
            get
            {
                return "TickerFilesList.txt";
            }
        }
        public static string File_TickerConfiguration
        {
            get
            {
                return "TickerConfig.xml";
            }
        }
        public static string File_WeatherBugAPI_Icon
        {
            get
            {
                return "weatherbug_T.png";
            }
        }
        public static string File_WUndergroundAPI_Icon
        {
            get
            {
                return "wuLogoUrl_T.png";
            }
        }

        public static string File_AccuWeatherAPI_Icon
        {
            get
            {
                return "AWC_logo_vector_T.png";
            }
        }

        /// <summary>
        /// Process-wide flag set by TVConfig.SaveIPG: true only when the service provider resolves
        /// to ROVI, which LYNKCLOUD also maps to.
        /// </summary>
        public static bool IPGFlag
        {
            get
            {
                return ipgFlag;
            }
            set
            {
                ipgFlag = value;
            }
        }
        //rovi provider

        private static bool ipgFlag = false;

        //others provider

        private static bool providerOthers = false;

        /// <summary>
        /// Set by SaveIPG: true only for a provider name other than ROVI or LYNKCLOUD. Both flags
        /// stay false for GUST-TEK, which SaveIPG uses when the XML has no ServiceProvider row.
        /// </summary>
        public static bool ProviderOthers
        {
            get
            {
                return providerOthers;
            }
            set
            {
                providerOthers = value;
            }
        }
        public const string FADAT = "/FADAT";
        public const string NEW_FADAT = "/NEW_FADAT";
        public const string SEC_PWD_FILE = "/SecurityPassword.dat";
        public const string CableModemStatusFile = "/CableModemStatus";

        public const int MAX_BMP_SIZE = 1555268;
        public const string AIRTEL = "SES 7/SES 9 108.2E";
        public const int SAT_AIRTEL = 61;
        public const string swModelForMST9AUSCB = "T-MST9AUSCB";
        public const string swModelForMST9AUSCP = "T-MST9AUSCP";
        public const string swModelForMST10PAUSCB = "T-MST10PAUSCB";
        public const string swModelForMST10PAUSCP = "T-MST10PAUSCP";
        public const string swModelForMST10PDEUCB = "T-MST10PDEUCB";
        public const string swModelForNVTE4AUSCB = "T-NVTE4AUSCB";
        public const string swModelForNVTF6AKUCB = "T-NVTF6AKUCB";
        public const string swModelForMST12AKUCB = "T-MST12AKUCB";
        public const string swModelForNT14LAKUCB = "T-NT14LAKUCB";
        public const string swModelForNT14LAKUCP = "T-NT14LAKUCP";
        public const string swModelForMST14AKUCB = "T-MST14AKUCB";

    }

    /// <summary>
    /// TV Config
    /// </summary>
    public class TVConfig
    {
        /// <summary>
        /// Table name and provider values that SaveIPG matches in the source XML. The name read
        /// from the row is compared exactly, without case folding.
        /// </summary>
        string strServProvider = "ServiceProvider";
        string strRovi = "ROVI";
        string strLynkCloud = "LYNKCLOUD";
        string strGustek = "GUST-TEK";
        string strOthers = "OTHERS";
        /// <summary>
        /// Region strings that select the ATSC parser in getBinParserInstance; they match the
        /// ConstValues.Region names used by Init.
        /// </summary>
        string strUS = "US";
        string strUSA = "USA";
        string strKor = "KOR";
        /// <summary>
        /// Subfolder name that CheckInputFolder appends to the single folder it finds.
        /// </summary>
        string strClone = "Clone";

        /// <summary>
        /// Parser cached per TVConfig object. getBinParserInstance creates it on first use and
        /// returns that same object afterwards, even if the region in StaticMembers has since
        /// changed.
        /// </summary>
        private HotelBackendTool.BLL.Parser.Channel.ParseBinaryFile instanceBinary = null;

        public TVConfig()
        {

        }

        /// <summary>
        /// Copies model and region into StaticMembers and derives panel and short model name from
        /// the model string. It sets modelType to ATSC for US, USA or KOR and to DVB otherwise,
        /// then loads model configuration, reads the hospitality menu and rebuilds the region list.
        /// </summary>
        private static void Init(string model, string region)
        {
            StaticMembers.ModelName = model;
            StaticMembers.TVModelName = model;
            StaticMembers.Region = region;
            StaticMembers.m_sRegion = region;
            StaticMembers.m_Panel = Utils.Utils.GetPanel(model);
            StaticMembers.m_extractedModel = Utils.Utils.getSModel(model);
            if (StaticMembers.Region.CompareTo(ConstValues.Region.US.ToString()) == 0 || StaticMembers.Region.CompareTo(ConstValues.Region.USA.ToString()) == 0 ||
               StaticMembers.Region.CompareTo(ConstValues.Region.KOR.ToString()) == 0)
                StaticMembers.modelType = "ATSC";
            else
                StaticMembers.modelType = "DVB";
            string ExecutablePath = null;
            Utils.FileUtils.getPathLocation(ref ExecutablePath);
            // UpdateModelConfig is given StaticMembers.Year, so callers must set Year before Init.
            // The path it returns is the one the hospitality menu XML is read from.
            var pathIn = BLL.Parser.TVConfig.ModelDataParser.UpdateModelConfig(ExecutablePath, StaticMembers.Year);
            BLL.Parser.Hospitality.HospitalityMenuParser.hospitalityMenuParser.ReadXMLConfigHospitality(pathIn);

            FillRegionList();
        }

        /// <summary>
        /// Rebuilds RegionList with one entry per distinct Region in ModelList; for example, models
        /// in US, EU and US give two entries. If RegionList is null nothing happens, and if only
        /// ModelList is null the list is left empty.
        /// </summary>
        private static void FillRegionList()
        {
            var ModelList = StaticMembers.tvMasterInfo.ModelList;
            var RegionList = StaticMembers.tvMasterInfo.RegionList;
            if (RegionList != null) RegionList.Clear();

            if (ModelList != null && RegionList != null)
            {
                List<string> distinctRegions = ModelList.Select(modelInfo => modelInfo.Region).ToList();
                distinctRegions = distinctRegions.Distinct().ToList();
                RegionList.AddRange(distinctRegions.Select(region => new Entity.TVMasterInfo.RegionInfo { Region = region }));
            }
        }

        /// <summary>
        /// Bin-folder variant of Init. After the base Init it loads factory.bin and the FADAT file
        /// from sBinPath, storing the FADAT entities in StaticMembers, and only then runs the three
        /// hospitality menu steps in the order shown.
        /// </summary>
        private static void Init(string model, string region, string sBinPath)
        {
            Init(model, region);
            //load factory.bin
            BLL.Parser.Hospitality.FactoryBinParser.LoadFactoryBin(sBinPath);

            //load FADAT.bin file and get FADATEntity list
            StaticMembers.fADATEntity = BLL.Parser.Hospitality.FactoryBinParser.Load_FADATFile_2011(sBinPath);

            //set FADAT values to xml 
            HotelBackendTool.BLL.Parser.Hospitality.HospitalityMenuParser hospitalityParser = new HotelBackendTool.BLL.Parser.Hospitality.HospitalityMenuParser();
            hospitalityParser.CheckForX9Values();
            hospitalityParser.FillHotelMenuValues();
            hospitalityParser.CheckValidFADATValuesNew();
        }

        #region xml2bin
        /**
        * @breif      This function converts XML to bin.
        * @param[in]  xmlPath - Input path of the XML File.
        * @param[in]  binPath - Output path of the Directory which would be having the bin files.
        * @ingroup    ChannelConversion
        *
        * @return     void.
        */
        public void GenerateBinFromXml(string xmlPath, String binPath)
        {
            // A missing XML file, or a null deserialised configuration, makes the method return
            // without writing anything or raising an error.
            try
            {
                if (File.Exists(xmlPath))
                {
                    StaticMembers.ClonePath = binPath;
                    Entity.TVConfig.Configuration hotelDataSet = BLL.Parser.Channel.ParseBinaryFile.GetDeserialInfo(xmlPath);

                    if (hotelDataSet != null)
                    {
                        if (hotelDataSet.SSDAT != null && hotelDataSet.SSDAT != string.Empty)
                        {
                            // Keeps the SSDAT path up to its last '/', so a/b/SSDAT becomes a/b. A
                            // value without any '/' makes Substring throw, which is reported as
                            // ER_UNKNOWN.
                            StaticMembers.SSDATPath = hotelDataSet.SSDAT.Substring(0, hotelDataSet.SSDAT.LastIndexOf("/"));
                        }
                        // Init receives the model name and region currently held in StaticMembers,
                        // not values taken from this method's arguments.
                        Init(StaticMembers.TVModelName, StaticMembers.Region);
                        // Parser calls run in this order: per-year channel dictionary, then
                        // default PTC frequencies, then generation from the deserialised
                        // configuration.
                        instanceBinary = getBinParserInstance();
                        instanceBinary.PopulateChannelDictAsPeryear();
                        instanceBinary.Load_DafaultPTCFreq();
                        instanceBinary.GenerateBinFromXml(hotelDataSet, xmlPath, binPath);
                    }
                }
            }
            catch (TVAppException ex)
            {
                // Known errors keep their error code; any other exception becomes ER_UNKNOWN.
                throw new TVAppException(ex.ErrorCode);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_UNKNOWN);
            }

        }

        #endregion

        #region binary2xml
        /**
        * @breif      This function converts bin to XML.
        * @param[in]  binPath - Input path of the Directory of bin files.
        * @param[in]  xmlPath - Output path of the XML file.
        * @ingroup    ChannelConversion
        *
        * @return     void.
        */
        public void GenerateXMLFromBin(String sBinPath, string xmlPath)
        {
            try
            {
                string sModel = string.Empty;
                string strYear = string.Empty;
                string sFAModel = string.Empty;

                // A missing bin folder is ignored: nothing is read and no exception is raised.
                if (Directory.Exists(sBinPath))
                {

                    // Reads panel, region, extracted model and factory model name from the bin
                    // folder straight into StaticMembers fields and sFAModel.
                    BLL.Parser.Hospitality.FactoryBinParser.GetModel_2012(out StaticMembers.m_sPanel, out StaticMembers.m_sRegion, out StaticMembers.m_extractedModel, out sFAModel,sBinPath);
                    String ExecutablePath = null;
                    HotelBackendTool.BLL.Utils.FileUtils.getPathLocation(ref ExecutablePath);
                    // Maps panel, model, region and factory model to a year and a display model
                    // name. An empty model name means no match and ends the conversion with
                    // ER_TV_MODEL.
                    Parser.TVConfig.ModelDataParser.GetDisplayTVModelInfo(StaticMembers.m_sPanel, StaticMembers.m_extractedModel, StaticMembers.m_sRegion, sFAModel, ref strYear, ref sModel);
                    // Year is stored before Init because Init hands StaticMembers.Year to the
                    // model configuration loader.
                    StaticMembers.Year = strYear;
                    if (sModel == string.Empty)
                    {
                        throw new TVAppException(ErrorCodes.ER_TV_MODEL);
                    }
                    Init(sModel, StaticMembers.m_sRegion, sBinPath);
                    instanceBinary = getBinParserInstance();
                    instanceBinary.PopulateChannelDictAsPeryear();
                    instanceBinary.Load_DafaultPTCFreq();
                    // The channel map is only parsed when the channel files load; the XML is
                    // written either way.
                    if (instanceBinary.Load_Channel_Files(sBinPath))
                    {
                        instanceBinary.OnLoadChannelMapBin(StaticMembers.modelType);
                    }
                    instanceBinary.GenerateXMLFromBin(xmlPath, sBinPath);
                }
            }
           
            catch (TVAppException ex)
            {
                throw new TVAppException(ex.ErrorCode);
            }
            catch (Exception)
            {
                // Any unexpected exception in this conversion is reported as ER_BINARY_DATA rather
                // than ER_UNKNOWN.
                throw new TVAppException(ErrorCodes.ER_BINARY_DATA);
            }
        }
        #endregion

        #region TVClone
        /**
* @breif      This function converts TVClone to Binary.
* @param[in]  binPath - Output path of the Directory which would be having the bin files.
* @param[in]  TVClone Path - Input path of the TVCLone.
* @ingroup    ChannelConversion
*
* @return     void.
*/
        public static int GenerateTVClone(string inputClonePath, string outputPath, string groupID, string versionID, string strAllData)
        {
            // Both folders must exist before merging. When both are missing the error is
            // ER_CLONE_FOLDER_DOES_NOT_EXIST; ER_DEST_NOT_EXIST is raised only when the input
            // exists but the output does not.
            Formatter.Generate generate = new Formatter.Generate();
            if (Directory.Exists(inputClonePath) && Directory.Exists(outputPath))
            {
                 generate.MergeClonefilestoTV(inputClonePath, outputPath,groupID,versionID, strAllData);
            }
            else
            {
                throw new TVAppException(Directory.Exists(inputClonePath) ? ErrorCodes.ER_DEST_NOT_EXIST : ErrorCodes.ER_CLONE_FOLDER_DOES_NOT_EXIST);
            }
            // Returns SUCCESS whenever no exception is thrown; failure is never signalled through
            // the return value.
            return ConstValues.SUCCESS;
        }
        #endregion

        /// <summary>
        /// Saves the ipg.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="model">The model.</param>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        /// <returns>Returns  the status</returns>
        public Int32 SaveIPG(string year, string model, string source, string destination ,string ipg_type)
        {

            // Resolves the provider from the first row of the ServiceProvider table. ROVI or
            // LYNKCLOUD give ROVI, any other name gives OTHERS, and a missing table or no rows
            // gives GUST-TEK; the result sets the two process-wide provider flags. There is no
            // catch, so errors propagate, and the finally block disposes the DataSet on every
            // path.
            string provider = string.Empty;
            DataSet dsprovide = new DataSet();


            try
            {
                if (File.Exists(source))
                {
                    // DTD processing is ignored and no XmlResolver is set, so the reader does not
                    // fetch external DTDs or entities while the DataSet loads.
                    using (XmlReader reader = XmlReader.Create(source, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                    {
                        dsprovide.ReadXml(reader);
                    }


                    if (dsprovide.Tables[strServProvider] != null && dsprovide.Tables[strServProvider].Rows.Count > 0 && dsprovide.Tables[strServProvider].Rows[0]["name"] != null)
                    {
                        if (dsprovide.Tables[strServProvider].Rows[0]["name"].ToString() == strRovi || dsprovide.Tables[strServProvider].Rows[0]["name"].ToString() == strLynkCloud)
                        {
                            provider = strRovi;
                        }
                        else
                        {
                            provider = strOthers;
                        }
                    }
                    else
                    {
                        provider = strGustek;
                    }

                    if (provider.ToUpper(CultureInfo.InvariantCulture).Trim() == strRovi)
                    {
                        ConstValues.IPGFlag = true;
                        ConstValues.ProviderOthers = false;

                    }
                    else if (provider.ToUpper(CultureInfo.InvariantCulture).Trim() == strGustek)
                    {
                        ConstValues.IPGFlag = false;
                        ConstValues.ProviderOthers = false;
                    }
                    else if (provider.ToUpper(CultureInfo.InvariantCulture).Trim() == strOthers)
                    {
                        ConstValues.IPGFlag = false;
                        ConstValues.ProviderOthers = true;
                    }
                    else
                    {
                        throw new TVAppException(ErrorCodes.ER_UNKNOWN);
                    }

                    string SWmodel = string.Empty;
                    string region = string.Empty;
                    string strYear = string.Empty;


					// Looks up the software model, region and year for the given model; these
					// values overwrite the shared StaticMembers fields.
					Parser.TVConfig.ModelDataParser.GetIPGModelInfo(model, ref SWmodel, ref region, ref strYear);
                    StaticMembers.Region = region;
                    StaticMembers.Year = strYear;
                    StaticMembers.ModelName = model.ToString();

                    StaticMembers.m_sRegion = region;
                    StaticMembers.swModel = SWmodel;
                    StaticMembers.IPGType = ipg_type;
                    // Called for its side effect of setting instanceBinary. The cast below expects
                    // an ATSCParser, which a fresh TVConfig gets when the region is US, USA or
                    // KOR.
                    getBinParserInstance();
                    return ((Parser.Channel.ATSCParser)instanceBinary).SaveIPG(source, destination);

                }
                else
                {
                    // A missing source file raises ER_File_DOES_NOT_EXIST.
                    throw new TVAppException(ErrorCodes.ER_File_DOES_NOT_EXIST);
                }
            }

            finally
            {
                dsprovide.Dispose();
                
            }

            return 0;

        }

        #region GEN TV FW

        /// <summary>
        /// Copies the firmware file named by the TV_FIRMWARE_FILE_NAME app setting from sourcePath
        /// into destPath, overwriting any existing copy. A missing setting and a missing source
        /// folder both raise ER_FW_FILE_NAME_NOT_FOUND, and a missing file raises
        /// ER_File_DOES_NOT_EXIST. A missing destination folder returns false without an exception.
        /// </summary>
        public static bool GenerateTVFirmWare(String sourcePath, string destPath)
        {
            string tvFWFileName = Utils.FileUtils.GetTVFWFileName();
            if (string.IsNullOrEmpty(tvFWFileName))
            {
                throw new TVAppException(ErrorCodes.ER_FW_FILE_NAME_NOT_FOUND);
            }

            if (!Directory.Exists(sourcePath))
            {
                throw new TVAppException(ErrorCodes.ER_FW_FILE_NAME_NOT_FOUND);
            }
            string tvFWPath = sourcePath + Path.DirectorySeparatorChar 
                + tvFWFileName;
            if (!File.Exists(tvFWPath))
            {
                throw new TVAppException(ErrorCodes.ER_File_DOES_NOT_EXIST);
            }
            if (Directory.Exists(destPath))
            {
                File.Copy(tvFWPath, destPath + Path.DirectorySeparatorChar
                    + tvFWFileName, true);
                return true;
            }
            return false;
        }

        #endregion

        #region GenerateTVProperties

        /// <summary>
        /// Writes a properties file for the given region, series, model and software name to
        /// outFilePath; TVPropertiesParser does all the work.
        /// </summary>
        public static void GenerateTVProperties(string region, string series, string model, string swName, string outFilePath)
        {
            Parser.TVConfig.TVPropertiesParser tVPropertiesParser = new Parser.TVConfig.TVPropertiesParser(region, series, model, swName, outFilePath);
            tVPropertiesParser.GeneratePropFile();
        }

        #endregion

        #region Get the Parser Instance

        /// <summary>
        /// Gets the parser instance.
        /// </summary>
        /// <returns>The Parsed Instance</returns>
        private BLL.Parser.Channel.ParseBinaryFile getBinParserInstance()
        {
            // Chooses ATSC for US, USA and KOR, matching the modelType rule in Init, and DVB for
            // every other region. An already cached parser is returned unchanged.
            if (StaticMembers.Region.CompareTo(strUS) == 0 || StaticMembers.Region.CompareTo(strUSA) == 0
               || StaticMembers.Region.CompareTo(strKor) == 0)
            {
                if (instanceBinary == null)
                {
                    instanceBinary = new BLL.Parser.Channel.ATSCParser();
                }
            }
            else
            {
                if (instanceBinary == null)
                {
                    instanceBinary = new BLL.Parser.Channel.DVBParser();
                }
            }
            return instanceBinary;
        }

        #endregion

        #region Check Input specified path

        /// <summary>
        /// Expects sInputPath to contain exactly one subfolder and returns that subfolder joined
        /// with Clone; for example, folder in with subfolder TV1 gives in/TV1/Clone. More than one
        /// subfolder raises ER_BINARY_DATA. With none, indexing the empty array throws and this is
        /// reported as ER_ARGUMENTS. A missing input folder returns an empty string.
        /// </summary>
        public string CheckInputFolder(string sInputPath)
        {
            string sPath = string.Empty;
            try
            {
                if (Directory.Exists(sInputPath))
                {
                    String[] allFolders;
                    allFolders = Directory.GetDirectories(sInputPath);

                    int count = allFolders.Count();
                    if (count > 1)
                    {
                        throw new TVAppException(ErrorCodes.ER_BINARY_DATA);
                    }
                    sPath = Path.Combine(allFolders[0].ToString(), strClone);

                }
                return sPath;
            }
            catch (TVAppException ex)
            {
                throw new TVAppException(ex.ErrorCode);
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_ARGUMENTS);
            }
        }
        #endregion


        #region GEN TV FW

        /// <summary>
        /// Delegates to Formatter.Generate and returns true whenever that call does not throw.
        /// </summary>
        public static bool PropertiesTVFirmWare(string swName, string destPath)
        {
            Formatter.Generate.PropertiesTVFirmWareTV(swName, destPath);

            return true;
        }

        #endregion


    }
}
