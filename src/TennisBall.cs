/*
 * Drives the tennis ball. It hovers above the player until a mouse release serves it, and it
 * rebounds away from whichever paddle it hits. Each physics step keeps its speed between 500 and
 * 2000 and sizes the ball and its shadow from its height to fake an arc. A ball that sits still
 * for three seconds is moved back to the player.
 */
using UnityEngine;

public class TennisBall : MonoBehaviour
{
	[SerializeField]
	private Rigidbody2D thisRigidbody2D;
	[SerializeField]
	private float force = 500;
	[SerializeField]
	private Vector2 vel;
	[SerializeField]
	private Transform boyPosition;
	[SerializeField]
	private Transform shadowTransform;
	[SerializeField]
	private Transform boy;
	[SerializeField]
	private float stopTime;
	[SerializeField]
	private float mag;

	public bool IsGame;
	[SerializeField]
	private bool moveUp;
	public bool BeforeStart = true;

	private Collision2D lastColl;

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player"  && IsGame)
		{
			lastColl = coll;
			Invoke("Force", 0);

			boy.GetComponent<TennisPlayer>().Return();
		}
	}

	private void FixedUpdate()
	{
		if (IsGame)
		{
			// Speeds under 500 are raised to 500, so only a zero velocity stays below 12 and lets
			// stopTime grow; its normalized vector is zero.
			stopTime = thisRigidbody2D.velocity.magnitude < 12 ? stopTime + Time.fixedDeltaTime : 0;

			if (stopTime > 3)
			{
				transform.position = boyPosition.position;
			}
		}

		mag = thisRigidbody2D.velocity.magnitude;

		if (mag > 2000)
		{
			thisRigidbody2D.velocity = thisRigidbody2D.velocity.normalized * 2000;
		}

		if (mag < 500)
		{
			thisRigidbody2D.velocity = thisRigidbody2D.velocity.normalized * 500;
		}

		var posScale = 0f;

		if (moveUp)
		{
			// With moveUp at y = -300, posScale is -40, so the shadow shifts by (-40, -40) and
			// scales to 36 while the ball grows to 44. At y = 300, both scales stay at 40.
			posScale = -Mathf.Abs((transform.position.y - 300) / 600) * 40;
		}
		else
		{
			posScale = -Mathf.Abs((transform.position.y + 200) / 600) * 40;
		}

		shadowTransform.position = transform.position + new Vector3(posScale, posScale, 0);
		shadowTransform.localScale = Vector3.one * (posScale * 0.1f + 40);
		transform.localScale = Vector3.one * (-posScale * 0.1f + 40);

		if (!moveUp && !boy.GetComponent<TennisPlayer>().isAttacking)
		{
			if (transform.position.y < 0)
			{
			}
		}
	}

	private void Update()
	{
		if (BeforeStart)
		{
			transform.position = boy.position + Vector3.up * 150;

			if (Input.GetMouseButtonUp(0))
			{
				BeforeStart = false;
				IsGame = true;
				FirstAttack();
			}
		}
	}

	private void Force()
	{
		// The velocity points from the hitter's centre through the ball, so off-centre hits angle
		// the return.
		thisRigidbody2D.velocity = new Vector2((transform.position.x - lastColl.transform.position.x) * force, (transform.position.y - lastColl.transform.position.y) * force);

		moveUp = (lastColl.gameObject.GetComponent<TennisPlayerAI>() == null);
	}

	private void FirstAttack()
	{
		boy.GetComponent<TennisPlayer>().Attack();

		Invoke("FirstForce", 0.2f);
	}

	private void FirstForce()
	{
		boy.GetComponent<TennisPlayer>().Return();

		// With force 500 the y term alone is 75000. The next FixedUpdate cuts the speed to 2000
		// and keeps only the direction.
		thisRigidbody2D.velocity = new Vector2((Random.value * 50 - 25) * force, 150 * force);

		moveUp = true;
	}
}
