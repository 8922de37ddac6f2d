/*
 * Finds the device's coordinate and passes it on to the optional extensions. After construction
 * nothing runs until SetExtensions stores the extension objects and calls Refresh. Refresh starts
 * a coroutine that tries the Unity location service first. It switches to an ipinfo.io lookup when
 * location is disabled, has failed, or is still initializing after the timeout. Once a coordinate
 * is known, every extension whose Get flag is true is refreshed with it. Refresh(latitude,
 * longitude) skips the location step entirely. An extension whose flag is true must be set, or its
 * Refresh call throws a NullReferenceException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;
using UnityEngine;

public class Localize
{
    private bool debugging;
    private MonoBehaviour monoBehaviour;
    private string token;
    private bool getGeoInfo;
    private bool getPlaces;
    private bool getElevation;
    private bool getWeather;
    private string ip;
    private double latitude;
    private double longitude;
    private bool available;
    private LocationService locationService;
    private LocationInfo locationInfo;
    private GeoInfo geoInfo;
    private NearbyPlaces nearbyPlaces;
    private Elevation elevation;
    private Weather weather;

    /// <summary>
    /// Counts one-second polls while the location service initializes rather than giving an exact
    /// duration; see the loop in StartGPS.
    /// </summary>
    private float timeout = 10;

    /// <summary>
    /// GenerateIpUrl replaces ##TOKEN## with Token.
    /// </summary>
    private string ipUrl = "http://ipinfo.io/geo?token=##TOKEN##";

    public Localize(bool debugging, MonoBehaviour monoBehaviour, string token, float timeout, bool getGeoInfo,
        bool getPlaces, bool getElevation, bool getWeather)
    {
        Debugging = debugging;
        MonoBehaviour = monoBehaviour;
        Token = token;
        Timeout = timeout;
        GetGeoInfo = getGeoInfo;
        GetPlaces = getPlaces;
        GetElevation = getElevation;
        GetWeather = getWeather;
    }

    /// <summary>
    /// Must run before either Refresh, since both use these extension objects.
    /// </summary>
    public void SetExtensions(GeoInfo geoInfo, NearbyPlaces nearbyPlaces, Elevation elevation, Weather weather)
    {
        GeoInfo = geoInfo;
        NearbyPlaces = nearbyPlaces;
        Elevation = elevation;
        Weather = weather;
        Refresh();
    }

    public void Refresh()
    {
        Available = false;

        MonoBehaviour.StartCoroutine(StartGPS());
    }

    /// <summary>
    /// Uses the given coordinate directly and leaves this object's Latitude, Longitude and
    /// Available unchanged.
    /// </summary>
    public void Refresh(double latitude, double longitude)
    {
        if (GetGeoInfo)
        {
            GeoInfo.Available = false;
            GeoInfo.Refresh(latitude, longitude);
        }

        if (GetPlaces)
        {
            NearbyPlaces.Available = false;
            NearbyPlaces.Refresh(latitude, longitude);
        }

        if (GetElevation)
        {
            Elevation.Available = false;
            Elevation.Refresh(latitude, longitude);
        }

        if (GetWeather)
        {
            Weather.Available = false;
            Weather.Refresh(latitude, longitude);
        }
    }

    private IEnumerator StartGPS()
    {
        if (Debugging)
            Debug.Log("#LWI# Getting info from GPS Service");

        LocationService = Input.location;

        if (!LocationService.isEnabledByUser)
        {
            if (Debugging)
                Debug.Log("#LWI# GPS is disabled by the user");

            // The IP lookup runs as its own coroutine and this one ends, so one call never
            // refreshes the extensions from both paths.
            MonoBehaviour.StartCoroutine(
                StartIP()); //if the gps is disabled by the user, let's just try getting the lat and lng from the ip.

            yield break;
        }

        if (Debugging)
            Debug.Log("#LWI# Initializing GPS Service");

        LocationService.Start();

        // The counter drops by one after each one-second wait, so a Timeout of 10 allows up to ten
        // polls and a Timeout of 2.5 allows three (at 2.5, 1.5 and 0.5). The loop also exits as
        // soon as the status leaves Initializing.
        for (float maxWait = Timeout;
            maxWait > 0 && LocationService.status == LocationServiceStatus.Initializing;
            maxWait--)
            yield return new WaitForSeconds(1);

        // Initializing is included so that a service still not ready after the wait also falls
        // back to the IP lookup.
        if (LocationService.status == LocationServiceStatus.Failed ||
            LocationService.status == LocationServiceStatus.Initializing ||
            LocationService.status == LocationServiceStatus.Stopped)
        {
            if (Debugging)
                Debug.Log("#LWI# GPS Service couldn't start");
            MonoBehaviour.StartCoroutine(
                StartIP()); //if the gps can't get the lat and lng, let's just try getting them from the ip.
            yield break;
        }

        // lastData is read once, so this gives a single fix, not continuous tracking.
        LocationInfo = LocationService.lastData;

        Latitude = LocationInfo.latitude;
        Longitude = LocationInfo.longitude;

        // A reading of exactly zero on either axis counts as no fix: no extension is refreshed and
        // no IP lookup starts.
        if (Latitude != 0 && Longitude != 0)
        {
            Available = true;
            if (GetGeoInfo)
                GeoInfo.Refresh(Latitude, Longitude);

            if (GetPlaces)
                NearbyPlaces.Refresh(Latitude, Longitude);

            if (GetElevation)
                Elevation.Refresh(Latitude, Longitude);

            if (GetWeather)
                Weather.Refresh(Latitude, Longitude);
        }
    }

    private IEnumerator StartIP()
    {
        if (Debugging)
            Debug.Log("#LWI# Getting IP");

        var www = new WWW(GenerateIpUrl());

        yield return www;

        // On a network error or an empty body nothing changes and no extension is refreshed.
        if (www.error == null && www.text != string.Empty)
        {
            var root = JSONNode.Parse(www.text);

            Ip = root["ip"];

            // When this check finds loc null, the coordinate keeps its earlier value and no
            // extension is refreshed; Ip has already been stored just above.
            if (root["loc"] == null)
            {
                if (Debugging)
                    Debug.Log("#LWI# Ipinfo wans't able to get Latitude and Longitude from current IP");

                yield break;
            }

            // loc is a "latitude,longitude" string, so "48.85,2.35" splits into 48.85 and 2.35.
            // InvariantCulture makes the dot parse as a decimal point on any device culture.
            var latLong = root["loc"].Value.Split(',');

            Latitude = double.Parse(latLong[0], CultureInfo.InvariantCulture);
            Longitude = double.Parse(latLong[1], CultureInfo.InvariantCulture);
            Available = true;

            if (Debugging)
                Debug.Log("#LWI# IP: " + Ip);

            if (GetGeoInfo)
                GeoInfo.Refresh(Latitude, Longitude);

            if (GetPlaces)
                NearbyPlaces.Refresh(Latitude, Longitude);

            if (GetElevation)
                Elevation.Refresh(Latitude, Longitude);

            if (GetWeather)
                Weather.Refresh(Latitude, Longitude);
        }
    }

    private string GenerateIpUrl()
    {
        var url = IpUrl;
        url = url.Replace("##TOKEN##", Token);
        return url;
    }

    public bool Debugging
    {
        get { return debugging; }
        set { debugging = value; }
    }

    public MonoBehaviour MonoBehaviour
    {
        get { return monoBehaviour; }
        set { monoBehaviour = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }

    public float Timeout
    {
        get { return timeout; }
        set { timeout = value; }
    }

    public bool GetGeoInfo
    {
        get { return getGeoInfo; }
        set { getGeoInfo = value; }
    }

    public bool GetPlaces
    {
        get { return getPlaces; }
        set { getPlaces = value; }
    }

    public bool GetElevation
    {
        get { return getElevation; }
        set { getElevation = value; }
    }

    public bool GetWeather
    {
        get { return getWeather; }
        set { getWeather = value; }
    }

    public string Ip
    {
        get { return ip; }
        set { ip = value; }
    }

    public double Latitude
    {
        get { return latitude; }
        set { latitude = value; }
    }

    public double Longitude
    {
        get { return longitude; }
        set { longitude = value; }
    }

    public bool Available
    {
        get { return available; }
        set { available = value; }
    }

    public LocationService LocationService
    {
        get { return locationService; }
        private set { locationService = value; }
    }

    public LocationInfo LocationInfo
    {
        get { return locationInfo; }
        private set { locationInfo = value; }
    }

    public string IpUrl
    {
        get { return ipUrl; }
        set { ipUrl = value; }
    }

    public GeoInfo GeoInfo
    {
        get { return geoInfo; }
        set { geoInfo = value; }
    }

    public NearbyPlaces NearbyPlaces
    {
        get { return nearbyPlaces; }
        set { nearbyPlaces = value; }
    }

    public Elevation Elevation
    {
        get { return elevation; }
        set { elevation = value; }
    }

    public Weather Weather
    {
        get { return weather; }
        set { weather = value; }
    }
}
