/*
 * Base classes for goals that drive an owner of type T, plus evaluators that choose them. A goal
 * starts Inactive, and subclasses set status in Activate and return it from Process each tick; the
 * query methods only compare status. ActivateIfInactive lets Process activate on its first call.
 * ReactivateIfFailed puts a failed goal back to Inactive, so a Process that calls
 * ActivateIfInactive activates it again. GoalEvaluator scores how desirable a goal is for a
 * character and sets it, with a bias value kept for subclasses.
 */
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.AI
{
    public enum GoalStatus
    {
        Active, Inactive, Completed, Failed
    };

    public abstract class Goal<T>
    {
        protected T owner;
        protected GoalStatus status;
        public Goal(T owner)
        {
            this.owner = owner;
            // Every goal begins Inactive, so the first ActivateIfInactive call runs Activate.
            this.status = GoalStatus.Inactive;
        }
        public abstract void Activate();
        public abstract GoalStatus Process(GameTime gameTime);
        public abstract void Terminate();
        public bool IsComplete()
        {
            return (status == GoalStatus.Completed);
        }
        public bool IsActive()
        {
            return (status == GoalStatus.Active);
        }
        public bool IsInactive()
        {
            return (status == GoalStatus.Inactive);
        }
        public bool HasFailed()
        {
            return (status == GoalStatus.Failed);
        }
        public void ReactivateIfFailed()
        {
            if (this.HasFailed())
            {
                this.status = GoalStatus.Inactive;
            }
        }
        /// <summary>
        /// Activate runs only from Inactive; an Active, Completed or Failed goal is left unchanged,
        /// so calling this at the top of every Process does nothing after the first time.
        /// </summary>
        public void ActivateIfInactive()
        {
            if (this.IsInactive())
            {
                this.Activate();
            }
        }
    }

    public abstract class GoalEvaluator<T>
    {
        /// <summary>
        /// Kept for subclasses to weight CalculateDesirability; this base class does not read it.
        /// </summary>
        protected double characterBias;
        public abstract double CalculateDesirability(T character);
        public abstract void SetGoal(T character);
        public GoalEvaluator(double characterBias)
        {
            this.characterBias = characterBias;
        }
    }
}
