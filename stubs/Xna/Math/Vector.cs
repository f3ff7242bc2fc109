// Stand-in for XNA Framework 3.1 math: Vector2, Vector3, Vector4 (row vectors: v * M).
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 One { get { return new Vector2(1, 1); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
        public static float Distance(Vector2 value1, Vector2 value2) { return (value1 - value2).Length(); }
        public static Vector2 Normalize(Vector2 value) { return value * (1f / value.Length()); }
        public static Vector2 Subtract(Vector2 value1, Vector2 value2) { return value1 - value2; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator *(Vector2 v, float s) { return new Vector2(v.X * s, v.Y * s); }
        public static Vector2 operator /(Vector2 v, float s) { return v * (1f / s); }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float value) { X = Y = Z = value; }
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(); } }
        public static Vector3 Up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 Down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 Forward { get { return new Vector3(0, 0, -1); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        public void Normalize() { this = Normalize(this); }

        public static Vector3 Normalize(Vector3 value) { return value * (1f / value.Length()); }
        public static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }
        public static float Distance(Vector3 value1, Vector3 value2) { return (value1 - value2).Length(); }
        public static Vector3 Subtract(Vector3 value1, Vector3 value2) { return value1 - value2; }
        public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z)); }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z)); }

        public static Vector3 Transform(Vector3 p, Matrix m)
        {
            return new Vector3(p.X * m.M11 + p.Y * m.M21 + p.Z * m.M31 + m.M41,
                               p.X * m.M12 + p.Y * m.M22 + p.Z * m.M32 + m.M42,
                               p.X * m.M13 + p.Y * m.M23 + p.Z * m.M33 + m.M43);
        }

        public static void Transform(Vector3[] sourceArray, ref Matrix matrix, Vector3[] destinationArray)
        {
            // Unlike XNA, which throws ArgumentNullException or ArgumentException for a null or
            // too-short destination array before writing anything, this stub checks nothing: a
            // shorter destination gets IndexOutOfRangeException after its leading elements are
            // written.
            for (int i = 0; i < sourceArray.Length; i++) destinationArray[i] = Transform(sourceArray[i], matrix);
        }

        public static Vector3 TransformNormal(Vector3 n, Matrix m)
        {
            return new Vector3(n.X * m.M11 + n.Y * m.M21 + n.Z * m.M31,
                               n.X * m.M12 + n.Y * m.M22 + n.Z * m.M32,
                               n.X * m.M13 + n.Y * m.M23 + n.Z * m.M33);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator *(Vector3 v, float s) { return new Vector3(v.X * s, v.Y * s, v.Z * s); }
        public static Vector3 operator /(Vector3 v, float s) { return v * (1f / s); }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            return string.Format(c, "{{X:{0} Y:{1} Z:{2}}}", X.ToString(c), Y.ToString(c), Z.ToString(c));
        }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public Vector4(Vector3 value, float w) : this(value.X, value.Y, value.Z, w) { }

        public static Vector4 Transform(Vector4 v, Matrix m)
        {
            return new Vector4(v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + v.W * m.M41,
                               v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + v.W * m.M42,
                               v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + v.W * m.M43,
                               v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + v.W * m.M44);
        }
    }
}
