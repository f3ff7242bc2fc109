/*
 * Walks the character to a random destination and then idles. Activation picks the destination
 * only once and keeps it across reactivations. It also clears the path planner's temporary
 * impassable marks and queues a move followed by a wait of RandomByTicks 10000 to 20000
 * milliseconds. If a subgoal fails, Process replaces the plan with waiting for the path to open,
 * moving to the same destination again, and another wait, and it reports Active instead of Failed.
 */
using Microsoft.Xna.Framework;

using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalExplore : GoalComposite<GameplayCharacterComponent>
    {
        Vector3 currentDestination;

        bool destinationIsSet;

        public GoalExplore(GameplayCharacterComponent owner)
            :base(owner)
        {
        }

        public override void Activate()
        {
            status = GoalStatus.Active;

            RemoveAllSubgoals();

            if (!destinationIsSet)
            {
                currentDestination = owner.PathPlanner.GetRandomDestionation(15, 25);
                destinationIsSet = true;
            }

            owner.PathPlanner.TempImpassable.Clear();

            AddSubgoal(new GoalMoveTo(owner, currentDestination));

            AddSubgoal(new GoalWait(owner, RandomByTicks.Next(10000, 20000)));
        }

        public override GoalStatus Process(GameTime gameTime)
        {
            ActivateIfInactive();

            status = ProcessSubgoals(gameTime);

            if (status == GoalStatus.Failed)
            {
                RemoveAllSubgoals();

                AddSubgoal(new GoalWaitWhilePathOpen(owner));
                AddSubgoal(new GoalMoveTo(owner, currentDestination));
                AddSubgoal(new GoalWait(owner, RandomByTicks.Next(10000, 20000)));

                status = GoalStatus.Active;
            }

            return status;
        }

        public override void Terminate()
        {

        }
    }
}
