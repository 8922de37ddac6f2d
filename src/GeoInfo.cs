/*
 * Turns a coordinate into a street address through the Google Maps Geocoding API and fills the
 * address fields inherited from GeoProps. Refresh resets every field to empty, stores the
 * coordinate and starts a coroutine on the host MonoBehaviour. When the download succeeds, the raw
 * JSON is kept in GeoResponse and parsed. Parsing picks one result and copies its formatted
 * address. It then maps each address component, by its type, onto country, locality, sublocality,
 * postal code, street, street number and state, and only after that sets Available.
 */
using System;
using System.Collections;
using System.Globalization;
using SimpleJSON;
using UnityEngine;

public class GeoInfo : GeoProps
{
    private bool debugging;
    private MonoBehaviour monoBehaviour;
    private string apiKey;

    /// <summary>
    /// GenerateGeoUrl replaces ##LAT##, ##LNG## and ##APIKEY##, so any URL set through GeoUrl must
    /// keep those placeholders to carry the coordinate and key.
    /// </summary>
    private string geoUrl = "https://maps.googleapis.com/maps/api/geocode/json?latlng=##LAT##,##LNG##&language=en-us&" +
                            "result_type=street_address&key=##APIKEY##";

    public GeoInfo(bool debugging, MonoBehaviour monoBehaviour, string apiKey)
    {
        Debugging = debugging;
        MonoBehaviour = monoBehaviour;
        ApiKey = apiKey;
    }

    /// <summary>
    /// Repeated calls each start their own coroutine, and the reply that finishes last overwrites
    /// the fields.
    /// </summary>
    public void Refresh(double latitude, double longitude)
    {
        Reset();

        Latitude = latitude;
        Longitude = longitude;

        MonoBehaviour.StartCoroutine(GetGEO());
    }

    private IEnumerator GetGEO()
    {
        if (Debugging)
            Debug.Log("#LWI# Getting Location Info");

        var www = new WWW(GenerateGeoUrl());

        yield return www;

        if (www.error == null && www.text != string.Empty)
        {
            GeoResponse = www.text;
            DeserializeGEO(GeoResponse);
        }
    }

    private string GenerateGeoUrl()
    {
        var url = GeoUrl;
        url = url.Replace("##LAT##", Latitude.ToString(CultureInfo.InvariantCulture));
        url = url.Replace("##LNG##", Longitude.ToString(CultureInfo.InvariantCulture));
        url = url.Replace("##APIKEY##", ApiKey);
        return url;
    }

    private void DeserializeGEO(string jsonObj)
    {
        var root = JSONNode.Parse(jsonObj);

        // Any status other than OK returns early, leaving every field empty and Available false.
        if (root["status"].Value != "OK")
            return;

        Debug.Log(root["status"].Value);

        if (Debugging)
            Debug.Log("#LWI# Successfully pulled Location Info");

        JSONNode addressResult = null;


        //let's pull the street_address
        foreach (JSONNode rootRlt in root["results"].Childs)
        {
            // The loop keeps overwriting its choice, so when several results are typed
            // street_address the last of them wins.
            foreach (JSONNode child in rootRlt["types"].AsArray)
            {
                if (child.Value == "street_address")
                    addressResult = rootRlt;
            }
        }

        //in case there are no result - for whatever reasons - get the first one
        if (addressResult == null)
            addressResult = root["results"][0];

        FullAddress = addressResult["formatted_address"];

        //extract each address componnent and scraped the geo info
        foreach (JSONNode rltAddComp in addressResult["address_components"].Childs)
        {
            // One component can carry several types, such as locality together with political.
            // Each type is checked, and a later component with the same type overwrites an earlier
            // one.
            foreach (JSONData child in rltAddComp["types"].AsArray)
            {
                // Types without a case here are ignored, so fields that no component matches keep
                // the empty string set by Reset.
                switch (child.Value)
                {
                    case "country":
                        Country = rltAddComp["long_name"];
                        CountryShort = rltAddComp["short_name"];
                        break;

                    case "locality":
                        Locality = rltAddComp["long_name"];
                        LocalityShort = rltAddComp["short_name"];
                        break;

                    case "sublocality":
                        SubLocality = rltAddComp["long_name"];
                        SubLocalityShort = rltAddComp["short_name"];
                        break;

                    case "postal_code":
                        PostalCode = rltAddComp["long_name"];
                        break;

                    case "route":
                        Street = rltAddComp["long_name"];
                        StreetShort = rltAddComp["short_name"];
                        break;

                    case "street_number":
                        StreetNumber = rltAddComp["long_name"];
                        break;

                    case "administrative_area_level_1":
                        State = rltAddComp["long_name"];
                        StateShort = rltAddComp["short_name"];
                        break;
                }
            }
        }

        if (Debugging)
            Debug.Log("#LWI# Full Geo String For Custom Purpose: " + GeoResponse);

        if (Debugging)
            Debug.Log("#LWI# Location Info is now available");

        Available = true;
    }

    /// <summary>
    /// Clearing every field means a value missing from the new reply reads as empty instead of
    /// keeping the previous location's value.
    /// </summary>
    private void Reset()
    {
        Available = false;

        GeoResponse = string.Empty;
        FullAddress = string.Empty;
        Country = string.Empty;
        CountryShort = string.Empty;
        Locality = string.Empty;
        LocalityShort = string.Empty;
        SubLocality = string.Empty;
        SubLocalityShort = string.Empty;
        PostalCode = string.Empty;
        Street = string.Empty;
        StreetShort = string.Empty;
        StreetNumber = string.Empty;
        State = string.Empty;
        StateShort = string.Empty;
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

    public string GeoUrl
    {
        get { return geoUrl; }
        set { geoUrl = value; }
    }
}
