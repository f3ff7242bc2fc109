/*
 * Octree component that draws one triangle from a TestLandscape's vertex and index buffers, with
 * counter-clockwise culling. Its bounding sphere comes from a fixed box, so it does not depend on
 * the landscape data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Cyvidor.Elvalin.LandscapeClasses;
using Cyvidor.Elvalin.OctTreeClasses;

namespace Cyvidor.Elvalin.Graphics
    {
    public class OctTreeTestComponent : OctTreeComponent, IGraphicsComponent
        {
        protected EffectBase[] customEffects;
        Matrix transform;
        GraphicsScene graphicsScene;
        TestLandscape testLandscape;

        public override BoundingSphere BoundingSphere
            {
            get { return boundingSphere; }
            }
        /// <summary>
        /// Same rule as the landscape node: the center is transformed, the radius stays the
        /// untransformed one.
        /// </summary>
        public Matrix Transform
            {
            get { return transform; }
            set
                {
                transform = value;

                // The box spans (5, 5, 0) to (5, 10, 5), so it has zero width in X. The resulting
                // sphere has center (5, 7.5, 2.5) and radius sqrt(50) / 2, about 3.54.
                BoundingBox bb = new BoundingBox(new Vector3(5, 5, 0), new Vector3(5, 10, 5));
                BoundingSphere b0 = BoundingSphere.CreateFromBoundingBox(bb);
                float r = b0.Radius;
                boundingSphere = b0.Transform(transform);
                boundingSphere.Radius = r;
                }
            }
        /// <summary>
        /// Only the first effect is checked; a null or empty array throws.
        /// </summary>
        public bool IsCustom
            {
            get { return !(customEffects[0] is RenderGBuffer); }
            }
        public EffectBase[] CustomEffects
            {
            get { return customEffects; }
            set { customEffects = value; }
            }
        public GraphicsScene GraphicsScene
            {
            get { return graphicsScene; }
            set { graphicsScene = value; }
            }
        public TestLandscape TestLandscape
            {
            get { return testLandscape; }
            set { testLandscape = value; }
            }

        public OctTreeTestComponent()
            {
            BoundingBox bb = new BoundingBox(new Vector3(5, 5, 0), new Vector3(5, 10, 5));
            boundingSphere = BoundingSphere.CreateFromBoundingBox(bb);
            }

        public void LoadContent()
            {
            }
        /// <summary>
        /// TestLandscape must be set first. The previous cull mode is saved and put back after the
        /// draw.
        /// </summary>
        public void Render(GraphicsDevice graphicsDevice, GameTime gameTime)
            {
            CullMode cullPrev = graphicsDevice.RenderState.CullMode;
            graphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;

            graphicsDevice.VertexDeclaration = testLandscape.m_vertexDeclaration;
            graphicsDevice.Vertices[0].SetSource(testLandscape.m_vertexBuffer, 0, LandscapeVertex.SizeInBytes);
            graphicsDevice.Indices = testLandscape.m_IndexBuffers;
            // Start index 0 and a primitive count of 1 draw just the triangle made by the first
            // three indices.
            graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, testLandscape.m_vertexCount,
                                                                                0, 1);

            graphicsDevice.RenderState.CullMode = cullPrev;
            }
        }
    }
