/*
 * Turns an XML hotel configuration into the binary channel file. GetDeserialInfo deserializes the
 * XML into a Configuration, copies model, region and software details into the static
 * StaticMembers fields, and then aligns air PTC and frequency entries. GenerateBinFromXml takes
 * that Configuration, loads transponder data when a satellite file is read, rebuilds the
 * hospitality factory items in StaticMembers.fADATEntity, enumerates the channels and saves the
 * binary to binPath. GetChanelListObject picks the channel list of a model that matches an antenna
 * and tuner pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using HotelBackendTool.BLL.Exceptions;
using HotelBackendTool.BLL.Parser.Hospitality;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;
using HotelBackendTool.Entity.Hospitality;
using HotelBackendTool.Entity.TVConfig;
using HotelBackendTool.Entity.TVProperties;

namespace HotelBackendTool.BLL.Parser.Channel
{
    internal partial class ParseBinaryFile
    {
        /// <summary>
        /// Compares the integer codes in ob with the GetHashCode of each EAntennaType and
        /// ETunerType member to pick one tuner of modelType, such as Cable_Internal with Analog
        /// giving modelType.Cable.Analog. If modelType is null or a code matches nothing, channels
        /// stays null and the result carries the defaults Air_Internal and Digital. The chosen
        /// tuner may be replaced on modelType itself, so the caller's object is changed.
        /// </summary>
        private static ChannelList GetChanelListObject(ModelType modelType, ChannelInfo ob)
        {
            var antennaType = EAntennaType.Air_Internal;
            var tunerType = ETunerType.Digital;
            var channelList = new ChannelList();
            List<Entity.TVConfig.Channel> channels = null;

            if (modelType != null && ob.antennaType == EAntennaType.Air_Internal.GetHashCode())
            {
                antennaType = EAntennaType.Air_Internal;

                if (ob.tunerType == ETunerType.Analog.GetHashCode())
                {
                    tunerType = ETunerType.Analog;

                    // A tuner whose list exists but is empty is swapped for a new Tuner before its
                    // list is read. A null list is left alone, so the returned channels can be
                    // null.
                    if (modelType.Air.Analog.ChannelList != null &&
                        modelType.Air.Analog.ChannelList.Count() == 0)
                        modelType.Air.Analog = new Tuner();

                    channels = modelType.Air.Analog.ChannelList;
                }
                else if (ob.tunerType == ETunerType.Digital.GetHashCode())
                {
                    if (modelType.Air.Digital.ChannelList != null &&
                        modelType.Air.Digital.ChannelList.Count() == 0)
                        modelType.Air.Digital = new Tuner();

                    channels = modelType.Air.Digital.ChannelList;
                    tunerType = ETunerType.Digital;
                }
                else if (ob.tunerType == ETunerType.External.GetHashCode())
                {
                    if (modelType.Air.External.ChannelList != null &&
                        modelType.Air.External.ChannelList.Count() == 0)
                        modelType.Air.External = new Tuner();

                    channels = modelType.Air.External.ChannelList;
                    tunerType = ETunerType.External;
                }
            }
            else if (modelType != null && ob.antennaType == EAntennaType.Cable_Internal.GetHashCode())
            {
                antennaType = EAntennaType.Cable_Internal;

                if (ob.tunerType == ETunerType.Analog.GetHashCode())
                {
                    if (modelType.Cable.Analog.ChannelList != null &&
                        modelType.Cable.Analog.ChannelList.Count() == 0)
                        modelType.Cable.Analog = new Tuner();

                    channels = modelType.Cable.Analog.ChannelList;
                    tunerType = ETunerType.Analog;
                }
                else if (ob.tunerType == ETunerType.Digital.GetHashCode())
                {
                    if (modelType.Cable.Digital.ChannelList != null &&
                        modelType.Cable.Digital.ChannelList.Count() == 0)
                        modelType.Cable.Digital = new Tuner();

                    channels = modelType.Cable.Digital.ChannelList;
                    tunerType = ETunerType.Digital;
                }
                else if (ob.tunerType == ETunerType.External.GetHashCode())
                {
                    if (modelType.Cable.External.ChannelList != null &&
                        modelType.Cable.External.ChannelList.Count() == 0)
                        modelType.Cable.External = new Tuner();

                    channels = modelType.Cable.External.ChannelList;
                    tunerType = ETunerType.External;
                }
            }
            else if (modelType != null && ob.antennaType == EAntennaType.Satellite_Internal.GetHashCode())
            {
                antennaType = EAntennaType.Satellite_Internal;

                if (ob.tunerType == ETunerType.Analog.GetHashCode())
                {
                    if (modelType.Satellite.Analog.ChannelList != null &&
                        modelType.Satellite.Analog.ChannelList.Count() == 0)
                        modelType.Satellite.Analog = new Tuner();

                    channels = modelType.Satellite.Analog.ChannelList;
                    tunerType = ETunerType.Analog;
                }
                else if (ob.tunerType == ETunerType.Digital.GetHashCode())
                {
                    if (modelType.Satellite.Digital.ChannelList != null &&
                        modelType.Satellite.Digital.ChannelList.Count() == 0)
                        modelType.Satellite.Digital = new Tuner();

                    channels = modelType.Satellite.Digital.ChannelList;
                    tunerType = ETunerType.Digital;
                }
                else if (ob.tunerType == ETunerType.External.GetHashCode())
                {
                    if (modelType.Satellite.External.ChannelList != null &&
                        modelType.Satellite.External.ChannelList.Count() == 0)
                        modelType.Satellite.External = new Tuner();

                    channels = modelType.Satellite.External.ChannelList;
                    tunerType = ETunerType.External;
                }
            }
            else if (modelType != null && ob.antennaType == EAntennaType.IP.GetHashCode())
            {
                // The IP branch ignores ob.tunerType and always reports Digital.
                antennaType = EAntennaType.IP;
                tunerType = ETunerType.Digital;

                if (modelType.IPChannel.Digital.ChannelList != null &&
                    modelType.IPChannel.Digital.ChannelList.Count() == 0)
                    modelType.IPChannel.Digital = new Tuner();

                channels = modelType.IPChannel.Digital.ChannelList;
            }

            // The returned object holds the tuner's own List rather than a copy, so adding or
            // removing entries through it changes modelType.
            channelList.channels = channels;
            channelList.tunerType = tunerType;
            channelList.antenaType = antennaType;
            return channelList;
        }

        /// <summary>
        /// Any exception inside the try is rethrown as TVAppException with ER_XML_PARSER, and that
        /// includes the "Error in input xml." exception. If the deserializer returns null,
        /// hotelDataSet stays null, the update call below fails inside its own catch, and null is
        /// returned.
        /// </summary>
        internal static Configuration GetDeserialInfo(String inputXmlPath)
        {
            Configuration hotelDataSet = null;

            try
            {
                var serializer = new XmlSerializer(typeof(Configuration));
                object readData = null;

                using (var reader = new XmlTextReader(inputXmlPath))
                {
                    readData = serializer.Deserialize(reader);
                }

                if (readData != null)
                {
                    hotelDataSet = readData as Configuration;

                    if (hotelDataSet == null)
                    {
                        throw new TVAppException("Error in input xml.");
                    }

                    Information info = hotelDataSet.Information;

                    if (info != null)
                    {
                        HotelBackendTool.Entity.StaticMembers.Region = info.Region;
                        HotelBackendTool.Entity.StaticMembers.TVModelName = info.Model;
                        HotelBackendTool.Entity.StaticMembers.swModel = info.SWName;
                        // Model must have at least nine characters, or Substring throws and the
                        // error becomes ER_XML_PARSER. For a model "ABCDEFGHIJ", m_Panel is "CD" +
                        // "A" = "CDA".
                        HotelBackendTool.Entity.StaticMembers.m_Panel = info.Model.Substring(2, 2) + info.Model.Substring(0, 1);
                        // For the same model "ABCDEFGHIJ", m_extractedModel is "A" + "FGHI" =
                        // "AFGHI".
                        HotelBackendTool.Entity.StaticMembers.m_extractedModel = info.Model.Substring(0, 1) + info.Model.Substring(5, 4);
                        HotelBackendTool.Entity.StaticMembers.Year = info.Year;
                        // A missing LocalSet is stored as an empty string, not null.
                        HotelBackendTool.Entity.StaticMembers.CloneRegion = (info.LocalSet == null ? string.Empty : info.LocalSet);
                    }
                }
            }
            catch (Exception)
            {
                throw new TVAppException(ErrorCodes.ER_XML_PARSER);
            }

            // This runs outside the try, but it catches its own exceptions, so it never adds a new
            // error path here.
            UpdateNewAddedChanelFreq(hotelDataSet);
            return hotelDataSet;
        }

        /// <summary>
        /// For each DVB air digital channel without an OriginalNetID, looks up the PTCAir entry
        /// whose FreqValue exactly equals the channel's Frequency. Frequency is parsed with the
        /// invariant culture, so "474.0" must use a dot. A match with another PTC overwrites the
        /// channel's PTC: a channel at 474 with PTC 21 and a table entry 474 with PTC 22 ends with
        /// PTC 22. No match adds a new Freq taken from the channel.
        /// </summary>
        internal static void UpdateNewAddedChanelFreq(Configuration hotelDataSet)
        {
            try
            {
                List<Entity.TVConfig.Channel> newTXTList = hotelDataSet.ChannelMap.DVB.Air.Digital.ChannelList;
                // Any exception stops the loop silently, and channels handled before it keep their
                // changes. Such exceptions include a null path in the configuration, an unparsable
                // Frequency or a null PTC.
                foreach (var newItem in newTXTList)
                {
                    if(!newItem.OriginalNetID.HasValue)
                    {
                        Freq freq = hotelDataSet.PTCAir.Freq.Find(a => a.FreqValue == double.Parse(newItem.Frequency, System.Globalization.CultureInfo.InvariantCulture));

                        if (freq!=null && freq.PTC != newItem.PTC)
                        {
                            newItem.PTC = freq.PTC;
                        }

                        if (freq == null)
                        {
                            // PTC.Value throws when the channel has no PTC. The exception is
                            // swallowed by the catch below and ends the whole loop.
                            var temp = new Freq { Dummy = 0, PTC = newItem.PTC.Value, FreqValue=double.Parse(newItem.Frequency, System.Globalization.CultureInfo.InvariantCulture)};
                            hotelDataSet.PTCAir.Freq.Add(temp);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the shared data in a fixed order and writes the file. The hospitality values must
        /// be in fADATEntity before CheckValidFADATValues runs, and the channel lists are
        /// enumerated and updated before Save_File. It returns true on every path that doesn't
        /// throw.
        /// </summary>
        internal bool GenerateBinFromXml(Configuration hotelDataSet, String xmlPath, String binPath)
        {
            // The output path is stored on the instance before the transponder files are loaded.
            transOutPutPath = binPath;

            if (IsSatFileRead())
            {
                LoadTransponderFile();
                LoadUserTransponderFile();
            }

            // Factory items are only rebuilt when both Hospitality and its ItemList are present.
            // Otherwise fileData keeps whatever an earlier call left in it.
            if (hotelDataSet.Hospitality != null && hotelDataSet.Hospitality.ItemList != null)
            {
                UpdateAIRCablePTCValue(hotelDataSet);
                FindChannelTypeValue(hotelDataSet);
                FindTimeTypeValue(hotelDataSet);

                // A fresh list replaces fileData, so items from an earlier conversion are dropped
                // rather than merged.
                HotelBackendTool.Entity.StaticMembers.fADATEntity.fileData = new List<HospitalityFactoryItem>();

                foreach (var item in hotelDataSet.Hospitality.ItemList)
                {
                    var factoryItem = new HospitalityFactoryItem();

                    factoryItem.uiSpecialId = (UInt32)item.ID;
                    factoryItem.iValue = item.Value;
                    HotelBackendTool.Entity.StaticMembers.fADATEntity.fileData.Add(factoryItem);
                }
            }

            // The validation runs whether or not hospitality items were loaded above.
            var fadatParser = new HospitalityMenuParser();
            fadatParser.CheckValidFADATValues();
            EnumerateChannelInfo(hotelDataSet);
            UpdateChannelDataLists();
            Save_File(binPath, hotelDataSet);
            return true;
        }
    }
}
