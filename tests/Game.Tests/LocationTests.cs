using Core;
using MiniGames;
using UnityEngine;
using Xunit;

public class LocationTests
{
    // The start scene's GameController object; its Location gets the flags a test varies before it starts.
    static Location Place(bool getAll)
    {
        Location location = null;
        Engine.Build(() => location = StartScene.GameObjects().GetComponent<Location>());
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
        Location location = Place(false);
        GameController game = location.GetComponent<GameController>();

        Assert.True(Engine.FramesUntil(() => game.City != string.Empty && AllAvailable(location), 200));
        // what the game made of the replies: the weather read and its backdrop, kept for the next start; her city
        // and sun hours from the weather, the same town as the address of the fix
        Assert.Equal(location.Weather.Info.Weather.Value, location.CurrentWeather);
        Assert.Equal(("Sun", "Sun"), (game.WeatherPath, PlayerPrefs.GetString("LastWeather")));
        Assert.Equal(location.GeoInfo.Locality, game.City);
        Assert.Equal(location.Weather.Info.City.Sun.Rise.Hour, PlayerPrefs.GetInt("SunRiseHour"));
        Assert.Equal(location.Weather.Info.City.Sun.Set.Hour, game.SunSetHour);
        Assert.NotEmpty(location.NearbyPlaces.Places);
    }

    // L1 at a cold fix: a clear sky below 0 C gives the snow backdrop, in whichever units the weather is asked.
    [Theory]
    [InlineData(Location.units.Celsius)]
    [InlineData(Location.units.Fahrenheit)]
    [InlineData(Location.units.Kelvin)]
    public void ClearSkyBelowFreezingGivesSnow(Location.units units)
    {
        World.Fresh();
        Device(60, -135);
        Location location = Place(false);
        Engine.Set(location, "temperatureUnits", units);
        GameController game = location.GetComponent<GameController>();

        Assert.True(Engine.FramesUntil(() => game.City != string.Empty, 200));
        Assert.Equal(("ясно", "Snow"), (location.CurrentWeather, game.WeatherPath));
        Assert.Equal(-1, location.GetTemperatureCelsium, 1);
    }

    // L1 without the maps key: Start warns and stops, and the frames after it run on without the services.
    [Fact]
    public void MissingKeyLeavesTheServicesOff()
    {
        World.Fresh();
        Device(0.5f, -7.5f);
        Location location = Place(true);
        Engine.Set(location, "googleApiKey", "");

        Engine.Frame(100);
        Assert.Null(location.Weather);
    }

    // L1 from the IP lookup when the device's location is off; then Refresh and the debug panel's custom reload.
    [Fact]
    public void IpLookupThenRefreshAndPanelReload()
    {
        World.Fresh();
        Location location = Place(true);
        GameController game = location.GetComponent<GameController>();
        location.Debugging = true;

        Assert.True(Engine.FramesUntil(() => game.City != string.Empty && AllAvailable(location), 200));
        Assert.Equal("127.0.0.1", location.Localize.Ip);
        Assert.Equal(location.GeoInfo.Locality, game.City);
        Assert.Equal(game.WeatherPath, PlayerPrefs.GetString("LastWeather"));

        Device(0.5f, -7.5f);
        location.Refresh();
        Assert.True(Engine.FramesUntil(() => location.GeoInfo.Available, 50));
        Assert.Equal(0.5, location.Localize.Latitude);
        string town = location.GeoInfo.Locality;
        Assert.NotEqual(game.City, town);

        location.Latitude = "-60";
        location.Longitude = "10";
        GUILayout.Press = "Reload Everything From Custom Lat and Lng";
        Engine.Call(location, "OnGUI");
        Assert.True(Engine.FramesUntil(() => AllAvailable(location), 50));
        Assert.Equal(location.GeoInfo.Locality, location.Weather.Info.City.Name);
        Assert.NotEqual(town, location.GeoInfo.Locality);
        Engine.Call(location, "OnGUI");

        // a typed latitude that is no number reloads from 0, as an empty field does
        location.Latitude = "north";
        GUILayout.Press = "Reload Everything From Custom Lat and Lng";
        Engine.Call(location, "OnGUI");
        Assert.Equal("0", location.Latitude);
        Assert.True(Engine.FramesUntil(() => AllAvailable(location), 50));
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
