/*
 * Serves as the base for components held by a gameplay scene. It links a component to its physics
 * component and owning scene, exposes a position, and offers empty virtual hooks for loading,
 * per-frame update and drawing, a per-frame reset, and reacting to a trigger hit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.Physics;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GameplayComponentBase
    {
        protected PhysicsComponent physicsComponent;

        public PhysicsComponent PhysicsComponent
        {
            get { return physicsComponent; }
            set { physicsComponent = value; }
        }

        protected GameplayScene gameplayScene;

        public GameplayScene GameplayScene
        {
            get { return gameplayScene; }
            set { gameplayScene = value; }
        }
        
        public Vector3 Position
        {
            get;
            set;
        }

        public GameplayComponentBase()
        {

        }

        public virtual void LoadContent()
        {

        }

        public virtual void Update(GameTime gameTime)
        {          
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        public virtual void Prepare()
        {
        }


        /// <summary>
        /// GameplayScene calls this on a component listed under a trigger report entry and passes
        /// the component whose name is that entry's key.
        /// </summary>
        public virtual void CharacterControllerHit(GameplayComponentBase componentBase)
        {
        }

 
    }
}
