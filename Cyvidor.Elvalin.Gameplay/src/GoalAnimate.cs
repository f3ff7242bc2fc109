/*
 * Plays one animation controller to its end. Activation switches all of the owner's bone poses to
 * the controller. Each Process adds the frame's elapsed ticks to a running animation time and
 * completes once that time exceeds the animation source's duration; otherwise it advances the
 * controller to that time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Physics;

using Xclna.Xna.Animation;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalAnimate : Goal<GameplayCharacterComponent>
    {
        public AnimationController AnimationController
        {
            get;
            set;
        }

        float time;

        long animTime;
        public GoalAnimate(GameplayCharacterComponent owner, AnimationController animationController)
            :base(owner)
        {
            AnimationController = animationController;
        }

        public override void Activate()
        {
            status = GoalStatus.Active;
            
            owner.RunController(AnimationController);
        }

        public override GoalStatus Process(GameTime gameTime)
        {
            ActivateIfInactive();

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            time += 64f * elapsedTime;

            if (AnimationController != null)
            {
                long ticks = gameTime.ElapsedGameTime.Ticks;

                animTime += ticks;

                if (animTime > AnimationController.AnimationSource.Duration)
                {
                    status = GoalStatus.Completed;
                }
            }

            // On the frame that completes, the controller is not advanced, so the last pose
            // applied is the one from the previous frame.
            if (status == GoalStatus.Active)
                AnimationController.Update(animTime);

            return status;
        }

        public override void Terminate()
        {

        }
    }
}
