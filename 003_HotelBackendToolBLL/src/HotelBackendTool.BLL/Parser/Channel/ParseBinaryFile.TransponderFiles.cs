/*
 * Reads the satellite transponder databases from a model's Clone folder into the shared lists
 * list_TransponderDB and list_UserTransponderDB, and declares shared PTC lists for the
 * ParseBinaryFile class. Both loaders use one binary layout: a 4-byte header that is skipped, then
 * 45-byte records of a one-byte flag followed by eleven little-endian 32-bit integers. Each loader
 * clears its list before refilling it. MyXmlWriter is an XmlTextWriter that strips control
 * characters from text before the base class escapes and writes it.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Text;
using System.IO.Compression;
using System.Xml;


using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;

namespace HotelBackendTool.BLL.Parser.Channel
{
    #region ParseBinaryFile
    internal partial class ParseBinaryFile
    {
        #region LoadTransponderFile
        /// <summary>
        /// Reads transOutPutPath/StaticMembers.swModel/Clone/TransponderDataBase.dat; when the list
        /// is null or the file is missing, nothing happens and the list keeps its contents.
        /// </summary>
        private static void LoadTransponderFile()
        {
            System.IO.FileStream fin = null;

            // 45 bytes per record: 1 flag byte plus 11 fields of 4 bytes.
            int headerLen = 4;
            UInt16 records = 45;
            string binaryFile = "/TransponderDataBase.dat";
            string binarypath = transOutPutPath + "/" + StaticMembers.swModel + "/Clone" + binaryFile;

            try
            {
                if (list_TransponderDB != null)
                    if (System.IO.File.Exists(binarypath))
                    {
                        // Clearing first means that after a successful read the list holds only
                        // this file's records.
                        list_TransponderDB.Clear();

                        fin = new System.IO.FileStream(binarypath, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                        TTTransponderInfo trans = new TTTransponderInfo();
                        byte[] byData = new byte[records];

                        // A file shorter than the 4-byte header throws TVAppException; the header
                        // bytes are not otherwise checked.
                        if (fin.Read(byData, 0, headerLen) < headerLen)
                        {
                            throw new BLL.Exceptions.TVAppException("TransponderDataBase.dat file is not valid");
                        }

                        UInt16 i;
                        UInt16 nCount = 0;

                        // fin.Length is the file size and does not shrink as reading advances, so
                        // the loop ends through the short-read break: a 100-byte file gives 2
                        // records (4 + 2 × 45 = 94) and its last 6 bytes are ignored.
                        while (fin.Length != 0)
                        {
                            i = 0;
                            int nCurLength = fin.Read(byData, 0, records);

                            if (nCurLength < records)
                            {
                                break;
                            }

                            trans.t_useFlag = byData[i++];
                            // Each field is little-endian: bytes 10 27 00 00 give 0x00002710 =
                            // 10000. The fourth byte lands in bits 24 to 31, so a field whose
                            // fourth byte is 0x80 or more reads as a negative int.
                            trans.t_ntransponderId = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_nsatelliteId = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_fFreq = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_nSymbolRate = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_polarisation = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_modulation = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_fecInner = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_nhasOAD = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_nPID = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_nSigAlgId = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            trans.t_nDataFormat = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                            i = (UInt16)(i + 4);

                            i = (UInt16)(i + (records - i));

                            if (list_TransponderDB != null)
                                list_TransponderDB.Add(trans);

                            nCount += records;
                        }
                    }
            }
            catch (System.Exception se)
            {
                throw se;
            }
            finally
            {
                // The stream is closed on every path, including the header exception.
                if (fin != null)
                    fin.Close();
            }
        }
        #endregion

        #region LoadUserTransponderFile
        /// <summary>
        /// Same layout and steps as LoadTransponderFile, for UserTransponderDataBase.dat in the
        /// same Clone folder, filling list_UserTransponderDB.
        /// </summary>
        private static void LoadUserTransponderFile()
        {
            System.IO.FileStream fin = null;

            int headerLen = 4;
            UInt16 records = 45;
            string binaryFile = "/UserTransponderDataBase.dat";
            string binarypath = transOutPutPath + "/" + StaticMembers.swModel + "/Clone" + binaryFile;

            try
            {
                // Both conditions are tested together, so a missing file or a null list leaves
                // list_UserTransponderDB untouched.
                if ((System.IO.File.Exists(binarypath)) && (list_UserTransponderDB != null))
                {
                    list_UserTransponderDB.Clear();
                    fin = new System.IO.FileStream(binarypath, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                    TTTransponderInfo trans = new TTTransponderInfo();
                    byte[] byData = new byte[records];

                    if (fin.Read(byData, 0, headerLen) < headerLen)
                    {
                        throw new BLL.Exceptions.TVAppException("TransponderDataBase.dat file is not valid");
                    }

                    UInt16 i;
                    UInt16 nCount = 0;

                    // As above, the loop only stops when a read returns fewer than 45 bytes.
                    while (fin.Length != 0)
                    {
                        i = 0;
                        int nCurLength = fin.Read(byData, 0, records);

                        if (nCurLength < records)
                        {
                            break;
                        }

                        // Offset 0 is the flag; the eleven fields follow at offsets 1, 5, 9 and so
                        // on up to 41, each 4 bytes, ending at byte 45.
                        trans.t_useFlag = byData[i++];
                        trans.t_ntransponderId = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_nsatelliteId = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_fFreq = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_nSymbolRate = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_polarisation = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_modulation = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_fecInner = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_nhasOAD = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_nPID = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_nSigAlgId = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        trans.t_nDataFormat = (((int)byData[i + 3] & 0xff) << 24) | (((int)byData[i + 2] & 0xff) << 16) | (((int)byData[i + 1] & 0xff) << 8) | (int)byData[i + 0];
                        i = (UInt16)(i + 4);

                        i = (UInt16)(i + (records - i));

                        if (list_UserTransponderDB != null)
                            list_UserTransponderDB.Add(trans);

                        nCount += records;
                    }
                }
            }
            catch (System.Exception se)
            {
                throw se;
            }
            finally
            {
                if (fin != null)
                    fin.Close();
            }
        }
        #endregion

        /// <summary>
        /// Static PTC lists, created empty when the type is initialised and shared by all code of
        /// ParseBinaryFile for the life of the process.
        /// </summary>
        protected static List<TTPtcStorageElement> file_PTCAir = new List<TTPtcStorageElement>();
        protected static List<TTPtcStorageElement> file_PTCCable = new List<TTPtcStorageElement>();
        protected static List<TTPtcStorageElement> file_PTCATV_Chi = new List<TTPtcStorageElement>();
        protected static List<TTPtcStorageElement> file_PTCAir_TV = new List<TTPtcStorageElement>();
        protected static List<TTPtcStorageElement> file_PTCCable_TV = new List<TTPtcStorageElement>();
    }
    #endregion

    #region MyXmlWriter
    /// <summary>
    /// MyXmlWriter extends XmlTextWriter and overrides its WriteString(string text) method.
    /// </summary>
    public class MyXmlWriter : XmlTextWriter
    {
        /// <summary>
        /// Text is written to the given stream as UTF-8.
        /// </summary>
        public MyXmlWriter(System.IO.Stream s)
            : base(s, System.Text.Encoding.UTF8)
        {
        }

        /// <summary>
        /// To filter the invalid characters in WriteString for escape string, such as "\r\b", "\r\n"
        /// </summary>
        /// <param name="text">The text to write.  Special XML characters are replaced with entities (for example, "<" is replaced with "&lt".)</param>
        public override void WriteString(string text)
        {
            string textStr = string.Empty;
            // A null text throws NullReferenceException when Length is read; an empty string
            // writes empty text.
            for (int i = 0; i < text.Length; i++)
            {
                // char.IsControl covers \r, \n, \t and the other C0 and C1 control characters, so
                // "a\r\nb" is written as "ab"; other characters, including <, pass through and are
                // escaped by the base WriteString.
                if (!char.IsControl(text[i]))
                    textStr += text[i].ToString();
            }

            base.WriteString(textStr);
        }
    }
    #endregion
}
