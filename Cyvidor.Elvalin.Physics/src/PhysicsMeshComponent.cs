/*
 * Builds static triangle-mesh actors from an XNA model: for each mesh it reads positions from the
 * vertex buffer, moves them by the mesh's absolute bone transform, reads indices as 32-bit values,
 * then cooks and loads a triangle mesh and creates an actor at the given pose in the non-pushable
 * group. The cooking steps match PhysicsLandscapeComponent, done once per model mesh.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class PhysicsMeshComponent : PhysicsComponent
    {
        public PhysicsMeshComponent(PhysicsScene physicsScene, Model model, Matrix globalPose)
            : base(physicsScene)
        {
            // Set all bone transformations.
            Matrix[] transforms = new Matrix[model.Bones.Count];
            // Absolute transforms fold in each bone's parents, so vertices land where the model
            // draws them relative to its root.
            model.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (var mesh in model.Meshes)
            {
                // Set the box's transformation.
                Matrix transform = transforms[mesh.ParentBone.Index];

                // Get vertex data.
                var vertices = new Vector3[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData<Vector3>(0, vertices, 0, vertices.Length, VertexPositionNormalTexture.SizeInBytes);

                // Get transformed vertices.
                var tVertices = new Vector3[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                // Baking the bone transform into the vertices means the cooked mesh needs no
                // per-mesh local pose.
                Vector3.Transform(vertices, ref transform, tVertices);

                // Get index data.
                int indexSize = (mesh.IndexBuffer.IndexElementSize == IndexElementSize.SixteenBits) ? 2 : 4;
                var indices = new Int32[mesh.IndexBuffer.SizeInBytes / indexSize];
                if (indexSize == 4)
                {
                    mesh.IndexBuffer.GetData(indices, 0, indices.Length);
                }
                else
                {
                    var indices16 = new UInt16[indices.Length];
                    mesh.IndexBuffer.GetData(indices16, 0, indices16.Length);
                    indices = Array.ConvertAll(indices16, i => (int)i);
                }

                var meshDesc = new TriangleMeshDescription();
                
                meshDesc.VertexCount = tVertices.Length;
                meshDesc.TriangleCount = indices.Length / 3;
                meshDesc.Flags = MeshFlag.FlipNormals;
                
                // Allocate data.
                meshDesc.AllocateVertices<Vector3>(meshDesc.VertexCount);
                meshDesc.AllocateTriangles<Int32>(meshDesc.TriangleCount);

                // Write data.
                foreach (var v in tVertices)
                {
                    meshDesc.VerticesStream.Write<Vector3>(v);
                }

                foreach (var v in indices)
                {
                    meshDesc.TriangleStream.Write<Int32>(v);
                }

                MemoryStream ms = new MemoryStream();

                // Cook the mesh into a triangle mesh.
                Cooking.InitializeCooking();
                Cooking.CookTriangleMesh(meshDesc, ms);
                Cooking.CloseCooking();

                // Rewinds the cooked stream so CreateTriangleMesh reads from the start.
                ms.Position = 0;

                var triangleMesh = physicsScene.Core.CreateTriangleMesh(ms);

                var shapeDesc = new TriangleMeshShapeDescription();
                shapeDesc.TriangleMesh = triangleMesh;

                var actorDesc = new ActorDescription();
                actorDesc.Shapes.Add(shapeDesc);
                actorDesc.GlobalPose = globalPose;
                Actor = this.PhysicsScene.Scene.CreateActor(actorDesc);

                foreach (Shape shape in Actor.Shapes)
                {
                    shape.Group = (short)GameGroup.GROUP_COLLIDABLE_NON_PUSHABLE;
                }
            }
        }

        public override void LoadPhysics()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }
}
