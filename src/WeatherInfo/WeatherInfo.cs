/*
 * Maps the XML weather document, whose root element is "current", onto plain classes that
 * Weather.GetWeatherData fills with XmlSerializer. Nested elements become child objects, and most
 * values are read from attributes rather than element text. A missing element leaves its field
 * null and a missing attribute leaves the default value, so check for null before following a
 * chain such as City.Sun. XmlSerializer skips elements that these classes do not name.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;


namespace WeatherInfo
{
    [XmlRoot("current")]
    public class Info
      {
        [XmlElement("city")]
        public City City;
        
        [XmlElement("temperature")]
        public Temperature Temperature;
        
        [XmlElement("humidity")]
        public Humidity Humidity;
        
        [XmlElement("pressure")]
        public Pressure Pressure;
        
        [XmlElement("wind")]
        public Wind Wind;
        
        [XmlElement("clouds")]
        public Clouds Clouds;
        
        [XmlElement("weather")]
        public Weather Weather;
        
        [XmlElement("lastupdate")]
        public Lastupdate Lastupdate;
      }

    public class City
      {
        [XmlAttribute("name")]
        public string Name;
        
        [XmlElement("coord")]
        public Coordinates Coordinates;
        
        /// <summary>
        /// Country comes from the element's text, while Name is an attribute of city.
        /// </summary>
        [XmlElement("country")]
        public string Country;
        
        [XmlElement("sun")]
        public Sun Sun;
      }
      
    public class Coordinates
      {
        [XmlAttribute("lat")]
        public double Latitude;
        
        [XmlAttribute("lon")]
        public double Longitude;
      }

    public class Temperature
      {
        /// <summary>
        /// The "value" attribute holds the current reading, in the units that Weather put in the
        /// request.
        /// </summary>
        [XmlAttribute("value")]
        public double Current;
        
        [XmlAttribute("min")]
        public double Min;
        
        [XmlAttribute("max")]
        public double Max;
      }

    public class Humidity
      {
        [XmlAttribute("value")]
        public int Value;
        
        [XmlAttribute("unit")]
        public string Unit;
      }

    public class Pressure
      {
        [XmlAttribute("value")]
        public double Value;
        
        [XmlAttribute("unit")]
        public string Unit;
      }

    public class Wind
      {
        [XmlElement("speed")]
        public Speed Speed;
        
        [XmlElement("direction")]
        public Direction Direction;
      }

    public class Speed
      {
        [XmlAttribute("value")]
        public double Value;
        
        [XmlAttribute("name")]
        public string Name;
      }

    public class Direction
      {
        [XmlAttribute("value")]
        public double Value;
        
        [XmlAttribute("code")]
        public string Code;
        
        [XmlAttribute("name")]
        public string Name;
      }

    public class Clouds
      {
        [XmlAttribute("value")]
        public int Value;
        
        [XmlAttribute("name")]
        public string Name;
      }

    /// <summary>
    /// Inside this namespace, Info.Weather refers to this class, not to the global Weather class
    /// that sends the request.
    /// </summary>
    public class Weather
      {
        [XmlAttribute("value")]
         public string Value;
      }

    public class Sun
      {
        /// <summary>
        /// XmlSerializer parses these from xs:dateTime text.
        /// </summary>
        [XmlAttribute("rise")]
        public DateTime Rise;
        
        [XmlAttribute("set")]
        public DateTime Set;
      }

    public class Lastupdate
      {
        [XmlAttribute("value")]
        public DateTime Value;
      }
}
