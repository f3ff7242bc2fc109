/*
 * Wraps a loaded scene as a game screen: each frame Update advances the scene before the base
 * screen logic runs, and Draw draws the scene before calling the base Draw.
 */
using Microsoft.Xna.Framework;

using Cyvidor.Elvalin.UserInterface;

// Экран загруженной сцены
namespace Cyvidor.Deadhand.UserInterface
{
    public class DockScreen : GameScreen
    {
        Elvalin.Scene.Scene m_scene;

        public DockScreen(Elvalin.Scene.Scene scene)
        {
            m_scene = scene;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            m_scene.Update(gameTime);
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            m_scene.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
