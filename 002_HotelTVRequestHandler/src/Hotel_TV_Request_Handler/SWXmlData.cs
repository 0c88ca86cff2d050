/*
 * XmlSerializer maps this class to a software element whose four child elements fill the string
 * properties, so file_size is kept as text rather than a number.
 */
namespace Hotel_TV_Request_Handler
{
    using System.Xml.Serialization;

    [XmlRoot("software")]
    public class SWXmlData
    {
        [XmlElement("software_id")]
        public string software_id { get; set; }

        [XmlElement("software_version")]
        public string software_version { get; set; }

        [XmlElement("file_name")]
        public string file_name { get; set; }

        [XmlElement("file_size")]
        public string file_size { get; set; }
    }
}
