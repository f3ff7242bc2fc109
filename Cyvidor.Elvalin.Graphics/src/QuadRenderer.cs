/*
 * Draws a textured rectangle given directly in clip-space coordinates. LoadContent must run once,
 * after the graphics device exists and before Render. It creates the vertex declaration and four
 * vertices with fixed texture coordinates. Render then only rewrites the vertex positions from two
 * corners at z 0 and draws two triangles from the shared index list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.Graphics
{
    /// <summary>
    /// Draws a screen-space quad for the full-screen passes of the renderers.
    /// </summary>
    public class QuadRenderer
    {
        Game game;
        VertexDeclaration vertexDeclaration;
        VertexPositionTexture[] vertices;
        /// <summary>
        /// Two triangles, 0-1-2 and 2-3-0, sharing the diagonal from vertex 0 to vertex 2.
        /// </summary>
        short[] indices = new short[] { 0, 1, 2, 2, 3, 0 };

        public QuadRenderer(Game game)
        {
            this.game = game;
        }

        public void LoadContent()
        {
            vertexDeclaration = new VertexDeclaration(game.GraphicsDevice, VertexPositionTexture.VertexElements);
            // With the positions Render assigns, vertex 0 is bottom-right at (1,1), 1 is
            // bottom-left at (0,1), 2 is top-left at (0,0) and 3 is top-right at (1,0), so texture
            // row 0 lands at the top.
            vertices = new VertexPositionTexture[]
            {
                new VertexPositionTexture(Vector3.Zero, new Vector2(1, 1)),
                new VertexPositionTexture(Vector3.Zero, new Vector2(0, 1)),
                new VertexPositionTexture(Vector3.Zero, new Vector2(0, 0)),
                new VertexPositionTexture(Vector3.Zero, new Vector2(1, 0))
            };
        }

        /// <summary>
        /// Draws the quad between two corners in screen space (-1 to 1).
        /// </summary>
        public void Render(Vector2 bottomLeft, Vector2 topRight)
        {
            // Full screen is Render(new Vector2(-1,-1), new Vector2(1,1)).
            vertices[0].Position = new Vector3(topRight.X, bottomLeft.Y, 0);
            vertices[1].Position = new Vector3(bottomLeft.X, bottomLeft.Y, 0);
            vertices[2].Position = new Vector3(bottomLeft.X, topRight.Y, 0);
            vertices[3].Position = new Vector3(topRight.X, topRight.Y, 0);

            // Set on every call, so the draw does not depend on whatever declaration the device
            // had before.
            game.GraphicsDevice.VertexDeclaration = vertexDeclaration;
            game.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, vertices, 0, 4, indices, 0, 2);
        }
    }
}
