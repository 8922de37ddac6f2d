/*
 * On start, loads the scene from trystSceneNames at the index parsed from GameController.GirlName;
 * for example, "2" loads the third name.
 */
using System;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrystSceneLoader : MonoBehaviour
{
	[SerializeField]
	private string[] trystSceneNames;

	// Use this for initialization
	void Start ()
	{
		GameController gameController = FindObjectOfType<GameController>();
		SceneManager.LoadScene(trystSceneNames[Convert.ToInt32(gameController.GirlName)]);
	}
}
