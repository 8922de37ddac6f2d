/*
 * Fills the screen area with startCount smoke instances at once. It then keeps adding new ones at
 * the generator's own height every interval seconds through an Invoke chain.
 */
using UnityEngine;

public class HotSmokeCloudsGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject[] smokePrefabs;

    /// <summary>
    /// While false, CreateSmoke spawns one instance at the preset pos without scheduling another.
    /// Setting it to true turns the call into a repeating chain.
    /// </summary>
    private bool next;
    [SerializeField]
    private int startCount = 100;
    [SerializeField]
    private float interval = 0.2f;

    Vector3 pos = Vector3.zero;
    // Use this for initialization
    void Start () {
        for (int i = 0; i < startCount; i++)
        {
            pos = new Vector3(Random.Range(-768, 768), Random.Range(-1024, 1024), transform.position.z);
            CreateSmoke();
        }
        next = true;
        CreateSmoke();
    }
    void CreateSmoke()
    {
        if (next)
        {
            Invoke("CreateSmoke", interval);
            // Ongoing spawns take a random x but the generator's own y, while the initial batch is
            // scattered over the whole area.
            pos = new Vector3(Random.Range(-768, 768), transform.position.y, transform.position.z);
        }
        Instantiate(smokePrefabs[Random.Range(0, smokePrefabs.Length)], pos, Quaternion.identity);
    }
}
