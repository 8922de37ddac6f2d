/*
 * Holds clothing object arrays grouped by body slot in a single scene-wide instance reached
 * through the static Instance.
 */
using UnityEngine;

public class ClothB : MonoBehaviour
{
    static ClothB _instance;
    public static ClothB Instance { get { return _instance; } }
    /// <summary>
    /// Each array defaults to one slot; the inspector can resize it.
    /// </summary>
    public GameObject[] ArrayTypeEarringGirl = new GameObject[1];
    public GameObject[] ArrayTypeBeadGirl = new GameObject[1];
    public GameObject[] ArrayTypeRingGirl = new GameObject[1];
    public GameObject[] ArrayTypeHandGirl = new GameObject[1];
    public GameObject[] ArrayTypeHeadGirl = new GameObject[1];
    public GameObject[] ArrayTypeFootGirl = new GameObject[1];
    public GameObject[] ArrayTypeLegsGirl = new GameObject[1];
    public GameObject[] ArrayTypeBodyGirl = new GameObject[1];

    private void Awake()
    {
        // The first instance keeps the slot. Any later one destroys its own GameObject and returns
        // before it can replace Instance.
        if (Instance != null)
        {
            DestroyObject(gameObject);  
            return;
        }
        _instance = this;
    }
}
