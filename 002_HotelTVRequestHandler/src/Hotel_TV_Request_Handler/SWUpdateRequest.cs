/*
 * Handles a software update request by reading cmd, software_id, device_id and file_offset from
 * the query string, logging them and passing them to SWUpdateResponseStrategy, which writes the
 * reply. If any of the three string parameters is missing or empty, Process only logs the problem
 * and writes no response itself.
 */
using System.Web;

namespace Hotel_TV_Request_Handler
{
    internal class SWUpdateRequest : IRequestStrategy
    {
        public SWUpdateRequest()
        {
            Log.LogString(typeof(SWUpdateRequest).Name, "SWUpdate constructor");
        }

        public void Process(HttpApplication application)
        {
            HttpContext httpContext = application.Context;
            int offset = 0;
            string cmd = httpContext.Request.QueryString["cmd"];
            string software_id = httpContext.Request.QueryString["software_id"];
            string device_id = httpContext.Request.QueryString["device_id"];
            // A missing or non-numeric file_offset leaves offset at 0, because TryParse sets its
            // out value to zero on failure; for example, file_offset=abc gives 0.
            int.TryParse(httpContext.Request.QueryString["file_offset"], out offset);
            if (!string.IsNullOrEmpty(cmd) && !string.IsNullOrEmpty(software_id) && !string.IsNullOrEmpty(device_id))
            {
                Log.LogString(typeof(SWUpdateRequest).Name, string.Format("SWUpdate parsed params cmd={0} software_id={1} device_id={2} offset={3}", cmd, software_id, device_id, offset));
                SWUpdateResponseStrategy responseStrategy = new SWUpdateResponseStrategy(application, cmd, software_id, device_id, offset);
                responseStrategy.Response();
            }
            else
                Log.LogString(typeof(SWUpdateRequest).Name, "SWUpdate bad request: some parameters missing");
        }
    }
}
