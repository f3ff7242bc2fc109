/*
 * Holds a physics character with no behavior of its own beyond the per-frame reset. Prepare clears
 * its stairway flag, so the physics component must be a PhysicsCharacterComponent or the cast
 * throws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cyvidor.Elvalin.Physics;

using Xclna.Xna.Animation;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GameplayGamerComponent : GameplayComponentBase
    {
        public GameplayGamerComponent() :
            base()
        {

        }

        public override void LoadContent()
        {

        }

        public override void Update(GameTime gameTime)
        {
        }

        public override void Draw(GameTime gameTime)
        {
        }

        public override void Prepare()
        {
            ((PhysicsCharacterComponent)physicsComponent).IsOnStairway = false;
            base.Prepare();
        }

        public override void CharacterControllerHit(GameplayComponentBase componentBase)
        {
            
        }
    }
}
