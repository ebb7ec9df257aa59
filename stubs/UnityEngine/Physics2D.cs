// Stand-in for the Unity engine, not the engine itself: plain 2D physics. Circles and axis-aligned
// boxes centred on their objects; bodies move by velocity and gravity; overlapping pairs get
// trigger and collision messages, and a moving body is pushed out of a solid collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        public Vector2 position
        {
            get
            {
                return transform.position;
            }
            set
            {
                transform.position = new Vector3(value.x, value.y, transform.position.z);
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    /// <summary>
    /// What the receiver is told: the other side's collider, and a normal that points from the
    /// other collider toward the receiver.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;

        public GameObject gameObject
        {
            get
            {
                return collider.gameObject;
            }
        }
    }

    public static class Physics2D
    {
        internal static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        /// <summary>
        /// A pair where one collider is a trigger gets OnTriggerEnter2D once, on entering. Two solid
        /// colliders, one with a body, get OnCollisionEnter2D once, then OnCollisionStay2D every step
        /// while touching.
        /// </summary>
        internal static void Simulate()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.fixedDeltaTime;
                body.position += body.velocity * Time.fixedDeltaTime;
            }
            var colliders = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !a.isActiveAndEnabled || !b.isActiveAndEnabled)
                    {
                        continue;
                    }
                    var bodyA = a.GetComponent<Rigidbody2D>();
                    var bodyB = b.GetComponent<Rigidbody2D>();
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && bodyA == null && bodyB == null)
                    {
                        continue;
                    }
                    Vector2 normal;
                    float depth = Overlap(a, b, out normal);
                    if (depth <= (trigger ? 0 : -0.001f))
                    {
                        continue;
                    }
                    var pair = Tuple.Create(a, b);
                    now.Add(pair);
                    bool entering = !touching.Contains(pair);
                    if (trigger)
                    {
                        if (entering)
                        {
                            Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                            Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                        }
                        continue;
                    }
                    if (depth > 0)
                    {
                        float share = bodyA != null && bodyB != null ? depth / 2 : depth;
                        if (bodyA != null)
                        {
                            bodyA.position -= normal * share;
                        }
                        if (bodyB != null)
                        {
                            bodyB.position += normal * share;
                        }
                    }
                    var message = entering ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                    Engine.SendToObject(a.gameObject, message, Contact(b, normal * -1));
                    Engine.SendToObject(b.gameObject, message, Contact(a, normal));
                }
            }
            touching = now;
        }

        static Collision2D Contact(Collider2D other, Vector2 normal)
        {
            return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { normal = normal } } };
        }

        /// <summary>
        /// How deep the two overlap (negative: the gap between them), and the normal from a toward b.
        /// </summary>
        static float Overlap(Collider2D a, Collider2D b, out Vector2 normal)
        {
            Vector2 centreA = a.transform.position;
            Vector2 centreB = b.transform.position;
            var circleA = a as CircleCollider2D;
            var circleB = b as CircleCollider2D;
            if (circleA != null && circleB == null)
            {
                float depth = Overlap(b, a, out normal);
                normal = normal * -1;
                return depth;
            }
            if (circleA != null)
            {
                var between = centreB - centreA;
                normal = between.magnitude > 0 ? between.normalized : new Vector2(0, 1);
                return circleA.radius + circleB.radius - between.magnitude;
            }
            var half = ((BoxCollider2D)a).size * 0.5f;
            if (circleB == null)
            {
                return Separate(centreA, half, centreB, ((BoxCollider2D)b).size * 0.5f, out normal);
            }
            var nearest = new Vector2(Mathf.Clamp(centreB.x, centreA.x - half.x, centreA.x + half.x), Mathf.Clamp(centreB.y, centreA.y - half.y, centreA.y + half.y));
            var away = centreB - nearest;
            if (away.magnitude > 0)
            {
                normal = away.normalized;
                return circleB.radius - away.magnitude;
            }
            // The circle's centre is inside the box: it leaves through the nearest face.
            return Separate(centreA, half, centreB, new Vector2(0, 0), out normal) + circleB.radius;
        }

        static float Separate(Vector2 centreA, Vector2 halfA, Vector2 centreB, Vector2 halfB, out Vector2 normal)
        {
            var offset = centreB - centreA;
            float x = halfA.x + halfB.x - Math.Abs(offset.x);
            float y = halfA.y + halfB.y - Math.Abs(offset.y);
            normal = x < y ? new Vector2(offset.x < 0 ? -1 : 1, 0) : new Vector2(0, offset.y < 0 ? -1 : 1);
            return Math.Min(x, y);
        }
    }
}
