// Stands in for Unity's 2D physics: overlap tests only. No forces are simulated; bodies and joints hold values.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 extents => Vector2.zero;
        private Vector2 center => (Vector2)transform.position + offset;

        /// <summary>The point of the collider nearest to point: the point itself when it is inside.</summary>
        public Vector2 ClosestPoint(Vector2 point)
        {
            return new Vector2(Math.Clamp(point.x, center.x - extents.x, center.x + extents.x), Math.Clamp(point.y, center.y - extents.y, center.y + extents.y));
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 d = other.center - center;
            return Math.Abs(d.x) < extents.x + other.extents.x && Math.Abs(d.y) < extents.y + other.extents.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 extents => size * 0.5f;
    }

    public static class Physics2D
    {
        /// <summary>Only the cast of distance 0 is made: the first collider of a layer in the mask within radius of origin.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D
            {
                collider = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && Vector2.Distance(origin, c.ClosestPoint(origin)) <= radius)
            };
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Collision2D
    {
        public Vector2 relativeVelocity;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class AnchoredJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 connectedAnchor;
    }

    public class HingeJoint2D : AnchoredJoint2D { }

    public class FixedJoint2D : AnchoredJoint2D { }
}
