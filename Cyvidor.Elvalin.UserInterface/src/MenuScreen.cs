/*
 * An abstract base for menus that share a MenuBackgroundScreen. It draws that screen's texture at
 * this screen's Position, shifted right by an amount that grows with the square of
 * TransitionPosition. The shifted point is stored in m_positionWithOffset before base.Draw runs.
 * The background screen must have loaded its content first, because its Texture is null until
 * then.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.UserInterface
{
    public abstract class MenuScreen : GameScreen
    {
        /// <summary>
        /// Held for drawing only. This class never loads or unloads it.
        /// </summary>
        MenuBackgroundScreen m_menuBackScreen;

        protected MenuBackgroundScreen MenuBackScreen
        {
            get
            {
                return m_menuBackScreen;
            }
        }
        
        public MenuScreen(MenuBackgroundScreen menuBackScreen)
        {
            m_menuBackScreen = menuBackScreen;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
            // Every menu turns the cursor on.
            ShowCursor = true;
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void HandleInput()
        {
            base.HandleInput();
        }



        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // At a TransitionPosition of 0.5, the square is 0.25, so the menu sits 64 pixels right
            // while transitioning on and 128 pixels right while transitioning off. The larger
            // factor makes it leave faster than it arrives.
            if (ScreenState == ScreenState.TransitionOn) 
                transitionOffset *= 256;
            else 
                transitionOffset *= 512;


            // Only X is shifted, so the menu slides horizontally while Y stays at Position.Y.
            m_positionWithOffset = Position;
            m_positionWithOffset.X += transitionOffset;

            ScreenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            ScreenManager.SpriteBatch.Draw(m_menuBackScreen.Texture, m_positionWithOffset, Color.White);

            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
