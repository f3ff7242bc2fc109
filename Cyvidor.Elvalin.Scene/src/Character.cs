/*
 * A character base type with empty virtual Initialize and per-frame Update hooks for subclasses.
 */
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Scene
{
    public class Character
    {
        public Character()
        {
        }

        public virtual void Initialize()
        {

        }

        public virtual void Update(GameTime gameTime)
        {

        }
    }
}
