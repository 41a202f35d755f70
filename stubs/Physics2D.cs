// Stand-in for Unity's 2D physics: gravity, velocity, landing on solid colliders, and trigger and
// collision messages between overlapping boxes. It is not Unity's physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Ignores localScale, unlike Unity's collider bounds, which follow the transform's scale.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, new Vector3(size.x, size.y, 0)); } }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        private const float touch = 0.0001f;
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Trigger pairs get only OnTriggerStay2D and collisions never get OnCollisionExit2D,
        /// unlike Unity, which also sends Enter and Exit messages; triggers here also fire without
        /// any Rigidbody2D.
        /// </summary>
        internal static void Step()
        {
            List<BoxCollider2D> colliders = Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            List<BoxCollider2D> solids = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                bool lands = own != null && own.enabled && !own.isTrigger;
                float bottom = lands ? own.bounds.min.y : 0;
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                if (!lands) continue;
                foreach (BoxCollider2D solid in solids)
                {
                    Bounds ground = solid.bounds;
                    Bounds mine = own.bounds;
                    if (bottom >= ground.max.y - touch && Overlap(mine, ground, -touch))
                    {
                        // Only pushes a body up onto a solid's top; sideways and upward hits are
                        // not resolved, unlike Unity.
                        body.transform.position += new Vector3(0, ground.max.y - mine.min.y, 0);
                        body.velocity.y = 0;
                    }
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.enabled || !b.enabled || !Overlap(a.bounds, b.bounds, touch)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendToObject(a.gameObject, "OnTriggerStay2D", b);
                        Engine.SendToObject(b.gameObject, "OnTriggerStay2D", a);
                        continue;
                    }
                    now.Add((a, b));
                    if (!contacts.Contains((a, b)))
                    {
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                    Engine.SendToObject(a.gameObject, "OnCollisionStay2D", new Collision2D { collider = b });
                    Engine.SendToObject(b.gameObject, "OnCollisionStay2D", new Collision2D { collider = a });
                }
            }
            contacts = now;
        }

        // Boxes overlap, or touch within margin; a negative margin asks for a real overlap.
        private static bool Overlap(Bounds a, Bounds b, float margin)
        {
            return a.min.x <= b.max.x + margin && a.max.x >= b.min.x - margin && a.min.y <= b.max.y + margin && a.max.y >= b.min.y - margin;
        }
    }
}
