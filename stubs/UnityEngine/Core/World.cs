// Stand-in for Unity's physics (box colliders in world space, ray casts, trigger contacts), camera
// (perspective projection), touch input and screen, and the components that are not rendered here:
// renderers, materials, meshes, Animator/Animation, AudioSource, ParticleSystem, TextMesh, Graphics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual (Vector3 min, Vector3 max) Bounds() => (transform.position, transform.position);
        internal bool Live => enabled && !m_Destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// This returns the world axis-aligned box around the eight transformed corners, so a
        /// rotated box is tested larger than Unity's oriented collider.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            return (min, max);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider a, Collider b)> s_Contacts = new HashSet<(Collider, Collider)>();
        const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider> Colliders() => SceneManagement.SceneManager.s_Roots.ToArray()
            .SelectMany(r => r.GetComponentsInChildren<Collider>()).Where(c => c.enabled);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var (min, max) = c.Bounds();
                // tMin starts at 0, so a ray that starts inside a box hits it at distance 0,
                // whereas Unity's ray casts ignore colliders that contain the origin.
                float tMin = 0, tMax = maxDistance;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-7f) { miss = origin[i] < min[i] || origin[i] > max[i]; continue; }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                    miss = tMin > tMax;
                }
                if (!miss) hits.Add(new RaycastHit { collider = c, distance = tMin, point = origin + dir * tMin });
            }
            return hits.ToArray();
        }

        /// <summary>Sends OnTriggerEnter to both objects when two live colliders, one a trigger, start to overlap.</summary>
        internal static void CheckTriggers()
        {
            // No Rigidbody is needed here, and only OnTriggerEnter is sent, never OnTriggerStay or
            // OnTriggerExit as in Unity.
            Collider[] all = Colliders().ToArray();
            foreach (Collider a in all.Where(c => c.isTrigger))
                foreach (Collider b in all)
                {
                    if (a == b || (b.isTrigger && b.GetHashCode() < a.GetHashCode())) continue;
                    var key = (a, b);
                    var (amin, amax) = a.Bounds();
                    var (bmin, bmax) = b.Bounds();
                    bool overlap = amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
                    if (!overlap) { s_Contacts.Remove(key); continue; }
                    if (!s_Contacts.Add(key)) continue;
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    if (b.Live && a.Live) b.gameObject.SendMessage("OnTriggerEnter", a);
                }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed, writable portrait size, where Unity's width and height are read-only
        /// and report the real screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public RenderTexture targetTexture;
        /// <summary>
        /// This picks the first MainCamera-tagged camera even when it is disabled, while Unity's
        /// Camera.main takes only enabled ones.
        /// </summary>
        public static Camera main => SceneManagement.SceneManager.s_Roots.ToArray()
            .SelectMany(r => r.GetComponentsInChildren<Camera>()).FirstOrDefault(c => c.CompareTag("MainCamera"));
        float aspect => Screen.width / (float)Screen.height;
        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = p.x / (p.z * TanHalf * aspect), y = p.y / (p.z * TanHalf);
            return new Vector3((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float x = position.x / Screen.width * 2 - 1, y = position.y / Screen.height * 2 - 1;
            Vector3 p = new Vector3(x * position.z * TanHalf * aspect, y * position.z * TanHalf, position.z);
            return transform.position + transform.rotation * p;
        }
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>The touches of this frame, set by the player.</summary>
        internal static Touch[] s_Touches = new Touch[0];
        /// <summary>True while the player's touch is aimed at UI (EventSystem.IsPointerOverGameObject).</summary>
        internal static bool pointerOverUI;
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        public Material sharedMaterial;
        public Material material
        {
            // The instance copies only the name and color, without the " (Instance)" suffix that
            // Unity adds to the name.
            get => m_Material ??= sharedMaterial == null ? new Material() : new Material { name = sharedMaterial.name, color = sharedMaterial.color };
            set => m_Material = value;
        }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh sharedMesh, mesh; }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public TextAnchor anchor;
    }

    /// <summary>Not animated: Play and CrossFade record the state asked for.</summary>
    public class Animator : Behaviour
    {
        internal string m_State;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { m_State = stateName; }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) { m_State = stateName; }
        public void Update(float deltaTime) { }
    }

    public class Animation : Behaviour
    {
        internal string m_Clip;
        public bool isPlaying => m_Clip != null;
        /// <summary>
        /// This returns true for any name, where Unity returns false when the clip does not exist.
        /// </summary>
        public bool Play(string animation) { m_Clip = animation; return true; }
        public void Stop() { m_Clip = null; }
        public void Stop(string name) { if (m_Clip == name) m_Clip = null; }
        public AnimationState this[string name] => new AnimationState();
    }

    /// <summary>Clips carry no length here.</summary>
    public class AnimationState { public float length => 0; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Playing never ends by itself, since no time passes for the clip, while in Unity a
        /// non-looping clip stops at its end.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        internal Color m_StartColor = Color.white;
        internal float m_Lifetime = 1;
        internal bool m_Loop;
        public MainModule main => new MainModule(this);
        public bool loop { get => m_Loop; set => m_Loop = value; }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public MinMaxGradient startColor { get => new MinMaxGradient(m_System.m_StartColor); set => m_System.m_StartColor = value.color; }
            public MinMaxCurve startLifetime { get => new MinMaxCurve(m_System.m_Lifetime); set => m_System.m_Lifetime = value.constant; }
            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
        }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public static class Graphics
    {
        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices) { }
    }
}

namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor;
        public static Color ambientLight;
    }
}
