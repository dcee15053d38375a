// Stand-in for the engine's colliders (UnityEngine): Collider and its box, sphere, capsule and
// terrain shapes, with the ray, sphere-sweep and overlap tests the Physics queries run on them.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public bool isTrigger;

        // The rigidbody on this object or its nearest ancestor that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        // World-space axis-aligned box around the shape.
        public abstract Bounds bounds { get; }

        public abstract Vector3 ClosestPoint(Vector3 position);

        // Ray cast against the shape's surface; misses when the ray starts inside the shape.
        internal abstract bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal);

        // Sweep of a sphere of the given radius; distance is how far the sphere's centre travels.
        internal abstract bool SphereCast(Vector3 origin, float radius, Vector3 dir, float maxDistance, out float distance, out Vector3 normal);

        internal bool OverlapsSphere(Vector3 center, float radius)
        {
            return (ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
        }

        internal static float MaxAbs(Vector3 v)
        {
            return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
        }

        // Smallest t >= 0 where |origin + dir t - center| = radius, entering the sphere.
        internal static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 center, float radius, out float t)
        {
            Vector3 m = origin - center;
            float b = Vector3.Dot(m, dir);
            float c = m.sqrMagnitude - radius * radius;
            t = 0f;
            if (c <= 0f)
            {
                return false;
            }
            if (b > 0f)
            {
                return false;
            }
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            t = -b - MathF.Sqrt(disc);
            return true;
        }

        // Entry of a ray into a capsule (segment a-b swept by radius), origin outside.
        internal static bool RayCapsule(Vector3 origin, Vector3 dir, Vector3 a, Vector3 b, float radius, out float t, out Vector3 normal)
        {
            t = float.PositiveInfinity;
            normal = Vector3.zero;
            if (SegmentDistanceSq(origin, a, b) <= radius * radius)
            {
                return false;
            }
            Vector3 axis = b - a;
            float len = axis.magnitude;
            bool hit = false;
            if (len > 1e-6f)
            {
                Vector3 n = axis / len;
                Vector3 oa = origin - a;
                Vector3 dPerp = dir - n * Vector3.Dot(dir, n);
                Vector3 oPerp = oa - n * Vector3.Dot(oa, n);
                float qa = dPerp.sqrMagnitude;
                float qb = Vector3.Dot(oPerp, dPerp);
                float qc = oPerp.sqrMagnitude - radius * radius;
                float disc = qb * qb - qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float tc = (-qb - MathF.Sqrt(disc)) / qa;
                    float s = Vector3.Dot(oa + dir * tc, n);
                    if (tc >= 0f && s >= 0f && s <= len)
                    {
                        t = tc;
                        Vector3 p = origin + dir * tc;
                        normal = (p - (a + n * s)).normalized;
                        hit = true;
                    }
                }
            }
            float te;
            if (RaySphere(origin, dir, a, radius, out te) && te < t)
            {
                t = te;
                normal = (origin + dir * te - a).normalized;
                hit = true;
            }
            if (RaySphere(origin, dir, b, radius, out te) && te < t)
            {
                t = te;
                normal = (origin + dir * te - b).normalized;
                hit = true;
            }
            return hit;
        }

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float l = ab.sqrMagnitude;
            if (l < 1e-12f)
            {
                return a;
            }
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        internal static float SegmentDistanceSq(Vector3 p, Vector3 a, Vector3 b)
        {
            return (ClosestOnSegment(p, a, b) - p).sqrMagnitude;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        private Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        private float WorldRadius { get { return radius * MaxAbs(transform.lossyScale); } }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius;
                return new Bounds(WorldCenter, new Vector3(2f * r, 2f * r, 2f * r));
            }
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = WorldCenter;
            Vector3 d = position - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? position : c + d.normalized * r;
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            return SphereCast(origin, 0f, dir, maxDistance, out distance, out normal);
        }

        internal override bool SphereCast(Vector3 origin, float radius, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter;
            normal = Vector3.zero;
            if (!RaySphere(origin, dir, c, WorldRadius + radius, out distance) || distance > maxDistance)
            {
                return false;
            }
            normal = (origin + dir * distance - c).normalized;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        // Axis of the capsule: 0 = X, 1 = Y, 2 = Z.
        public int direction = 1;

        private void World(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            float axisScale = Math.Abs(s[direction]);
            float sideScale = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (i != direction)
                {
                    sideScale = Math.Max(sideScale, Math.Abs(s[i]));
                }
            }
            r = radius * sideScale;
            float half = Math.Max(0f, height * axisScale * 0.5f - r);
            Vector3 axis = Vector3.zero;
            axis[direction] = 1f;
            Vector3 c = transform.TransformPoint(center);
            Vector3 worldAxis = (transform.rotation * axis).normalized;
            a = c - worldAxis * half;
            b = c + worldAxis * half;
        }

        public override Bounds bounds
        {
            get
            {
                World(out Vector3 a, out Vector3 b, out float r);
                Bounds box = new Bounds(a, new Vector3(2f * r, 2f * r, 2f * r));
                box.Encapsulate(new Bounds(b, new Vector3(2f * r, 2f * r, 2f * r)));
                return box;
            }
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            World(out Vector3 a, out Vector3 b, out float r);
            Vector3 q = ClosestOnSegment(position, a, b);
            Vector3 d = position - q;
            return d.sqrMagnitude <= r * r ? position : q + d.normalized * r;
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            return SphereCast(origin, 0f, dir, maxDistance, out distance, out normal);
        }

        internal override bool SphereCast(Vector3 origin, float radius, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            World(out Vector3 a, out Vector3 b, out float r);
            return RayCapsule(origin, dir, a, b, r + radius, out distance, out normal) && distance <= maxDistance;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Oriented box in world space: centre, unit axes and half extents along them.
        private void World(out Vector3 c, out Vector3[] axes, out Vector3 half)
        {
            Quaternion rot = transform.rotation;
            c = transform.TransformPoint(center);
            axes = new[] { rot * Vector3.right, rot * Vector3.up, rot * Vector3.forward };
            Vector3 s = transform.lossyScale;
            half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
        }

        public override Bounds bounds
        {
            get
            {
                World(out Vector3 c, out Vector3[] axes, out Vector3 half);
                Vector3 e = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        e[i] += Math.Abs(axes[j][i]) * half[j];
                    }
                }
                return new Bounds(c, e * 2f);
            }
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            World(out Vector3 c, out Vector3[] axes, out Vector3 half);
            Vector3 d = position - c;
            Vector3 result = c;
            for (int i = 0; i < 3; i++)
            {
                result += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -half[i], half[i]);
            }
            return result;
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            return SphereCast(origin, 0f, dir, maxDistance, out distance, out normal);
        }

        // The sphere sweep treats the box as grown by the radius on every side (corners included).
        internal override bool SphereCast(Vector3 origin, float radius, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            // Unity's sweep rounds the grown box at its edges and corners, so near them this stub
            // can report a hit, a shorter distance or a face normal where Unity reports a miss, a
            // longer distance or a normal pointing away from the touched edge or corner.
            World(out Vector3 c, out Vector3[] axes, out Vector3 half);
            distance = 0f;
            normal = Vector3.zero;
            Vector3 o = origin - c;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float h = half[i] + radius;
                float lo = Vector3.Dot(o, axes[i]);
                float ld = Vector3.Dot(dir, axes[i]);
                if (Math.Abs(ld) < 1e-12f)
                {
                    if (lo < -h || lo > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h - lo) / ld;
                float t2 = (h - lo) / ld;
                float sign = -1f;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    sign = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    enterAxis = i;
                    enterSign = sign;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (tMin < 0f || enterAxis < 0 || tMin > maxDistance)
            {
                return false;
            }
            distance = tMin;
            normal = axes[enterAxis] * enterSign;
            return true;
        }
    }

    // Height field from the TerrainData: the surface is the terrain object's position plus the
    // bilinear height times size.y over the rectangle position .. position + size (x, z).
    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;

        public override Bounds bounds
        {
            get
            {
                Vector3 p = transform.position;
                Vector3 size = terrainData != null ? terrainData.size : Vector3.zero;
                Bounds b = new Bounds(p, Vector3.zero);
                b.Encapsulate(p + size);
                return b;
            }
        }

        // Height of the surface at world x, z (inside the footprint).
        internal float SurfaceHeight(float x, float z, out Vector3 normal)
        {
            Vector3 p = transform.position;
            Vector3 size = terrainData.size;
            int res = terrainData.heightmapResolution;
            float cells = Math.Max(1, res - 1);
            float gx = Mathf.Clamp((x - p.x) / size.x, 0f, 1f) * cells;
            float gz = Mathf.Clamp((z - p.z) / size.z, 0f, 1f) * cells;
            int ix = Math.Min((int)gx, Math.Max(0, res - 2));
            int iz = Math.Min((int)gz, Math.Max(0, res - 2));
            float fx = gx - ix;
            float fz = gz - iz;
            int w = Math.Min(2, res - ix);
            int h = Math.Min(2, res - iz);
            float[,] hs = terrainData.GetHeights(ix, iz, w, h);
            float h00 = hs[0, 0];
            float h10 = w > 1 ? hs[0, 1] : h00;
            float h01 = h > 1 ? hs[1, 0] : h00;
            float h11 = w > 1 && h > 1 ? hs[1, 1] : h00;
            // Unity's terrain collider splits each heightmap cell into two triangles, so between
            // samples the height and normal of this bilinear surface can differ from what Unity
            // hits.
            float near = h00 + (h10 - h00) * fx;
            float far = h01 + (h11 - h01) * fx;
            float height = (near + (far - near) * fz) * size.y;
            float cellX = size.x / cells;
            float cellZ = size.z / cells;
            float dhdx = ((h10 - h00) * (1f - fz) + (h11 - h01) * fz) * size.y / cellX;
            float dhdz = ((h01 - h00) * (1f - fx) + (h11 - h10) * fx) * size.y / cellZ;
            normal = new Vector3(-dhdx, 1f, -dhdz).normalized;
            return p.y + height;
        }

        private bool InFootprint(Vector3 q)
        {
            Vector3 p = transform.position;
            Vector3 size = terrainData.size;
            return q.x >= p.x && q.x <= p.x + size.x && q.z >= p.z && q.z <= p.z + size.z;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            // Unity's Collider.ClosestPoint supports only box, sphere, capsule and convex mesh
            // colliders; this stub also answers for terrain, clamping to the footprint and
            // dropping points above the surface onto it.
            if (terrainData == null)
            {
                return position;
            }
            Bounds b = bounds;
            Vector3 q = position;
            q.x = Mathf.Clamp(q.x, b.min.x, b.max.x);
            q.z = Mathf.Clamp(q.z, b.min.z, b.max.z);
            float y = SurfaceHeight(q.x, q.z, out Vector3 _);
            // Below the surface counts as inside the ground.
            if (q.y > y)
            {
                q.y = y;
            }
            return q;
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            return SphereCast(origin, 0f, dir, maxDistance, out distance, out normal);
        }

        // Marches the ray over the footprint in half-cell steps until the (lowest point of the)
        // sphere passes from above the surface to below it, then bisects the crossing.
        internal override bool SphereCast(Vector3 origin, float radius, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.up;
            if (terrainData == null)
            {
                return false;
            }
            Bounds b = bounds;
            b.Expand(2f * radius);
            if (!b.IntersectRay(new Ray(origin, dir), out float enter))
            {
                return false;
            }
            float exit = maxDistance;
            if (b.IntersectRay(new Ray(origin + dir * Math.Min(maxDistance, 1e7f), -dir), out float back))
            {
                exit = Math.Min(maxDistance, Math.Min(maxDistance, 1e7f) - back);
            }
            if (enter > exit)
            {
                return false;
            }
            Vector3 size = terrainData.size;
            float cells = Math.Max(1, terrainData.heightmapResolution - 1);
            float step = Math.Max(0.01f, Math.Min(size.x, size.z) / cells * 0.5f);
            float prevT = enter;
            float prevGap = Gap(origin + dir * prevT, radius);
            if (prevGap <= 0f && enter <= 0f)
            {
                // Starts under the surface: no hit, as for the other shapes.
                return false;
            }
            // The fixed half-cell steps can pass over a ridge narrower than a step without seeing
            // a crossing, so this stub can miss terrain that Unity's query hits.
            for (float t = enter + step; ; t += step)
            {
                float tt = Math.Min(t, exit);
                float gap = Gap(origin + dir * tt, radius);
                if (prevGap > 0f && gap <= 0f)
                {
                    float lo = prevT;
                    float hi = tt;
                    for (int i = 0; i < 24; i++)
                    {
                        float mid = (lo + hi) * 0.5f;
                        if (Gap(origin + dir * mid, radius) > 0f)
                        {
                            lo = mid;
                        }
                        else
                        {
                            hi = mid;
                        }
                    }
                    Vector3 at = origin + dir * hi;
                    SurfaceHeight(at.x, at.z, out normal);
                    distance = hi;
                    return true;
                }
                prevT = tt;
                prevGap = gap;
                if (tt >= exit)
                {
                    return false;
                }
            }
        }

        // Height of the sphere's bottom above the surface (positive = clear), off the footprint = clear.
        private float Gap(Vector3 p, float radius)
        {
            if (!InFootprint(p))
            {
                return 1f;
            }
            // Only the height straight under the centre is compared, so on a slope the sphere's
            // side already touches the ground before the gap reaches zero; the stub reports the
            // hit later and with a longer distance than Unity's sweep, which stops at the first
            // touch.
            return p.y - radius - SurfaceHeight(p.x, p.z, out Vector3 _);
        }
    }
}
