using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Weather : WeatherProps
{
		//MonoBehaviour
		private bool _debugging;
		private MonoBehaviour _monoBehaviour;
		
		//WeatherAPI
		private string _apiKey;
		private string _language;
		private string _units;
		private string _weatherUrl = "http://api.openweathermap.org/data/2.5/weather?lat=##LAT##&lon=##LNG##&mode=xml&lang=##LANGUAGE##&units=##UNITS##&appid=##APIKEY##";
		
		//Constructor
		public Weather (bool debugging, MonoBehaviour monoBehaviour, string apiKey, string language, string units)
		{
		  Debugging = debugging;
		  MonoBehaviour = monoBehaviour;
		  ApiKey = apiKey;
		  Language = language;
		  Units = units;
		}
		
		//Public Methodes
		
		//Refresh the Weather Information
		public void Refresh (double latitude, double longitude)
		{
		  Reset();
		  Latitude = latitude;
		  Longitude = longitude;
		  MonoBehaviour.StartCoroutine(GetWeatherData());
		}
		
		//Refresh the Weather Information
		private IEnumerator GetWeatherData ()
		{
		  //Request Weather Informations from OpenWeatherMap API
		  WWW www = new WWW (GetWeatherUrl());
		  yield return www;
		  
		  //Check if there is any issue during the loading
		  if (www.error == null && www.text != string.Empty)
		  {
		    //Create a new XmlSerializer with the type of WeatherInfo.Info as a parameter
		    XmlSerializer xs = new XmlSerializer(typeof(WeatherInfo.Info));
		    
		    //Create a reader to read the resultString
		    using (TextReader reader = new StringReader(www.text))
		    {
		      //Deserilice the xml to our structur
		      Info = (WeatherInfo.Info)xs.Deserialize(reader);
		    }  
		    
		    //Log Message for the succesfull Request
		    Debug.Log("#LWI# The Weather Info is now available");
		    
		    //Info is available now
		    Available = true;
		  }
		  
		  //Error Handling
		  else
		  {
		    Debug.Log("#LWI# Something went wrong when trying to get the Weather Info");
		    Debug.Log("#LWI# GetWeatherData Error: " + www.error);
		  }
		}
		
		//Private Methodes
		
		//Generates the URL
		private string GetWeatherUrl()
		{
		  //Generate URL with Informations
		  
		  string url = WeatherUrl;
		  url = url.Replace("##LAT##", Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
		  url = url.Replace("##LNG##", Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
		  url = url.Replace("##LANGUAGE##", Language);
		  url = url.Replace("##UNITS##", Units);
		  url = url.Replace("##APIKEY##", ApiKey);
		  
		  return url;
		}
		
		//Reset all Values
		void Reset()
		{
		  Available = false;
		  Info = null;
		}
		
		public bool Debugging 
		{
		    get
		    {
		        return _debugging;
		    }
		    set
		    {
		        _debugging = value;
		    }
		}
		
		public MonoBehaviour MonoBehaviour 
		{
		    get
		    {
		        return _monoBehaviour;
		    }
		    set
		    {
		        _monoBehaviour = value;
		    }
		}
		
		public string ApiKey 
		{
		    get
		    {
		        return _apiKey;
		    }
		    set
		    {
		        _apiKey = value;
		    }
		}
		
		public string Language 
		{
		    get
		    {
		        return _language;
		    }
		    set
		    {
		        _language = value;
		    }
		}
		
		public string Units 
		{
		    get
		    {
		        return _units;
		    }
		    set
		    {
		        _units = value;
		    }
		}
		
		public string WeatherUrl 
		{
		    get
		    {
		        return _weatherUrl;
		    }
		    set
		    {
		        _weatherUrl = value;
		    }
		}
}
