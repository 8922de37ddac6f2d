using Core;
using MiniGames;
using UnityEngine;
using Xunit;

public class LocationTests
{
    // The start scene's GameController object; its Location gets the keys and flags a test varies before it starts.
    static Location Place(string key, bool getAll)
    {
        Location location = null;
        Engine.Build(() => location = StartScene.GameObjects().GetComponent<Location>());
        Engine.Set(location, "googleApiKey", key);
        Engine.Set(location, "openWeatherMapApiKey", key);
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
        Device(0.5f, -7.5f);
        Location location = Place("key", false);
        GameController game = location.GetComponent<GameController>();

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
        Location location = Place("key", true);
        GameController game = location.GetComponent<GameController>();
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
        Device(0.5f, -7.5f);
        Location location = Place(string.Empty, false);
        GameController game = location.GetComponent<GameController>();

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
        Assert.NotNull(GameObject.Find("Rain(Clone)"));
        Assert.Null(GameObject.Find("Snow(Clone)"));

        World.Fresh();
        Spawner();
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Snow(Clone)"));
    }

    static void Spawner()
    {
        var weather = World.Make<WeatherController>("Weather");
        foreach (string name in new[] { "Sun", "Cloudly", "Snow", "Rain" })
            Engine.Set(weather, name.ToLower() + "Weather", Engine.Asset("Weather/" + name));
    }
}
