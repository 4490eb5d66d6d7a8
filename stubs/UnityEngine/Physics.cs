// Stand-in for the Unity engine (UnityEngine): Physics.Raycast against box and sphere colliders, Ray, RaycastHit, LayerMask; no renderer.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    /// <summary>
    /// Only the hit point is public here, while Unity's RaycastHit also gives the distance, normal,
    /// collider and transform.
    /// </summary>
    public struct RaycastHit
    {
        internal Vector3 p;
        internal float d;
        public Vector3 point => p;
    }

    public struct LayerMask
    {
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
    }

    /// <summary>
    /// Colliders here have no trigger flag, so a trigger cannot be told apart, while Unity's
    /// default raycast settings still hit trigger colliders.
    /// </summary>
    public class Collider : Component
    {
        internal bool enabledField = true;
        public bool enabled { get => enabledField; set => enabledField = value; }

        // Distance along the ray (direction normalized) to where it enters the collider; no hit from inside.
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        Vector3 c, s = Vector3.one;
        public Vector3 center { get => c; set => c = value; }
        public Vector3 size { get => s; set => s = value; }

        internal override bool Hit(Ray ray, out float distance)
        {
            // In the box's local space the ray keeps its parameter, which is the world distance.
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = (i == 0 ? c.x - s.x / 2 : i == 1 ? c.y - s.y / 2 : c.z - s.z / 2);
                float hi = (i == 0 ? c.x + s.x / 2 : i == 1 ? c.y + s.y / 2 : c.z + s.z / 2);
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) { distance = 0; return false; } continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            distance = tmin;
            return tmin <= tmax && tmin >= 0;
        }
    }

    public class SphereCollider : Collider
    {
        Vector3 c;
        float r = 0.5f;
        public Vector3 center { get => c; set => c = value; }
        public float radius { get => r; set => r = value; }

        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 sc = transform.TransformPoint(c), ls = transform.lossyScale;
            float rad = r * Math.Max(Math.Abs(ls.x), Math.Max(Math.Abs(ls.y), Math.Abs(ls.z)));
            Vector3 oc = ray.origin - sc;
            float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - rad * rad, disc = b * b - cc;
            distance = -b - (float)Math.Sqrt(Math.Max(disc, 0));
            return disc >= 0 && cc > 0 && distance >= 0;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var ray = new Ray(origin, direction);
            hitInfo = default;
            bool any = false;
            foreach (var g in EngineHost.objects)
            {
                if ((layerMask & (1 << g.layer)) == 0 || !g.activeInHierarchy || !EngineHost.InScene(g)) continue;
                foreach (var comp in g.comps)
                    if (comp is Collider col && col.enabledField && col.Hit(ray, out float d) && d <= maxDistance && (!any || d < hitInfo.d))
                    {
                        any = true;
                        hitInfo = new RaycastHit { p = ray.origin + ray.direction * d, d = d };
                    }
            }
            return any;
        }
    }
}
