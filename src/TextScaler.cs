/*
 * Narrows UI on screens taller than 4:3. Portrait 1080x1920 gives ratio 1.778, so _extraScal ≈
 * (1.778 − 1.33) × 580 ≈ 260. Each listed width becomes ≈ 740, and scaleObject's x scale ≈ 0.74.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextScaler : MonoBehaviour
{
	[SerializeField]
	private RectTransform[] scaleRectTransforms;
	[SerializeField]
	private Transform scaleObject;

	// Use this for initialization
	void Start()
	{
		float _cameraRatio = (float)Screen.height / Screen.width;			
		// Ratios below 1.33 make this negative, so widths exceed 1000 and the x scale exceeds 1.
		float _extraScal = (_cameraRatio - 1.33f) *580;


		foreach (var scaleRectTransform in scaleRectTransforms)
		{
			float _sizeDeltaX = 1000 - _extraScal;

			scaleRectTransform.sizeDelta = new Vector2(_sizeDeltaX, scaleRectTransform.sizeDelta.y);
		}

		scaleObject.localScale = new Vector3((1000 - _extraScal)/1000, 1, 1);
	}
}
