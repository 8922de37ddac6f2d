/*
 * Moves the computer's pusher each frame while a match is running, switching between chasing the
 * puck and guarding a line at z 2.685. Decide picks the mode, with a looser speed limit once an
 * attack has begun. In defend mode, LineInter extends the puck's velocity in the XZ plane to that
 * line. Steps are fixed distances per Update call.
 */
using UnityEngine;

namespace Airhockey
{
    public class PusherAI2 : MonoBehaviour
    {
        public Transform puck;
        public AirhockeyScreenController screenController;
        private Rigidbody puckBody;
        Decision state;

        float defendSpeed = 0.05f;
        float attackSpeed = 0.1f;
        float puckAttackSpeed = 15f;

        private enum Decision
        {
            DEFEND, ATTACK, WAIT
        }

        void Awake()
        {
            puckBody = puck.GetComponent<Rigidbody>();
        }

        void Update()
        {
            if (!screenController.MatchStarted)
            {
                return;
            }

            state = Decide();

            if (state == Decision.DEFEND)
            {
                // Only a puck moving toward +z is intercepted. This also keeps its path from
                // running parallel to the guard line, so the denominator below is never zero here.
                if (Vector3.Dot(puckBody.velocity, new Vector3(0, 0, 1)) > 0)
                {
                    var pos = LineInter(puck.position, puck.position + puckBody.velocity, new Vector3(1, 0, 2.685f), new Vector3(-1, 0, 2.685f));
                    pos.y = transform.position.y;
                    pos.x = Mathf.Clamp(pos.x, -3.2f, 3.2f);
                    transform.position = Vector3.MoveTowards(transform.position, pos, defendSpeed);
                }
            }
            else if (state == Decision.ATTACK)
            {
                float speedMultiplier = 1;
                if (Vector3.Distance(transform.position, puck.position) < 1)
                {
                    speedMultiplier = 1.5f;
                }
                transform.position = Vector3.MoveTowards(transform.position, puck.position, attackSpeed * speedMultiplier);
            }
        }

        private Decision Decide()
        {
            // Once attacking, the speed limit doubles to 30. A puck at speed 20 and z 0.5 keeps an
            // attack going, but would not start one.
            if (state == Decision.ATTACK)
            {
                if (puckBody.velocity.magnitude < puckAttackSpeed * 2 && puck.position.z > 0)
                {
                    return Decision.ATTACK;
                }
                else return Decision.DEFEND;
            }
            // && binds tighter than ||. The pusher attacks if the puck is slower than 15 on the
            // positive-z half, or past z 1.53 at any speed.
            if (puckBody.velocity.magnitude < puckAttackSpeed && puck.position.z > 0 || puck.position.z > 1.53f)
            {
                return Decision.ATTACK;
            }
            else return Decision.DEFEND;
        }

        public Vector3 LineInter(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
        {
            // Copies z into y so the implicit Vector3-to-Vector2 conversion keeps the XZ pair. The
            // result is mapped back with y set to 0.
            p1.y = p1.z;
            p2.y = p2.z;
            p3.y = p3.z;
            p4.y = p4.z;

            Vector3 point;
            point = GetIntersectionPointCoordinates(p1, p2, p3, p4);
            point.z = point.y;
            point.y = 0;

            return point;
        }

        public Vector2 GetIntersectionPointCoordinates(Vector2 A1, Vector2 A2, Vector2 B1, Vector2 B2)
        {
            // Example: a puck at the origin moving (1, 0, 1), against the line through (1, 2.685)
            // and (-1, 2.685), gives denominator -2, mu -0.8425 and point (2.685, 2.685).
            float denominator = (B2.x - B1.x) * (A2.y - A1.y) - (B2.y - B1.y) * (A2.x - A1.x);

            if (denominator == 0)
            {
                return Vector2.zero;
            }

            float mu = ((A1.x - B1.x) * (A2.y - A1.y) - (A1.y - B1.y) * (A2.x - A1.x)) / denominator;

            return new Vector2(B1.x + (B2.x - B1.x) * mu, B1.y + (B2.y - B1.y) * mu);
        }
    }
}
