// Stand-in for the Unity engine's 2D physics: layer masks, box and circle colliders, line casts,
// circle overlaps, bodies moved by their velocity each fixed step, and trigger entry messages.
// There is no gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center => transform.position + Vector3.Scale(transform.lossyScale, offset);
        internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        // Distance from a point to the shape, 0 inside it.
        internal abstract float DistanceTo(Vector2 p);
        // Where along a -> b (0 to 1) the segment first touches the shape, or -1.
        internal abstract float Cast(Vector2 a, Vector2 b);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        Vector2 Half => new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2);

        internal override float DistanceTo(Vector2 p)
        {
            Vector2 c = Center, h = Half;
            float dx = Math.Max(Math.Abs(p.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - c.y) - h.y, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        internal override float Cast(Vector2 a, Vector2 b)
        {
            Vector2 c = Center, h = Half, d = b - a;
            float enter = 0, exit = 1;
            for (int axis = 0; axis < 2; axis++)
            {
                float start = axis == 0 ? a.x : a.y, delta = axis == 0 ? d.x : d.y;
                float min = (axis == 0 ? c.x - h.x : c.y - h.y), max = (axis == 0 ? c.x + h.x : c.y + h.y);
                if (delta == 0)
                {
                    if (start < min || start > max) return -1;
                    continue;
                }
                float t1 = (min - start) / delta, t2 = (max - start) / delta;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : -1;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float Radius => radius * Math.Max(Scale.x, Scale.y);

        internal override float DistanceTo(Vector2 p) => Math.Max((p - Center).magnitude - Radius, 0);

        internal override float Cast(Vector2 a, Vector2 b)
        {
            Vector2 d = b - a, f = a - Center;
            float A = d.x * d.x + d.y * d.y, B = 2 * (f.x * d.x + f.y * d.y), C = f.x * f.x + f.y * f.y - Radius * Radius;
            if (C <= 0) return 0;
            float disc = B * B - 4 * A * C;
            if (A == 0 || disc < 0) return -1;
            float t = (-B - (float)Math.Sqrt(disc)) / (2 * A);
            return t >= 0 && t <= 1 ? t : -1;
        }
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) =>
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;

        static List<Collider2D> Colliders(int layerMask) =>
            Host.Active<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -5)
        {
            var hit = new RaycastHit2D();
            float best = 2;
            foreach (var c in Colliders(layerMask))
            {
                float t = c.Cast(start, end);
                if (t >= 0 && t < best)
                {
                    best = t;
                    hit = new RaycastHit2D { collider = c, point = start + (end - start) * t };
                }
            }
            return hit;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -5) =>
            Colliders(layerMask).FirstOrDefault(c => c.DistanceTo(point) <= radius);

        static bool Touch(Collider2D a, Collider2D b)
        {
            if (b is CircleCollider2D cb) return a.DistanceTo(cb.Center) <= cb.Radius;
            if (a is CircleCollider2D ca) return b.DistanceTo(ca.Center) <= ca.Radius;
            var box = (BoxCollider2D)b;
            Vector2 d = a.Center - box.Center;
            var other = (BoxCollider2D)a;
            return Math.Abs(d.x) <= (box.size.x * box.Scale.x + other.size.x * other.Scale.x) / 2
                && Math.Abs(d.y) <= (box.size.y * box.Scale.y + other.size.y * other.Scale.y) / 2;
        }

        // One fixed step: bodies move by their velocity, then triggers that begin to touch are told.
        internal static void Step()
        {
            foreach (var body in Host.Active<Rigidbody2D>())
            {
                var v = body.velocity;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                body.transform.position += (Vector3)(v * Time.fixedDeltaTime);
            }
            var all = Colliders(-1);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                foreach (var b in all.Skip(i + 1))
                {
                    var a = all[i];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !ignored[a.gameObject.layer, b.gameObject.layer] && Touch(a, b))
                        now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                foreach (var mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Host.Send(mb, "OnTriggerEnter2D", b);
                foreach (var mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Host.Send(mb, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        internal static void Reset()
        {
            Array.Clear(ignored, 0, ignored.Length);
            touching.Clear();
        }
    }
}
