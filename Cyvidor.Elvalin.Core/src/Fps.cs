/*
 * Counts the frames drawn and prints the count for the last whole second in the top-left corner.
 * Draw increments frameCounter, and Update adds up game time; once a second has passed, it copies
 * the counter into frameRate and resets it, so the shown value lags by up to a second.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.Core
{
    /// <summary>
    /// Счётчик кадров в секунду
    /// </summary>
    public class Fps : DrawableGameComponent
    {
        private SpriteBatch spriteBatch;
        private SpriteFont spriteFont;
        private Int32 frameRate = 0;
        private Int32 frameCounter = 0;
        private TimeSpan elapsedTime = TimeSpan.Zero;

        public Fps(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Loads a SpriteFont asset named Fps through the game's content manager, which throws
            // if the asset is missing.
            spriteFont = Game.Content.Load<SpriteFont>("Fps");
        }

        public override void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;
            if (elapsedTime >= TimeSpan.FromSeconds(1))
            {
                // Subtracting one second instead of zeroing keeps the leftover time, so the
                // windows average one second.
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Counted in Draw rather than Update, so this is drawn frames, which can differ from
            // updates when the game loop skips draws.
            frameCounter++;
            spriteBatch.Begin();
            spriteBatch.DrawString(spriteFont, "FPS: " + frameRate, new Vector2(10, 10), Color.White);
            spriteBatch.End();
        }
    }
}
