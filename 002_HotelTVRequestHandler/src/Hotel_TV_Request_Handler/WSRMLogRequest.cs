/*
 * Ignores the request's contents and leaves the whole reply to a LogResponseStrategy built from
 * the application on each call.
 */
using System.Web;

namespace Hotel_TV_Request_Handler
{
    internal class WSRMLogRequest : IRequestStrategy
    {
        public WSRMLogRequest()
        {
            Log.LogString(typeof(WSRMLogRequest).Name, "WSRMLogRequest constructor");
        }

        public void Process(HttpApplication application)
        {
            LogResponseStrategy responseStrategy = new LogResponseStrategy(application);
            responseStrategy.Response();
        }
    }
}
