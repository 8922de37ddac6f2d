/*
 * Reads the device's coordinate once from the location service on start. Location waits for
 * IsDone before it asks the services; the debug panel shows Text and GpsType.
 */
using System.Collections;
using UnityEngine;

namespace Core
{
	public class GPS : MonoBehaviour
	{
		[SerializeField] [Tooltip("Seconds to wait while the location service initializes")] private float timeout = 20f;

		public float Latitude;
		public float Longitude;
		public bool IsDone;
		public string Text = string.Empty;
		// The status the location service ended in.
		public LocationServiceStatus GpsType = LocationServiceStatus.Stopped;

		private IEnumerator Start()
		{
			LocationService service = Input.location;
			if (!service.isEnabledByUser)
			{
				Text = "GPS is disabled by the user";
				yield break;
			}

			service.Start();
			for (float wait = timeout; wait > 0 && service.status == LocationServiceStatus.Initializing; wait--)
				yield return new WaitForSeconds(1);

			GpsType = service.status;
			if (GpsType != LocationServiceStatus.Running)
			{
				Text = "GPS couldn't start: " + GpsType;
				yield break;
			}

			Latitude = service.lastData.latitude;
			Longitude = service.lastData.longitude;
			Text = Latitude + ", " + Longitude;
			IsDone = true;
		}
	}
}
