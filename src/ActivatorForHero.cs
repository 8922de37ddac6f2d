/*
 * Removes this object at start unless its serialized girlName matches the GameController's current
 * GirlName.
 */
using UnityEngine;
using Core;

public class ActivatorForHero : MonoBehaviour {


    [SerializeField]
    string girlName = "0";

	// Use this for initialization
	void Start () {
		GameController girl = FindObjectOfType<GameController>();
        if (girlName != girl.GirlName)
        {
            Destroy(gameObject);
        }
	}
}
