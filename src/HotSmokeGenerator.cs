/*
 * Chooses which character's scene and smoke set to use, then fills the play area with that
 * character's smoke. It passes the HotScoreController to every instance so clearing the smoke
 * scores points.
 */
using UnityEngine;

[System.Serializable]
public class HotGirl
{
    public GameObject[] SmokePrefabs;
}

public class HotSmokeGenerator : MonoBehaviour
{
    [SerializeField]
    private HotScoreController scoreController;

    [SerializeField]
    private HotGirl[] hotGirls;


    /// <summary>
    /// Index 1 is used unless a Core.GameController is present to supply the index.
    /// </summary>
    private int currentGirl = 1;
    [SerializeField]
    private GameObject[] girls;
    private int partLayer = 300;
    // Use this for initialization
    void Start ()
    {
        if (FindObjectOfType<Core.GameController>() != null)
        {
            // GirlName must convert to an integer that is a valid index into both girls and
            // hotGirls.
            currentGirl = System.Convert.ToInt32(FindObjectOfType<Core.GameController>().GirlName);
        }
        girls[currentGirl].SetActive(true);
        // The bound is inclusive, so 151 instances are created.
        for (int i = 0; i <= 150; i++)
        {
            CreateSmoke();
        }
    }
    void CreateSmoke()
    {
        Vector3 pos = new Vector3(Random.Range(-768, 768), Random.Range(-1024, 1024), 0);

        GameObject obj = Instantiate(hotGirls[currentGirl].SmokePrefabs[Random.Range(0, hotGirls[currentGirl].SmokePrefabs.Length)], pos, Quaternion.identity);
        obj.GetComponent<HotSmoke>().ScoreController = scoreController;
        partLayer ++ ;
    }
}
