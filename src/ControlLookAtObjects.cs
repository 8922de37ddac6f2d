/*
 * Each frame turns this object toward lookAtObj, but only while alwaysLookAt is set and a target
 * exists.
 */
using UnityEngine;


public class ControlLookAtObjects : MonoBehaviour
{
    public GameObject lookAtObj;
    public bool alwaysLookAt = false;

    void Update () {

        if(alwaysLookAt && lookAtObj != null)
        {
            transform.LookAt(lookAtObj.transform);
        }
    }
}
