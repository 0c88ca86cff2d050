using System.Linq;
using System.ComponentModel;

namespace HotelBackendTool.BLL
{
    /// <summary>
    /// Error numbers reported by the tool, roughly grouped by hundreds. Every member has an
    /// explicit value, so reordering members does not change any number. Two members given the same
    /// number would compile and compare equal, so pick an unused number when adding one. Each
    /// Description holds the message text for its code.
    /// </summary>
    public enum ErrorCodes
    {

        /// <summary>
        /// No error
        /// </summary>
        [Description("None.")]
        NONE = 0000,

        /// <summary>
        /// Something went wrong.
        /// </summary>
        [Description("Unknown error.")]
        ER_UNKNOWN = 100,


        /// <summary>
        /// Input XML File could not be parsed due an error in its structure or information.
        /// </summary>
        [Description("Error Number 101 : Input XML File could not be parsed due an error in its structure or information.")]
        ER_XML_PARSER = 101,

        /// <summary>
        /// Error when parsing binary data from TV Configuration.
        /// </summary>
        [Description("Error Number 102 : Error when parsing binary data from TV Configuration.")]
        ER_BINARY_DATA = 102,

        /// <summary>
        /// The indicated TV Model does not exist.
        /// </summary>
        [Description("Error Number 103 : The indicated TV Model does not exist.")]
        ER_TV_MODEL = 103,

        /// <summary>
        /// Incorrect input. The input folder does not exist or does not contain valid files.
        /// </summary>
        [Description("Error Number 104 : Incorrect input:The input folder does not exist or does not contain valid files.")]
        ER_INPUT_FOLDER = 104,

        /// <summary>
        /// Incorrect output. The Tool cannot generate the output of the command (XML file or Binary files).
        /// </summary>
        [Description("Error Number 105 : Incorrect output. The Tool cannot generate the output of the command (XML file or Binary files).")]
        ER_OUTPUT_FOLDER = 105,

        /// <summary>
        /// Error in arguments entered in the command line. Wrong number of arguments or at least one of them is not correct.
        /// </summary>
        [Description("Error Number 106 : Error in arguments entered in the command line. Wrong number of arguments or at least one of them is not correct.")]
        ER_ARGUMENTS = 106,

        /// <summary>
        /// File Operation: Write Failed in map-AirD
        /// </summary>
        [Description("File Operation: Write Failed in map-AirD.")]
        ER_WRITE_FAILED_MAP_AIRD = 107,

        /// <summary>
        /// Transponder information not found for Satellite channel. Save Failed!!
        /// </summary>
        [Description("Transponder information not found for Satellite channel. Save Failed!!.")]
        ER_TRANSPONDER_INFO_NOT_FOUND = 108,

        /// <summary>
        /// File Read Failed : 'map-AirA'
        /// </summary>
        [Description("File Read Failed : 'map-AirA'.")]
        ER_FILE_READ_FAILED_MAP_AIRA = 109,

        /// <summary>
        /// File Read Failed : 'map-CableA'
        /// </summary>
        [Description("File Read Failed : 'map-CableA'.")]
        ER_FILE_READ_FAILED_MAP_CABLEA = 110,

        /// <summary>
        /// File Read Failed : 'map-AirD'
        /// </summary>
        [Description("File Read Failed : 'map-AirD'.")]
        ER_FILE_READ_FAILED_MAP_AIRD = 111,

        /// <summary>
        /// File Read Failed : 'map-CableD'
        /// </summary>
        [Description("File Read Failed : 'map-CableD'.")]
        ER_FILE_READ_FAILED_MAP_CABLED = 112,

        /// <summary>
        /// File Read Failed : 'map-AirE'
        /// </summary>
        [Description(" File Read Failed : 'map-AirE'.")]
        ER_FILE_READ_FAILED_MAP_AIRE = 113,

        /// <summary>
        /// File Read Failed : 'map-CableE'
        /// </summary>
        [Description("File Read Failed : 'map-CableE'.")]
        ER_FILE_READ_FAILED_MAP_CABLEE = 114,

        /// <summary>
        /// FIle Read Failed : 'SatDataBase.dat'
        /// </summary>
        [Description("File Read Failed : 'SatDataBase.dat'")]
        ER_FILE_READ_FAILED_SATDATABASE = 115,

        /// <summary>
        /// File Read Failed : 'TransponderDataBase.dat'
        /// </summary>
        [Description("File Read Failed : 'TransponderDataBase.dat'")]
        ER_FILE_READ_FAILED_TransponderDataBase = 116,

        /// <summary>
        /// File Read Failed : 'UserTransponderDataBase.dat'
        /// </summary>
        [Description("File Read Failed : 'UserTransponderDataBase.dat'")]
        ER_FILE_READ_FAILED_UserTransponderDataBase = 117,

        /// <summary>
        /// File Read Failed : 'ServiceProviders'
        /// </summary>
        [Description("File Read Failed : 'ServiceProviders'")]
        ER_FILE_READ_FAILED_ServiceProviders = 118,

        /// <summary>
        /// File Read Failed : 'map-SateD'
        /// </summary>
        [Description("File Read Failed : 'map-SateD'")]
        ER_FILE_READ_FAILED_map_SateD = 119,

        /// <summary>
        /// File Write Failed : 'HotelCh'
        /// </summary>
        [Description("File Write Failed : 'HotelCh'")]
        ER_FILE_WRITE_FAILED_HotelCh = 120,

        /// <summary>
        /// File Write Failed : 'map-AirA'
        /// </summary>
        [Description("File Write Failed : 'map-AirA'")]
        ER_FILE_WRITE_FAILED_map_AirA = 121,

        /// <summary>
        /// File Write Failed : 'map-CableA'
        /// </summary>
        [Description("File Write Failed : 'map-CableA'")]
        ER_FILE_WRITE_FAILED_map_CableA = 122,

        /// <summary>
        /// File Write Failed : 'map-AirD'
        /// </summary>
        [Description("File Write Failed : 'map-AirD'")]
        ER_FILE_WRITE_FAILED_map_AirD = 128,

        /// <summary>
        /// File Write Failed : 'map-CableD'
        /// </summary>
        [Description("File Write Failed : 'map-CableD'")]
        ER_FILE_WRITE_FAILED_map_CableD = 123,

        /// <summary>
        /// File Write Failed : 'map-AirE'
        /// </summary>
        [Description("File Write Failed : 'map-AirE'")]
        ER_FILE_WRITE_FAILED_map_AirE = 124,

        /// <summary>
        /// File Write Failed : 'map-CableE'
        /// </summary>
        [Description("File Write Failed : 'map-CableE'")]
        ER_FILE_WRITE_FAILED_map_CableE = 125,

        /// <summary>
        /// File Write Failed : 'map-SateD'
        /// </summary>
        [Description("File Write Failed : 'map-SateD'")]
        ER_FILE_WRITE_FAILED_map_SateD = 126,

        /// <summary>
        /// File Write Failed : 'ProductCloneInfo'
        /// </summary>
        [Description("File Write Failed : 'ProductCloneInfo'")]
        ER_FILE_WRITE_FAILED_ProductCloneInfo = 127,

        /// <summary>
        /// File Read Failed : 'ProductID'
        /// </summary>
        [Description("File Write Failed : 'ProductID'")]
        ER_FILE_READ_FAILED_ProductID = 129,

        // Extended for Public and Room type channel
        /// <summary>
        /// File Read Failed : 'map-AirD_Public'
        /// </summary>
        [Description("File Read Failed : 'map-AirD_Public'")]
        ER_FILE_READ_FAILED_AirD_Public = 130,

        /// <summary>
        /// File Read Failed : 'map-CableD_Public'
        /// </summary>
        [Description("File Read Failed : 'map-CableD_Public'")]
        ER_FILE_READ_FAILED_MAP_CableD_Public = 131,

        /// <summary>
        /// File Read Failed : 'map-AirA_Public'
        /// </summary>
        [Description("File Read Failed : 'map-AirA_Public'")]
        ER_FILE_READ_FAILED_MAP_AirA_Public = 132,

        /// <summary>
        /// File Read Failed : 'map-CableA_Public'
        /// </summary>
        [Description("File Read Failed : 'map-CableA_Public'")]
        ER_FILE_READ_FAILED_MAP_CableA_Public = 133,

        /// <summary>
        /// File Read Failed :  'map-AirD_Roomtype3'
        /// </summary>
        [Description("File Read Failed :  'map-AirD_Roomtype3'")]
        ER_FILE_READ_FAILED_MAP_AirD_Roomtype3 = 134,

        /// <summary>
        /// File Read Failed :  'map-CableD_Roomtype3'
        /// </summary>
        [Description("File Read Failed :  'map-CableD_Roomtype3'")]
        ER_FILE_READ_FAILED_MAP_CableD_Roomtype3 = 135,

        /// <summary>
        /// File Read Failed :  'map-AirA_Roomtype3'
        /// </summary>
        [Description("File Read Failed :  'map-AirA_Roomtype3'")]
        ER_FILE_READ_FAILED_MAP_AirA_Roomtype3 = 136,

        /// <summary>
        /// File Read Failed :  'map-CableA_Roomtype3'
        /// </summary>
        [Description("File Read Failed :  'map-CableA_Roomtype3'")]
        ER_FILE_READ_FAILED_MAP_CableA_Roomtype3 = 137,

        /// <summary>
        /// File Read Failed :  'map-AirE'
        /// </summary>
        [Description("File Read Failed :  'map-AirE'")]
        ER_FILE_READ_FAILED_map_AirE = 138,

        /// <summary>
        /// Destination does not exist
        /// </summary>
        [Description("Destination does not exist")]
        ER_DEST_NOT_EXIST = 139,

        /// <summary>
        /// Input file does not exist
        /// </summary>
        [Description("Input file does not exist")]
        ER_File_DOES_NOT_EXIST = 140,

        /// <summary>
        /// Clone file location does not exist
        /// </summary>
        [Description("Clone file location doesn't exist. Please check the path.")]
        ER_CLONE_FOLDER_DOES_NOT_EXIST = 141,

        /// <summary>
        /// Clone files not found
        /// </summary>
        [Description("Clone files not found!")]
        ER_CLONE_FILE_DOES_NOT_EXIST = 142,

        /// <summary>
        /// Clone file size is more than 1.55MB.
        /// </summary>
        [Description("Clone files Size is more than 1.55MB!")]
        ER_CLONE_FILE_SIZE_EXCEEDED = 143,

        /// <summary>
        /// File not found.
        /// </summary>
        [Description("File not found.")]
        ER_INPUT_FILE_NOT_FOUND = 200,

        /// <summary>
        /// Error : FADAT file not found.
        /// </summary>
        [Description("FADAT file not found at given folder.")]
        ER_INPUT_FADAT_NOT_FOUND = 201,

        /// <summary>
        /// Error : Source clone folder not found.
        /// </summary>
        [Description("Can not find source clone folder, Please load again.")]
        ER_CLONE_FOLDER_NOT_FOUND = 202,

        /// <summary>
        /// Error : Selected Clone file does not exists.
        /// </summary>
        [Description("Please select valid clone file.")]
        ER_INVALID_CLONE_FILE = 203,

        /// <summary>
        /// Error : File name not found in config file
        /// </summary>
        [Description("TV Firmware file name not found in app.config")]
        ER_FW_FILE_NAME_NOT_FOUND = 204,

        /// <summary>
        /// Error : FW folder not found
        /// </summary>
        [Description("TV Firmware folder not exist.")]
        ER_FW_FOLDER_NOT_FOUND = 205,

        /// <summary>
        /// Factory Data is not valid.
        /// </summary>
        [Description("Factory Data is not valid.")]
        ER_INPUT_FADAT_NOT_VALID = 301,

        /// <summary>
        /// File data not valid.
        /// </summary>
        [Description("Error: File data is not valid.")]
        ER_DATA_FILE_NOT_VALID = 302,

        /// <summary>
        /// File size is more than 30 MB.
        /// </summary>
        [Description("Clone file size is more than 30 MB, Please change the data & create again.")]
        ER_CLONE_FILE_SIZE_GR_30_MB = 303,

        /// <summary>
        /// File ModelName not found in Config.
        /// </summary>
        [Description("Following error occured in HospitalityMenuParser class :ReadXMLConfigHospitality() method: ModelName not found.")]
        ER_HOTEL_MENU_MODEL_NAME_NOT_FOUND = 304,

        /// <summary>
        /// File XMLFile not found in Config.
        /// </summary>
        [Description("Following error occured in HospitalityMenuParser class :ReadXMLConfigHospitality() method: XMLFile not found.")]
        ER_HOTEL_MENU_FILE_NOT_FOUND = 305,

        /// <summary>
        /// File satellite file is not valid.
        /// </summary>
        [Description("Error: SatelliteDB.dat file is not valid.")]
        ER_SAT_FILE_NOT_VALID = 306,

        /// <summary>
        /// Transponder database file is not valid.
        /// </summary>
        [Description("Error: TransponderDataBase.dat file is not valid.")]
        ER_TRANSPONDER_FILE_NOT_VALID = 307,

        /// <summary>
        /// Short description on file system missing.
        /// </summary>
        [Description("System files missing :: OTASubdescriptor_Clonefile")]
        ER_SYS_FILE_MISS_OTA_CLONE_FILE = 350,

        /// <summary>
        /// Short description on no clone files to merge.
        /// </summary>
        [Description("Application finds no clone files to be merged")]
        ER_NO_CLONE_FILE_TO_MERGE = 351,

        /// <summary>
        /// Clone file compression failed.
        /// </summary>
        [Description("Compression of Clone files Failed")]
        ER_CLONE_COMPRESSION_FAILED = 352,

        /// <summary>
        /// Merged TV OTA Clone file missing
        /// </summary>
        [Description("File OTASubdescriptor_Clonefile missing in installation folder")]
        ER_OTA_CLONE_FILE_MISSING = 353,

        /// <summary>
        /// Merged TV OTA file read/write failure
        /// </summary>
        [Description("File OTASubdescriptor_Clonefile read/write issue in installation folder")]
        ER_OTA_RD_WR_ISSUE= 354,

        /// <summary>
        /// Wrong binary file browsed
        /// </summary>
        [Description("Please browse SIRCH Quavilor Stream.mpg. Application is not yet configured for other Seed streams")]
        ER_BROWSE_SIRCH_STREAM = 355,

        /// <summary>
        /// Merging failed
        /// </summary>
        [Description("Merging failed : Please check Seedstream")]
        ER_CLONE_MERGE_FAILED = 356,

        /// <summary>
        /// File Stream not Merged
        /// </summary>
        [Description("Some files are missing. Please check for clone and stream files")]
        ER_STREAM_FILE_MISSING = 357,

        /// <summary>
        /// TVSSU Missing
        /// </summary>
        [Description("TVSSU utitility missing")]
        ER_TV_SSU_UTIL_MISSING = 358,

        /// <summary>
        /// TVSSU Failed
        /// </summary>
        [Description("TVSSU utility failed! Check StreamInfo_Clone.xml or tvssu_237.exe in installation folder!")]
        ER_TV_SSU_UTIL_FAILED = 359,

        /// <summary>
        /// Some of the files are missing
        /// </summary>
        [Description("Some files are missing. Please check for clone and stream files")]
        ER_SOME_FILE_MISSING = 360,

        /// <summary>
        /// FP Modulator Missing
        /// </summary>
        [Description("Front Panel Modulator application is missing!")]
        ER_FRONT_PANEL_MODU_MISSING = 361,

        /// <summary>
        /// Unknown error in writting secure pwd file.
        /// </summary>
        [Description("Unknown error occured while writting secure pwd file.")]
        ER_WRITE_SECURE_PWD = 501,

        /// <summary>
        /// FADAT count is zero.
        /// </summary>
        [Description("FADAT not found count 0.")]
        ER_INPUT_FADAT_COUNT_ZERO = 502,

        /// <summary>
        /// Google weather API not responding
        /// </summary>
        [Description("Google weather API not responding.")]
        ER_GOOGLE_WEATHER_API_ERROR = 503,

        /// <summary>
        /// Weather Bug API not responding
        /// </summary>
        [Description("Weather Bug API not responding.")]
        ER_WEATHER_BUG_API_ERROR = 504,

        /// <summary>
        /// The message text gives the size limit, so keep it in step with the check that raises
        /// this code.
        /// </summary>
        [Description("The image size should not be greater than 20 KB..")]
        ER_IMAGE_SIZE_30KB_ERROR = 505,

        /// <summary>
        /// Codes 600 to 604 each name one required field that was empty or null, so the message
        /// tells the user which field to fill.
        /// </summary>
        [Description("The Year can not be empty or null.")]
        ER_YEAR_EMPTY_NULL = 600,

        [Description("The model can not be empty or null.")]
        ER_MODEL_EMPTY_NULL = 601,

        [Description("The region can not be empty or null.")]
        ER_REGION_EMPTY_NULL = 602,

        [Description("The series can not be empty or null.")]
        ER_SERIES_EMPTY_NULL = 603,

        [Description("The swmodel can not be empty or null.")]
        ER_SW_MODEL_EMPTY_NULL = 604,

        /// <summary>
        /// Shares its message with ER_NOT_VALID_COMMNAD, so the text alone does not tell the two
        /// codes apart.
        /// </summary>
        [Description("Not a valid command.")]
        ER_CMP_OPER_MISSING = 605,

        /// <summary>
        /// Same text as ER_CMP_OPER_MISSING; only the number distinguishes them.
        /// </summary>
        [Description("Not a valid command.")]
        ER_NOT_VALID_COMMNAD = 606,

        [Description("ModelInfo file not found.")]
        ER_MODEL_INFO_FILE_NOT_FOUND = 607,

        /// <summary>
        /// Raised for a missing output path, not for a path that cannot be written.
        /// </summary>
        [Description("Output file path empty or null")]
        ER_OUT_PATH_EMPTY_NULL = 608,

        [Description("ExtSourceInfo.xml file not found")]
        ER_EXT_SOURCE_FILE_NOT_FOUND = 609,

        /// <summary>
        /// Reported when the IPG server cannot be reached.
        /// </summary>
        [Description("IPG Server not accessible.")]
        ER_IPG_SERVER = 610,
        [Description("Satellite Name is not found in DB.")]
        ER_SATELLITE_NOT_FOUND = 611,

        [Description("IPChannels not found in DB.")]
        ER_FILE_READ_FAILED_MAP_IPCHANNEL = 612,

        [Description("Airtel Channels not found in DB.")]
        ER_FILE_READ_FAILED_MAP_AIRTELCHANNEL = 613,

        [Description("File Write Failed : 'map-AirtelD'")]
        ER_FILE_WRITE_FAILED_map_AirtelD = 614,

        /// <summary>
        /// Success in the 700 range is a separate value from NONE (0), so a check against NONE
        /// alone treats 700 as an error.
        /// </summary>
        [Description("Success.")]
        ERR_SUCCESS = 700,

        /// <summary>
        /// Codes 701 to 705 repeat their own number in the message text, as 101 to 106 do. If a
        /// value changes, its text must change with it.
        /// </summary>
        [Description("Error Number 701 : Wrong number of arguments entered in the command line.")]
        ERR_INVALID_ARGUMENT_LENGTH = 701,

        [Description("Error Number 702 : Error in the arguments.")]
        ERR_ARGUMENT_ERROR = 702,

        [Description("Error Number 703 : Unhandled exception.")]
        ERR_UNHANDLED_EXCEPTION = 703,

        /// <summary>
        /// Also covers an input folder that holds more than one folder, not only one that is
        /// absent.
        /// </summary>
        [Description("Error Number 704 : Incorrect input: the input folder does not exist or holds more than one folder.")]
        INVALID_INPUT_PATH = 704,

        [Description("Error Number 705 : Unknown component or operation in the command line.")]
        INVALID_OPERATION_PARAMETER = 705
    }

}
