/*
 * Holds the request state that Weather shares with its callers. Refresh clears Available and Info
 * and stores the coordinates. A successful response sets Info before it turns Available on, so
 * when Available is true, Info is filled.
 */
using System.Xml.Serialization;
using UnityEngine;


public class WeatherProps
{
		private bool _available;
		private double _latitude;
		private double _longitude;
		private WeatherInfo.Info _info;
		
		//Getter and Setter
		public bool Available 
		{
		    get
		    {
		        return _available;
		    }
		    set
		    {
		        _available = value;
		    }
		}
		
		public double Latitude 
		{
		    get
		    {
		        return _latitude;
		    }
		    set
		    {
		        _latitude = value;
		    }
		}
		
		public double Longitude 
		{
		    get
		    {
		        return _longitude;
		    }
		    set
		    {
		        _longitude = value;
		    }
		}
		
		public WeatherInfo.Info Info 
		{
		    get
		    {
		        return _info;
		    }
		    set
		    {
		        _info = value;
		    }
		}
}
