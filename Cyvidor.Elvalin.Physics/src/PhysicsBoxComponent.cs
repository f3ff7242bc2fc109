/*
 * Creates a static box actor of the given size, placed one unit above the origin, in the
 * non-collidable group.
 */
using Microsoft.Xna.Framework;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class PhysicsBoxComponent : PhysicsComponent
    {
        public PhysicsBoxComponent(PhysicsScene physicsScene, Vector3 size)
            : base(physicsScene)
        {
            var boxShape = new BoxShapeDescription(size);
            var actorDesc = new ActorDescription();
            actorDesc.GlobalPose = Matrix.CreateTranslation(new Vector3(0, 1f, 0));
            actorDesc.Shapes.Add(boxShape);
            Actor = PhysicsScene.Scene.CreateActor(actorDesc);

            foreach (Shape shape in Actor.Shapes)
            {
                // Group 0 is left out of the mask used by PhysicsCharacterComponent.Update, so the
                // character passes through this box.
                shape.Group = (short) GameGroup.GROUP_NON_COLLIDABLE;
            }
        }

        public override void LoadPhysics()
        {
        }
    }
}
