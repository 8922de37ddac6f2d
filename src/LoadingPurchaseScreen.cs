/*
 * Hides this object again timeLive seconds after each time it is enabled.
 */
using UnityEngine;

public class LoadingPurchaseScreen : MonoBehaviour {

	[SerializeField]
	private float timeLive = 10f;

	void OnEnable()
	{
		Invoke ("Hide", timeLive);
	}

	void OnDisable()
	{
		// Cancels a pending hide, so enabling the object again restarts the full countdown.
		CancelInvoke ();
	}

	private void Hide()
	{
		gameObject.SetActive (false);
	}

}
