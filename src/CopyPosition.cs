using UnityEngine;

public class CopyPosition : MonoBehaviour {
    [SerializeField] private Transform target;

	// Update is called once per frame
	void Update () {
        transform.position = target.transform.position;
	}
}
