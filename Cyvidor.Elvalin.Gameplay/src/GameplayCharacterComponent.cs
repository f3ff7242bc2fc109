/*
 * Represents an AI-controlled character in the gameplay scene. The constructor binds a goal brain
 * and a path planner to this character. The animation controllers and the model animator are
 * assigned from outside, and the animation goals read them. Each update copies the position from
 * the physics component, runs the brain, and then updates physics, so the goals act on this
 * frame's physics position.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.Physics;

using Xclna.Xna.Animation;

namespace Cyvidor.Elvalin.Gameplay 
{
    public class GameplayCharacterComponent : GameplayComponentBase
    {
        protected GoalThink brain;

        public GoalThink Brain
        {
            get { return brain; }
        }

       

        protected Dictionary<string, AnimationController> animationControllers;

        public Dictionary<string, AnimationController> AnimationControllers
        {
            get { return animationControllers; }
            set { animationControllers = value; }
        }
        
  
        protected ModelAnimator modelAnimator;

        public ModelAnimator ModelAnimator
        {
            get { return modelAnimator; }
            set { modelAnimator = value; }
        }

        protected PathPlanner pathPlanner;

        public PathPlanner PathPlanner
        {
            get { return pathPlanner; }
        }
        
        protected Vector3 direction;

        public Vector3 Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public Vector3 CurTraverseEdge
        {
            get;
            set;
        }

        public GameplayCharacterComponent(GameplayScene gameplayScene)
        {
            this.gameplayScene = gameplayScene;
            brain = new GoalThink(this);
            pathPlanner = new PathPlanner(this);
        }

        public override void LoadContent()
        {
        }

        public override void Update(GameTime gameTime)
        {
            // The cast requires the physics component to be a PhysicsCharacterComponent; any other
            // type throws InvalidCastException here and in Prepare.
            Position = ((PhysicsCharacterComponent)physicsComponent).Position;
            
            brain.Process(gameTime);

            physicsComponent.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Clears the stairway flag, which stairway and water components set again through
        /// CharacterControllerHit when a hit is reported for them.
        /// </summary>
        public override void Prepare()
        {
            ((PhysicsCharacterComponent)physicsComponent).IsOnStairway = false;
            base.Prepare();
        }

        public override void CharacterControllerHit(GameplayComponentBase componentBase)
        {
            
        }

        /// <summary>
        /// Points every bone pose at the controller and drops its blend controller, so the switch
        /// is immediate with no blending; GoalAnimate calls this on activation.
        /// </summary>
        public void RunController(AnimationController controller)
        {
            foreach (BonePose pose in ModelAnimator.BonePoses)
            {
                pose.CurrentController = controller;
                pose.CurrentBlendController = null;
            }
        }
    }
}
