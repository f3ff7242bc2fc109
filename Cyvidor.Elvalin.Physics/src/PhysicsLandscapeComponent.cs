/*
 * Builds a static collision actor from a landscape's physics vertices and indices: the data is
 * written into a triangle mesh description, cooked into an in-memory stream, loaded back as a
 * triangle mesh and wrapped in a shape on an actor at the given pose. Its shapes join the
 * non-pushable group, so the character collides with it.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.LandscapeClasses;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class PhysicsLandscapeComponent : PhysicsComponent
    {
        public PhysicsLandscapeComponent(PhysicsScene physicsScene, Landscape landscape, Matrix globalPose)
            : base(physicsScene)
        {
            var meshDesc = new TriangleMeshDescription();
            meshDesc.VertexCount = landscape.PhysVertList.Count;
            // Indices come in triples, so 300 indices make 100 triangles.
            meshDesc.TriangleCount = landscape.PhysIndices.Length / 3;
            meshDesc.HeightFieldVerticalExtent = 0;
            meshDesc.Flags = MeshFlag.FlipNormals;
                
            // Allocate data.
            meshDesc.AllocateVertices<Vector3>(meshDesc.VertexCount);
            meshDesc.AllocateTriangles<Int32>(meshDesc.TriangleCount);

            // Write data.
            foreach (var v in landscape.PhysVertList)
            {
                // Vertices are written in list order, so each index triple refers to positions in
                // PhysVertList.
                meshDesc.VerticesStream.Write<Vector3>(v);
            }

            foreach (var v in landscape.PhysIndices)
            {
                meshDesc.TriangleStream.Write<Int32>(v);
            }

            MemoryStream ms = new MemoryStream();

            // Cook the mesh into a triangle mesh.
            Cooking.InitializeCooking();
            Cooking.CookTriangleMesh(meshDesc, ms);
            Cooking.CloseCooking();

            // Cooking leaves the stream at its end; rewinding lets CreateTriangleMesh read it from
            // the start.
            ms.Position = 0;

            var triangleMesh = physicsScene.Core.CreateTriangleMesh(ms);

            var shapeDesc = new TriangleMeshShapeDescription();
            shapeDesc.TriangleMesh = triangleMesh;

            // No body description is set, so the actor is static.
            var actorDesc = new ActorDescription();
            actorDesc.Shapes.Add(shapeDesc);
            actorDesc.GlobalPose = globalPose;
            Actor = this.PhysicsScene.Scene.CreateActor(actorDesc);

            foreach (Shape shape in Actor.Shapes)
            {
                shape.Group = (short)GameGroup.GROUP_COLLIDABLE_NON_PUSHABLE;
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
