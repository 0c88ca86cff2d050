/*
 * The work one request path does. RequestHandlerModule picks which implementation runs.
 */
namespace Hotel_TV_Request_Handler
{
    using System.Web;

    internal interface IRequestStrategy
    {
        void Process(HttpApplication application);
    }
}
