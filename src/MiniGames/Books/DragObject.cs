/*
 * Lets a book be dragged with the mouse and snaps it back to where it stood at Start whenever it
 * stays in contact with an object named "Checker". Pause disables dragging, and this class has no
 * way to turn it back on.
 */
using UnityEngine;

namespace MiniGames.Books
{
    public class DragObject : MonoBehaviour
    {
        private bool _pause;
        
        private Vector3 _startPosition;

        private readonly float _distance = 0.4f;

        private void Start()
        {
            _startPosition = transform.position;
        }

        private void OnMouseDrag()
        {
            if (_pause) return;

            // z is the distance from the camera, 0.4 units, used by ScreenToWorldPoint.
            var position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _distance);
            transform.position = Camera.main.ScreenToWorldPoint(position);
        }

        public void Pause()
        {
            _pause = true;
        }

        private void OnCollisionStay2D(Collision2D collision)
        {
            if (collision.gameObject.name.Equals("Checker")) transform.position = _startPosition;
        }
    }
}
