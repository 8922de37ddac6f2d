/*
 * Animates one dealt card. It slides from where it was spawned to FinishPosition. Then, if Open is
 * set or once Rotate is called, it flips by shrinking its x scale to zero and back, and swaps to
 * the face sprite at the midpoint. A single moveFactor drives both phases: it rises from 0 to 1
 * while moving and falls from 1 to 0 while flipping.
 */
using UnityEngine;

namespace Blackjack
{
    public class Card : MonoBehaviour
    {
        public Sprite CardSprite;
        public Vector3 FinishPosition;
        public bool Open = true;

        [HideInInspector]
        public Config Config;

        #region cash

        private SpriteRenderer spriteRenderer;

        private bool moving;

        private bool rotating;

        private Vector3 startPosition;

        private float speedMove = 2f;

        private float speedRotate = 2f;

        /// <summary>
        /// Shared by both phases. The slide leaves it clamped at 1, which is where the flip starts
        /// counting down.
        /// </summary>
        private float moveFactor;

        #endregion

        private void Start()
        {
            // Config is set by Controller.GiveCard right after Instantiate, before Start runs. A
            // CardSpeed of 2 gives a speedMove of 4, so the slide lasts about a quarter of a
            // second.
            speedMove = 2 * Config.CardSpeed;
            spriteRenderer = GetComponent<SpriteRenderer>();
            StartMove();
        }

        public void StartMove()
        {
            startPosition = transform.position;
            moving = true;
        }

        public void Rotate()
        {
            rotating = true;
        }

        private void Update()
        {
            if (moving)
            {
                moveFactor += Time.deltaTime * speedMove;

                if (moveFactor > 1)
                {
                    moving = false;

                    // A face-down card stops here at moveFactor 1 and waits for Rotate to start
                    // the flip from that value.
                    if (Open)
                    {
                        rotating = true;
                    }
                    moveFactor = 1;
                }

                transform.position = Vector3.Lerp(startPosition, FinishPosition, moveFactor);
            }

            if (rotating)
            {
                moveFactor -= Time.deltaTime * speedRotate;

                if (moveFactor < 0)
                {
                    moveFactor = 0;
                    rotating = false;
                }

                // As moveFactor falls, the width goes 1, then 0, then 1. At 0.75 it is 0.5, at 0.5
                // it is 0, and at 0.25 it is 0.5 again, now showing the face sprite.
                var val = Mathf.Abs(moveFactor - 0.5f) * 2;

                if (moveFactor < 0.5f)
                {
                    spriteRenderer.sprite = CardSprite;
                }

                transform.localScale = new Vector3(val, 1, 1);
            }
        }
    }
}
