/*
 * Idles for a set number of milliseconds, adding each frame's elapsed milliseconds while active.
 * The check runs before the add, so with a target of 100 and 16 ms frames, the total reaches 112
 * on the seventh call and the eighth call reports Completed.
 */
using Microsoft.Xna.Framework;

using Cyvidor.Elvalin.AI;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalWait : Goal<GameplayCharacterComponent>
    {
        protected long time;

        protected long elapsedTime;

        public GoalWait(GameplayCharacterComponent owner, long time)
            : base(owner)
        {
            this.time = time;
        }

        public override void Activate()
        {
            status = GoalStatus.Active;
        }

        public override GoalStatus Process(GameTime gameTime)
        {
            ActivateIfInactive();

            if (elapsedTime > time)
            {
                status = GoalStatus.Completed;
            }

            if (status == GoalStatus.Active)
            {
                elapsedTime += gameTime.ElapsedGameTime.Milliseconds;
            }

            return status;
        }

        public override void Terminate()
        {

        }

    }
}
