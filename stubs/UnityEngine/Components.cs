// Stand-in for Unity's scene components: Renderer and Material, Camera (a perspective camera whose Render
// copies the screen picture), Light, ParticleSystem (its values and modules, nothing drawn), AudioSource and
// AudioClip, Collider, SphereCollider, BoxCollider, Physics.Raycast, LayerMask and Resources.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.ActiveComponents())
                {
                    if (c is Camera && ((Camera)c).enabled && c.tag == "MainCamera")
                    {
                        return (Camera)c;
                    }
                }
                return null;
            }
        }

        private float TanY { get { return (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        private float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(pos.x, pos.y, 1)) - transform.position);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((v.x / (v.z * TanY * Aspect) + 1) / 2 * Screen.width, (v.y / (v.z * TanY) + 1) / 2 * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 v = new Vector3((s.x / Screen.width * 2 - 1) * TanY * Aspect * s.z, (s.y / Screen.height * 2 - 1) * TanY * s.z, s.z);
            return transform.position + transform.rotation * v;
        }

        /// <summary>
        /// Copies the current screen picture, scaled, into targetTexture instead of drawing the
        /// scene from this camera as Unity does; with no targetTexture this does nothing, where
        /// Unity would render to the screen.
        /// </summary>
        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.CopyScaled(Screen.Picture);
            }
        }
    }

    public enum ParticleSystemShapeType
    {
        Sphere = 0,
        Cone = 4,
        Box = 5
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;
            public MinMaxCurve(float constant) { constantMin = constant; constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        internal class Values
        {
            internal bool shapeOn = true, velocityOn, limitOn, forceOn;
            internal float radius = 1;
            internal Vector3 box = Vector3.one;
            internal MinMaxCurve vx, vy, vz, limit = 1, fx, fy, fz;
            internal Values Clone() { return (Values)MemberwiseClone(); }
        }

        public struct ShapeModule
        {
            internal Values v;
            public bool enabled { get { return v.shapeOn; } set { v.shapeOn = value; } }
            public float radius { get { return v.radius; } set { v.radius = value; } }
            public Vector3 box { get { return v.box; } set { v.box = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            internal Values v;
            public bool enabled { get { return v.velocityOn; } set { v.velocityOn = value; } }
            public MinMaxCurve x { get { return v.vx; } set { v.vx = value; } }
            public MinMaxCurve y { get { return v.vy; } set { v.vy = value; } }
            public MinMaxCurve z { get { return v.vz; } set { v.vz = value; } }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            internal Values v;
            public bool enabled { get { return v.limitOn; } set { v.limitOn = value; } }
            public MinMaxCurve limit { get { return v.limit; } set { v.limit = value; } }
        }

        public struct ForceOverLifetimeModule
        {
            internal Values v;
            public bool enabled { get { return v.forceOn; } set { v.forceOn = value; } }
            public MinMaxCurve x { get { return v.fx; } set { v.fx = value; } }
            public MinMaxCurve y { get { return v.fy; } set { v.fy = value; } }
            public MinMaxCurve z { get { return v.fz; } set { v.fz = value; } }
        }

        private Values values = new Values();

        public float startSize = 1;
        public float startSpeed = 5;
        public bool isPlaying { get; private set; }
        private float playedAt;
        public float time { get { return isPlaying ? Time.time - playedAt : 0; } }

        public ShapeModule shape { get { return new ShapeModule { v = values }; } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule { v = values }; } }
        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime { get { return new LimitVelocityOverLifetimeModule { v = values }; } }
        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule { v = values }; } }

        /// <summary>
        /// Nothing is emitted or simulated here, unlike Unity; Play only records the time that time
        /// counts from, and a second Play while playing keeps the first start.
        /// </summary>
        public void Play() { if (!isPlaying) { playedAt = Time.time; } isPlaying = true; }
        public void Stop() { isPlaying = false; }

        internal override Component Copy()
        {
            ParticleSystem ps = (ParticleSystem)base.Copy();
            ps.values = values.Clone();
            return ps;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying turns true whenever a clip is set and stays so until Stop, since nothing
        /// sounds in this stub; in Unity it turns false once a clip that does not loop has
        /// finished.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
        }

        /// <summary>
        /// The delay is ignored and playback starts at once, where Unity waits delay seconds.
        /// </summary>
        public void PlayDelayed(float delay)
        {
            Play();
        }

        public void Stop() { isPlaying = false; }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            T asset = Load(path) as T;
            // A missing AudioClip gives a new empty clip named after the last path part ("a/b"
            // gives "b") rather than null, as Unity would give.
            if (asset == null && typeof(T) == typeof(AudioClip))
            {
                asset = (T)(Object)new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) };
            }
            return asset;
        }
    }

    public struct LayerMask
    {
        private static string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "Bubble" };
        private int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        /// <summary>Unity's built-in layers and the project's user layer "Bubble" (9).</summary>
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>The ray's parameter where it enters this collider, in the collider's local space, or -1.</summary>
        internal virtual float Hit(Vector3 origin, Vector3 dir) { return -1; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Hit(Vector3 o, Vector3 d)
        {
            float a = Vector3.Dot(d, d);
            float b = Vector3.Dot(o, d);
            float c = Vector3.Dot(o, o) - radius * radius;
            float disc = b * b - a * c;
            if (disc < 0)
            {
                return -1;
            }
            float t = (-b - Mathf.Sqrt(disc)) / a;
            return t >= 0 ? t : c <= 0 ? 0 : -1;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Hit(Vector3 o, Vector3 d)
        {
            float near = 0, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-8f)
                {
                    if (Mathf.Abs(os[i]) > half[i])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (-half[i] - os[i]) / ds[i];
                float t2 = (half[i] - os[i]) / ds[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Component c in Engine.ActiveComponents())
            {
                Collider col = c as Collider;
                if (col == null || !col.enabled || (layerMask & (1 << col.gameObject.layer)) == 0)
                {
                    continue;
                }
                Transform t = col.transform;
                Vector3 o = t.InverseTransformPoint(ray.origin);
                float k = col.Hit(o, t.InverseTransformPoint(ray.origin + ray.direction) - o);
                // A ray that starts inside a sphere or box collider finds it at distance 0 here,
                // because Hit returns 0 in that case, whereas Unity's raycasts do not report
                // colliders that contain the ray's origin.
                if (k >= 0 && k <= maxDistance && k < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { point = ray.GetPoint(k), distance = k, collider = col };
                }
            }
            if (hitInfo.collider == null)
            {
                hitInfo.distance = 0;
                return false;
            }
            return true;
        }
    }
}
