/*
 * Turns the loaded channel data into a TV configuration XML file, and provides the lookups that
 * channel parsing needs. SetExtSource maps external source names to numbered forms based on
 * StaticMembers.Year. GetValFrmChnlSrcAsPerYear reads dictChannelSource. The satellite and
 * transponder methods resolve satellite names and tuning parameters to IDs in the shared lists
 * list_SatalliteDB, list_TransponderDB and list_UserTransponderDB. Unmatched transponders are
 * appended to the user list with the next free ID. GenerateXMLFromBin puts StaticMembers values,
 * hospitality items, channels, PTC tables and optional side files from the binary folder into one
 * Configuration object and writes it with XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HotelBackendTool.Entity.Hospitality;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using HotelBackendTool.Entity;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.Entity.Channel;


namespace HotelBackendTool.BLL.Parser.Channel
{
    internal partial class ParseBinaryFile
    {
        #region Private Methods

        /// <summary>
        /// Maps an external source name to its numbered form: null or empty gives an empty string,
        /// names combining HDMI with DVI collapse to an HDMI input, and bare "HDMI", "AV", "COMP",
        /// "PC" or "Ext" get a number or replacement that depends on the year.
        /// </summary>
        private static string SetExtSource(string strCmb)
        {
            if (strCmb == null || strCmb == string.Empty)
                return string.Empty;
            // A name containing both "/DVI" and "HDMI" is at least eight characters long, so the
            // five-character Substring below cannot run past the end.
            if (strCmb.Contains("/DVI") && strCmb.Contains("HDMI"))
            {
                strCmb = strCmb.Substring(0, 5);
               
                // Worked cases: "HDMI2/DVI" becomes "HDMI2" and keeps its number, while "HDMI/DVI"
                // becomes "HDMI/"; its fifth character is "/", so it is rewritten to "HDMI1".
                if (strCmb.Substring(4, 1) == "/")
                {
                    strCmb = strCmb.Substring(0, 4) + "1";
                }
            }


            // After the truncation above, a combined name is already five characters long, so in
            // practice only an exact "HDMI" reaches this branch.
            if (strCmb.Contains("HDMI1/DVI") || strCmb.Equals("HDMI"))
            {
                strCmb = "HDMI1";
            }
            if (strCmb == "AV")
            {
                strCmb = "AV1";
            }

            // Only the years listed here add "1" to COMP and PC, so "COMP" becomes "COMP1". This
            // year list is not the same as the one for "Ext" below: "F2016" is listed here and
            // "2016" is listed there.
            if ((StaticMembers.Year.Equals("2013") || StaticMembers.Year.Equals("2014") || StaticMembers.Year.Equals("2015") || StaticMembers.Year.Equals("F2016") || StaticMembers.Year.Equals("F2017"))
                && (strCmb == "COMP" || strCmb == "PC"))
            {
                strCmb += "1";
            }

            // "Ext" is renamed to "SCART1" only for the years in this list. In every other year it
            // is returned unchanged.
            if ((StaticMembers.Year.Equals("2013") || StaticMembers.Year.Equals("2014") || StaticMembers.Year.Equals("2015") || StaticMembers.Year.Equals("2016") || StaticMembers.Year.Equals("F2017"))
                && strCmb == "Ext")
            {
                strCmb = "SCART1";
            }
            return strCmb;

        }

        /// <summary>
        /// Returns the channel source value stored under the (year, enumText) pair. It returns
        /// -1001 when the dictionary is null or empty, or when a TVAppException is caught. It
        /// returns 0 when the dictionary has entries but none for this pair. Any other exception is
        /// rethrown as a TVAppException that carries its full text.
        /// </summary>
        public int GetValFrmChnlSrcAsPerYear(string year, string enumText)
        {
            string strErrorMessage = string.Empty;
            int iValue = 0;
            try
            {
                if (dictChannelSource == null || dictChannelSource.Count == 0)
                {
                    iValue = -1001;
                }
                // This check is separate from the one above and runs even after -1001 is set. A
                // non-empty dictionary that lacks the key leaves iValue at its initial 0.
                if (dictChannelSource != null && dictChannelSource.ContainsKey(new KeyValuePair<string, string>(year, enumText)))
                {
                    iValue = dictChannelSource[new KeyValuePair<string, string>(year, enumText)];
                }

            }
            catch (TVAppException tvException)
            {
                strErrorMessage = tvException.Message;
                iValue = -1001;
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.ToString();
                
                iValue = -1001;
                throw new TVAppException(strErrorMessage);
            }
            return iValue;
        }

        #endregion

        #region PTC Methods
        /// <summary>
        /// Get Satellite ID by satellite  
        /// </summary>
        /// <param name="sSatName">satellite Name</param>
        protected int GetSatelliteID(string sSatName)
        {
            // Searches list_SatalliteDB for the first entry whose t_sSatname equals sSatName
            // exactly, using a case-sensitive comparison. GetPtc_Transponder and its variant treat
            // a returned ID of 0 as "no such satellite".
            TTSatInfo t_SatValue = new TTSatInfo();
            t_SatValue.t_satelliteId = 0;
            t_SatValue = list_SatalliteDB.Find(delegate(TTSatInfo item) { if (item.t_sSatname ==  sSatName) { return true; } else return false; });
            return t_SatValue.t_satelliteId;
        }
        /// <summary>
        /// Get PTC transponder ID
        /// </summary>
        /// <param name="itemNodeUI">READY TV Data Row</param>
        public int GetPtc_Transponder(TTDigitalMemoryItemSat itemNodeUI)
        {
            int ID = 0;

            try
            {
                #region Transponder
                // An unknown satellite stops the method here and returns 0, before any transponder
                // is searched or added.
                int nSatID = GetSatelliteID(itemNodeUI.t_sSatelliteName);
                if (nSatID == 0)
                {
                    return ID;
                }
                
                // TTTransponderInfo is a value type. It is filled field by field as a search key,
                // and only satellite, FEC, frequency, polarisation and symbol rate take part in
                // the match.
                TTTransponderInfo infoTransponder;
                infoTransponder.t_ntransponderId = -1;
                infoTransponder.t_nsatelliteId = nSatID;
                infoTransponder.t_fecInner = itemNodeUI.t_fec;
                infoTransponder.t_fFreq = itemNodeUI.t_transponderFreq;
                infoTransponder.t_polarisation = itemNodeUI.t_pol;
                infoTransponder.t_nSymbolRate = itemNodeUI.t_symbolRate;
                infoTransponder.t_useFlag = 0;
                infoTransponder.t_nDataFormat = 0;
                infoTransponder.t_nhasOAD = 0;
                infoTransponder.t_nPID = 0;
                infoTransponder.t_nSigAlgId = 0;
                infoTransponder.t_modulation = 0;
                
                // GetTransponderInfo returns the matching entry from the master list or the user
                // list. If neither list matches, List.Find returns a default struct whose
                // t_ntransponderId is 0, which is what the next check detects.
                infoTransponder = GetTransponderInfo(infoTransponder);
                
                // The default struct returned on no match has every field zeroed, so the tuning
                // values are copied back in before the entry is stored. t_useFlag 85 marks entries
                // created here rather than loaded.
                if (infoTransponder.t_ntransponderId == 0)
                {
                    infoTransponder.t_nsatelliteId = nSatID;
                    infoTransponder.t_fecInner = itemNodeUI.t_fec;
                    infoTransponder.t_fFreq = itemNodeUI.t_transponderFreq;
                    infoTransponder.t_polarisation = itemNodeUI.t_pol;
                    infoTransponder.t_nSymbolRate = itemNodeUI.t_symbolRate;
                    infoTransponder.t_useFlag = 85;

                    if (list_TransponderDB != null && list_UserTransponderDB != null)
                    {
                        // The new ID is one past the combined size of both lists. For example, 120
                        // master entries and 3 user entries give ID 124. If either list is null,
                        // the ID stays 0.
                        infoTransponder.t_ntransponderId = (list_UserTransponderDB.Count() + list_TransponderDB.Count() + 1);
                    }
                    if (list_UserTransponderDB != null)
                    {
                        // Adding the entry to the user list means a later channel on the same
                        // transponder finds it through GetTransponderInfo and reuses this ID.
                        list_UserTransponderDB.Add(infoTransponder);                                              
                    }
                   

                   
                }

                // Depending on the path taken, this ID is an existing transponder's ID, a newly
                // assigned one, or 0.
                ID = infoTransponder.t_ntransponderId;


                #endregion
            }
            catch (NullReferenceException nrEx)
            {
                // Every failure is rethrown as a TVAppException that keeps only the message, so
                // callers only need to catch that one type.
                throw new TVAppException(nrEx.Message);
            }
            catch (Exception ex)
            {
                throw new TVAppException(ex.Message);
            }
        
            return ID;

        }

        /// <summary>
        /// Same flow as GetPtc_Transponder, but the lookup goes through
        /// GetTransponderInfoTaltanexSave. That method does not reload any file and compares
        /// master-list frequencies after dividing them by 1000.
        /// </summary>
        public int GetPtc_TransponderTaltanex(TTDigitalMemoryItemSat itemNodeUI)
        {
            int ID = 0;

            try
            {
                #region Transponder
                int nSatID = GetSatelliteID(itemNodeUI.t_sSatelliteName);
                if (nSatID == 0)
                {
                    return ID;
                }

                TTTransponderInfo infoTransponder;
                infoTransponder.t_ntransponderId = -1;
                infoTransponder.t_nsatelliteId = nSatID;
                infoTransponder.t_fecInner = itemNodeUI.t_fec;
                infoTransponder.t_fFreq = itemNodeUI.t_transponderFreq;
                infoTransponder.t_polarisation = itemNodeUI.t_pol;
                infoTransponder.t_nSymbolRate = itemNodeUI.t_symbolRate;
                infoTransponder.t_useFlag = 0;
                infoTransponder.t_nDataFormat = 0;
                infoTransponder.t_nhasOAD = 0;
                infoTransponder.t_nPID = 0;
                infoTransponder.t_nSigAlgId = 0;
                infoTransponder.t_modulation = 0;

                infoTransponder = GetTransponderInfoTaltanexSave(infoTransponder);

                if (infoTransponder.t_ntransponderId == 0)
                {
                    infoTransponder.t_nsatelliteId = nSatID;
                    infoTransponder.t_fecInner = itemNodeUI.t_fec;
                    infoTransponder.t_fFreq = itemNodeUI.t_transponderFreq;
                    infoTransponder.t_polarisation = itemNodeUI.t_pol;
                    infoTransponder.t_nSymbolRate = itemNodeUI.t_symbolRate;
                    infoTransponder.t_useFlag = 85;

                    if (list_TransponderDB != null && list_UserTransponderDB != null)
                    {
                        // The ID is allocated the same way as in GetPtc_Transponder, so both
                        // methods draw from one shared numbering across the master and user lists.
                        infoTransponder.t_ntransponderId = (list_UserTransponderDB.Count() + list_TransponderDB.Count() + 1);
                    }
                    if (list_UserTransponderDB != null)
                    {
                        list_UserTransponderDB.Add(infoTransponder);
                    }



                }

                ID = infoTransponder.t_ntransponderId;


                #endregion
            }
            catch (NullReferenceException nrEx)
            {
                throw new TVAppException(nrEx.Message);
            }
            catch (Exception ex)
            {
                throw new TVAppException(ex.Message);
            }

            return ID;

        }

        /// <summary>
        /// To get Transponder from database if not available in database add it. 
        /// </summary>
        /// <param name="tValue">Transponder</param>
        protected static TTTransponderInfo GetTransponderInfo(TTTransponderInfo tValue)
        {
            // The master list is loaded from file only when it exists but is empty, so later calls
            // reuse what is already in memory. A null list skips both the load and the search.
            if (list_TransponderDB != null && !(list_TransponderDB.Count() > 0))
            {
                LoadTransponderFile();            
                
            }
            TTTransponderInfo TempTTP = new TTTransponderInfo();
            TempTTP.t_ntransponderId = 0;
            if (list_TransponderDB != null)
            {
                // The master list is searched first. A match there wins over any user entry that
                // has the same tuning values.
                TempTTP = list_TransponderDB.Find(delegate(TTTransponderInfo item)
                {
                    if (item.t_nsatelliteId == tValue.t_nsatelliteId &&
                        tValue.t_fecInner == item.t_fecInner &&
                        tValue.t_fFreq == item.t_fFreq &&
                        tValue.t_polarisation == item.t_polarisation &&
                        tValue.t_nSymbolRate == item.t_nSymbolRate)
                    { return true; }
                    else return false;
                });
                // A zero ID means the master list had no match, so the user list gets a second
                // chance. Both searches require exact equality on all five tuning fields.
                if (TempTTP.t_ntransponderId == 0)
                {
                    if (list_UserTransponderDB != null && list_UserTransponderDB != null)
                    {
                        TempTTP = list_UserTransponderDB.Find(delegate(TTTransponderInfo item)
                        {
                            if (item.t_nsatelliteId == tValue.t_nsatelliteId &&
                                tValue.t_fecInner == item.t_fecInner &&
                                tValue.t_fFreq == item.t_fFreq &&
                                tValue.t_polarisation == item.t_polarisation &&
                                tValue.t_nSymbolRate == item.t_nSymbolRate)
                            { return true; }
                            else return false;
                        });
                    }

                }
            }           

            return TempTTP;
        }

        /// <summary>
        /// Unlike GetTransponderInfo, this method reloads both the master and the user transponder
        /// files on every call before searching.
        /// </summary>
        protected static TTTransponderInfo GetTransponderInfoTaltanex(TTTransponderInfo tValue)
        {
            LoadTransponderFile();
            LoadUserTransponderFile();

            TTTransponderInfo TempTTP = new TTTransponderInfo();
            TempTTP.t_ntransponderId = 0;
            if (list_TransponderDB != null)
            {
                TempTTP = list_TransponderDB.Find(delegate(TTTransponderInfo item)
                {
                    // In the master list, frequency is compared after dividing both sides by 1000.
                    // Satellite, FEC, polarisation and symbol rate must still match exactly.
                    if (item.t_nsatelliteId == tValue.t_nsatelliteId &&
                        tValue.t_fecInner == item.t_fecInner &&
                        tValue.t_fFreq / 1000 == item.t_fFreq / 1000 &&
                        tValue.t_polarisation == item.t_polarisation &&
                        tValue.t_nSymbolRate == item.t_nSymbolRate)
                    { return true; }
                    else return false;
                });
            }

            // The user list is still searched with the raw frequency. It is reached even when the
            // master list is null, because TempTTP then keeps its zero ID.
            if (TempTTP.t_ntransponderId == 0)
            {
                if (list_UserTransponderDB != null && list_UserTransponderDB != null)
                {
                    TempTTP = list_UserTransponderDB.Find(delegate(TTTransponderInfo item)
                    {
                        if (item.t_nsatelliteId == tValue.t_nsatelliteId &&
                            tValue.t_fecInner == item.t_fecInner &&
                            tValue.t_fFreq == item.t_fFreq &&
                            tValue.t_polarisation == item.t_polarisation &&
                            tValue.t_nSymbolRate == item.t_nSymbolRate)
                        { return true; }
                        else return false;
                    });
                }

            }

            return TempTTP;
        }

        /// <summary>
        /// Matches like GetTransponderInfoTaltanex but loads nothing. It searches only what the two
        /// lists already hold in memory, so any loading must have happened beforehand.
        /// </summary>
        protected static TTTransponderInfo GetTransponderInfoTaltanexSave(TTTransponderInfo tValue)
        {
            
            TTTransponderInfo TempTTP = new TTTransponderInfo();
            TempTTP.t_ntransponderId = 0;
            if (list_TransponderDB != null)
            {
                TempTTP = list_TransponderDB.Find(delegate(TTTransponderInfo item)
                {
                    if (item.t_nsatelliteId == tValue.t_nsatelliteId &&
                        tValue.t_fecInner == item.t_fecInner &&
                        tValue.t_fFreq / 1000 == item.t_fFreq / 1000 &&
                        tValue.t_polarisation == item.t_polarisation &&
                        tValue.t_nSymbolRate == item.t_nSymbolRate)
                    { return true; }
                    else return false;
                });
            }

            if (TempTTP.t_ntransponderId == 0)
            {
                if (list_UserTransponderDB != null && list_UserTransponderDB != null)
                {
                    TempTTP = list_UserTransponderDB.Find(delegate(TTTransponderInfo item)
                    {
                        if (item.t_nsatelliteId == tValue.t_nsatelliteId &&
                            tValue.t_fecInner == item.t_fecInner &&
                            tValue.t_fFreq == item.t_fFreq &&
                            tValue.t_polarisation == item.t_polarisation &&
                            tValue.t_nSymbolRate == item.t_nSymbolRate)
                        { return true; }
                        else return false;
                    });
                }

            }

            return TempTTP;
        }
        #endregion

        #region Generate XML from Ready

        /// <summary>
        /// Generate Ready XML file from Load ready method.
        /// </summary>
        internal bool GenerateXMLFromBin(string xmlPath, string sbinPath)
        {
            HotelBackendTool.Entity.TVConfig.Configuration TVConfig = new HotelBackendTool.Entity.TVConfig.Configuration();

            bool bStatus = true;

            HotelBackendTool.Entity.TVConfig.Information TVInformation = new HotelBackendTool.Entity.TVConfig.Information();
            // The Information block is copied straight from StaticMembers. Year, Region, model and
            // clone region must therefore be set before this method runs.
            TVInformation.Year = StaticMembers.Year;
            TVInformation.Region = StaticMembers.Region;
            TVInformation.Model = StaticMembers.TVModelName;
            TVInformation.SWName = StaticMembers.swModel;
            TVInformation.LocalSet = StaticMembers.CloneRegion;
            TVConfig.Information = TVInformation;
            // These two calls run before any channel is converted below.
            FindChannelTypeLoadValue();
            FindTimeTypeLoadValue();
            HotelBackendTool.Entity.TVConfig.Hospitality Hospitality = new HotelBackendTool.Entity.TVConfig.Hospitality();

            if (Hospitality.ItemList != null)
            {
                // Each ADAT entry becomes an item whose ID is its special ID and whose Value is
                // its stored value, kept in file order.
                foreach (var item in StaticMembers.fADATEntity.fileData.Select(item => new HotelBackendTool.Entity.TVConfig.Item { ID = (int)item.uiSpecialId, Value = item.iValue }))
                    Hospitality.ItemList.Add(item);
                // Item 253 is kept only when item 256 is present. If neither is present, Remove
                // receives null and the list is left unchanged.
                if (!Hospitality.ItemList.Exists(d => d.ID == 256))
                {
					HotelBackendTool.Entity.TVConfig.Item tempItem = Hospitality.ItemList.FirstOrDefault(d => d.ID == 253);
					Hospitality.ItemList.Remove(tempItem); 
				}
            }
            try
            {
                #region Add Fix Over DVi checkbox in ChannelEdit

                // A stored 399 value of "0" is replaced by a new item set to "1", which moves it
                // to the end of the list. Any exception in this block is ignored and generation
                // continues.
                if (Hospitality.ItemList != null && Hospitality.ItemList.Exists(d => d.ID == 399))
                {
                    HotelBackendTool.Entity.TVConfig.Item d399 = Hospitality.ItemList.FirstOrDefault(d => d.ID == 399);
                    if (d399.Value == "0")
                    {
                        Hospitality.ItemList.Remove(d399);
                        var tempItem = new HotelBackendTool.Entity.TVConfig.Item();
                        tempItem.ID = 399;
                        tempItem.Value = "1";
                        Hospitality.ItemList.Add(tempItem);
                    }
                }
                #endregion
            }
            catch
            { }
            string fileName = string.Empty;

            #region for SecurityPassword2 Value in ADAT

            // The password branch runs only when the item list exists and SecurityPassword.dat is
            // in the binary folder. Otherwise the else branch strips items 642 and 643.
            if (Hospitality.ItemList != null && File.Exists(sbinPath + "/" + "SecurityPassword.dat"))
            {
                StreamReader stream = null;
                try
                {
                    string strContents = string.Empty;
                    HotelBackendTool.Entity.TVConfig.Item tempItem = new HotelBackendTool.Entity.TVConfig.Item();
                    stream = new StreamReader(sbinPath + "/" + "SecurityPassword.dat");
                    string hexaString = string.Empty;
                    // All lines are read until the end of the file and joined with no separators,
                    // so line breaks do not appear in the result.
                    while (stream.Peek() != -1)
                    {
                        strContents = stream.ReadLine();
                        if (strContents != null)
                            for (int i = 0; i < strContents.Length; i++)
                            {
                                // Each character is written as its character code in lowercase
                                // hexadecimal, using at least two digits. For example, the line
                                // "ab" gives "6162".
                                int value = Convert.ToInt32(strContents[i]);

                                hexaString += String.Format("{0:x2}", value);

                            }
                    }
                    stream.Close();
                    stream.Dispose();
                    tempItem.ID = 643;
                    tempItem.Value = hexaString.Trim();
                    // An existing item 643 is updated in place. Otherwise the new item is
                    // appended, so the list never holds two 643 entries from this step.
                    if (Hospitality.ItemList.Any(d => d.ID == 643))
                    {
                        HotelBackendTool.Entity.TVConfig.Item tempItemPassword = Hospitality.ItemList.FirstOrDefault(d => d.ID == 643);
                        tempItemPassword.Value = hexaString.Trim();
                    }
                    else
                    {
                        Hospitality.ItemList.Add(tempItem);
                    }
                }
                finally
                {
                    // The finally block closes the reader even if reading or conversion throws.
                    // The exception itself is not caught here and leaves the method.
                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                }


            }
            else
            {
                // Without a password file, items 642 and 643 are removed, so no password values
                // reach the XML.
                if (Hospitality.ItemList != null && Hospitality.ItemList.Exists(d => d.ID == 642))
                {
                    HotelBackendTool.Entity.TVConfig.Item d642 = Hospitality.ItemList.FirstOrDefault(d => d.ID == 642);

                    Hospitality.ItemList.Remove(d642);
                }

                if (Hospitality.ItemList != null && Hospitality.ItemList.Exists(d => d.ID == 643))
                {
                    HotelBackendTool.Entity.TVConfig.Item d643 = Hospitality.ItemList.FirstOrDefault(d => d.ID == 643);

                    Hospitality.ItemList.Remove(d643);
                }

            }


            #endregion

            #region for CableModem

            // Cable modem items are produced only for year 2015, region "US", model names
            // containing "694", and a CableModemStatus file in the binary folder.
            if (StaticMembers.Year == "2015" && StaticMembers.Region == "US" && StaticMembers.ModelName.Contains("694") && File.Exists(sbinPath + "/" + "CableModemStatus"))
            {
                StreamReader stream = null;
                try
                {
                    HotelBackendTool.Entity.TVConfig.Item itemCableModem = new HotelBackendTool.Entity.TVConfig.Item();
                    HotelBackendTool.Entity.TVConfig.Item itemCableModulation = new HotelBackendTool.Entity.TVConfig.Item();
                    itemCableModem.ID = 912;
                    itemCableModem.Value = "0";
                    itemCableModulation.ID = 913;
                    itemCableModulation.Value = "0";

                    string strContents = string.Empty;

                    int? init = 0;
                    stream = new StreamReader(sbinPath + "/" + "CableModemStatus");
                    // Each line overwrites init, so only the last line of the file counts, and an
                    // empty last line counts as 0. A non-numeric line makes Convert.ToInt16 throw,
                    // which the empty catch swallows, and then neither item is added.
                    while (stream.Peek() != -1)
                    {
                        strContents = stream.ReadLine();
                        init = strContents == string.Empty ? 0 : Convert.ToInt16(strContents);
                    }
                    // The status is split into two flags: 912 takes the value of the 2 bit and 913
                    // takes the 1 bit. For example, 3 sets both to "1". Any value outside 0–3 sets
                    // both to "0".
                    switch (init)
                    {
                        case 0:
                            itemCableModem.Value = "0";
                            itemCableModulation.Value = "0";
                            break;

                        case 1:
                            itemCableModem.Value = "0";
                            itemCableModulation.Value = "1";
                            break;

                        case 2:
                            itemCableModem.Value = "1";
                            itemCableModulation.Value = "0";
                            break;

                        case 3:
                            itemCableModem.Value = "1";
                            itemCableModulation.Value = "1";
                            break;
                        default:
                            itemCableModem.Value = "0";
                            itemCableModulation.Value = "0";
                            break;
                    }

                  

                    // Items 912 and 913 are appended without checking whether the ADAT data
                    // already supplied those IDs.
                    if (Hospitality.ItemList != null)
                    {
                        Hospitality.ItemList.Add(itemCableModem);
                        Hospitality.ItemList.Add(itemCableModulation);
                    }
                }

                catch (Exception)
                {
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            #endregion
            TVConfig.Hospitality = Hospitality;

            HotelBackendTool.Entity.TVConfig.ChannelMap ChannelMap = new HotelBackendTool.Entity.TVConfig.ChannelMap();
            HotelBackendTool.Entity.TVConfig.ModelType ModelType = null;
            #region Set Channel Name Node
            // Only the node that matches modelType is kept, and the other is set to null so the
            // serializer does not write it. For any other modelType, ModelType stays null and both
            // nodes remain.
            if (StaticMembers.modelType.Equals("ATSC"))
            {
                ModelType = ChannelMap.ATSC;
                ChannelMap.DVB = null;


            }
            else if (StaticMembers.modelType.Equals("DVB"))
            {
                ModelType = ChannelMap.DVB;

                ChannelMap.ATSC = null;

            }
            #endregion

            // For US or KOR regions (checked case-insensitively), if no channel uses the Hotel or
            // HCM room type, every channel's roomType is cleared to null.
            if (StaticMembers.m_Region.ToUpper().Equals("US") || StaticMembers.m_Region.ToUpper().Equals("KOR"))
            {
                if (StaticMembers._ChannelInfoList != null && !StaticMembers._ChannelInfoList.Any(d => d.roomType == (int)Entity.Channel.ERoomType.Hotel || d.roomType == (int)Entity.Channel.ERoomType.HCM))
                {
                    for (int i = 0; i < StaticMembers._ChannelInfoList.Count(); i++)
                    {
                        HotelBackendTool.Entity.Channel.ChannelInfo channelInfo = StaticMembers._ChannelInfoList[i];
                        channelInfo.roomType = null;
                    }
                }
            }

            HotelBackendTool.Entity.TVConfig.ChannelList ChannelList = null;
            // A null channel list stops generation here, before any file is deleted or written.
            if (StaticMembers._ChannelInfoList == null)
            {
                throw new Exception("Channel info can not be null");
            }
            foreach (HotelBackendTool.Entity.Channel.ChannelInfo tempInfo in StaticMembers._ChannelInfoList)
            {
                // GetChanelListObject chooses the target list for each channel separately, from
                // the model node and that channel's own fields.
                ChannelList = GetChanelListObject(ModelType, tempInfo);
                HotelBackendTool.Entity.TVConfig.Channel channel = null;
                // External-antenna channels are built as IP channels with the External tuner. All
                // others use their stored antenna and tuner types.
                if (tempInfo.antennaType == (int)Entity.Channel.EAntennaType.External)
                {
                    channel = this.GetIPChannel(tempInfo, (Entity.Channel.EAntennaType)tempInfo.antennaType, Entity.Channel.ETunerType.External);

                }
                else
                {
                    channel = this.GetChannel(tempInfo, (Entity.Channel.EAntennaType)tempInfo.antennaType, (Entity.Channel.ETunerType)tempInfo.tunerType);
                }

                // A channel is added only when a target list and its channels collection exist.
                // Otherwise the converted channel is dropped without an error.
                if (ChannelList != null && ChannelList.channels != null)
                {
                    ChannelList.channels.Add(channel);
                }
            }


            // The analog and external satellite branches are cleared on whichever node was kept,
            // so they are left out of the serialized map.
            if (ChannelMap.DVB != null)
            {
                ChannelMap.DVB.Satellite.Analog = null;
                ChannelMap.DVB.Satellite.External = null;
            }
            if (ChannelMap.ATSC != null)
            {
                ChannelMap.ATSC.Satellite.Analog = null;
                ChannelMap.ATSC.Satellite.External = null;
            }

            TVConfig.ChannelMap = ChannelMap;






            HotelBackendTool.Entity.TVConfig.PTC PTCAirList = new HotelBackendTool.Entity.TVConfig.PTC();

            // Each air PTC record is copied into a Freq entry, with ptc cast to int, dummy to
            // short and freq to double, keeping the table order. The cable table below uses the
            // same mapping.
            for (int k = 0; k < file_PTCAir_TV.Count; k++)
            {
                HotelBackendTool.Entity.TVProperties.Freq fPTC = new HotelBackendTool.Entity.TVProperties.Freq();

                fPTC.PTC = (int)file_PTCAir_TV[k].ptc;
                fPTC.Dummy = (short)file_PTCAir_TV[k].dummy;
                fPTC.FreqValue = (double)file_PTCAir_TV[k].freq;

                PTCAirList.Freq.Add(fPTC);
            }
            TVConfig.PTCAir = PTCAirList;
            HotelBackendTool.Entity.TVConfig.PTC PTCCableList = new HotelBackendTool.Entity.TVConfig.PTC();
            for (int k = 0; k < file_PTCCable_TV.Count; k++)
            {
                HotelBackendTool.Entity.TVProperties.Freq fPTC = new HotelBackendTool.Entity.TVProperties.Freq();

                fPTC.PTC = (int)file_PTCCable_TV[k].ptc;
                fPTC.Dummy = (short)file_PTCCable_TV[k].dummy;
                fPTC.FreqValue = (double)file_PTCCable_TV[k].freq;

                PTCCableList.Freq.Add(fPTC);
            }
            TVConfig.PTCCable = PTCCableList;


            fileName = sbinPath + "/ticker.xml";

            // Convert.ToByte turns the File.Exists result into 1 or 0. The XML stores only the
            // path of each optional file (ticker, PLDAT, SSDAT, EPG, logo), and each field stays
            // unset when its file is missing.
            byte bTicker = Convert.ToByte(File.Exists(fileName));
            if (bTicker == 1)
            {
                TVConfig.Ticker = fileName;
            }

            fileName = sbinPath + "/PLDAT";

            byte bPLDAT = Convert.ToByte(File.Exists(fileName));
            if (bPLDAT == 1)
            {
                TVConfig.PLDAT = fileName;
            }

            fileName = sbinPath + "/SSDAT";

            byte bSSDAT = Convert.ToByte(File.Exists(fileName));
            if (bSSDAT == 1)
            {
                TVConfig.SSDAT = fileName;
            }


            fileName = sbinPath + "/EPG.dat";

            byte bIPG = Convert.ToByte(File.Exists(fileName));
            if (bIPG == 1)
            {
                TVConfig.IPG = fileName;
            }

            fileName = sbinPath + "/EPG.xml";

            byte bIPGXML = Convert.ToByte(File.Exists(fileName));
            if (bIPGXML == 1)
            {
                TVConfig.IPGXML = fileName;
            }

            fileName = sbinPath + "/quavilor.bmp";

            byte bLogo = Convert.ToByte(File.Exists(fileName));

            if (bLogo == 1)
            {
                TVConfig.Logo = fileName;
            }

            #region  Adding ServerIPSettings and ServerHMSSettings to the XML


            // Only the first line of each server settings file is read. An empty file gives null.
            if (File.Exists(sbinPath + "/" + cHotelServerIPSettings))
            {
                using (StreamReader hServerIPSetting = new StreamReader(sbinPath + "/" + cHotelServerIPSettings))
                {
                    TVConfig.ServerIPSetting = hServerIPSetting.ReadLine();
                }
            }

            if (File.Exists(sbinPath + "/" + cHotelServerHMSSettings))
            {
                using (StreamReader hServerHMSSetting = new StreamReader(sbinPath + "/" + cHotelServerHMSSettings))
                {
                    TVConfig.ServerHMSSetting = hServerHMSSetting.ReadLine();
                }

            }
            #endregion

            XmlSerializer writer = new XmlSerializer(TVConfig.GetType());


            try
            {
                // The old file is deleted first because FileMode.OpenOrCreate does not truncate.
                // Without the delete, a shorter new document would leave trailing bytes from the
                // previous file.
                if (File.Exists(xmlPath))
                {
                    File.Delete(xmlPath);
                }

                // A directory is created only when xmlPath has a non-empty directory part. A bare
                // file name is written to the current directory.
                string path = System.IO.Path.GetDirectoryName(xmlPath);
                if (path != string.Empty && !System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);

                using (FileStream xmlFile = new FileStream(xmlPath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    // The serializer writes through MyXmlWriter on the open stream with indented
                    // formatting. The using block closes the file even if serialization throws.
                    MyXmlWriter xmlWriter = new MyXmlWriter(xmlFile);
                    xmlWriter.Formatting = Formatting.Indented;

                    writer.Serialize(xmlWriter, TVConfig);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // bStatus never changes from true. The method either returns true or ends with an
            // exception.
            return bStatus;

        }
        #endregion
    }
}
