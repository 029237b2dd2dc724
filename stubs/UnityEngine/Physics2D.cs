// Plain stand-in for the Unity engine's 2D physics (not Unity itself): axis-aligned boxes, gravity,
// push-out from static colliders, contact messages, ray and box queries, and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>A force over one step on a mass of 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    /// <summary>Every collider is a box: size and offset, scaled by the lossy scale.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Min => Center + Half * -1;
        internal Vector2 Max => Center + Half;
        Vector2 Center => (Vector2)(transform.position + Vector3.Scale(transform.lossyScale, offset));
        Vector2 Half => new Vector2(Math.Abs(size.x * transform.lossyScale.x), Math.Abs(size.y * transform.lossyScale.y)) * 0.5f;

        internal Rigidbody2D Body
        {
            get
            {
                for (var t = transform; !(t is null); t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }

        internal Transform Root
        {
            get
            {
                var t = transform;
                while (!(t.parent is null)) t = t.parent;
                return t;
            }
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => !(hit.collider is null);
    }

    public struct LayerMask
    {
        public int value;
        static readonly List<string> names = new List<string> { "Default" };

        /// <summary>A name not seen before takes the next free layer.</summary>
        public static int NameToLayer(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Live() => Engine.All<Collider2D>().Where(c => c.enabled).ToList();

        static bool OnLayers(Collider2D c, int mask) => (mask >> c.gameObject.layer & 1) != 0;

        /// <summary>Boxes overlap by more than margin; a negative margin counts touching ones.</summary>
        static bool Overlap(Vector2 aMin, Vector2 aMax, Vector2 bMin, Vector2 bMax, float margin) =>
            aMin.x < bMax.x - margin && bMin.x < aMax.x - margin && aMin.y < bMax.y - margin && bMin.y < aMax.y - margin;

        /// <summary>
        /// The angle is ignored, so the box never rotates, whereas Unity rotates it by that angle.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) =>
            Live().FirstOrDefault(c => OnLayers(c, layerMask) && Overlap(c.Min, c.Max, point + size * -0.5f, point + size * 0.5f, 1e-3f));

        /// <summary>
        /// Returns the first crossed collider in list order rather than the closest, as Unity does,
        /// and fills in only the collider, with no point, normal or distance.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (var c in Live())
            {
                float near = 0, far = distance;
                if (OnLayers(c, layerMask) && Slab(origin.x, direction.x, c.Min.x, c.Max.x, ref near, ref far)
                    && Slab(origin.y, direction.y, c.Min.y, c.Max.y, ref near, ref far))
                    return new RaycastHit2D { collider = c };
            }
            return default;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }

        /// <summary>Moves each body under gravity, one axis at a time, pushes its solid colliders out
        /// of static ones, then sends the messages of contacts that start or end.</summary>
        internal static void Simulate()
        {
            var all = Live();
            // Only static colliders push bodies out, so two bodies pass through each other, where
            // Unity's solver would keep them apart.
            var statics = all.Where(c => !c.isTrigger && c.Body is null).ToList();
            foreach (var rb in Engine.All<Rigidbody2D>())
            {
                rb.velocity.y -= 9.81f * rb.gravityScale * Time.deltaTime;
                var own = all.Where(c => !c.isTrigger && ReferenceEquals(c.Body, rb)).ToList();
                bool grounded = false;
                for (int axis = 0; axis < 2; axis++)
                {
                    rb.transform.position += Along(axis, (axis == 0 ? rb.velocity.x : rb.velocity.y) * Time.deltaTime);
                    foreach (var c in own)
                        foreach (var s in statics)
                            if (Overlap(c.Min, c.Max, s.Min, s.Max, 1e-3f))
                            {
                                float cMin = axis == 0 ? c.Min.x : c.Min.y, cMax = axis == 0 ? c.Max.x : c.Max.y;
                                float sMin = axis == 0 ? s.Min.x : s.Min.y, sMax = axis == 0 ? s.Max.x : s.Max.y;
                                float push = cMin + cMax < sMin + sMax ? sMin - cMax : sMax - cMin;
                                rb.transform.position += Along(axis, push);
                                grounded |= axis == 1 && push > 0;
                                if (axis == 0) rb.velocity.x = 0;
                                else rb.velocity.y = 0;
                            }
                }
                // Friction of Unity's default material (0.4) slows a body that stands on a static collider.
                float slow = 0.4f * 9.81f * rb.gravityScale * Time.deltaTime;
                if (grounded) rb.velocity.x = Math.Abs(rb.velocity.x) <= slow ? 0 : rb.velocity.x - Math.Sign(rb.velocity.x) * slow;
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (ReferenceEquals(a.Root, b.Root) || !Overlap(a.Min, a.Max, b.Min, b.Max, -0.01f)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            // Only trigger contacts get an exit message. Unity also sends OnCollisionExit2D, and
            // it sends the Stay messages, which this stub never sends.
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger))
                {
                    Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                    Engine.Send(b.gameObject, "OnTriggerExit2D", a);
                }
            contacts = now;
        }

        static Vector3 Along(int axis, float d) => axis == 0 ? new Vector3(d, 0) : new Vector3(0, d);
    }
}
