/*
 * Moves the owner to a fixed position by requesting a route from the path planner and following
 * it. Activation clears old subgoals and requests the path. With no path it fails immediately and
 * clears the planner's temporary impassable marks; otherwise it adds a path-following subgoal.
 * After a failed activation, Process returns Failed without touching subgoals.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalMoveTo : GoalComposite<GameplayCharacterComponent>
    {
        Vector3 currentDestination;
        
        public GoalMoveTo(GameplayCharacterComponent owner, Vector3 currentDestination)
            : base(owner)
        {
            this.currentDestination = currentDestination;
        }

        public override void Activate()
        {
            status = GoalStatus.Active;

            RemoveAllSubgoals();

            List<PathReturnNode> path = owner.PathPlanner.RequestPathToPosition(currentDestination);

            if (path == null)
            {
                status = GoalStatus.Failed;
                owner.PathPlanner.TempImpassable.Clear();
                
                return;
            }

            AddSubgoal(new GoalFollowPath(owner, path));
        }

        public override GoalStatus Process(GameTime gameTime)
        {
            ActivateIfInactive();

            if (status == GoalStatus.Failed)
                return status;

            status = ProcessSubgoals(gameTime);

            return status;
        }

        public override void Terminate()
        {

        }
    }
}
