/*
 * Fetches current and forecast weather from one of three web feeds, turns each reply into
 * WeatherCondition entries, and writes the ticker's XML file and weather configuration file. Each
 * GetWeatherCondition_* method loads the reply with DTD processing ignored and turns any load
 * failure into a TVAppException. It then pulls fields by element name, downloads each icon into
 * the entry, and disposes its WebClient in a finally block. CreateTickerXML writes the Ticker root
 * and hands each preview template to CreateTickerPreviewNode, which writes Data elements and
 * copies image files into the ticker folder. Only after that does it write the configuration file,
 * when Save All was requested and weather data exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using HotelBackendTool.Entity.Ticker;
using System.Net;
using System.IO;
using HotelBackendTool.Entity;
using HotelBackendTool.BLL.Exceptions;
using System.Collections.ObjectModel;

namespace HotelBackendTool.BLL.Tickers
{
    public class TickerBL
    {
        /// <summary>
        /// Request templates filled by string.Format: the first takes country then city for {0} and
        /// {1}, the second takes a city code for {0}.
        /// </summary>
        private string weatherUndergroundAPIUrl = "http://api.wunderground.com/api/YOUR_WUNDERGROUND_API_KEY/geolookup/conditions/forecast/q/{0}/{1}.xml";
        private string weatherBugAPIUrl = "http://i.wxbug.net/REST/SP/getLiveWeatherRSS.aspx?api_key=YOUR_WEATHERBUG_API_KEY&cityCode={0}&OutputType=1";
        /// <summary>
        /// Element names read from the current_observation block. They are matched against
        /// node.Name exactly, so case and spelling must follow the feed.
        /// </summary>
        private string nodeCurrentObservation = "current_observation"; //Weather Underground
        private string nodeToday = "Today";
        private string nodeWeather = "weather";
        private string nodetemp_c = "temp_c";
        private string nodetemp_f = "temp_f";
        private string nodeRelHumidity = "relative_humidity";
        /// <summary>
        /// The trailing space matters: this value is a prefix, so a relative_humidity of "65%" is
        /// stored as "Humidity 65%".
        /// </summary>
        private string nodeHumidity = "Humidity ";
        private string nodewindString = "wind_string";
        private string nodewind = "Wind ";
        private string nodeIconURL = "icon_url";
        private string today = "Today";
        private string data = "Data";
        private string title = "Title";
        private string weather = "Weather";
        private string type = "Type";
        private string content = "Content";
        private string elementTicker = "Ticker";
        private string timeInterval = "TimeInterval";
        private string repeat = "Repeat";
        private string fgColor = "FGColor";
        private string bgColor = "BGColor";
        private string configurationElement = "Configuration";
        private string weatherElement = "Weather";
        private string licenseKeyElement = "LicenseKey";
        private string valueAttribute = "Value";
        private string countryElement = "Country";
        private string nameAttribute = "Name";
        private string cityElement = "City";
        private string codeAttribute = "Code";
        private string weatherAPIElement = "WeatherAPI";



        /// <summary>
        /// Qualified names including the "aws:" prefix, because GetElementsByTagName and node.Name
        /// compare the full prefixed name.
        /// </summary>
        private string rootElementWBug = "aws:ob";//Weather Bug
        private string currentCondWBug = "aws:current-condition";
        private string iconAttributWBug = "icon";

        private string tempNodeWBug = "aws:temp";
        private string humidityWBug = "aws:humidity";
        private string humidityAttributeWBug = "Humidity ";
        private string windSpeedNodeWBug = "aws:wind-speed";
        private string windAttributeWBug = "Wind";
        private string unitsAttributeWBug = "units";

        /// <summary>
        /// The Google-format reply keeps each value in a "data" attribute rather than in element
        /// text; icon paths in it are relative and get googleUrl prepended.
        /// </summary>
        private string weatherConditionGoogleUrl = "http://www.google.com/ig/api?weather={0}";//Google
        private string currentCondition = "current_conditions";//Google
        private string condition = "condition";
        private string nodeDataSmall = "data";
        private string xmlApiReplyUrl = "/xml_api_reply/weather/forecast_information/city";
        private string nodeHumiditysmall = "humidity";
        private string nodeWindCondition = "wind_condition";
        private string googleUrl = "http://www.google.com";
        private string nodeDayOfWeek = "day_of_week";
        private string nodeForecastConditions = "forecast_conditions";//Google

        /// <summary>
        /// Suffix inserted before the extension of every image copied into the ticker folder, so
        /// "logo.png" is stored as "logo_T.png".
        /// </summary>
        private string underscoreT = "_T";

        private string row = "Row";
        private string nodeLegalTerms = "LegalTerms";
        /// <summary>
        /// Row number given to legal-terms entries, apart from the 1-based row numbers given to
        /// preview templates.
        /// </summary>
        private string tripleNine = "999";

        //fot image
        private int lengthDivisor = 1024;
        /// <summary>
        /// Size limit in kilobytes: the file length is divided by lengthDivisor with integer
        /// division and compared to this value.
        /// </summary>
        private int maxSize = 20;

        /// <summary>
        /// Returns a list whose first entry, if the reply has a current_conditions element, is
        /// "Today". It is followed by one entry per forecast_conditions element, in document order.
        /// An empty list means neither element was found. Every entry repeats the city read from
        /// the forecast_information path.
        /// </summary>
        public List<WeatherCondition> GetWeatherCondition_Google(string CityName)
        {
            List<WeatherCondition> weatherDataList = new List<WeatherCondition>();
            WeatherCondition weather = new WeatherCondition();
            XmlDocument weatherXML = new XmlDocument();
            WebClient webClient = new WebClient();
            byte[] weatherIcon;
            try
            {
                #region Load Weather Details

                // The reader is opened straight on the formatted URL, so network and parse errors
                // both surface here and become the same TVAppException. The original exception is
                // discarded.
                try
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    readerSettings.DtdProcessing = DtdProcessing.Ignore;
                    using (XmlReader reader = XmlReader.Create(string.Format(weatherConditionGoogleUrl, CityName), readerSettings))
                    {
                        weatherXML.Load(reader);
                    }
                }
                catch
                {
                    throw new TVAppException(ErrorCodes.ER_GOOGLE_WEATHER_API_ERROR);
                }

                // Only the first current_conditions element is used; any later ones are ignored.
                XmlNodeList xNodeList = weatherXML.GetElementsByTagName(currentCondition);
                if (xNodeList != null && xNodeList.Count > 0)
                {
                    XmlNode node = xNodeList[0];
                    // The city comes from a fixed absolute path, so it is found regardless of
                    // which node is being read.
                    XmlNode cityNode = weatherXML.SelectSingleNode(xmlApiReplyUrl);
                    weather.DayOfWeek = today;
                    if (cityNode != null && cityNode.Attributes[nodeDataSmall] != null)
                    {
                        weather.City = Convert.ToString(cityNode.Attributes[nodeDataSmall].Value);
                    }
                    if (node[condition] != null)
                        weather.Condition = Convert.ToString(node[condition].Attributes[nodeDataSmall].Value);
                    if (node[nodetemp_c] != null)
                        weather.TempC = Convert.ToString(node[nodetemp_c].Attributes[nodeDataSmall].Value);
                    if (node[nodetemp_f] != null)
                        weather.TempF = Convert.ToString(node[nodetemp_f].Attributes[nodeDataSmall].Value);
                    if (node[nodeHumiditysmall] != null)
                        weather.Humidity = Convert.ToString(node[nodeHumiditysmall].Attributes[nodeDataSmall].Value);
                    if (node[nodeWindCondition] != null)
                        weather.WindCondition = Convert.ToString(node[nodeWindCondition].Attributes[nodeDataSmall].Value);

                    // The icon field name is shared with the WeatherBug constants. Its data value
                    // is a relative path: its file name becomes ImageName, and googleUrl plus the
                    // path is downloaded synchronously into ImageIcon.
                    if (node[iconAttributWBug] != null)
                    {
                        weather.ImageName = Path.GetFileName(node[iconAttributWBug].Attributes[nodeDataSmall].Value);
                        weatherIcon = webClient.DownloadData(googleUrl + node[iconAttributWBug].Attributes[nodeDataSmall].Value);
                        weather.ImageIcon = weatherIcon;
                    }
                    weatherDataList.Add(weather);
                }
                #endregion

                #region Load Forecast Details

                xNodeList = null;//Google
                // Each forecast entry gets a fresh WeatherCondition, so fields are never carried
                // over from the Today entry. Forecast entries only fill DayOfWeek, City, Condition
                // and the icon.
                xNodeList = weatherXML.GetElementsByTagName(nodeForecastConditions);//Google

                if (xNodeList != null)
                {
                    foreach (XmlNode node in xNodeList)
                    {
                        weather = new WeatherCondition();

                        if (node[nodeDayOfWeek] != null && node[nodeDayOfWeek].Attributes[nodeDataSmall] != null)
                            weather.DayOfWeek = Convert.ToString(node[nodeDayOfWeek].Attributes[nodeDataSmall].Value);

                        // Looked up again for every forecast node; the result is the same each
                        // time.
                        XmlNode cityNode = weatherXML.SelectSingleNode(xmlApiReplyUrl);
                        if (cityNode != null && cityNode.Attributes[nodeDataSmall] != null)
                        {
                            weather.City = Convert.ToString(cityNode.Attributes[nodeDataSmall].Value);
                        }
                        if (node[condition] != null)
                            weather.Condition = Convert.ToString(node[condition].Attributes[nodeDataSmall].Value);

                        if (node[iconAttributWBug] != null)
                        {
                            weather.ImageName = Path.GetFileName(node[iconAttributWBug].Attributes[nodeDataSmall].Value);
                            weatherIcon = webClient.DownloadData(googleUrl + node[iconAttributWBug].Attributes[nodeDataSmall].Value);
                            weather.ImageIcon = weatherIcon;
                        }

                        weatherDataList.Add(weather);
                    }
                }
                #endregion

            }
            finally
            {
                // Runs on success and on any exception, including the TVAppException thrown above,
                // so the WebClient is released either way.
                webClient.Dispose();
                weatherIcon = null;
            }
            return weatherDataList;
        }

        /// <summary>
        /// Returns at most one entry, labelled "Today", built from the children of the first
        /// current_observation element. Country and City are copied from the arguments, not from
        /// the reply. An empty list means no current_observation element was present.
        /// </summary>
        public List<WeatherCondition> GetWeatherCondition_WeatherUnderground(string CountryName, string CityName)
        {
            List<WeatherCondition> weatherDataList = new List<WeatherCondition>();
            WeatherCondition weather = new WeatherCondition();
            XmlDocument weatherXML = new XmlDocument();
            WebClient webClient = new WebClient();
            byte[] weatherIcon;
            try
            {

                #region Load Weather Details

                try
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    readerSettings.DtdProcessing = DtdProcessing.Ignore;
                    // The country and city are inserted into the URL path as given, with no
                    // encoding.
                    using (XmlReader reader = XmlReader.Create(string.Format(weatherUndergroundAPIUrl, CountryName, CityName), readerSettings))
                    {
                        weatherXML.Load(reader);
                    }
                }
                catch
                {
                    throw new TVAppException(ErrorCodes.ER_GOOGLE_WEATHER_API_ERROR);
                }

                XmlNodeList xNodeList = weatherXML.GetElementsByTagName(nodeCurrentObservation);
                if (xNodeList != null && xNodeList.Count > 0)
                {
                    // Each child is matched by name against the fields it fills. Unknown children
                    // are skipped, and a repeated child overwrites the earlier value.
                    foreach (XmlNode node in xNodeList[0].ChildNodes)
                    {
                        weather.DayOfWeek = nodeToday;

                        if (node.Name == nodeWeather) weather.Condition = Convert.ToString(node.InnerText);
                        else if (node.Name == nodetemp_c) weather.TempC = Convert.ToString(node.InnerText);
                        else if (node.Name == nodetemp_f) weather.TempF = Convert.ToString(node.InnerText);
                        else if (node.Name == nodeRelHumidity) weather.Humidity = nodeHumidity + Convert.ToString(node.InnerText);
                        else if (node.Name == nodewindString) weather.WindCondition = nodewind + Convert.ToString(node.InnerText);
                        else if (node.Name == nodeIconURL)
                        {
                            // icon_url holds a full URL, so it is downloaded as is with no base
                            // prepended.
                            weather.ImageName = Path.GetFileName(node.InnerText);
                            weatherIcon = webClient.DownloadData(node.InnerText);
                            weather.ImageIcon = weatherIcon;
                        }
                    }
                    // Set after the loop, so they apply even when the block has no children.
                    weather.Country = CountryName;
                    weather.City = CityName;
                    weatherDataList.Add(weather);
                }
                #endregion
            }
            finally
            {
                webClient.Dispose();
                weatherIcon = null;
            }
            return weatherDataList;
        }

        /// <summary>
        /// Returns at most one "Today" entry built from the children of the first aws:ob element,
        /// located by the city code. Temperature fills only TempF; TempC is left unset.
        /// </summary>
        public List<WeatherCondition> GetWeatherCondition_WeatherBug(string CityCode)
        {
            List<WeatherCondition> weatherDataList = new List<WeatherCondition>();
            WeatherCondition weather = new WeatherCondition();
            XmlDocument weatherXML = new XmlDocument();
            WebClient webClient = new WebClient();
            byte[] weatherIcon;
            try
            {
                #region Load Weather Details

                try
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    readerSettings.DtdProcessing = DtdProcessing.Ignore;
                    using (XmlReader reader = XmlReader.Create(string.Format(weatherBugAPIUrl, CityCode), readerSettings))
                    {
                        weatherXML.Load(reader);
                    }
                }
                catch
                {
                    throw new TVAppException(ErrorCodes.ER_WEATHER_BUG_API_ERROR);
                }

                // An empty result means no aws:ob element was found, and the method returns an
                // empty list.
                XmlNodeList xNodeList = weatherXML.GetElementsByTagName(rootElementWBug); //Weather Bug
                if (xNodeList != null && xNodeList.Count > 0)
                {
                    foreach (XmlNode node in xNodeList[0].ChildNodes)
                    {
                        weather.DayOfWeek = today;

                        // For the current-condition child the text is the condition, while its
                        // icon attribute holds a full URL that is downloaded into ImageIcon.
                        if (node.Name == currentCondWBug)
                        {
                            weather.Condition = Convert.ToString(node.InnerText);
                            if (node.Attributes[iconAttributWBug] != null)
                            {
                                weather.ImageName = Path.GetFileName(Convert.ToString(node.Attributes[iconAttributWBug].Value));
                                weatherIcon = webClient.DownloadData(Convert.ToString(node.Attributes[iconAttributWBug].Value));
                                weather.ImageIcon = weatherIcon;
                            }
                        }
                        else if (node.Name == tempNodeWBug) weather.TempF = Convert.ToString(node.InnerText);
                        else if (node.Name == humidityWBug) weather.Humidity = humidityAttributeWBug + Convert.ToString(node.InnerText);
                        else if (node.Name == windSpeedNodeWBug)
                        {
                            // The units attribute, when present, is appended after a single space;
                            // when absent nothing follows the speed.
                            weather.WindCondition = windAttributeWBug + Convert.ToString(node.InnerText) + (node.Attributes[unitsAttributeWBug] != null ?
                                " " + Convert.ToString(node.Attributes[unitsAttributeWBug].Value) : "");
                        }
                    }
                    weatherDataList.Add(weather);
                }
                #endregion

            }
            finally
            {
                webClient.Dispose();
                weatherIcon = null;
            }
            return weatherDataList;
        }

        /// <summary>
        /// Writes the ticker file into tickerPath only when the ticker has at least one preview
        /// template; otherwise nothing is written and no exception is raised. The configuration
        /// file is written only after the ticker XML has been fully ended.
        /// </summary>
        public void CreateTickerXML(Ticker ticker, string tickerPath)
        {
            XmlTextWriter writer = null;
            try
            {
                // A null ticker, a null template list and an empty one all take this silent path.
                if (ticker != null && ticker.TickerPreviewTemplateList != null && ticker.TickerPreviewTemplateList.Count > 0)
                {
                    List<CustomMessage> cm = new List<CustomMessage>();
                    if (ticker.CustomMessageList.Count > 0)
                    {
                        cm = ticker.CustomMessageList;
                    }
                           
                    // The file name comes from StaticMembers.TickerMain. XmlTextWriter creates the
                    // file, replacing any existing ticker file.
                    writer = new XmlTextWriter(Path.Combine(tickerPath, StaticMembers.TickerMain.File_TickerXML), Encoding.UTF8);

                    // The true argument marks the document standalone in the XML declaration.
                    writer.WriteStartDocument(true);
                    writer.Formatting = Formatting.Indented;
                    writer.Indentation = 2;

                    writer.WriteStartElement(elementTicker);
                    writer.WriteAttributeString(timeInterval, Convert.ToString(ticker.TimeIntervalInMins));
                    writer.WriteAttributeString(repeat, Convert.ToString(ticker.DisplayTimeInMins));
                    writer.WriteAttributeString(fgColor, ticker.ARGB_FG_COLOR);
                    writer.WriteAttributeString(bgColor, ticker.ARGB_BG_COLOR);

                    // Attributes must be written before this call, because after the first child
                    // element no more attributes can be added to Ticker.
                    if (ticker.TickerPreviewTemplateList.Count > 0) CreateTickerPreviewNode(writer, ticker.TickerPreviewTemplateList, tickerPath);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    // Both conditions are needed: the configuration is written only on Save All,
                    // and only when weather data has been loaded.
                    if (ticker.IsSaveAllClicked && ticker.WeatherConditionCount > 0)
                    {
                        WriteTickerConfigurationFile(ticker);
                        // Cleared so a later call does not rewrite the configuration unless Save
                        // All is set again.
                        ticker.IsSaveAllClicked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Writes two Data entries for the list's "Today" entry: a text entry and an image entry.
        /// The list must contain an entry whose DayOfWeek equals "Today", otherwise Find returns
        /// null and the property reads throw.
        /// </summary>
        private void CreateWeatherNode(XmlTextWriter writer, List<WeatherCondition> weatherList, string tickerPath)
        {
            WeatherCondition weatherNode = weatherList.Find(w => w.DayOfWeek == today);

            writer.WriteStartElement(data);
            writer.WriteStartElement(title);
            writer.WriteString(weather);
            writer.WriteEndElement();
            writer.WriteStartElement(type);
            writer.WriteString(((int)TickerOption.Text).ToString());
            writer.WriteEndElement();
            writer.WriteStartElement(content);
            // A non-empty description gets a "Weather : " prefix. An empty one is written as an
            // empty Content.
            if (weatherNode.Description != string.Empty)
                writer.WriteString("Weather" + " : " + weatherNode.Description);
            else writer.WriteString(weatherNode.Description);
            writer.WriteEndElement();
            // WriteFullEndElement always emits a separate closing tag; the image entry below uses
            // WriteEndElement, which closes the same element.
            writer.WriteFullEndElement();

            writer.WriteStartElement(data);
            writer.WriteStartElement(title);
            writer.WriteString(weather);
            writer.WriteEndElement();
            writer.WriteStartElement(type);
            writer.WriteString(((int)TickerOption.Image).ToString());
            writer.WriteEndElement();
            writer.WriteStartElement(content);
            writer.WriteString(weatherNode.ImageName);
            writer.WriteEndElement();
            writer.WriteEndElement();

            // The icon bytes are written only when no file of that name exists yet, so an earlier
            // icon with the same name is kept.
            if (!File.Exists(Path.Combine(tickerPath, weatherNode.ImageName)))
            {
                File.WriteAllBytes(Path.Combine(tickerPath, weatherNode.ImageName), weatherNode.ImageIcon);
            }

            weatherNode = null;
        }

        /// <summary>
        /// For each message, writes a text Data entry if the message is not blank and an image Data
        /// entry if the image name is not blank. Both share the message title. Message and
        /// ImageName must not be null because they are trimmed.
        /// </summary>
        private void CreateCustomMessageNode(XmlTextWriter writer, List<CustomMessage> customMsgList, string tickerPath)
        {
            foreach (CustomMessage customeMsgNode in customMsgList)
            {
                // The Content element and the copied file use the same suffixed name, so the
                // ticker can find the file by the name it reads.
                string imageName = Path.GetFileNameWithoutExtension(customeMsgNode.ImageName) + underscoreT + Path.GetExtension(customeMsgNode.ImageName);

                //insert title and message if any are available
                if (customeMsgNode.Message.Trim() != string.Empty)
                {
                    writer.WriteStartElement(data);
                    writer.WriteStartElement(title);
                    writer.WriteString(customeMsgNode.Title);
                    writer.WriteEndElement();
                    writer.WriteStartElement(type);
                    writer.WriteString(((int)TickerOption.Text).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement(content);
                    writer.WriteString(customeMsgNode.Message);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                // insert the title only if there is any image available
                if (customeMsgNode.ImageName.Trim() != string.Empty)
                {
                    writer.WriteStartElement(data);
                    writer.WriteStartElement(title);
                    writer.WriteString(customeMsgNode.Title);
                    writer.WriteEndElement();
                    writer.WriteStartElement(type);
                    writer.WriteString(((int)TickerOption.Image).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement(content);
                    writer.WriteString(imageName);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                //create the images in ticker folder
                if (File.Exists(customeMsgNode.ImagePath)) //File.Exists(customeMsgNode.ImagePath) is true only when the image is manually selected by the user to add custom message
                {
                    // File.Copy without overwrite throws IOException if the suffixed file is
                    // already in the ticker folder.
                    File.Copy(customeMsgNode.ImagePath, Path.Combine(tickerPath, imageName));
                }
            }
        }

        /// <summary>
        /// For each preview template, writes up to two Data entries, each tagged with the
        /// template's 1-based position as Row. It places the template's image in tickerPath and
        /// records newly placed file names in the list-of-files file. A template titled as
        /// TickerOption.LegalTerms also adds the legal-terms entries with Row 999.
        /// </summary>
        private void CreateTickerPreviewNode(XmlTextWriter writer, ObservableCollection<TickerPreviewTemplate> tickerPreviewList, string tickerPath)
        {

            // Incremented before use, so the first template is row 1. A template with both text
            // and image writes two Data entries with the same row.
            int rowCount = 0;
            foreach (TickerPreviewTemplate ticketPreviewNode in tickerPreviewList)
            {
                rowCount++;
                // For example, ImageName "promo.jpg" becomes "promo_T.jpg"; this suffixed name is
                // used for the Content element, the file on disk and the list-of-files entry.
                string imageName = Path.GetFileNameWithoutExtension(ticketPreviewNode.ImageName) + underscoreT + Path.GetExtension(ticketPreviewNode.ImageName);

                //insert title and message if any are available
                if (ticketPreviewNode.Description.Trim() != string.Empty)
                {
                    writer.WriteStartElement(data);
                    writer.WriteStartElement(title);
                    writer.WriteString(ticketPreviewNode.Title);
                    writer.WriteEndElement();
                    writer.WriteStartElement(type);
                    writer.WriteString(((int)TickerOption.Text).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement(content);
                    writer.WriteString(ticketPreviewNode.Description);
                    writer.WriteEndElement();
                    writer.WriteStartElement(row);
                    writer.WriteString(Convert.ToString(rowCount));
                    writer.WriteEndElement();                    
                    writer.WriteEndElement();
                }

                // insert the title only if there is any image available
                if (ticketPreviewNode.ImageName.Trim() != string.Empty)
                {
                    writer.WriteStartElement(data);
                    writer.WriteStartElement(title);
                    writer.WriteString(ticketPreviewNode.Title);
                    writer.WriteEndElement();
                    writer.WriteStartElement(type);
                    writer.WriteString(((int)TickerOption.Image).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement(content);
                    writer.WriteString(imageName);
                    writer.WriteEndElement();
                    writer.WriteStartElement(row);
                    writer.WriteString(Convert.ToString(rowCount));
                    writer.WriteEndElement();  
                    writer.WriteEndElement();
                }

                //create the images in ticker folder               
                if (!File.Exists(Path.Combine(tickerPath, imageName)) && ticketPreviewNode.ImageIcon != null)
                {
                    // Bytes already held in the template take priority over ImagePath. Either way,
                    // a file already present in the ticker folder is left alone and not listed
                    // again.
                    File.WriteAllBytes(Path.Combine(tickerPath, imageName), ticketPreviewNode.ImageIcon);
                    // AppendAllText creates the list file if needed and adds one name per line, so
                    // the file accumulates across calls.
                    File.AppendAllText(Path.Combine(tickerPath, StaticMembers.TickerMain.File_TickerListofFiles), imageName + Environment.NewLine);
                }

                else if (ticketPreviewNode.ImagePath != null && ticketPreviewNode.ImagePath.Length > 0 && File.Exists(ticketPreviewNode.ImagePath) &&
                               !File.Exists(Path.Combine(tickerPath, imageName)))//File.Exists(customeMsgNode.ImagePath) is true only when the image is manually selected by the user to add custom message
                {
                    // Used when the template has no bytes but points at an existing file on disk,
                    // and the destination name is still free.
                    File.Copy(ticketPreviewNode.ImagePath, Path.Combine(tickerPath, imageName));
                    File.AppendAllText(Path.Combine(tickerPath, StaticMembers.TickerMain.File_TickerListofFiles), imageName + Environment.NewLine);
                }
                else
                {
                    //in this case images will be already available in ticker folder
                }

                //Verify the TickerTitle is for LegalTerms
                if (ticketPreviewNode.Title == Convert.ToString(TickerOption.LegalTerms))
                {
                    // The legal-terms text and image come from StaticMembers.TickerMain, not from
                    // the template; blank values write no entry.
                    if (StaticMembers.TickerMain.LegalTermsText.Trim() != string.Empty)
                    {
                        writer.WriteStartElement(data);
                        writer.WriteStartElement(title); //here we are writing actual title instead of "LegalTerms" as in Custom message
                        writer.WriteString(nodeLegalTerms);
                        writer.WriteEndElement();
                        writer.WriteStartElement(type);
                        writer.WriteString(((int)TickerOption.Text).ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement(content);
                        writer.WriteString(StaticMembers.TickerMain.LegalTermsText);
                        writer.WriteEndElement();
                        writer.WriteStartElement(row);
                        // Written as text "999" rather than a counter value, so legal-terms
                        // entries share one fixed row.
                        writer.WriteString(tripleNine);
                        writer.WriteEndElement(); 
                        writer.WriteEndElement();                        
                    }

                    if (StaticMembers.TickerMain.LegalTermsImageName.Trim() != string.Empty)
                    {
                        writer.WriteStartElement(data);
                        writer.WriteStartElement(title);  //here we are writing actual title instead of "LegalTerms" as in Custom message
                        writer.WriteString(nodeLegalTerms);
                        writer.WriteEndElement();
                        writer.WriteStartElement(type);
                        writer.WriteString(((int)TickerOption.Image).ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement(content);
                        // Unlike template images, the legal-terms image name is used without the
                        // "_T" suffix.
                        writer.WriteString(StaticMembers.TickerMain.LegalTermsImageName);
                        writer.WriteEndElement();
                        writer.WriteStartElement(row);
                        writer.WriteString(tripleNine);
                        writer.WriteEndElement(); 
                        writer.WriteEndElement();

                        if (!File.Exists(Path.Combine(tickerPath, StaticMembers.TickerMain.LegalTermsImageName)) && StaticMembers.TickerMain.LegalTermsImage != null)
                        {

                            // Written and listed only once, when the file is absent and image
                            // bytes are loaded.
                            File.WriteAllBytes(Path.Combine(tickerPath, StaticMembers.TickerMain.LegalTermsImageName), StaticMembers.TickerMain.LegalTermsImage);
                            File.AppendAllText(Path.Combine(tickerPath, StaticMembers.TickerMain.File_TickerListofFiles), StaticMembers.TickerMain.LegalTermsImageName + Environment.NewLine);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Writes the weather settings file into the application base directory, not tickerPath,
        /// and only when StaticMembers.TickerMain.WeatherAPI is set. It holds the license key,
        /// country, city name and code, and chosen weather API as attributes.
        /// </summary>
        private void WriteTickerConfigurationFile(Ticker ticker)
        {
            if (StaticMembers.TickerMain.WeatherAPI != null)
            {
                // XmlTextWriter creates the file, replacing any previous configuration file.
                XmlTextWriter confWriter = new XmlTextWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Ticker.File_TickerConfiguration), Encoding.UTF8);

                confWriter.WriteStartDocument(true);
                confWriter.Formatting = Formatting.Indented;
                confWriter.Indentation = 2;

                confWriter.WriteStartElement(configurationElement);
                confWriter.WriteStartElement(weatherElement);

                confWriter.WriteStartElement(licenseKeyElement);
                confWriter.WriteAttributeString(valueAttribute, ticker.LicenseKey);
                confWriter.WriteEndElement();

                confWriter.WriteStartElement(countryElement);
                confWriter.WriteAttributeString(nameAttribute, ticker.SelectedCountry);
                confWriter.WriteEndElement();

                confWriter.WriteStartElement(cityElement);
                confWriter.WriteAttributeString(nameAttribute, ticker.SelectedCity);
                confWriter.WriteAttributeString(codeAttribute, ticker.SelectedCityCode);
                confWriter.WriteEndElement();

                confWriter.WriteStartElement(weatherAPIElement);
                confWriter.WriteAttributeString(nameAttribute, ticker.WeatherAPI);
                confWriter.WriteEndElement();

                // Only Weather is closed explicitly; WriteEndDocument then closes the still-open
                // Configuration element.
                confWriter.WriteEndElement();
                confWriter.WriteEndDocument();
                confWriter.Close();
            }
        }

        /// <summary>
        /// Returns false when a non-empty path names no existing file. It returns true when the
        /// path is empty or the file is within the limit, and throws TVAppException when the file
        /// is larger than maxSize kilobytes.
        /// </summary>
        public bool VerifyImageResolutionAndSize(string imagePath)
        {
            bool isSizeExceedOrNoFile = true;

            // An empty path skips every check and keeps the initial true.
            if (imagePath != string.Empty)
            {
                FileInfo imageInfo = new FileInfo(imagePath);
                //verify the file availability
                if (System.IO.File.Exists(imagePath))
                {
                    //verify the image size
                    if ((imageInfo.Length / lengthDivisor) > maxSize)
                    {
                        // Integer division rounds down, so 21,000 bytes gives 20 and passes, while
                        // 21,504 bytes gives 21 and throws.
                        throw new TVAppException(ErrorCodes.ER_IMAGE_SIZE_30KB_ERROR);
                    }
                }
                else
                    isSizeExceedOrNoFile = false;
            }
            return isSizeExceedOrNoFile;
        }

    }
}
