/*
 * Moves the duck by mouse drag, buoyancy and screen-edge bounces, all applied in physics steps.
 * Update only records the button state and the drag start point. FixedUpdate turns each step's
 * mouse delta into force and adds upward force plus a decaying bonus that DuckScreenController
 * raises from bad bubbles. It then edits velocity to keep the duck on screen and raises
 * duckReachedTop near the top.
 */
using System;
using UnityEngine;

namespace Duck
{
    public class DuckController : MonoBehaviour
    {
        public System.Action duckReachedTop;

        private Vector3 lastMousePos;

        [Tooltip("Отзывчивость на перетягивание, чем больше - тем легче тянуть утку")]
        public float duckDragMultiply = 0.05f;

        [Tooltip("Сила выталкивания утки из воды")]
        public float archimedesForce = 1f;

        [Tooltip("Макс скорость всплывания")]
        public float maxAscendingRate = 0.1f;

        [Tooltip("Скорость уменьшения ускорения утки от плохих пузырей")]
        public float additionalForceRecession = 0.01f;

        Rigidbody rigidbody;

        bool duckDragged = false;

        [HideInInspector] public float additionalArchimedesForce = 0f;
    
        void Awake()
        {
            rigidbody = GetComponent<Rigidbody>();
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastMousePos = Input.mousePosition;
                duckDragged = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                duckDragged = false;
            }
        }
    
        void FixedUpdate()
        {
            if (duckDragged)
            {
                Vector3 mouseOffset = Input.mousePosition - lastMousePos;
                lastMousePos = Input.mousePosition;
                // Force is the mouse delta in pixels times duckDragMultiply, so a 20-pixel move
                // with 0.05 gives 1 unit/s² of acceleration. lastMousePos is updated first so each
                // step uses only new movement.
                rigidbody.AddForce(mouseOffset * duckDragMultiply, ForceMode.Acceleration);
            }
        
            Vector3 velocity = rigidbody.velocity;
            if (velocity.y < maxAscendingRate)
            {
                rigidbody.AddForce(
                    Vector3.up * (archimedesForce + additionalArchimedesForce), 
                    ForceMode.Acceleration
                );
            }

            if (additionalForceRecession > 0f)
            {
                // Min keeps the bonus from dropping below zero: 0.025 with a recession of 0.01
                // becomes 0.015, then 0.005, then 0.
                additionalArchimedesForce -= Mathf.Min(additionalArchimedesForce, additionalForceRecession);
            }
        
        
            // не вылазит за экран
            Vector3 bottomLeftOnScreen = Camera.main.ViewportToWorldPoint(new Vector3(0,0,1));
            Vector3 topRightOnScreen = Camera.main.ViewportToWorldPoint(new Vector3(1,1,1));
            velocity = rigidbody.velocity;
            velocity.x *= 0.95f; // трение

            // The right limit is 90% of the right edge x, and the left limit is the left edge plus
            // 10% of the right edge x. The duck only bounces while moving outward, so it is not
            // flipped again while heading back in.
            if ((transform.position.x > topRightOnScreen.x * .9f && velocity.x > 0) ||
                (transform.position.x < bottomLeftOnScreen.x + topRightOnScreen.x * 0.1f && velocity.x < 0))
            {
                velocity.x = -velocity.x;
            }

            if (transform.position.y < bottomLeftOnScreen.y + 1f && velocity.y < 0)
            {
                // Bouncing off the bottom keeps a third of the speed.
                velocity.y = -velocity.y / 3f;
            }

            if (transform.position.y > topRightOnScreen.y - 2f && velocity.y > 0)
            {
                // Sets a downward speed instead of reflecting, so the duck sinks away from the top
                // after the loss is reported.
                velocity.y = -this.maxAscendingRate;
                duckReachedTop?.Invoke();
            }

            rigidbody.velocity = velocity;
        }

        public void Reset()
        {
            transform.position =  Vector3.zero;
            rigidbody.velocity = Vector3.zero;
            additionalArchimedesForce = 0f;
        }
    }
}
