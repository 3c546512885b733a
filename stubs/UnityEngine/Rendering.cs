// Stand-in for the Unity engine (stubs/UnityEngine): art, renderers, cameras, canvases, animators, particles,
// lights and audio as plain holders of what the code sets and reads; nothing is drawn or played. Rays are cast against
// colliders' bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Most members store what is set and return it or a fixed default. The working parts are the
    /// Camera projection, the Hermite curve evaluation, and a slab test of rays against colliders'
    /// world boxes. RectTransformUtility builds on the projection, and Physics builds on the boxes.
    /// </summary>
    public enum RenderTextureFormat { ARGB32 = 0, RFloat = 14 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1 }
    public enum ScaleMode { StretchToFill }
    public enum CursorMode { Auto }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Nothing = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        internal int depth { get; set; }
        internal RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        /// <summary>
        /// Always reports success and allocates nothing.
        /// </summary>
        public bool Create() => true;
        public void Release() { }
        public void DiscardContents(bool discardColor, bool discardDepth) { }
    }

    public sealed class Sprite : Object
    {
        // blank art: a sprite not made from a texture is one pixel of a blank one
        public Texture2D texture { get; private set; } = new Texture2D(1, 1);
        internal Rect rect { get; private set; } = new Rect(0, 0, 1, 1);
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        internal float pixelsPerUnit { get; private set; } = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        internal static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
    }

    public sealed class Shader : Object
    {
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        Material() { }
        internal Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; values = new Dictionary<string, object>(source.values); name = source.name; }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        T Get<T>(string n, T def) => values.TryGetValue(n, out var v) && v is T t ? t : def;
        public void SetColor(string n, Color c) => values[n] = c;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float f) => values[n] = f;
        public void SetVector(string n, Vector4 v) => values[n] = v;
        public void SetTexture(string n, Texture t) => values[n] = t;
        /// <summary>
        /// Always true, and it activates nothing for GL drawing.
        /// </summary>
        public bool SetPass(int pass) => true;
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal void Clear() => values.Clear();
        public void SetColor(string n, Color c) => values[n] = c;
        public void SetFloat(string n, float f) => values[n] = f;
        public void SetTexture(string n, Texture t) => values[n] = t;
        public void SetVector(string n, Vector4 v) => values[n] = v;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        internal Bounds bounds { get; set; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        internal Mesh mesh { get; set; } = new Mesh();
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material((Shader)null) };
        /// <summary>
        /// Both getters hand back the same shared Material, unlike Unity, whose material getter
        /// makes a per-renderer copy on first use.
        /// </summary>
        public Material material { get => mats.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => mats; set => mats = value; }
        public Material[] sharedMaterials { get => mats; set => mats = value; }
        /// <summary>
        /// A zero-size box at the object's position, unlike Unity, whose bounds enclose the drawn
        /// mesh or sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        /// <summary>
        /// Only empties dest and ignores the block stored by SetPropertyBlock, unlike Unity, which
        /// copies the renderer's stored properties into dest.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.Clear(); }
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> blendShapes = new Dictionary<int, float>();
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public float GetBlendShapeWeight(int index) => blendShapes.TryGetValue(index, out var w) ? w : 0;
        public void SetBlendShapeWeight(int index, float value) => blendShapes[index] = value;
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Falls back to the first camera found when none is tagged MainCamera and does not skip
        /// disabled cameras, unlike Unity, which gives only an enabled tagged camera or null.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>() is Camera[] all && all.Length > 0 ? Array.Find(all, c => c.CompareTag("MainCamera")) ?? all[0] : null;
        public float fieldOfView { get; set; } = 60;
        public float orthographicSize { get; set; } = 5;
        internal bool orthographic { get; set; }
        internal float nearClipPlane { get; set; } = 0.3f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// Always the screen size, even with a targetTexture set, unlike Unity, which then uses the
        /// texture's size.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Draws nothing, so targetTexture keeps its contents.
        /// </summary>
        public void Render() { }

        // a simple pinhole projection of the camera's transform, so that conversions keep their geometry
        float Scale(float z) => orthographic ? pixelHeight / (2 * orthographicSize) : pixelHeight / (2 * z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2));
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            var s = Scale(l.z == 0 ? 1e-5f : l.z);
            return new Vector3(pixelWidth / 2f + l.x * s, pixelHeight / 2f + l.y * s, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var s = Scale(p.z == 0 ? 1e-5f : p.z);
            var l = new Vector3((p.x - pixelWidth / 2f) / s, (p.y - pixelHeight / 2f) / s, p.z);
            return transform.position + transform.rotation * l;
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
            var far = ScreenToWorldPoint(new Vector3(p.x, p.y, 1));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1;
        public int sortingOrder { get; set; }
        public Canvas rootCanvas { get { var c = this; for (var t = transform.parent; t != null; t = t.parent) if (t.GetComponent<Canvas>() is Canvas p) c = p; return c; } }
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        internal bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        Color color = Color.white;
        public void SetColor(Color c) => color = c;
        public void SetAlpha(float a) => color.a = a;
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
        public float spotAngle { get; set; } = 30;
    }

    public sealed class Font : Object
    {
        public Font() { }
        internal Font(string name) { this.name = name; }
        // no glyphs: every character is half the size wide
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { info = new CharacterInfo { index = ch, size = size, advance = size / 2 }; return true; }
    }

    public struct CharacterInfo
    {
        internal int index, size;
        public int advance { get; set; }
    }

    public struct Keyframe
    {
        internal float time { get; set; }
        internal float value { get; set; }
        internal float inTangent { get; set; }
        internal float outTangent { get; set; }
    }

    // evaluated as Hermite segments between its keys, as Unity does
    [Serializable]
    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        internal Keyframe[] keys { get; set; }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (t >= last.time) return last.value;
            int i = 0; while (keys[i + 1].time < t) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        // the collider's box in its object's space: Unity's default, a unit cube around the object
        internal virtual Bounds box => new Bounds(Vector3.zero, Vector3.one);
        // the world bounds of the collider's box, with its object's transform
        internal Bounds bounds
        {
            get
            {
                Bounds local = box, b = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(local.min + Vector3.Scale(local.size, new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1))));
                return b;
            }
        }
    }
    // its box as the prefab or scene gives it (Unity's serialized m_Center and m_Size)
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero, m_Size = Vector3.one;
        internal override Bounds box => new Bounds(m_Center, m_Size);
    }

    // rays are cast against the bounds of the enabled colliders of active objects
    public static class Physics
    {
        // the nearest collider the ray passes through
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(ray);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }
        // every collider the ray passes through, nearest first
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (!c.enabled) continue;
                Bounds b = c.bounds;
                float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z },
                    mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
                // Because near starts at 0, a ray that starts inside a box hits it at distance 0,
                // unlike Unity, which ignores colliders containing the ray's origin. The test also
                // uses the world axis-aligned box, so a rotated collider is hit over a larger
                // area. There is no distance limit or layer mask.
                float near = 0, far = float.MaxValue;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = origin[axis], d = dir[axis], min = mins[axis], max = maxs[axis];
                    if (Math.Abs(d) < 1e-7f) { if (o < min || o > max) near = float.MaxValue; continue; }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) hits.Add(new RaycastHit { point = ray.GetPoint(near), distance = near, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class Handheld { public static void Vibrate() { } }
    // The Android bridge: this machine is no Android device, so a Java object here is inert (calls do nothing, fields read as empty objects).
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Empty<T>();
        public T GetStatic<T>(string fieldName) => Empty<T>();
        static T Empty<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T);
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) { } }

    // immediate-mode drawing: nothing is drawn
    public static class GL
    {
        public const int QUADS = 7;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void TexCoord2(float x, float y) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing, so dest keeps its contents.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain string, not the system clipboard that Unity reads and writes.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class GUI
    {
        public static Color color { get; set; } = UnityEngine.Color.white;
        public static int depth { get; set; }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
    }

    // screen and rectangle conversions through Camera's projection (a null camera is the overlay canvas: screen = world)
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            var ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out var enter)) return false;
            worldPoint = ray.GetPoint(enter);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        internal static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            rect != null && ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
