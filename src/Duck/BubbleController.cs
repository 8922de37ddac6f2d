/*
 * A pooled bubble that floats upward, shows a sprite matching its reward, and reports back when it
 * touches the duck or nears the top of the screen. A spawner takes it from a pool and sets it up
 * through SetBubbleSettings, SetScale and maxAscendingRate. Update then pushes it up, and either a
 * collision or the top check deactivates it and fires the matching callback, leaving it ready for
 * reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Duck
{
    public class BubbleController : MonoBehaviour
    {
        public Action reachedTop;
        public Action<BubbleController> collidedDuck;

        public int Reward { get { return reward; } }
        public float DuckAscendingForceIncrease { get { return ascendingIncrease; } }

        public Transform graphicsHolder;
        public List<GameObject> goodSprites;
        public List<GameObject> badSprites;
    
        public float archimedesForce = 0.3f;

        public float maxAscendingRate = 0.1f;
        private Rigidbody rigidbody;

        private int reward = 0;
        private float ascendingIncrease = 0f;

        private void Awake()
        {
            rigidbody = GetComponent<Rigidbody>();
        }

        private void Update()
        {
            // всплывание
            Vector3 velocity = rigidbody.velocity;
            // Squared speed is compared with the squared limit, which avoids a square root; with
            // maxAscendingRate 0.1 the push stops once speed reaches 0.1. Total speed is used, so
            // sideways motion also counts toward the limit.
            if (velocity.sqrMagnitude < maxAscendingRate * maxAscendingRate)
            {
                rigidbody.AddForce(Vector3.up * archimedesForce, ForceMode.Acceleration);
            }

            // никогда не заплывает верх
            Vector3 topRightOnScreen = Camera.main.ViewportToWorldPoint(new Vector3(1,1,1));
            // The top band starts 2 world units below the top edge of the viewport, measured at
            // depth 1 from the camera.
            if (transform.position.y > topRightOnScreen.y - 2f)
            {
                gameObject.SetActive(false);
                reachedTop?.Invoke();
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.gameObject.name.Contains("Duck"))
            {
                gameObject.SetActive(false);
                collidedDuck?.Invoke(this);
            }
        }

        /// <summary>
        /// Reward picks the sprite: -2, -1 and 0 show badSprites 2, 1 and 0, and 1 and 2 show
        /// goodSprites 0 and 1. Any other value leaves every sprite hidden. Velocity is zeroed so a
        /// reused bubble does not keep its previous motion.
        /// </summary>
        public void SetBubbleSettings(int reward, float ascendingIncrease)
        {
            this.reward = reward;
            this.ascendingIncrease = ascendingIncrease;
            HideAllSprites();

            if (reward == -2)
            {
                badSprites[2].SetActive(true);
            } else if (reward == -1)
            {
                badSprites[1].SetActive(true);
            }
            else if (reward == 0)
            {
                badSprites[0].SetActive(true);
            }
            else if (reward == 1)
            {
                goodSprites[0].SetActive(true);
            } else if (reward == 2)
            {
                goodSprites[1].SetActive(true);
            }

            this.rigidbody.velocity = Vector3.zero;
        }

        private void HideAllSprites()
        {
            for (var i = 0; i < goodSprites.Count; i++)
            {
                goodSprites[i].SetActive(false);
            }
        
            for (var i = 0; i < badSprites.Count; i++)
            {
                badSprites[i].SetActive(false);
            }
        }

        internal void SetScale(Vector3 newScale)
        {
            graphicsHolder.localScale = newScale;
        }
    }
}
