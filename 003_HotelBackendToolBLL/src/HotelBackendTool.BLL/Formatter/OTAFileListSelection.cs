/*
 * Uses the shared StaticMembers.numberofOTAFile count to choose which carousel module files to
 * delete from an install folder and which stream-info XML name to store in
 * StaticMembers.OTAConfigurationFile. Counts other than 1, 2 or 3 delete nothing and leave the
 * stored name as it was. It also copies a single file into the install folder and clears its
 * read-only flag. Folder and file names are joined by plain concatenation, so folder arguments
 * must end with a separator.
 */
using System.IO;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.Entity;
using HotelBackendTool.BLL.Exceptions;

namespace HotelBackendTool.BLL.Formatter
{
    class OTAFileListSelection
    {

       //Lists of SingleFileOTA.
        public static string[] SingleFileOTA =
        {
                "carouseldata_module_1.dat",
        };
       //Lists of TwoFileOTA.
        public static string[] TwoFileOTA =
        {
                "carouseldata_module_1.dat",
                "carouseldata_module_2.dat",
        };
       //Lists of  ThreeFileOTA.
        public static string[] ThreeFileOTA =
        {
                "carouseldata_module_1.dat",
                "carouseldata_module_2.dat",
                "carouseldata_module_3.dat",
        };

       //Seleting Delete OTA file to be deleled based on numOFFfileOta
        public static void DeleteOTAFile(string installedPath)
        {
            int numberofOTAFile = StaticMembers.numberofOTAFile;

            // Each list is a prefix of the next, so a count of 3 removes modules 1 to 3 and a
            // count of 1 removes only module 1.
            if (numberofOTAFile == 1)
            {
                RemoveFilesFromInstalledDirectory(installedPath, SingleFileOTA);
            }
            else if (numberofOTAFile == 2)
            {
                RemoveFilesFromInstalledDirectory(installedPath, TwoFileOTA);
            }
            else if (numberofOTAFile == 3)
            {
                RemoveFilesFromInstalledDirectory(installedPath, ThreeFileOTA);
            }
        
        }


        /// <summary>
        /// Names missing from the folder are skipped without error.
        /// </summary>
        private static void RemoveFilesFromInstalledDirectory(string path, string[] file)
        {
            FileInfo objDlt;
            foreach (string ld in file)
            {
                if (File.Exists(path + ld))
                {
                    objDlt = new FileInfo(path + ld);
                    // File.Delete refuses a read-only file, so the flag is cleared first.
                    if (objDlt.IsReadOnly == true)
                    {
                        objDlt.IsReadOnly = false;
                    }
                    File.Delete(path + ld);
                }
            }
        }

       //Seleting copy OTA file 
         public static void CopyOTAFile(string srcPath, string installedPath, string file)
        {           
                CopyFilesInstalledDirectory(srcPath, installedPath, file);                       
        }
       
        private static void CopyFilesInstalledDirectory(string path, string targetPath, string file)
         {
            FileInfo objDlt;
                    // A missing source is skipped silently; an existing target is overwritten
                    // because of the true argument.
                    if (File.Exists(path + file))
                     {
                        File.Copy(path + file, targetPath + file, true);
                        objDlt = new FileInfo(targetPath + file);
                        // A read-only flag carried over by the copy is cleared so that later
                        // overwrites or deletions in this folder succeed.
                        if (objDlt.IsReadOnly == true)
                         {
                            objDlt.IsReadOnly = false;
                        }
                    }
                
         }


        /*Setting configuration file value based on number of OTA files*/
        public static void setCongigurationFile()
        {
            int numberofOTAFile = StaticMembers.numberofOTAFile;
            // For example, a count of 2 stores StreamInfo_Binary_two_file_support.xml.
            if (numberofOTAFile == 1)
            {
                StaticMembers.OTAConfigurationFile = "StreamInfo_Binary_one_file_support.xml";
            }
            else if (numberofOTAFile == 2)
            {
                StaticMembers.OTAConfigurationFile = "StreamInfo_Binary_two_file_support.xml";
            }
            else if (numberofOTAFile == 3)
            {
                StaticMembers.OTAConfigurationFile = "StreamInfo_Binary_three_file_support.xml";
            }

        }
    }
}
