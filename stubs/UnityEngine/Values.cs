// Stand-in for the Unity engine: vectors, rotations, colours and the maths that the scripts call.
using System.Globalization;
using M = System.MathF;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float this[int i]
        {
            get => i == 0 ? x : i == 1 ? y : z;
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float len = M.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            return len <= maxDistanceDelta || len == 0 ? target : current + d * (maxDistanceDelta / len);
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion AngleAxis(float degrees, float ax, float ay, float az)
        {
            float s = M.Sin(degrees * Mathf.Deg2Rad / 2);
            return new Quaternion(ax * s, ay * s, az * s, M.Cos(degrees * Mathf.Deg2Rad / 2));
        }

        // The engine's order: around z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);

        public Vector3 eulerAngles
        {
            get
            {
                float ex = M.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1));
                float ey = M.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float ez = M.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(float radians)
        {
            float d = radians / Mathf.Deg2Rad % 360;
            return d < 0 ? d + 360 : d;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }

        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float sb = Dot(a, b) < 0 ? -t : t;
            Quaternion q = new Quaternion(a.x * (1 - t) + b.x * sb, a.y * (1 - t) + b.y * sb,
                a.z * (1 - t) + b.z * sb, a.w * (1 - t) + b.w * sb);
            float n = M.Sqrt(Dot(q, q));
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float dot = M.Min(M.Abs(Dot(from, to)), 1);
            float angle = 2 * M.Acos(dot) / Mathf.Deg2Rad;
            if (angle <= maxDegreesDelta || angle < 1e-3f) return to;
            // Spherical interpolation by the fraction of the angle that may be turned.
            float t = maxDegreesDelta / angle, theta = M.Acos(dot), s = M.Sin(theta);
            float wa = M.Sin((1 - t) * theta) / s, wb = M.Sin(t * theta) / s;
            if (Dot(from, to) < 0) wb = -wb;
            return new Quaternion(from.x * wa + to.x * wb, from.y * wa + to.y * wb,
                from.z * wa + to.z * wb, from.w * wa + to.w * wb);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = M.PI / 180;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        /// <summary>
        /// Components print unformatted, as RGBA(1, 1, 1, 1), where Unity prints three decimals
        /// each.
        /// </summary>
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
    }
}
