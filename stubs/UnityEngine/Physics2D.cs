// Stand-in for the Unity engine's 2D physics (not to be had here): bodies, box colliders and the
// messages of their contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            this.force += force;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        public Bounds bounds
        {
            // Unlike Unity, which sizes the box from the collider's own size, offset and rotation,
            // this stub takes the transform's scale as the box's size about its position.
            get { return new Bounds(transform.position, new Vector3(transform.localScale.x, transform.localScale.y)); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Moves the bodies, then reports the contacts that began since the step before.
        /// </summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>())
            {
                body.velocity += (gravity * body.gravityScale + body.force / body.mass) * step;
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * step);
            }
            List<Collider2D> colliders = Engine.Active<Collider2D>();
            Bounds[] boxes = colliders.ConvertAll(c => c.bounds).ToArray();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    Vector2 overlap = Overlap(boxes[i], boxes[j]);
                    if (overlap.x > 0 && overlap.y > 0)
                    {
                        var pair = (colliders[i], colliders[j]);
                        touching.Add(pair);
                        if (!contacts.Contains(pair))
                        {
                            began.Add(pair);
                        }
                    }
                }
            }
            contacts = touching;
            foreach ((Collider2D a, Collider2D b) in began)
            {
                Contact(a, b);
            }
        }

        static Vector2 Overlap(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center;
            return new Vector2(a.extents.x + b.extents.x - Mathf.Abs(d.x), a.extents.y + b.extents.y - Mathf.Abs(d.y));
        }

        /// <summary>
        /// A trigger tells both sides. Two solid colliders, one with a body, collide: the body is
        /// pushed out along the axis of least overlap and rebounds on it.
        /// </summary>
        static void Contact(Collider2D a, Collider2D b)
        {
            // Unity sends trigger messages only if one side has a Rigidbody2D; this stub sends
            // them for any overlapping pair with a trigger.
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                return;
            }
            Collider2D mine = a.GetComponent<Rigidbody2D>() != null ? a : b;
            Collider2D other = mine == a ? b : a;
            Rigidbody2D body = mine.GetComponent<Rigidbody2D>();
            // Unlike Unity, two bodies that meet are neither separated nor told, and the rebound
            // keeps full speed whatever sharedMaterial is set.
            if (body == null || other.GetComponent<Rigidbody2D>() != null)
            {
                return;
            }
            Bounds box = mine.bounds;
            Bounds otherBox = other.bounds;
            Vector2 overlap = Overlap(box, otherBox);
            Vector3 d = box.center - otherBox.center;
            Vector2 velocity = body.velocity;
            if (overlap.x < overlap.y)
            {
                float side = d.x < 0 ? -1 : 1;
                body.transform.position += new Vector3(side * overlap.x, 0);
                velocity.x = side * Mathf.Abs(velocity.x);
            }
            else
            {
                float side = d.y < 0 ? -1 : 1;
                body.transform.position += new Vector3(0, side * overlap.y);
                velocity.y = side * Mathf.Abs(velocity.y);
            }
            body.velocity = velocity;
            Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
            Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
        }
    }
}
