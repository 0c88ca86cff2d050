namespace Hotel_TV_Request_Handler
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Web;

    /// <summary>
    /// Registered in web.config: hands each request to the strategy that its path names.
    /// </summary>
    public class RequestHandlerModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.BeginRequest += OnBeginRequest;
        }

        public void Dispose()
        {
        }

        /// <summary>An appSettings path; a relative one is taken from the site folder.</summary>
        internal static string GetPath(string key)
        {
            return Path.Combine(HttpRuntime.AppDomainAppPath, ConfigurationManager.AppSettings[key]);
        }

        private static void OnBeginRequest(object sender, EventArgs e)
        {
            HttpApplication application = (HttpApplication)sender;
            IRequestStrategy strategy;
            switch (Path.GetFileName(application.Context.Request.Path).ToLowerInvariant())
            {
                case "swupdate": strategy = new SWUpdateRequest(); break;
                case "wsrmlog": strategy = new WSRMLogRequest(); break;
                case "wsrmcommand": strategy = new WSRMCommandRequest(); break;
                default: return;
            }
            strategy.Process(application);
            application.CompleteRequest();
        }
    }
}
