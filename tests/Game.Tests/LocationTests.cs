using Core;
using MiniGames;
using UnityEngine;
using Xunit;

public class LocationTests
{
    // The Location object as the rooms scene holds it: Location and GPS beside the GameController.
    static Location Place(GameController game, string key, bool getAll)
    {
        var location = game.gameObject.AddComponent<Location>();
        game.gameObject.AddComponent<GPS>();
        Engine.Set(location, "googleApiKey", key);
        Engine.Set(location, "openWeatherMapApiKey", key);
        Engine.Set(location, "infoLanguage", Location.languages.Russian);
        foreach (string flag in new[] { "getGeoInfo", "getNearbyPlaces", "getElevation", "getWeather" })
            Engine.Set(location, flag, getAll);
        return location;
    }

    static void Device(float latitude, float longitude)
    {
        Input.location.isEnabledByUser = true;
        Input.location.lastData = new LocationInfo { latitude = latitude, longitude = longitude };
    }

    static bool AllAvailable(Location l)
    {
        return l.Weather.Available && l.GeoInfo.Available && l.Elevation.Available && l.NearbyPlaces.Available;
    }

    // L1 from the device: GPS reads the fix, OnceGetWeather asks every service, the weather sets the game's backdrop.
    [Fact]
    public void DeviceFixGivesWeatherCityAndSunHours()
    {
        World.Fresh();
        GameController game = World.Keepers();
        Device(0.5f, -7.5f);
        Location location = Place(game, "key", false);

        Assert.True(Engine.FramesUntil(() => game.City != string.Empty && AllAvailable(location), 200));
        Assert.Equal("ясно", location.CurrentWeather);
        Assert.Equal("Sun", game.WeatherPath);
        Assert.Equal("Sun", PlayerPrefs.GetString("LastWeather"));
        Assert.Equal("Town 0N 7W", game.City);
        Assert.Equal(6, PlayerPrefs.GetInt("SunRiseHour"));
        Assert.Equal(18, game.SunSetHour);
        Assert.Equal("Town 0N 7W", location.GeoInfo.Locality);
        Assert.Equal(4, location.NearbyPlaces.Places.Count);
    }

    // L1 from the IP lookup when the device's location is off; then Refresh and the debug panel's custom reload.
    [Fact]
    public void IpLookupThenRefreshAndPanelReload()
    {
        World.Fresh();
        GameController game = World.Keepers();
        Location location = Place(game, "key", true);
        location.Debugging = true;

        Assert.True(Engine.FramesUntil(() => game.City != string.Empty && AllAvailable(location), 200));
        Assert.Equal("127.0.0.1", location.Localize.Ip);
        Assert.Equal(-33.95, location.Localize.Latitude);
        Assert.Equal("Town 33S 6W", game.City);
        Assert.Equal("Cloudly", PlayerPrefs.GetString("LastWeather"));

        Device(0.5f, -7.5f);
        location.Refresh();
        Assert.True(Engine.FramesUntil(() => location.GeoInfo.Available, 50));
        Assert.Equal(0.5, location.Localize.Latitude);
        Assert.Equal("Town 0N 7W", location.GeoInfo.Locality);

        location.Latitude = "-60";
        location.Longitude = "10";
        GUILayout.Press = "Reload Everything From Custom Lat and Lng";
        Engine.Call(location, "OnGUI");
        Assert.True(Engine.FramesUntil(() => AllAvailable(location), 50));
        Assert.Equal("Town 60S 10E", location.Weather.Info.City.Name);
        Engine.Call(location, "OnGUI");
    }

    // L1 without keys: every service refuses, the weather stays unknown and nothing is saved.
    [Fact]
    public void WithoutKeysTheServicesRefuse()
    {
        World.Fresh();
        GameController game = World.Keepers();
        Device(0.5f, -7.5f);
        Location location = Place(game, string.Empty, false);

        Engine.Frame(100);
        Assert.Contains("REQUEST_DENIED", location.GeoInfo.GeoResponse);
        Assert.False(location.GeoInfo.Available || location.Weather.Available || location.Elevation.Available);
        Assert.Empty(location.NearbyPlaces.Places);
        Assert.Equal("unknown", location.CurrentWeather);
        Assert.Equal(string.Empty, game.City);
        Assert.False(PlayerPrefs.HasKey("LastWeather"));
    }

    // L2: the backdrop of the game's weather; snow when there is no GameController.
    [Fact]
    public void WeatherControllerSpawnsTheCurrentWeather()
    {
        World.Fresh();
        GameController game = World.Keepers();
        game.WeatherPath = "Rain";
        Spawner();
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Rain"));
        Assert.Null(GameObject.Find("Snow"));

        World.Fresh();
        Spawner();
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Snow"));
    }

    static void Spawner()
    {
        var weather = World.Make<WeatherController>("Weather");
        foreach (string name in new[] { "Sun", "Cloudly", "Snow", "Rain" })
            Engine.Set(weather, name.ToLower() + "Weather", Engine.Asset("Weather/" + name));
    }
}
