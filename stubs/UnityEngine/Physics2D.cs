// Plain stand-in for the Unity engine: 2D colliders and Physics2D queries over them (box and circle
// shapes on the XY plane; no rigid-body simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public Collider2D() { all.Add(this); }

        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        public bool usedByEffector { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>
        /// A collider type without its own override never overlaps any point here, so every query
        /// skips it; Unity tests the real shape of each 2D collider.
        /// </summary>
        public virtual bool OverlapPoint(Vector2 point) { return false; }

        internal bool IsLive { get { return !IsNull(this) && isActiveAndEnabled; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            Vector2 d = new Vector2(local.x, local.y) - offset;
            return Math.Abs(d.x) <= size.x / 2f && Math.Abs(d.y) <= size.y / 2f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            Vector2 d = new Vector2(local.x, local.y) - offset;
            return d.sqrMagnitude <= radius * radius;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// The body moves at once; Unity moves it during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        /// <summary>
        /// Velocity changes at once by force over mass (mass floored at 1e-4), as an impulse would;
        /// Unity's default force mode spreads the force over the physics step instead. Example: a
        /// force of (2, 0) on mass 1 adds 2 to velocity.x in one call.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force / Math.Max(mass, 1e-4f); }
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        private int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
        /// <summary>
        /// Always -1, with every bit set, whatever names are given; Unity sets only the bits of the
        /// named layers.
        /// </summary>
        public static int GetMask(params string[] layerNames) { return -1; }
        /// <summary>
        /// Only layer 0, named Default, is known to this method and LayerToName; Unity also maps
        /// its other built-in and user-defined layers.
        /// </summary>
        public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : -1; }
        public static string LayerToName(int layer) { return layer == 0 ? "Default" : ""; }
    }

    public class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;

        private static List<Collider2D> Live()
        {
            Collider2D.all.RemoveAll(c => Object.IsNull(c));
            return Collider2D.all.FindAll(c => c.IsLive);
        }

        private static bool InMask(Collider2D c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        /// <summary>Hits along the ray, nearest first (the ray is sampled; a zero direction tests the origin point).</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            List<Collider2D> live = Live();
            Vector2 dir = direction.normalized;
            bool pointOnly = dir == Vector2.zero;
            // With no distance given, the ray stops at 1000 units; Unity casts an infinite ray.
            // Each hit's point and distance come from the first 0.01-unit sample inside the shape,
            // so they can lie up to one step past the true edge. The normal is the reversed ray
            // direction, not the surface normal Unity reports.
            float maxDist = pointOnly ? 0f : (float.IsInfinity(distance) ? 1000f : distance);
            const float step = 0.01f;
            foreach (Collider2D c in live)
            {
                if (!InMask(c, layerMask) || (c.isTrigger && !queriesHitTriggers)) continue;
                for (float d = 0f; d <= maxDist; d += step)
                {
                    Vector2 p = origin + dir * d;
                    if (c.OverlapPoint(p))
                    {
                        hits.Add(new RaycastHit2D { collider = c, point = p, distance = d, fraction = maxDist > 0f ? d / maxDist : 0f, centroid = p, normal = -dir });
                        break;
                    }
                    if (pointOnly) break;
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            // Triggers are returned here even when queriesHitTriggers is false; Unity applies that
            // setting to this query too.
            foreach (Collider2D c in Live()) if (InMask(c, layerMask) && c.OverlapPoint(point)) return c;
            return null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            // This overload tests every layer and includes triggers regardless of
            // queriesHitTriggers; Unity uses the default raycast layers and applies that setting.
            return Live().FindAll(c => c.OverlapPoint(point)).ToArray();
        }
    }
}
