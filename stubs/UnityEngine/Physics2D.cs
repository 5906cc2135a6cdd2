// Stand-in of the Unity engine: 2D colliders and Physics2D.Raycast as a point query over the
// enabled colliders (boxes). The only physics simulated: a non-kinematic Rigidbody2D falls under
// gravity, comes to rest on the first collider without a Rigidbody2D that it touches, and both
// sides get OnCollisionEnter2D; it passes through a trigger collider, and both get OnTriggerEnter2D.
// Forces and torques are only recorded.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>A trigger stops no falling body; it and the body get OnTriggerEnter2D on contact.</summary>
        public bool isTrigger { get; set; }

        /// <summary>The box in world space: a plain Collider2D counts as a 1x1 box.</summary>
        internal virtual Vector2 LocalSize
        {
            get { return Vector2.one; }
        }

        internal bool Contains(Vector2 point)
        {
            return System.Math.Abs(point.x - Center.x) <= Half.x && System.Math.Abs(point.y - Center.y) <= Half.y;
        }

        /// <summary>Whether the two boxes overlap (touching edges do not).</summary>
        internal bool Overlaps(Collider2D other)
        {
            return System.Math.Abs(other.Center.x - Center.x) < Half.x + other.Half.x
                && System.Math.Abs(other.Center.y - Center.y) < Half.y + other.Half.y;
        }

        internal Vector2 Center
        {
            get { return transform.TransformPoint(offset); }
        }

        /// <summary>Half the box's width and height in world space.</summary>
        internal Vector2 Half
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(System.Math.Abs(LocalSize.x * scale.x) * 0.5f, System.Math.Abs(LocalSize.y * scale.y) * 0.5f);
            }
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

        /// <summary>Unity's default gravity (down), in units per second squared.</summary>
        internal const float Gravity = -9.81f;

        /// <summary>One physics step, run by the player loop before Update.</summary>
        internal static void Simulate(float step)
        {
            var colliders = new System.Collections.Generic.List<Collider2D>();
            var bodies = new System.Collections.Generic.List<Rigidbody2D>();
            foreach (GameObject go in Player.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (c is Collider2D col && col.enabled)
                    {
                        colliders.Add(col);
                    }
                    else if (c is Rigidbody2D body && !body.isKinematic)
                    {
                        bodies.Add(body);
                    }
                }
            }
            foreach (Rigidbody2D body in bodies)
            {
                body.Step(step, colliders);
            }
        }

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

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
        }

        private float m_fallSpeed;
        private readonly System.Collections.Generic.List<Collider2D> m_contacts = new System.Collections.Generic.List<Collider2D>();

        /// <summary>Falls for one step; where that goes into static colliders it is put back on top of
        /// them and rests there, and a contact new since the last step sends OnCollisionEnter2D to both sides.</summary>
        internal void Step(float step, System.Collections.Generic.List<Collider2D> colliders)
        {
            Collider2D own = GetComponent<Collider2D>();
            m_fallSpeed += Physics2D.Gravity * step;
            transform.position += new Vector3(0f, m_fallSpeed * step, 0f);
            EnterTriggers(own, colliders);
            var touched = own == null ? new System.Collections.Generic.List<Collider2D>()
                : colliders.FindAll(c => c.GetComponent<Rigidbody2D>() == null && !c.isTrigger && own.Overlaps(c));
            if (touched.Count == 0)
            {
                m_contacts.Clear();
                return;
            }
            float top = 0f;
            foreach (Collider2D other in touched)
            {
                top = System.Math.Max(top, other.Center.y + other.Half.y - (own.Center.y - own.Half.y));
            }
            transform.position += new Vector3(0f, top, 0f);
            m_fallSpeed = 0f;
            foreach (Collider2D other in touched)
            {
                if (!m_contacts.Contains(other))
                {
                    Collide(gameObject);
                    Collide(other.gameObject);
                }
            }
            m_contacts.Clear();
            m_contacts.AddRange(touched);
        }

        private readonly System.Collections.Generic.List<Collider2D> m_triggers = new System.Collections.Generic.List<Collider2D>();

        private void EnterTriggers(Collider2D own, System.Collections.Generic.List<Collider2D> colliders)
        {
            var overlapped = own == null ? new System.Collections.Generic.List<Collider2D>()
                : colliders.FindAll(c => c.isTrigger && own.Overlaps(c));
            foreach (Collider2D trigger in overlapped)
            {
                if (!m_triggers.Contains(trigger))
                {
                    Send(trigger.gameObject, Message.OnTriggerEnter2D, own);
                    Send(gameObject, Message.OnTriggerEnter2D, trigger);
                }
            }
            m_triggers.Clear();
            m_triggers.AddRange(overlapped);
        }

        private static void Send(GameObject go, Message message, object arg)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_live)
                {
                    Messages.Send(mb, message, arg);
                }
            }
        }

        private static void Collide(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_live)
                {
                    Messages.Send(mb, Message.OnCollisionEnter2D, new Collision2D());
                }
            }
        }
    }

    public class Collision2D
    {
    }
}
