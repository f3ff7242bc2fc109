/*
 * Creates one dynamic box actor of mass 10 at the given pose and puts its shapes in the
 * non-pushable group, so a character controller collides with it but ControllerHitReport does not
 * shove it.
 */
using Microsoft.Xna.Framework;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class PhysicsBed2Component : PhysicsComponent
    {
        public PhysicsBed2Component(PhysicsScene physicsScene, Matrix globalPose)
            : base(physicsScene)
        {
            float laticeSize = 0.9f;
            float bedSize = 2.1f;
            var boxShape = new BoxShapeDescription(laticeSize, bedSize, bedSize);
            var actorDesc = new ActorDescription();
            // A body description makes the actor dynamic; without it the actor would be static.
            actorDesc.BodyDescription = new BodyDescription(10f);
            actorDesc.GlobalPose = globalPose;
            actorDesc.Shapes.Add(boxShape);
            Actor = PhysicsScene.Scene.CreateActor(actorDesc);

            foreach (Shape shape in Actor.Shapes)
            {
                shape.Group = (short)GameGroup.GROUP_COLLIDABLE_NON_PUSHABLE;
            }
        }

        public override void LoadPhysics()
        {
        }
    }
}
