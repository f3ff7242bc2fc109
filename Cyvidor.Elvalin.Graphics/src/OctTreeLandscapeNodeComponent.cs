/*
 * Octree component that draws one landscape node. On each Render it picks a level of detail from
 * which of the camera's LOD spheres its bounding sphere meets. It then passes camera and LOD data
 * into its first custom effect and draws that node's index range from the shared landscape
 * buffers. Node, Landscape, GraphicsScene and CustomEffects must be set before Render.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Cyvidor.Elvalin.LandscapeClasses;
using Cyvidor.Elvalin.OctTreeClasses;

namespace Cyvidor.Elvalin.Graphics
    {
    public class OctTreeLandscapeNodeComponent : OctTreeComponent, IGraphicsComponent
        {
        LandscapePrimitiveNode node;
        protected EffectBase[] customEffects;
        Matrix transform;
        GraphicsScene graphicsScene;
        Landscape landscape;
        Texture2D textureSand;

        public override BoundingSphere BoundingSphere
            {
            get { return boundingSphere; }
            }
        public LandscapePrimitiveNode Node
            {
            get { return node; }
            set { node = value; }
            }
        /// <summary>
        /// The sphere's center follows the transform, but its radius is reset to the untransformed
        /// value. A box sphere of radius 10 under a scale of 2 would come out as radius 20 from
        /// Transform; here it stays 10.
        /// </summary>
        public Matrix Transform
            {
            get { return transform; }
            set
                {
                transform = value;

                BoundingSphere b0 = BoundingSphere.CreateFromBoundingBox(node.BoundingBox);
                float r = b0.Radius;
                boundingSphere = b0.Transform(transform);
                boundingSphere.Radius = r;
                }
            }
        /// <summary>
        /// Looks only at the first effect; a null or empty CustomEffects array makes this throw.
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
        public Landscape Landscape
            {
            get { return landscape; }
            set { landscape = value; }
            }
        public Texture2D TextureSand
            {
            get { return textureSand; }
            set { textureSand = value; }
            }

        /// <summary>
        /// The bounding sphere starts from the node's box in its own space, until Transform is set.
        /// </summary>
        public OctTreeLandscapeNodeComponent(LandscapePrimitiveNode node)
            {
            this.node = node;
            boundingSphere = BoundingSphere.CreateFromBoundingBox(node.BoundingBox);
            }

        public void LoadContent()
            {
            }
        /// <summary>
        /// Culling is turned off for the draw and the previous mode put back afterwards. The first
        /// custom effect must be a RenderGBufferLandscape.
        /// </summary>
        public void Render(GraphicsDevice graphicsDevice, GameTime gameTime)
            {
            CullMode cullPrev = graphicsDevice.RenderState.CullMode;
            graphicsDevice.RenderState.CullMode = CullMode.None;

            // High is tested first, so a node that meets both spheres gets High; a node meeting
            // neither stays Low.
            LOD lod = LOD.Low;
            BoundingSphere highLODSphere = graphicsScene.Camera.LodHighSphere;
            if (highLODSphere.Intersects(boundingSphere))
                {
                lod = LOD.High;
                }
            else if (graphicsScene.Camera.LodMediumSphere.Intersects(boundingSphere))
                {
                lod = LOD.Medium;
                }

            ((RenderGBufferLandscape)customEffects[0]).CameraPosition = graphicsScene.CameraPosition;
            ((RenderGBufferLandscape)customEffects[0]).LODHighFar = graphicsScene.Camera.LODHighFar;
            ((RenderGBufferLandscape)customEffects[0]).LODMediumFar = graphicsScene.Camera.LODMediumFar;
            ((RenderGBufferLandscape)customEffects[0]).LOD = (int)lod;

            graphicsDevice.VertexDeclaration = landscape.m_vertexDeclaration;
            graphicsDevice.Vertices[0].SetSource(landscape.m_vertexBuffer, 0, LandscapeVertex.SizeInBytes);
            // Each LOD has its own index buffer; the node supplies its start index and triangle
            // count in that buffer, while the vertex range covers the whole shared vertex buffer.
            graphicsDevice.Indices = landscape.m_LODIndexBuffers[lod];

            customEffects[0].Begin();
            graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, landscape.m_vertexCount,
                                                                                node.GetStartIndex(lod),
                                                                                node.GetPrimitiveCount(lod));
            customEffects[0].End();

            graphicsDevice.RenderState.CullMode = cullPrev;
            // Fill mode is set to Solid whatever it was before this call.
            graphicsDevice.RenderState.FillMode = FillMode.Solid;
            }
        }
    }
