/*
 * Plain property bag describing one download, with attachment path, type, length, content id and a
 * string map MO_SEQUENCE that stays null until set.
 */
namespace Hotel_TV_Request_Handler
{
    using System.Collections.Generic;

    internal class ReverseCommandDownload
    {
        public string ATTACHMENT_PATH { get; set; }

        public string DOWNLOAD_TYPE { get; set; }

        public int CONTENT_LEN { get; set; }

        public string CONTENT_TYPE { get; set; }

        public string CONTENT_ID { get; set; }

        public string MO_DOWNLOAD { get; set; }

        public Dictionary<string, string> MO_SEQUENCE { get; set; }
    }
}
