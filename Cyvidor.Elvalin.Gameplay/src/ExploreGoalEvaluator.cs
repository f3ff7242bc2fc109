/*
 * Rates exploring as 0.05 times the character bias (the 0.5 that GoalThink passes gives 0.025),
 * and when chosen asks the character's brain to add an explore goal.
 */
namespace Cyvidor.Elvalin.Gameplay
{
    public class ExploreGoalEvaluator : GoalEvaluator
    {
        public ExploreGoalEvaluator(double characterBias)
            :base(characterBias)
        {

        }
     
        public override double CalculateDesirability(GameplayCharacterComponent character)
        {
            double desire = 0.05;
            desire *= this.characterBias;
            
            return desire;
        }

        public override void SetGoal(GameplayCharacterComponent character)
        {
            character.Brain.AddGoalExplore();
        }
    }
}
