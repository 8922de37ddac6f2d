/*
 * Turns puck collisions into goal events, and lets the match controller stop the puck after a
 * goal.
 */
using UnityEngine;

namespace Airhockey
{
    public class PuckController : MonoBehaviour
    {
        public System.Action enemyMadeGoal;
        public System.Action playerMadeGoal;
        Rigidbody rigidbody;
        Vector3 zeroPos;

        void Awake() 
        {
            zeroPos = transform.position;
            rigidbody = GetComponent<Rigidbody>();
        }

        void OnCollisionEnter(Collision collision)
        {
            // Layer 9 marks the goals. Hitting the goal whose name contains "Player" means the
            // enemy scored; any other goal counts for the player.
            if(collision.gameObject.layer == 9)
            {
                if(collision.gameObject.name.Contains("Player"))
                {
                    enemyMadeGoal?.Invoke();
                }
                else playerMadeGoal?.Invoke();
            }
        }

        public void ResetVelocity()
        {
            rigidbody.velocity = Vector3.zero;
        }
    }
}
