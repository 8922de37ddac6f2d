/*
 * Builds the random bubble sequence for the current level and shows it as a row of small
 * non-interactive demo bubbles. BubbleGenerator reads Combination to check each click and calls
 * ShowKeys to light up the progress made so far.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelCombination : MonoBehaviour
{
	[SerializeField]
	private BubbleGenerator bubbleGenerator;
	[SerializeField]
	private Transform startPosition;

	public List<int> Combination = new List<int>();
	public List<GameObject> keys = new List<GameObject>();

	// Use this for initialization
	void Start ()
	{
		GenerateCombination ();
	}

	public void GenerateCombination()
	{
		Combination.Clear();

		// The sequence has Level + 2 ids, all taken from the same prefab range that
		// BubbleGenerator spawns from. At Level 1 that is 3 ids, each from 0 to 2, with repeats
		// allowed.
		for (var i = 0; i < bubbleGenerator.Level + 2; i++)
		{
			Combination.Add( Random.Range( 0, Mathf.Min( bubbleGenerator.Level + 2, bubbleGenerator.Bubbles.Length ) ) );
			GameObject bubbleObj = bubbleGenerator.Bubbles[Combination[i]];
			// Each demo is placed 120 units to the right of the one before it, starting at
			// startPosition.
			Vector3 bubblePosition = startPosition.position + Vector3.right * i * 120f;
			GameObject instance = Instantiate(bubbleObj, bubblePosition, Quaternion.identity);

			instance.GetComponent<PianoBubble>().Demo = true;
		}
	}

	public void ShowKeys(int value)
	{
		var i = 0;
		foreach (var keyObj in keys)
		{
			// Turns on the first value keys, so value 2 shows keys 0 and 1 and hides the rest.
			keyObj.SetActive( value > i );
			i++;
		}
	}
}
