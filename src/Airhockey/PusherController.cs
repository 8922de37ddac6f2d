/*
 * Moves the player's pusher to wherever the mouse ray hits a given collider. It stays still while
 * no match is running.
 */
using UnityEngine;

namespace Airhockey
{
    public class PusherController : MonoBehaviour
    {
        public AirhockeyScreenController screenController;
        public Collider raycastCollider;
        /// <summary>
        /// Packed as min x, max x, min z and max z in the x, y, z and w components.
        /// </summary>
        public Vector4 restrictionRect;

        // Start is called before the first frame update
        void Start()
        {
        
        }

        // Update is called once per frame
        void Update()
        {
            if (!screenController.MatchStarted)
            {
                return;
            }
                
            Vector3 mousePosition = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(mousePosition);
            RaycastHit hit;
            // Only this collider is tested, so other objects cannot block the ray. On a miss, the
            // pusher stays where it is this frame.
            if(raycastCollider.Raycast(ray, out hit, float.MaxValue)) 
            {
                Vector3 pos = hit.point;
                pos.y += 0.059f;
                pos.x = Mathf.Clamp(pos.x, restrictionRect.x, restrictionRect.y);
                pos.z = Mathf.Clamp(pos.z, restrictionRect.z, restrictionRect.w);
                transform.position = pos;
            }
        }
    }
}
