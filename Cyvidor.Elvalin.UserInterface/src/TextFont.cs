/*
 * Measures and draws one SpriteFont at a caller's scale: widths and heights are MeasureString
 * scaled, and Draw passes the same scale to DrawString with no rotation, a top-left origin and
 * depth 0, so measured and drawn sizes agree.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.UserInterface
{
    /// <summary>
    /// A sprite font drawn and measured at a scale.
    /// </summary>
    public class TextFont
    {
        SpriteFont m_font;

        public TextFont(SpriteFont font)
        {
            m_font = font;
        }

        public float TextWidth(string text, float scale)
        {
            return m_font.MeasureString(text).X * scale;
        }

        public float TextHeight(string text, float scale)
        {
            return m_font.MeasureString(text).Y * scale;
        }

        public void Draw(string text, Vector2 position, float scale, Color color, SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(m_font, text, position, color, 0, new Vector2(), scale, SpriteEffects.None, 0);
        }
    }
}
