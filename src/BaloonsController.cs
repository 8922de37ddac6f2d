/*
 * Spawns one balloon per saved love point for the current girl and room, up to maxBaloons, at
 * random spots within border. CheckBaloons is the entry point. It destroys the previous set and
 * respawns. It starts the pop only when there is love and the girl is in the room, or, before the
 * tutorial is completed, when the tutorial flag allows it. Five seconds after the pop starts,
 * StartHeartEffect adds the balloons' love to the room and plays the heart animation.
 */
using Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaloonsController : MonoBehaviour {

    [SerializeField] private Room room;
    public event Action<int> OnCreateBaloons = delegate { };
    [SerializeField] private GameObject[] baloonPrefabs;
    [SerializeField] private Transform heart;
    [SerializeField] private GameController gameController;
    private LoadBundle loadBundle;

    [SerializeField] private int maxBaloons = 50;

    [SerializeField]
    private Rect border = new Rect();

    private List<GameObject> baloons = new List<GameObject>();

    private void Awake() {
        gameController = FindObjectOfType<GameController>();
        loadBundle = FindObjectOfType<LoadBundle>();
    }
    private void OnDestroy() {
    }

    private void CreateBaloons(int _count) {
        // OnCreateBaloons reports the capped count. For example, 80 saved love with maxBaloons 50
        // creates and reports 50.
        _count = Mathf.Min(_count, maxBaloons);
        for (int i = 0; i < _count; i++) {
            CreateBaloon();
        }

        OnCreateBaloons(_count);
    }

    private void CreateBaloon() {
		float x = UnityEngine.Random.Range(border.x, border.width);
		float y = UnityEngine.Random.Range(border.y, border.height);
        Vector3 pos = new Vector3(x, y, 0);

        // Every prefab must carry a BaloonMood, because StartBoomEffect fetches it from each
        // spawned balloon.
        int prefId = UnityEngine.Random.Range(0, baloonPrefabs.Length);
        GameObject baloon = Instantiate(baloonPrefabs[prefId], pos, Quaternion.identity);
        baloons.Add(baloon);
    }

    public void CheckBaloons() {
        foreach (GameObject baloon in baloons) {
            Destroy(baloon);
        }

        baloons.Clear();

        int totalBaloons = ControllerSaveLove.GetLove();

        CreateBaloons(totalBaloons);
        
        bool canBoom = room.IsGirlHere();

        if (!PlayerPrefs.HasKey("TutorialCompleted")) {
            canBoom = PlayerPrefs.GetInt("TutorialCanBoomBaloons") == 1;
        }

        // This uses the uncapped saved value, and with nothing spawned canBoom alone starts
        // nothing.
        if (totalBaloons > 0) {
             if (canBoom) {
                StartBoomEffect();
            }
        }
    }

    public void StartBoomEffect() {
        foreach (GameObject baloon in baloons) {
            baloon.GetComponent<BaloonMood>().HeartTransform = heart;
            baloon.GetComponent<BaloonMood>().Boom();
        }
        
        // With BaloonMood's default timings, up to 2.5 s of delay plus about 2 s of flight, the
        // balloons are gone before this fires.
        Invoke("StartHeartEffect", 5f);
    }

    private void StartHeartEffect() {
        room.AddLoveFromBaloons();
        heart.GetComponent<Animator>().SetTrigger("heart_trigger_max");
    }

    public void StartSexEffect() {
        heart.GetComponent<Animator>().SetTrigger("heart_trigger_max");
    }
}
