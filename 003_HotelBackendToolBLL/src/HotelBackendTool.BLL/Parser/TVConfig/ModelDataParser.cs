/*
 * Reads the item entries of ModelInfo.xml under the install or located path's Configuration folder
 * and matches them against a TV model in three ways. UpdateModelConfig filters by year and
 * StaticMembers.TVModelName, appends each match to the shared StaticMembers.tvMasterInfo.ModelList
 * and copies its fields into other StaticMembers fields. GetDisplayTVModelInfo loads every item,
 * builds a comparison key from the panel, region and StaticMembers.m_extractedModel, and returns
 * the display model and year through ref parameters. GetIPGModelInfo looks up one item by
 * TVModelName with XPath. Each call reloads the file from disk, and m_extractedModel must be set
 * before GetDisplayTVModelInfo runs.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using HotelBackendTool.Entity.TVMasterInfo;
using HotelBackendTool.Entity;
 
using HotelBackendTool.BLL.Utils;

namespace HotelBackendTool.BLL.Parser.TVConfig
{
    class ModelDataParser
    {

        /// <summary>
        /// The file path is built by plain string concatenation, so the base path is used exactly
        /// as given, with no separator handling.
        /// </summary>
        private static string configurationFolder = "/Configuration/"; //Configuration Path
        private static string modelInfoFile = "ModelInfo.xml"; // XMl file with data
        private static string xmlElementItem = "item";
        private static string xmlAttributeYear = "Year";
        private static string xmlAttributeTVModelName = "TVModelName";
        private static string xmlAttributeModelName = "ModelName";
        private static string xmlAttributeFileName = "FileName";
        private static string xmlAttributeSeries = "Series";
        private static string xmlAttributeRegion = "Region";
        private static string xmlAttributeLCD = "LCD";
        /// <summary>
        /// XPath template filled by string.Format; {0} is placed inside single quotes and selects
        /// item children of the PCCloneModelInfo root whose TVModelName attribute equals it.
        /// </summary>
        private static string xmlNodeTVModelName = "/PCCloneModelInfo/item[@TVModelName= '{0}' ]";



        /// <summary>
        /// Returns the FileName of the last matching item, or null when the file is missing or
        /// nothing matches. Every match is added to ModelList, but the StaticMembers fields are
        /// overwritten each time, so with duplicate matches the last one wins.
        /// </summary>
        public static string UpdateModelConfig(string strInstallFilePath, string sYear)
        {
            string fileName = null;
            XmlDocument xmlDoc = new XmlDocument();
            // Resolving external resources referenced by the XML is disabled before loading.
            xmlDoc.XmlResolver = null;
            string filePath = strInstallFilePath + configurationFolder + modelInfoFile;

            if (File.Exists(filePath))
            {
                xmlDoc.Load(filePath);
                XmlElement root = xmlDoc.DocumentElement;
                XmlNodeList nodes = root.ChildNodes;
                for (int i = 0; i < nodes.Count; i++)
                {
                    // Comment nodes are skipped because the cast below to XmlElement would throw
                    // on them.
                    if (nodes[i].NodeType == XmlNodeType.Comment)
                        continue;
                    XmlElement entryItem = (XmlElement)nodes[i];
                    if (entryItem.Name == xmlElementItem)
                    {

                        ModelInfo m_modelInfo = new ModelInfo();
                        // Year and TVModelName are read for every item, so an item missing either
                        // attribute causes a NullReferenceException. A matching item must carry
                        // all seven attributes.
                        if (sYear.CompareTo(entryItem.Attributes[xmlAttributeYear].Value) == 0 &&
                            StaticMembers.TVModelName == entryItem.Attributes[xmlAttributeTVModelName].Value)
                        {

                            m_modelInfo.ModelName = entryItem.Attributes[xmlAttributeModelName].Value;
                            m_modelInfo.FileName = entryItem.Attributes[xmlAttributeFileName].Value;
                            m_modelInfo.Series = entryItem.Attributes[xmlAttributeSeries].Value;
                            m_modelInfo.TVModelName = entryItem.Attributes[xmlAttributeTVModelName].Value;
                            m_modelInfo.Region = entryItem.Attributes[xmlAttributeRegion].Value;
                            m_modelInfo.Year = entryItem.Attributes[xmlAttributeYear].Value;
                            m_modelInfo.LCD = entryItem.Attributes[xmlAttributeLCD].Value;
                            StaticMembers.tvMasterInfo.ModelList.Add(m_modelInfo);
                            fileName = m_modelInfo.FileName;
                            StaticMembers.Series = m_modelInfo.Series;
                            StaticMembers.swModel = m_modelInfo.ModelName;
                            StaticMembers.m_Region = m_modelInfo.Region;
                            // m_Version receives the same ModelName value as swModel.
                            StaticMembers.m_Version = m_modelInfo.ModelName;
                        }

                    }
                }


            }
            return fileName;
        }

        /// <summary>
        /// Leaves sYear and sDisplayModel unchanged when the file is missing, sModel does not start
        /// with 'H', or no entry matches.
        /// </summary>
        public static void GetDisplayTVModelInfo(string sPanel,
                                                 string sModel,
                                                 string sRegion,
                                                 string strVersionLoad,
                                                 ref string sYear,
                                                 ref string sDisplayModel)
        {
            string path = string.Empty;
            List<ModelInfo> _modelInfoList = new List<ModelInfo>();
            // getPathLocation fills path through its ref parameter; the XML is then read from that
            // base rather than from an install path argument.
            FileUtils.getPathLocation(ref path);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            string filePath = path + configurationFolder + modelInfoFile;

            if (File.Exists(filePath))
            {
                xmlDoc.Load(filePath);
                XmlElement root = xmlDoc.DocumentElement;
                XmlNodeList nodes = root.ChildNodes;
                for (int i = 0; i < nodes.Count; i++)
                {
                    if (nodes[i].NodeType == XmlNodeType.Comment)
                        continue;
                    XmlElement entryItem = (XmlElement)nodes[i];
                    if (entryItem.Name == xmlElementItem)
                    {
                        ModelInfo _modelInfo = new ModelInfo();
                        _modelInfo.ModelName = entryItem.Attributes[xmlAttributeModelName].Value.ToString();
                        _modelInfo.FileName = entryItem.Attributes[xmlAttributeFileName].Value.ToString();
                        _modelInfo.Series = entryItem.Attributes[xmlAttributeSeries].Value.ToString();
                        _modelInfo.TVModelName = entryItem.Attributes[xmlAttributeTVModelName].Value.ToString();
                        _modelInfo.Region = entryItem.Attributes[xmlAttributeRegion].Value.ToString();
                        _modelInfo.Year = entryItem.Attributes[xmlAttributeYear].Value.ToString();
                        _modelInfo.LCD = entryItem.Attributes[xmlAttributeLCD].Value.ToString();
                        // Every item is collected first, and any item lacking one of the seven
                        // attributes throws here.
                        _modelInfoList.Add(_modelInfo);
                    }
                }

                string sExtractMNF = null;
                string sComputeModel = null;

                // The model code taken from m_extractedModel skips its first character and keeps
                // four characters when the string is shorter than six, otherwise five. For
                // example, "ABCDEF" gives "BCDEF". The short branch needs at least five
                // characters.
                if (StaticMembers.m_extractedModel.Length < 6)
                {
                    sExtractMNF = StaticMembers.m_extractedModel.Substring(1, 4);
                }
                else
                {
                    sExtractMNF = StaticMembers.m_extractedModel.Substring(1, 5);
                }

                // The key is the first two panel characters plus the extracted code. For example,
                // panel "XY..." with "BCDEF" gives "XYBCDEF", and region "EU" below turns it into
                // "XYEBCDEF". Regions not listed keep the key without a letter.
                sComputeModel = sPanel.Substring(0, 2) + sExtractMNF;
                // An empty sModel throws here. Only models starting with 'H' go on to matching.
                if (sModel[0] == 'H')
                {
                    if (sRegion == "US" || sRegion == "USA" || sRegion == "KOR")
                    {
                        sComputeModel = sPanel.Substring(0, 2) + "N" + sExtractMNF;
                    }
                    else if (sRegion == "BRA")
                    {
                        sComputeModel = sPanel.Substring(0, 2) + "N" + sExtractMNF;
                    }
                    else if (sRegion == "EU")
                    {
                        sComputeModel = sPanel.Substring(0, 2) + "E" + sExtractMNF;
                    }
                    else if (sRegion == "MEA" || sRegion == "ASIA" || sRegion == "CHI" || sRegion == "TAIWAN" || sRegion == "PHI")
                    {
                        sComputeModel = sPanel.Substring(0, 2) + "A" + sExtractMNF;
                    }
                    else if (sRegion == "SA" || sRegion == "CHILE" || sRegion == "COLOMBIA")
                    {
                        sComputeModel = sPanel.Substring(0, 2) + "N" + sExtractMNF;
                    }

                    for (int i = 0; i < _modelInfoList.Count; i++)
                    {
                        string tvModelName = _modelInfoList[i].TVModelName;
                        string sConvertModelName;
                        // The entry name loses its first two characters and keeps seven or eight,
                        // so its length lines up with the key: 2+1+4=7 or 2+1+5=8.
                        if (StaticMembers.m_extractedModel.Length < 6)
                        {
                            sConvertModelName = tvModelName.Substring(2, 7);
                        }
                        else
                        {
                            if (tvModelName == "HG32NE460FF" || tvModelName == "HG32NE470FF" ||
                                tvModelName == "HG32NE477FF" || tvModelName == "HG50NE460HF" ||
                                tvModelName == "HG50NE470HF" || tvModelName == "HG50NE477HF" ||
                                tvModelName == "HG32NE473FF" || tvModelName == "HG50NE478HF" ||
                                tvModelName == "HG32EE590HK" || tvModelName == "HG49EE590HK")
                            {
                                // For these listed names the eighth character is forced to "F".
                                // For example, "HG32EE590HK" becomes "32EE590F", whereas
                                // Substring(2,8) would give "32EE590H".
                                sConvertModelName = tvModelName.Substring(2, 7) + "F";
                            }
                            else
                            {
                                sConvertModelName = tvModelName.Substring(2, 8);
                            }

                        }

                        // The first entry whose converted name, region and ModelName (compared
                        // against strVersionLoad) all match wins, and the loop stops there.
                        if (sConvertModelName == sComputeModel &&
                            _modelInfoList[i].Region == sRegion &&
                            _modelInfoList[i].ModelName == strVersionLoad)
                        {
                            sDisplayModel = tvModelName;
                            sYear = _modelInfoList[i].Year;
                            break;
                        }

                    }
                }



            }

        }

        /// <summary>
        /// Copies Region, ModelName and Year of the first item whose TVModelName equals sModel into
        /// the ref parameters. It leaves them unchanged when the file is missing or no item
        /// matches.
        /// </summary>
        public static void GetIPGModelInfo(string sModel,
                                           ref string ModelNam,
                                           ref string sRegion,
                                           ref string sYear)
        {


            XmlDocument xmlDoc = null;

            try
            {
                string path = string.Empty;
                FileUtils.getPathLocation(ref path);
                string filePath = path + configurationFolder + modelInfoFile;
                xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                if (File.Exists(filePath))
                {
                    xmlDoc.Load(filePath);
                    if (xmlDoc != null)
                    {
                        if (string.Format(xmlNodeTVModelName, sModel) != null)
                        {
                            // SelectNodes returns matches in document order, so nodes[0] is the
                            // first item in the file with that TVModelName.
                            XmlNodeList nodes = xmlDoc.SelectNodes(string.Format(xmlNodeTVModelName, sModel));
                            if (nodes != null && nodes.Count > 0)
                            {
                                // A matched item without Region, ModelName or Year throws a
                                // NullReferenceException here, and it reaches the caller.
                                sRegion = Convert.ToString(nodes[0].Attributes[xmlAttributeRegion].Value);
                                ModelNam = Convert.ToString(nodes[0].Attributes[xmlAttributeModelName].Value);
                                sYear = Convert.ToString(nodes[0].Attributes[xmlAttributeYear].Value);
                            }
                        }
                    }

                }
            }
            finally
            {
                // The finally block only drops the local document reference. There is no catch, so
                // load or XPath errors propagate to the caller.
                if (xmlDoc != null)
                {
                    xmlDoc = null;
                }

            }



        }



    }
}
