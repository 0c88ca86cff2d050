/*
 * Static helpers for TV model handling. They derive a panel code and a short model code from a
 * full model number, and decide from model, panel, region and model type whether satellite input
 * is enabled. They also convert channel names between plain text and a two-chars-per-character
 * layout and write a fixed-size record. GetSatEnable stores its inputs in StaticMembers before
 * calling GetSatEnable2016Models, which reads them back from there, so the two must be called in
 * that order.
 */
using System;
using System.Linq;
using System.IO;
using HotelBackendTool.Entity;
namespace HotelBackendTool.BLL.Utils
{
    class Utils
    {

        ///<summary>
        ///Gets the panel value from the TV model number
        /// </summary>
        public static string GetPanel(string tvModelNo)
        {
            string sTemp = null;
            if (!String.IsNullOrEmpty(tvModelNo))
            {
                // Takes characters 2 and 3 followed by character 0; for example "AB12CD" gives
                // "12A". Non-empty inputs shorter than 4 characters throw
                // ArgumentOutOfRangeException.
                sTemp = tvModelNo.Substring(2, 2) + tvModelNo.Substring(0, 1);
            }
            return sTemp;
        }

        public static string getSModel(string sModel)
        {
            // Inputs starting with 'H' must have at least 10 characters for the index 9 checks and
            // the five-character substring. Other inputs need at least 8 characters.
            if (sModel[0].Equals('H'))
            {
                // The first four branches all build character 0 plus characters 5 to 9; the later
                // branches take only characters 5 to 8.
                if ((sModel.Substring(sModel.Length - 2, 1) == "W") || (sModel.Substring(sModel.Length - 2, 1) == "U"))
                    sModel = sModel.Substring(0, 1) + sModel.Substring(5, 5);
                else if (sModel[9].Equals('T') && !(sModel.Substring(4, 2) == "AD"))
                {
                    sModel = sModel.Substring(0, 1) + sModel.Substring(5, 5);
                }
                else if (sModel[9].Equals('V'))
                {
                    sModel = sModel.Substring(0, 1) + sModel.Substring(5, 5);
                }
                else if (sModel.Substring(9, 1) == "U" || sModel.Substring(9, 1) == "W")
                {
                    sModel = sModel.Substring(0, 1) + sModel.Substring(5, 5);
               }

                else if (sModel == "HG32NE460FF" || sModel == "HG32NE470FF" || sModel == "HG32NE477FF" ||
                        sModel == "HG50NE460HF" || sModel == "HG50NE470HF" || sModel == "HG50NE477HF" ||
                       sModel == "HG32NE473FF" || sModel == "HG50NE478HF" || sModel == "HG32EE590FK" ||
                       sModel == "HG49EE590HK")
                {
                    // For example, "HG32NE460FF" reaches this branch and becomes "H" + "E460" +
                    // "F" = "HE460F".
                    sModel = sModel.Substring(0, 1) + sModel.Substring(5, 4) + 'F';
                }
                else
                {
                    // A model of the same shape that is not in the list above gives "HE460",
                    // without the trailing F.
                    sModel = sModel.Substring(0, 1) + sModel.Substring(5, 4);

                }
            }
            else
            {
                // Character 0 plus characters 4 to 7; for example "AB12CD34" gives "ACD34".
                sModel = sModel.Substring(0, 1).ToString() + sModel.Substring(4, 4).ToString();

            }

            return sModel;
        }

        public static bool GetSatEnable2016Models()
        {
            bool bSat = false;
            // Reads the values stored by GetSatEnable, so it reflects the most recent call to that
            // method.
            string sPanel = StaticMembers.m_Panel;
            string sModel = StaticMembers.m_extractedModel;
            string sRegion = StaticMembers.m_Region;
            string sModelType = StaticMembers.modelType;

            if (sPanel.Length >= 2)
                sPanel = sPanel.Substring(0, 2);


            // For EU the model must match a SatelliteModelSeries member name exactly, because
            // Enum.IsDefined compares the whole string.
            if( sModelType == ConstValues.ModelType.DVB.ToString() &&  sRegion == ConstValues.Region.EU.ToString() &&(
            Enum.IsDefined(typeof(ConstValues.SatelliteModelSeries), sModel)))
            {
                bSat=true;
            }
            else
            {
                // For ASIA the model only needs to contain "HE692" anywhere in it.
                if(sModelType == ConstValues.ModelType.DVB.ToString() &&  sRegion == ConstValues.Region.ASIA.ToString() && sModel.Contains(ConstValues.SatelliteModelSeries.HE692.ToString())) 
                {
                    bSat = true;
                }
                else
                {
                    bSat = false;
                }
            }
            return bSat;
        }

        public static bool GetSatEnable(string sPanel, string sModel, string modelType, string sRegion)
        {
            bool bSat = false;
            string sPan = sPanel;
            // Stored before any check so GetSatEnable2016Models, called below, sees these same
            // values.
            StaticMembers.m_Panel = sPanel;
            StaticMembers.m_extractedModel = sModel;
            StaticMembers.m_Region = sRegion;
            StaticMembers.modelType = modelType;
            
            if (sPanel.Length >= 2)
                sPan = sPanel.Substring(0, 2);

            // Only DVB models can enable satellite; any other model type returns false.
            if (modelType == ConstValues.ModelType.DVB.ToString())
            {
                if (sRegion == ConstValues.Region.ASIA.ToString())
                {
                    if (GetSatEnable2016Models())
                    {
                        bSat=true;
                    }
                }
                if (sRegion == ConstValues.Region.EU.ToString())
                {
                   // LD467 models qualify only when the first two characters of the panel are not
                   // "22".
                   if ((sModel == ConstValues.ModelSeries.LD467.ToString() || sModel == ConstValues.ModelSeries.LD467H.ToString())
                        && sPan != "22")
                        bSat = true;

                    else if (sModel == ConstValues.ModelSeries.UD500.ToString() ||
                        sModel == ConstValues.ModelSeries.UD550.ToString() ||
                        sModel == ConstValues.ModelSeries.UD5000H.ToString() ||
                        sModel == ConstValues.ModelSeries.UD5500H.ToString() ||
                        sModel == ConstValues.ModelSeries.UD650.ToString() ||
                        sModel == ConstValues.ModelSeries.UD6500H.ToString() ||
                        sModel == ConstValues.ModelSeries.HB675.ToString() ||
                        sModel == ConstValues.ModelSeries.HB890.ToString() ||
                        sModel == ConstValues.ModelSeries.HB673.ToString() ||
                        sModel == ConstValues.ModelSeries.HB690.ToString())
                        bSat = true;

                    else if (sModel == ConstValues.ModelSeries.HA590.ToString() ||
                        sModel == ConstValues.ModelSeries.HA590H.ToString() ||
                        sModel == ConstValues.ModelSeries.HA790.ToString() ||
                        sModel == ConstValues.ModelSeries.HA790H.ToString() ||
                        sModel == ConstValues.ModelSeries.HC675H.ToString() ||
                        sModel == ConstValues.ModelSeries.HC675.ToString() ||
                        sModel == ConstValues.ModelSeries.HC890H.ToString() ||
                        sModel == ConstValues.ModelSeries.HC890.ToString() ||
                        sModel == ConstValues.ModelSeries.HC690.ToString() ||
                        sModel == ConstValues.ModelSeries.HA476.ToString() ||
                        sModel == ConstValues.ModelSeries.HA476H.ToString() ||
                        sModel == ConstValues.ModelSeries.HC690H.ToString() ||
                        sModel == ConstValues.ModelSeries.HC690.ToString() ||
                        sModel == ConstValues.ModelSeries.HC690H.ToString() ||
                        sModel == ConstValues.ModelSeries.HC890V.ToString() ||
                        sModel.Contains(ConstValues.ModelSeries.HD590.ToString())||
                        sModel.Contains(ConstValues.ModelSeries.HD690.ToString())||
                        sModel.Contains(ConstValues.ModelSeries.HD790.ToString())||
                        sModel.Contains(ConstValues.ModelSeries.HD890.ToString())||
                        sModel.Contains(ConstValues.ModelSeries.HD696.ToString()))
                        bSat = true;
                        else if (GetSatEnable2016Models())
                        { 
                            // Models not named in the lists above still qualify if they pass the
                            // EU check in GetSatEnable2016Models.
                            bSat = true; 
                        }

                }
            }
            return bSat;
        }

        /// <summary>
        /// writeDataInFile
        /// </summary>
        public static void writeDataInFile(string sExtraFile, FileStream fs)
        {
            // Always writes exactly 256 bytes: one byte per character, then zeros up to the end.
            // For example "abc" is written as 3 bytes followed by 253 zeros.
            int size = 256;
            byte[] bValue = new byte[size];
            ushort i = ushort.Parse("0");

            for (i = 0; i < size; i++)
            {
                // The cast keeps only the low 8 bits of each character, and characters beyond
                // position 255 are dropped.
                if (i < sExtraFile.Length)
                    bValue[i] = (byte)sExtraFile[i];
                else
                    bValue[i] = 0;
            }

            fs.Write(bValue, 0, size);
        }

        /// <summary>
        /// ChangeChannelunicodetoString
        /// </summary>
        public static string ChangeChannelunicodetoString(string channelName)
        {
            // An empty name is returned unchanged.
            if (channelName.Length == 0)
                return channelName.TrimEnd('\0');
            // Expects an even length: each character pair yields its second character, so an odd
            // length throws on the last pair.
            char[] temp = new char[channelName.Length / 2];
            int j = 0;
            for (int i = 0; i < channelName.Length; i += 2)
            {
                // For example "\0A\0B" yields "AB".
                temp[j] = channelName[i + 1];
                j++;
            }

            String name = new string(temp);
            // Trailing nulls are trimmed first, then trailing spaces, so padding made of either is
            // removed.
            name = name.TrimEnd('\0');
            name = name.TrimEnd(' ');
            return name;
        }

        /// <summary>
        /// ChangeChannelstringtounicode
        /// </summary>
        public static string ChangeChannelstringtounicode(string channelName)
        {
            // Builds the layout ChangeChannelunicodetoString reads: each character follows a '\0',
            // so "AB" becomes "\0A\0B" and converts back to "AB".
            char[] temp = new char[channelName.Length * 2];
            int j = 0;

            for (int i = 0; i < channelName.Length * 2; i += 2)
            {
                temp[i] = '\0';
                temp[i + 1] = (char)channelName[j];
                j++;
            }
            String name = new string(temp);
            return (name);
        }
    }
}
