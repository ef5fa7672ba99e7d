// Stand-in for the Unity engine's 2D physics queries: polygon colliders and ray casts against them.
namespace UnityEngine {
    public class Collider2D : Behaviour { }

    public class PolygonCollider2D : Collider2D {
        public Vector2[] points = new Vector2[0];

        internal Vector2[] WorldPoints() {
            var world = new Vector2[points.Length];
            for (int i = 0; i < points.Length; i++) world[i] = transform.TransformPoint(points[i]);
            return world;
        }

        public bool OverlapPoint(Vector2 p) {
            var w = WorldPoints();
            bool inside = false;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
                if ((w[i].y > p.y) != (w[j].y > p.y) && p.x < (w[j].x - w[i].x) * (p.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
                    inside = !inside;
            return inside;
        }

        // Distance along the ray to the first edge it crosses; 0 when it starts inside.
        internal float Cast(Vector2 origin, Vector2 dir) {
            if (OverlapPoint(origin)) return 0;
            var w = WorldPoints();
            float best = float.PositiveInfinity;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++) {
                Vector2 e = w[i] - w[j], d = w[j] - origin;
                float den = dir.x * e.y - dir.y * e.x;
                if (Mathf.Abs(den) < 1e-9f) continue;
                float t = (d.x * e.y - d.y * e.x) / den, s = (d.x * dir.y - d.y * dir.x) / den;
                if (t >= 0 && s >= 0 && s <= 1 && t < best) best = t;
            }
            return best;
        }
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity) {
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 dir = direction.normalized;
            foreach (var b in Engine.behaviours) {
                // Only polygon colliders are tested here; Unity's Physics2D.Raycast hits every
                // kind of 2D collider and also filters by layer mask.
                if (!(b is PolygonCollider2D c) || b.destroyed || !c.isActiveAndEnabled) continue;
                float t = c.Cast(origin, dir);
                if (t <= distance && t < hit.distance) hit = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
            }
            return hit;
        }
    }
}
