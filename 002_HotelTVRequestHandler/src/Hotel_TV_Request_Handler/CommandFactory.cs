namespace Hotel_TV_Request_Handler
{
    using System.Web.Script.Serialization;

    /// <summary>
    /// Parses a WSRM command and writes it to the log; it is sent as JSON: {"command":…, "message_id":…, "params":…};
    /// the params of a download are the JSON of a ReverseCommandDownload.
    /// </summary>
    internal static class CommandFactory
    {
        public static void Run(string text)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Malformed JSON throws out of Run; the caller has already logged the raw text by
            // then.
            ReverseCommand command = serializer.Deserialize<ReverseCommand>(text);
            if (command == null || string.IsNullOrEmpty(command.command))
            {
                Log.LogString(typeof(CommandFactory).Name, "WSRMCommandRequest bad command: no command");
                return;
            }
            // params holds a JSON string, so a download is deserialized a second time into
            // ReverseCommandDownload.
            if (command.command == "download" && !string.IsNullOrEmpty(command.@params))
            {
                ReverseCommandDownload download = serializer.Deserialize<ReverseCommandDownload>(command.@params);
                // A null MO_SEQUENCE is logged as a sequence of 0.
                Log.LogString(typeof(CommandFactory).Name, string.Format("message_id={0} download {1} {2} ({3}, {4} bytes) from {5}, sequence of {6}",
                    command.message_id, download.DOWNLOAD_TYPE, download.CONTENT_ID, download.CONTENT_TYPE, download.CONTENT_LEN, download.ATTACHMENT_PATH,
                    download.MO_SEQUENCE == null ? 0 : download.MO_SEQUENCE.Count));
            }
            else
            {
                Log.LogString(typeof(CommandFactory).Name, string.Format("message_id={0} {1} params={2}", command.message_id, command.command, command.@params));
            }
        }
    }
}
