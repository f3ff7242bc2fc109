/*
 * Stacks two screens in order at start: a background, then a main menu that is given that same
 * background object. The loading, update and draw overrides only pass through to the base game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Cyvidor.Elvalin;
using Cyvidor.Elvalin.UserInterface;
using Cyvidor.Deadhand.UserInterface;

namespace Cyvidor.Deadhand
{
    public class DeadhandGame : ElvalinGame
    {
        public DeadhandGame() 
        {
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        protected override void StartScreen()
        {
            MenuBackgroundScreen menuBackgroundScreen = new MenuBackgroundScreen();
            ScreenManager.AddScreen(menuBackgroundScreen);
            // The menu is added second, after the background is already registered, and is handed
            // that shared instance rather than a new one.
            ScreenManager.AddScreen(new MainMenuScreen(menuBackgroundScreen));
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
