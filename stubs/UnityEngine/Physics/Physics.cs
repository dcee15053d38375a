// Stand-in for the engine's Physics (UnityEngine): ray casts, sphere casts and overlaps against the
// live colliders, and the fixed step that integrates rigidbodies and raises trigger messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        private const float Unlimited = float.PositiveInfinity;

        // Pairs of colliders touching at the end of the last step, one of them a trigger.
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out RaycastHit _, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction, false).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        // Colliders the sphere overlaps at its start are not reported, as with ray casts.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCast(ray.origin, radius, ray.direction, out RaycastHit _, maxDistance, layerMask, queryTriggerInteraction);
        }

        // Colliders overlapping the sphere at its start are included with distance 0, point zero
        // and the normal against the sweep.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Unlimited, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCastAll(ray.origin, radius, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (c.OverlapsSphere(position, radius))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        private static List<Collider> Candidates(int layerMask, QueryTriggerInteraction qti)
        {
            bool triggers = qti == QueryTriggerInteraction.Collide || (qti == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            List<Collider> list = new List<Collider>();
            foreach (Collider c in EngineLoop.LiveComponents<Collider>())
            {
                if (c == null || !c.enabled || (c.isTrigger && !triggers))
                {
                    continue;
                }
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                list.Add(c);
            }
            return list;
        }

        // Every hit along the cast, in the colliders' order: the engine leaves the order of the *All queries
        // undefined.
        private static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction qti, bool includeStartOverlaps)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f || maxDistance < 0f)
            {
                return hits;
            }
            foreach (Collider c in Candidates(layerMask, qti))
            {
                if (includeStartOverlaps && radius > 0f && c.OverlapsSphere(origin, radius))
                {
                    hits.Add(new RaycastHit { m_Collider = c, point = Vector3.zero, normal = -dir, distance = 0f });
                    continue;
                }
                if (c.SphereCast(origin, radius, dir, maxDistance, out float distance, out Vector3 normal))
                {
                    Vector3 centre = origin + dir * distance;
                    hits.Add(new RaycastHit { m_Collider = c, point = centre - normal * radius, normal = normal, distance = distance });
                }
            }
            return hits;
        }

        private static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            if (hits.Count == 0)
            {
                hitInfo = default(RaycastHit);
                return false;
            }
            hitInfo = hits[0];
            foreach (RaycastHit hit in hits)
            {
                if (hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                }
            }
            return true;
        }

        // ---- simulation ----

        // One fixed step: integrate every live non-kinematic rigidbody, then send OnTriggerEnter /
        // OnTriggerExit for pairs (one a trigger, one on a rigidbody) that began or stopped overlapping.
        public static void Simulate(float step)
        {
            foreach (Rigidbody body in new List<Rigidbody>(EngineLoop.LiveComponents<Rigidbody>()))
            {
                if (body != null)
                {
                    body.Step(step, gravity);
                }
            }
            UpdateTriggers();
        }

        private static void UpdateTriggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (Collider c in EngineLoop.LiveComponents<Collider>())
            {
                if (c != null && c.enabled)
                {
                    all.Add(c);
                }
            }
            Rigidbody[] bodies = new Rigidbody[all.Count];
            Bounds[] boxes = new Bounds[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                bodies[i] = all[i].attachedRigidbody;
                boxes[i] = all[i].bounds;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(new PairComparer());
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (!all[i].isTrigger && !all[j].isTrigger)
                    {
                        continue;
                    }
                    if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && (object)bodies[i] == bodies[j]))
                    {
                        continue;
                    }
                    if (boxes[i].Intersects(boxes[j]) && Overlap(all[i], all[j]))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) pair in touching)
            {
                if (!now.Contains(pair))
                {
                    exited.Add(pair);
                }
            }
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) pair in now)
            {
                if (!touching.Contains(pair))
                {
                    entered.Add(pair);
                }
            }
            touching = now;
            foreach ((Collider a, Collider b) in exited)
            {
                // A collider that was destroyed or switched off gets no exit message, as in the engine.
                if (Alive(a) && Alive(b))
                {
                    Notify("OnTriggerExit", a, b);
                }
            }
            // Only enter and exit messages are sent, so a pair that stays touching gets no
            // OnTriggerStay here, unlike Unity, which sends it on every physics step while the
            // pair overlaps.
            foreach ((Collider a, Collider b) in entered)
            {
                Notify("OnTriggerEnter", a, b);
            }
        }

        private static bool Alive(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        // Exact when one shape is a sphere, else the world bounds (already known to intersect).
        private static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider)
            {
                Bounds s = a.bounds;
                return b.OverlapsSphere(s.center, s.extents.x);
            }
            if (b is SphereCollider)
            {
                Bounds s = b.bounds;
                return a.OverlapsSphere(s.center, s.extents.x);
            }
            // Two shapes where neither is a sphere count as touching as soon as their world bounds
            // intersect, unlike Unity, which tests the exact shapes. Rotated boxes that only share
            // bounding space still raise trigger messages here.
            return true;
        }

        // Each side hears of the other, on its own object and on its rigidbody's object.
        private static void Notify(string message, Collider a, Collider b)
        {
            Send(message, a, b);
            if (Alive(a) && Alive(b))
            {
                Send(message, b, a);
            }
        }

        private static void Send(string message, Collider self, Collider other)
        {
            GameObject go = self.gameObject;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && (object)body.gameObject != go && self != null && other != null)
            {
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }

        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            // Unordered: (a, b) and (b, a) are the same pair.
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2))
                    || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }
    }
}
