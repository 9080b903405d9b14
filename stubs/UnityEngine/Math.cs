// Stand-in for the Unity engine: vectors, rotations and the math that the scripts call, handed on to System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Numerics.Vector3 n => new Numerics.Vector3(x, y, z);
        internal static Vector3 From(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => n.Length();

        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.n + b.n);
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.n - b.n);
        public static Vector3 operator *(Vector3 a, float d) => From(a.n * d);

        public static float Distance(Vector3 a, Vector3 b) => Numerics.Vector3.Distance(a.n, b.n);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta || distance == 0 ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        // In degrees; 0 where either vector is zero.
        public static float Angle(Vector3 from, Vector3 to)
        {
            float lengths = from.magnitude * to.magnitude;
            return lengths < 1e-15f ? 0 : MathF.Acos(Math.Clamp(Numerics.Vector3.Dot(from.n, to.n) / lengths, -1, 1)) * Mathf.Rad2Deg;
        }

        // A critically damped spring over this frame's deltaTime, stopping at the target rather than passing it.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float omega = 2 / MathF.Max(0.0001f, smoothTime);
            float t = omega * Time.deltaTime;
            float decay = 1 / (1 + t + 0.48f * t * t + 0.235f * t * t * t);
            Numerics.Vector3 change = current.n - target.n;
            Numerics.Vector3 pull = (currentVelocity.n + omega * change) * Time.deltaTime;
            Numerics.Vector3 output = target.n + (change + pull) * decay;
            currentVelocity = From((currentVelocity.n - omega * pull) * decay);
            if (Numerics.Vector3.Dot(target.n - current.n, output - target.n) > 0)
            {
                currentVelocity = new Vector3(0, 0, 0);
                return target;
            }
            return From(output);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => new Numerics.Vector2(x, y).Length();

        public static Vector2 ClampMagnitude(Vector2 vector, float maxLength)
        {
            float scale = vector.magnitude > maxLength ? maxLength / vector.magnitude : 1;
            return new Vector2(vector.x * scale, vector.y * scale);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        Quaternion(Numerics.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        Numerics.Quaternion n => new Numerics.Quaternion(x, y, z, w);
        internal static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);
        internal static Quaternion Inverse(Quaternion q) => new Quaternion(Numerics.Quaternion.Inverse(q.n));

        // Degrees, turned about z, then x, then y: the order of yaw, pitch and roll.
        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        }

        // Back to the angles of Euler, each in 0..360.
        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;

        public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.From(Numerics.Vector3.Transform(point.n, rotation.n));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.n * b.n);
    }

    public static class Mathf
    {
        internal const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

        /// <summary>
        /// Throws ArgumentException when min is above max, as Math.Clamp does; Unity's Mathf.Clamp
        /// returns a value instead.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Abs(float f) => MathF.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        // The int maximum is excluded, the float one included.
        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);
    }
}
