/*
 * Makes a note bubble that is either clicked during the game or shown as a small demo in the
 * combination panel. A click adds 10 points no matter what, reports the bubble's id to
 * BubbleGenerator, shows matching particles and then destroys the bubble.
 */
using UnityEngine;

public class PianoBubble : MonoBehaviour {

	[SerializeField]
	private GameObject noteParticles;
	[SerializeField]
	private GameObject loseParticles;

	[SerializeField]
	private int id;

	[HideInInspector]
	public BubbleGenerator BubbleGenerator;
	[HideInInspector]
	public bool Demo;
	
	void Start()
	{
		float scaleFactor;
		if (Demo) {
			scaleFactor = 30;
		} else {
			// The integer overload gives a scale from 70 to 89.
			scaleFactor = Random.Range( 70, 90 );
		}
		transform.localScale = Vector3.one * scaleFactor;

		// Removing the body and collider keeps a demo from falling or receiving clicks, so
		// OnMouseDown runs only on spawned bubbles with a BubbleGenerator set.
		if (Demo) {
			Destroy (GetComponent<Rigidbody2D>());
			Destroy (GetComponent<Collider2D>());
		}
	}

	void OnMouseDown()
	{
        if (!BubbleGenerator.IsGameFinished)
        {
			BubbleGenerator.Score += 10;
            // True means the id matched the expected combination step.
            bool errorValue = BubbleGenerator.BaloonShooted(id);
			if (errorValue) {
				Instantiate (noteParticles, transform.position, Quaternion.identity);
			} else {
				Instantiate (loseParticles, transform.position, Quaternion.identity);
			}

			Destroy (gameObject);
        }
	}
}
