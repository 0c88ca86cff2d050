/*
 * Reads the whole request body as text, passes any non-empty text to CommandFactory.Run, and
 * replies through EmptyResponseStrategy in every case.
 */
using System.IO;
using System.Web;

namespace Hotel_TV_Request_Handler
{
    internal class WSRMCommandRequest : IRequestStrategy
    {
        public WSRMCommandRequest()
        {
            Log.LogString(typeof(WSRMCommandRequest).Name, "WSRMCommandRequest constructor");
        }

        public void Process(HttpApplication application)
        {
            string text = new StreamReader(application.Context.Request.InputStream).ReadToEnd();
            EmptyResponseStrategy responseStrategy = new EmptyResponseStrategy(application);
            if (!string.IsNullOrEmpty(text))
            {
                Log.LogString(typeof(WSRMCommandRequest).Name, string.Format("WSRMCommandRequest data: \n{0}", text));
                CommandFactory.Run(text);
            }
            else
            {
                Log.LogString(typeof(WSRMCommandRequest).Name, "WSRMCommandRequest empty request");
            }
            // Both branches reach this line, so an empty body still gets a reply, and the reply is
            // sent only after Run has returned.
            responseStrategy.Response();
        }
    }
}
