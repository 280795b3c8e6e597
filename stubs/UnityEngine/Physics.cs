// Stand-in for the Unity engine, written for this project from the calls in src/; not Unity's code.
using System;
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
        public float mass = 1;

        public Vector2 velocity { get; set; }

        public float rotation => transform.rotation.eulerAngles.z;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force * ((mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / mass);
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Unity's Collider2D has no radius; here every collider is a circle of this size, 0.5 by
        /// default, used by contact checks.
        /// </summary>
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }

        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            return Engine.Live().OfType<Collider2D>().Where(c => Between(c.transform.position.x, pointA.x, pointB.x)
                && Between(c.transform.position.y, pointA.y, pointB.y)).ToArray();
        }

        private static bool Between(float value, float a, float b)
        {
            return value >= Math.Min(a, b) && value <= Math.Max(a, b);
        }
    }
}
