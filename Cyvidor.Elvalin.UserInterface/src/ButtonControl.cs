/*
 * A clickable control drawn with one of two textures, normal or pushed. HandleInput sets a pushed
 * flag when the left button goes down inside a small circle on the control, and on release raises
 * Click only if that flag was set, then clears it. Draw picks its texture from the same flag.
 * LoadContent has to run before Draw so that both textures are set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;


namespace Cyvidor.Elvalin.UserInterface
{
    public class ButtonControl : GameControl
    {
        /// <summary>
        /// The hit circle has this radius and is centred at m_center, measured from the control's
        /// top-left. For a control at (100,50) on a screen at (0,0), the centre is (115,69), so a
        /// press at (120,69) is 5 pixels away and counts as a hit.
        /// </summary>
        private const float m_radius = 8.0f;
        private readonly Vector2 m_center = new Vector2(15, 19);

        public event EventHandler Click;

        bool m_buttonPushed = false;

        Texture2D m_buttonTexture = null;
        Texture2D m_buttonTexturePushed = null;


        public ButtonControl()
		{
            
		}

        public override void LoadContent()
        {
            m_buttonTexture = Content.Load<Texture2D>("Button");
            m_buttonTexturePushed = Content.Load<Texture2D>("Button_pushed");
        }

        public override void UnloadContent()
        {
            
        }

        public override void HandleInput()
        {
            Vector2 center = Position + m_center + ParentScreen.Position;

            // Release is handled before press, so Click fires even when the mouse has moved off
            // the button, because only the flag is checked.
            if (InputState.LeftButtonReleasing)
            {
                if (m_buttonPushed == true && Click != null)
                {
                    Click(this, new EventArgs());
                }

                m_buttonPushed = false;
            }

            if (InputState.LeftButtonPressing)
            {
                // A press outside the circle leaves the flag as it is.
                if ((center - InputState.CurrentMousePosition).Length() < m_radius)
                {
                    m_buttonPushed = true;
                }
            }
        }

        public override void Draw()
        {
            ScreenManager screenManager = ParentScreen.ScreenManager;
            GraphicsDevice graphics = ParentScreen.ScreenManager.GraphicsDevice;

            screenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            if (m_buttonPushed)
                screenManager.SpriteBatch.Draw(m_buttonTexturePushed, Position + ParentScreen.PositionWithOffset, Color.White);
            else
                screenManager.SpriteBatch.Draw(m_buttonTexture, Position + ParentScreen.PositionWithOffset, Color.White);

            screenManager.SpriteBatch.End();
        }

    } // class ButtonControl
} // Cyvidor.Elvalin.UserInterface
