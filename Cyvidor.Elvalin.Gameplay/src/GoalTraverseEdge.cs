/*
 * A goal that walks its owner straight toward one point using the owner's physics character. Each
 * Process activates the goal if needed, then checks its state in order. The goal completes when
 * the owner is within 0.05 of the point on the X-Z plane. It fails when the path planner reports
 * that the point cannot be reached, and then records the point in CurTraverseEdge. While still
 * active, it sets Move and a direction toward the point; any other status stops the character.
 */
using System;

using Microsoft.Xna.Framework;

using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Physics;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalTraverseEdge : Goal<GameplayCharacterComponent>
    {
        private readonly Vector3 edge;
        private readonly bool lastEdge;


        public GoalTraverseEdge(GameplayCharacterComponent owner, Vector3 edge, bool lastEdge)
            : base(owner)
        {
            this.edge = edge;
            this.lastEdge = lastEdge;
        }

        public override void Activate()
        {
            this.status = GoalStatus.Active;
        }

        public override GoalStatus Process(Microsoft.Xna.Framework.GameTime gameTime)
        {
            ActivateIfInactive();

            // Horizontal distance only, so height is ignored; e.g. owner at (1,0,1) and point at
            // (1.03,2,1) are 0.03 apart, and the goal completes.
            if (Vector2.Distance(new Vector2(owner.Position.X, owner.Position.Z), new Vector2(edge.X, edge.Z)) < 0.05f)
            {
                this.status = GoalStatus.Completed;
            }

            // Checked only while still Active, so a goal that has just completed is not turned
            // into a failure.
            if (status == GoalStatus.Active && !owner.PathPlanner.CanMove(edge))
            {
                this.status = GoalStatus.Failed;
                this.owner.CurTraverseEdge = edge;
            }

            if (status == GoalStatus.Active)
            {
                ((PhysicsCharacterComponent)owner.PhysicsComponent).Move = true;

                // The direction keeps the height difference; normalising makes MoveDirection unit
                // length.
                Vector3 dir = Vector3.Normalize(Vector3.Subtract(edge, owner.Position));
                ((PhysicsCharacterComponent)owner.PhysicsComponent).MoveDirection = dir;
            }
            else
            {
                ((PhysicsCharacterComponent)owner.PhysicsComponent).Move = false;
            }
            
            return status;
        }

        public override void Terminate()
        {
        }
    }
}
