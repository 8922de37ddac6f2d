/*
 * A collectible that hides itself and raises collidedDuck when a collider whose object name
 * contains "Duck" hits it.
 */
using System;
using UnityEngine;

namespace Duck
{
    public class HeartController : MonoBehaviour
    {
        public Action collidedDuck;

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.gameObject.name.Contains("Duck"))
            {
                gameObject.SetActive(false);
                collidedDuck?.Invoke();
            }
        }
    }
}
