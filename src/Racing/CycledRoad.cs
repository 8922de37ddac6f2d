/*
 * Scrolls the object along y by speed per 60 fps frame, wrapping the offset modulo cycleLength so
 * the road repeats.
 */
using UnityEngine;

namespace Racing
{
	public class CycledRoad : MonoBehaviour
	{
		public float cycleLength;

		public float speed;

		float currentPosition;

		// Update is called once per frame
		void Update()
		{
			currentPosition = (currentPosition + speed * Time.deltaTime * 60) % cycleLength;

			transform.position = new Vector3(
				transform.position.x,
				currentPosition,
				transform.position.z
			);
		}
	}
}
