// Stand-in for the Unity engine, not the engine itself: vectors, rotation, colour, Mathf and
// Random, with only the members that the scripts, the host and the tests call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude
        {
            get
            {
                return (float)Math.Sqrt(x * x + y * y);
            }
        }

        /// <summary>
        /// Zero for a zero vector.
        /// </summary>
        public Vector2 normalized
        {
            get
            {
                float length = magnitude;
                return length > 0 ? new Vector2(x / length, y / length) : new Vector2(0, 0);
            }
        }

        public void Normalize()
        {
            this = normalized;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float sqrMagnitude
        {
            get
            {
                return x * x + y * y + z * z;
            }
        }

        public float magnitude
        {
            get
            {
                return (float)Math.Sqrt(sqrMagnitude);
            }
        }

        /// <summary>
        /// Zero for a zero vector.
        /// </summary>
        public Vector3 normalized
        {
            get
            {
                float length = magnitude;
                return length > 0 ? this * (1 / length) : zero;
            }
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        /// <summary>
        /// Turns the direction of a toward that of b by the fraction t (clamped to 0–1) of the angle
        /// between them, while the length goes from a's to b's.
        /// </summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float length = a.magnitude + (b.magnitude - a.magnitude) * t;
            Vector3 from = a.normalized, to = b.normalized;
            double angle = Math.Acos(Mathf.Clamp(Dot(from, to), -1, 1));
            if (a.magnitude == 0 || b.magnitude == 0 || angle < 1e-4)
            {
                return a + (b - a) * t;
            }
            // Unit vector at right angles to from, in the plane of the turn; for opposite
            // directions the turn goes through the xy plane.
            var side = Math.PI - angle < 1e-4 ? new Vector3(-from.y, from.x, 0).normalized : (to - from * Dot(from, to)).normalized;
            double turn = angle * t;
            return (from * (float)Math.Cos(turn) + side * (float)Math.Sin(turn)) * length;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    /// <summary>
    /// Kept as Euler angles in degrees; the stand-in does no rotation maths.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static readonly Quaternion identity = new Quaternion();

        public static Quaternion Euler(Vector3 angles)
        {
            return new Quaternion { eulerAngles = angles };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static readonly Color white = new Color(1, 1, 1);

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        /// <summary>
        /// 1 for zero or more, -1 below zero.
        /// </summary>
        public static float Sign(float f)
        {
            return f >= 0 ? 1 : -1;
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        public static int Clamp(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// One step of a critically damped spring toward target that settles in about smoothTime,
        /// solved exactly for deltaTime; it never passes the target.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            double omega = 2 / Math.Max(0.0001f, smoothTime);
            double gap = Clamp(current - target, -maxSpeed * smoothTime, maxSpeed * smoothTime);
            double slope = currentVelocity + omega * gap;
            double decay = Math.Exp(-omega * deltaTime);
            double next = target + (gap + slope * deltaTime) * decay;
            currentVelocity = (float)((currentVelocity - omega * slope * deltaTime) * decay);
            if ((target - current > 0) != (target - next > 0))
            {
                currentVelocity = 0;
                return target;
            }
            return (float)next;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// Excludes max; for min &gt; max, returns from (max, min]; min itself when they are equal.
        /// </summary>
        public static int Range(int min, int max)
        {
            if (min > max)
            {
                return generator.Next(max + 1, min + 1);
            }
            return min == max ? min : generator.Next(min, max);
        }

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
        }
    }
}
