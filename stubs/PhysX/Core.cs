// Stand-in for StillDesign.PhysX: the core, triangle-mesh descriptions and cooking.
using System;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;

namespace StillDesign.PhysX
{
    public class Core
    {
        public Scene CreateScene(Vector3 gravity, bool hardware) { return new Scene(gravity); }

        // Reads back what Cooking.CookTriangleMesh wrote.
        public TriangleMesh CreateTriangleMesh(Stream stream)
        {
            // Reads only the layout that Cooking.CookTriangleMesh in this stub writes (counts,
            // index-size flag, raw vertices and indices), not the cooked format of PhysX, so data
            // cooked by the real library does not load here.
            using (var reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                int vertexCount = reader.ReadInt32(), triangleCount = reader.ReadInt32();
                bool indices16Bit = reader.ReadBoolean();
                var mesh = new TriangleMesh { Vertices = new Vector3[vertexCount], Indices = new int[triangleCount * 3] };
                for (int i = 0; i < vertexCount; i++)
                    mesh.Vertices[i] = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                for (int i = 0; i < mesh.Indices.Length; i++)
                    mesh.Indices[i] = indices16Bit ? reader.ReadUInt16() : reader.ReadInt32();
                return mesh;
            }
        }
    }

    public class TriangleMesh
    {
        internal Vector3[] Vertices;
        internal int[] Indices;
    }

    [Flags]
    public enum MeshFlag
    {
        FlipNormals = 1,
        Indices16Bit = 2,
    }

    // Writes structs (Vector3, Int16, Int32) one after another.
    public class PhysicsStream
    {
        internal readonly MemoryStream Data = new MemoryStream();
        readonly BinaryWriter writer;

        internal PhysicsStream() { writer = new BinaryWriter(Data); }

        public void Write<T>(T value) where T : struct
        {
            object o = value;
            if (o is Vector3 v)
            {
                writer.Write(v.X); writer.Write(v.Y); writer.Write(v.Z);
            }
            else if (o is short s) writer.Write(s);
            else writer.Write((int)o);
        }
    }

    public class TriangleMeshDescription
    {
        public int VertexCount { get; set; }
        public int TriangleCount { get; set; }
        public float HeightFieldVerticalExtent { get; set; }
        public MeshFlag Flags { get; set; }
        public PhysicsStream VerticesStream { get; private set; }
        public PhysicsStream TriangleStream { get; private set; }

        public void AllocateVertices<T>(int count) where T : struct { VerticesStream = new PhysicsStream(); }

        public void AllocateTriangles<T>(int count) where T : struct { TriangleStream = new PhysicsStream(); }
    }

    public static class Cooking
    {
        public static void InitializeCooking() { }

        // Writes the vertex and triangle counts, the index size, the vertices and the indices.
        public static void CookTriangleMesh(TriangleMeshDescription description, Stream stream)
        {
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                writer.Write(description.VertexCount);
                writer.Write(description.TriangleCount);
                // FlipNormals is not written, so it has no effect on the loaded mesh, unlike
                // PhysX, where it reverses the triangles' winding.
                writer.Write((description.Flags & MeshFlag.Indices16Bit) != 0);
                writer.Write(description.VerticesStream.Data.ToArray());
                writer.Write(description.TriangleStream.Data.ToArray());
            }
        }

        public static void CloseCooking() { }
    }
}
