/*
 * Moves an opponent pusher in a table space 14 wide and 19 high, with the table's y stored in
 * world z. It chases the puck when the puck is low on the table and otherwise returns to a guard
 * spot, moving at most 0.1 units per frame.
 */
using UnityEngine;

public class PusherAI : MonoBehaviour
{
    public Transform puck;
    private float hitTime;
    float systemWidth = 14;
    float systemHeight = 19;
    float puckRadius = 0.4f;

    void Update()
    {
        handleProcess();
    }

    void handleProcess()
    {
        Vector3 pos = transform.position;
        Vector3 puckPos = puck.position;
        if (Time.time - hitTime < 0.7f)
        {
            _defense(pos.x, pos.z, puckPos.x, puckPos.z);
            return;
        }
        _makeDecision(pos.x, pos.z, puckPos.x, puckPos.z);
    }

    void _makeDecision(float x, float y, float px, float py)
    {
        // Near a side means within a fifth of the width of either edge, so x is below 2.8 or above
        // 11.2. A puck there that is below y 0.8 is left alone.
        bool puckNearSide = px < systemWidth / 5f || px > 4f * systemWidth / 5f;
        if (puckNearSide && py < 2 * puckRadius) return;
        if (py < 9f * systemHeight / 20f)
        {
            _moveTo(x, y, px, py - puckRadius / 4f);
            return;
        }
        _defense(x, y, px, py);
    }

    bool _defense(float x, float y, float px, float py)
    {
        if (py < y && Mathf.Abs(systemWidth / 2 - px) > systemWidth / 5f)
        {
            return _moveTo(x, y, px, py - puckRadius);
        }
        // The guard spot follows half of the puck's x around the center: puck x 0 gives 3.5 and x
        // 14 gives 10.5, at y 19/6.
        _moveTo(x, y, systemWidth / 4f + systemWidth / 2f * (px / systemWidth), systemHeight / 6f);
        return true;
    }

    bool _moveTo(float ox, float oy, float px, float py)
    {
        var max_distance = 0.1f;
        var x_dist = px - ox;
        var y_dist = py - oy;
        var distance2targ = Mathf.Sqrt(x_dist * x_dist + y_dist * y_dist);
        // Longer moves are scaled down. A target 0.3, 0.4 away (distance 0.5) becomes a step of
        // 0.06, 0.08.
        if (distance2targ > max_distance)
        {
            px = ox + max_distance / distance2targ * x_dist;
            py = oy + max_distance / distance2targ * y_dist;
        }

        transform.position = new Vector3(px, transform.position.y, py);
        return true;
    }
}
