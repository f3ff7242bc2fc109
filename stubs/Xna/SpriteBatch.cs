// Stand-in for XNA Framework 3.1: a sprite batch that records what it draws, and fixed-size placeholder fonts.
using System;
using System.Globalization;
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    // Each Draw and DrawString goes to the device's current frame as "sprite <asset> <x> <y>" or "text <x> <y> <text>".
    public class SpriteBatch : GraphicsResource
    {
        public SpriteBatch(GraphicsDevice graphicsDevice) : base(graphicsDevice) { }

        public void Begin() { }
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { }
        public void End() { }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            GraphicsDevice.Frame.Add("sprite " + (texture.Name ?? "-") + " " + Round(position.X) + " " + Round(position.Y));
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            GraphicsDevice.Frame.Add("text " + Round(position.X) + " " + Round(position.Y) + " " + text.Replace("\n", "\\n"));
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin,
            float scale, SpriteEffects effects, float layerDepth)
        {
            DrawString(spriteFont, text, position, color);
        }


        static string Round(float value)
        {
            return ((long)Math.Round(value, MidpointRounding.AwayFromZero)).ToString(CultureInfo.InvariantCulture);
        }
    }

    // Every glyph has the placeholder's size.
    public sealed class SpriteFont
    {
        readonly int glyphWidth, glyphHeight;

        internal SpriteFont(int glyphWidth, int glyphHeight)
        {
            this.glyphWidth = glyphWidth;
            this.glyphHeight = glyphHeight;
        }

        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            return new Vector2(glyphWidth * lines.Max(l => l.TrimEnd('\r').Length), glyphHeight * lines.Length);
        }
    }

    public enum SpriteBlendMode { None, AlphaBlend }
    public enum SpriteSortMode { Deferred, Immediate }
    public enum SaveStateMode { None, SaveState }
    public enum SpriteEffects { None }
}
