/*
 * Acts as the top-level brain of a character, keeping the goal evaluators and the current plan as
 * subgoals. Activation arbitrates: each evaluator scores the owner, and the highest scorer
 * installs its goal, with later evaluators winning ties. Process steps the subgoals; when they
 * report Completed or Failed, the brain goes Inactive so that the next Process reactivates it and
 * arbitrates again. Only the explore evaluator is registered.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GoalThink : GoalComposite<GameplayCharacterComponent>
    {
        protected List<GoalEvaluator> evaluators;

        public GoalThink(GameplayCharacterComponent owner)
            : base(owner)
        {
            evaluators = new List<GoalEvaluator>();
            evaluators.Add(new ExploreGoalEvaluator(0.5));
        }
 
        public override void Activate()
        {
            Arbitrate();

            status = GoalStatus.Active;
        }

        public override GoalStatus Process(GameTime gameTime)
        {
            ActivateIfInactive();

            GoalStatus subgoalStatus = ProcessSubgoals(gameTime);

            if (subgoalStatus == GoalStatus.Completed || subgoalStatus == GoalStatus.Failed)
            {
                status = GoalStatus.Inactive;              
            }

            return status;
        }

        public override void Terminate()
        {
 
        }

        #region PublicMethods

        public void AddGoalExplore()
        {
            // The plan is replaced only when explore is not already the front subgoal, so repeated
            // arbitration leaves a running explore goal in place.
            if (NotPresent(typeof(GoalExplore)))
            {
                RemoveAllSubgoals();
                AddSubgoal(new GoalExplore(owner));
            }
        }

       
        #endregion PublicMethods

        #region Private

        private void Arbitrate()
        {
            // Because best starts at 0, a negative score is never chosen, and if every score is
            // negative no goal is set.
            double best = 0;
            GoalEvaluator mostDesirable = null;

            foreach (GoalEvaluator evaluator in evaluators)
            {
                double desirability = evaluator.CalculateDesirability(owner);
                
                if (desirability >= best)
                {
                    best = desirability;
                    mostDesirable = evaluator;
                }
            }
            
            if (mostDesirable != null)
                mostDesirable.SetGoal(owner);
        }

        private bool NotPresent(Type goalType)
        {
            // Only the front subgoal is compared, so a goal of this type deeper in the collection
            // counts as not present.
            return subgoals.Count == 0 || subgoals.Peek().GetType() != goalType; 
        }

        #endregion Private        
    }
}
