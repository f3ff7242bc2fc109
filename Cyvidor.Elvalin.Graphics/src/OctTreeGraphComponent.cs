/*
 * Draws a graph stored in an octree as points for its nodes and line segments for its connections,
 * both given as plain Vector3 positions. LoadContent builds a position-only vertex declaration on
 * the scene's graphics device and sets a small upward offset, so GraphicsScene must be set before
 * it runs. Render then draws both arrays with the first custom effect, which must be a
 * RenderGraph.
 */
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.OctTreeClasses;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Graphics
{
    public class OctTreeGraphComponent : OctTreeComponent, IGraphicsComponent
    {
        public Matrix Transform { get; set; }

        protected EffectBase[] customEffects;
        protected GraphicsScene graphicsScene;

        private VertexDeclaration vertexDeclaration;
        private Matrix world;

        public override BoundingSphere BoundingSphere { get { return boundingSphere; } }

        /// <summary>
        /// True when the first effect is not a RenderGBuffer or one of its subclasses;
        /// CustomEffects must hold at least one element.
        /// </summary>
        public bool IsCustom { get { return !(customEffects[0] is RenderGBuffer); } }
        public EffectBase[] CustomEffects { get { return customEffects; } set { customEffects = value; } }
        public GraphicsScene GraphicsScene { get { return graphicsScene; } set { graphicsScene = value; } }

        public Vector3[] Nodes {get; set;}
        public Vector3[] Connections {get; set;}

        public OctTreeGraphComponent()
        {
        }

        public void LoadContent()
        {
            vertexDeclaration = new VertexDeclaration(GraphicsScene.Game.GraphicsDevice, new VertexElement[]
            {
                new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0)
	        });

            // Lifts the graph 0.01 units up on Y.
            world = Matrix.CreateTranslation(0, 0.01f, 0);
        }

        public virtual void Render(GraphicsDevice graphicsDevice, GameTime gameTime)
        {
            // The device's point size is saved, set to 5 for the node points and restored at the
            // end.
            float currentPoint = graphicsDevice.RenderState.PointSize;
            graphicsDevice.RenderState.PointSize = 5;
            graphicsDevice.VertexDeclaration = vertexDeclaration;
            (customEffects[0] as RenderGraph).World = world;

            customEffects[0].Begin();
            graphicsDevice.DrawUserPrimitives<Vector3>(PrimitiveType.PointList, Nodes, 0, Nodes.Length);
            // Connections holds endpoint pairs, so six vertices give three lines; an odd last
            // vertex is ignored.
            graphicsDevice.DrawUserPrimitives<Vector3>(PrimitiveType.LineList, Connections, 0, Connections.Length / 2);
            customEffects[0].End();
            graphicsDevice.RenderState.PointSize = currentPoint;
        }
    }
}
