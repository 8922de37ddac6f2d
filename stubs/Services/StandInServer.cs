// Stand-in for the outside servers the game calls: the asset-bundle server, the maps geocode,
// elevation and nearby-places services, the weather service (XML) and the IP-location service.
// One HttpListener on 127.0.0.1. The engine stand-in's WWW sends every request here when
// UNITY_WWW_REDIRECT holds the base URL, keeping path and query, so the services are told apart by
// path. Answers are computed from the request, in the formats the callers in src parse.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;

namespace Services
{
    /// <summary>
    /// All state is static and shared by every caller in the process: one listener, one accept
    /// thread, and a base URL that Start fills once.
    /// </summary>
    public static class StandInServer
    {
        private const string JsonType = "application/json; charset=UTF-8";
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            WriteIndented = true
        };
        /// <summary>
        /// Guards Start so two threads starting at once cannot both create a listener.
        /// </summary>
        private static readonly object gate = new object();
        private static HttpListener listener;
        private static string baseUrl;

        /// <summary>Starts the server once; returns its base URL, e.g. "http://127.0.0.1:PORT".</summary>
        public static string Start()
        {
            lock (gate)
            {
                // After the first success every call returns the same URL; the listener runs until
                // the process ends.
                if (baseUrl != null)
                    return baseUrl;

                // Port 0 makes the system pick a free port; the probe is stopped straight away so
                // HttpListener can bind that same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();

                string url = "http://127.0.0.1:" + port;
                listener = new HttpListener();
                // HttpListener prefixes must end with "/"; this one takes every path on that host
                // and port, so Answer does all the routing.
                listener.Prefixes.Add(url + "/");
                listener.Start();
                // A background thread does not keep the process alive when the game exits.
                new Thread(Serve) { IsBackground = true, Name = "StandInServer" }.Start();
                // Set only after the listener has started, so if anything above throws, baseUrl
                // stays null and a later Start tries again.
                baseUrl = url;
                return baseUrl;
            }
        }

        private static void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // context is declared inside the loop, so each queued answer gets its own request;
                // the thread pool lets several requests be answered at once while this loop keeps
                // accepting.
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        // The dispatcher: one handler per service, chosen by path.
        private static void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            NameValueCollection query = request.QueryString;
            // AbsolutePath holds the path without the query, and matching is exact and
            // case-sensitive, so "/geo/" or "/Geo" falls through to Bundle.
            string path = request.Url.AbsolutePath;
            (int Status, string Type, string Body) reply;
            switch (path)
            {
                case "/maps/api/geocode/json": reply = Geocode(query); break;
                case "/maps/api/elevation/json": reply = Elevation(query); break;
                // The host and port the client used, so icon URLs point back at this server.
                case "/maps/api/place/nearbysearch/json": reply = NearbyPlaces(query, request.Url.Authority); break;
                case "/data/2.5/weather": reply = Weather(query); break;
                case "/geo": reply = IpLocation(request.RemoteEndPoint.Address); break;
                default: reply = Bundle(path); break;
            }

            // The length is set from the UTF-8 byte count, not the character count, so non-ASCII
            // text such as the Russian weather words is framed right.
            byte[] body = Encoding.UTF8.GetBytes(reply.Body);
            HttpListenerResponse response = context.Response;
            response.StatusCode = reply.Status;
            response.ContentType = reply.Type;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        // Asset-bundle server: /bundles/VERSION/NAME answers a small body naming the bundle.
        private static (int, string, string) Bundle(string path)
        {
            // Trimming slashes first lets "/bundles/v2/intro/" match too;
            // "/bundles/v2/main%20menu" answers the text "main menu", since AbsolutePath keeps the
            // name escaped.
            string[] parts = path.Trim('/').Split('/');
            if (parts.Length == 3 && parts[0] == "bundles" && parts[1] != string.Empty && parts[2] != string.Empty)
                return (200, "application/octet-stream", Uri.UnescapeDataString(parts[2]));
            return (404, "text/plain", "Not Found");
        }

        // Maps geocode: ?latlng=LAT,LNG&result_type=...&key=KEY -> one address made up from the coordinate.
        private static (int, string, string) Geocode(NameValueCollection q)
        {
            // A missing key still answers 200; the failure is carried in the JSON status field, as
            // with INVALID_REQUEST.
            if (string.IsNullOrEmpty(q["key"]))
                return GoogleDenied();
            double lat, lng;
            if (!LatLng(q["latlng"], out lat, out lng))
                return GoogleError("INVALID_REQUEST", "Invalid request. Invalid 'latlng' parameter.");

            Spot s = new Spot(lat, lng);
            // Without result_type the one result is a street_address; "a|b" becomes the types
            // array ["a","b"].
            string types = string.IsNullOrEmpty(q["result_type"]) ? "street_address" : q["result_type"];
            var result = new
            {
                address_components = new[]
                {
                    Component(s.Number, s.Number, "street_number"),
                    Component(s.Street, s.StreetShort, "route"),
                    Component(s.Quarter, s.Quarter, "sublocality", "political"),
                    Component(s.Town, s.Town, "locality", "political"),
                    Component(s.Region, s.RegionShort, "administrative_area_level_1", "political"),
                    Component(s.Country, s.CountryShort, "country", "political"),
                    Component(s.Postal, s.Postal, "postal_code")
                },
                formatted_address = s.Address,
                types = types.Split('|')
            };
            return Json(new { results = new[] { result }, status = "OK" });
        }

        // Maps elevation: ?locations=LAT,LNG[|LAT,LNG...]&key=KEY -> a made-up terrain height per point.
        private static (int, string, string) Elevation(NameValueCollection q)
        {
            if (string.IsNullOrEmpty(q["key"]))
                return GoogleDenied();

            var results = new List<object>();
            // A missing locations value splits into one empty point, which fails LatLng; any bad
            // point fails the whole request and drops the points already done.
            foreach (string point in (q["locations"] ?? string.Empty).Split('|'))
            {
                double lat, lng;
                if (!LatLng(point, out lat, out lng))
                    return GoogleError("INVALID_REQUEST", "Invalid request. Invalid 'locations' parameter.");
                // 300 plus or minus 900, so between -600 and 1200 metres; lat 0 gives 300, while
                // lat 30 with lng 0 gives 1200.
                double elevation = Math.Round(300 + 900 * Math.Sin(lat * Math.PI / 60) * Math.Cos(lng * Math.PI / 45), 3);
                // Doubles for each full 30 degrees of latitude: 4.771975 below 30, 9.54395 below
                // 60, 19.0879 below 90, and 38.1758 at a pole.
                double resolution = 4.771975 * (1 << (int)(Math.Abs(lat) / 30));
                results.Add(new { elevation, resolution });
            }
            return Json(new { results, status = "OK" });
        }

        // Maps nearby places: ?location=LAT,LNG&radius=METERS&key=KEY -> 1 to 5 places inside the radius.
        private static (int, string, string) NearbyPlaces(NameValueCollection q, string authority)
        {
            if (string.IsNullOrEmpty(q["key"]))
                return GoogleDenied();
            double lat, lng;
            int radius;
            if (!LatLng(q["location"], out lat, out lng) || !int.TryParse(q["radius"], NumberStyles.Integer, Inv, out radius))
                return GoogleError("INVALID_REQUEST", "Invalid request. Missing or invalid 'location' or 'radius' parameter.");

            string[] kinds = { "Cafe", "Park", "Cinema", "Bakery", "Library" };
            string[] kindTypes = { "cafe", "park", "movie_theater", "bakery", "library" };
            // Integer division: radius 100 gives 1 place, 600 gives 2, and 5000 or more gives 5.
            int count = Math.Clamp(radius / 250, 1, kinds.Length);
            var results = new List<object>();
            for (int i = 0; i < count; i++)
            {
                // Spread the places round the point, each a little further out, all inside the radius.
                double bearing = i * 2 * Math.PI / count;
                // With radius 600 and 2 places the distances are 200 and 400 metres, so even the
                // outermost stays inside the radius.
                double meters = radius * (i + 1.0) / (count + 1);
                // About 111320 metres per degree of latitude; a degree of longitude shrinks by the
                // cosine of the latitude, hence the divisor on the next line.
                double plat = Math.Round(lat + meters * Math.Cos(bearing) / 111320, 7);
                double plng = Math.Round(lng + meters * Math.Sin(bearing) / (111320 * Math.Cos(lat * Math.PI / 180)), 7);
                Spot s = new Spot(plat, plng);
                // Local solar hour: UTC plus one hour per 15 degrees east; adding 48 keeps the sum
                // positive before % 24. Places count as open from 8 to 22.
                double solarHour = (DateTime.UtcNow.TimeOfDay.TotalHours + plng / 15 + 48) % 24;
                // The rating is 3.0 plus a tenth of (int)(|plat + plng| * 1000) % 20, so it runs
                // from 3.0 to 4.9; each name uses the street at the place's own coordinate.
                results.Add(new
                {
                    geometry = new { location = new { lat = plat, lng = plng } },
                    icon = "http://" + authority + "/icons/" + kindTypes[i] + ".png",
                    name = kinds[i] + " on " + s.Street,
                    opening_hours = new { open_now = solarHour >= 8 && solarHour < 22 },
                    rating = Math.Round(3.0 + (int)(Math.Abs(plat + plng) * 1000) % 20 / 10.0, 1),
                    types = new[] { kindTypes[i], "point_of_interest", "establishment" },
                    vicinity = s.Number + " " + s.Street + ", " + s.Town
                });
            }
            return Json(new { results, status = "OK" });
        }

        // Weather: ?lat=LAT&lon=LON&mode=xml&lang=LANG&units=UNITS&appid=KEY -> the current weather as XML.
        private static (int, string, string) Weather(NameValueCollection q)
        {
            // Here cod is a number, while in the 400 answers below it is the string "400"; errors
            // are JSON although a good answer is XML.
            if (string.IsNullOrEmpty(q["appid"]))
                return (401, JsonType, "{\"cod\":401, \"message\": \"Invalid API key. Send your API key as appid.\"}");
            double lat, lon;
            // A missing lat gives null, which TryParse rejects, so it gets the 400 answer.
            if (!double.TryParse(q["lat"], NumberStyles.Float, Inv, out lat) || Math.Abs(lat) > 90)
                return (400, JsonType, "{\"cod\":\"400\",\"message\":\"wrong latitude\"}");
            if (!double.TryParse(q["lon"], NumberStyles.Float, Inv, out lon) || Math.Abs(lon) > 180)
                return (400, JsonType, "{\"cod\":\"400\",\"message\":\"wrong longitude\"}");

            Spot s = new Spot(lat, lon);
            // Example: lat 0 and lon 45 give 28 + 4 = 32 °C; lat 60 and lon 0 give 28 - 33 = -5
            // °C.
            double celsius = Math.Round(28 - 0.55 * Math.Abs(lat) + 4 * Math.Sin(lon * Math.PI / 90), 2);
            // From 0 to 100; lat 10 and lon 20 give 130 % 101 = 29, which makes sky 1, "few
            // clouds".
            int clouds = (int)Math.Abs(lat * 7 + lon * 3) % 101;

            // Temperature and wind in the requested units: metric, imperial, else Kelvin.
            string units = q["units"];
            // Kelvin is the default, kept when units is missing or any other word.
            Func<double, double> temp = c => Math.Round(c + 273.15, 2);
            // From 1 to just under 11, in metres per second; windName always judges this value,
            // while imperial output converts it to miles per hour.
            double wind = 1 + Math.Abs(lon) % 10;
            if (units == "metric")
                temp = c => c;
            else if (units == "imperial")
                temp = c => Math.Round(c * 9 / 5 + 32, 2);
            double windShown = Math.Round(units == "imperial" ? wind * 2.23694 : wind, 1);
            string windName = wind < 3.4 ? "Light breeze" : wind < 5.5 ? "Gentle Breeze" : wind < 8 ? "Moderate breeze" : "Fresh Breeze";
            // C# % keeps the sign, so 360 is added before a second % 360. Example: lat -20 and lon
            // 5 give -150, then 210, and point (210 + 22.5) / 45 = 5, SW.
            double direction = Math.Round(((lat + lon) * 10 % 360 + 360) % 360);
            // Adding 22.5 centres each 45-degree sector on its compass point; 350 gives (int)8.28
            // % 8 = 0, N.
            int point = (int)((direction + 22.5) / 45) % 8;
            string[] codes = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
            string[] points = { "North", "NorthEast", "East", "SouthEast", "South", "SouthWest", "West", "NorthWest" };

            // The sky from the clouds, rain or snow by the temperature; its words in the requested language.
            int sky = clouds < 20 ? 0 : clouds < 45 ? 1 : clouds < 70 ? 2 : clouds < 85 ? 3 : 4;
            // Below 0 °C, light rain and rain (3 and 4) become light snow and snow (5 and 6),
            // which is why the word lists have seven entries.
            if (sky >= 3 && celsius < 0)
                sky += 2;
            string[] english = { "clear sky", "few clouds", "broken clouds", "light rain", "rain", "light snow", "snow" };
            string[] russian = { "ясно", "слегка облачно", "облачно с прояснениями", "легкий дождь", "дождь", "небольшой снегопад", "снег" };
            // Any lang but "ru", a missing one included, gives English.
            string description = q["lang"] == "ru" ? russian[sky] : english[sky];
            // Uses its own scale: 70 and above reads as overcast, while sky treats 70 to 84 as
            // light rain.
            string cloudName = clouds < 20 ? "clear sky" : clouds < 45 ? "few clouds" : clouds < 70 ? "broken clouds" : "overcast clouds";

            // Sunrise and sunset in UTC: solar noon from the longitude, day length from latitude and season.
            DateTime now = DateTime.UtcNow;
            // Solar noon in UTC hours; lon 90 gives 6:00.
            double noon = 12 - lon / 15;
            // 12 hours plus or minus up to 8, longest on day 172 for northern latitudes and
            // shortest there for southern ones; lat 45 on day 172 gives 16 hours.
            double dayLength = 12 + 8 * (lat / 90) * Math.Cos(2 * Math.PI * (now.DayOfYear - 172) / 365.25);

            // AddHours takes negative hours, so with lon 150 (noon at 2) and a 16-hour day,
            // sunrise is 18:00 of the day before.
            var xml = new XElement("current",
                new XElement("city", new XAttribute("name", s.Town),
                    new XElement("coord", new XAttribute("lon", Math.Round(lon, 2)), new XAttribute("lat", Math.Round(lat, 2))),
                    new XElement("country", s.CountryShort),
                    new XElement("sun", new XAttribute("rise", Stamp(now.Date.AddHours(noon - dayLength / 2))),
                        new XAttribute("set", Stamp(now.Date.AddHours(noon + dayLength / 2))))),
                new XElement("temperature", new XAttribute("value", temp(celsius)), new XAttribute("min", temp(celsius - 2)),
                    new XAttribute("max", temp(celsius + 2))),
                new XElement("humidity", new XAttribute("value", 40 + clouds / 2), new XAttribute("unit", "%")),
                new XElement("pressure", new XAttribute("value", 1013 + (int)(10 * Math.Cos(lat * Math.PI / 30)) - clouds / 10),
                    new XAttribute("unit", "hPa")),
                new XElement("wind",
                    new XElement("speed", new XAttribute("value", windShown), new XAttribute("name", windName)),
                    new XElement("direction", new XAttribute("value", direction), new XAttribute("code", codes[point]),
                        new XAttribute("name", points[point]))),
                new XElement("clouds", new XAttribute("value", clouds), new XAttribute("name", cloudName)),
                new XElement("weather", new XAttribute("value", description)),
                new XElement("lastupdate", new XAttribute("value", Stamp(now))));
            // An XElement prints without an XML declaration, so one is prepended; its ToString
            // gives indented XML.
            return (200, "application/xml; charset=UTF-8", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + xml);
        }

        // IP location: /geo?token=TOKEN -> a coordinate computed from the requester's address. The token
        // is optional, as on the real service (the game checks no token either).
        private static (int, string, string) IpLocation(IPAddress address)
        {
            byte[] b = address.MapToIPv4().GetAddressBytes();
            // Packed big-endian; the cast to uint stops a first byte of 128 or more from making
            // the value negative.
            uint v = (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
            double lat = v % 17001 / 100.0 - 85;
            double lng = v / 17001 % 36001 / 100.0 - 180;
            return Json(new
            {
                ip = address.MapToIPv4().ToString(),
                loc = lat.ToString("0.0000", Inv) + "," + lng.ToString("0.0000", Inv)
            });
        }

        private static (int, string, string) GoogleDenied()
        {
            return GoogleError("REQUEST_DENIED", "You must use an API key to authenticate each request to the Maps APIs.");
        }

        private static (int, string, string) GoogleError(string status, string message)
        {
            return Json(new { error_message = message, results = new string[0], status });
        }

        private static (int, string, string) Json(object value)
        {
            return (200, JsonType, JsonSerializer.Serialize(value, JsonOptions));
        }

        private static object Component(string longName, string shortName, params string[] types)
        {
            return new { long_name = longName, short_name = shortName, types };
        }

        private static bool LatLng(string text, out double lat, out double lng)
        {
            lat = lng = 0;
            // Null text becomes one empty part and fails; exactly one comma is needed, and
            // NumberStyles.Float lets spaces around each number pass.
            string[] parts = (text ?? string.Empty).Split(',');
            return parts.Length == 2
                   && double.TryParse(parts[0], NumberStyles.Float, Inv, out lat) && Math.Abs(lat) <= 90
                   && double.TryParse(parts[1], NumberStyles.Float, Inv, out lng) && Math.Abs(lng) <= 180;
        }

        // The weather service writes times in UTC without a zone mark.
        private static string Stamp(DateTime time)
        {
            return time.ToString("yyyy-MM-dd'T'HH:mm:ss", Inv);
        }

        // Names of a made-up place at a coordinate: the same coordinate always gives the same names.
        private sealed class Spot
        {
            /// <summary>
            /// Example for lat 55.7558 and lng 37.6173: Number 62, Street "Parallel 55.75N Street",
            /// Quarter "Quarter 55.7N 37.6E", Town "Town 55N 37E", Postal "55037", Region "Region
            /// 50N 30E", RegionShort "R50N30E", Country "Northeast Land", CountryShort "NE".
            /// </summary>
            public readonly string Number, Street, StreetShort, Quarter, Town, Postal, Region, RegionShort, Country, CountryShort;

            public Spot(double lat, double lng)
            {
                // Zero latitude counts as north and zero longitude as east.
                string ns = lat >= 0 ? "N" : "S", ew = lng >= 0 ? "E" : "W";
                double aLat = Math.Abs(lat), aLng = Math.Abs(lng);
                int degLat = (int)aLat, degLng = (int)aLng;
                // Taken from the hundredths of the longitude, so it runs from 1 to 100.
                Number = ((int)(aLng * 100) % 100 + 1).ToString(Inv);
                Street = "Parallel " + Cut(aLat, 2) + ns + " Street";
                StreetShort = "Parallel " + Cut(aLat, 2) + ns + " St";
                Quarter = "Quarter " + Cut(aLat, 1) + ns + " " + Cut(aLng, 1) + ew;
                Town = "Town " + degLat + ns + " " + degLng + ew;
                Postal = degLat.ToString("00", Inv) + degLng.ToString("000", Inv);
                // Integer division rounds the degrees down to tens, so 55 becomes 50.
                Region = "Region " + degLat / 10 * 10 + ns + " " + degLng / 10 * 10 + ew;
                RegionShort = "R" + degLat / 10 * 10 + ns + degLng / 10 * 10 + ew;
                Country = (lat >= 0 ? "North" : "South") + (lng >= 0 ? "east" : "west") + " Land";
                CountryShort = ns + ew;
            }

            public string Address
            {
                // For the example above this gives "62 Parallel 55.75N Street, 55037 Town 55N 37E,
                // Region 50N 30E, Northeast Land".
                get { return Number + " " + Street + ", " + Postal + " " + Town + ", " + Region + ", " + Country; }
            }

            private static string Cut(double value, int digits)
            {
                double scale = Math.Pow(10, digits);
                // Truncates toward zero instead of rounding, so 55.7558 with 2 digits gives
                // "55.75", not "55.76".
                return (Math.Truncate(value * scale) / scale).ToString("F" + digits, Inv);
            }
        }
    }
}
