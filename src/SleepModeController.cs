using UnityEngine;

public class SleepModeController : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(this);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
