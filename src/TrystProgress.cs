/*
 * Fills progressBar from PuzzleMatchManager.lastSelectedLevel as (level − 1) / 15: level 1 gives
 * 0, level 16 gives full.
 */
using GameVanilla.Game.Common;
using UnityEngine;
using UnityEngine.UI;

public class TrystProgress : MonoBehaviour
{
	[SerializeField]
	private Image progressBar;
	private PuzzleMatchManager puzzleMatchManager;

	// Use this for initialization
	void Start ()
	{
		puzzleMatchManager = FindObjectOfType<PuzzleMatchManager>();

		progressBar.fillAmount = (puzzleMatchManager.lastSelectedLevel - 1) / 15f;
	}
}
