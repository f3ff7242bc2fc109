/*
 * Base for controls on a GameScreen: Left and Top place the control relative to its screen, and
 * the virtual hooks do nothing unless overridden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Cyvidor.Elvalin.UserInterface
{
    /// <summary>
    /// A control of a screen, placed relative to the screen's position.
    /// </summary>
    public abstract class GameControl
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public GameScreen ParentScreen { get; set; }

        public Vector2 Position
        {
            get { return new Vector2(Left, Top); }
        }

        public ContentManager Content
        {
            // Throws NullReferenceException until AddControl has set ParentScreen and that screen
            // has a ScreenManager.
            get { return ParentScreen.ScreenManager.Content; }
        }

        public virtual void LoadContent()
        {
        }

        public virtual void UnloadContent()
        {
        }

        public virtual void HandleInput()
        {
        }

        public virtual void Draw()
        {
        }
    }
}
