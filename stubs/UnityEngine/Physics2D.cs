// Stand-in for Unity's plain 2D physics: bodies move, bounce off solid colliders, and send collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        Vector2 velocityValue;
        /// <summary>
        /// A body sleeps only through Sleep, and wakes only through velocity or AddForce; Unity
        /// also puts bodies to sleep and wakes them by itself.
        /// </summary>
        internal bool sleeping;
        public float mass = 1, gravityScale = 1;
        public bool isKinematic;
        public Vector2 velocity { get { return velocityValue; } set { velocityValue = value; if (value != Vector2.zero) sleeping = false; } }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public void AddForce(Vector2 force) { velocity = velocityValue + force * (Time.fixedDeltaTime / mass); sleeping = false; }
        public void Sleep() { sleeping = true; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>
        /// Only this object is searched here, while Unity's attachedRigidbody also finds a
        /// Rigidbody2D on a parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal Vector2 Half(Vector2 size) { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 HalfSize { get { return Half(size); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { contacts.Clear(); overlaps.Clear(); }

        static List<Collider2D> Live()
        {
            List<Collider2D> all = new List<Collider2D>();
            foreach (GameObject root in Engine.Roots)
                foreach (Transform t in root.transform.SelfAndDescendants())
                    if (t.gameObject.activeInHierarchy)
                        all.AddRange(t.gameObject.GetComponents<Collider2D>().Where(c => c.enabled));
            return all;
        }

        static bool Moving(Collider2D c) { Rigidbody2D rb = c.attachedRigidbody; return rb != null && !rb.isKinematic; }

        internal static void Step(float dt)
        {
            List<Collider2D> all = Live();
            foreach (Rigidbody2D rb in all.Select(c => c.attachedRigidbody).Where(r => r != null && !r.isKinematic && !r.sleeping).Distinct())
            {
                rb.velocity += gravity * (rb.gravityScale * dt);
                rb.position += rb.velocity * dt;
            }
            var touching = new HashSet<(Collider2D, Collider2D)>(contacts.Where(p => p.Item1.attachedRigidbody != null && p.Item1.attachedRigidbody.sleeping && all.Contains(p.Item1) && all.Contains(p.Item2)));
            var entered = new List<(Collider2D, Collider2D)>();
            // Only a moving body against a non-moving collider is resolved, so two dynamic bodies
            // pass through each other, unlike Unity.
            foreach (Collider2D a in all.Where(c => Moving(c) && !c.isTrigger && !c.attachedRigidbody.sleeping))
                foreach (Collider2D b in all.Where(c => !Moving(c) && !c.isTrigger))
                {
                    if (!Penetration(a, b, out Vector2 normal, out float depth)) continue;
                    Rigidbody2D rb = a.attachedRigidbody;
                    rb.position += normal * depth;
                    float along = Vector2.Dot(rb.velocity, normal);
                    // The velocity is mirrored in full, a perfectly elastic bounce, whereas in
                    // Unity a body without a physics material does not bounce.
                    if (along < 0) rb.velocity -= normal * (2 * along);
                    touching.Add((a, b));
                    if (!contacts.Contains((a, b))) entered.Add((a, b));
                }
            // No Stay or Exit messages (collision or trigger) are ever sent here, unlike Unity.
            contacts = touching;
            foreach (var (a, b) in entered)
            {
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var triggered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Trigger pairs need no Rigidbody2D here, while Unity sends trigger messages
                    // only when one of the pair has one.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    if (!Penetration(a, b, out _, out _)) continue;
                    now.Add((a, b));
                    if (!overlaps.Contains((a, b))) triggered.Add((a, b));
                }
            overlaps = now;
            foreach (var (a, b) in triggered)
            {
                if (!a.destroyed && a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerEnter2D", b);
                if (!b.destroyed && b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
        }

        /// <summary>How far collider a must move, along normal, to leave collider b.</summary>
        static bool Penetration(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
        {
            normal = Vector2.zero;
            depth = 0;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                Vector2 d = ca.Center - cb.Center;
                float dist = d.magnitude, r = ca.WorldRadius + cb.WorldRadius;
                if (dist >= r) return false;
                normal = dist > 1e-5f ? d / dist : Vector2.up;
                depth = r - dist;
                return true;
            }
            if (a is CircleCollider2D circle && b is BoxCollider2D box) return CircleBox(circle.Center, circle.WorldRadius, box, out normal, out depth);
            if (a is BoxCollider2D box2 && b is CircleCollider2D circle2)
            {
                bool hit = CircleBox(circle2.Center, circle2.WorldRadius, box2, out normal, out depth);
                normal = -normal;
                return hit;
            }
            BoxCollider2D ba = (BoxCollider2D)a, bb = (BoxCollider2D)b;
            Vector2 delta = ba.Center - bb.Center, sum = ba.HalfSize + bb.HalfSize;
            float ox = sum.x - Mathf.Abs(delta.x), oy = sum.y - Mathf.Abs(delta.y);
            if (ox <= 0 || oy <= 0) return false;
            if (ox < oy) { normal = new Vector2(Math.Sign(delta.x) == 0 ? 1 : Math.Sign(delta.x), 0); depth = ox; }
            else { normal = new Vector2(0, Math.Sign(delta.y) == 0 ? 1 : Math.Sign(delta.y)); depth = oy; }
            return true;
        }

        static bool CircleBox(Vector2 center, float radius, BoxCollider2D box, out Vector2 normal, out float depth)
        {
            Vector2 c = box.Center, h = box.HalfSize, d = center - c;
            Vector2 closest = new Vector2(Math.Clamp(d.x, -h.x, h.x), Math.Clamp(d.y, -h.y, h.y));
            Vector2 away = d - closest;
            float dist = away.magnitude;
            normal = Vector2.zero;
            depth = 0;
            if (dist > 1e-5f)
            {
                if (dist >= radius) return false;
                normal = away / dist;
                depth = radius - dist;
                return true;
            }
            float ox = h.x - Mathf.Abs(d.x), oy = h.y - Mathf.Abs(d.y);
            if (ox < oy) { normal = new Vector2(d.x < 0 ? -1 : 1, 0); depth = ox + radius; }
            else { normal = new Vector2(0, d.y < 0 ? -1 : 1); depth = oy + radius; }
            return true;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Live().Where(c => c is CircleCollider2D cc
                    ? (cc.Center - point).magnitude < cc.WorldRadius + radius
                    : CircleBox(point, radius, (BoxCollider2D)c, out _, out _)).ToArray();
        }

        /// <summary>The nearest collider along the ray; colliders that hold the origin are passed over.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Live())
            {
                // Unity's default instead reports a collider that holds the origin, at distance 0.
                if (Penetration(new PointProbe(origin), c)) continue;
                float t = c is BoxCollider2D box ? RayBox(origin, dir, box) : RayCircle(origin, dir, (CircleCollider2D)c);
                if (t >= 0 && t < best.distance) best = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        struct PointProbe { public Vector2 p; public PointProbe(Vector2 p) { this.p = p; } }
        static bool Penetration(PointProbe probe, Collider2D c)
        {
            if (c is CircleCollider2D cc) return (probe.p - cc.Center).magnitude < cc.WorldRadius;
            BoxCollider2D b = (BoxCollider2D)c;
            Vector2 d = probe.p - b.Center, h = b.HalfSize;
            return Mathf.Abs(d.x) < h.x && Mathf.Abs(d.y) < h.y;
        }

        static float RayBox(Vector2 o, Vector2 d, BoxCollider2D box)
        {
            Vector2 min = box.Center - box.HalfSize, max = box.Center + box.HalfSize;
            float tmin = 0, tmax = float.MaxValue;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(da) < 1e-6f) { if (oa < lo || oa > hi) return -1; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax ? tmin : -1;
        }

        static float RayCircle(Vector2 o, Vector2 d, CircleCollider2D c)
        {
            Vector2 m = o - c.Center;
            float b = Vector2.Dot(m, d), cc = Vector2.Dot(m, m) - c.WorldRadius * c.WorldRadius, disc = b * b - cc;
            if (disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : -1;
        }
    }
}
