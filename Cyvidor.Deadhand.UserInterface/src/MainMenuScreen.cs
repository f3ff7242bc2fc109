/*
 * Builds the main menu: four label and button pairs in a panel anchored to the lower right of the
 * game window. Button clicks drive navigation through ScreenManager. New game tells every screen
 * to exit and adds a LoadDockScreen, and options stacks an OptionsMenuScreen built with this
 * menu's background screen. Exit closes the game. Position is recomputed on each read, so the
 * panel follows the current client size.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Cyvidor.Elvalin.UserInterface;
using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin;

namespace Cyvidor.Deadhand.UserInterface
{
    public class MainMenuScreen : MenuScreen
    {
        public override Vector2 Position
        {
            // Anchors the menu 323 pixels from the right edge and 480 from the bottom; a 1024x768
            // client area gives (701, 288). The inherited m_position is overwritten on every read.
            get
            {
                Rectangle clientBounds = ScreenManager.Game.Window.ClientBounds;

                m_position.X = clientBounds.Width - 323;
                m_position.Y = clientBounds.Height - 480;
                return m_position;
            }
        }

        public MainMenuScreen(
            MenuBackgroundScreen menuBackScreen) : 
            base(menuBackScreen)
        {
            // метки
            LabelControl newGameLabel = new LabelControl();
            LabelControl loadGameLabel = new LabelControl();
            LabelControl optionsGameLabel = new LabelControl();
            LabelControl exitGameLabel = new LabelControl();

            // кнопки
            ButtonControl newGameButton = new ButtonControl();
            ButtonControl loadGameButton = new ButtonControl();
            ButtonControl optionsGameButton = new ButtonControl();
            ButtonControl exitGameButton = new ButtonControl();

            // параметры
            newGameLabel.Left = 40;
            newGameLabel.Top = 10;

            newGameButton.Left = 150;
            newGameButton.Top = 60;

            loadGameLabel.Left = 40;
            loadGameLabel.Top = 110;

            loadGameButton.Left = 150;
            loadGameButton.Top = 160;

            optionsGameLabel.Left = 40;
            optionsGameLabel.Top = 210;

            optionsGameButton.Left = 150;
            optionsGameButton.Top = 260;

            exitGameLabel.Left = 40;
            exitGameLabel.Top = 310;

            exitGameButton.Left = 150;
            exitGameButton.Top = 360;

            // текст
            newGameLabel.Text = "Новая игра";
            loadGameLabel.Text = "Загрузка игры";
            optionsGameLabel.Text = "Настройка";
            exitGameLabel.Text = "Выход";

            // click event
            newGameButton.Click += new EventHandler(newGameButton_Click);
            optionsGameButton.Click += new EventHandler(optionsGameButton_Click);
            exitGameButton.Click += new EventHandler(exitGameButton_Click);

            // добавление
            AddControl(newGameLabel);
            AddControl(newGameButton);
            AddControl(loadGameLabel);
            AddControl(loadGameButton);
            AddControl(optionsGameLabel);
            AddControl(optionsGameButton);
            AddControl(exitGameLabel);
            AddControl(exitGameButton);
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }
        // новая игра 
        private void newGameButton_Click(object sender, EventArgs e)
        {
            // Every screen returned by GetScreens is told to exit before the loading screen is
            // added, so the new LoadDockScreen is not among the screens exited.
            foreach (GameScreen screen in ScreenManager.GetScreens())
                screen.ExitScreen();

            // начать загрузку игры
            ScreenManager.AddScreen(new LoadDockScreen());
        }
        // настройка параметров игры
        private void optionsGameButton_Click(object sender, EventArgs e)
        {
            // The cast requires the running game to be an ElvalinGame; any other Game type throws
            // InvalidCastException here.
            Settings settings = ((ElvalinGame)ScreenManager.Game).Settings;

            // The options menu receives this menu's background screen, and this menu is left in
            // place rather than exited.
            ScreenManager.AddScreen(new OptionsMenuScreen(
                MenuBackScreen,
                settings));
        }
        // завершение
        private void exitGameButton_Click(object sender, EventArgs e)
        {
            // This ends the whole game, not just this screen.
            ScreenManager.Game.Exit();
        }

        public override void HandleInput()
        {
            base.HandleInput();
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
