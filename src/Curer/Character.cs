/*
 * Moves a 2D character in fixed steps in one of four directions and rotates it to face the way it
 * goes. Each Move call takes one step of stepSize and schedules itself again after stepTime until
 * isMove is cleared. Any trigger contact undoes the last step and stops movement. Touching an
 * object named Finish also raises OnFinish.
 */
using System;
using UnityEngine;

namespace Curer
{

    public class Character : MonoBehaviour
    {

        [SerializeField]
        private float stepSize = 0.04f;
        [SerializeField]
        private float stepTime = 0.05f;
        private bool isMove;
        private Vector3 directionVector = Vector3.zero;
        private Vector3 previousPosition = Vector3.zero;

        public event Action OnFinish;

        private void OnTriggerEnter2D(Collider2D other2d)
        {
            // The finish check runs first, and the character is still pushed back one step and
            // stopped afterwards.
            if(other2d.gameObject.name == "Finish")
            {
                Finish();
            }
            transform.position = previousPosition;
            isMove = false;
        }

        public void MoveRight()
        {
            StartMove(Vector3.right);
        }

        public void MoveLeft()
        {
            StartMove(Vector3.left);
        }

        public void MoveDown()
        {
            StartMove(Vector3.down);
        }

        public void MoveUp()
        {
            StartMove(Vector3.up);
        }

        public void StopMove()
        {
            // A Move that is already scheduled still fires once but does nothing, because Move
            // checks isMove.
            isMove = false;
        }

        private void StartMove(Vector3 direction)
        {
            // Repeating the current direction while moving is ignored, because CancelInvoke
            // followed by an immediate Move would add an extra step and restart the timing.
            if (isMove && direction == directionVector)
            {
                return;
            }
            isMove = true;
            directionVector = direction;
            CancelInvoke();
            Rotate();
            Move();
        }

        private void Move()
        {
            if (isMove)
            {
                // Saving the position before each step lets a trigger hit roll back exactly one
                // step.
                previousPosition = transform.position;
                transform.position += directionVector * stepSize;
                Invoke("Move", stepTime);
            }
        }

        private void Rotate()
        {
            if (directionVector == Vector3.right)
            {
                transform.rotation = Quaternion.Euler(0, 0, 90);
            }
            if (directionVector == Vector3.left)
            {
                transform.rotation = Quaternion.Euler(0, 0, -90);
            }
            if (directionVector == Vector3.up)
            {
                transform.rotation = Quaternion.Euler(0, 0, 180);
            }
            if (directionVector == Vector3.down)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        private void Finish()
        {
            if(OnFinish != null)
            {
                OnFinish();
            }
        }
    }
}
