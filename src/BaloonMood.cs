/*
 * A floating mood balloon that moves like the gift balloon: a random starting push, bouncing off
 * Player and a speed cap. Instead of popping on a click, it pops on a timer. Boom schedules
 * RealBoom after a random delay, and from then on FixedUpdate carries the balloon to
 * HeartTransform and destroys it. HeartTransform must be set before that delay ends.
 */
using UnityEngine;

public class BaloonMood : MonoBehaviour {

    [SerializeField] private Rigidbody2D thisRigidbody2D;
    [SerializeField] private float maxSpeed;

    [SerializeField] private float force = 500f;
    [SerializeField] private float minBoomTime = 1f, maxBoomTime = 2.5f;
    private bool isBoomed;
    private float boomTime,
                  boomSpeed = 0.5f;
    private Vector3 startPosition = Vector3.zero;
    public Transform HeartTransform;

    private float startForce = 30f;

    private void Start() {
        var force2D = new Vector2(Random.Range(-startForce, startForce), Random.Range(-startForce, startForce));
        thisRigidbody2D.AddForce(force2D);
    }

    private void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag == "Player") {
            thisRigidbody2D.velocity =
                new Vector2((transform.position.x - coll.transform.position.x) * force, (transform.position.y - coll.transform.position.y) * force);
        }
    }

    private void FixedUpdate() {
        float velocity = thisRigidbody2D.velocity.magnitude;
        if (velocity > maxSpeed)
            thisRigidbody2D.velocity = thisRigidbody2D.velocity.normalized * maxSpeed;

        if (isBoomed) {
            float percentOfBoom = boomTime * boomSpeed;
            thisRigidbody2D.position = Vector2.Lerp(startPosition, HeartTransform.position, percentOfBoom);
            // The sideways wobble here is 0.8 wide, against 0.6 on the gift balloon.
            var offetX          = new Vector2(Mathf.Sin(percentOfBoom * 9.42f) * 0.8f, 0);
            thisRigidbody2D.position += offetX;
            boomTime+=Time.fixedDeltaTime;
            if (boomTime * boomSpeed > 1f) {
                Destroy(gameObject);
            }
        }
    }

    public void Boom() {
        // RealBoom is invoked by name, so renaming it breaks the pop. With the default settings
        // the delay falls between 1 and 2.5 seconds.
        Invoke("RealBoom", Random.Range(minBoomTime, maxBoomTime));
    }

    private void RealBoom() {
        GetComponent<Animator>().SetTrigger("boom_trigger");
        GetComponent<AudioSource>().Play();
        startPosition = transform.position;
        isBoomed = true;
    }
}
