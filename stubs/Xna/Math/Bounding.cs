// Stand-in for XNA Framework 3.1 math: BoundingBox, BoundingSphere, BoundingFrustum, ContainmentType.
using System;

namespace Microsoft.Xna.Framework
{
    public enum ContainmentType { Disjoint, Contains, Intersects }

    public struct BoundingBox
    {
        public Vector3 Min, Max;

        public BoundingBox(Vector3 min, Vector3 max) { Min = min; Max = max; }

        public ContainmentType Contains(Vector3 point)
        {
            bool inside = Min.X <= point.X && point.X <= Max.X && Min.Y <= point.Y && point.Y <= Max.Y && Min.Z <= point.Z && point.Z <= Max.Z;
            return inside ? ContainmentType.Contains : ContainmentType.Disjoint;
        }

        public ContainmentType Contains(BoundingBox box)
        {
            if (!Intersects(box)) return ContainmentType.Disjoint;
            bool inside = Min.X <= box.Min.X && box.Max.X <= Max.X && Min.Y <= box.Min.Y && box.Max.Y <= Max.Y && Min.Z <= box.Min.Z && box.Max.Z <= Max.Z;
            return inside ? ContainmentType.Contains : ContainmentType.Intersects;
        }

        public bool Intersects(BoundingBox box)
        {
            return Max.X >= box.Min.X && Min.X <= box.Max.X && Max.Y >= box.Min.Y && Min.Y <= box.Max.Y && Max.Z >= box.Min.Z && Min.Z <= box.Max.Z;
        }

        // The 8 corners (callers inside the stand-in only).
        internal Vector3[] Corners()
        {
            // Corner i takes the Max coordinate on X, Y and Z where bits 0, 1 and 2 of i are set,
            // so i = 5 gives (Max.X, Min.Y, Max.Z); XNA's public GetCorners lists the eight
            // corners in another order, so indices from the two do not match.
            var c = new Vector3[8];
            for (int i = 0; i < 8; i++)
                c[i] = new Vector3((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y, (i & 4) == 0 ? Min.Z : Max.Z);
            return c;
        }

        public static BoundingBox CreateMerged(BoundingBox original, BoundingBox additional)
        {
            return new BoundingBox(Vector3.Min(original.Min, additional.Min), Vector3.Max(original.Max, additional.Max));
        }

        public static BoundingBox CreateFromSphere(BoundingSphere sphere)
        {
            var r = new Vector3(sphere.Radius);
            return new BoundingBox(sphere.Center - r, sphere.Center + r);
        }
    }

    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius) { Center = center; Radius = radius; }

        public static BoundingSphere CreateFromBoundingBox(BoundingBox box)
        {
            Vector3 center = (box.Min + box.Max) * 0.5f;
            return new BoundingSphere(center, Vector3.Distance(center, box.Max));
        }

        public bool Intersects(BoundingSphere sphere)
        {
            Vector3 d = Center - sphere.Center;
            float r = Radius + sphere.Radius;
            return Vector3.Dot(d, d) < r * r;
        }

        public ContainmentType Contains(BoundingBox box)
        {
            // Distance from the centre to the box's nearest point.
            Vector3 d = Center - Vector3.Min(Vector3.Max(Center, box.Min), box.Max);
            float r2 = Radius * Radius;
            if (Vector3.Dot(d, d) > r2) return ContainmentType.Disjoint;
            foreach (Vector3 corner in box.Corners())
            {
                Vector3 e = corner - Center;
                if (Vector3.Dot(e, e) > r2) return ContainmentType.Intersects;
            }
            return ContainmentType.Contains;
        }

        // Centre transformed; radius scaled by the matrix's largest axis scale.
        public BoundingSphere Transform(Matrix matrix)
        {
            float sx = matrix.M11 * matrix.M11 + matrix.M12 * matrix.M12 + matrix.M13 * matrix.M13;
            float sy = matrix.M21 * matrix.M21 + matrix.M22 * matrix.M22 + matrix.M23 * matrix.M23;
            float sz = matrix.M31 * matrix.M31 + matrix.M32 * matrix.M32 + matrix.M33 * matrix.M33;
            return new BoundingSphere(Vector3.Transform(Center, matrix), Radius * (float)Math.Sqrt(Math.Max(sx, Math.Max(sy, sz))));
        }
    }

    public class BoundingFrustum
    {
        private readonly Plane[] planes = new Plane[6];

        // The six planes of a view * projection matrix (near, far, left, right, top, bottom), normals pointing out.
        public BoundingFrustum(Matrix m)
        {
            planes[0] = MakePlane(-m.M13, -m.M23, -m.M33, -m.M43);
            planes[1] = MakePlane(m.M13 - m.M14, m.M23 - m.M24, m.M33 - m.M34, m.M43 - m.M44);
            planes[2] = MakePlane(-m.M14 - m.M11, -m.M24 - m.M21, -m.M34 - m.M31, -m.M44 - m.M41);
            planes[3] = MakePlane(m.M11 - m.M14, m.M21 - m.M24, m.M31 - m.M34, m.M41 - m.M44);
            planes[4] = MakePlane(m.M12 - m.M14, m.M22 - m.M24, m.M32 - m.M34, m.M42 - m.M44);
            planes[5] = MakePlane(-m.M14 - m.M12, -m.M24 - m.M22, -m.M34 - m.M32, -m.M44 - m.M42);
        }

        private static Plane MakePlane(float a, float b, float c, float d)
        {
            var n = new Vector3(a, b, c);
            float s = 1f / n.Length();
            return new Plane(n * s, d * s);
        }

        // As XNA: Disjoint when the box lies wholly in front of (outside) a plane, Contains when wholly behind all, else Intersects.
        public ContainmentType Contains(BoundingBox box)
        {
            Vector3[] corners = box.Corners();
            bool intersects = false;
            foreach (Plane p in planes)
            {
                float min = float.MaxValue, max = float.MinValue;
                foreach (Vector3 c in corners)
                {
                    float dist = Vector3.Dot(p.Normal, c) + p.D;
                    min = Math.Min(min, dist);
                    max = Math.Max(max, dist);
                }
                if (min > 0) return ContainmentType.Disjoint;
                if (max >= 0) intersects = true;
            }
            return intersects ? ContainmentType.Intersects : ContainmentType.Contains;
        }
    }
}
