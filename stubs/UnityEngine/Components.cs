// Stand-in for Unity's built-in components and assets that src uses: renderers, materials, textures,
// rigidbodies and colliders (no simulation: raycasts answer from the colliders' world boxes), the
// orthographic camera, Canvas/RectTransform, Animator and AudioSource (they record what is set on them),
// and the immediate-mode GUI (plain values).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        Sprite() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        Shader() { }

        // Every shader name is known here.
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        internal Renderer owner;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        Material() : this(Shader.Find("Standard")) { }
        public Material(Shader shader) { this.shader = shader; name = "Material"; mainTextureScale = Vector2.one; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader;
            mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
            foreach (KeyValuePair<string, float> f in source.floats) floats[f.Key] = f.Value;
        }

        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Texture : Object
    {
        protected int w, h;
        protected Texture() { }
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        // A blank placeholder asset.
        Texture2D() : this(64, 64) { }
        public Texture2D(int width, int height) { w = width; h = height; pixels = new Color[width * height]; }

        // Rows from the bottom, left to right, as the engine orders them.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * w + x, block, row * blockWidth, blockWidth);
            return block;
        }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
        public void Apply() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public Vector2[] uv2 { get; set; }
        public int[] triangles { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        Material[] materials = new Material[0];

        public int sortingOrder { get; set; }
        public Material sharedMaterial
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { if (materials.Length == 0) materials = new Material[1]; materials[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])materials.Clone(); } set { materials = (Material[])value.Clone(); } }
        // The renderer's own copy of its first material, made on first use as the engine does.
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m == null || m.owner != this)
                {
                    m = m == null ? new Material(Shader.Find("Standard")) : new Material(m);
                    m.owner = this;
                    sharedMaterial = m;
                }
                return m;
            }
            set { sharedMaterial = value; }
        }
        // A unit box at the transform's position, scaled by its lossyScale.
        public Bounds bounds { get { return Physics.Box(transform, Vector3.one); } }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class EllipsoidParticleEmitter : Component { }

    public enum ForceMode { Acceleration = 5 }

    // No simulation: forces change the velocity at once, as one fixed step would.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode) { velocity += force * Time.fixedDeltaTime; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public class Collider : Component
    {
        public Bounds bounds { get { return Physics.Box(transform, Vector3.one); } }

        // Hits the collider's world box from outside, within maxDistance.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float d;
            if (!bounds.IntersectRay(ray, out d) || d < 0 || d > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(d), distance = d };
            return true;
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 LocalSize { get { return Vector2.one; } }
        public Bounds bounds { get { return Physics.Box(transform, LocalSize); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize { get { return size; } }
    }

    // Built by the host or a test that sends OnCollisionEnter and the like, as the physics engine would.
    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        // The nearest active collider on the mask's layers whose world box the ray enters.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit h;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out h, maxDistance)) continue;
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            }
            return found;
        }

        internal static Bounds Box(Transform t, Vector3 size)
        {
            Vector3 s = Vector3.Scale(t.LossyScale, size);
            return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        // Every active, enabled 2D collider the segment crosses, nearest first; one the origin lies in is hit at 0.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                var flat = new Bounds((Vector2)b.center, (Vector2)b.size);
                float d;
                if (!flat.IntersectRay(ray, out d)) continue;
                d = Math.Max(d, 0f);
                if (d <= distance) hits.Add(new RaycastHit2D { collider = c, point = ray.GetPoint(d), distance = d });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    // An orthographic camera looking along its transform's forward.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // The active camera tagged "MainCamera", else the first active camera.
        public static Camera main
        {
            get
            {
                Camera[] all = Object.FindObjectsOfType<Camera>();
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        // Screen pixels to world; position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * halfWidth, (position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), transform.forward);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    // Anchors and pivot sit at the centre: anchoredPosition is the local position, rect is sizeDelta around it.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }

    public static class RectTransformUtility
    {
        // cam null: an overlay canvas, whose world units are screen pixels.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                float enter;
                if (!new Plane(rect.rotation * Vector3.back, rect.position).Raycast(ray, out enter)) { localPoint = Vector2.zero; return false; }
                world = ray.GetPoint(enter);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    // Records what is set on it: Triggers (in order) and Parameters (last value by name).
    public class Animator : Behaviour
    {
        public readonly List<string> Triggers = new List<string>();
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) { Triggers.Add(name); }
        public void SetBool(string name, bool value) { Parameters[name] = value; }
        public void SetFloat(string name, float value) { Parameters[name] = value; }
        public void SetInteger(string name, int value) { Parameters[name] = value; }
        public bool GetBool(string name) { object v; return Parameters.TryGetValue(name, out v) && v is bool b && b; }
    }

    // A placeholder clip: one second at 44100 Hz.
    public class AudioClip : Object
    {
        int sampleCount = 44100, rate = 44100;
        AudioClip() { }

        public int samples { get { return sampleCount; } }
        public float length { get { return (float)sampleCount / rate; } }
    }

    // Records Play (the clip at each call, in Played); plays silence.
    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public int timeSamples { get; set; }

        public void Play() { Played.Add(clip); }
        public void Pause() { }
        public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
    }

    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
    }

    public sealed class GUILayoutOption
    {
        GUILayoutOption() { }
    }

    public class GUIStyle
    {
        public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
    }

    // Plain immediate-mode layout: nothing is drawn.
    public static class GUILayout
    {
        // Test hook: the text of the button that the next Button call with that text reports as pressed (once).
        public static string Press;

        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            if (text != Press) return false;
            Press = null;
            return true;
        }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
    }
}
