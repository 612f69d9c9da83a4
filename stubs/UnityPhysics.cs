// Stand-in for Unity's engine (UnityEngine): 2D colliders as world boxes, and Physics2D.Raycast.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The world box (rotation ignored).
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                var c = p + Vector3.Scale(offset, s);
                return new Bounds(new Vector3(c.x, c.y, p.z), Size(new Vector2(Math.Abs(s.x), Math.Abs(s.y))));
            }
        }
        internal abstract Vector2 Size(Vector2 absScale);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size(Vector2 s) => new Vector2(size.x * s.x, size.y * s.y);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Size(Vector2 s) => Vector2.one * (2 * radius * Math.Max(s.x, s.y));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D hit) => !(hit.collider is null);
    }

    public static class Physics2D
    {
        // The nearest active, enabled, non-trigger collider whose box the ray enters within distance;
        // colliders that hold the origin are left out.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var d = direction.normalized;
            var hit = new RaycastHit2D();
            foreach (var c in EngineHost.colliders)
            {
                if (c.isTrigger || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                var b = c.bounds;
                Vector2 min = b.min, max = b.max;
                if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y) continue;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                if (!Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit)) continue;
                if (enter > exit || enter < 0 || enter > distance || (hit && enter >= hit.distance)) continue;
                hit = new RaycastHit2D { collider = c, distance = enter, point = origin + d * enter };
            }
            return hit;
        }

        // Narrows [enter, exit] to where the ray is between min and max on one axis; false when it never is.
        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (d == 0) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return true;
        }
    }
}
