using System.Web;

namespace Hotel_TV_Request_Handler
{
    internal class SWUpdateRequest : IRequestStrategy
    {
        public SWUpdateRequest()
        {
            Log.__LogString(typeof(SWUpdateRequest).Name, "SWUpdate constructor");
        }

        public void Process(HttpApplication application)
        {
            HttpContext httpContext = application.Context;
            int port = 0;
            string cmd = httpContext.Request.QueryString["cmd"];
            string software_id = httpContext.Request.QueryString["software_id"];
            string device_id = httpContext.Request.QueryString["device_id"];
            int.TryParse(httpContext.Request.QueryString["file_offset"], out port);
            if (!string.IsNullOrEmpty(cmd) && !string.IsNullOrEmpty(software_id) && !string.IsNullOrEmpty(device_id))
            {
                Log.__LogString(typeof(SWUpdateRequest).Name, string.Format("SWUpdate parsed params cmd={0} software_id={1} device_id={2} offset={3}", (object)cmd, (object)software_id, (object)device_id, (object)port));
                SWUpdateResponseStrategy responseStrategy = new SWUpdateResponseStrategy(application, cmd, software_id, device_id, port);
                responseStrategy.Response();
            }
            else
                Log.__LogString(typeof(SWUpdateRequest).Name, "SWUpdate bad request: some parameters missing");
        }
    }
}
