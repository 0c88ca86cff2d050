using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Linq;

namespace HotelBackendTool.BLL.Parser.Hospitality
{
    /// <summary>
    /// Reads and Parse the Xml File
    /// </summary>
    internal class HospitalityMenuParser
    {
        /// <summary>
        /// IDs that CheckValidFADATValues removes from the factory list before appending its own
        /// entries. Several are added back with fixed values: 494, 595, 274, 268 and 373 always,
        /// 746, 748, 672 and 674 for some models, and one of 516, 517, 650, 749 or 670. Values the
        /// list held for these IDs are therefore discarded.
        /// </summary>
        private uint[] specialIDUpdation = { 494, 595, 274, 268, 746, 748, 373, 516, 517, 650, 749, 670, 672, 674 };

        /// <summary>
        /// Model Name Null
        /// </summary>
        private string modelNameNull = "Model name is null";

        /// <summary>
        /// Config folder constant
        /// </summary>
        private string configFolder = @"/Configuration/";

        /// <summary>
        /// Xml extension
        /// </summary>
        private string xmlExtension = ".xml";

        /// <summary>
        /// Name of the mode attribute
        /// </summary>
        private string factoryAttributeMode = "mode";

        /// <summary>
        /// String variable to hold the value of 'interactive'
        /// </summary>
        private string interactiveString = "INTERACTIVE";

        /// <summary>
        /// Name of the title attribute
        /// </summary>
        private string attributeTitle = "title";

        /// <summary>
        /// Name of the parent attribute
        /// </summary>
        private string attributeParent = "parent";

        /// <summary>
        /// Name of the type attribute
        /// </summary>
        private string attributeType = "type";

        /// <summary>
        /// Name of the id attribute
        /// </summary>
        private string attributeID = "id";

        /// <summary>
        /// Name of the enable attribute
        /// </summary>
        private string attributeEnable = "enable";

        /// <summary>
        /// Name of the vendor attribute
        /// </summary>
        private string attributeVendor = "vendor";

        /// <summary>
        /// Constant value for the default node
        /// </summary>
        private string elementConstDefault = "default";

        /// <summary>
        /// Constant value for the standalone node
        /// </summary>
        private string elementConstStandalone = "standalone";

        /// <summary>
        /// Constant value for the factory node
        /// </summary>
        private string elementFactory = "Factory";

        /// <summary>
        /// Constant value to compare with the My Channel tag
        /// </summary>
        private string myChannelSpecialID = "ID_SIRCH_HOME_MYCHANNEL";

        /// <summary>
        /// Constant value to compare with the source POWER ON element
        /// </summary>
        private string powerOnSourceSpecialID = "ID_HOTEL_POWER_ON_SOURCE";

        /// <summary>
        /// Constant value to compare with the anynet return element
        /// </summary>
        private string anynetRetrunSourceSpecialID = "ID_HOTEL_ANYNET_P_RETURN_SOURCE";

        /// <summary>
        /// Special ID for RJP HDMI
        /// </summary>
        private string rjpHdmiOptionSpecialID = "ID_HOTEL_RJP_HDMI_OPTION";

        /// <summary>
        /// Condition flag for the RJP HDMI option
        /// </summary>
        public bool IsRJPCond = false;

        /// <summary>
        /// String const for T-NT14L
        /// </summary>
        private string strNT14L = "T-NT14L";

        /// <summary>
        /// Defines TAG_Mst
        /// </summary>
        private string tagNameMst = "T-MST";

        /// <summary>
        /// Defines TAG_MS14J
        /// </summary>
        private string tagNameMS14J = "T-MS14J";

        /// <summary>
        /// Defines TAG_US
        /// </summary>
        private string tagNameUS = "US";

        /// <summary>
        /// Defines TAG_USA
        /// </summary>
        private string tagNameUSA = "USA";

        /// <summary>
        /// SW Version T-MST12D
        /// </summary>
        private string tagNameMST12D = "T-MST12D";

        /// <summary>
        /// SW Version T-MST9
        /// </summary>
        private string tagNameMST9 = "T-MST9";

        /// <summary>
        /// SW Version for checking CBT RJP TARGET Option
        /// </summary>
        private string tagNameNVTE4AUSCB = "T-NVTE4AUSCB";

        /// <summary>
        /// SW Version for checking NVT Germany RJP TARGET Option
        /// </summary>
        private string tagNameNVTF6DEUCB = "T-NVTF6DEUCB";

        /// <summary>
        /// SW Version for checking NVT AKU models for RJP TARGET Option
        /// </summary>
        private string tagNameNVTF6AKUCB = "T-NVTF6AKUCB";

        /// <summary>
        /// SW Version T-MST14J
        /// </summary>
        private string tagNameMST14J = "T-MST14J";

        /// <summary>
        /// SW Version T-NT14U
        /// </summary>
        private string tagNameNT14U = "T-NT14U";

        /// <summary>
        /// SW Version prefix T-NT
        /// </summary>
        private string tagNameNT = "T-NT";

        /// <summary>
        /// SW Version T-N14LJ
        /// </summary>
        private string tagNameN14LJ = "T-N14LJ";

        /// <summary>
        /// Tag constant of AUS model
        /// </summary>
        private string tagNameMST9AUS = "T-MST9AUS";

        /// <summary>
        /// SW Version T-MST10
        /// </summary>
        private string tagNameMST10 = "T-MST10";

        /// <summary>
        /// Tag constant of DEU model
        /// </summary>
        private string tagNameMST9DEU = "T-MST9DEU";

        /// <summary>
        /// SW Version T-MST12
        /// </summary>
        private string tagNameMST12 = "T-MST12";

        /// <summary>
        /// SW Version for checking CBT RJP TARGET Option
        /// </summary>
        private string tagNameNVT = "T-NVT";

        /// <summary>
        /// These three hold the same strings as strNT14L, tagNameMst and tagNameMS14J.
        /// IsSpecialIDExist matches m_Version against them to choose which enum it checks.
        /// </summary>
        private string swNameTNT14L = "T-NT14L";
        private string swNameTMST = "T-MST";
        private string swNameTMS14J = "T-MS14J";

        /// <summary>
        /// variable to hold '0' 
        /// </summary>
        private string zero = "0";

        /// <summary>
        /// variable to hold '1'
        /// </summary>
        private string one = "1";

        /// <summary>
        /// Variable to hold '2'
        /// </summary>
        private string two = "2";

        /// <summary>
        /// SW Models for 2016 Smart models
        /// </summary>
        private string[] SmartModelsSWName2016 = { "T-N14UKAKUCB", "T-N14UKDEUCB", "T-M14HKAKUCB", "T-M14HKDEUCB", "T-M14HKDCNCB", "T-N14UKDCNCB" };

        /// <summary>
        /// SW Models for 2016 Non Smart models
        /// </summary>
        private string[] NonSmartModelsSWName2016 = { "T-NT16MDEUCB", "T-NT16LAKUCB", "T-NT16LDEUCB", "T-N14LKIBRCB", "T-NT17LIPHCB", "T-NT17LDEUCB", "T-NT17LAKUCB" };

        /// <summary>
        /// SW Models for 2017 Non Smart models
        /// </summary>
        private string[] NonSmartModelsSWName2017 = { "T-NT17LDEUCB", "T-NT17LIPHCB", "T-NT16LDEUCB", "T-NT16LAKUCB" };

        /// <summary>
        /// Software versions for which a 2018 model year reuses the SpecialID2016NT14 enum in
        /// XmlParseFactoryNode. Matching is by exact string equality with m_Version.
        /// </summary>
        private string[] NonSmartModelsSWName2018 = { "T-NT17LDEUCB", "T-NT17LAKUCB", "T-NT17LIPHCB" };

        /// <summary>
        /// Converted to a string and written into SelectedValue for the power-on source and anynet
        /// return items, so those items end up with "0" instead of their XML default.
        /// </summary>
        private int zeroInitialization = 0;

        /// <summary>
        /// A new list is assigned at the start of every ReadXMLConfigHospitality call, so entries
        /// never pile up across calls. It is null until the first call. FillHotelMenuValues and
        /// CheckValidFADATValuesNew read it through the static hospitalityMenuParser instance, not
        /// through the instance they run on.
        /// </summary>
        public List<Entity.HospitalityMenu> HospitalityMenuList { get; set; }

        /// <summary>
        /// Reads the XML file
        /// </summary>
        /// <param name="modelFile">model file to read</param>
        public void ReadXMLConfigHospitality(string modelFile)
        {
            // Reset before any check is made. After a failure the list is empty instead of still
            // holding the previous file's entries.
            HospitalityMenuList = new List<Entity.HospitalityMenu>();

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver set, external DTDs and entities referenced by the file are not
                // fetched during Load.
                xmlDoc.XmlResolver = null;

                // The model name is checked here even though it plays no part in the path. The
                // ArgumentNullException thrown is caught below and rethrown as
                // ER_HOTEL_MENU_MODEL_NAME_NOT_FOUND.
                if (null == Entity.StaticMembers.swModel)
                    throw new System.ArgumentNullException(this.modelNameNull);

                string path = this.configFolder + modelFile;
                // Example: modelFile "M1" gives BaseDirectory + "/Configuration/M1.xml". Pass
                // modelFile without an extension, because ".xml" is always appended.
                string xmlPath = System.AppDomain.CurrentDomain.BaseDirectory + path + this.xmlExtension;

                // A missing file is reported as ER_HOTEL_MENU_FILE_NOT_FOUND through the catch
                // below, before Load is ever called.
                if (!File.Exists(xmlPath)) throw new FileNotFoundException();

                xmlDoc.Load(xmlPath);

                XmlNode rootNode = xmlDoc.DocumentElement;
                XmlNodeList rootTagNodesList = rootNode.ChildNodes;

                for (int index = 0; index < rootTagNodesList.Count; index++)
                {
                    // This is an explicit cast, so every child of the root must be an element. An
                    // XML comment or processing instruction at that level throws
                    // InvalidCastException, which reaches the caller through the general catch.
                    XmlElement currentNode = (XmlElement)rootTagNodesList[index];

                    if (currentNode != null)
                    {
                        if (currentNode.Name == this.elementFactory)
                        {
                            // The assignment replaces the list. When the root holds several
                            // Factory elements, only the items of the last one are kept.
                            HospitalityMenuList = XmlParseFactoryNode(currentNode);
                        }
                    }
                }

            }
            catch (System.ArgumentNullException)
            {
                // Every ArgumentNullException from the try block ends up here, including ones
                // raised inside XmlParseFactoryNode, not only the model-name check above.
                throw new Exceptions.TVAppException(ErrorCodes.ER_HOTEL_MENU_MODEL_NAME_NOT_FOUND);
            }
            catch (FileNotFoundException)
            {
                throw new Exceptions.TVAppException(ErrorCodes.ER_HOTEL_MENU_FILE_NOT_FOUND);
            }
            catch (System.Exception ex)
            {
                // Other errors, such as malformed XML, missing attributes or unknown id names,
                // reach the caller with their original exception type.
                throw ex;
            }
            finally
            { }
        }

        /// <summary>
        /// Parses 'Factory' Node and it's Child
        /// </summary>
        /// <param name="elmCurrNode">Xml node element</param>
        /// <returns>List Containing  all Textboxes</returns>
        private List<Entity.HospitalityMenu> XmlParseFactoryNode(XmlElement elmCurrNode)
        {
            // Collects one HospitalityMenu per non-interactive child of the Factory element, in
            // document order. Children that are skipped leave no placeholder in the result.
            List<Entity.HospitalityMenu> _listItems = new List<Entity.HospitalityMenu>();

            try
            {
                Entity.HospitalityMenu hospitalityMenu = null;

                XmlNodeList rootTagNodesList = elmCurrNode.ChildNodes;

                for (int index = 0; index < rootTagNodesList.Count; index++)
                {
                    // The same cast rule as in the reader applies: each child of Factory must be
                    // an element.
                    XmlElement currentNode = (XmlElement)rootTagNodesList[index];

                    // Every child needs a mode attribute; if it is missing, reading Value throws
                    // NullReferenceException. ToUpper makes the comparison case-insensitive, so
                    // "interactive" and "Interactive" items are both left out of the list.
                    if (currentNode.Attributes[this.factoryAttributeMode].Value.ToUpper() == this.interactiveString)
                    {
                    }
                    else
                    {
                        hospitalityMenu = new Entity.HospitalityMenu();

                        //Parses mandatory attributes

                        hospitalityMenu.Title = currentNode.Attributes[this.attributeTitle].Value;
                        // title, parent, type, id, enable, mode and vendor are all required. If
                        // any one is missing, reading its Value throws and the whole parse stops.
                        hospitalityMenu.Parent = currentNode.Attributes[this.attributeParent].Value;

                        string strType = currentNode.Attributes[this.attributeType].Value;

                        // Region is compared case-insensitively with the enum names. In these
                        // three regions the My Channel item is dropped unless the year check below
                        // finds a match.
                        if (Entity.StaticMembers.m_sRegion.ToUpper() == ConstValues.Region.MEA.ToString() ||
                            Entity.StaticMembers.m_sRegion.ToUpper() == ConstValues.Region.ASIA.ToString() ||
                            Entity.StaticMembers.m_sRegion.ToUpper() == ConstValues.Region.TAIWAN.ToString())
                        {
                            if (currentNode.Attributes[this.attributeID].Value == this.myChannelSpecialID)
                            {
                                // IndexOf tests whether Year appears as a substring of each year
                                // enum name. For example, Year "2016" is found in "Y2016", so the
                                // item is kept. Year "2018" matches none of the five names, so
                                // continue skips the item.
                                if (ConstValues.ModelYear.Y2013.ToString().IndexOf(Entity.StaticMembers.Year) == -1 &&
                                    ConstValues.ModelYear.Y2014.ToString().IndexOf(Entity.StaticMembers.Year) == -1 &&
                                    ConstValues.ModelYear.Y2015.ToString().IndexOf(Entity.StaticMembers.Year) == -1 &&
                                    ConstValues.ModelYear.Y2016.ToString().IndexOf(Entity.StaticMembers.Year) == -1 &&
                                    ConstValues.ModelYear.Y2017.ToString().IndexOf(Entity.StaticMembers.Year) == -1)
                                {
                                    continue;
                                }
                            }
                        }

                        // TEXT is the fallback when the type attribute names no ControlType
                        // member. Enum.IsDefined with a string matches names case-sensitively,
                        // which is why the value is upper-cased before both calls.
                        Entity.ControlType currCntlType = Entity.ControlType.TEXT;

                        if (Enum.IsDefined(typeof(Entity.ControlType), strType.ToUpper()))
                        {
                            currCntlType = (Entity.ControlType)Enum.Parse(typeof(Entity.ControlType), strType.ToUpper());

                        }

                        // Only RANGECTRL changes here: it is stored as LISTBOX, so
                        // type="rangectrl" becomes controlType "listbox". Every other member
                        // passes through unchanged.
                        switch (currCntlType)
                        {
                            case Entity.ControlType.CHECKBOX:
                                currCntlType = Entity.ControlType.CHECKBOX;
                                break;
                            case Entity.ControlType.TEXT:
                                currCntlType = Entity.ControlType.TEXT;
                                break;
                            case Entity.ControlType.LISTBOX:
                                currCntlType = Entity.ControlType.LISTBOX;
                                break;
                            case Entity.ControlType.RANGECTRL:
                                currCntlType = Entity.ControlType.LISTBOX;
                                break;
                            case Entity.ControlType.TEXTBOX:
                                currCntlType = Entity.ControlType.TEXTBOX;
                                break;
                            case Entity.ControlType.RICHTEXTBOX:
                                currCntlType = Entity.ControlType.RICHTEXTBOX;
                                break;
                            case Entity.ControlType.LABEL:
                                currCntlType = Entity.ControlType.LABEL;
                                break;
                            default:
                                break;
                        }

                        string strCntlType = Enum.GetName(typeof(Entity.ControlType), currCntlType);

                        if (null != strCntlType)
                        {
                            // Stored in lower case. The label test further down lower-cases the
                            // LABEL name before comparing, for the same reason.
                            hospitalityMenu.controlType = strCntlType.ToLower();
                        }

                        // bool.Parse accepts "true" or "false" in any letter case and throws
                        // FormatException for anything else, including "1" and "0".
                        hospitalityMenu.Enabled = bool.Parse(currentNode.Attributes[this.attributeEnable].Value);
                        hospitalityMenu.Id = currentNode.Attributes[this.attributeID].Value;

                        // The first matching branch picks the enum that turns the id name into a
                        // number. Year uses the same substring test as above, and the version
                        // lists use exact equality. Enum.Parse throws ArgumentException when the
                        // id name is not a member of the chosen enum, and that ends the parse.
                        if (ConstValues.ModelYear.Y2016.ToString().IndexOf(Entity.StaticMembers.Year) != -1 &&
                            (Array.Exists(this.SmartModelsSWName2016, d => d.ToString() == Entity.StaticMembers.m_Version)))
                        {
                            //new code for 2016
                            hospitalityMenu.SpecialId = (int)System.Enum.Parse(typeof(Entity.Hospitality.SpecialID2016N14U), currentNode.Attributes[this.attributeID].Value.ToString());
                        }
                        else if (ConstValues.ModelYear.Y2016.ToString().IndexOf(Entity.StaticMembers.Year) != -1 &&
                            (Array.Exists(this.NonSmartModelsSWName2016, d => d.ToString() == Entity.StaticMembers.m_Version)))
                        {
                            // Non-smart 2016 versions use SpecialID2016NT14, the same enum the
                            // 2018 branch below uses.
                            hospitalityMenu.SpecialId = (int)System.Enum.Parse(typeof(Entity.Hospitality.SpecialID2016NT14), currentNode.Attributes[this.attributeID].Value.ToString());
                        }
                        else if (ConstValues.ModelYear.Y2018.ToString().IndexOf(Entity.StaticMembers.Year) != -1 &&
                            (Array.Exists(this.NonSmartModelsSWName2018, d => d.ToString() == Entity.StaticMembers.m_Version)))
                        {
                            //new code for 2018
                            hospitalityMenu.SpecialId = (int)System.Enum.Parse(typeof(Entity.Hospitality.SpecialID2016NT14), currentNode.Attributes[this.attributeID].Value.ToString());
                        }
                        else if (Entity.StaticMembers.m_Version.Contains(strNT14L) || Entity.StaticMembers.m_Version.Contains(tagNameNVT) || Entity.StaticMembers.swModel.Contains(tagNameN14LJ))
                        {
                            // new code for 2014 NT
                            hospitalityMenu.SpecialId = (int)System.Enum.Parse(typeof(Entity.Hospitality.SpecialIDNT14), currentNode.Attributes[this.attributeID].Value.ToString());
                        }
                        else if (Entity.StaticMembers.m_Version.Contains(tagNameNT14U))
                        {
                            //new code for 2015 NT
                            hospitalityMenu.SpecialId = (int)System.Enum.Parse(typeof(Entity.Hospitality.SpecialIDNT14U), currentNode.Attributes[this.attributeID].Value.ToString());
                        }
                        else
                        {
                            // Reached when no year or version rule above applies, for example a
                            // version containing none of the listed tags.
                            hospitalityMenu.SpecialId = (int)System.Enum.Parse(typeof(Entity.Hospitality.SpecialIDs), currentNode.Attributes[this.attributeID].Value.ToString());
                        }

                        // This runs after the chain. For Year exactly "2012" it replaces whatever
                        // the chain produced with a SpecialIDNT14 lookup, which can also throw if
                        // the name is missing from that enum.
                        if (Entity.StaticMembers.Year == "2012")
                        {
                            hospitalityMenu.SpecialId = (int)System.Enum.Parse(typeof(Entity.Hospitality.SpecialIDNT14), currentNode.Attributes[this.attributeID].Value.ToString());
                        }

                        // For 2015 models, IDs 854 and 855 are renumbered to 852 and 853.
                        // CheckValidFADATValues likewise accepts 852 as well as 854 as the
                        // power-on source when Year is "2015".
                        if (Entity.StaticMembers.Year == "2015" && hospitalityMenu.SpecialId == 854)
                        {
                            hospitalityMenu.SpecialId = 852;
                        }
                        else if (Entity.StaticMembers.Year == "2015" && hospitalityMenu.SpecialId == 855)
                        {
                            hospitalityMenu.SpecialId = 853;
                        }

                        // Mode is stored exactly as written in the XML, not upper-cased like the
                        // comparison above.
                        hospitalityMenu.Mode = currentNode.Attributes[this.factoryAttributeMode].Value;
                        hospitalityMenu.Vendor = currentNode.Attributes[this.attributeVendor].Value;

                        //always set to true.
                        hospitalityMenu.ControlVisibility = true;

                        //Parses optional attributes
                        XmlNodeList _nodeDefault = currentNode.ChildNodes;

                        // The LABEL member name, compared below in lower case against controlType.
                        string cntrlLabel = System.Enum.GetName(typeof(Entity.ControlType), (Entity.ControlType.LABEL));

                        // Defaults are read only for non-label items that have child nodes. Labels
                        // and childless items keep SelectedValue unset until a factory value is
                        // filled in.
                        if (null != cntrlLabel && _nodeDefault.Count > 0 && hospitalityMenu.controlType != cntrlLabel.ToLower())
                        {
                            // foreach with XmlElement casts each child, so a non-element child
                            // such as a comment throws InvalidCastException here too.
                            foreach (XmlElement xmlNode in _nodeDefault)
                            {
                                if (xmlNode.Name == this.elementConstDefault) //Equality Check
                                {
                                    XmlNodeList valueNodes = xmlNode.ChildNodes;
                                    foreach (XmlElement valueNode in valueNodes)
                                    {
                                        if (valueNode.Name == this.elementConstStandalone) //Equality Check
                                        {
                                            // If several default or standalone elements exist, the
                                            // last one read wins, because each one overwrites
                                            // SelectedValue.
                                            hospitalityMenu.SelectedValue = valueNode.Attributes[this.attributeID].Value;

                                            // These two IDs always start at "0", whatever default
                                            // the XML gives.
                                            if (hospitalityMenu.Id == this.powerOnSourceSpecialID || hospitalityMenu.Id == this.anynetRetrunSourceSpecialID)
                                            {
                                                hospitalityMenu.SelectedValue = this.zeroInitialization.ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Special case for RJP HDMI
                        if (hospitalityMenu.Id.Trim() == this.rjpHdmiOptionSpecialID)
                        {
                            // Seeing the RJP HDMI item clears the public IsRJPCond flag. Trim lets
                            // an id with surrounding spaces still match, unlike the other id
                            // comparisons in this method.
                            if (IsRJPCond)
                            {
                                IsRJPCond = false;
                            }
                        }

                        _listItems.Add(hospitalityMenu);
                    }
                }
            }
            catch (Exception xpn)
            {
                // Rethrown as the same object, so the catches in ReadXMLConfigHospitality still
                // see the original exception type.
                throw xpn;
            }

            // The list returned here replaces HospitalityMenuList in the caller.
            return _listItems;
        }



        /// <summary>
        /// Get all user controls values from FADAT XML
        /// </summary>
        /// <param name="menu">Menu item whose value needs to be retrieved</param>
        /// <returns>item value from Entity.FADATEntity</returns>
        public static bool GetFactoryValue(Entity.HospitalityMenu menu)
        {
            // Looks up, in the shared StaticMembers.fADATEntity list, the factory item whose
            // uiSpecialId equals the menu's SpecialId cast to uint. The two assignments below are
            // overwritten by the result of Find.
            Entity.Hospitality.HospitalityFactoryItem factoryItem = new Entity.Hospitality.HospitalityFactoryItem();

            factoryItem.uiSpecialId = 0;
            factoryItem.iValue = string.Empty;

            List<Entity.Hospitality.HospitalityFactoryItem> factoryItemCollection = Entity.StaticMembers.fADATEntity.fileData;

            // Find returns the first match, so when the list holds duplicate IDs the earliest one
            // is used.
            factoryItem = factoryItemCollection.Find(item => (uint)menu.SpecialId == item.uiSpecialId);

            // A zero id together with a null value counts as "no entry found". In that case the
            // menu's SelectedValue is left as XmlParseFactoryNode set it.
            if (factoryItem.uiSpecialId == 0 && factoryItem.iValue == null)
            {
                return false;
            }

            else
            {
                Debug.WriteLine(factoryItem.iValue.ToString());
                // On a match, the factory value replaces any XML default the menu had.
                menu.SelectedValue = factoryItem.iValue.ToString();
                return true;
            }

        }

        /// <summary>
        /// Overload that searches a factory entity given as an argument. On a match it writes the
        /// numeric value into itemValue and returns true. Otherwise it returns false and leaves
        /// itemValue as the caller passed it.
        /// </summary>
        public static bool GetFactoryValue(Entity.FADATEntity fadatEntity, uint uiSpecialID, ref int itemValue)
        {
            Entity.Hospitality.HospitalityFactoryItem factoryItem = new Entity.Hospitality.HospitalityFactoryItem();

            factoryItem.uiSpecialId = 0;
            // The "-1" preset is overwritten by the result of Find, so it never reaches itemValue.
            factoryItem.iValue = "-1";

            factoryItem = fadatEntity.fileData.Find(item => (uiSpecialID == item.uiSpecialId));

            if (factoryItem.uiSpecialId == 0 && factoryItem.iValue == null)
            {
                return false;
            }

            // Convert.ToInt32 throws FormatException for a non-numeric value and OverflowException
            // for one outside the int range.
            itemValue = Convert.ToInt32(factoryItem.iValue);
            return true;
        }

        /// <summary>
        /// Shared instance whose HospitalityMenuList the fill and validation methods read.
        /// </summary>
        internal static HospitalityMenuParser hospitalityMenuParser = new HospitalityMenuParser();

        /// <summary>
        /// Copies factory values into every menu of the shared instance's list, not this
        /// instance's, and ignores each per-item result. Menus with no factory entry keep their XML
        /// defaults. ReadXMLConfigHospitality must have run on hospitalityMenuParser first.
        /// </summary>
        internal void FillHotelMenuValues()
        {
            foreach (Entity.HospitalityMenu quickSetMenu in hospitalityMenuParser.HospitalityMenuList)
            {
                GetFactoryValue(quickSetMenu);
            }
        }

        /// <summary>
        /// For certain software models, replaces the 516, 517 or 650 factory entries with a single
        /// appended 670 entry that carries the same value.
        /// </summary>
        internal void CheckForX9Values()
        {
            bool isfound = false;
            string itemValue = "0";
            // Walks backward so that RemoveAt does not shift items not yet visited. Because of
            // that order, when several matching entries exist, the value kept comes from the one
            // nearest the start. Example: 516:"1" at index 2 and 516:"0" at index 5 on an AUS
            // model gives itemValue "1" and appends 670:"1".
            for (int i = Entity.StaticMembers.fADATEntity.fileData.Count() - 1; i >= 0; i--)
            {
                uint fileDataModeTag = Entity.StaticMembers.fADATEntity.fileData[i].uiSpecialId;

                // Each ID is removed only for the models listed with it. For any other model the
                // entry stays and no 670 item is added.
                if (fileDataModeTag == 516 && (Entity.StaticMembers.swModel.Contains(this.tagNameMST9AUS) || Entity.StaticMembers.swModel.Contains(this.tagNameNVTE4AUSCB)))
                {
                    itemValue = Entity.StaticMembers.fADATEntity.fileData[i].iValue;
                    Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i);
                    isfound = true;
                }

                if (fileDataModeTag == 517 && Entity.StaticMembers.swModel.Contains(this.tagNameMST9DEU))
                {
                    itemValue = Entity.StaticMembers.fADATEntity.fileData[i].iValue;
                    Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i);
                    isfound = true;
                }

                if (fileDataModeTag == 650 && (Entity.StaticMembers.swModel.Contains(this.tagNameNVTF6DEUCB) || Entity.StaticMembers.swModel.Contains(this.tagNameNVTF6AKUCB)))
                {
                    itemValue = Entity.StaticMembers.fADATEntity.fileData[i].iValue;
                    Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i);
                    isfound = true;
                }
            }

            // 670 is appended at the end without sorting and without removing any 670 entry
            // already in the list.
            if (isfound)
            {
                Entity.Hospitality.HospitalityFactoryItem hospitalityFactory = new Entity.Hospitality.HospitalityFactoryItem();

                hospitalityFactory.uiSpecialId = 670;
                hospitalityFactory.iValue = itemValue;
                Entity.StaticMembers.fADATEntity.fileData.Add(hospitalityFactory);
            }
        }

        /// <summary>
        /// Rebuilds a fixed set of factory entries. It drops IDs listed in specialIDUpdation,
        /// appends defaults chosen by year and software model, and sorts. It then adjusts the
        /// power-on related entries, removes 877 and sorts again.
        /// </summary>
        internal void CheckValidFADATValues()
        {
            string zero = "0";
            string one = "1";

            // These locals hide the class fields of the same name. The local tagNameMST14J holds
            // "T-MS14J" while the field holds "T-MST14J", and tagNameMST152015 carries the field's
            // value.
            string tagNameMST9AUS = "T-MST9AUS";
            string tagNameNVTE4AUSCB = "T-NVTE4AUSCB";
            string tagNameMST10 = "T-MST10";
            string tagNameMST9DEU = "T-MST9DEU";
            string tagNameNVTF6DEUCB = "T-NVTF6DEUCB";
            string tagNameNVTF6AKUCB = "T-NVTF6AKUCB";
            string tagNameMST12 = "T-MST12";
            string tagNameMST = "T-MST";
            string tagNameMST14J = "T-MS14J";
            string tagNameMST152015 = "T-MST14J";
            string tagNameNT14U00 = "T-NT14U";
            string tagNameNT = "T-NT";
            string tagNameN14LJ = "T-N14LJ";
            uint specialIDMST9AUS = 516;
            uint specialIDMST9DEU = 517;
            uint specialIDNVTF6 = 650;

            int DIGITAL_SOUND_OUT_MODE_OFF_FOR_2013_254 = 254;

            int SPECIAL_ID_112 = 112;
            int DIGITAL_SOUND_OUT_MODE_2013_255 = 255;
            int DIGITAL_SOUND_OUT_MODE_2013_253 = 253;

            #region
            int i;
            for (i = Entity.StaticMembers.fADATEntity.fileData.Count() - 1; i >= 0; i--)
            {
                uint fileDataModeTag = Entity.StaticMembers.fADATEntity.fileData[i].uiSpecialId;
                // IDs 112, 253, 254 and 255 are passed over before the membership test, so this
                // loop never removes them.
                if ((fileDataModeTag == (SPECIAL_ID_112))
                    || (fileDataModeTag == (DIGITAL_SOUND_OUT_MODE_2013_253))
                    || (fileDataModeTag == (DIGITAL_SOUND_OUT_MODE_OFF_FOR_2013_254))
                    || (fileDataModeTag == (DIGITAL_SOUND_OUT_MODE_2013_255)))
                {

                }
                else
                {
                    // The backward walk keeps indices valid after RemoveAt.
                    if (specialIDUpdation.Any(d => d.Equals(fileDataModeTag)))
                    {
                        Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i);
                    }
                }

            }
            #endregion

            Entity.Hospitality.HospitalityFactoryItem fADATEntityInfo;

            fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
            // Defaults appended for every model: 494=0, 595=1, 274=0, 268=0, 373=0 and 294=0.
            fADATEntityInfo.uiSpecialId = 494;
            fADATEntityInfo.iValue = zero;
            Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);

            fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
            fADATEntityInfo.uiSpecialId = 595;
            fADATEntityInfo.iValue = one;
            Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);

            fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
            fADATEntityInfo.uiSpecialId = 274;
            fADATEntityInfo.iValue = zero;
            Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);

            fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
            fADATEntityInfo.uiSpecialId = 268;
            fADATEntityInfo.iValue = zero;
            Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);

            fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
            fADATEntityInfo.uiSpecialId = 373;
            fADATEntityInfo.iValue = zero;
            Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);


            fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
            fADATEntityInfo.uiSpecialId = 294;
            fADATEntityInfo.iValue = zero;
            Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);

            // && binds tighter than ||, so each clause pairs one year with its models. For
            // example, Year "2015" with a swModel containing "T-NT14U" qualifies and appends 746
            // and 748 with "0".
            if (Entity.StaticMembers.Year == "2014" && Entity.StaticMembers.swModel.Contains(tagNameMST)
                || Entity.StaticMembers.Year == "2015" && (Entity.StaticMembers.swModel.Contains(tagNameMST14J) || Entity.StaticMembers.swModel.Contains(tagNameMST152015) || Entity.StaticMembers.swModel.Contains(tagNameNT14U00))
                || Entity.StaticMembers.Year == "2016" && (Entity.StaticMembers.swModel.Contains("T-M14H") || Entity.StaticMembers.swModel.Contains("T-N14U")))
            {
                fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
                fADATEntityInfo.uiSpecialId = 746;
                fADATEntityInfo.iValue = zero;
                Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);

                fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
                fADATEntityInfo.uiSpecialId = 748;
                fADATEntityInfo.iValue = zero;
                Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);
            }

            // Same precedence rule. The two 2016 clauses overlap on "T-NT16", so either one admits
            // such a model, and 672 and 674 are appended with "0".
            if (Entity.StaticMembers.Year == "2014" && Entity.StaticMembers.swModel.Contains(tagNameNT) ||
                Entity.StaticMembers.Year == "2015" && Entity.StaticMembers.swModel.Contains(tagNameN14LJ) ||
                Entity.StaticMembers.Year == "2016" && (Entity.StaticMembers.swModel.Contains("T-NT16") || Entity.StaticMembers.swModel.Contains("T-N14L"))

                || Entity.StaticMembers.Year == "2016" && (Entity.StaticMembers.swModel.Contains("T-NT17") || Entity.StaticMembers.swModel.Contains("T-NT16")))
            {
                fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
                fADATEntityInfo.uiSpecialId = 672;
                fADATEntityInfo.iValue = zero;
                Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);

                fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
                fADATEntityInfo.uiSpecialId = 674;
                fADATEntityInfo.iValue = zero;
                Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);
            }

            // Exactly one of 516, 517, 650, 749 or 670 is appended with value "1", chosen by the
            // first model test that matches. 670 is the fallback when none match.
            fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
            if (Entity.StaticMembers.swModel.Contains(tagNameMST9AUS) ||
                Entity.StaticMembers.swModel.Contains(tagNameNVTE4AUSCB)
                || Entity.StaticMembers.swModel.Contains(tagNameMST10))
            {
                fADATEntityInfo.uiSpecialId = specialIDMST9AUS;
            }
            else if (Entity.StaticMembers.swModel.Contains(tagNameMST9DEU))
            {
                fADATEntityInfo.uiSpecialId = specialIDMST9DEU;
            }
            else if (Entity.StaticMembers.swModel.Contains(tagNameNVTF6DEUCB) || Entity.StaticMembers.swModel.Contains(tagNameNVTF6AKUCB)
            || Entity.StaticMembers.swModel.Contains(tagNameMST12))
            {
                fADATEntityInfo.uiSpecialId = specialIDNVTF6;
            }
            else
            {
                // Uses the class fields through this., not the locals: tagNameMst, tagNameMS14J,
                // the field tagNameMST14J "T-MST14J" and tagNameNT14U. Year membership uses the
                // substring test on the enum names.
                if (ConstValues.ModelYear.Y2014.ToString().IndexOf(Entity.StaticMembers.Year) != -1 &&
                    (Entity.StaticMembers.swModel.Contains(this.tagNameMst)) ||
                    ConstValues.ModelYear.Y2015.ToString().IndexOf(Entity.StaticMembers.Year) != -1 &&
                    (Entity.StaticMembers.swModel.Contains(this.tagNameMS14J) || Entity.StaticMembers.swModel.Contains(this.tagNameMST14J)
                    || Entity.StaticMembers.swModel.Contains(this.tagNameNT14U)) ||
                    ConstValues.ModelYear.Y2016.ToString().IndexOf(Entity.StaticMembers.Year) != -1 &&
                    (Entity.StaticMembers.swModel.Contains("T-N14U") || Entity.StaticMembers.swModel.Contains("T-M14H")))
                {
                    fADATEntityInfo.uiSpecialId = 749;
                }
                else
                {
                    fADATEntityInfo.uiSpecialId = 670;
                }
            }
            fADATEntityInfo.iValue = one;
            Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);

            // Sorts ascending by special id. List.Sort is not stable, so entries sharing an id may
            // change their relative order.
            Entity.StaticMembers.fADATEntity.fileData.Sort(delegate (Entity.Hospitality.HospitalityFactoryItem x, Entity.Hospitality.HospitalityFactoryItem y)
            {
                return x.uiSpecialId.CompareTo(y.uiSpecialId);
            });

            // Holds the power-on source value found below. It stays empty when no matching id
            // exists, and then the 477/399 step is skipped.
            string spPOWER_ON_SOURCE = string.Empty;
            try
            {
                // In 2015, both 854 and 852 count as the power-on source, matching the 854 to 852
                // renumbering in XmlParseFactoryNode. Entry 855 is removed in every year. Because
                // the scan runs backward, the value from the matching entry nearest the start
                // wins.
                if (Entity.StaticMembers.Year == "2015")
                {
                    for (int i1 = Entity.StaticMembers.fADATEntity.fileData.Count() - 1; i1 >= 0; i1--)
                    {
                        if (Entity.StaticMembers.fADATEntity.fileData[i1].uiSpecialId == 855)
                        {
                            Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i1);
                            continue;
                        }
                        if (Entity.StaticMembers.fADATEntity.fileData[i1].uiSpecialId == 854 || Entity.StaticMembers.fADATEntity.fileData[i1].uiSpecialId == 852)
                        {
                            spPOWER_ON_SOURCE = Entity.StaticMembers.fADATEntity.fileData[i1].iValue;
                        }
                    }
                }
                else
                {
                    for (int i1 = Entity.StaticMembers.fADATEntity.fileData.Count() - 1; i1 >= 0; i1--)
                    {
                        if (Entity.StaticMembers.fADATEntity.fileData[i1].uiSpecialId == 855)
                        {
                            Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i1);
                            continue;
                        }
                        if (Entity.StaticMembers.fADATEntity.fileData[i1].uiSpecialId == 854)
                        {
                            spPOWER_ON_SOURCE = Entity.StaticMembers.fADATEntity.fileData[i1].iValue;
                        }
                    }
                }
                // When the power-on source is "1", existing 477 and 399 entries are replaced by
                // one entry each with "0". Example: 854:"1" and 477:"3" remove 477, then append
                // 477:"0" and 399:"0".
                if (spPOWER_ON_SOURCE == "1")
                {
                    for (int i1 = Entity.StaticMembers.fADATEntity.fileData.Count() - 1; i1 >= 0; i1--)
                    {
                        if (Entity.StaticMembers.fADATEntity.fileData[i1].uiSpecialId == 477)
                        {
                            Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i1);
                            continue;
                        }
                        if (Entity.StaticMembers.fADATEntity.fileData[i1].uiSpecialId == 399)
                        {
                            Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i1);
                        }
                    }
                    fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
                    fADATEntityInfo.uiSpecialId = 477;
                    fADATEntityInfo.iValue = zero;
                    Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);

                    fADATEntityInfo = new Entity.Hospitality.HospitalityFactoryItem();
                    fADATEntityInfo.uiSpecialId = 399;
                    fADATEntityInfo.iValue = zero;
                    Entity.StaticMembers.fADATEntity.fileData.Add(fADATEntityInfo);
                }
            }
            catch
            { }
            // Removes every 877 entry. Exceptions from this block and the one above are discarded,
            // so the method always goes on to the final sort.
            try
            {
                for (int i1 = Entity.StaticMembers.fADATEntity.fileData.Count() - 1; i1 >= 0; i1--)
                {
                    if (Entity.StaticMembers.fADATEntity.fileData[i1].uiSpecialId == 877)
                    {
                        Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i1);
                    }
                }
            }
            catch
            { }
            // Sorts again because 477 and 399 may have been appended after the first sort.
            Entity.StaticMembers.fADATEntity.fileData.Sort(delegate (Entity.Hospitality.HospitalityFactoryItem x, Entity.Hospitality.HospitalityFactoryItem y)
            {
                return x.uiSpecialId.CompareTo(y.uiSpecialId);
            });
        }

        /// <summary>
        /// Introduced to support SW version T-MST12D
        /// </summary>
        internal void CheckValidFADATValuesNew()
        {
            // Drops factory items whose id matches no menu in the shared parsed list. For T-MST12D
            // models it also replaces a 295 value of "2" with "0". HospitalityMenuList on
            // hospitalityMenuParser must be filled first; if it is null, Any throws
            // ArgumentNullException.
            bool incompatibleSpecialIdEncountered = false;

            uint MAX_REFERENCE_GAMMA_2013_295 = 295;

            string dummySWModelForT_MST12Setting = "T-MST12D";

            int DIGITAL_SOUND_OUT_MODE_OFF_FOR_2013_254 = 254;

            int SPECIAL_ID_112 = 112;
            int DIGITAL_SOUND_OUT_MODE_2013_255 = 255;
            int DIGITAL_SOUND_OUT_MODE_2013_253 = 253;

            Entity.Hospitality.HospitalityFactoryItem hospitalityFactory;

            for (int i = Entity.StaticMembers.fADATEntity.fileData.Count() - 1; i >= 0; i--)
            {
                Entity.Hospitality.HospitalityFactoryItem item = Entity.StaticMembers.fADATEntity.fileData[i];

                string strSpecialID = item.uiSpecialId.ToString();

                uint fileDataModeTag = Entity.StaticMembers.fADATEntity.fileData[i].uiSpecialId;
                if ((fileDataModeTag == (SPECIAL_ID_112))
                    || (fileDataModeTag == (DIGITAL_SOUND_OUT_MODE_2013_253))
                    || (fileDataModeTag == (DIGITAL_SOUND_OUT_MODE_OFF_FOR_2013_254))
                    || (fileDataModeTag == (DIGITAL_SOUND_OUT_MODE_2013_255)))
                {

                }
                else
                {
                    // The id goes from uint to string to int. Convert.ToInt32 throws
                    // OverflowException for ids above int.MaxValue.
                    bool isSpecialidAvailable = hospitalityMenuParser.HospitalityMenuList.Any(d => d.SpecialId == Convert.ToInt32(strSpecialID));

                    // The removal check comes before the 295 check, so a 295 item with no matching
                    // menu is dropped without setting the flag.
                    if (!isSpecialidAvailable)
                    {
                        {
                            Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i);
                        }
                    }
                    else if (Entity.StaticMembers.swModel.Contains(dummySWModelForT_MST12Setting)
                        && (fileDataModeTag == MAX_REFERENCE_GAMMA_2013_295)
                        && (Entity.StaticMembers.fADATEntity.fileData[i].iValue == this.two))
                    {
                        Entity.StaticMembers.fADATEntity.fileData.RemoveAt(i);
                        incompatibleSpecialIdEncountered = true;
                    }
                }
            }

            hospitalityFactory = new Entity.Hospitality.HospitalityFactoryItem();

            // A single 295:"0" entry is appended however many 295 items were removed.
            if (incompatibleSpecialIdEncountered)
            {
                {
                    hospitalityFactory = new Entity.Hospitality.HospitalityFactoryItem();
                    hospitalityFactory.uiSpecialId = MAX_REFERENCE_GAMMA_2013_295;
                    hospitalityFactory.iValue = this.zero;
                    Entity.StaticMembers.fADATEntity.fileData.Add(hospitalityFactory);
                }
            }

            // Restores ascending id order after the removals and the possible append.
            Entity.StaticMembers.fADATEntity.fileData.Sort(delegate (Entity.Hospitality.HospitalityFactoryItem x, Entity.Hospitality.HospitalityFactoryItem y)
            {
                return x.uiSpecialId.CompareTo(y.uiSpecialId);
            });
        }

        /// <summary>
        /// checks whether special id is exist
        /// </summary>
        /// <param name="specialID"></param>
        /// <returns></returns>
        private bool IsSpecialIDExist(string specialID)
        {
            // Tests whether the name is a member of SpecialIDNT14 when m_Version contains one of
            // the three swName tags, and of SpecialIDs otherwise. Enum.IsDefined with a string
            // matches member names case-sensitively. This choice of enum is simpler than the year
            // and version chain in XmlParseFactoryNode.
            bool doesHaveSpId = false;

            if (Entity.StaticMembers.m_Version.Contains(swNameTNT14L) || Entity.StaticMembers.m_Version.Contains(this.swNameTMST) || Entity.StaticMembers.m_Version.Contains(this.swNameTMS14J))
            {
                doesHaveSpId = Enum.IsDefined(typeof(Entity.Hospitality.SpecialIDNT14), specialID);
            }
            else
            {
                doesHaveSpId = Enum.IsDefined(typeof(Entity.Hospitality.SpecialIDs), specialID);
            }

            return doesHaveSpId;
        }
    }
}
