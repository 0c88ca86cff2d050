/*
 * These tests call the TickerBL weather methods for three services against a local process that
 * starts once per test class. They assert the exact fields each method returns for known cities,
 * and an empty result for unknown ones. The fixture starts weather.exe under mono on port 18931
 * and polls until the port accepts a connection. It kills the process when xUnit disposes it after
 * the class's last test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using HotelBackendTool.BLL.Tickers;
using HotelBackendTool.Entity.Ticker;
using Xunit;

namespace HotelBackendTool.Tests
{
    /// <summary>The weather stand-in on the port that App.config's defaultProxy names.</summary>
    public sealed class WeatherService : IDisposable
    {
        private readonly Process process;

        public WeatherService()
        {
            // The port is the only argument and must match the one probed below.
            process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "weather.exe") + "\" 18931")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Tries 50 times with 200 ms between tries, about ten seconds in all. If the port
            // never opens, the loop ends and the constructor returns without throwing.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    // A connection that opens shows the server is listening, so it is closed at
                    // once and the constructor returns.
                    new TcpClient("127.0.0.1", 18931).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
        }

        public void Dispose()
        {
            process.Kill();
            // Waits at most five seconds for the killed process to exit.
            process.WaitForExit(5000);
        }
    }

    public class WeatherTests : IClassFixture<WeatherService>
    {
        /// <summary>
        /// xUnit makes a new class instance per test, so each test gets its own TickerBL while all
        /// tests share the one fixture process.
        /// </summary>
        private readonly TickerBL ticker = new TickerBL();

        /// <summary>
        /// Taking the fixture as a parameter is what makes xUnit start the process before the first
        /// test in this class.
        /// </summary>
        public WeatherTests(WeatherService service)
        {
        }

        [Fact]
        public void Google_GivesTodayAndTheForecastOfTheCity()
        {
            List<WeatherCondition> weather = ticker.GetWeatherCondition_Google("Madrid");

            // The Google call gives two entries, with the Today entry first.
            Assert.Equal(2, weather.Count);
            Assert.Equal("Today", weather[0].DayOfWeek);
            Assert.Equal("Madrid, Spain", weather[0].City);
            Assert.Equal("Sunny", weather[0].Condition);
            Assert.Equal("27", weather[0].TempC);
            Assert.Equal("sunny.gif", weather[0].ImageName);
            Assert.NotEmpty(weather[0].ImageIcon);
        }

        [Fact]
        public void WeatherUnderground_GivesTheConditionsOfTheCity()
        {
            WeatherCondition weather = ticker.GetWeatherCondition_WeatherUnderground("France", "Paris").Single();

            Assert.Equal("Paris", weather.City);
            Assert.Equal("Cloudy", weather.Condition);
            Assert.Equal("59", weather.TempF);
            Assert.Equal("Humidity 72%", weather.Humidity);
            Assert.Equal("Wind 9 mph", weather.WindCondition);
        }

        [Fact]
        public void WeatherBug_GivesTheConditionsOfTheCityCode()
        {
            WeatherCondition weather = ticker.GetWeatherCondition_WeatherBug("10003").Single();

            Assert.Equal("Rain", weather.Condition);
            Assert.Equal("64", weather.TempF);
            // The expected strings pin exact formatting, such as no space in "Wind12 mph" here
            // against "Wind 9 mph" from Weather Underground.
            Assert.Equal("Wind12 mph", weather.WindCondition);
            Assert.Equal("rain.gif", weather.ImageName);
        }

        [Fact]
        public void ACityTheServicesDoNotKnow_GivesNoConditions()
        {
            // Each of the three methods must return an empty list for an unknown city or code;
            // null or an exception fails the test.
            Assert.Empty(ticker.GetWeatherCondition_Google("Atlantis"));
            Assert.Empty(ticker.GetWeatherCondition_WeatherUnderground("Sea", "Atlantis"));
            Assert.Empty(ticker.GetWeatherCondition_WeatherBug("99999"));
        }
    }
}
