// A stand-in for the Unity engine, written for this project: math in Unity's conventions
// (Y up, Z forward, Euler angles in degrees applied Z, then X, then Y).
using System;
using System.Globalization;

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

        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        /// <summary>
        /// Any index other than 0 or 1 gives z here, where Unity throws for an index outside 0 to
        /// 2.
        /// </summary>
        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public Vector3 eulerAngles
        {
            get => new Vector3(
                Degrees(MathF.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))),
                Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
            set => this = Euler(value.x, value.y, value.z);
        }

        static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;

        static Quaternion AngleAxis(float degrees, float axisX, float axisY, float axisZ)
        {
            float half = degrees * Mathf.Deg2Rad / 2;
            float sin = MathF.Sin(half);
            return new Quaternion(axisX * sin, axisY * sin, axisZ * sin, MathF.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);

        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 direction = forward.normalized;
            return Euler(-MathF.Asin(direction.y) * Mathf.Rad2Deg, MathF.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);
        }

        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);

        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        // Normalized linear interpolation along the shorter way.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            float r = Mathf.Clamp(t, 0, 1), s = Dot(a, b) < 0 ? -r : r;
            Quaternion q = new Quaternion(a.x * (1 - r) + b.x * s, a.y * (1 - r) + b.y * s, a.z * (1 - r) + b.z * s, a.w * (1 - r) + b.w * s);
            float length = MathF.Sqrt(Dot(q, q));
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = 2 * MathF.Acos(MathF.Min(1, MathF.Abs(Dot(from, to)))) * Mathf.Rad2Deg;
            // Steps by normalized linear interpolation, so a step turns close to maxDegreesDelta
            // but not exactly, and a negative delta gives from; Unity slerps, and with a negative
            // delta it turns away.
            return angle <= maxDegreesDelta ? to : Lerp(from, to, maxDegreesDelta / angle);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 twice = Cross(axis, point) * 2;
            return point + twice * rotation.w + Cross(axis, twice);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;
        public const float Deg2Rad = MathF.PI / 180;
        public const float Infinity = float.PositiveInfinity;

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Round(float f) => MathF.Round(f);

        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public Vector3 ClosestPoint(Vector3 point) => new Vector3(
            Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }
}
