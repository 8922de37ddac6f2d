/*
 * Looks up the ground elevation for a coordinate from the Google Maps Elevation API and stores it
 * on the ElevationProps base. Refresh clears the old values, records the coordinate and starts a
 * coroutine on the host MonoBehaviour that downloads the reply. Only a successful, non-empty reply
 * whose status is OK fills Elevation and Resolution and sets Available.
 */
using System;
using System.Collections;
using System.Globalization;
using SimpleJSON;
using UnityEngine;

public class Elevation : ElevationProps
{
    private bool debugging;
    private MonoBehaviour monoBehaviour;
    private string apiKey;

    private string elevationUrl = "https://maps.googleapis.com/maps/api/elevation/json?" +
                                  "locations=##LAT##,##LNG##&key=##APIKEY##";

    public Elevation(bool debugging, MonoBehaviour monoBehaviour, string apiKey)
    {
        Debugging = debugging;
        MonoBehaviour = monoBehaviour;
        ApiKey = apiKey;
    }

    /// <summary>
    /// Each call starts an independent coroutine. If it is called again before the last reply
    /// arrives, whichever reply finishes last writes the values.
    /// </summary>
    public void Refresh(double latitude, double longitude)
    {
        Reset();

        Latitude = latitude;
        Longitude = longitude;

        MonoBehaviour.StartCoroutine(GetElevation());
    }

    private IEnumerator GetElevation()
    {
        if (Debugging)
            Debug.Log("#LWI# Getting Elevation");

        var www = new WWW(GenerateElevationUrl());

        yield return www;

        // A network error or an empty body leaves the cleared state in place, with Available false
        // and both values at zero.
        if (www.error == null && www.text != string.Empty)
        {
            ElevationResponse = www.text;
            DeserializeElevation(ElevationResponse);
        }
    }

    private string GenerateElevationUrl()
    {
        var url = ElevationUrl;
        // InvariantCulture keeps a decimal point, so 47.5 is sent as 47.5 rather than 47,5 on a
        // device whose culture uses a decimal comma.
        url = url.Replace("##LAT##", Latitude.ToString(CultureInfo.InvariantCulture));
        url = url.Replace("##LNG##", Longitude.ToString(CultureInfo.InvariantCulture));
        url = url.Replace("##APIKEY##", ApiKey);
        return url;
    }

    private void DeserializeElevation(string jsonObj)
    {
        var root = JSONNode.Parse(jsonObj);

        // Any status other than OK returns here, so Available stays false.
        if (root["status"].Value != "OK")
            return;

        if (Debugging)
            Debug.Log("#LWI# Successfully pulled Elevation");

        // Only the first result is read, because the URL asks for a single location.
        var eResult = root["results"][0];

        this.Elevation = eResult["elevation"].AsDouble;
        Resolution = eResult["resolution"].AsDouble;

        if (Debugging)
            Debug.Log("#LWI# Elevation is now available");

        Available = true;
    }

    private void Reset()
    {
        Available = false;
        ElevationResponse = string.Empty;
        this.Elevation = 0;
        Resolution = 0;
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

    public string ApiKey
    {
        get { return apiKey; }
        set { apiKey = value; }
    }

    public string ElevationUrl
    {
        get { return elevationUrl; }
        set { elevationUrl = value; }
    }
}
