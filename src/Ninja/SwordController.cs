/*
 * Moves the blade to follow the pointer while it is held, and cuts layer-8 objects it enters
 * during a swing. The pointer ray hits a plane that faces the camera through the blade's current
 * position, so the blade stays at its own depth. swinging is true only in frames with input, and
 * the trigger ignores contacts otherwise.
 */
using UnityEngine;

namespace Ninja
{
    public class SwordController : MonoBehaviour
    {
        private bool swinging;
        private int fruitsLayer;

        private void Awake()
        {
            fruitsLayer = 8;
        }

        private void Update()
        {
            // && binds tighter than ||, so either a moving first touch or a held left mouse button
            // counts as a swing.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved
                || Input.GetMouseButton(0))
            {
                var p = new Plane(Camera.main.transform.forward * -1, transform.position);
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                float rayDistance;
                if (p.Raycast(ray, out rayDistance))
                {
                    Vector3 newPosition = ray.GetPoint(rayDistance);
                    // A move must exceed 0.1 units (0.01 squared). Below that the blade neither
                    // turns nor moves, so forward keeps the last real stroke direction.
                    if ((newPosition - transform.position).sqrMagnitude > 0.01f)
                    {
                        transform.LookAt(newPosition);
                        transform.position = newPosition;
                    }
                }
                swinging = true;
            }
            else
            {
                swinging = false;
            }
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (!swinging)
                return;

            var g = collider.gameObject;
            if (g.layer == fruitsLayer)
            {
                // всё, что может кромсаться, имеет такой интерфейс
                var cuttable = g.GetComponent<ICuttable>();
                // The cut direction is the blade's forward, which LookAt aimed along the latest
                // stroke.
                cuttable.Cut(transform.forward);
            }
        }
    }
}
