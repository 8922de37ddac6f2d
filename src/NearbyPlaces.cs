/*
 * Queries the Google Places nearby-search endpoint around a coordinate and fills the inherited
 * Places list. Refresh clears earlier results, stores the coordinates and starts a coroutine on
 * the supplied MonoBehaviour. The coroutine fills the URL template, waits for the WWW request, and
 * on success hands the text to DeserializePlaces. NearbyPlacesProps holds the state readers poll,
 * and Place holds one result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;

public class NearbyPlaces : NearbyPlacesProps
{
	private bool debugging;
	private UnityEngine.MonoBehaviour monoBehaviour;
	private string apiKey;
	/// <summary>
	/// GeneratePlacesUrl replaces these ##…## tokens by exact text, so the tokens must match its
	/// Replace calls.
	/// </summary>
	private string placesUrl = "https://maps.googleapis.com/maps/api/place/nearbysearch/json?location=##LAT##,##LNG##&radius=##RADIUS##&key=##APIKEY##";
	private int radius;

	public NearbyPlaces(bool debugging, UnityEngine.MonoBehaviour monoBehaviour, string apiKey, int radius){
		Debugging = debugging;
		MonoBehaviour = monoBehaviour;
		ApiKey = apiKey;
		Radius = radius;
	}

	/// <summary>
	/// Reset runs first, so readers see Available false and an empty list while the request is in
	/// flight.
	/// </summary>
	public void Refresh(double latitude, double longitude)
	{
		Reset();
		Latitude = latitude;
		Longitude = longitude;
		MonoBehaviour.StartCoroutine(GetPlacesInfo());
	}
	private IEnumerator GetPlacesInfo(){
		if(Debugging){
			UnityEngine.Debug.Log("#LWI# Getting Nearby Places");
		}
		UnityEngine.WWW www = new UnityEngine.WWW(GeneratePlacesUrl());

		yield return www;

		// On an error or an empty body, Available stays false and Places stays empty after Reset.
		if(www.error == null && www.text != string.Empty){
			PlacesResponse = www.text;
			DeserializePlaces(PlacesResponse);
		}
		else{
			if(Debugging){
				UnityEngine.Debug.LogWarning("#LWI# GetPlacesInfo Error: " + www.error);
			}
		}
	}
	private string GeneratePlacesUrl(){
		string url = PlacesUrl;
		// Invariant culture keeps a decimal point, for example 55.75 rather than 55,75, where a
		// comma would break the query string.
		url = url.Replace("##LAT##", Latitude.ToString(CultureInfo.InvariantCulture));
		url = url.Replace("##LNG##", Longitude.ToString(CultureInfo.InvariantCulture));
		url = url.Replace("##RADIUS##", Radius.ToString());
		url = url.Replace("##APIKEY##", ApiKey);
		return url;
	}
	private void DeserializePlaces(string jsonObj){
		JSONNode json = JSON.Parse(jsonObj);
		// Any status other than "OK" leaves Available false with an empty list.
		if(json["status"].Value != "OK")
			return;
		
		if(Debugging){
			UnityEngine.Debug.Log("#LWI# Successfully pulled Nearby Places");
		}
		foreach(JSONNode jsonPlace in json["results"].Childs)
		{
			Place place = new Place();
			place.Name = jsonPlace["name"];
			place.Vicinity = jsonPlace["vicinity"];
			foreach(JSONNode t in jsonPlace["types"].AsArray)
			{
				place.Types.Add(t);
			}
			place.Latitude = jsonPlace["geometry"]["location"]["lat"].AsDouble;
			place.Longitude = jsonPlace["geometry"]["location"]["lng"].AsDouble;
			// Rating is set only when the field is present, so an unrated place keeps 0.
			if(!string.IsNullOrEmpty(jsonPlace["rating"].Value))
				place.Rating = jsonPlace["rating"].AsFloat;
			place.IconUrl = jsonPlace["icon"].Value;
			// Open is read only when opening_hours has children, so false covers both closed and
			// not reported.
			if(jsonPlace["opening_hours"].Count != 0)
				place.Open = jsonPlace["opening_hours"]["open_now"].AsBool;
		
			Places.Add(place);
		}
		if(Debugging){
			UnityEngine.Debug.Log("#LWI# Full Nearby Places String For Custom Purpose: " + PlacesResponse);
			UnityEngine.Debug.Log("#LWI# Nearby Places is now available");
		}
		// Set after the loop, so a caller polling Available never sees a half-filled list.
		Available = true;
	}
	private void Reset(){
		Available = false;
		PlacesResponse = string.Empty;
		Places = new List<Place>();
	}

	public bool Debugging {
		get {
			return debugging;
		}
		set {
			debugging = value;
		}
	}

	public UnityEngine.MonoBehaviour MonoBehaviour {
		get {
			return monoBehaviour;
		}
		set {
			monoBehaviour = value;
		}
	}

	public string ApiKey {
		get {
			return apiKey;
		}
		set {
			apiKey = value;
		}
	}

	public string PlacesUrl {
		get {
			return placesUrl;
		}
		set {
			placesUrl = value;
		}
	}

	public int Radius {
		get {
			return radius;
		}
		set {
			radius = value;
		}
	}
}
/// <summary>
/// Base state for NearbyPlaces. Places starts as an empty list, so it is never null before the
/// first Refresh.
/// </summary>
public class NearbyPlacesProps
{
	private bool available;
	private double latitude;
	private double longitude;
	private string placesResponse;
	private List<Place> places = new List<Place>();

	#region Accessors
	public bool Available {
		get {
			return available;
		}
		set {
			available = value;
		}
	}

	public double Latitude {
		get {
			return latitude;
		}
		set {
			latitude = value;
		}
	}

	public double Longitude {
		get {
			return longitude;
		}
		set {
			longitude = value;
		}
	}

	public string PlacesResponse {
		get {
			return placesResponse;
		}
		set {
			placesResponse = value;
		}
	}

	public List<Place> Places {
		get {
			return places;
		}
		set {
			places = value;
		}
	}
	#endregion
}
public class Place{
	private string name;
	private string vicinity;
	private List<string> types = new List<string>();

	private string address;
	private double latitude;
	private double longitude;
	private float rating;
	private string iconUrl;
	private bool open;
	private int priceLevel;

	#region Accessors
	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}

	public string Vicinity {
		get {
			return vicinity;
		}
		set {
			vicinity = value;
		}
	}
	/// <summary>
	/// Read-only property that returns Vicinity.
	/// </summary>
	public string Address {
		get {
			return Vicinity;
		}
	}

	public List<string> Types {
		get {
			return types;
		}
		set {
			types = value;
		}
	}

	public double Latitude {
		get {
			return latitude;
		}
		set {
			latitude = value;
		}
	}

	public double Longitude {
		get {
			return longitude;
		}
		set {
			longitude = value;
		}
	}

	public float Rating {
		get {
			return rating;
		}
		set {
			rating = value;
		}
	}

	public string IconUrl {
		get {
			return iconUrl;
		}
		set {
			iconUrl = value;
		}
	}

	public bool Open {
		get {
			return open;
		}
		set {
			open = value;
		}
	}

	public int PriceLevel {
		get {
			return priceLevel;
		}
		set {
			priceLevel = value;
		}
	}
	#endregion
}
