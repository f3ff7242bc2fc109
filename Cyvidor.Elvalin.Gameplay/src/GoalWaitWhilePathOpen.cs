/*
 * Pauses for a RandomByTicks wait of 2000 to 10000 milliseconds before the retried move that
 * GoalExplore queues after it. When the wait completes and the planner's CanMove is false for the
 * owner's CurTraverseEdge, it calls SetTempImpassable. GoalExplore and GoalMoveTo clear those
 * marks again.
 */
using Microsoft.Xna.Framework;

using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalWaitWhilePathOpen : GoalComposite<GameplayCharacterComponent>
    {
        public GoalWaitWhilePathOpen(GameplayCharacterComponent owner)
            : base(owner)
        {

        }

        public override void Activate()
        {
            status = GoalStatus.Active;

            RemoveAllSubgoals();

            AddSubgoal(new GoalWait(owner, RandomByTicks.Next(2000, 10000)));
        }

        public override GoalStatus Process(GameTime gameTime)
        {
            ActivateIfInactive();

            status = ProcessSubgoals(gameTime);

            if (status == GoalStatus.Completed && !owner.PathPlanner.CanMove(owner.CurTraverseEdge))
            {
                owner.PathPlanner.SetTempImpassable();
            }

            return status;
        }

        public override void Terminate()
        {

        }
    }
}
