/*
 * Spawns one weather effect prefab at the world origin on start, choosing it by the weather name
 * held by the scene's GameController; without a GameController it falls back to snow.
 */
using Core;
using UnityEngine;

namespace MiniGames
{
	public class WeatherController : MonoBehaviour
	{
		[SerializeField]
		private GameObject sunWeather;
		
		[SerializeField]
		private GameObject cloudlyWeather;
		
		[SerializeField]
		private GameObject snowWeather;
		
		[SerializeField]
		private GameObject rainWeather;
		
		private void Start()
		{
			this.SetWeather();
		}
		
		private void SetWeather()
		{
			GameController gameController = FindObjectOfType<GameController>();
			string path = "Snow";
			if (gameController != null)
			{
				path = gameController.WeatherPath;
			}
			// Names match exactly and case-sensitively; any other value spawns no weather.
			if (path == "Sun")
			{
				Instantiate<GameObject>(this.sunWeather, Vector3.zero, Quaternion.identity);
			}
			if (path == "Cloudly")
			{
				Instantiate<GameObject>(this.cloudlyWeather, Vector3.zero, Quaternion.identity);
			}
			if (path == "Snow")
			{
				Instantiate<GameObject>(this.snowWeather, Vector3.zero, Quaternion.identity);
			}
			if (path == "Rain")
			{
				Instantiate<GameObject>(this.rainWeather, Vector3.zero, Quaternion.identity);
			}
		}
	}
}
