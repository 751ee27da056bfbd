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

        public static void Simulate(float step)
        {
        }
    }
}
