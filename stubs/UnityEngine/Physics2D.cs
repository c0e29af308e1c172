// A plain stand-in for the Unity engine: 2D physics with axis-aligned boxes (bodies, landing, triggers, queries).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
        /// <summary>
        /// Layer names are a fixed table in this stub, while Unity reads them from the project's
        /// layer settings; an unknown name gives -1 in both.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Platforms", "Player1", "Player2" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public enum RigidbodyType2D { Dynamic, Kinematic }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public float gravityScale { get; set; } = 1f;
        internal Rigidbody2D() { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        protected internal Collider2D() { }
        internal virtual Vector2 LocalSize => Vector2.zero;
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = LocalSize;
                // Rotation is ignored here: the box stays axis-aligned around the transform
                // position and is sized by the lossy scale, whereas Unity's bounds enclose the
                // rotated shape.
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.go.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal bool Live => !destroyed && enabled && go.activeInHierarchy;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize => size;
        internal BoxCollider2D() { }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public struct ContactFilter2D
    {
        public bool useTriggers, useLayerMask;
        public LayerMask layerMask;
    }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();

        static bool OnMask(Collider2D c, int mask) => (mask & (1 << c.go.layer)) != 0;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in World.colliders)
            {
                if (!c.Live || !OnMask(c, layerMask)) continue;
                Bounds b = c.bounds;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, out float n1, out float f1) || !Slab(origin.y, d.y, b.min.y, b.max.y, out float n2, out float f2)) continue;
                float tn = Math.Max(Math.Max(n1, n2), 0f), tf = Math.Min(f1, f2);
                if (tn > tf || tn > distance || tn >= bestT) continue;
                bestT = tn;
                // Only the collider is set on a hit in this stub; Unity's RaycastHit2D also
                // carries the point, normal and distance.
                best = new RaycastHit2D { collider = c };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, out float tn, out float tf)
        {
            if (Math.Abs(d) < 1e-9f) { tn = float.NegativeInfinity; tf = float.PositiveInfinity; return o >= min && o <= max; }
            float a = (min - o) / d, b = (max - o) / d;
            tn = Math.Min(a, b); tf = Math.Max(a, b);
            return true;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) =>
            Raycast(start, end - start, (end - start).magnitude, layerMask);

        public static int OverlapArea(Vector2 pointA, Vector2 pointB, ContactFilter2D contactFilter, Collider2D[] results)
        {
            Bounds area = new Bounds((pointA + pointB) / 2, new Vector3(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y), 0));
            int n = 0;
            foreach (Collider2D c in World.colliders)
            {
                if (n >= results.Length) break;
                if (!c.Live || (c.isTrigger && !contactFilter.useTriggers) || (contactFilter.useLayerMask && !OnMask(c, contactFilter.layerMask))) continue;
                if (Overlap(c.bounds, area)) results[n++] = c;
            }
            return n;
        }

        static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

        internal static void Reset() { touching.Clear(); }

        internal static void Simulate(float dt)
        {
            List<(Collider2D c, Bounds b, Rigidbody2D rb)> solid = null;
            foreach (Rigidbody2D rb in World.bodies.ToArray())
            {
                if (rb.destroyed || !rb.go.activeInHierarchy) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt;
                Vector2 step = rb.velocity * dt;
                if (step == Vector2.zero) continue;
                rb.transform.position += (Vector3)step;
                // The only collision response in this stub is a dynamic body landing on top of a
                // solid while it falls; Unity resolves contacts on every side.
                if (rb.bodyType != RigidbodyType2D.Dynamic || step.y >= 0) continue;
                solid ??= World.colliders.FindAll(c => !c.isTrigger && c.Live).ConvertAll(c => (c, c.bounds, c.attachedRigidbody));
                Land(rb, step.y, solid);
            }
            Triggers();
        }

        static void Land(Rigidbody2D rb, float dy, List<(Collider2D c, Bounds b, Rigidbody2D rb)> solid)
        {
            BoxCollider2D box = rb.GetComponent<BoxCollider2D>();
            if (box == null || !box.Live || box.isTrigger) return;
            Bounds me = box.bounds;
            float bottom = me.min.y, before = bottom - dy, top = float.NegativeInfinity;
            foreach (var s in solid)
            {
                if (ReferenceEquals(s.c.go, rb.go) || ReferenceEquals(s.rb, rb)) continue;
                Bounds b = s.rb == null ? s.b : s.c.bounds;
                if (me.min.x < b.max.x && b.min.x < me.max.x && before >= b.max.y - 1e-4f && bottom < b.max.y) top = Math.Max(top, b.max.y);
            }
            if (float.IsNegativeInfinity(top)) return;
            rb.transform.position += new Vector3(0, top - bottom, 0);
            rb.velocity = new Vector2(rb.velocity.x, 0);
        }

        static void Triggers()
        {
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            List<Collider2D> live = World.colliders.FindAll(c => c.Live);
            int n = live.Count;
            Vector3[] lo = new Vector3[n], hi = new Vector3[n];
            Rigidbody2D[] rbs = new Rigidbody2D[n];
            for (int i = 0; i < n; i++)
            {
                Bounds b = live[i].bounds;
                lo[i] = b.min; hi[i] = b.max;
                rbs[i] = live[i].attachedRigidbody;
            }
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    // Here an overlapping pair with a trigger fires even when neither collider has
                    // a Rigidbody2D; Unity sends trigger messages only when at least one of the
                    // two has a body.
                    if (!live[i].isTrigger && !live[j].isTrigger) continue;
                    if (!(lo[i].x < hi[j].x && lo[j].x < hi[i].x && lo[i].y < hi[j].y && lo[j].y < hi[i].y)) continue;
                    if (ReferenceEquals(live[i].go, live[j].go) || ReferenceEquals(rbs[i], rbs[j])) continue;
                    now.Add((live[i], live[j]));
                }
            HashSet<(Collider2D, Collider2D)> before = new HashSet<(Collider2D, Collider2D)>(touching);
            HashSet<(Collider2D, Collider2D)> after = new HashSet<(Collider2D, Collider2D)>(now);
            List<(Collider2D, Collider2D)> old = touching;
            touching = now;
            foreach (var p in now) Send(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in old) if (!after.Contains(p)) Send(p, "OnTriggerExit2D");
        }

        static void Send((Collider2D a, Collider2D b) p, string message)
        {
            Notify(p.a, p.b, message);
            Notify(p.b, p.a, message);
        }

        static void Notify(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed) return;
            Rigidbody2D rb = self.attachedRigidbody;
            Deliver(self.go, other, message);
            if (rb != null && rb.go != self.go) Deliver(rb.go, other, message);
        }

        static void Deliver(GameObject g, Collider2D other, string message)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) Messages.Send(m, message, other, true);
        }
    }
}
