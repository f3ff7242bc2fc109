/*
 * Chains walking clips for the owner: a start clip, then a cycle of four numbered walk variants.
 * The next variant is added each time the subgoals report completion, until Stop adds the stop
 * clip matching the current variant. AnimationControllers must hold walk_start, walk1 to walk4 and
 * walk_stop1 to walk_stop4, or the lookups throw KeyNotFoundException.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.Physics;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalFollowPathAnimate : GoalComposite<GameplayCharacterComponent>
    {
        bool stoped;

        protected int WalkX
        {
            get { return walkX; }
            set
            {
                // Wraps back to 1 after 4: from walkX 4, WalkX++ stores 1, so the variants run 1,
                // 2, 3, 4, 1.
                if (value > 4)
                    walkX = 1;
                else            
                    walkX = value;                
            }
        }

        private int walkX;
        
        public GoalFollowPathAnimate(GameplayCharacterComponent owner)
            : base(owner)
        {
        }

        public override void Activate()
        {
            status = GoalStatus.Active;

            AddSubgoal(new GoalAnimate(owner, owner.AnimationControllers["walk_start"]));

            WalkX++;
            AddSubgoal(new GoalAnimate(owner, owner.AnimationControllers["walk" + WalkX]));
        }

        public override GoalStatus Process(GameTime gameTime)
        {
            ActivateIfInactive();

            status = ProcessSubgoals(gameTime);

            if (status == GoalStatus.Completed)
            {
                if (!stoped)
                {
                    WalkX++;
                    AddSubgoal(new GoalAnimate(owner, owner.AnimationControllers["walk" + WalkX]));
                }
            }

            return status;
        }

        public override void Terminate()
        {

        }

        public void Stop()
        {
            stoped = true;
            AddSubgoal(new GoalAnimate(owner, owner.AnimationControllers["walk_stop" + WalkX]));
        }
    }
}
