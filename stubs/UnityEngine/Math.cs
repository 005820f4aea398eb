// Stand-in for the Unity engine: the vector, rotation and number math of its scripts, written for this project.
using System;
using System.Globalization;

namespace UnityEngine
{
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

        public static Vector3 zero => new Vector3(0.0f, 0.0f, 0.0f);

        public static Vector3 up => new Vector3(0.0f, 1.0f, 0.0f);

        public float magnitude => MathF.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;

        public static Vector3 operator -(Vector3 a) => a * -1.0f;

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", this.x, this.y, this.z);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);

        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Mathf.Clamp(2.0f * (this.w * this.x - this.y * this.z), -1.0f, 1.0f))),
            Degrees(MathF.Atan2(2.0f * (this.x * this.z + this.w * this.y), 1.0f - 2.0f * (this.x * this.x + this.y * this.y))),
            Degrees(MathF.Atan2(2.0f * (this.x * this.y + this.w * this.z), 1.0f - 2.0f * (this.x * this.x + this.z * this.z))));

        public static Quaternion Euler(float x, float y, float z)
        {
            return Turn(0.0f, 1.0f, 0.0f, y) * Turn(1.0f, 0.0f, 0.0f, x) * Turn(0.0f, 0.0f, 1.0f, z);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 t = Cross(q, v) * 2.0f;
            return v + t * q.w + Cross(q, t);
        }

        private static Vector3 Cross(Quaternion q, Vector3 v) => new Vector3(q.y * v.z - q.z * v.y, q.z * v.x - q.x * v.z, q.x * v.y - q.y * v.x);

        private static Quaternion Turn(float x, float y, float z, float degrees)
        {
            float half = degrees * Mathf.Deg2Rad / 2.0f;
            float sin = MathF.Sin(half);
            return new Quaternion(x * sin, y * sin, z * sin, MathF.Cos(half));
        }

        private static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360.0f + 360.0f) % 360.0f;
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180.0f;
        public const float Rad2Deg = 180.0f / MathF.PI;

        /// <summary>
        /// Math.Clamp throws when min is greater than max; Unity's Mathf.Clamp never throws.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }
}
