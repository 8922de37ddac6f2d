/*
 * Runs the location and weather lookups for the game and passes the results to GameController and
 * PlayerPrefs. Start checks the API keys against the enabled features. It then builds a Localize
 * object and four lookup helpers, all sharing this MonoBehaviour, and links them with
 * SetExtensions. Update waits until the GPS component reports IsDone, then schedules
 * OnceGetWeather to refresh every helper with that fix. On the first frame weather is available,
 * Update copies the description, temperature, city and sun hours into GameController. OnGUI draws
 * a debug panel when Debugging is on, and the property setters pass inspector changes on to the
 * live helpers.
 */
using UnityEngine;

namespace Core
{
	public class Location : MonoBehaviour {

		[Header("Global Settings")]
		[SerializeField] private bool debugging = false;

		/// <summary>
		/// Passed to Localize in Start. Later changes reach it through the GpsTimeout setter.
		/// </summary>
		[SerializeField][Tooltip("Specify how long before the GPS Service should timeout if not initialized")] private float gpsTimeout = 10f;
		[SerializeField][Tooltip("Check the Readme file for info on setting up an API Key")] private string googleApiKey;
		[SerializeField][Tooltip("Check the Readme file for info on setting up an API Key")] private string openWeatherMapApiKey;
		[SerializeField][Tooltip("Check the Readme file for info about Ipinfo")] private string ipinfoToken;

		[Header("Loation Info Settings")]
		[SerializeField][Tooltip("Check if Geo Info should be found")] private bool getGeoInfo = false;
		[SerializeField][Tooltip("Check if Nearby Places should be found")] private bool getNearbyPlaces = false;
		/// <summary>
		/// Used only when building NearbyPlaces. The Radius setter passes later changes to that
		/// helper, not to Localize.
		/// </summary>
		[SerializeField][Tooltip("Only necessary if GetPlaces is true")] private int radius = 1000;
		[SerializeField][Tooltip("Check if Elevation should be found")] private bool getElevation = false;

		[Header("Weather Settings")]
		[SerializeField] [Tooltip("Check if Weahter should be found")]private bool getWeather = false;

		/// <summary>
		/// Fetched with GetComponent in Start, so a GPS component must sit on the same GameObject.
		/// </summary>
		private GPS gps;
		/// <summary>
		/// Latches after the first completed GPS fix, so OnceGetWeather is scheduled only once per
		/// component lifetime.
		/// </summary>
		private bool hasMyGpsCoordinates;
		/// <summary>
		/// Cleared by OnceGetWeather and set once Update has copied the weather, so the copy runs
		/// once per refresh.
		/// </summary>
		private bool hasMyWeather;
		private GameController gameController;

		[SerializeField] [Tooltip("Weather Info Langauge")] private languages infoLanguage = languages.English;
		[SerializeField] private units temperatureUnits;

		private Localize localize;
		private GeoInfo geoInfo;
		private NearbyPlaces nearbyPlaces;
		private Elevation elevation;
		private Weather weather;

		/// <summary>
		/// Text forms of the coordinates. OnceGetWeather fills them from the GPS, and the debug
		/// panel's text fields can overwrite them.
		/// </summary>
		private string latitude = string.Empty;
		private string longitude = string.Empty;
		/// <summary>
		/// These defaults stay visible to other code until the first weather result has been copied
		/// in Update.
		/// </summary>
		public string CurrentWeather = "unknown";
		public double Temperature = -99;

		/// <summary>
		/// Kept apart from temperatureUnits. It is applied only by the debug panel's Reload Weather
		/// button.
		/// </summary>
		private units guiTemperatureUnits = units.Celsius;

		void Start()
		{
			gps = GetComponent<GPS>();
			// Returning here leaves Localize null. Refresh, Update and OnGUI test for that null
			// and do nothing.
			if(GetGeoInfo || GetNearbyPlaces || GetElevation){
				if(GoogleApiKey == string.Empty){
					Debug.LogWarning("#LWI# Google Api Key have to be set in order to get Location, Nearby Places or Elevation!");
					return;
				}
			}

			if(GetWeather && OpenWeatherMapApiKey == string.Empty){
				Debug.LogWarning("#LWI# OpenWeaherMap Api Key have to be set in order to get Location, Nearby Places or Elevation!");
				return;
			}

			// The helpers are built whatever the Get* flags say; only Localize receives the flags.
			Localize = new Localize(Debugging, this, IpinfoToken, GpsTimeout, GetGeoInfo, GetNearbyPlaces, GetElevation, GetWeather);
			GeoInfo = new GeoInfo(Debugging, this, GoogleApiKey);
			NearbyPlaces = new NearbyPlaces(Debugging, this, GoogleApiKey, Radius);
			Elevation = new Elevation(Debugging, this, GoogleApiKey);
			Weather = new Weather(Debugging, this, OpenWeatherMapApiKey, LanguageToString(), TemperatureToString());

			// Hands the four helpers to Localize, which Refresh later drives.
			Localize.SetExtensions(GeoInfo, NearbyPlaces, Elevation, Weather);
			// Fetched last, so it stays null whenever Start returned early. Update returns before
			// using it in that case.
			gameController = GetComponent<GameController>();
		}

		/// <summary>
		/// Repeats the key checks from Start because the keys and flags may have changed through
		/// the setters since then.
		/// </summary>
		public void Refresh(){
			if(Localize == null){
				Debug.LogWarning("#LWI# Localize isn't initialized because of an Start Error");
				return;
			}

			if(GetGeoInfo || GetNearbyPlaces || GetElevation){
				if(GoogleApiKey == string.Empty){
					Debug.LogWarning("#LWI# Google Api Key have to be set in order to get the Weather!");
					return;
				}
			}
			if(GetWeather && OpenWeatherMapApiKey == string.Empty){
				Debug.LogWarning("#LWI# OpenWeatherMap Api Key have to be set in order to get Location, Nearby Places or Elevation!");
				return;
			}

			Localize.Refresh();
		}

		/// <summary>
		/// Called by name from Update one second after the GPS fix. It refreshes all four helpers
		/// whatever the Get* flags say.
		/// </summary>
		public void OnceGetWeather(){
			Longitude = gps.Longitude.ToString();
			Latitude = gps.Latitude.ToString();
			GeoInfo.Refresh(gps.Latitude, double.Parse(Longitude));
			Weather.Refresh(gps.Latitude, double.Parse(Longitude));
			NearbyPlaces.Refresh(gps.Latitude, double.Parse(Longitude));
			Elevation.Refresh(gps.Latitude, double.Parse(Longitude));
			// Clearing the latch lets Update copy the new weather once Weather reports Available
			// again.
			hasMyWeather = false;
		}

		void Update(){
			if(Localize == null){
				return;
			}
			// Invoke looks the method up by its string name, so renaming OnceGetWeather stops this
			// call without a compile error.
			if(!hasMyGpsCoordinates && gps.IsDone){
				Invoke("OnceGetWeather", 1f);
				hasMyGpsCoordinates = true;
			}			

			// Polled every frame. The hasMyWeather latch limits the block to once per refresh.
			if(Weather.Available && !hasMyWeather){
				
				CurrentWeather = Weather.Info.Weather.Value;
				gameController.CurrentWeatherDescription = CurrentWeather;
				PlayerPrefs.SetString("CurrentWeatherDescription", CurrentWeather);
				Temperature = Weather.Info.Temperature.Current;

				// Later checks override earlier ones, so Snow beats Rain and Sun. For example, a
				// rain description at -2 °C first sets Rain and then ends as Snow.
				gameController.WeatherPath = "Cloudly";
				if (CurrentWeather == "ясно" || CurrentWeather == "слегка облачно")
				{
					gameController.WeatherPath = "Sun";
				}
				if (CurrentWeather == "дождь" || CurrentWeather == "легкий дождь")
				{

					gameController.WeatherPath = "Rain";
				}
				// The temperature test works in the Weather helper's current units, because
				// GetTemperatureCelsium converts them first.
				if (CurrentWeather == "небольшой снегопад" || CurrentWeather == "снег" || GetTemperatureCelsium < 0)
				{

					gameController.WeatherPath = "Snow";
				}

				// Saved before GirlWords.UpdateTexts runs, so the texts see the new WeatherPath
				// and PlayerPrefs values.
				PlayerPrefs.SetString("LastWeather", gameController.WeatherPath);
				GirlWords girlWords = FindObjectOfType<GirlWords>();

				if(girlWords != null)
				{
					girlWords.UpdateTexts();
				}

				hasMyWeather = true;
				gameController.City = Weather.Info.City.Name;

				// Only the hour is kept from the sunrise and sunset values, both in GameController
				// and in PlayerPrefs.
				int sunRiseHour = Weather.Info.City.Sun.Rise.Hour;
				gameController.SunRiseHour = sunRiseHour;
				PlayerPrefs.SetInt("SunRiseHour", sunRiseHour);

				gameController.SunSetHour = Weather.Info.City.Sun.Set.Hour;
				PlayerPrefs.SetInt("SunSetHour", gameController.SunSetHour);
			}
		}

		/// <summary>
		/// Draws nothing unless Debugging is set and Start built Localize. GUILayout buttons return
		/// true on the frame they are clicked.
		/// </summary>
		void OnGUI()
		{
			if(Debugging && Localize != null){
				if(GeoInfo != null || NearbyPlaces != null || Elevation != null || Weather != null){
					GUILayout.BeginVertical("Box");
					if(GUILayout.Button("Reload Everything From Current Position")){
						Localize.Refresh();
					}
					GUILayout.BeginHorizontal();
					GUILayout.Label("Custom Latitude");
					Latitude = GUILayout.TextField(Latitude);
					GUILayout.Label("Custom Longitude");
					Longitude = GUILayout.TextField(Longitude);
					GUILayout.EndHorizontal();
					if(GUILayout.Button("Reload Everything From Custom Lat and Lng")){
						// Unparsable text is replaced with "0" so the double.Parse calls below
						// cannot throw. For example, "abc" becomes coordinate 0. TryParse and
						// Parse use the same culture, so text that passes here also parses there.
						if(!double.TryParse(Latitude, out _)){
							Latitude = "0";
						}
						if(!double.TryParse(Longitude, out _)){
							Longitude = "0";
						}

						GeoInfo.Refresh(double.Parse(Latitude), double.Parse(Longitude));
						Weather.Refresh(double.Parse(Latitude), double.Parse(Longitude));
						NearbyPlaces.Refresh(double.Parse(Latitude), double.Parse(Longitude));
						Elevation.Refresh(double.Parse(Latitude), double.Parse(Longitude));
					}
					GUILayout.BeginHorizontal();
					if(GeoInfo != null){
						GUILayout.BeginVertical("Box");
						GUILayout.Label("Available: " + GeoInfo.Available);
						if(GUILayout.Button("Reload GEO Info")){
							if(!double.TryParse(Latitude, out _)){
								Latitude = "0";
							}
							if(!double.TryParse(Longitude, out _)){
								Longitude = "0";
							}
							GeoInfo.Refresh(double.Parse(Latitude), double.Parse(Longitude));
						}
						if(GeoInfo.Available){
							GUILayout.Label("IP: " + Localize.Ip);
							GUILayout.Label("Latitude: " + Localize.Latitude);
							GUILayout.Label("Longitude: " + Localize.Longitude);
							GUILayout.Label("Full Address: " + GeoInfo.FullAddress);
							GUILayout.Label("Country: " + GeoInfo.Country);
							GUILayout.Label("Country Short: " + GeoInfo.CountryShort);
							GUILayout.Label("Locality: " + GeoInfo.Locality);
							GUILayout.Label("Locality Short: " + GeoInfo.LocalityShort);
							GUILayout.Label("Sub-locality: " + GeoInfo.SubLocality);
							GUILayout.Label("Sub-locality Short: " + GeoInfo.SubLocalityShort);
							GUILayout.Label("State: " + GeoInfo.State);
							GUILayout.Label("State Short: " + GeoInfo.StateShort);
							GUILayout.Label("Postal Code: " + GeoInfo.PostalCode);
							GUILayout.Label("Street: " + GeoInfo.Street);
							GUILayout.Label("Street Short: " + GeoInfo.StreetShort);
							GUILayout.Label("Street Number: " + GeoInfo.StreetNumber);
						}

						GUILayout.EndVertical();
					}
					if(Weather != null){
						GUILayout.BeginVertical("Box");
						GUILayout.Label("Available: " + Weather.Available);
						// The chosen units stay local to the panel until Reload Weather writes
						// them to the helper.
						GUILayout.Label("Choose Temperature Units | Default: Celsius | Chosen: " + GuiTemperatureUnits.ToString());
						GUILayout.BeginHorizontal();
						if(GUILayout.Button("Fahrenheit(imperial)")){
							GuiTemperatureUnits = units.Fahrenheit;
						}
						if(GUILayout.Button("Celsius(metric)")){
							GuiTemperatureUnits = units.Celsius;
						}
						if(GUILayout.Button("Kelvin")){
							GuiTemperatureUnits = units.Kelvin;
						}
						GUILayout.EndHorizontal();
						if(GUILayout.Button("Reload Weather")){
							if(!double.TryParse(Latitude, out _)){
								Latitude = "0";
							}
							if(!double.TryParse(Longitude, out _)){
								Longitude = "0";
							}
							// Overrides the inspector TemperatureUnits on the helper with the
							// panel's choice before reloading.
							Weather.Units = TemperatureToString(true);
							Weather.Refresh(double.Parse(Latitude), double.Parse(Longitude));
						}
						if(Weather.Available){
							GUILayout.BeginHorizontal();
							GUILayout.BeginVertical("Box");
							GUILayout.Label("Country: " + Weather.Info.City.Country);
							GUILayout.Label("City Name: " + Weather.Info.City.Name);
							GUILayout.Label("City Latitude: " + Weather.Info.City.Coordinates.Latitude);
							GUILayout.Label("City Longitude: " + Weather.Info.City.Coordinates.Longitude);
							GUILayout.Label("Sunrise: " + Weather.Info.City.Sun.Rise);
							GUILayout.Label("Sunset: " + Weather.Info.City.Sun.Set);
							GUILayout.Label("Current Temperature: " + Weather.Info.Temperature.Current);
							GUILayout.Label("Temperature Minimum: " + Weather.Info.Temperature.Min);
							GUILayout.Label("Temperature Maximum: " + Weather.Info.Temperature.Max);
							GUILayout.Label("Temperature Unit: " + Weather.Units);
							GUILayout.EndVertical();
							GUILayout.BeginVertical("Box");
							GUILayout.Label("Humidity: " + Weather.Info.Humidity.Value + Weather.Info.Humidity.Unit);
							GUILayout.Label("Pressure: " + Weather.Info.Pressure.Value + " " + Weather.Info.Pressure.Unit);
							GUILayout.Label("Wind Speed: " + Weather.Info.Wind.Speed.Value + " Meters per second");
							GUILayout.Label("Wind Speed Name: " + Weather.Info.Wind.Speed.Name);
							GUILayout.Label("Wind Direction: " + Weather.Info.Wind.Direction.Value);
							GUILayout.Label("Wind Direction Code: " + Weather.Info.Wind.Direction.Code);
							GUILayout.Label("Wind Direction Name: " + Weather.Info.Wind.Direction.Name);
							GUILayout.Label("Clouds: " + Weather.Info.Clouds.Value);
							GUILayout.Label("Clouds Name: " + Weather.Info.Clouds.Name);
							GUILayout.Label("Weather: " + Weather.Info.Weather.Value);
							GUILayout.Label("Last Weather Update: " + Weather.Info.Lastupdate.Value);
							GUILayout.EndVertical();
							GUILayout.EndHorizontal();
						}
						GUILayout.EndVertical();
					}
					GUILayout.EndHorizontal();
					GUILayout.EndVertical();
				}
			}
		}

		#region Unity Editor GUI Accessors
		/// <summary>
		/// Each setter below stores its field. Some also pass the value on to the matching live
		/// object when it exists. Before Start, only the field changes, and Start reads it.
		/// </summary>
		public bool Debugging {
			get {
				return debugging;
			}
			set {
				debugging = value;
				if(Localize != null){
					Localize.Debugging = value;
				}
			}
		}

		public string GoogleApiKey {
			get {
				return googleApiKey;
			}
			set {
				googleApiKey = value;
			}
		}
		public string OpenWeatherMapApiKey {
			get {
				return openWeatherMapApiKey;
			}
			set {
				openWeatherMapApiKey = value;
			}
		}
		public string IpinfoToken {
			get {
				return ipinfoToken;
			}
			set {
				ipinfoToken = value;
			}
		}
		public float GpsTimeout {
			get {
				return gpsTimeout;
			}
			set {
				gpsTimeout = value;
				if(Localize != null){
					Localize.Timeout = value;
				}
			}
		}

		public bool GetGeoInfo {
			get{
				return getGeoInfo;
			}
			set{
				getGeoInfo = value;
				if(Localize != null){
					Localize.GetGeoInfo = value;
				}
			}
		}
		public bool GetNearbyPlaces {
			get{
				return getNearbyPlaces;
			}
			set{
				getNearbyPlaces = value;
				if(Localize != null){
					Localize.GetPlaces = value;
				}
			}
		}
		/// <summary>
		/// Passed to NearbyPlaces directly, since Localize is not given the radius.
		/// </summary>
		public int Radius {
			get{
				return radius;
			}
			set{
				radius = value;
				if(NearbyPlaces != null){
					NearbyPlaces.Radius = value;
				}
			}
		}
		public bool GetElevation {
			get{
				return getElevation;
			}
			set {
				getElevation = value;
				if(Localize != null){
					Localize.GetElevation = value;
				}
			}
		}
		public bool GetWeather {
			get{
				return getWeather;
			}
			set {
				getWeather = value;
				if(Localize != null){
					Localize.GetWeather = value;
				}
			}
		}

		/// <summary>
		/// Changes are turned into the code string and pushed to Weather. They take effect on its
		/// next Refresh.
		/// </summary>
		public languages InfoLanguage {
			get {
				return infoLanguage;
			}
			set {
				infoLanguage = value;
				if(Weather != null){
					Weather.Language = LanguageToString();
				}
			}
		}
		public units TemperatureUnits {
			get {
				return temperatureUnits;
			}
			set {
				temperatureUnits = value;
				if(Weather != null){
					Weather.Units = TemperatureToString();
				}
			}
		}
		#endregion

		#region Accessors
		public Localize Localize {
			get {
				return localize;
			}
			set {
				localize = value;
			}
		}
		public GeoInfo GeoInfo {
			get {
				return geoInfo;
			}
			set {
				geoInfo = value;
			}
		}
		public NearbyPlaces NearbyPlaces {
			get {
				return nearbyPlaces;
			}
			set {
				nearbyPlaces = value;
			}
		}
		public Elevation Elevation {
			get {
				return elevation;
			}
			set {
				elevation = value;
			}
		}
		public Weather Weather {
			get {
				return weather;
			}
			set {
				weather = value;
			}
		}
		public string Latitude {
			get {
				return latitude;
			}
			set {
				latitude = value;
			}
		}
		public string Longitude {
			get {
				return longitude;
			}
			set {
				longitude = value;
			}
		}
		public units GuiTemperatureUnits {
			get {
				return guiTemperatureUnits;
			}
			set {
				guiTemperatureUnits = value;
			}
		}
		#endregion

		/// <summary>
		/// Converts the helper's current temperature to Celsius using its Units string. "imperial"
		/// uses (F−32)×5/9, so 23 becomes −5. "kelvin" subtracts 273.15. "metric" or any other
		/// string is returned unchanged. It reads Weather.Info, so it is only meaningful once
		/// Weather is available.
		/// </summary>
		public float GetTemperatureCelsium
		{
			get
			{
				double temperature = Weather.Info.Temperature.Current;
				if (Weather.Units == "imperial")
				{
					temperature = (temperature - 32) * 5 / 9;
				}
				if (Weather.Units == "kelvin")
				{
					temperature -= 273.15;
				}
				return ((float)temperature);
			}	
		}
		/// <summary>
		/// Unity stores serialized enum fields by value, so reordering these members changes the
		/// language already picked in scenes.
		/// </summary>
		public enum languages {
			English, Russian, Italian, Spanish, Ukrainian, German, Portuguese, Romanian, Polish, Finnish, Dutch, French, Bulgarian, Swedish, ChineseTraditional, ChineseSimplified, Turkish, Croatian, Catalan
		}
		public enum units {
			Fahrenheit, Celsius, Kelvin
		}
		/// <summary>
		/// Maps the inspector language to the short code passed to Weather. Traditional Chinese
		/// uses "zh_tw", and any value outside the enum falls back to "en".
		/// </summary>
		private string LanguageToString(){
			string s = string.Empty;
			switch (InfoLanguage) {
			case languages.English:
				s = "en";
				break;
			case languages.Russian:
				s = "ru";
				break;
			case languages.Italian:
				s = "it";
				break;
			case languages.Spanish:
				s = "es";
				break;
			case languages.Ukrainian:
				s = "uk";
				break;
			case languages.German:
				s = "de";
				break;
			case languages.Portuguese:
				s = "pt";
				break;
			case languages.Romanian:
				s = "ro";
				break;
			case languages.Polish:
				s = "pl";
				break;
			case languages.Finnish:
				s = "fi";
				break;
			case languages.Dutch:
				s = "nl";
				break;
			case languages.French:
				s = "fr";
				break;
			case languages.Bulgarian:
				s = "bg";
				break;
			case languages.Swedish:
				s = "sv";
				break;
			case languages.ChineseTraditional:
				s = "zh_tw";
				break;
			case languages.ChineseSimplified:
				s = "zh";
				break;
			case languages.Turkish:
				s = "tr";
				break;
			case languages.Croatian:
				s = "hr";
				break;
			case languages.Catalan:
				s = "ca";
				break;
			default:
				s = "en";
				break;
			}

			return s;
		}
		/// <summary>
		/// With gui true it reads the debug panel's units; otherwise it reads the inspector's.
		/// GetTemperatureCelsium compares against these exact strings, so they must stay in step
		/// with it. Unknown values map to "metric".
		/// </summary>
		private string TemperatureToString(bool gui = false){
			string s = string.Empty;

			if(gui){
				switch (GuiTemperatureUnits) {
				case units.Fahrenheit:
					s = "imperial";
					break;
				case units.Celsius:
					s = "metric";
					break;
				case units.Kelvin:
					s = "kelvin";
					break;
				default:
					s = "metric";
					break;
				}
			}else{
				switch (TemperatureUnits) {
				case units.Fahrenheit:
					s = "imperial";
					break;
				case units.Celsius:
					s = "metric";
					break;
				case units.Kelvin:
					s = "kelvin";
					break;
				default:
					s = "metric";
					break;
				}
			}

			return s;
		}
	}
}
