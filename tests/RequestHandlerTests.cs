/*
 * Hosts the request handler's web site in a temp folder, serving it through fastcgi-mono-server4
 * behind nginx on free loopback ports, and sends it HTTP requests. RequestHandlerHost is an xUnit
 * class fixture: it is built once, shared by every test in RequestHandlerTests, and disposed after
 * them. Each test's constructor rewrites the firmware file and its descriptor in
 * App_Data/Software. Tests then check the HTTP answers, the handler's log file, and files it
 * writes under App_Data.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace HotelBackendTool.Tests
{
    /// <summary>The request handler's site, hosted by Mono's FastCGI server behind nginx on loopback ports.</summary>
    public sealed class RequestHandlerHost : IDisposable
    {
        public readonly string Site;
        public readonly string BaseUrl;
        private readonly string work;
        private readonly Process fastCgi;
        private readonly Process nginx;

        /// <summary>
        /// The site holds only web.config and the handler DLL in bin. The nginx config keeps the
        /// pid file, error log and all temp paths in the work folder, and daemon off keeps nginx as
        /// a child process so that Dispose can kill it. The constructor polls /ready up to 60
        /// times, 500 ms apart (about 30 seconds). Any status below 500 counts as up, because nginx
        /// answers 5xx until the FastCGI server accepts connections. A refused connection surfaces
        /// through .Result as an AggregateException and is retried.
        /// </summary>
        public RequestHandlerHost()
        {
            work = Path.Combine(Path.GetTempPath(), "hotel-handler-" + Guid.NewGuid().ToString("N"));
            Site = Path.Combine(work, "site");
            Directory.CreateDirectory(Path.Combine(Site, "bin"));
            Directory.CreateDirectory(Path.Combine(Site, "App_Data", "Software"));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(bin, "web.config"), Path.Combine(Site, "web.config"));
            File.Copy(Path.Combine(bin, "Hotel_TV_Request_Handler.dll"), Path.Combine(Site, "bin", "Hotel_TV_Request_Handler.dll"));
            int fcgiPort = FreePort(), httpPort = FreePort();
            File.WriteAllText(Path.Combine(work, "nginx.conf"),
                "daemon off; pid " + work + "/nginx.pid; error_log " + work + "/error.log;\nevents {}\nhttp { access_log off;\n" +
                " client_body_temp_path " + work + "/b; fastcgi_temp_path " + work + "/f; proxy_temp_path " + work + "/p; uwsgi_temp_path " + work + "/u; scgi_temp_path " + work + "/s;\n" +
                " server { listen 127.0.0.1:" + httpPort + "; root " + Site + ";\n  location / { fastcgi_pass 127.0.0.1:" + fcgiPort + "; include /etc/nginx/fastcgi_params;\n" +
                "   fastcgi_param PATH_INFO \"\"; fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name; } } }\n");
            fastCgi = Start("fastcgi-mono-server4", "/applications=/:" + Site + " /socket=tcp:127.0.0.1:" + fcgiPort);
            nginx = Start("nginx", "-c " + work + "/nginx.conf");
            BaseUrl = "http://127.0.0.1:" + httpPort + "/";
            for (int i = 0; i < 60; i++)
            {
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        if ((int)client.GetAsync(BaseUrl + "ready").Result.StatusCode < 500)
                        {
                            return;
                        }
                    }
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(500);
            }
            throw new InvalidOperationException("the request handler did not start");
        }

        /// <summary>
        /// Each read opens the handler's log file afresh, so it shows whatever the handler has
        /// written so far.
        /// </summary>
        public string LogText
        {
            get { return File.ReadAllText(Path.Combine(Site, "App_Data", "Hotel_TV_Request_Handler.log")); }
        }

        /// <summary>
        /// nginx is stopped before the FastCGI server behind it. Kill throws
        /// InvalidOperationException for a process that has already exited, and that is ignored so
        /// the work folder is still deleted.
        /// </summary>
        public void Dispose()
        {
            foreach (Process process in new[] { nginx, fastCgi })
            {
                try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
            }
            Directory.Delete(work, true);
        }

        /// <summary>
        /// Binding port 0 lets the OS choose a free loopback port. The listener is stopped so that
        /// nginx or the FastCGI server can bind that port.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Process Start(string file, string arguments)
        {
            return Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        }
    }

    /// <summary>
    /// The fixture is shared, so log and file assertions use Contains or per-device file names
    /// rather than assuming the state left by other tests.
    /// </summary>
    public class RequestHandlerTests : IClassFixture<RequestHandlerHost>
    {
        private readonly RequestHandlerHost host;
        private readonly HttpClient client = new HttpClient();

        public RequestHandlerTests(RequestHandlerHost host)
        {
            this.host = host;
            // fw.bin is 16 bytes. The descriptor's file_size is 0, so a size of 16 in an answer
            // can only come from the handler measuring the file.
            string software = Path.Combine(host.Site, "App_Data", "Software");
            File.WriteAllText(Path.Combine(software, "fw.bin"), "0123456789ABCDEF");
            File.WriteAllText(Path.Combine(software, "T-HKM.xml"),
                "<software><software_id>T-HKM</software_id><software_version>1010</software_version><file_name>fw.bin</file_name><file_size>0</file_size></software>");
        }

        [Fact]
        public void SoftwareUpdate_AnswersTheDescriptionWithTheFileSize()
        {
            string answer = client.GetStringAsync(host.BaseUrl + "SWUpdate?cmd=info&software_id=T-HKM&device_id=tv1").Result;

            Assert.Contains("<software_version>1010</software_version>", answer);
            Assert.Contains("<file_size>16</file_size>", answer);
        }

        [Fact]
        public void SoftwareUpdate_Download_SendsTheBytesFromTheOffset()
        {
            // Offset 10 of "0123456789ABCDEF" leaves "ABCDEF". An offset equal to the length, 16,
            // must give 200 with an empty body.
            string answer = client.GetStringAsync(host.BaseUrl + "SWUpdate?cmd=download&software_id=T-HKM&device_id=tv1&file_offset=10").Result;

            Assert.Equal("ABCDEF", answer);
            HttpResponseMessage atTheEnd = client.GetAsync(host.BaseUrl + "SWUpdate?cmd=download&software_id=T-HKM&device_id=tv1&file_offset=16").Result;
            Assert.Equal(HttpStatusCode.OK, atTheEnd.StatusCode);
            Assert.Equal("", atTheEnd.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void SoftwareUpdate_WithoutItsParameters_IsLoggedAsBad()
        {
            // software_id is left out, and the handler must log the request as bad.
            client.GetAsync(host.BaseUrl + "SWUpdate?cmd=info&device_id=tv9").Wait();

            Assert.Contains("SWUpdate bad request: some parameters missing", host.LogText);
        }

        [Fact]
        public void LogRequest_KeepsTheTextTheTvSent()
        {
            // The body must be stored exactly as sent, newline included, under TVLogs, in a file
            // named from device_id.
            HttpResponseMessage response = client.PostAsync(host.BaseUrl + "WSRMLog?device_id=room101", new StringContent("tuner locked\n")).Result;

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("tuner locked\n", File.ReadAllText(Path.Combine(host.Site, "App_Data", "TVLogs", "room101.log")));
        }

        [Fact]
        public void CommandRequest_ParsesTheCommandAndLogsIt()
        {
            // "params" is itself a JSON object encoded as a string. The handler must parse both
            // levels for the log line to show the download type, the content ID and the length of
            // 12.
            string command = "{\"command\":\"download\",\"message_id\":\"42\",\"params\":\"{\\\"CONTENT_ID\\\":\\\"menu\\\",\\\"CONTENT_LEN\\\":12,\\\"DOWNLOAD_TYPE\\\":\\\"image\\\"}\"}";

            HttpResponseMessage response = client.PostAsync(host.BaseUrl + "WSRMCommand", new StringContent(command)).Result;

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("message_id=42 download image menu (, 12 bytes)", host.LogText);
        }
    }
}
