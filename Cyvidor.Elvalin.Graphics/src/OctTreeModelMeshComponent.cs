/*
 * Puts one mesh of a model into the octree and draws it part by part. The bounding sphere starts
 * as the mesh's own sphere and follows Transform. Render pairs each mesh part with the custom
 * effect of the same index and binds the mesh's shared vertex and index buffers for every part.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.OctTreeClasses;

namespace Cyvidor.Elvalin.Graphics
{
    public class OctTreeModelMeshComponent : OctTreeComponent, IGraphicsComponent
    {
        protected ModelMesh mesh;
        protected Microsoft.Xna.Framework.Matrix transform;

        protected EffectBase[] customEffects;
        protected GraphicsScene graphicsScene;

        public ModelMesh Mesh { get { return mesh; } set { mesh = value; } }
        /// <summary>
        /// The sphere's centre is moved by the transform, but its radius is put back to the
        /// untransformed value, so scaling in the transform does not change the sphere; for
        /// example, radius 2 under a scale of 3 stays 2.
        /// </summary>
        public Matrix Transform { get { return transform; } set { transform = value; float r = mesh.BoundingSphere.Radius; boundingSphere = mesh.BoundingSphere.Transform(transform); boundingSphere.Radius = r; } }
        public override BoundingSphere BoundingSphere { get { return boundingSphere; } }
        public bool IsCustom { get { return !(customEffects[0] is RenderGBuffer); } }
        public EffectBase[] CustomEffects { get { return customEffects; } set { customEffects = value; } }
        public GraphicsScene GraphicsScene { get { return graphicsScene; } set { graphicsScene = value; } }

        public OctTreeModelMeshComponent(ModelMesh mesh)
            : base()
        {
            this.mesh = mesh;
            // Until Transform is set, the sphere is in the mesh's own space.
            this.boundingSphere = mesh.BoundingSphere;
        }

        /// <summary>
        /// Поведение ModelMeshComponent'а
        /// </summary>
        public override void Update()
        {
        }

        public override void Draw() 
        {
            // Once IsDrawed is set, the base Draw is not called again.
            if (IsDrawed)
                return;
            base.Draw();
        }

        public virtual void LoadContent()
        {
        }

        /// <summary>
        /// Рисование ModelMeshComponent'а
        /// </summary>
        public virtual void Render(GraphicsDevice graphicsDevice, GameTime gameTime)
        {
            {
                // customEffects must have at least as many entries as the mesh has parts, since
                // part j uses customEffects[j].
                for (int j = 0; j < mesh.MeshParts.Count; j++)
                {
                    ModelMeshPart part = mesh.MeshParts[j];

                    // Если у модели нет данных для отрисовки - пропускаем
                    if ((part.NumVertices == 0) || (part.PrimitiveCount == 0))
                        continue;

                    // VertexDeclaration и VertexBuffer участвуют во всех эффектах
                    customEffects[j].Begin();

                    // Рисуем все части, составляющие модель
                    graphicsDevice.VertexDeclaration = part.VertexDeclaration;
                    // Each part reads the shared vertex buffer at its own offset and stride, and
                    // BaseVertex with StartIndex picks its range in the shared index buffer.
                    graphicsDevice.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
                    graphicsDevice.Indices = mesh.IndexBuffer;
                    graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, 0, part.NumVertices, part.StartIndex, part.PrimitiveCount);


                    // An empty part that was skipped never begins its effect, so End runs only for
                    // effects begun above.
                    customEffects[j].End();
                }
            }
        }
    }
}
