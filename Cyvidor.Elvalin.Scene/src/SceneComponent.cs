/*
 * Abstract base for objects placed in a Scene. It holds a world Transform, identity by default,
 * plus optional physics and gameplay components. Subclasses supply GetOctTreeComponents, the
 * render items they contribute. The PhysicsComponent setter registers the component with the
 * physics scene and poses its actor at the current Transform, and the GameplayComponent setter
 * links physics and registers with the gameplay scene. Each setter reads the earlier value when it
 * runs, so set Transform, then PhysicsComponent, then GameplayComponent.
 */
using System.Collections.Generic;
using Cyvidor.Elvalin.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Physics;
using Cyvidor.Elvalin.Gameplay;

namespace Cyvidor.Elvalin.Scene
{
    public abstract class SceneComponent
    {
        protected Scene scene;
        protected PhysicsComponent physicsComponent;
        protected GameplayComponentBase gameplayComponent;


        protected Matrix transform;


        public Scene Scene
        {
            get { return scene; }
        }
        public Matrix Transform
        {
            // Changing Transform later does not move an already attached physics actor.
            set 
            {
                transform = value;
            }
            get
            {
                return transform;
            }
        }

        public PhysicsComponent PhysicsComponent
        {
            get { return physicsComponent; }
            set 
            {
                physicsComponent = value;
                scene.PhysicsScene.AddComponent(physicsComponent);
                if (physicsComponent.Actor != null)
                {
                    physicsComponent.Actor.GlobalPose = Transform;
                }    
            }
        }
        public virtual GameplayComponentBase GameplayComponent
        {
            get { return gameplayComponent; }
            set 
            { 
                gameplayComponent = value;
                
                // A gameplay component without physics takes this one's, which may be null.
                // Otherwise its actor's pose is treated as local and placed in this frame: a local
                // translation of (1,0,0) times a Transform translating (0,5,0) gives (1,5,0).
                if(gameplayComponent.PhysicsComponent == null)
                {
                    gameplayComponent.PhysicsComponent = physicsComponent;
                }
                else
                {
                    gameplayComponent.PhysicsComponent.Actor.GlobalPose *= transform;
                }

                gameplayComponent.GameplayScene = scene.GameplayScene; 
                scene.GameplayScene.AddComponent(gameplayComponent);
            }
        }

		public SceneComponent(Scene scene)
        {
            this.scene = scene;
            transform = Matrix.Identity;
        }

        public virtual void LoadContent()
        {
        }
        public virtual void Update(GameTime gameTime)
        {

        }

        /// <summary>
        /// Returns the render items this object adds to the scene's octree.
        /// </summary>
        public abstract List<IComponentBase> GetOctTreeComponents();
    }
}
