/*
 * Turns a list of axis-aligned bounding boxes into one static actor with one box shape per entry,
 * all in the non-collidable group.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class PhysicsBoxesComponent : PhysicsComponent
    {
        public PhysicsBoxesComponent(PhysicsScene physicsScene, List<BoundingBox> boundingBoxes)
            : base(physicsScene)
        {
            // Create actor.
            var actorDesc = new ActorDescription();
            actorDesc.GlobalPose = Matrix.Identity;
            foreach (var boundingBox in boundingBoxes)
            {
                var boxShapeDesc = new BoxShapeDescription(boundingBox.Max - boundingBox.Min);
                // The shape offset is the box centre: min (0,0,0) and max (2,4,2) give size
                // (2,4,2) and centre (1,2,1). With the actor at identity, each box keeps its world
                // position.
                var position = (boundingBox.Max - boundingBox.Min) / 2 + boundingBox.Min;
                boxShapeDesc.LocalPose = Matrix.CreateTranslation(position);
                actorDesc.Shapes.Add(boxShapeDesc);
            }
            Actor = PhysicsScene.Scene.CreateActor(actorDesc);

            foreach (Shape shape in Actor.Shapes)
            {
                shape.Group = (short)GameGroup.GROUP_NON_COLLIDABLE;
            }
        }

        public override void LoadPhysics()
        {
        }
    }
}
