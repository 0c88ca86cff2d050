/*
 * Reads the software description with XmlSerializer, then either streams the file it names from a
 * byte offset or writes the description back as XML. An unknown software_id is logged and answered
 * with 404.
 */
namespace Hotel_TV_Request_Handler
{
    using System;
    using System.IO;
    using System.Web;
    using System.Xml.Serialization;

    /// <summary>
    /// Answers a software update request from the software folder, which holds &lt;software_id&gt;.xml
    /// (the &lt;software&gt; description) and the file that it names: cmd=download sends the file's
    /// bytes from the offset, any other cmd the description.
    /// </summary>
    internal class SWUpdateResponseStrategy
    {
        private readonly HttpApplication application;
        private readonly string cmd;
        private readonly string software_id;
        private readonly string device_id;
        private readonly int offset;

        public SWUpdateResponseStrategy(HttpApplication application, string cmd, string software_id, string device_id, int offset)
        {
            this.application = application;
            this.cmd = cmd;
            this.software_id = software_id;
            this.device_id = device_id;
            this.offset = offset;
        }

        public void Response()
        {
            HttpResponse response = application.Context.Response;
            string folder = RequestHandlerModule.GetPath("SoftwareFolder");
            string descriptionPath = Path.Combine(folder, software_id + ".xml");
            if (!File.Exists(descriptionPath))
            {
                Log.LogString(typeof(SWUpdateResponseStrategy).Name, string.Format("SWUpdate unknown software_id={0} device_id={1}", software_id, device_id));
                response.StatusCode = 404;
                return;
            }
            // One serializer reads the description and, for any cmd but download, writes the
            // reply.
            XmlSerializer serializer = new XmlSerializer(typeof(SWXmlData));
            SWXmlData software;
            using (FileStream stream = File.OpenRead(descriptionPath))
            {
                software = (SWXmlData)serializer.Deserialize(stream);
            }
            // The whole file is read, and its real length replaces any file_size in the
            // description, so both answers report the size on disk.
            byte[] bytes = File.ReadAllBytes(Path.Combine(folder, software.file_name));
            software.file_size = bytes.Length.ToString();
            if (cmd == "download")
            {
                // The offset is clamped to 0..length: with a 1000-byte file, offset -5 sends all
                // 1000 bytes, offset 400 sends 600, and offset 2000 sends nothing and logs 0
                // bytes.
                int start = Math.Min(Math.Max(offset, 0), bytes.Length);
                response.ContentType = "application/octet-stream";
                if (start < bytes.Length)
                    response.OutputStream.Write(bytes, start, bytes.Length - start);
                Log.LogString(typeof(SWUpdateResponseStrategy).Name, string.Format("SWUpdate sent {0} bytes of {1} to device_id={2}", bytes.Length - start, software.file_name, device_id));
            }
            else
            {
                response.ContentType = "text/xml";
                // The description goes out through the response's text writer with the recomputed
                // file_size.
                serializer.Serialize(response.Output, software);
            }
        }
    }
}
