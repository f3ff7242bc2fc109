// Stand-in for StillDesign.PhysX: the exact ray and overlap tests behind the scene's queries.
using System;
using Microsoft.Xna.Framework;

namespace StillDesign.PhysX
{
    internal static class Geometry
    {
        public static readonly Vector3 UnitX = new Vector3(1, 0, 0), UnitY = new Vector3(0, 1, 0),
            UnitZ = new Vector3(0, 0, 1);

        // Ray against a two-sided triangle (Möller–Trumbore); t is the distance along the unit direction.
        public static bool RayTriangle(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(d, e2);
            float det = Vector3.Dot(e1, p);
            if (Math.Abs(det) < 1e-12f) return false;
            float inv = 1f / det;
            Vector3 s = o - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0 || u > 1) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(d, q) * inv;
            if (v < 0 || u + v > 1) return false;
            t = Vector3.Dot(e2, q) * inv;
            return t >= 0;
        }

        // Ray against the box [-h, h] in its own space: the entering distance and the entered face's axis.
        public static bool RayLocalBox(Vector3 o, Vector3 d, Vector3 h, out float t, out int axis)
        {
            float tMin = float.MinValue, tMax = float.MaxValue;
            t = 0; axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = Get(o, i), di = Get(d, i), hi = Get(h, i);
                if (Math.Abs(di) < 1e-12f)
                {
                    if (Math.Abs(oi) > hi) return false;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                if (t2 < tMax) tMax = t2;
            }
            if (axis < 0 || tMin > tMax || tMin < 0) return false;
            t = tMin;
            return true;
        }

        // Oriented box (centre, half-edge vectors u, v, w) against the AABB (centre c, half size h): separating axes.
        public static bool BoxAabb(Vector3 center, Vector3 u, Vector3 v, Vector3 w, Vector3 c, Vector3 h)
        {
            Vector3 dc = center - c;
            return !(BoxSeparates(Vector3.Cross(v, w), dc, u, v, w, h) || BoxSeparates(Vector3.Cross(w, u), dc, u, v, w, h) ||
                BoxSeparates(Vector3.Cross(u, v), dc, u, v, w, h) || AxisSeparates(UnitX, dc, u, v, w, h) ||
                AxisSeparates(UnitY, dc, u, v, w, h) || AxisSeparates(UnitZ, dc, u, v, w, h));
        }

        // A world axis and its crosses with the box's three edges.
        static bool AxisSeparates(Vector3 a, Vector3 dc, Vector3 u, Vector3 v, Vector3 w, Vector3 h)
        {
            return BoxSeparates(a, dc, u, v, w, h) || BoxSeparates(Vector3.Cross(a, u), dc, u, v, w, h) ||
                BoxSeparates(Vector3.Cross(a, v), dc, u, v, w, h) || BoxSeparates(Vector3.Cross(a, w), dc, u, v, w, h);
        }

        static bool BoxSeparates(Vector3 l, Vector3 dc, Vector3 u, Vector3 v, Vector3 w, Vector3 h)
        {
            float r = Math.Abs(Vector3.Dot(u, l)) + Math.Abs(Vector3.Dot(v, l)) + Math.Abs(Vector3.Dot(w, l)) + Radius(l, h);
            return Math.Abs(Vector3.Dot(dc, l)) > r;
        }

        // Triangle against the AABB (centre c, half size h): Akenine-Möller's 13 separating axes.
        public static bool TriangleAabb(Vector3 a, Vector3 b, Vector3 c3, Vector3 c, Vector3 h)
        {
            Vector3 v0 = a - c, v1 = b - c, v2 = c3 - c;
            Vector3 e0 = v1 - v0, e1 = v2 - v1, e2 = v0 - v2;
            return !(TriangleSeparates(UnitX, v0, v1, v2, h) || TriangleSeparates(UnitY, v0, v1, v2, h) ||
                TriangleSeparates(UnitZ, v0, v1, v2, h) || TriangleSeparates(Vector3.Cross(e0, e1), v0, v1, v2, h) ||
                EdgeSeparates(e0, v0, v1, v2, h) || EdgeSeparates(e1, v0, v1, v2, h) || EdgeSeparates(e2, v0, v1, v2, h));
        }

        // The crosses of a triangle edge with the three world axes.
        static bool EdgeSeparates(Vector3 e, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 h)
        {
            return TriangleSeparates(new Vector3(0, -e.Z, e.Y), v0, v1, v2, h) ||
                TriangleSeparates(new Vector3(e.Z, 0, -e.X), v0, v1, v2, h) ||
                TriangleSeparates(new Vector3(-e.Y, e.X, 0), v0, v1, v2, h);
        }

        static bool TriangleSeparates(Vector3 l, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 h)
        {
            float p0 = Vector3.Dot(v0, l), p1 = Vector3.Dot(v1, l), p2 = Vector3.Dot(v2, l), r = Radius(l, h);
            return Math.Min(p0, Math.Min(p1, p2)) > r || Math.Max(p0, Math.Max(p1, p2)) < -r;
        }

        // Segment p0-p1 swept by radius r against the AABB: the squared distance is convex along the segment.
        public static bool CapsuleAabb(Vector3 p0, Vector3 p1, float r, Vector3 c, Vector3 h)
        {
            float lo = 0, hi = 1;
            for (int i = 0; i < 60; i++)
            {
                float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (DistanceSquared(p0 + (p1 - p0) * m1, c, h) <= DistanceSquared(p0 + (p1 - p0) * m2, c, h)) hi = m2;
                else lo = m1;
            }
            return DistanceSquared(p0 + (p1 - p0) * ((lo + hi) / 2), c, h) <= r * r;
        }

        static float DistanceSquared(Vector3 p, Vector3 c, Vector3 h)
        {
            float dx = Math.Max(0, Math.Abs(p.X - c.X) - h.X), dy = Math.Max(0, Math.Abs(p.Y - c.Y) - h.Y),
                dz = Math.Max(0, Math.Abs(p.Z - c.Z) - h.Z);
            return dx * dx + dy * dy + dz * dz;
        }

        public static bool AabbAabb(Vector3 min, Vector3 max, Vector3 c, Vector3 h)
        {
            return min.X <= c.X + h.X && max.X >= c.X - h.X && min.Y <= c.Y + h.Y && max.Y >= c.Y - h.Y &&
                min.Z <= c.Z + h.Z && max.Z >= c.Z - h.Z;
        }

        static float Radius(Vector3 l, Vector3 h)
        {
            return h.X * Math.Abs(l.X) + h.Y * Math.Abs(l.Y) + h.Z * Math.Abs(l.Z);
        }

        public static float Get(Vector3 v, int i)
        {
            return i == 0 ? v.X : i == 1 ? v.Y : v.Z;
        }
    }
}
