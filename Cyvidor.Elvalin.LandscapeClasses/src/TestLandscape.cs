/*
 * Builds a one-triangle mesh with the same vertex layout and buffer types as Landscape, so the
 * renderer can be tried without a heightmap. The three vertices lie in the plane X = 5 and share a
 * normal along -X. Vertex 0 keeps texture coordinate (0,0), and all three keep zero texture
 * weights, from default struct initialisation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.LandscapeClasses
    {
    // A single triangle for testing the renderer, inside the bounds the test component culls by.
    public class TestLandscape
        {
        public VertexDeclaration m_vertexDeclaration;
        public VertexBuffer m_vertexBuffer;
        /// <summary>
        /// A single index buffer, not one per LOD as in Landscape.
        /// </summary>
        public IndexBuffer m_IndexBuffers;
        public int m_vertexCount;

        public void LoadGraphicsContent(GraphicsDevice device)
            {
            // Clockwise seen from -X, so its front faces -X.
            LandscapeVertex[] vertices = new LandscapeVertex[3];
            vertices[0].Position = new Vector3(5, 5, 0);
            vertices[1].Position = new Vector3(5, 10, 0);
            vertices[2].Position = new Vector3(5, 5, 5);
            for (int i = 0; i < 3; i++)
                vertices[i].Normal = new Vector3(-1, 0, 0);
            vertices[1].TextureCoordinate = new Vector2(0, 1);
            vertices[2].TextureCoordinate = new Vector2(1, 0);

            m_vertexCount = vertices.Length;
            m_vertexDeclaration = new VertexDeclaration(device, LandscapeVertex.VertexElements);
            m_vertexBuffer = new VertexBuffer(device, LandscapeVertex.SizeInBytes * vertices.Length, BufferUsage.WriteOnly);
            m_vertexBuffer.SetData(vertices);
            // Three 32-bit indices, 4 bytes each.
            m_IndexBuffers = new IndexBuffer(device, 4 * 3, BufferUsage.WriteOnly, IndexElementSize.ThirtyTwoBits);
            m_IndexBuffers.SetData(new int[] { 0, 1, 2 });
            }
        }
    }
