/*
 * Turns the owner's Direction in the horizontal plane toward a target by 0.05 radians per Process
 * call. The target heading is fixed at construction as atan2 of Z over X, measured from the
 * owner's position at that time. It completes within 0.05 radians. Process never self-activates,
 * so callers must call Activate first.
 */
using System;

using Microsoft.Xna.Framework;

using Cyvidor.Elvalin.AI;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalRotate : Goal<GameplayCharacterComponent>
    {
        protected float angle;

        public GoalRotate(GameplayCharacterComponent owner, Vector3 position)
            : base(owner)
        {
            Vector3 direction = Vector3.Subtract(position, this.owner.Position);
            direction.Y = 0;
            direction = Vector3.Normalize(direction);
            angle = (float)Math.Atan2(direction.Z, direction.X);
        }

        public override void Activate()
        {
            status = GoalStatus.Active;
        }

        public override GoalStatus Process(GameTime gameTime)
        {
            float curr = (float)Math.Atan2(owner.Direction.Z, owner.Direction.X);

            if (MathHelper.Distance(curr, angle) < 0.05)
            {
                status = GoalStatus.Completed;
            }

            if (status == GoalStatus.Active)
            {
                float rotAngle = 0.05f;
                
                // The turn sign follows the shorter way round: with curr 3.0 and angle -3.0 the
                // gap of 6 exceeds pi, so rotAngle becomes -0.05 and curr rises past pi, wrapping
                // toward -3.0.
                if (curr > angle)
                {
                    if (MathHelper.Distance(curr, angle) > MathHelper.Pi)
                        rotAngle *= -1;
                }
                else
                {
                   if (MathHelper.Distance(curr, angle) < MathHelper.Pi)
                        rotAngle *= -1;
                }

                Matrix rotMatrix = Matrix.CreateRotationY(rotAngle);
                owner.Direction = Vector3.Transform(owner.Direction, rotMatrix);
            }
               

            return status;
        }

        public override void Terminate()
        {

        }

    }
}
