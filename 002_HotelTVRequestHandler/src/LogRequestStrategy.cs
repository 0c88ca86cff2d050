using System.Web;

namespace Hotel_TV_Request_Handler
{
    internal class WSRMLogRequest : IRequestStrategy
    {
        public WSRMLogRequest()
        {
            Log.__LogString(typeof(WSRMLogRequest).Name, "WSRMLogRequest constructor");
        }

        public void Process(HttpApplication application)
        {
            HttpContext httpContext = application.Context;
            LogResponseStrategy responseStrategy = new LogResponseStrategy(application);
            responseStrategy.Response();
        }
    }
}
