// Stand-in for StillDesign.PhysX: shape descriptions and the box, capsule and triangle-mesh shapes.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace StillDesign.PhysX
{
    public abstract class ShapeDescription
    {
        public Matrix LocalPose { get; set; } = Matrix.Identity;

        internal abstract Shape CreateShape(Actor actor);
    }

    public class BoxShapeDescription : ShapeDescription
    {
        internal Vector3 Dimensions;

        public BoxShapeDescription(Vector3 size) { Dimensions = size; }

        public BoxShapeDescription(float width, float height, float depth) : this(new Vector3(width, height, depth)) { }

        internal override Shape CreateShape(Actor actor) { return new BoxShape(actor, this); }
    }

    public class CapsuleShapeDescription : ShapeDescription
    {
        internal float Radius, Height;

        public CapsuleShapeDescription(float radius, float height) { Radius = radius; Height = height; }

        internal override Shape CreateShape(Actor actor) { return new CapsuleShape(actor, this); }
    }

    public class TriangleMeshShapeDescription : ShapeDescription
    {
        public TriangleMesh TriangleMesh { get; set; }

        internal override Shape CreateShape(Actor actor) { return new TriangleMeshShape(actor, this); }
    }

    [Flags]
    public enum ShapeFlag
    {
        TriggerOnStay = 4,
    }

    public abstract class Shape
    {
        internal readonly Matrix LocalPose;

        public Actor Actor { get; private set; }
        public short Group { get; set; }
        public ShapeFlag Flags { get; set; }

        internal Shape(Actor actor, ShapeDescription description)
        {
            Actor = actor;
            LocalPose = description.LocalPose;
        }

        internal Matrix WorldPose { get { return LocalPose * Actor.GlobalPose; } }

        internal virtual void PoseChanged() { }

        internal abstract void GetBounds(out Vector3 min, out Vector3 max);

        // Whether the shape's geometry meets the axis-aligned box (centre c, half size h).
        internal abstract bool Overlaps(Vector3 c, Vector3 h);

        // Adds the hits of the ray (unit direction) on the shape's surface.
        internal virtual void Raycast(Vector3 origin, Vector3 direction, List<RaycastHit> hits) { }
    }

    internal sealed class BoxShape : Shape
    {
        readonly Vector3 half;

        public BoxShape(Actor actor, BoxShapeDescription description) : base(actor, description)
        {
            half = description.Dimensions * 0.5f;
        }

        void GetAxes(out Matrix pose, out Vector3 u, out Vector3 v, out Vector3 w)
        {
            pose = WorldPose;
            u = Vector3.TransformNormal(Geometry.UnitX * half.X, pose);
            v = Vector3.TransformNormal(Geometry.UnitY * half.Y, pose);
            w = Vector3.TransformNormal(Geometry.UnitZ * half.Z, pose);
        }

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            GetAxes(out Matrix pose, out Vector3 u, out Vector3 v, out Vector3 w);
            Vector3 e = Abs(u) + Abs(v) + Abs(w);
            min = pose.Translation - e;
            max = pose.Translation + e;
        }

        internal override bool Overlaps(Vector3 c, Vector3 h)
        {
            GetAxes(out Matrix pose, out Vector3 u, out Vector3 v, out Vector3 w);
            return Geometry.BoxAabb(pose.Translation, u, v, w, c, h);
        }

        internal override void Raycast(Vector3 origin, Vector3 direction, List<RaycastHit> hits)
        {
            GetAxes(out Matrix pose, out Vector3 u, out Vector3 v, out Vector3 w);
            Matrix inverse = Matrix.Invert(pose);
            if (!Geometry.RayLocalBox(Vector3.Transform(origin, inverse), Vector3.TransformNormal(direction, inverse), half,
                    out float t, out int axis))
                return;
            // The entered face's normal is across the other two edges, turned towards the ray.
            Vector3 n = axis == 0 ? Vector3.Cross(v, w) : axis == 1 ? Vector3.Cross(w, u) : Vector3.Cross(u, v);
            n = Vector3.Normalize(n);
            if (Vector3.Dot(n, direction) > 0) n = n * -1;
            hits.Add(new RaycastHit(this, origin + direction * t, n, t));
        }

        static Vector3 Abs(Vector3 a) { return new Vector3(Math.Abs(a.X), Math.Abs(a.Y), Math.Abs(a.Z)); }
    }

    /// <summary>
    /// Has no Raycast override, so rays pass through capsules here, unlike PhysX, where raycasts
    /// hit capsule shapes.
    /// </summary>
    internal sealed class CapsuleShape : Shape
    {
        readonly float radius, halfHeight;

        public CapsuleShape(Actor actor, CapsuleShapeDescription description) : base(actor, description)
        {
            radius = description.Radius;
            halfHeight = description.Height / 2;
        }

        // The capsule's axis is its local Y; Height is the length of the segment between the two caps' centres.
        void GetSegment(out Vector3 p0, out Vector3 p1)
        {
            Matrix pose = WorldPose;
            p0 = Vector3.Transform(new Vector3(0, -halfHeight, 0), pose);
            p1 = Vector3.Transform(new Vector3(0, halfHeight, 0), pose);
        }

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            GetSegment(out Vector3 p0, out Vector3 p1);
            min = Vector3.Min(p0, p1) - new Vector3(radius);
            max = Vector3.Max(p0, p1) + new Vector3(radius);
        }

        internal override bool Overlaps(Vector3 c, Vector3 h)
        {
            GetSegment(out Vector3 p0, out Vector3 p1);
            return Geometry.CapsuleAabb(p0, p1, radius, c, h);
        }
    }

    // Keeps the mesh's triangles in world space with their bounds in a uniform XZ grid, rebuilt when the actor moves.
    internal sealed class TriangleMeshShape : Shape
    {
        readonly TriangleMesh mesh;
        Vector3[] vertices;
        Vector3[] triMin, triMax;
        Vector3 min, max;
        float cell;
        int nx, nz;
        int[] cellStart, cellItems;

        public TriangleMeshShape(Actor actor, TriangleMeshShapeDescription description) : base(actor, description)
        {
            mesh = description.TriangleMesh;
        }

        internal override void PoseChanged()
        {
            Matrix pose = WorldPose;
            int[] ind = mesh.Indices;
            int count = ind.Length / 3;
            vertices = new Vector3[mesh.Vertices.Length];
            for (int i = 0; i < vertices.Length; i++) vertices[i] = Vector3.Transform(mesh.Vertices[i], pose);
            triMin = new Vector3[count];
            triMax = new Vector3[count];
            min = new Vector3(float.MaxValue);
            max = new Vector3(float.MinValue);
            for (int i = 0; i < count; i++)
            {
                Vector3 a = vertices[ind[3 * i]], b = vertices[ind[3 * i + 1]], c = vertices[ind[3 * i + 2]];
                triMin[i] = Vector3.Min(a, Vector3.Min(b, c));
                triMax[i] = Vector3.Max(a, Vector3.Max(b, c));
                min = Vector3.Min(min, triMin[i]);
                max = Vector3.Max(max, triMax[i]);
            }
            if (count == 0) min = max = Vector3.Zero;

            // About two triangles a cell.
            float w = max.X - min.X, d = max.Z - min.Z;
            cell = Math.Max((float)Math.Sqrt(w * d * 2 / Math.Max(count, 1)), Math.Max(w, d) / 1024);
            if (cell <= 0) cell = 1;
            nx = (int)(w / cell) + 1;
            nz = (int)(d / cell) + 1;
            cellStart = new int[nx * nz + 1];
            for (int pass = 0; pass < 2; pass++)
            {
                int[] fill = pass == 1 ? (int[])cellStart.Clone() : null;
                for (int i = 0; i < count; i++)
                {
                    CellRange(triMin[i], triMax[i], out int x0, out int z0, out int x1, out int z1);
                    for (int x = x0; x <= x1; x++)
                        for (int z = z0; z <= z1; z++)
                        {
                            if (pass == 0) cellStart[x * nz + z + 1]++;
                            else cellItems[fill[x * nz + z]++] = i;
                        }
                }
                if (pass == 0)
                {
                    for (int k = 0; k < nx * nz; k++) cellStart[k + 1] += cellStart[k];
                    cellItems = new int[cellStart[nx * nz]];
                }
            }
        }

        void CellRange(Vector3 lo, Vector3 hi, out int x0, out int z0, out int x1, out int z1)
        {
            x0 = Cell(lo.X - min.X, nx); x1 = Cell(hi.X - min.X, nx);
            z0 = Cell(lo.Z - min.Z, nz); z1 = Cell(hi.Z - min.Z, nz);
        }

        int Cell(float offset, int n)
        {
            return Math.Min(Math.Max((int)Math.Floor(offset / cell), 0), n - 1);
        }

        // Calls test once for each triangle whose cells meet the XZ range [lo, hi], until it returns true.
        bool ForTriangles(Vector3 lo, Vector3 hi, Func<int, bool> test)
        {
            CellRange(lo, hi, out int x0, out int z0, out int x1, out int z1);
            for (int x = x0; x <= x1; x++)
                for (int z = z0; z <= z1; z++)
                    for (int k = cellStart[x * nz + z]; k < cellStart[x * nz + z + 1]; k++)
                    {
                        int i = cellItems[k];
                        // A triangle listed in several cells is visited only in the first one the range shares.
                        CellRange(triMin[i], triMax[i], out int tx0, out int tz0, out int tx1, out int tz1);
                        if (Math.Max(tx0, x0) == x && Math.Max(tz0, z0) == z && test(i)) return true;
                    }
            return false;
        }

        Vector3 Corner(int triangle, int k) { return vertices[mesh.Indices[3 * triangle + k]]; }

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = this.min;
            max = this.max;
        }

        internal override bool Overlaps(Vector3 c, Vector3 h)
        {
            if (!Geometry.AabbAabb(min, max, c, h)) return false;
            return ForTriangles(c - h, c + h, i => Geometry.AabbAabb(triMin[i], triMax[i], c, h) &&
                Geometry.TriangleAabb(Corner(i, 0), Corner(i, 1), Corner(i, 2), c, h));
        }

        internal override void Raycast(Vector3 origin, Vector3 direction, List<RaycastHit> hits)
        {
            // Clip the ray to the mesh's bounds, then visit the cells under the clipped part.
            Vector3 center = (min + max) * 0.5f, half = (max - min) * 0.5f + new Vector3(1e-3f);
            if (!ClipToBox(origin - center, direction, half, out float t0, out float t1)) return;
            Vector3 a = origin + direction * t0, b = origin + direction * t1;
            var found = new List<RaycastHit>();
            ForTriangles(Vector3.Min(a, b), Vector3.Max(a, b), i =>
            {
                Vector3 p = Corner(i, 0), q = Corner(i, 1), r = Corner(i, 2);
                if (Geometry.RayTriangle(origin, direction, p, q, r, out float t))
                {
                    Vector3 n = Vector3.Normalize(Vector3.Cross(q - p, r - p));
                    if (Vector3.Dot(n, direction) > 0) n = n * -1;
                    found.Add(new RaycastHit(this, origin + direction * t, n, t));
                }
                return false;
            });
            // A ray through an edge shared by two triangles hits the mesh once there.
            found.Sort((x, y) => x.Distance.CompareTo(y.Distance));
            for (int i = 0; i < found.Count; i++)
                if (i == 0 || found[i].Distance - found[i - 1].Distance > 1e-4f) hits.Add(found[i]);
        }

        static bool ClipToBox(Vector3 o, Vector3 d, Vector3 h, out float t0, out float t1)
        {
            t0 = 0; t1 = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = Geometry.Get(o, i), di = Geometry.Get(d, i), hi = Geometry.Get(h, i);
                if (Math.Abs(di) < 1e-12f)
                {
                    if (Math.Abs(oi) > hi) return false;
                    continue;
                }
                float a = (-hi - oi) / di, b = (hi - oi) / di;
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            return t0 <= t1;
        }
    }
}
