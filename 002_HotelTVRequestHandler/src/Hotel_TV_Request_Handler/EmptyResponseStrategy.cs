/*
 * Answers a request with status 200 and nothing else, once a strategy has handled it.
 */
namespace Hotel_TV_Request_Handler
{
    using System.Web;

    /// <summary>Answers with status 200 and no body.</summary>
    internal class EmptyResponseStrategy
    {
        private readonly HttpApplication application;

        public EmptyResponseStrategy(HttpApplication application)
        {
            this.application = application;
        }

        public void Response()
        {
            // Clear drops any buffered body and headers first, so only the status remains.
            application.Context.Response.Clear();
            application.Context.Response.StatusCode = 200;
        }
    }
}
