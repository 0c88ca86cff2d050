/*
 * Turns the DVB channel records held in the list_for_ui_* lists into ChannelInfo entries in
 * StaticMembers._ChannelInfoList, and reads the map-CableI file of IP channels into
 * list_for_ui_CableIPChannelsDVB. UpdateDVBLists picks one list from the channel and tuner type;
 * each record is copied field by field, then numbered and added through AddDVBChannel. The
 * chNumber counter is shared by every list, so channel numbers follow the order of the calls.
 * LoadDVBIPChannels fills the list that the TYPE_AIRTEL branch reads.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using HotelBackendTool.BLL.Utils;
using HotelBackendTool.Entity;
using HotelBackendTool.Entity.Channel;

namespace HotelBackendTool.BLL.Parser.Channel
{
    partial class DVBParser : ParseBinaryFile
    {
        /// <summary>Satellites that the DVB code names by id.</summary>
        public enum DVB_SAT
        {
            AIRTEL_DTH = ConstValues.SAT_AIRTEL,
        }

        /// <summary>
        /// Puts the channels of one loaded DVB channel list into StaticMembers._ChannelInfoList, as
        /// UpdateATSCLists does for ATSC: the reverse of AddChannel. tunerTypeVal: 0 analog, 1 digital.
        /// TYPE_AIRTEL is the IP channel list (map-CableI), the satellite list holds the Airtel channels;
        /// there is no satellite analog list: that call takes the air analog list.
        /// </summary>
        public void UpdateDVBLists(int channelTypeVal, int tunerTypeVal)
        {
            // Only the six channel and tuner pairs below add channels; any other pair, such as
            // TYPE_AIR with tuner 0 or a tuner value other than 0 or 1, adds nothing.
            if (channelTypeVal == (int)ChannelType.TYPE_SATELLITE && tunerTypeVal == 0)
            {
                AddDVBAnalogChannels(list_for_ui_AirA, EAntennaType.Air);
            }
            else if (channelTypeVal == (int)ChannelType.TYPE_CABLE_CA && tunerTypeVal == 0)
            {
                AddDVBAnalogChannels(list_for_ui_CableA, EAntennaType.Cable);
            }
            else if (channelTypeVal == (int)ChannelType.TYPE_AIR && tunerTypeVal == 1)
            {
                AddDVBDigitalChannels(list_for_ui_AirD, EAntennaType.Air);
            }
            else if (channelTypeVal == (int)ChannelType.TYPE_CABLE_CA && tunerTypeVal == 1)
            {
                AddDVBDigitalChannels(list_for_ui_CableD, EAntennaType.Cable);
            }
            else if (channelTypeVal == (int)ChannelType.TYPE_SATELLITE && tunerTypeVal == 1)
            {
                // Satellite records carry more than the air and cable digital ones: major number,
                // resolution, satellite and provider names, FEC and polarization.
                foreach (TTDigitalMemoryItemSat item in list_for_ui_Sat)
                {
                    ChannelInfo temp_data = new ChannelInfo();
                    temp_data.antennaType = (int)EAntennaType.Sat;
                    temp_data.tunerType = (int)ETunerType.Digital;
                    // TrimEnd drops the NUL padding of the fixed-width name field.
                    temp_data.channelName = item.t_channelName.TrimEnd('\0');
                    temp_data.programNumber = item.t_programNumber;
                    temp_data.serviceId = item.t_serviceId;
                    temp_data.ptcNumber = item.t_ptc;
                    temp_data.majorNumber = item.t_major;
                    temp_data.LCN = item.t_lcn;
                    temp_data.videoPid = item.t_videoPid;
                    temp_data.pcr = item.t_pcr;
                    temp_data.originNetId = item.t_originNetId;
                    temp_data.transportStreamId = item.t_transportStreamId;
                    temp_data.horizontalRes = item.t_horizontalRes;
                    temp_data.verticalRes = item.t_verticalRes;
                    temp_data.videoEncodeType = item.t_videoEncodeType;
                    temp_data.definedResolution = item.t_definedResolution;
                    temp_data.serviceType = item.t_serviceType;
                    temp_data.ProviderIndex = item.t_providerNameIndex;
                    temp_data.dummyShort = item.t_dummy_short;
                    temp_data.dummyShort1 = item.t_dummy_short1;
                    temp_data.modulation = item.t_modulationMode;
                    temp_data.satelliteName = item.t_sSatelliteName;
                    temp_data.svcProvider = item.t_sSrvProName;
                    temp_data.symbolRate = item.t_symbolRate.ToString(CultureInfo.InvariantCulture);
                    // The transponder frequency is divided by 1000 before formatting: 11747000
                    // becomes "11747".
                    temp_data.frequency = (item.t_transponderFreq / 1000).ToString(CultureInfo.InvariantCulture);
                    temp_data.satelliteFEC = item.t_fec;
                    temp_data.polarization = item.t_pol;
                    temp_data.programType = item.t_hotelProgramType.ToString(CultureInfo.InvariantCulture);
                    temp_data.favorite = item.t_favorite;
                    temp_data.hidden = item.t_hidden;
                    // The display number is the program number here, as for air and cable, while
                    // the IP branch uses the major number.
                    temp_data.strDispnum = item.t_programNumber.ToString(CultureInfo.InvariantCulture);
                    AddDVBChannel(temp_data);
                }
            }
            else if (channelTypeVal == (int)ChannelType.TYPE_AIRTEL && tunerTypeVal == 1)
            {
                foreach (EIPChannelDVB item in list_for_ui_CableIPChannelsDVB)
                {
                    // IP records fill only the fields below; the rest of each ChannelInfo keeps
                    // what its constructor sets.
                    ChannelInfo temp_data = new ChannelInfo();
                    temp_data.antennaType = (int)EAntennaType.IPTV;
                    temp_data.tunerType = (int)ETunerType.Digital;
                    temp_data.majorNumber = item.t_major;
                    temp_data.programNumber = item.t_programNumber;
                    temp_data.transportStreamId = item.t_transportStreamId;
                    temp_data.hidden = item.t_hidden;
                    // The record's hotelBank byte becomes favorite, and pad2 becomes programGuide.
                    temp_data.favorite = item.t_hotelBank;
                    temp_data.url = item.t_url.TrimEnd('\0');
                    temp_data.channelName = item.t_channelName.TrimEnd('\0');
                    temp_data.ptcNumber = item.t_ptc;
                    temp_data.programGuide = item.pad2;
                    temp_data.strDispnum = item.t_major.ToString(CultureInfo.InvariantCulture);
                    AddDVBChannel(temp_data);
                }
            }
        }

        private void AddDVBAnalogChannels(System.Collections.Generic.List<TTAnalogMemoryItemDVB> list, EAntennaType antennaType)
        {
            foreach (TTAnalogMemoryItemDVB item in list)
            {
                ChannelInfo temp_data = new ChannelInfo();
                temp_data.antennaType = (int)antennaType;
                temp_data.tunerType = (int)ETunerType.Analog;
                // Analog names are decoded by Utils.ChangeChannelunicodetoString rather than
                // trimmed of NULs as the digital ones are.
                temp_data.channelName = Utils.Utils.ChangeChannelunicodetoString(item.t_channelName);
                temp_data.programNumber = item.t_programNumber;
                // An analog record has no separate major number, so the program number serves as
                // major, program and display number.
                temp_data.majorNumber = item.t_programNumber;
                temp_data.ptcNumber = item.t_ptc;
                temp_data.frequency = item.t_frequency.ToString(CultureInfo.InvariantCulture);
                temp_data.colorSystem = item.t_colorSystem;
                temp_data.soundSystem = item.t_soundSystem;
                temp_data.modulation = item.t_modulationMode;
                temp_data.dummyChar2 = item.t_dummy_char2;
                temp_data.favorite = item.t_favorite;
                temp_data.programType = item.t_hotelProgramType.ToString(CultureInfo.InvariantCulture);
                temp_data.strDispnum = item.t_programNumber.ToString(CultureInfo.InvariantCulture);
                AddDVBChannel(temp_data);
            }
        }

        private void AddDVBDigitalChannels(System.Collections.Generic.List<ACTTDigitalMemoryItemDVB> list, EAntennaType antennaType)
        {
            foreach (ACTTDigitalMemoryItemDVB item in list)
            {
                ChannelInfo temp_data = new ChannelInfo();
                temp_data.antennaType = (int)antennaType;
                temp_data.tunerType = (int)ETunerType.Digital;
                temp_data.channelName = item.t_channelName.TrimEnd('\0');
                temp_data.programNumber = item.t_programNumber;
                temp_data.serviceId = item.t_serviceId;
                temp_data.ptcNumber = item.t_ptc;
                temp_data.LCN = item.t_lcn;
                temp_data.videoPid = item.t_videoPid;
                temp_data.pcr = item.t_pcr;
                temp_data.originNetId = item.t_originNetId;
                temp_data.networkId = item.t_networkId;
                temp_data.transportStreamId = item.t_transportStreamId;
                temp_data.scrambled = item.t_scrambled;
                temp_data.bandwidth = item.t_bandwidth;
                temp_data.modulation = item.t_modulationMode;
                temp_data.symbolRate = item.t_symbolRate.ToString(CultureInfo.InvariantCulture);
                temp_data.frequency = item.t_frequency.ToString(CultureInfo.InvariantCulture);
                temp_data.plpid = item.t_dvbt_PLP_Id.ToString(CultureInfo.InvariantCulture);
                temp_data.programType = item.t_hotelProgramType.ToString(CultureInfo.InvariantCulture);
                temp_data.favorite = item.t_favorite;
                temp_data.hidden = item.t_hidden;
                temp_data.strDispnum = item.t_programNumber.ToString(CultureInfo.InvariantCulture);
                AddDVBChannel(temp_data);
            }
        }

        private void AddDVBChannel(ChannelInfo temp_data)
        {
            // Post-increment: the channel takes the current chNumber and the next one gets one
            // more; with chNumber at 5 and three records, they are numbered 5, 6 and 7 and
            // chNumber ends at 8.
            temp_data.number = chNumber++;
            StaticMembers._ChannelInfoList.Add(temp_data);
        }

        /// <summary>
        /// Reads map-CableI, the 400-byte IP channel records that SaveDVBIPChannels writes, into list_for_ui_CableIPChannelsDVB.
        /// </summary>
        protected bool LoadDVBIPChannels(string path)
        {
            // Each 400-byte record holds: bytes 0-11 major, minor, program number and origin
            // network id as ushorts and the transport stream id as an int; 12-16 five single
            // bytes; 17-271 the ASCII URL; 272-275 four bytes; 276-375 the name as 50 big-endian
            // UTF-16 characters; 376-395 five int favorite orders; 396-397 ptc; 398 type; 399 the
            // CRC.
            ushort ui_DVBIPChannel_Size = 400;
            // The file name is joined to path with '/', and FileMode.Open throws when the file
            // does not exist.
            using (FileStream fileDVBIP_Stream = new FileStream(path + "/map-CableI", FileMode.Open, FileAccess.Read))
            {
                byte[] buf = new byte[ui_DVBIPChannel_Size];
                // Reading stops at the first read shorter than 400 bytes, so an empty file returns
                // true with no channels and the bytes of a trailing partial record are ignored.
                while (fileDVBIP_Stream.Read(buf, 0, ui_DVBIPChannel_Size) == ui_DVBIPChannel_Size)
                {
                    // The last byte must equal CalculateCRC over the record; at the first mismatch
                    // the method returns false, and records read before it stay in the list.
                    if (buf[ui_DVBIPChannel_Size - 1] != CalculateCRC(buf, ui_DVBIPChannel_Size))
                    {
                        return false;
                    }
                    EIPChannelDVB ch_temp = new EIPChannelDVB();
                    int pos = 0;
                    // BitConverter reads in the machine's byte order, little-endian on x86 and
                    // x64.
                    ch_temp.t_major = BitConverter.ToUInt16(buf, pos);
                    ch_temp.t_minor = BitConverter.ToUInt16(buf, pos + 2);
                    ch_temp.t_programNumber = BitConverter.ToUInt16(buf, pos + 4);
                    ch_temp.t_originNetId = BitConverter.ToUInt16(buf, pos + 6);
                    ch_temp.t_transportStreamId = BitConverter.ToInt32(buf, pos + 8);
                    pos += 12;
                    ch_temp.t_remember = buf[pos++];
                    ch_temp.t_hidden = buf[pos++];
                    ch_temp.t_serviceType = buf[pos++];
                    ch_temp.t_modulationMode = buf[pos++];
                    ch_temp.t_hotelBank = buf[pos++];
                    // All 255 URL bytes are decoded, NUL padding included; UpdateDVBLists trims
                    // it.
                    ch_temp.t_url = Encoding.ASCII.GetString(buf, pos, 255);
                    pos += 255;
                    ch_temp.t_hotelProgramType = buf[pos++];
                    ch_temp.t_exist = buf[pos++];
                    ch_temp.pad2 = buf[pos++];
                    ch_temp.pad3 = buf[pos++];
                    // 100 bytes decode to 50 UTF-16 characters, high byte first.
                    ch_temp.t_channelName = Encoding.BigEndianUnicode.GetString(buf, pos, 100);
                    pos += 100;
                    ch_temp.t_favoritesOrder = new int[5];
                    // The loop advances pos by 4 per value, leaving it at 396 for the ptc.
                    for (int i = 0; i < 5; i++, pos += 4)
                    {
                        ch_temp.t_favoritesOrder[i] = BitConverter.ToInt32(buf, pos);
                    }
                    ch_temp.t_ptc = BitConverter.ToUInt16(buf, pos);
                    ch_temp.t_type = buf[pos + 2];
                    // crc repeats the byte already checked against CalculateCRC above.
                    ch_temp.crc = buf[pos + 3];
                    list_for_ui_CableIPChannelsDVB.Add(ch_temp);
                }
            }
            return true;
        }
    }
}
