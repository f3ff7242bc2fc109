/*
 * The arrow textures are drawn over the bar's ends after the base has drawn the bar and text, and
 * they are hit-tested as 12-pixel circles. The arrow and bar textures both come from LoadContent,
 * so it must run before HandleInput or Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.UserInterface
{
    /// <summary>
    /// A slider with arrows at the ends of its bar: a click on an arrow steps the value
    /// and raises Click.
    /// </summary>
    public class SliderXControl : SliderControl
    {
        private const float m_radius = 12.0f;

        public event EventHandler Click;

        Texture2D m_leftTexture = null;
        Texture2D m_rightTexture = null;

        public override void LoadContent()
        {
            m_leftTexture = Content.Load<Texture2D>("ArrowLeft");
            m_rightTexture = Content.Load<Texture2D>("ArrowRight");
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (!InputState.LeftButtonPressing)
                return;

            Vector2 left = Position + ParentScreen.Position + new Vector2(m_leftTexture.Width, m_leftTexture.Height) * 0.5f;
            // The right centre sits the bar width minus the left arrow's width further on: Left
            // 10, a 24-pixel arrow and a 200-pixel bar give x 22 and 198.
            Vector2 right = left + new Vector2(m_sliderTexture.Width - m_leftTexture.Width, 0);

            // Left is tested first, so where the two circles overlap the press steps down.
            if ((left - InputState.CurrentMousePosition).Length() < m_radius)
                Step(-1);
            else if ((right - InputState.CurrentMousePosition).Length() < m_radius)
                Step(1);
        }

        void Step(int step)
        {
            // The setter clamps, so a step past either end leaves Value unchanged, yet Click is
            // still raised.
            Value += step;

            if (Click != null)
                Click(this, new EventArgs());
        }

        public override void Draw()
        {
            base.Draw();

            SpriteBatch spriteBatch = ParentScreen.ScreenManager.SpriteBatch;
            Vector2 position = Position + ParentScreen.PositionWithOffset;

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            spriteBatch.Draw(m_leftTexture, position, Color.White);
            spriteBatch.Draw(m_rightTexture, position + new Vector2(m_sliderTexture.Width - m_rightTexture.Width, 0), Color.White);
            spriteBatch.End();
        }
    } // class SliderXControl
} // Cyvidor.Elvalin.UserInterface
