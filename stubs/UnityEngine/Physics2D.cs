// Stand-in of the Unity engine: 2D colliders and Physics2D.Raycast as a point query over the
// enabled colliders (boxes). Rigidbody2D and Collision2D only hold data: no physics is simulated.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>The box in world space: a plain Collider2D counts as a 1x1 box.</summary>
        internal virtual Vector2 LocalSize
        {
            get { return Vector2.one; }
        }

        internal bool Contains(Vector2 point)
        {
            Vector2 center = transform.TransformPoint(offset);
            Vector3 scale = transform.lossyScale;
            float halfW = System.Math.Abs(LocalSize.x * scale.x) * 0.5f;
            float halfH = System.Math.Abs(LocalSize.y * scale.y) * 0.5f;
            return System.Math.Abs(point.x - center.x) <= halfW && System.Math.Abs(point.y - center.y) <= halfH;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize
        {
            get { return size; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>Every layer but "Ignore Raycast" (2).</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        /// <summary>
        /// The game casts with a zero direction, so this finds the enabled collider of an active
        /// object under the origin point (the last one in hierarchy order); direction and distance
        /// are not followed.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (GameObject go in Player.AllObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (c is Collider2D col && col.enabled && col.Contains(origin))
                    {
                        hit.collider = col;
                    }
                }
            }
            return hit;
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }

        /// <summary>The forces and torques applied so far (nothing moves them).</summary>
        public Vector2 appliedForce { get; private set; }
        public float appliedTorque { get; private set; }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            appliedForce += force;
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            appliedTorque += torque;
        }
    }

    public class Collision2D
    {
    }
}
