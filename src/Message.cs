/*
 * Shows the current queued line in a dialog box for five seconds, then hides itself. When enabled,
 * it wraps CreateScence.text into lines and sets the box size. When it closes after a pose
 * message, it asks CreateScence to redraw the scene with the pose from Logic.localMood.
 */
using UnityEngine;

public class Message : MonoBehaviour {

    public GameObject Text3D;
    public GameObject DialogBox;

    public string text = string.Empty;
    public float timer;

	void Start () {
		
	}
	
    void OnEnable(){
        // Enabling restarts the five-second clock and resets the box to its short height before
        // TextParser can enlarge it.
        timer = Time.time;
        DialogBox.transform.localScale = new Vector3(0.6f, 0.3f, 1.0f);
        Text3D.GetComponent<TextMesh>().text = TextParser(CreateScence.text);
    }

	void LateUpdate () {
        if (Time.time - timer > 5.0f){
            text = string.Empty;
            this.gameObject.SetActive(false);

            // Slot 1 holds pose 5 to 7 only after a special-pose line; the redraw keeps the saved
            // room and clothing but replaces the pose with Logic.localMood.
            if (CreateScence.Instance.ArraySaveSettingsCreate[1] == 5 || CreateScence.Instance.ArraySaveSettingsCreate[1] == 6 || CreateScence.Instance.ArraySaveSettingsCreate[1] == 7){
                CreateScence.Instance.CreateRoom(CreateScence.Instance.ArraySaveSettingsCreate[0], Logic.localMood, CreateScence.Instance.ArraySaveSettingsCreate[2], CreateScence.Instance.ArraySaveSettingsCreate[3], CreateScence.Instance.ArraySaveSettingsCreate[4],
                CreateScence.Instance.ArraySaveSettingsCreate[5], CreateScence.Instance.ArraySaveSettingsCreate[6], CreateScence.Instance.ArraySaveSettingsCreate[7], CreateScence.Instance.ArraySaveSettingsCreate[8], CreateScence.Instance.ArraySaveSettingsCreate[9]);
            }
        }
	}

    /// <summary>
    /// Inserts a newline about every 19 characters at a nearby space, checking positions 18, 37, 56
    /// and so on. When a space lies on only one side of i, that space is used. The newline goes
    /// before the space, and each insertion shifts later text by one character. Two or more breaks
    /// switch the box to its taller scale, so text long enough to be checked at 37 that gets a
    /// second break shows the 0.5 height.
    /// </summary>
    string TextParser(string SourceText){
        int BreakCount = 0;
        
        for (int i = 18; i < SourceText.Length; i = i + 19)
        {
            int SpaceBefore;
            int SpaceAfter = 0;
            SpaceBefore = SourceText.LastIndexOf(" ", i);
            SpaceAfter = SourceText.IndexOf(" ", i);
            // Both searches together cover the whole string, so a text with no spaces is never
            // wrapped.
            if (SpaceBefore < 0 && SpaceAfter < 0)
            {
                break;
            }
            if (SpaceBefore >= 0 && (i - SpaceBefore) > (SpaceAfter - i))
            {
                SourceText = SourceText.Insert(SpaceBefore, "\n");
            }else{
                SourceText = SourceText.Insert(SpaceAfter, "\n");
            }
            BreakCount++;
        }

        if (BreakCount >= 2){
            DialogBox.transform.localScale = new Vector3(0.6f, 0.5f, 1.0f);
        }

        return (SourceText);
    }
}
