/*
 * Walks the character along a planned path one node at a time. Each node becomes a traverse-edge
 * subgoal, flagged when it is the last, paired with a new rotate goal that turns the character
 * toward it. Both, plus a walking animation goal, are stepped every frame. When the path runs out
 * or an edge fails, the walk animation is told to stop, and the goal then processes only that
 * animation. Completed or Failed is returned only after the stop animation finishes; until then
 * the goal reports Active.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Cyvidor.Elvalin.AI;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalFollowPath : GoalComposite<GameplayCharacterComponent>
    {
        Queue<PathReturnNode> path;

        GoalRotate goalRotate;
        GoalFollowPathAnimate goalAnimate;

        bool stoped;

        GoalStatus stopedStatus;

        public GoalFollowPath(GameplayCharacterComponent owner, List<PathReturnNode> path)
            :base(owner)
        {
            // The list is copied into a queue; an empty list makes Activate's Dequeue throw
            // InvalidOperationException.
            this.path = new Queue<PathReturnNode>(path);
        }

        public override void Activate()
        {
            status = GoalStatus.Active;

            //GoalMove
            PathReturnNode node = path.Dequeue();

            AddSubgoal(new GoalTraverseEdge(owner, node.Position, path.Count == 0));

            goalRotate = new GoalRotate(owner, node.Position);
            // The rotate goal is activated directly and never added as a subgoal, so only the
            // explicit Process call below drives it, and its result never changes this goal's
            // status.
            goalRotate.Activate();

            goalAnimate = new GoalFollowPathAnimate(owner);
        }

        public override GoalStatus Process(GameTime gameTime)
        {
            ActivateIfInactive();

            if (stoped)
            {
                status = goalAnimate.Process(gameTime);

                if (status == GoalStatus.Completed)
                    return stopedStatus;

                return status;
            }

            status = ProcessSubgoals(gameTime);

            goalRotate.Process(gameTime);
          
            goalAnimate.Process(gameTime);

            if (status == GoalStatus.Failed)
            {
                stoped = true;

                goalAnimate.Stop();

                stopedStatus = status;
                status = GoalStatus.Active;
            }

            

            if (status == GoalStatus.Completed)
            {
                if (path.Count == 0)
                {
                    stoped = true;
                    goalAnimate.Stop();

                    stopedStatus = status;
                    status = GoalStatus.Active;
                }
                else
                {
                    status = GoalStatus.Active;

                    PathReturnNode node = path.Dequeue();

                    AddSubgoal(new GoalTraverseEdge(owner, node.Position, path.Count == 0));

                    goalRotate = new GoalRotate(owner, node.Position);
                    goalRotate.Activate();

                }
            }

            return status;
        }

        public override void Terminate()
        {

        }

    }
}
