/*
 * Shows the string at index Value followed by Text, centred on the Slider texture at half the
 * label font's scale. AddValue fills the list and Value is clamped to it; the control takes no
 * input of its own.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.UserInterface
{
    /// <summary>
    /// Shows one of its values followed by its text, e.g. "40% Загрузка", on a bar.
    /// </summary>
    public class SliderControl : GameControl
    {
        List<string> m_values = new List<string>();
        int m_value = 0;

        protected Texture2D m_sliderTexture = null;

        public string Text { get; set; }

        public int Value
        {
            get { return m_value; }
            // With three values, 5 becomes 2 and −1 becomes 0; an empty list leaves 0, and Draw
            // then throws ArgumentOutOfRangeException, so add a value before drawing.
            set { m_value = Math.Max(0, Math.Min(value, m_values.Count - 1)); }
        }

        public void AddValue(string value)
        {
            m_values.Add(value);
        }

        public override void LoadContent()
        {
            m_sliderTexture = Content.Load<Texture2D>("Slider");
        }

        public override void Draw()
        {
            ScreenManager screenManager = ParentScreen.ScreenManager;
            string text = m_values[m_value] + Text;

            // the text is centred on the bar
            Vector2 position = Position + ParentScreen.PositionWithOffset;
            // TextWidth is already scaled: a 200-pixel bar and a scaled text width of 120 put the
            // text 40 pixels in.
            Vector2 textPosition = position + new Vector2(
                (m_sliderTexture.Width - screenManager.LabelFont.TextWidth(text, 0.5f)) / 2.0f,
                (m_sliderTexture.Height - screenManager.LabelFont.TextHeight(text, 0.5f)) / 2.0f);

            screenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            screenManager.SpriteBatch.Draw(m_sliderTexture, position, Color.White);
            screenManager.LabelFont.Draw(text, textPosition, 0.5f, Color.White, screenManager.SpriteBatch);
            screenManager.SpriteBatch.End();
        }
    } // class SliderControl
} // Cyvidor.Elvalin.UserInterface
