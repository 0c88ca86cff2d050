/*
 * Helpers that read the app configuration, write the data-version file and locate the folder of
 * this library's assembly.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Linq;
using HotelBackendTool.Entity;


namespace HotelBackendTool.BLL.Utils
{
    internal class FileUtils
    {
        /// <summary>
        /// The exe configuration is opened once, when the class is first used, and only serves to
        /// check which keys exist.
        /// </summary>
        private static readonly Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        private static string fileOperationWriteFailedString = "File Operation: Write Failed in SIRCH_VERSION \n";
        private static string TV_FIRMWARE_FILE_NAME_STRING = "TV_FIRMWARE_FILE_NAME";
        private static int zeroInitialliation = 0;

        /// <summary>
        /// Gets the TV firm ware file name.
        /// </summary>
        /// <returns>returns sName</returns>
        public static string GetTVFWFileName()
        {
            // Stays null when the TV_FIRMWARE_FILE_NAME key is absent, which GenerateTVFirmWare
            // treats as an error.
            string sName = null;

            if (config.AppSettings.Settings.AllKeys.Contains(TV_FIRMWARE_FILE_NAME_STRING))
            {
                sName = ConfigurationManager.AppSettings[TV_FIRMWARE_FILE_NAME_STRING];

            }

            return sName;


        }

        /// <summary>
        /// Creates file in the specified path.
        /// </summary>
        /// <param name="sPath">The path to create Folder.</param>
        /// <returns> True if writing is done</returns>
        public static bool Create_VersionFile(string sPath)
        {
            // Overwrites sPath with StaticMembers.m_dataVersion as lowercase hex padded to four
            // digits, without a 0x prefix, so 10 becomes 000a. The writer is closed in the finally
            // block on every path.
            StreamWriter IPA_Output = null;
            try
            {
                IPA_Output = new StreamWriter(sPath, false);
                if (!IPA_Output.BaseStream.CanWrite)
                {
                    Console.WriteLine(fileOperationWriteFailedString);
                    return false;
                }

                string t = string.Format("{0,4:x4}", StaticMembers.m_dataVersion);
                IPA_Output.Write(t, zeroInitialliation, 4);
                return true;

            }
            finally
            {
                if (IPA_Output != null)
                {
                    IPA_Output.Close();
                    IPA_Output.Dispose();
                }


            }
        }


        ///<summary>
        ///This function gets the current path of the executable.
        ///<param name="executablePath">Executable Path</param>
        /// </summary>

        public static void getPathLocation(ref string ExecutablePath)
        {
            // Uses the first module of the executing assembly, so the result is the folder holding
            // this library's file, which TVConfig.Init passes to the model configuration loader.
            string filename = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[zeroInitialliation].FullyQualifiedName;

            ExecutablePath = System.IO.Path.GetDirectoryName(filename);

        }
    }
}
