/*
 * Holds a ticker's settings in memory: timing, colours, legal-terms text and image,
 * weather-service settings, preview templates and custom messages. The file also defines an enum
 * of content kinds and per-day weather records. The file names are not stored on the object but
 * are read from ConstValues on each access.
 */
namespace HotelBackendTool.Entity.Ticker
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using HotelBackendTool.BLL;

    /// <summary>The ticker of a clone: its templates, messages and weather settings.</summary>
    public class Ticker
    {
        /// <summary>
        /// Static, unlike the two file-name properties below, so it can be read without a Ticker
        /// instance.
        /// </summary>
        public static string File_TickerConfiguration
        {
            get { return ConstValues.File_TickerConfiguration; }
        }

        public string File_TickerXML
        {
            get { return ConstValues.File_TickerXML; }
        }

        public string File_TickerListofFiles
        {
            get { return ConstValues.File_TickerListofFiles; }
        }

        public int TimeIntervalInMins { get; set; }
        public int DisplayTimeInMins { get; set; }
        public string ARGB_FG_COLOR { get; set; }
        public string ARGB_BG_COLOR { get; set; }
        public bool IsSaveAllClicked { get; set; }
        public int WeatherConditionCount { get; set; }
        /// <summary>
        /// These two fields start as empty strings, while LegalTermsImage and the string properties
        /// start as null.
        /// </summary>
        public string LegalTermsText = string.Empty;
        public string LegalTermsImageName = string.Empty;
        public byte[] LegalTermsImage { get; set; }
        public string WeatherAPI { get; set; }
        public string LicenseKey { get; set; }
        public string SelectedCountry { get; set; }
        public string SelectedCity { get; set; }
        public string SelectedCityCode { get; set; }
        /// <summary>
        /// An ObservableCollection raises change notifications when items are added or removed,
        /// unlike the plain List used for custom messages.
        /// </summary>
        public ObservableCollection<TickerPreviewTemplate> TickerPreviewTemplateList = new ObservableCollection<TickerPreviewTemplate>();
        public List<CustomMessage> CustomMessageList = new List<CustomMessage>();
    }

    /// <summary>
    /// The enum has three members in this order, so their underlying values are 0, 1 and 2.
    /// </summary>
    public enum TickerOption
    {
        Text,
        Image,
        LegalTerms,
    }

    public class TickerPreviewTemplate
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageName { get; set; }
        public string ImagePath { get; set; }
        public byte[] ImageIcon { get; set; }
    }

    public class CustomMessage
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string ImageName { get; set; }
        public string ImagePath { get; set; }
    }

    /// <summary>The weather of one day in one city, as the weather services report it.</summary>
    public class WeatherCondition
    {
        public string Country { get; set; }
        public string City { get; set; }
        public string DayOfWeek { get; set; }
        public string Condition { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Temperatures and humidity are kept as strings, so this class does no numeric conversion
        /// or unit check.
        /// </summary>
        public string TempC { get; set; }
        public string TempF { get; set; }
        public string Humidity { get; set; }
        public string WindCondition { get; set; }
        public string ImageName { get; set; }
        public byte[] ImageIcon { get; set; }
    }
}
