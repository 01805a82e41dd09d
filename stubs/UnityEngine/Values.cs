// Stand-in for the Unity engine: values and maths, written from how src/ and the start call them.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A point or offset in the scene.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    /// <summary>
    /// A colour with alpha.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    /// <summary>
    /// Float maths.
    /// </summary>
    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        /// <summary>
        /// Wraps t into [0, length).
        /// </summary>
        public static float Repeat(float t, float length)
        {
            return t - (float)Math.Floor(t / length) * length;
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }
    }

    /// <summary>
    /// Random numbers.
    /// </summary>
    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// An int from min up to, but not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// Game time of the running step: 0.02 s in FixedUpdate, the frame's time in Update.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }
}
