/*
 * Input is hit-tested against a 12-pixel circle at the texture's centre rather than the texture's
 * rectangle, and Draw picks the texture matching Checked in its own sprite batch pass.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.UserInterface
{
    /// <summary>
    /// A check box: a click on it toggles Checked and raises Click.
    /// </summary>
    public class CheckBoxControl : GameControl
    {
        private const float m_radius = 12.0f;

        public event EventHandler Click;

        public bool Checked { get; set; }

        Texture2D m_checkBoxTexture = null;
        Texture2D m_checkBoxTextureChecked = null;

        public override void LoadContent()
        {
            m_checkBoxTexture = Content.Load<Texture2D>("CheckBox");
            m_checkBoxTextureChecked = Content.Load<Texture2D>("CheckBox_checked");
        }

        public override void HandleInput()
        {
            // Needs LoadContent first, since the unchecked texture sizes the centre: a 24×24
            // texture at Left 100, Top 50 on a screen at (0,0) gives (112, 62).
            Vector2 center = Position + ParentScreen.Position + new Vector2(m_checkBoxTexture.Width, m_checkBoxTexture.Height) * 0.5f;

            // The test is strict: a press exactly 12 pixels away misses.
            if (InputState.LeftButtonPressing && (center - InputState.CurrentMousePosition).Length() < m_radius)
            {
                Checked = !Checked;

                if (Click != null)
                    Click(this, new EventArgs());
            }
        }

        public override void Draw()
        {
            SpriteBatch spriteBatch = ParentScreen.ScreenManager.SpriteBatch;

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            spriteBatch.Draw(Checked ? m_checkBoxTextureChecked : m_checkBoxTexture, Position + ParentScreen.PositionWithOffset, Color.White);
            spriteBatch.End();
        }
    } // class CheckBoxControl
} // Cyvidor.Elvalin.UserInterface
