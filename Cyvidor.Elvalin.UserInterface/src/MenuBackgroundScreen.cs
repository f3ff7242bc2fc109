/*
 * A screen that clears the display to a solid colour and supplies the main menu texture and an
 * anchor position for menu screens. Position is recomputed from the window's client bounds on
 * every read, so it follows window resizes. MenuScreen draws the texture, because this screen's
 * own Draw only clears.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.UserInterface
{
    public class MenuBackgroundScreen : GameScreen
    {
        private Vector2 m_position = new Vector2();
        private Texture2D m_texture = null;

        public override Vector2 Position
        {
            get
            {
                var clientBounds = ScreenManager.Game.Window.ClientBounds;
                // In an 800x600 window this gives (477,120), which is 323 pixels from the right
                // edge and 480 pixels from the bottom.
                m_position.X = clientBounds.Width - 323f;
                m_position.Y = clientBounds.Height - 480f;
                return m_position;
            }
        }

        public Texture2D Texture
        {
            get
            {
                return m_texture;
            }
        }

        public MenuBackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Texture stays null until this runs.
            m_texture = ScreenManager.Content.Load<Texture2D>("MainMenu");
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passing false for coveredByOtherScreen means the base update never treats this
            // screen as covered, even when menus sit on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(Color.Aqua);
        }
    }
}
