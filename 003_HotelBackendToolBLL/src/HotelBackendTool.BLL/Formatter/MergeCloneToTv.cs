/*
 * Packs the files of the current clone folder into a zip archive and patches a copy of an OTA
 * subdescriptor template with that archive's length and CRC32. It then runs the external
 * tvssu_237.exe utility to build an output MPEG stream from a seed stream. MergeClonefilestoTV
 * runs the two public stages in order: MergeCloneFiles writes the SIRCH ID, the zip and the
 * descriptor, then checks the seed name, and GenerateStream runs the utility and deletes the
 * CloneGZip.zip and OTASubdescriptor files left in the install folder. Paths come from shared
 * StaticMembers values and from the MergeBinaryandClone singleton's SeedsPath. Failures are raised
 * as TVAppException carrying an ErrorCodes value.
 */
using System;
using System.Linq;
using System.IO;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.Entity;
using System.Diagnostics;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.BLL;

namespace HotelBackendTool.BLL.Formatter
{
    class MergeCloneToTv
    {
        /// <summary>
        /// Runs the whole merge interactively: bInit is false, so GenerateStream opens Explorer at
        /// the end, and SIRCH ID 0 is written. Both stages report failure by throwing
        /// TVAppException, so the constant true is reached only on success.
        /// </summary>
        public bool MergeClonefilestoTV()
        {
            bool bInit = false;
            string path = string.Empty;
            MergeBinaryandClone objmergeBinaryAndClone = MergeBinaryandClone.getInstance();
            FileUtils.getPathLocation(ref path);

            int sirchID = 0;

            // Later code appends file names straight onto this path, e.g. C:\Tool becomes C:\Tool\
            // and the utility is looked for as C:\Tool\tvssu_237.exe.
            path += "\\";
            MergeCloneToTv.MergeCloneFiles(bInit, path, objmergeBinaryAndClone, sirchID);

            MergeCloneToTv.GenerateStream(bInit, path, objmergeBinaryAndClone);
            return true;
        }

        /// <summary>
        /// The order is fixed: SIRCH_ID is written into the clone folder before it is zipped so
        /// that it lands in the archive, and the descriptor step needs the zip to exist.
        /// </summary>
        public static bool MergeCloneFiles(bool bBatchInit, string installPath, MergeBinaryandClone mergeBinaryAndClone, int iSirchID)
        {
            string mergePath = StaticMembers.currentCloneTvBinaryPath;

            WriteSirchToFile(iSirchID, mergePath);

            if (!GenerateCloneZip(installPath, mergeBinaryAndClone, mergePath))
                return false;

            if (!GenerateOTASubDescriptor(bBatchInit, installPath))
                return false;

            try
            {
                string seedPath= mergeBinaryAndClone.SeedsPath;
                // Keeps the text between the last backslash and the last dot, e.g.
                // C:\seeds\SIRCH_Quavilor_Stream.mpg gives SIRCH_Quavilor_Stream. A null path, or
                // one whose last dot comes before its last backslash (negative length), throws and
                // ends as ER_CLONE_MERGE_FAILED. This check runs after the zip and descriptor are
                // already written.
                seedPath = seedPath.Substring((seedPath.LastIndexOf('\\')+1), (seedPath.LastIndexOf('.') - seedPath.LastIndexOf('\\') - 1)); 

               if (seedPath != "SIRCH_Quavilor_Stream")

                {
                    throw new TVAppException(ErrorCodes.ER_BROWSE_SIRCH_STREAM);
                }

                return true;
            }
            catch (TVAppException)
            {
                // Codes raised above pass through unchanged; only other exceptions become
                // ER_CLONE_MERGE_FAILED.
                throw;
            }
            catch(Exception)
            {
                throw new TVAppException(ErrorCodes.ER_CLONE_MERGE_FAILED);
            }
        }

        /// <summary>
        /// StaticMembers.outputPath must end with a separator, because the output file name is
        /// appended to it directly.
        /// </summary>
        public static bool GenerateStream(bool bBatchInit, string installPath, MergeBinaryandClone mergeBinaryAndClone)
        {
             string outpath = StaticMembers.outputPath;
             string pStreamSeed = mergeBinaryAndClone.SeedsPath;
             try
            {
                  /* Generate Stream with Clone files */
                  using (Process proc = new Process())
                  {
                      try
                      {
                          string pOutStreamFilePath = outpath + "Clone_Outputstream.mpg";

                          if (!File.Exists(installPath + "tvssu_237.exe"))
                          {
                              throw new TVAppException(ErrorCodes.ER_TV_SSU_UTIL_MISSING);
                          }

                          proc.StartInfo.FileName = "tvssu_237.exe";
                          proc.StartInfo.WorkingDirectory = installPath;
                          proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                          // Single quotes wrap the seed and output paths; StreamInfo_Clone.xml is
                          // resolved against the working directory set above.
                          string Arguments = "-i '" + pStreamSeed + "' -x StreamInfo_Clone.xml -o '" + pOutStreamFilePath + "'";
                          proc.StartInfo.Arguments = Arguments;

                          // Ventus is suspended only while the utility runs; the finally resumes
                          // it even when Start throws.
                          mergeBinaryAndClone.SuspendVentus();
                          try
                          {
                              proc.Start();
                              // Blocks until the utility exits, so the cleanup below runs only
                              // after it has finished.
                              proc.WaitForExit();
                          }
                          finally
                          {
                              mergeBinaryAndClone.ResumeVentus();
                          }

                      }
                      catch
                      {
                          // This catch-all rewraps every exception from the block, the
                          // missing-utility check included, as ER_TV_SSU_UTIL_FAILED.
                          throw new TVAppException(ErrorCodes.ER_TV_SSU_UTIL_FAILED);
                      }
                  }


                  /* Deletes cloef files from previous instance */
                  using (Process proc = new Process())
                  {
                      try
                      {
                          // Removes the intermediates left by MergeCloneFiles; File.Delete does
                          // not throw when a file is already absent.
                          File.Delete(installPath + "CloneGZip.zip");
                          File.Delete(installPath + "OTASubdescriptor");
                        
                          // Batch runs skip opening the output folder.
                          if (!bBatchInit)
                          {

                              /* Open the output directory on completion of merging */
                              proc.StartInfo.FileName = "explorer.exe";

                              DirectoryInfo objDr = new DirectoryInfo(outpath);
                              // FullName turns a relative output path into an absolute one for
                              // Explorer.
                              string outPath = (string)objDr.FullName;

                              proc.StartInfo.Arguments = outPath;
                              proc.Start();
                          }
                      }
                      catch
                      {
                          throw new TVAppException(ErrorCodes.ER_SOME_FILE_MISSING);
                      }
                      finally
                      {
                          proc.Close();
                          proc.Dispose();
                      }
                  }

            }
            catch (TVAppException)
            {
                throw;
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_SOME_FILE_MISSING);
            }



            return true;
        }

        /// <summary>
        /// Overwrites OTASubdescriptor with a fresh copy of the template on each run, then patches
        /// 8 bytes at offset 13: the zip length in bytes 13 to 16 and its CRC32 in bytes 17 to 20.
        /// </summary>
        private static bool GenerateOTASubDescriptor(bool bBatchInit, string installPath)
        {
            try
            {
                File.Copy(installPath + "OTASubdescriptor_Clonefile", installPath + "OTASubdescriptor", true);

                FileStream fs = File.Open(installPath + "CloneGZip.zip", FileMode.Open);
                // A zero-length archive means compression produced nothing.
                if (fs.Length == 0)
                {
                    fs.Close();
                    throw new TVAppException(ErrorCodes.ER_CLONE_COMPRESSION_FAILED);
                }

                byte[] fsByte = new byte[fs.Length];

                fs.Read(fsByte, 0, (int)fs.Length);

                byte[] crc = new byte[4];
                // The CRC covers the whole archive content read into fsByte.
                crc = MergeBinaryandClone.CalculateCRC32(fsByte);
                // The length is split most significant byte first and then reversed, giving
                // little-endian order: 0x00012345 is written as 45 23 01 00. A length beyond the
                // uint range makes Convert.ToUInt32 throw, which is reported as
                // ER_OTA_RD_WR_ISSUE.
                byte[] FL = new byte[4];

                /*Writing GZ Compressed File size in otasubDescriptor under calulation head room*/
                FL[0] = (byte)((0xFF000000u & Convert.ToUInt32(fs.Length)) >> 24);
                FL[1] = (byte)((0x00FF0000u & Convert.ToUInt32(fs.Length)) >> 16);
                FL[2] = (byte)((0x0000FF00u & Convert.ToUInt32(fs.Length)) >> 8);
                FL[3] = (byte)((0x000000FFu & Convert.ToUInt32(fs.Length)));

                Array.Reverse((Array)FL);

                FileStream OTAsubDescriptor = File.Open(installPath + "OTASubdescriptor", FileMode.Open, FileAccess.ReadWrite);
                OTAsubDescriptor.Position = 13;

                OTAsubDescriptor.Write(FL, 0, 4);
                OTAsubDescriptor.Write(crc, 0, 4);

                OTAsubDescriptor.Close();
                fs.Close();

                return true;
            }
            catch (FileFormatException)
            {
                // Only FileFormatException maps here; other I/O failures, such as a missing
                // template or zip, fall to the last catch as ER_OTA_RD_WR_ISSUE.
                throw new TVAppException(ErrorCodes.ER_OTA_CLONE_FILE_MISSING);
            }
            catch (TVAppException)
            {
                throw;
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_OTA_RD_WR_ISSUE);
            }
        }

        private static bool GenerateCloneZip(string installPath, MergeBinaryandClone mergeBinaryAndClone, string strClonefilepath)
        {
            //Deleting previous merged file named with SumImage
            if (File.Exists(installPath + "SumImage"))
                File.Delete(installPath + "SumImage");

            // The old archive is deleted so that the existence check below reflects only this run.
            if (File.Exists(installPath + "CloneGZip.zip"))
                File.Delete(installPath + "CloneGZip.zip");

            // Create Version file
            FileUtils.Create_VersionFile(strClonefilepath + "SIRCH_VERSION");

            DirectoryInfo dirInfo = new DirectoryInfo(strClonefilepath);
            // Every top-level file in the clone folder goes into the archive, including SIRCH_ID
            // and the SIRCH_VERSION file written just before; subfolders are not read.
            foreach (FileInfo dFile in dirInfo.GetFiles())
                mergeBinaryAndClone.CompressFilestoZip(installPath + "CloneGZip.zip", dFile);

            if (!File.Exists(installPath + "CloneGZip.zip"))
            {
                throw new TVAppException(ErrorCodes.ER_NO_CLONE_FILE_TO_MERGE);
            }

            // The template is only checked here; GenerateOTASubDescriptor copies it.
            if (!File.Exists(installPath + "OTASubdescriptor_Clonefile"))
            {
                throw new TVAppException(ErrorCodes.ER_SYS_FILE_MISS_OTA_CLONE_FILE);
            }

            return true;
        }

        //SIRCH ID written into a file
        private static string WriteSirchToFile(int iSirchID, string sMergePath)
        {
            // Stores the ID least significant byte first: 0x01020304 is written as 04 03 02 01.
            // The file is created or overwritten, and sMergePath must end with a separator.
            byte[] b = new byte[4];

            b[3] = (byte)((iSirchID & 0xFF000000u) >> 24);
            b[2] = (byte)((iSirchID & 0x00FF0000) >> 16);
            b[1] = (byte)((iSirchID & 0x0000FF00) >> 8);
            b[0] = (byte)((iSirchID & 0x000000FF));

            sMergePath = sMergePath + "SIRCH_ID";

            using (FileStream fs = new FileStream(sMergePath, FileMode.Create))
            {
                fs.Write(b, 0, 4);
                fs.Close();
                fs.Dispose();
            }

            // Returns the full path of the written file.
            return sMergePath;
        }

    }
}
