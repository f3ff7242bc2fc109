/*
 * Builds landscape geometry from a heightmap and a weightmap. There is one vertex per heightmap
 * texel: its height comes from the red channel, its texture weights from the weightmap, and its
 * normal from the neighbouring heights. The grid is cut into patches of up to 16 cells, each a
 * LandscapePrimitiveNode with its bounds and its triangle range in three index buffers, one per
 * LOD, so a patch can be culled and drawn at any detail. All vertex positions and the full-detail
 * triangles are kept as the collision mesh. LoadGraphicsContent clears the earlier lists before
 * filling them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.LandscapeClasses
    {
    public class Landscape
        {
        // A vertex stands at height R / 255 * HeightScale, R being the red channel of its heightmap texel.
        const float HeightScale = 32.0f;
        // Distance between neighbouring texels along X and Z.
        const float CellSize = 1.0f;
        // Cells along a side of one patch; the last patch of a row or column takes what is left.
        const int PatchSize = 16;

        public VertexDeclaration m_vertexDeclaration;
        public VertexBuffer m_vertexBuffer;
        public int m_vertexCount;
        /// <summary>
        /// Keyed by LOD; each buffer holds 32-bit indices into the one shared vertex buffer, with
        /// patches in Root order.
        /// </summary>
        public Dictionary<LOD, IndexBuffer> m_LODIndexBuffers = new Dictionary<LOD, IndexBuffer>();

        /// <summary>
        /// Patches in row-major order, z outer and x inner; each node's ranges point into
        /// m_LODIndexBuffers.
        /// </summary>
        public List<LandscapePrimitiveNode> Root { get; private set; }
        // Collision mesh: every vertex and the full-detail triangles.
        public List<Vector3> PhysVertList { get; private set; }
        /// <summary>
        /// Three indices per triangle into PhysVertList, the same as the High index buffer; null
        /// until LoadGraphicsContent runs.
        /// </summary>
        public int[] PhysIndices { get; private set; }

        public Landscape()
            {
            Root = new List<LandscapePrimitiveNode>();
            PhysVertList = new List<Vector3>();
            }

        public void LoadGraphicsContent(Texture2D heightmap, Texture2D weightmap, GraphicsDevice device)
            {
            int width = heightmap.Width;
            int height = heightmap.Height;
            // GetData fills one Color per texel, row by row, so texel (x,z) sits at index
            // z*width+x.
            Color[] heights = new Color[width * height];
            heightmap.GetData(heights);
            Color[] weights = new Color[weightmap.Width * weightmap.Height];
            weightmap.GetData(weights);

            // One vertex per texel, row by row.
            LandscapeVertex[] vertices = new LandscapeVertex[width * height];
            for (int z = 0; z < height; z++)
                for (int x = 0; x < width; x++)
                    {
                    LandscapeVertex v = new LandscapeVertex();
                    // E.g. red 128 gives 128/255*32, about 16.06; the texel at x=3, z=2 stands at
                    // X 3, Z 2.
                    v.Position = new Vector3(x * CellSize, heights[z * width + x].R / 255.0f * HeightScale, z * CellSize);
                    // Max with 1 avoids dividing by zero on a map one texel wide; the coordinates
                    // run from 0 to 1 across the map.
                    v.TextureCoordinate = new Vector2(x / (float)Math.Max(width - 1, 1), z / (float)Math.Max(height - 1, 1));
                    // The weightmap may have another size: take its nearest texel.
                    Color w = weights[z * weightmap.Height / height * weightmap.Width + x * weightmap.Width / width];
                    // The texel index above uses integer scaling, e.g. x=100 on a 256-wide
                    // heightmap with a 64-wide weightmap reads column 25; the channels are used as
                    // read, not rescaled to sum to 1.
                    v.TexWeights = new Vector4(w.R / 255.0f, w.G / 255.0f, w.B / 255.0f, w.A / 255.0f);
                    vertices[z * width + x] = v;
                    }

            // Normals from the neighbouring vertices (clamped at the edges).
            for (int z = 0; z < height; z++)
                for (int x = 0; x < width; x++)
                    {
                    // Uses neighbours one step to each side; at the border the vertex itself
                    // stands in, giving a one-sided difference.
                    Vector3 alongX = vertices[z * width + Math.Min(x + 1, width - 1)].Position - vertices[z * width + Math.Max(x - 1, 0)].Position;
                    Vector3 alongZ = vertices[Math.Min(z + 1, height - 1) * width + x].Position - vertices[Math.Max(z - 1, 0) * width + x].Position;
                    // Points up on flat ground: (0,0,2)×(2,0,0) = (0,4,0).
                    vertices[z * width + x].Normal = Vector3.Normalize(Vector3.Cross(alongZ, alongX));
                    }

            PhysVertList.Clear();
            foreach (LandscapeVertex v in vertices)
                PhysVertList.Add(v.Position);

            // Patches row by row; each LOD's index buffer holds the patches one after another,
            // so a patch draws with one contiguous range. Triangles are clockwise seen from above.
            Root.Clear();
            List<int>[] lodIndices = new List<int>[] { new List<int>(), new List<int>(), new List<int>() };
            // Bounds use width-1 because patches count cells, not vertices; a 33-texel side gives
            // patches at 0 and 16 that cover cells 0 to 32, and a 34-texel side adds a one-cell
            // patch at 32.
            for (int z0 = 0; z0 < height - 1; z0 += PatchSize)
                for (int x0 = 0; x0 < width - 1; x0 += PatchSize)
                    {
                    // Neighbouring patches share their border vertices: the first ends at 16,
                    // where the next begins.
                    int x1 = Math.Min(x0 + PatchSize, width - 1);
                    int z1 = Math.Min(z0 + PatchSize, height - 1);

                    // Height range over the patch's own vertices, so the bounding box fits its
                    // terrain.
                    float minY = float.MaxValue, maxY = float.MinValue;
                    for (int z = z0; z <= z1; z++)
                        for (int x = x0; x <= x1; x++)
                            {
                            minY = Math.Min(minY, vertices[z * width + x].Position.Y);
                            maxY = Math.Max(maxY, vertices[z * width + x].Position.Y);
                            }
                    LandscapePrimitiveNode node = new LandscapePrimitiveNode(new BoundingBox(
                        new Vector3(x0 * CellSize, minY, z0 * CellSize), new Vector3(x1 * CellSize, maxY, z1 * CellSize)));

                    for (int l = 0; l < 3; l++)
                        {
                        List<int> indices = lodIndices[l];
                        int start = indices.Count;
                        // Quads are step×step cells; when the patch side isn't a multiple of step,
                        // xn and zn clamp the last row, e.g. a 6-cell side at Low gives quads 0-4
                        // and 4-6.
                        int step = 4 >> l; // Low 4, Medium 2, High 1
                        for (int z = z0; z < z1; z += step)
                            for (int x = x0; x < x1; x += step)
                                {
                                int xn = Math.Min(x + step, x1);
                                int zn = Math.Min(z + step, z1);
                                int a = z * width + x, b = z * width + xn, c = zn * width + x, d = zn * width + xn;
                                // Two triangles per quad, a-b-c and b-d-c, with a and b on row z
                                // and c and d on row zn.
                                indices.AddRange(new int[] { a, b, c, b, d, c });
                                }
                        // Stores the start index and the triangle count; the range is contiguous
                        // because each patch's indices are appended in one run.
                        node.SetRange((LOD)l, start, (indices.Count - start) / 3);
                        }
                    Root.Add(node);
                    }

            m_vertexCount = vertices.Length;
            m_vertexDeclaration = new VertexDeclaration(device, LandscapeVertex.VertexElements);
            m_vertexBuffer = new VertexBuffer(device, LandscapeVertex.SizeInBytes * vertices.Length, BufferUsage.WriteOnly);
            m_vertexBuffer.SetData(vertices);

            m_LODIndexBuffers.Clear();
            for (int l = 0; l < 3; l++)
                {
                // Four bytes per 32-bit index.
                IndexBuffer buffer = new IndexBuffer(device, 4 * lodIndices[l].Count, BufferUsage.WriteOnly, IndexElementSize.ThirtyTwoBits);
                buffer.SetData(lodIndices[l].ToArray());
                m_LODIndexBuffers[(LOD)l] = buffer;
                }
            // Collision reuses the High triangles, which cover every cell.
            PhysIndices = lodIndices[(int)LOD.High].ToArray();
            }
        }
    }
