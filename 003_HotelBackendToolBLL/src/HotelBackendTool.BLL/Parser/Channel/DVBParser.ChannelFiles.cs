/*
 * Loads and saves a TV's channel map and satellite database files in a folder, as part of a
 * partial DVB parser class. Load_Channel_Files checks which map files exist and calls the matching
 * loader for each one, throwing a TVAppException with a file-specific code when a loader returns
 * false. Satellite, transponder and service provider files are read only when IsSatFileRead allows
 * it. Save_Channel_Files copies default files into the output folder first, then writes hotel,
 * analog, digital, external-source, IP, satellite and clone-info files in a fixed order, also
 * throwing on failure. The lookup helpers search the shared satellite, transponder and service
 * provider lists, and the PTC helpers append frequency entries to shared PTC lists.
 */
using System;
using System.IO;
using System.Linq;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.BLL.Utils;
using System.Security.Cryptography;

namespace HotelBackendTool.BLL.Parser.Channel
{
    partial class DVBParser : ParseBinaryFile
    {
        /// <summary>
        /// Writes list_UserTransponderDB to UserTransponderDataBase.dat under sPath, replacing the
        /// file's earlier content. It returns false without opening the file when the list is null
        /// or empty. It throws TVAppException when the stream is not writable or the list holds
        /// more than MAX_PROGRAM_COUNT + 2000 entries. The file is a 4-byte version header followed
        /// by one fixed-size record per list entry, in list order.
        /// </summary>
        private bool SaveFile_UserTransponderDB(string sPath)
        {
            // Declared outside the try block so the finally block can close the stream on every
            // exit path, including the exception paths.
            FileStream fileStream = null;
            try
            {
                if (list_UserTransponderDB == null || list_UserTransponderDB.Count <= 0)
                    return false;
              
                    // OpenOrCreate keeps any bytes already in the file, which is why the stream is
                    // truncated with SetLength(0) after the checks below.
                    fileStream = new FileStream(sPath + "/UserTransponderDataBase.dat", FileMode.OpenOrCreate);

                    // Both limits are checked before anything is written. An oversized list
                    // therefore throws while the existing file is still intact, although the file
                    // has already been opened or created.
                    if (fileStream.CanWrite == false || list_UserTransponderDB.Count > (MAX_PROGRAM_COUNT + 2000))
                    {
                        throw new TVAppException(ErrorCodes.ER_WRITE_FAILED_MAP_AIRD);
                    }
                    // Truncates the file. Without this, writing a shorter list over a longer old
                    // file would leave stale records after the new ones.
                    fileStream.SetLength(0);
                    // Header bytes that are not set stay zero. Model "T-GASDEUCB" gets the header
                    // 82 00 00 00, and every other model gets AB 01 00 00.
                    Byte[] m_FileVersion = new Byte[4];

                    if (StaticMembers.swModel == "T-GASDEUCB")
                        m_FileVersion[0] = 0x82;
                    else
                    {
                        m_FileVersion[0] = 0xAB;
                        m_FileVersion[1] = 0x1;
                    }

                    fileStream.Write(m_FileVersion, 0, m_FileVersion.Length);

                    // One struct and one byte buffer are reused for every record. Each pass
                    // rewrites the buffer from index 0, so no clearing is needed between records.
                    TTTransponderInfo objTTTransponderInfo = new TTTransponderInfo();
                    byte[] convArray = new byte[uiTTTransponderInfoSize];

                    ushort TargetArrayIndex;

                    for (ushort i = 0; i < list_UserTransponderDB.Count; i++)
                    {
                        // Reset for each record so every record is built from the start of
                        // convArray.
                        TargetArrayIndex = 0;

                        // The fields are copied in a different order from the one in which they
                        // are serialized below. The byte order in the file is set only by the
                        // convArray assignments.
                        objTTTransponderInfo.t_ntransponderId = list_UserTransponderDB[i].t_ntransponderId;
                        objTTTransponderInfo.t_fFreq = list_UserTransponderDB[i].t_fFreq;
                        objTTTransponderInfo.t_nSymbolRate = list_UserTransponderDB[i].t_nSymbolRate;
                        objTTTransponderInfo.t_polarisation = list_UserTransponderDB[i].t_polarisation;
                        objTTTransponderInfo.t_fecInner = list_UserTransponderDB[i].t_fecInner;
                        objTTTransponderInfo.t_modulation = list_UserTransponderDB[i].t_modulation;
                        objTTTransponderInfo.t_nDataFormat = list_UserTransponderDB[i].t_nDataFormat;
                        objTTTransponderInfo.t_nhasOAD = list_UserTransponderDB[i].t_nhasOAD;
                        objTTTransponderInfo.t_nPID = list_UserTransponderDB[i].t_nPID;
                        objTTTransponderInfo.t_nSigAlgId = list_UserTransponderDB[i].t_nSigAlgId;
                        objTTTransponderInfo.t_nsatelliteId = list_UserTransponderDB[i].t_nsatelliteId;
                        objTTTransponderInfo.t_useFlag = list_UserTransponderDB[i].t_useFlag;

                        // Record layout: a 1-byte use flag, then eleven 4-byte fields in this
                        // order: transponder id, satellite id, frequency, symbol rate,
                        // polarisation, modulation, FEC, OAD flag, PID, signal algorithm id, data
                        // format. That is 1 + 11 × 4 = 45 bytes.
                        convArray[TargetArrayIndex++] = objTTTransponderInfo.t_useFlag;

                        // Each 4-byte field is written little-endian by masking one byte and
                        // shifting it down. For example, an id of 0x00012345 is stored as 45 23 01
                        // 00.
                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_ntransponderId & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_ntransponderId & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_ntransponderId & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_ntransponderId & 0xFF000000) >> 24);

                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nsatelliteId & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nsatelliteId & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nsatelliteId & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nsatelliteId & 0xFF000000) >> 24);

                        // The frequency is split with the same integer masks and shifts as the
                        // other fields.
                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_fFreq & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fFreq & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fFreq & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fFreq & 0xFF000000) >> 24);

                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nSymbolRate & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSymbolRate & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSymbolRate & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSymbolRate & 0xFF000000) >> 24);

                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_polarisation & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_polarisation & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_polarisation & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_polarisation & 0xFF000000) >> 24);

                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_modulation & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_modulation & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_modulation & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_modulation & 0xFF000000) >> 24);

                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_fecInner & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fecInner & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fecInner & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fecInner & 0xFF000000) >> 24);

                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nhasOAD & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nhasOAD & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nhasOAD & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nhasOAD & 0xFF000000) >> 24);

                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nPID & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nPID & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nPID & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nPID & 0xFF000000) >> 24);

                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nSigAlgId & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSigAlgId & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSigAlgId & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSigAlgId & 0xFF000000) >> 24);

                        convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nDataFormat & 0xFF);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nDataFormat & 0xFF00) >> 8);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nDataFormat & 0xFF0000) >> 16);
                        convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nDataFormat & 0xFF000000) >> 24);

                        // TargetArrayIndex is 45 at this point. A record is written only when
                        // uiTTTransponderInfoSize equals that count. With any other size, every
                        // record is skipped and the file holds only the header.
                        if (TargetArrayIndex == uiTTTransponderInfoSize)
                        {
                            fileStream.Write(convArray, 0, uiTTTransponderInfoSize);
                        }
                    }
                    // The stream is closed here on success and again in finally. A second Close on
                    // a FileStream has no effect.
                    fileStream.Close();
            }
            catch (NullReferenceException ex)
            {
                // Both catch blocks pass the exception on to the caller, and the finally block
                // still closes the stream.
                throw ex;
            }
            catch (Exception ex)  
            {
                throw ex;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            // Reached only when the list was non-empty and no exception occurred.
            return true;
        }

        /// <summary>
        /// Writes list_TransponderDB to TransponderDataBase.dat under sPath. It uses the same
        /// header, the same 45-byte record layout and the same empty-list, writability and size
        /// rules as the user transponder writer above.
        /// </summary>
        private bool SaveFile_TransponderDB(string sPath)
        {
            FileStream fileStream = null;
            try
            {
                if (list_TransponderDB == null || list_TransponderDB.Count <= 0)
                    return false;

                // OpenOrCreate followed by SetLength(0) below replaces the whole previous file
                // content.
                fileStream = new FileStream(sPath + "/TransponderDataBase.dat", FileMode.OpenOrCreate);

                if (fileStream.CanWrite == false || list_TransponderDB.Count > (MAX_PROGRAM_COUNT + 2000))
                {
                    throw new TVAppException(ErrorCodes.ER_WRITE_FAILED_MAP_AIRD);
                }
                fileStream.SetLength(0);
                Byte[] m_FileVersion = new Byte[4];

                // Uses the same model-dependent 4-byte version header as the user transponder
                // file.
                if(StaticMembers.swModel == "T-GASDEUCB")
                m_FileVersion[0] = 0x82;
                else
                {
                    m_FileVersion[0] = 0xAB;
                    m_FileVersion[1] = 0x1;
                }

                fileStream.Write(m_FileVersion, 0, m_FileVersion.Length);

                TTTransponderInfo objTTTransponderInfo = new TTTransponderInfo();
                byte[] convArray = new byte[uiTTTransponderInfoSize];

                ushort TargetArrayIndex;

                for (ushort i = 0; i < list_TransponderDB.Count; i++)
                {
                    TargetArrayIndex = 0;

                    objTTTransponderInfo.t_ntransponderId = list_TransponderDB[i].t_ntransponderId;
                    objTTTransponderInfo.t_fFreq = list_TransponderDB[i].t_fFreq;
                    objTTTransponderInfo.t_nSymbolRate = list_TransponderDB[i].t_nSymbolRate;
                    objTTTransponderInfo.t_polarisation = list_TransponderDB[i].t_polarisation;
                    objTTTransponderInfo.t_fecInner = list_TransponderDB[i].t_fecInner;
                    objTTTransponderInfo.t_modulation = list_TransponderDB[i].t_modulation;
                    objTTTransponderInfo.t_nDataFormat = list_TransponderDB[i].t_nDataFormat;
                    objTTTransponderInfo.t_nhasOAD = list_TransponderDB[i].t_nhasOAD;
                    objTTTransponderInfo.t_nPID = list_TransponderDB[i].t_nPID;
                    objTTTransponderInfo.t_nSigAlgId = list_TransponderDB[i].t_nSigAlgId;
                    objTTTransponderInfo.t_nsatelliteId = list_TransponderDB[i].t_nsatelliteId;
                    objTTTransponderInfo.t_useFlag = list_TransponderDB[i].t_useFlag;

                    // Byte 0 is the use flag, followed by the eleven little-endian 4-byte fields
                    // in the same order as the user transponder records.
                    convArray[TargetArrayIndex++] = objTTTransponderInfo.t_useFlag;

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_ntransponderId & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_ntransponderId & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_ntransponderId & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_ntransponderId & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nsatelliteId & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nsatelliteId & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nsatelliteId & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nsatelliteId & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_fFreq & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fFreq & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fFreq & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fFreq & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nSymbolRate & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSymbolRate & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSymbolRate & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSymbolRate & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_polarisation & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_polarisation & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_polarisation & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_polarisation & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_modulation & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_modulation & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_modulation & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_modulation & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_fecInner & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fecInner & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fecInner & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_fecInner & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nhasOAD & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nhasOAD & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nhasOAD & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nhasOAD & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nPID & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nPID & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nPID & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nPID & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nSigAlgId & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSigAlgId & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSigAlgId & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nSigAlgId & 0xFF000000) >> 24);

                    convArray[TargetArrayIndex++] = (byte)(objTTTransponderInfo.t_nDataFormat & 0xFF);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nDataFormat & 0xFF00) >> 8);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nDataFormat & 0xFF0000) >> 16);
                    convArray[TargetArrayIndex++] = (byte)((objTTTransponderInfo.t_nDataFormat & 0xFF000000) >> 24);

                    // As in the user writer, a record reaches the file only when
                    // uiTTTransponderInfoSize is 45.
                    if (TargetArrayIndex == uiTTTransponderInfoSize)
                    {
                        fileStream.Write(convArray, 0, uiTTTransponderInfoSize);
                    }
                }
                fileStream.Close();
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return true;
        }


        /// <summary>
        /// To get the Satellite Name from the Satellite Id
        /// </summary>
        /// <param name="iSatID"></param>
        /// <returns>
        /// returns Satellite Name
        /// </returns>
        public static string GetSatelliteName(int iSatID)
        {
            // This initial value is replaced by Find's result below, so it has no effect on what
            // is returned.
            TTSatInfo objSatInfo =default(TTSatInfo);
            objSatInfo.t_satelliteId = 0;

            // Searches the static satellite list shared through ParseBinaryFile. Find returns the
            // first entry with a matching id, so later duplicates are ignored. When nothing
            // matches it returns default(TTSatInfo), and the name returned is that default
            // record's field value.
            objSatInfo = ParseBinaryFile.list_SatalliteDB.Find(item =>
            {
                if (item.t_satelliteId == iSatID)
                {
                    return true;
                }
                return false; 
            });
           
                return objSatInfo.t_sSatname;
        }

        /// <summary>
        /// Get The Selected Satellite Tranponder with Tranponder Id
        /// </summary>
        /// <param name="iTranId"></param>
        public static TTTransponderInfo GetTransponderByTranID(int iTranId)
        {
            // The default value is overwritten by the Find result on the next statement. A zero
            // transponder id in the result is what the fallback check below uses to detect "not
            // found".
            TTTransponderInfo structTranInfo =default(TTTransponderInfo);
            structTranInfo.t_ntransponderId = 0;
            // Searches the main transponder list first, and the user transponder list only if the
            // main list has no hit. The first match in list order wins.
            structTranInfo = ParseBinaryFile.list_TransponderDB.Find(item =>
            {
                if (item.t_ntransponderId == iTranId)
                {
                    return true;
                }
                return false;
            });
            

            // Example: if iTranId is 7 and no entry in list_TransponderDB has id 7, Find returns a
            // zero-filled struct, its id is 0, and the user list is searched. An entry in the main
            // list whose real id is 0 also triggers this fallback. If neither list matches, the
            // zero-filled struct is returned.
            if (structTranInfo.t_ntransponderId == 0)
            {
                structTranInfo = ParseBinaryFile.list_UserTransponderDB.Find(item =>
                {
                    if (item.t_ntransponderId == iTranId)
                    { 
                        return true; 
                    }
                    return false; 
                });
            }
            return structTranInfo;
        }
        /// <summary>
        /// Get service provider name 
        /// </summary>
        /// <param name="uiSrvProIdx"></param>
        /// <returns>
        /// returns Service provider name string
        /// </returns>
        public string GetServiceProName(UInt16 uiSrvProIdx)
        {
            // Looks up a service provider name by t_uiNameIndex in this instance's
            // list_ServiceProvider. The null assignment is replaced by Find's result. Find returns
            // the first match, or a default record when none matches, whose name field is then
            // returned.
            TTServiceProviderInfo structServicePro=default(TTServiceProviderInfo);
            structServicePro.t_sSrvProName = null;

            structServicePro = list_ServiceProvider.Find(item =>
            {
                if (item.t_uiNameIndex == uiSrvProIdx)
                { 
                    return true; 
                }
                return false; 
            });
            
                return structServicePro.t_sSrvProName;
        }
        /// <summary>
        /// Reverse lookup from provider name to name index. The names are compared with ==, which
        /// is exact and case-sensitive. When no entry matches it returns 0, which is the same value
        /// returned for a provider whose index really is 0.
        /// </summary>
        public UInt16 GetServiceProvider(string sSrvProName)
        {
            TTServiceProviderInfo structServicePro =default(TTServiceProviderInfo);
            structServicePro.t_uiNameIndex = 0;

            structServicePro = list_ServiceProvider.Find(item =>
            {
                if (item.t_sSrvProName == sSrvProName)
                { 
                    return true; 
                }
                return false; 
            });

            return structServicePro.t_uiNameIndex;
        }
        /// <summary>
        /// To load files Common to Cable and air channel
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>

        public override bool Load_Channel_Files(String sPath)
        {
            // Holds the result of the most recent loader only. Because a false result from any
            // loader throws, the value is false at the end only if no loader ran at all.
            bool bRtnVal = false;
            // Runs before the PTC tables and any map file are loaded.
            SetStructSize();
            //channel2PTC-Air
            Load_TTPtcStorageElement(sPath, true);
            Load_TTPtcStorageElement(sPath, false);


          // Every map file is optional: a missing file is skipped silently. A file that exists but
          // whose loader returns false throws an error code that names that file.
          if (File.Exists(sPath + "/map-AirA"))
            {
                bRtnVal = LoadFile_Analog(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"));
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AIRA);
                }
            }
            // The cable analog map is loaded only for regions CHI, BRA and PHI. In other regions a
            // map-CableA file is ignored even if it exists.
            if ((StaticMembers.Region.Equals("CHI") || StaticMembers.Region.Equals("BRA")) || (StaticMembers.Region.Equals("PHI")))
           {
            if (File.Exists(sPath + "/map-CableA"))
            {
                bRtnVal = LoadFile_Analog(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"));
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CABLEA);
                }
            }
            }
            if (File.Exists(sPath + "/map-AirD"))
            {

                // The same digital loader serves both digital maps: true for map-AirD here, and
                // false for map-CableD below.
                bRtnVal = LoadFile_AirDigitalDVB(sPath, true);
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AIRD);
                }

            }
            if (File.Exists(sPath + "/map-CableD"))
            {
                // For region CHI, the static bCableChina flag is set before the cable digital map
                // is loaded. This method only ever sets the flag to true and never clears it.
                if (StaticMembers.m_sRegion.Equals("CHI"))
                {
                    StaticMembers.bCableChina = true;
                }
                bRtnVal = LoadFile_AirDigitalDVB(sPath, false);
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CABLED);
                }
            }


          if (File.Exists(sPath + "/map-AirE"))
            {
                // Air and cable external-source maps share one loader, told apart by the channel
                // type value looked up for the current year.
                bRtnVal = LoadFile_ExternalMemory(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC"));
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AIRE);
                }
            }
            if (File.Exists(sPath + "/map-CableE"))
            {
                bRtnVal = LoadFile_ExternalMemory(sPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year,"CHANNEL_TYPE_CABLE_EXTSRC"));
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_CABLEE);
                }
            }
            if (File.Exists(sPath + "/map-CableI"))
            {
                bRtnVal = LoadDVBIPChannels(sPath);
                if (!bRtnVal)
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_IPCHANNEL);
            }

            

            // When IsSatFileRead returns false, the satellite database, both transponder
            // databases, service providers, map-SateD and map-AirtelD are all skipped. The method
            // then returns the last loader's result, or false if no earlier map file was present.
            if(!IsSatFileRead())
                return bRtnVal;
            
                // The order of loads is: satellite database, main transponder database, user
                // transponder database, service providers, and then the map-SateD channel map.
                if (File.Exists(sPath + "/SatDataBase.dat"))
                {

                    bRtnVal = LoadFile_SatelliteDB(sPath);
                    if (bRtnVal == false)
                    {
                        throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_SATDATABASE);
                    }
                }
                if (File.Exists(sPath + "/TransponderDataBase.dat"))
            {

                // false selects the main transponder database, and true on the user file below
                // selects the user list.
                bRtnVal = LoadFile_TransponderDB(sPath, false);
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_TransponderDataBase);
                }
            }
                if (File.Exists(sPath + "/UserTransponderDataBase.dat"))
            {
                bRtnVal = LoadFile_TransponderDB(sPath, true);
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_UserTransponderDataBase);
                }
            }
                if (File.Exists(sPath + "/ServiceProviders"))
            {
                bRtnVal = LoadFile_ServiceProviderDB(sPath);
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_ServiceProviders);
                }
            }

            if (File.Exists(sPath + "/map-SateD"))
            {
                bRtnVal = LoadFile_Satellite(sPath);
                if(bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_map_SateD);
                }
            }
            // The Airtel map is loaded only when the file exists, the region is ASIA and the model
            // name contains "AE692", and only if the satellite check above let execution continue.
            if (File.Exists(sPath + "/map-AirtelD") && (StaticMembers.Region.Equals("ASIA") &&
              StaticMembers.TVModelName.Contains("AE692")))
            {
                bRtnVal = LoadFile_Airtel(sPath);
                if (!bRtnVal)
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_AIRTELCHANNEL);
            }

            // If at least one loader ran, this is true, because any false result has already
            // thrown.
            return bRtnVal;
        }
        /// <summary>
        /// To Save Common files for cable and air channel
        /// </summary>
        /// <param name="outputPath"></param>
        /// <param name="bIPG"></param>
        /// <returns></returns>
        public override bool Save_Channel_Files(String outputPath, bool bIPG)
        {
            // Filled through the ref parameter by getPathLocation. It is used as the base folder
            // for the default directory when no load path is set.
            string strPath = string.Empty;
            FileUtils.getPathLocation(ref strPath);

            bool bRtnVal = false;
            String defaultFilePath;
            // Without a loaded set, the default directory name is combined with strPath. With
            // Load_flag set, Load_path is used as it stands.
            if (!StaticMembers.Load_flag)
            {
                defaultFilePath = Get_DefaultDir();
            }else
                defaultFilePath = StaticMembers.Load_path;
            if (!StaticMembers.Load_flag)
            {
                // Default files are copied into outputPath before any channel file is written
                // there, so every save step below runs after the copy.
                Copy_default_files(strPath + "/" + defaultFilePath, outputPath);
            }
            else if (StaticMembers.Load_flag)
            {
                Copy_default_files(StaticMembers.Load_path, outputPath);
            }
            else
            {
            }

            {
                #region ChannelFilesSaveforHotelCh
                // The hotel channel writer is chosen by year. For example, 2016 uses
                // Save_HotelCh2016, 2019 uses Save_HotelCh2017, and 2015 uses Save_HotelCh.
                if (Convert.ToInt16(StaticMembers.Year) == 2016)
                {
                    bRtnVal = Save_HotelCh2016(outputPath);
                }
                else if (Convert.ToInt16(StaticMembers.Year) >= 2017)
                {
                    bRtnVal = Save_HotelCh2017(outputPath);
                }
                else
                {
                    bRtnVal = Save_HotelCh(outputPath);
                }
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_HotelCh);
                }
                #endregion
                #region Analog
                // The air analog map is written for every region. The cable analog map is written
                // only for CHI, BRA and PHI, after any existing map-CableA in outputPath is
                // deleted.
                bRtnVal = SaveFile_Analog(outputPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_ATV"));
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirA);
                }
                if ((StaticMembers.Region.Equals("CHI") || StaticMembers.Region.Equals("BRA")) || (StaticMembers.Region.Equals("PHI")))
                {
                    if (File.Exists(outputPath + "/map-CableA"))
                    {
                        File.Delete(outputPath + "/map-CableA");
                    }
                    bRtnVal = SaveFile_Analog(outputPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV"));
                    if (bRtnVal == false)
                    {
                        throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_CableA);
                    }
                }
                #endregion
                #region Air/Cable Digital

                // The air digital map is always written. The cable digital map is written for
                // every region except BRA, using the same writer with the CDTV channel type.
                bRtnVal = Save_AirDigital(outputPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_DTV"));
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirD);
                }
                if (!StaticMembers.Region.Equals("BRA"))
                {
                    bRtnVal = Save_AirDigital(outputPath, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CDTV"));
                    if (bRtnVal == false) 
                    {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_CableD);
                    }
                }
                #endregion
                #region ExternalSource
                // GetHashCode on a byte returns the byte's own value as an int. For example, a
                // channel type byte of 5 is passed as 5.
                bRtnVal = SaveFile_ExternalMemory(outputPath, ((byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_AIR_EXTSRC")).GetHashCode());
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirE);
                }
                bRtnVal = SaveFile_ExternalMemory(outputPath, ((byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CABLE_EXTSRC")).GetHashCode());
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_CableE);
                }
                #endregion
                #region iptv
                // The IP channel map is written for every region, with no check that a map-CableI
                // file was loaded earlier.
                bRtnVal = SaveDVBIPChannels(outputPath);
                if (!bRtnVal)
                    throw new TVAppException(ErrorCodes.ER_FILE_READ_FAILED_MAP_IPCHANNEL);
                #endregion
                // The return values of the two transponder writers are not checked. An empty list
                // makes them return false and saving goes on, but an exception from either one
                // stops the save. The satellite map result is tested only after both transponder
                // files have been written.
                if (IsSatFileRead())
                {
                    //ChannelDB File Saving for all region 
                    bRtnVal = SaveFile_Satellite(outputPath);
                    SaveFile_UserTransponderDB(outputPath);
                    SaveFile_TransponderDB(outputPath);
                    if (bRtnVal == false)
                    {
                        throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_SateD);
                    }
                }
                // For ASIA models whose name contains "AE692", the Airtel map is written and both
                // transponder files are written again. Each call truncates the file and rewrites
                // it from the current lists, so when the satellite branch also ran, the files are
                // written twice.
                if ((StaticMembers.Region.Equals("ASIA") &&
                 StaticMembers.TVModelName.Contains("AE692")))
                {
                    bRtnVal = SaveFile_Airtel(outputPath);
                    SaveFile_UserTransponderDB(outputPath);
                    SaveFile_TransponderDB(outputPath);
                    if (!bRtnVal)
                        throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_map_AirtelD);
                }
                // Product clone info is written last, after all map files.
                bRtnVal = Save_ProductCloneInfo(outputPath);
                if (bRtnVal == false)
                {
                    throw new TVAppException(ErrorCodes.ER_FILE_WRITE_FAILED_ProductCloneInfo);
                }
            }

            // Every failing step throws, so a normal return is always true.
            return true;
        }

        /// <summary>
        /// Builds a PTC storage entry for an air frequency, with dummy and crc set to zero. The
        /// index is narrowed to ushort and the value to float. For example, an index of 70000
        /// becomes 4464, and precision beyond float is lost.
        /// </summary>
        private void AddPtcAir(int index, EFrequency type, double value)
        {
            TTPtcStorageElement elem ;
            elem.ptc = (ushort)index;
            elem.freqType = (byte)type.GetHashCode();
            elem.freq = (float)value;
            elem.dummy = 0;
            elem.crc = 0;
            // The entry is appended to file_PTCAir only when GetPTCfromFrequency returns
            // ushort.MaxValue for this frequency under the ATV channel type. Any other result
            // leaves the list unchanged.
            if (GetPTCfromFrequency((float)value, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year,"CHANNEL_TYPE_ATV")) == ushort.MaxValue)
            file_PTCAir.Add(elem);
        }

        /// <summary>
        /// Cable counterpart of AddPtcAir. It builds the entry the same way and checks the
        /// frequency under the CATV channel type before appending to file_PTCCable.
        /// </summary>
        private void AddPtcCable(int index, EFrequency type, double value)
        {
            TTPtcStorageElement elem;
            elem.ptc = (ushort)index;
            elem.freqType = (byte)type.GetHashCode();
            elem.freq = (float)value;
            elem.dummy = 0;
            elem.crc = 0;
            if (GetPTCfromFrequency((float)value, (byte)GetValFrmChnlDictAsPerYear(StaticMembers.Year, "CHANNEL_TYPE_CATV")) == ushort.MaxValue)
            file_PTCCable.Add(elem);
        }

        /// <summary>
        /// Static variant for the China cable table. It appends to file_PTCATV_Chi with no
        /// frequency lookup, so repeated calls with the same frequency add repeated entries.
        /// </summary>
        private static void AddPtcCableChina(int index, EFrequency type, double value)
        {
            TTPtcStorageElement elem;
            elem.ptc = (ushort)index;
            elem.freqType = (byte)type.GetHashCode();
            elem.freq = (float)value;
            elem.dummy = 0;
            elem.crc = 0;
            file_PTCATV_Chi.Add(elem);
        }
    }
}
