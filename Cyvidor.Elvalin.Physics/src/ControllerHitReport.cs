/*
 * Pushes dynamic bodies that a character controller walks into by giving them an impulse along the
 * controller's motion; controller-against-controller hits do nothing. The scene holds one
 * instance, and each character controller gets it as its callback.
 */
using StillDesign.PhysX;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Physics
{
    public class ControllerHitReport : UserControllerHitReport
    {
        public ControllerHitReport(Scene scene)
            : base()
        {
        }

        public override ControllerAction OnShapeHit(ControllerShapeHit hit)
        {
            if (hit.Shape != null)
            {
                GameGroup group = (GameGroup)hit.Shape.Group;
                Actor hitActor = hit.Shape.Actor;
                // Only horizontal motion pushes, since Y must be exactly zero; shapes in the
                // non-pushable group and static actors are left alone.
                if (group != GameGroup.GROUP_COLLIDABLE_NON_PUSHABLE &&
                    hitActor.IsDynamic &&
                    hit.MotionDirection.Y == 0.0f)
                {
                    // Apply impulse
                    float strength = hitActor.Mass * hit.MotionLength * 10.0f;
                    // Example: a 2 kg body hit by a controller that moved 0.05 units gets strength
                    // 2 * 0.05 * 10 = 1, an impulse of 1 along the motion direction.
                    hitActor.AddForceAtLocalPosition(hit.MotionDirection * strength, Vector3.Zero, ForceMode.Impulse, true);
                }
            }
            return ControllerAction.None;
        }

        public override ControllerAction OnControllerHit(ControllersHit hit)
        {
            return ControllerAction.None;
        }
    }
}
