// A stand-in for the Unity engine, not the engine itself: vectors, colours, random numbers and a
// plain 2D physics step with gravity and forces but no contacts; the host sends those.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y){ this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
        public Color(float r, float g, float b, float a){ this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // max is left out.
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static float value => (float)random.NextDouble();
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force)
        {
            velocity.x += force.x / mass * PlayerLoop.delta;
            velocity.y += force.y / mass * PlayerLoop.delta;
        }

        // Gravity, then the frozen axes keep still, then the body moves by its velocity.
        internal void step()
        {
            velocity.y -= 9.81f * PlayerLoop.delta;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0){
                velocity.x = 0;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0){
                velocity.y = 0;
            }
            var p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * PlayerLoop.delta, p.y + velocity.y * PlayerLoop.delta, p.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    // The host makes one from the collider that was touched.
    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Collision2D(Collider2D collider){ this.collider = collider; }
    }
}
