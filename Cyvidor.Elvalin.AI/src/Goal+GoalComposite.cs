using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.AI
{
    public enum GoalStatus
    {
        active, inactive, completed, failed, Active = active, Inactive = inactive, Completed = completed, Failed = failed
    };

    public abstract class Goal<T>
    {
        protected T owner;
        protected GoalStatus status;
        public Goal(T owner)
        {
            this.owner = owner;
            this.status = GoalStatus.inactive;
        }
        public abstract void Activate();
        public abstract GoalStatus Process(GameTime gameTime);
        public abstract void Terminate();
        public bool IsComplete()
        {
            return (status == GoalStatus.completed);
        }
        public bool IsActive()
        {
            return (status == GoalStatus.active);
        }
        public bool IsInactive()
        {
            return (status == GoalStatus.inactive);
        }
        public bool HasFailed()
        {
            return (status == GoalStatus.failed);
        }
        public void ReactivateIfFailed()
        {
            if (this.HasFailed())
            {
                this.status = GoalStatus.inactive;
            }
        }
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
        protected double characterBias;
        public abstract double CalculateDesirability(T character);
        public abstract void SetGoal(T character);
        public GoalEvaluator(double characterBias)
        {
            this.characterBias = characterBias;
        }
    }
}
