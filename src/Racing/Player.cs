/*
 * Racing car. Each frame it reads swipes to step through playerSpeeds and lanes, each clamped to
 * its list, and eases toward the chosen lane. Hitting a Vehicle or entering a Coin trigger raises
 * the matching action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Racing
{
	public class Player : MonoBehaviour
	{
		public Action carCollision;
		public Action<Coin> coinPickup;

		public Swipe swipe;
		public List<Transform> lines;
		public List<float> playerSpeeds;

		int currentLine = 1;

		int currentSpeedIndex;
		Quaternion initialRotation;

		public float Speed { get { return playerSpeeds[currentSpeedIndex]; } }

		// Use this for initialization
		void Start()
		{
			initialRotation = transform.rotation;
		}

		void Update()
		{
			UpdateInput();
		}

		/// <summary>
		/// Zeroes the Rigidbody's motion and restores the start rotation, leaving the position as
		/// it is.
		/// </summary>
		public void Restore()
		{
			var rb = GetComponent<Rigidbody>();
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
			transform.rotation = initialRotation;
		}

		void OnCollisionEnter(Collision collision)
		{
			var obstacle = collision.collider.GetComponent<Vehicle>();
			if (obstacle != null) carCollision?.Invoke();
		}

		void OnTriggerEnter(Collider other)
		{
			var coin = other.GetComponent<Coin>();
			if (coin != null) coinPickup?.Invoke(coin);
		}

		void UpdateInput()
		{
			#region Speed

			if (swipe.SwipeUp) currentSpeedIndex++;
			if (swipe.SwipeDown) currentSpeedIndex--;

			currentSpeedIndex = Mathf.Clamp(currentSpeedIndex, 0, playerSpeeds.Count - 1);

			#endregion

			if (swipe.SwipeRight) currentLine++;
			if (swipe.SwipeLeft) currentLine--;

			currentLine = Mathf.Clamp(currentLine, 0, lines.Count - 1);

			// Covers 20% of the remaining distance each frame, e.g. 10 units away leaves 8, then
			// 6.4, so the slide speed depends on frame rate.
			transform.position = Vector3.Lerp(transform.position, lines[currentLine].position, 0.2f);
		}
	}
}
