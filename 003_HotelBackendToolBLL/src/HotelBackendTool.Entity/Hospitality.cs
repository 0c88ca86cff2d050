/*
 * Holds a clone's factory data and the hotel menu items from the model's menu XML. FADATEntity
 * keeps the version and the item list that FactoryFormatter writes, and HospitalityMenu describes
 * one menu control. The second namespace gives the item layout and the menu ids, repeated in five
 * enums with the same names and values.
 */
namespace HotelBackendTool.Entity
{
    using System.Collections.Generic;
    using HotelBackendTool.Entity.Hospitality;

    /// <summary>The factory (FADAT) data of a clone.</summary>
    public class FADATEntity
    {
        public string Version;
        /// <summary>
        /// Created empty with the entity, so a new FADATEntity has a list to add to.
        /// FactoryFormatter keeps only items whose iValue parses as an int.
        /// </summary>
        public List<HospitalityFactoryItem> fileData = new List<HospitalityFactoryItem>();
    }

    /// <summary>One item of the hotel menu that the model's menu XML describes.</summary>
    public class HospitalityMenu
    {
        public string Title { get; set; }
        public string Parent { get; set; }
        public string controlType { get; set; }
        public string Id { get; set; }
        public string Mode { get; set; }
        public string Vendor { get; set; }
        public string SelectedValue { get; set; }
        public bool Enabled { get; set; }
        public bool ControlVisibility { get; set; }
        public int SpecialId { get; set; }
    }

    /// <summary>
    /// Members are numbered 0 to 6 in declaration order, from TEXT as 0 to LABEL as 6.
    /// </summary>
    public enum ControlType
    {
        TEXT,
        CHECKBOX,
        LISTBOX,
        RANGECTRL,
        TEXTBOX,
        RICHTEXTBOX,
        LABEL,
    }
}

namespace HotelBackendTool.Entity.Hospitality
{
    using System.Runtime.InteropServices;

    /// <summary>One 8-byte FADAT item: a 4-byte id and a 4-byte value.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct HospitalityFactoryItem
    {
        public uint uiSpecialId;
        /// <summary>
        /// Marshalled as a fixed 4-byte ANSI field. FactoryFormatter writes the 4-byte int parsed
        /// from this text, not the text itself, so "12" becomes 12 stored in four bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string iValue;
    }

    /// <summary>Hotel menu ids by model family; the menu XML names an item by these names or by its number.</summary>
    public enum SpecialIDs
    {
        /// <summary>
        /// Ids are 113 and 295 to 298. SpecialIDNT14, SpecialIDNT14U, SpecialID2016N14U and
        /// SpecialID2016NT14 carry the same names and numbers.
        /// </summary>
        ID_HOTEL_POWER_ON_SOURCE = 113,
        ID_HOTEL_ANYNET_P_RETURN_SOURCE = 295,
        ID_HOTEL_RJP_HDMI_OPTION = 296,
        ID_HOTEL_REACH_NETWORK_MODE = 297,
        ID_SIRCH_HOME_MYCHANNEL = 298,
    }

    public enum SpecialIDNT14
    {
        ID_HOTEL_POWER_ON_SOURCE = 113,
        ID_HOTEL_ANYNET_P_RETURN_SOURCE = 295,
        ID_HOTEL_RJP_HDMI_OPTION = 296,
        ID_HOTEL_REACH_NETWORK_MODE = 297,
        ID_SIRCH_HOME_MYCHANNEL = 298,
    }

    public enum SpecialIDNT14U
    {
        ID_HOTEL_POWER_ON_SOURCE = 113,
        ID_HOTEL_ANYNET_P_RETURN_SOURCE = 295,
        ID_HOTEL_RJP_HDMI_OPTION = 296,
        ID_HOTEL_REACH_NETWORK_MODE = 297,
        ID_SIRCH_HOME_MYCHANNEL = 298,
    }

    public enum SpecialID2016N14U
    {
        ID_HOTEL_POWER_ON_SOURCE = 113,
        ID_HOTEL_ANYNET_P_RETURN_SOURCE = 295,
        ID_HOTEL_RJP_HDMI_OPTION = 296,
        ID_HOTEL_REACH_NETWORK_MODE = 297,
        ID_SIRCH_HOME_MYCHANNEL = 298,
    }

    public enum SpecialID2016NT14
    {
        ID_HOTEL_POWER_ON_SOURCE = 113,
        ID_HOTEL_ANYNET_P_RETURN_SOURCE = 295,
        ID_HOTEL_RJP_HDMI_OPTION = 296,
        ID_HOTEL_REACH_NETWORK_MODE = 297,
        ID_SIRCH_HOME_MYCHANNEL = 298,
    }
}
