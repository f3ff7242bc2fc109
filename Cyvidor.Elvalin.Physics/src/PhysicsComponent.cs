/*
 * Base for physics objects: holds the owning scene and the single actor that a subclass
 * constructor creates, and offers LoadPhysics and Update hooks that do nothing here.
 */
using Microsoft.Xna.Framework;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class PhysicsComponent
    {
        private PhysicsScene physicsScene;
        private Actor actor;

        public PhysicsScene PhysicsScene
        {
            get { return physicsScene; }
            set { physicsScene = value; }
        }

        public Actor Actor
        {
            get { return actor; }
            set { actor = value; }
        }

        public PhysicsComponent(PhysicsScene physicsScene)
        {
            this.physicsScene = physicsScene;
        }

        public virtual void LoadPhysics()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }
}
