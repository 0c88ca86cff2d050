// Stand-in for the weather services that TickerBL asks (Google's weather API, Weather Underground, WeatherBug), which
// can't be reached here. It listens on 127.0.0.1 as the HTTP proxy that the caller's config names
// (system.net/defaultProxy), answers the three request shapes that TickerBL sends with the XML that TickerBL reads, for
// the city in the request, from the data in cities.txt, and serves the weather icons that the answers name.
// A city that cities.txt lacks gets an answer without weather. Usage: weather <port>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

/// <summary>
/// Answers weather requests with fixed XML from cities.txt instead of live data, so unlike the real
/// services a city's weather stays the same while the file does. Main loads the file into the
/// shared cities list and then serves one connection at a time: it reads only the request line,
/// drops the headers, and closes the connection after each answer. Answer chooses the reply from
/// the absolute URI's host and path, and Find matches a city by name or code, ignoring case. A
/// request of any other shape gets a 404 with an empty body.
/// </summary>
internal static class Program
{
    private class City
    {
        public string Name, Country, Code, Condition;
        public int TempF, Humidity, Wind;

        public int TempC
        {
            get { return (int)Math.Round((TempF - 32) * 5 / 9.0); }
        }

        public string Icon
        {
            get { return Condition.ToLowerInvariant() + ".gif"; }
        }
    }

    private static List<City> cities;

    private static void Main(string[] args)
    {
        cities = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cities.txt"))
            .Where(line => !line.StartsWith("#") && line.Trim().Length > 0)
            .Select(line => line.Split('|'))
            .Select(f => new City { Name = f[0], Country = f[1], Code = f[2], Condition = f[3], TempF = int.Parse(f[4]), Humidity = int.Parse(f[5]), Wind = int.Parse(f[6]) })
            .ToList();
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("weather stand-in listening on 127.0.0.1:" + args[0]);
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? string.Empty;
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                string[] parts = requestLine.Split(' ');
                byte[] body;
                string contentType;
                Answer(parts.Length > 1 ? new Uri(parts[1]) : null, out body, out contentType);
                byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0}\r\nContent-Type: {1}\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                    body == null ? "404 Not Found" : "200 OK", contentType, body == null ? 0 : body.Length));
                stream.Write(head, 0, head.Length);
                if (body != null)
                {
                    stream.Write(body, 0, body.Length);
                }
            }
        }
    }

    private static void Answer(Uri uri, out byte[] body, out string contentType)
    {
        contentType = "text/xml";
        body = null;
        if (uri == null)
        {
            return;
        }
        string path = uri.AbsolutePath;
        if (path.EndsWith(".gif"))
        {
            // A 1x1 GIF whose colour index is the icon name's length, so that each icon has bytes of its own.
            contentType = "image/gif";
            body = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");
            body[body.Length - 4] = (byte)Path.GetFileName(path).Length;
            return;
        }
        string xml = null;
        if (uri.Host == "www.google.com" && path == "/ig/api")
        {
            xml = Google(Find(c => c.Name, HttpUtility.ParseQueryString(uri.Query)["weather"]), HttpUtility.ParseQueryString(uri.Query)["weather"]);
        }
        else if (uri.Host == "api.wunderground.com" && path.EndsWith(".xml"))
        {
            string[] segments = path.Split('/');
            City city = Find(c => c.Name, Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(path)));
            xml = WeatherUnderground(city != null && city.Country.Equals(Uri.UnescapeDataString(segments[segments.Length - 2]), StringComparison.OrdinalIgnoreCase) ? city : null);
        }
        else if (uri.Host == "i.wxbug.net")
        {
            xml = WeatherBug(Find(c => c.Code, HttpUtility.ParseQueryString(uri.Query)["cityCode"]));
        }
        if (xml != null)
        {
            body = Encoding.UTF8.GetBytes(xml);
        }
    }

    private static City Find(Func<City, string> key, string value)
    {
        return cities.FirstOrDefault(c => string.Equals(key(c), value, StringComparison.OrdinalIgnoreCase));
    }

    private static string Google(City city, string asked)
    {
        StringBuilder xml = new StringBuilder("<xml_api_reply version=\"1\"><weather>");
        if (city != null)
        {
            string today = DateTime.UtcNow.DayOfWeek.ToString().Substring(0, 3);
            xml.AppendFormat("<forecast_information><city data=\"{0}, {1}\"/></forecast_information>", city.Name, city.Country);
            xml.AppendFormat("<current_conditions><condition data=\"{0}\"/><temp_f data=\"{1}\"/><temp_c data=\"{2}\"/><humidity data=\"Humidity: {3}%\"/><icon data=\"/ig/images/weather/{4}\"/><wind_condition data=\"Wind: {5} mph\"/></current_conditions>",
                city.Condition, city.TempF, city.TempC, city.Humidity, city.Icon, city.Wind);
            xml.AppendFormat("<forecast_conditions><day_of_week data=\"{0}\"/><condition data=\"{1}\"/><icon data=\"/ig/images/weather/{2}\"/></forecast_conditions>", today, city.Condition, city.Icon);
        }
        else
        {
            xml.AppendFormat("<problem_cause data=\"unknown city {0}\"/>", System.Security.SecurityElement.Escape(asked ?? string.Empty));
        }
        return xml.Append("</weather></xml_api_reply>").ToString();
    }

    private static string WeatherUnderground(City city)
    {
        if (city == null)
        {
            return "<response><error><type>querynotfound</type></error></response>";
        }
        return string.Format(CultureInfo.InvariantCulture,
            "<response><current_observation><display_location><city>{0}</city></display_location><weather>{1}</weather><temp_f>{2}</temp_f><temp_c>{3}</temp_c><relative_humidity>{4}%</relative_humidity><wind_string>{5} mph</wind_string><icon_url>http://icons.wxug.com/i/c/k/{6}</icon_url></current_observation></response>",
            city.Name, city.Condition, city.TempF, city.TempC, city.Humidity, city.Wind, city.Icon);
    }

    private static string WeatherBug(City city)
    {
        if (city == null)
        {
            return "<aws:weather xmlns:aws=\"http://www.aws.com/aws\"><aws:api version=\"2.0\"/></aws:weather>";
        }
        return string.Format(CultureInfo.InvariantCulture,
            "<aws:weather xmlns:aws=\"http://www.aws.com/aws\"><aws:ob><aws:city-state>{0}</aws:city-state><aws:current-condition icon=\"http://deskwx.weatherbug.com/images/Forecast/icons/{1}\">{2}</aws:current-condition><aws:temp units=\"F\">{3}</aws:temp><aws:humidity units=\"%\">{4}</aws:humidity><aws:wind-speed units=\"mph\">{5}</aws:wind-speed></aws:ob></aws:weather>",
            city.Name, city.Icon, city.Condition, city.TempF, city.Humidity, city.Wind);
    }
}
