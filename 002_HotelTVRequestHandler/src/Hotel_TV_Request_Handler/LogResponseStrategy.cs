/*
 * Appends the text body of a request to a per-device .log file in the folder of the TVLogFolder
 * setting, answering 400 when the body or device_id is empty.
 */
namespace Hotel_TV_Request_Handler
{
    using System.IO;
    using System.Web;

    /// <summary>Keeps the log text that a TV posts in the TV log folder, one file a device_id.</summary>
    internal class LogResponseStrategy
    {
        private readonly HttpApplication application;

        public LogResponseStrategy(HttpApplication application)
        {
            this.application = application;
        }

        public void Response()
        {
            HttpRequest request = application.Context.Request;
            // The whole body is read as text in StreamReader's default encoding, UTF-8.
            string text = new StreamReader(request.InputStream).ReadToEnd();
            string device_id = request.QueryString["device_id"];
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(device_id))
            {
                Log.LogString(typeof(LogResponseStrategy).Name, "WSRMLogRequest bad request: some parameters missing");
                application.Context.Response.StatusCode = 400;
                return;
            }
            string folder = RequestHandlerModule.GetPath("TVLogFolder");
            Directory.CreateDirectory(folder);
            // Path.GetFileName keeps only the last segment of device_id as the file name;
            // appending means each later post from one device adds to the same file.
            File.AppendAllText(Path.Combine(folder, Path.GetFileName(device_id) + ".log"), text);
            Log.LogString(typeof(LogResponseStrategy).Name, string.Format("WSRMLogRequest kept {0} characters from device_id={1}", text.Length, device_id));
        }
    }
}
