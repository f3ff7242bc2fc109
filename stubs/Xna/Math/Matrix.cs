// Stand-in for XNA Framework 3.1 math: Matrix (row vectors, right-handed) and Plane.
using System;

namespace Microsoft.Xna.Framework
{
    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public Matrix(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24,
                      float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14; M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34; M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        public static Matrix Identity { get { return new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1); } }

        public Vector3 Translation
        {
            get { return new Vector3(M41, M42, M43); }
            set { M41 = value.X; M42 = value.Y; M43 = value.Z; }
        }

        public static Matrix CreateTranslation(float x, float y, float z) { return new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, y, z, 1); }
        public static Matrix CreateTranslation(Vector3 position) { return CreateTranslation(position.X, position.Y, position.Z); }
        public static Matrix CreateScale(float scale) { return new Matrix(scale, 0, 0, 0, 0, scale, 0, 0, 0, 0, scale, 0, 0, 0, 0, 1); }

        public static Matrix CreateRotationX(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            return new Matrix(1, 0, 0, 0, 0, c, s, 0, 0, -s, c, 0, 0, 0, 0, 1);
        }

        public static Matrix CreateRotationY(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            return new Matrix(c, 0, -s, 0, 0, 1, 0, 0, s, 0, c, 0, 0, 0, 0, 1);
        }

        public static Matrix CreateRotationZ(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            return new Matrix(c, s, 0, 0, -s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);
        }

        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle)
        {
            float x = axis.X, y = axis.Y, z = axis.Z;
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle), t = 1 - c;
            return new Matrix(x * x * t + c, x * y * t + s * z, x * z * t - s * y, 0,
                              x * y * t - s * z, y * y * t + c, y * z * t + s * x, 0,
                              x * z * t + s * y, y * z * t - s * x, z * z * t + c, 0,
                              0, 0, 0, 1);
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = Vector3.Normalize(cameraPosition - cameraTarget);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix(x.X, y.X, z.X, 0, x.Y, y.Y, z.Y, 0, x.Z, y.Z, z.Z, 0,
                              -Vector3.Dot(x, cameraPosition), -Vector3.Dot(y, cameraPosition), -Vector3.Dot(z, cameraPosition), 1);
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            // Unlike XNA, which throws ArgumentOutOfRangeException when the field of view is not
            // strictly between 0 and pi, when a distance is not positive, or when near is not less
            // than far, this stub checks nothing; with near equal to far, range is 0 and the depth
            // entries become infinite or NaN.
            float yScale = 1f / (float)Math.Tan(fieldOfView * 0.5f), xScale = yScale / aspectRatio;
            float range = nearPlaneDistance - farPlaneDistance;
            return new Matrix(xScale, 0, 0, 0, 0, yScale, 0, 0, 0, 0, farPlaneDistance / range, -1,
                              0, 0, nearPlaneDistance * farPlaneDistance / range, 0);
        }

        public static Matrix Transpose(Matrix m)
        {
            return new Matrix(m.M11, m.M21, m.M31, m.M41, m.M12, m.M22, m.M32, m.M42,
                              m.M13, m.M23, m.M33, m.M43, m.M14, m.M24, m.M34, m.M44);
        }

        public static Matrix Invert(Matrix m)
        {
            // 2x2 minors of the top two and bottom two rows, then the adjugate over the determinant.
            float a0 = m.M11 * m.M22 - m.M12 * m.M21, a1 = m.M11 * m.M23 - m.M13 * m.M21, a2 = m.M11 * m.M24 - m.M14 * m.M21;
            float a3 = m.M12 * m.M23 - m.M13 * m.M22, a4 = m.M12 * m.M24 - m.M14 * m.M22, a5 = m.M13 * m.M24 - m.M14 * m.M23;
            float b0 = m.M31 * m.M42 - m.M32 * m.M41, b1 = m.M31 * m.M43 - m.M33 * m.M41, b2 = m.M31 * m.M44 - m.M34 * m.M41;
            float b3 = m.M32 * m.M43 - m.M33 * m.M42, b4 = m.M32 * m.M44 - m.M34 * m.M42, b5 = m.M33 * m.M44 - m.M34 * m.M43;
            float d = 1f / (a0 * b5 - a1 * b4 + a2 * b3 + a3 * b2 - a4 * b1 + a5 * b0);
            return new Matrix(
                (m.M22 * b5 - m.M23 * b4 + m.M24 * b3) * d, (-m.M12 * b5 + m.M13 * b4 - m.M14 * b3) * d,
                (m.M42 * a5 - m.M43 * a4 + m.M44 * a3) * d, (-m.M32 * a5 + m.M33 * a4 - m.M34 * a3) * d,
                (-m.M21 * b5 + m.M23 * b2 - m.M24 * b1) * d, (m.M11 * b5 - m.M13 * b2 + m.M14 * b1) * d,
                (-m.M41 * a5 + m.M43 * a2 - m.M44 * a1) * d, (m.M31 * a5 - m.M33 * a2 + m.M34 * a1) * d,
                (m.M21 * b4 - m.M22 * b2 + m.M24 * b0) * d, (-m.M11 * b4 + m.M12 * b2 - m.M14 * b0) * d,
                (m.M41 * a4 - m.M42 * a2 + m.M44 * a0) * d, (-m.M31 * a4 + m.M32 * a2 - m.M34 * a0) * d,
                (-m.M21 * b3 + m.M22 * b1 - m.M23 * b0) * d, (m.M11 * b3 - m.M12 * b1 + m.M13 * b0) * d,
                (-m.M41 * a3 + m.M42 * a1 - m.M43 * a0) * d, (m.M31 * a3 - m.M32 * a1 + m.M33 * a0) * d);
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            return new Matrix(
                a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41, a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42,
                a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43, a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44,
                a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41, a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42,
                a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43, a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44,
                a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41, a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42,
                a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43, a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44,
                a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41, a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42,
                a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43, a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44);
        }
    }

    public struct Plane
    {
        public Vector3 Normal;
        public float D;

        public Plane(Vector3 normal, float d) { Normal = normal; D = d; }
        public Plane(Vector4 value) : this(new Vector3(value.X, value.Y, value.Z), value.W) { }
    }
}
