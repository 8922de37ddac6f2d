/*
 * Holds mood and love for the session in one shared instance and keeps them in PlayerPrefs. Start
 * seeds default values on the first run or restores the saved ones, and SetMood and SetLove then
 * adjust them within 0 to 100.
 */
using UnityEngine;

public class GlobalVariable : MonoBehaviour {
    public int Mood;
    public int Love;
    public string ButtonActivate;
    public bool moodSet;

    static GlobalVariable _instance;
    public static GlobalVariable Instance { get { return _instance; } }

    void Awake()
    {
        if (Instance != null)
        {
            DestroyObject(gameObject);
            return;
        }
        _instance = this;
    }

    // Use this for initialization
    void Start () {
        // A duplicate that reaches Start skips initialization, so it cannot overwrite the shared
        // values.
        if (Instance != this){
            return;
        }
        ButtonActivate = null;

        // A missing Mood key marks the first run: mood starts at 50 and love at 0, and both
        // timestamps are stored as whole seconds since the Unix epoch.
        if (!PlayerPrefs.HasKey("Mood")){
            Instance.SetMood(50);
            Instance.SetLove(0);

            PlayerPrefs.SetInt("DateTime", (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
            PlayerPrefs.SetInt("LastEnter", (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);
        }else{
            // SetMood adds to the current field, so this restores the saved value when the field
            // starts at zero.
            Instance.SetMood(PlayerPrefs.GetInt("Mood"));
            Instance.SetLove(PlayerPrefs.GetInt("Love"));
        }
 
	}
	
    /// <summary>
    /// Takes a change rather than a new value and clamps the result to 0 to 100. Mood 90 with x =
    /// 20 gives 100, and Mood 10 with x = -30 gives 0. moodSet is raised on every call and is never
    /// cleared here.
    /// </summary>
    public void SetMood(int x){
        if (Instance.Mood + x < 0){
            Instance.Mood = 0;
        }else if (Instance.Mood + x > 100){
            Instance.Mood = 100;
        }else{
            Instance.Mood = Instance.Mood + x;
        }
        PlayerPrefs.SetInt("Mood", Instance.Mood);
        moodSet = true;
    }

    public void SetLove(int x){
        if (Instance.Love + x < 0)
        {
            Instance.Love = 0;
        }else if (Instance.Love + x > 100){
            Instance.Love = 100;
        }else{
            Instance.Love = Instance.Love + x;
        }
        PlayerPrefs.SetInt("Love", Instance.Love);
    }

}
