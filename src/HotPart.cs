/*
 * Draws a square mesh that shows a window into a shared texture space and fades out when the
 * object named "Swoord" passes through it. Its intensity then recovers over time. Start builds the
 * mesh once from the current position and Layer, so Layer and ScoreController must be set before
 * the first frame. Each clear adds one point to the HotScoreController.
 */
using UnityEngine;
using UnityEngine.UI;

public class HotPart : MonoBehaviour
{
    private MeshRenderer thisMeshRenderer;

    [SerializeField]
    private float size = 300f;
    private float texSize = 0.1f;
    private int[] newTriangles = new int[] { 0, 1, 2, 2, 3, 0 };
    private Vector3 position = Vector3.zero;

    [SerializeField]
    private float intensity = 1f;
    [SerializeField]
    private float recoveryTimeMin = 3f;
    [SerializeField]
    private float recoveryTimeMax = 20f;

    [HideInInspector]
    public HotScoreController ScoreController;
    [HideInInspector]
    public int Layer;

    // Use this for initialization
    void Start ()
    {
        position = transform.position;
        thisMeshRenderer = GetComponent<MeshRenderer>();
        CreatePlane();

    }
	
	// Update is called once per frame
	void Update ()
    {     
        if (intensity < 1)
        {
            // Recovery is slower higher up. At y = -1000 the factor is 0 and the full recovery
            // takes 3 s, and at y = 1000 it is 1 and takes 20 s.
            float recoveryTime = Mathf.Lerp(recoveryTimeMin, recoveryTimeMax, transform.position.y / 2000 + 0.5f);
            intensity = Mathf.Clamp(intensity + Time.deltaTime / recoveryTime, 0, 1);
        }

        // The value is pushed every frame, even when it has not changed, so the shader always
        // shows the current intensity.
        thisMeshRenderer.material.SetFloat("_Intensity", intensity);

    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Swoord")
        {
            Clear();
        }
    }

    private void Clear()
    {
        // Dividing the intensity lets repeated hits fade it further without ever reaching zero,
        // for example 1 becomes 0.25 and then 0.0625.
        intensity /= 4f;
        ScoreController.Score += 1;
    }

    private void CreatePlane()
    {
        // A half-size of 300 gives a texSize of 0.15. A part at (0,0) therefore samples UVs from
        // 0.35 to 0.65, which is its own piece of a 2000-unit-wide image.
        texSize = size / 2000;
        Mesh msh = new Mesh();
        GetComponent<MeshFilter>().mesh = msh;
        Vector3[] vertices = { 
            new Vector3(-size, size, 0), 
            new Vector3(size, size, 0), 
            new Vector3(size, -size, 0), 
            new Vector3(-size, -size, 0) 
        };
        msh.vertices = vertices;
        Vector2[] newUV1 =
        {
            new Vector2(0.5f + position.x/2000 - texSize,0.5f + position.y/2000 + texSize),
            new Vector2(0.5f + position.x/2000 + texSize,0.5f + position.y/2000 + texSize),
            new Vector2(0.5f + position.x/2000 + texSize,0.5f + position.y/2000 - texSize),
            new Vector2(0.5f + position.x/2000 - texSize,0.5f + position.y/2000 - texSize),

        };
        msh.uv = newUV1;

        // The second UV set covers the whole 0 to 1 range, so the shader can use the quad's local
        // coordinates next to the shared-texture ones.
        Vector2[] newUV2 =
        {
            new Vector2(0,1),
            new Vector2(1,1),
            new Vector2(1,0),
            new Vector2(0,0),

        };
        msh.uv2 = newUV2;

        // Two triangles, 0-1-2 and 2-3-0, cover the quad.
        msh.triangles = newTriangles;

        thisMeshRenderer.sortingOrder = Layer;
    }

}
