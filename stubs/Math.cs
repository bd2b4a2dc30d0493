// Stand-in for the Unity engine's math types: vectors, rotations (System.Numerics does the work),
// colours and Mathf.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t));
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // A critically damped spring towards target, stepped over one frame by its exact solution.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float omega = 2f / smoothTime;
            // Unity's version approximates this exponential with a polynomial, takes an optional
            // speed cap and stops at the target rather than passing it; this one has neither cap
            // nor stop.
            float decay = MathF.Exp(-omega * Time.deltaTime);
            Vector3 change = current - target;
            Vector3 temp = (currentVelocity + change * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            return target + (change + temp) * decay;
        }

        public override string ToString()
        {
            // Trims trailing zeros, whereas Unity prints two fixed decimals.
            return $"({x:0.##}, {y:0.##}, {z:0.##})";
        }
    }

    public struct Quaternion
    {
        private Numerics.Quaternion q;

        public static Quaternion identity => new Quaternion { q = Numerics.Quaternion.Identity };

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };

        public static Vector3 operator *(Quaternion a, Vector3 v)
        {
            Numerics.Vector3 r = Numerics.Vector3.Transform(new Numerics.Vector3(v.x, v.y, v.z), a.q);
            return new Vector3(r.X, r.Y, r.Z);
        }

        public static Quaternion Inverse(Quaternion a) => new Quaternion { q = Numerics.Quaternion.Inverse(a.q) };

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Numerics.Vector3 from = new Numerics.Vector3(fromDirection.x, fromDirection.y, fromDirection.z);
            Numerics.Vector3 to = new Numerics.Vector3(toDirection.x, toDirection.y, toDirection.z);
            Numerics.Vector3 axis = Numerics.Vector3.Cross(from, to);
            float angle = MathF.Atan2(axis.Length(), Numerics.Vector3.Dot(from, to));
            // Parallel or opposite directions: turn about z, the axis of the game's 2D plane.
            axis = axis.Length() < 1e-6f ? Numerics.Vector3.UnitZ : Numerics.Vector3.Normalize(axis);
            return new Quaternion { q = Numerics.Quaternion.CreateFromAxisAngle(axis, angle) };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);

        public override string ToString()
        {
            return $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }
}
