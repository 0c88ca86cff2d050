/*
 * Three public entry points choose the file name: IPSupport uses NEW_FADAT and the other two use
 * FADAT. All three share one writer that reads only the static clone state, so StaticMembers must
 * be filled before a save. The writer puts out the four fixed text fields, then the numeric items,
 * then one CRC byte, and turns any failure into a TVAppException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Hospitality;

namespace HotelBackendTool.BLL.Formatter
{
    /// <summary>
    /// Writes the factory data of the clone (StaticMembers.fADATEntity) as the FADAT file that
    /// FactoryBinParser.Load_FADATFile_2011 and GetModel_2012 read back: 25-byte version, 20-byte region,
    /// 15-byte model, 68-byte panel, 2-byte data length, 8-byte items (id, value), CRC byte.
    /// </summary>
    internal static class FactoryFormatter
    {
        public static bool Save_FADATFile_IPSupport(string sPath, string sFormat, string sPassword, string sModel)
        {
            return Save_FADATFile(sPath + ConstValues.NEW_FADAT);
        }

        public static bool Save_FADATFile_NonIPSupport(string sPath, string sFormat, string sPassword, string sModel)
        {
            return Save_FADATFile(sPath + ConstValues.FADAT);
        }

        public static bool Save_FADATFile_2011(string sPath, string sFormat, string sPassword, string sModel)
        {
            return Save_FADATFile(sPath + ConstValues.FADAT);
        }

        /// <summary>
        /// Returns true on success and never returns false, since every failure throws instead.
        /// </summary>
        private static bool Save_FADATFile(string fileName)
        {
            try
            {
                using (FileStream fadatFile = new FileStream(fileName, FileMode.Create))
                {
                    WriteText(fadatFile, StaticMembers.m_Version, ConstValues.VERSION_LEN);
                    WriteText(fadatFile, StaticMembers.m_Region, ConstValues.REGION_LEN);
                    WriteText(fadatFile, StaticMembers.m_extractedModel, ConstValues.MODEL_LEN);
                    WriteText(fadatFile, StaticMembers.m_Panel, ConstValues.PANEL_LEN);

                    // Only numeric values have a FADAT form; the others ("hh-mm", "") are the XML's own.
                    int value;
                    // A null iValue also fails TryParse, so such an item is dropped as well.
                    List<HospitalityFactoryItem> items = StaticMembers.fADATEntity.fileData.FindAll(item => int.TryParse(item.iValue, out value));
                    // Example: three numeric items give 24, written as the bytes 24 and 0 on a
                    // little-endian machine, and the CRC starts from their sum, 24.
                    ushort dataLength = (ushort)(items.Count * 8);
                    byte[] byDataLength = BitConverter.GetBytes(dataLength);
                    fadatFile.Write(byDataLength, 0, byDataLength.Length);
                    byte crc = (byte)(byDataLength[0] + byDataLength[1]);

                    // One buffer is reused for every item. Each pass overwrites the id at bytes
                    // 0-3 and the value at bytes 4-7, and only those 8 bytes are written.
                    byte[] byValue = new byte[9];
                    foreach (HospitalityFactoryItem item in items)
                    {
                        BitConverter.GetBytes(item.uiSpecialId).CopyTo(byValue, 0);
                        BitConverter.GetBytes(int.Parse(item.iValue)).CopyTo(byValue, 4);
                        fadatFile.Write(byValue, 0, 8);
                        // Byte additions wrap modulo 256, so the CRC stays one byte however many
                        // items are added.
                        crc += StaticMembers.CalculateCRC(byValue, (ushort)byValue.Length);
                    }
                    fadatFile.WriteByte(crc);
                }
            }
            catch (Exception ex)
            {
                // The message is parsed as an ErrorCodes name, so an I/O message gives ER_UNKNOWN.
                throw new TVAppException(ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Writes at most length - 1 ASCII characters and pads with zeros, so the last byte is
        /// always zero and null gives an all-zero field. Characters outside ASCII become '?'.
        /// Example: "ABC" at length 15 gives 3 text bytes and 12 zero bytes.
        /// </summary>
        private static void WriteText(FileStream fadatFile, string text, int length)
        {
            byte[] field = new byte[length];
            if (text != null)
            {
                Encoding.ASCII.GetBytes(text, 0, Math.Min(text.Length, length - 1), field, 0);
            }
            fadatFile.Write(field, 0, length);
        }
    }
}
