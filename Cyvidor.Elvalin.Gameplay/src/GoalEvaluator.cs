/*
 * Provides the base for goals that GoalThink can choose. Each subclass scores its goal for a
 * character, weighted by the stored bias, and installs that goal when picked.
 */
using Cyvidor.Elvalin.AI;

namespace Cyvidor.Elvalin.Gameplay
{
    public abstract class GoalEvaluator
    {
        protected double characterBias;

        public abstract double CalculateDesirability(GameplayCharacterComponent character);

        public abstract void SetGoal(GameplayCharacterComponent character);

        public GoalEvaluator(double characterBias)
        {
            this.characterBias = characterBias;
        }
    }
}
