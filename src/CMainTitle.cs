/*
 * Component whose Start does nothing; its two fields are never assigned.
 */
using UnityEngine;

public class CMainTitle : MonoBehaviour
{
    private Texture bg;

    private GameObject battleroom;

    private void Start()
    {
    }
}
