/*
 * Reacts only to trigger hits. It sets the IsOnStairway flag on any reported component whose
 * physics component is a PhysicsCharacterComponent, exactly as the stairway component does. The
 * character's Prepare clears the flag again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cyvidor.Elvalin.Physics;

using Xclna.Xna.Animation;

namespace Cyvidor.Elvalin.Gameplay
{
    public class GameplayWaterComponent : GameplayComponentBase
    {
        public GameplayWaterComponent()
            : base()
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

        public override void CharacterControllerHit(GameplayComponentBase componentBase)
        {
            if (componentBase.PhysicsComponent is PhysicsCharacterComponent)
                ((PhysicsCharacterComponent)componentBase.PhysicsComponent).IsOnStairway = true;
        }
    }
}
