/*
 * Makes a smoke sprite that the object named "Swoord" wipes clear. The sprite then fades back in
 * over a time that depends on its height. A random negative gravity scale makes it drift upward,
 * and touching an object named "Dead" destroys it. A clear scores one point only when a
 * ScoreController has been assigned.
 */
using UnityEngine;
using UnityEngine.UI;
public class HotSmoke : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private float recoveryTimeMin = 3f;
    [SerializeField]
    private float recoveryTimeMax = 20f;

    [SerializeField]
    private float gravityScaleMin = -1.5f;
    [SerializeField]
    private float gravityScaleMax = -2.5f;
    private Color alphaColor = new Color(1,1,1,0);
    private Color finishColor = new Color(1, 1, 1, 0.5f);
    private float alpha = 1f;
    [HideInInspector]
    public HotScoreController ScoreController;

    // Use this for initialization
    void Start ()
    {
        spriteRenderer = GetComponent<SpriteRenderer> ();
        // The fade colours keep the sprite's own RGB and only change the alpha, between 0 and 0.5.
        alphaColor = new Color (spriteRenderer.color.r,spriteRenderer.color.g,spriteRenderer.color.b,0);
        finishColor = new Color (spriteRenderer.color.r,spriteRenderer.color.g,spriteRenderer.color.b,0.5f);
        Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D> ();

        if (rigidbody2D != null) {
            rigidbody2D.gravityScale = Random.Range (gravityScaleMin, gravityScaleMax);
        }

    }

    void Update()
    {
        // alpha starts at 1, so a sprite keeps its original colour until it is first cleared.
        // After that it fades up only to half opacity.
        if (alpha < 1)
        {
            // Between y = -1024 and y = 1024 the recovery time goes from recoveryTimeMin to
            // recoveryTimeMax.
            float recoveryTime = Mathf.Lerp(recoveryTimeMin, recoveryTimeMax, transform.position.y / 2048f + 0.5f);
            
            alpha = Mathf.Clamp(alpha + Time.deltaTime / recoveryTime, 0, 1);
            spriteRenderer.color = Color.Lerp(alphaColor, finishColor, alpha);

            
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Swoord")
        {
            Clear();
        }
        if (other.gameObject.name == "Dead")
        {
            Destroy(gameObject);
        }
    }

    private void Clear()
    {
        alpha = 0f;
        // Smoke that was never given a controller can still be cleared, but it scores nothing.
        if (ScoreController != null) {
            ScoreController.Score += 1;
        }
    }
}
