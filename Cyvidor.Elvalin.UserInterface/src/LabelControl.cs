/*
 * Draws a fixed label texture with the Text string centred on it, using the screen manager's label
 * font at half scale. LoadContent loads the texture, and Draw reads its size to centre the text,
 * so LoadContent must run first. Input is ignored.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;


namespace Cyvidor.Elvalin.UserInterface
{
    public class LabelControl : GameControl
    {
        string m_text;
        public string Text
        {
            set
            {
                m_text = value;
            }
            get
            {
                return m_text;
            }
        }

        Texture2D m_labelTexture = null;

        public LabelControl()
		{
			
		}
        
        public override void LoadContent()
        {
            m_labelTexture = Content.Load<Texture2D>("Label");
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void HandleInput()
        {
            
        }

        public override void Draw()
        {
            ScreenManager screenManager = ParentScreen.ScreenManager;
            GraphicsDevice graphicsDevice = ParentScreen.ScreenManager.GraphicsDevice;

            // The 0.5 scale here must match the 0.5 passed to LabelFont.Draw, or the measured size
            // will not match the drawn text and the centring will be off.
            float fontWidth = screenManager.LabelFont.TextWidth(Text, 0.5f);
            float fontHeight = screenManager.LabelFont.TextHeight(Text, 0.5f);

            // For a 128x32 texture and text 40 wide and 10 high, imageCenter is (64,16) and the
            // text starts at Position + (44,11).
            Vector2 imageCenter = new Vector2(m_labelTexture.Width / 2.0f, m_labelTexture.Height / 2.0f);
            Vector2 TextPosition = Position + new Vector2(imageCenter.X - fontWidth / 2.0f, imageCenter.Y - fontHeight / 2.0f);

            screenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            // The image and the text both add ParentScreen.PositionWithOffset, so they move
            // together while the screen slides.
            screenManager.SpriteBatch.Draw(m_labelTexture, Position + ParentScreen.PositionWithOffset, Color.White);
            screenManager.LabelFont.Draw(Text, TextPosition + ParentScreen.PositionWithOffset, 0.5f, Color.White, screenManager.SpriteBatch);
            screenManager.SpriteBatch.End();
        }
    } // class LabelControl
} // Cyvidor.Elvalin.UserInterface
