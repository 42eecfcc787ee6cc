// Stand-in for Unity's 3D contacts: box colliders that overlap get OnCollision or OnTrigger Enter, Stay and Exit.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Collision and trigger messages go out here even when no collider has a Rigidbody, unlike
    /// Unity, which sends them only if one of the pair has a Rigidbody.
    /// </summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    internal static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Reset() { touching.Clear(); }

        internal static void Step()
        {
            List<BoxCollider> all = new List<BoxCollider>();
            foreach (GameObject root in Engine.Roots)
                foreach (Transform t in root.transform.SelfAndDescendants())
                    if (t.gameObject.activeInHierarchy) all.AddRange(t.gameObject.GetComponents<BoxCollider>().Where(c => c.enabled));
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].gameObject != all[j].gameObject && Overlap(all[i], all[j])) now.Add((all[i], all[j]));
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
            // As in Unity, a collider that was disabled, deactivated or destroyed sends no exit.
            foreach (var pair in touching.Where(p => !now.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)).ToList())
                Send(pair, "Exit");
            touching = now;
        }

        static void Send((BoxCollider a, BoxCollider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            pair.a.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? pair.b : new Collision { collider = pair.b });
            pair.b.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? pair.a : new Collision { collider = pair.a });
        }

        /// <summary>
        /// Boxes are compared as axis-aligned in world space, ignoring rotation, unlike Unity's
        /// oriented box colliders.
        /// </summary>
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 ca = a.transform.TransformPoint(a.center), cb = b.transform.TransformPoint(b.center);
            Vector3 ha = Vector3.Scale(a.size, a.transform.lossyScale) / 2, hb = Vector3.Scale(b.size, b.transform.lossyScale) / 2;
            return Mathf.Abs(ca.x - cb.x) < Mathf.Abs(ha.x) + Mathf.Abs(hb.x) && Mathf.Abs(ca.y - cb.y) < Mathf.Abs(ha.y) + Mathf.Abs(hb.y)
                && Mathf.Abs(ca.z - cb.z) < Mathf.Abs(ha.z) + Mathf.Abs(hb.z);
        }
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Animations
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class NotKeyableAttribute : System.Attribute { }
}
