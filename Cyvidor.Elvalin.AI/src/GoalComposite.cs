using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.AI
{
    public abstract class GoalComposite<T> : Goal<T>
    {

        //存储目标
        //the queue of subgoals
        protected Queue<Goal<T>> subgoals;
        //verifies that the subgoals queue is not empty and calls the Process
        //method of the subgoal at the front of the queue. If this returns 
        //complete and there is more than one subgoal in the queue then it 
        //returns active:   
        protected GoalStatus ProcessSubgoals(GameTime gameTime)
        {
            while (subgoals.Count!=0 && (subgoals.Peek().IsComplete() || subgoals.Peek().HasFailed()))
            {
                subgoals.Peek().Terminate();
                subgoals.Dequeue();
            }
            if (subgoals.Count!=0)
            {
                GoalStatus statusOfSubGoals = subgoals.Peek().Process(gameTime);
                if (statusOfSubGoals == GoalStatus.Completed && subgoals.Count > 1)
                {
                    return GoalStatus.Active;
                }
                return statusOfSubGoals;
            }
            else
            {
                return GoalStatus.Completed;
            }
        }
        public GoalComposite(T owner): base(owner)
        {
            subgoals = new Queue<Goal<T>>();
        }
        /// <summary>
        /// 添加目标
        /// </summary>
        /// <param name="g"></param>
        public void AddSubgoal(Goal<T> g)
        {
            subgoals.Enqueue(g);            
        }
        /// <summary>
        /// 移除所有目标
        /// </summary>
        public void RemoveAllSubgoals()
        {
            foreach (Goal<T> g in subgoals)
            {
                g.Terminate();
            }

            subgoals.Clear();
        }
    }
}
