/*
 * Plain holder of three strings; the @ lets the keyword params serve as a property name.
 */
namespace Hotel_TV_Request_Handler
{
    internal class ReverseCommand
    {
        public string @params { get; set; }

        public string message_id { get; set; }

        public string command { get; set; }
    }
}
