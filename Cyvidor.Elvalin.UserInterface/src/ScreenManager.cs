using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.UserInterface
{
    /// <summary>
    /// Keeps the stack of screens: updates them from the top down, hands the input to the
    /// top active one and draws them from the bottom up. A loading thread may add and remove
    /// screens, so the list is only touched under its lock.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        List<GameScreen> m_screens = new List<GameScreen>();
        SpriteBatch m_spriteBatch;
        TextFont m_labelFont;

        public SpriteBatch SpriteBatch
        {
            get { return m_spriteBatch; }
        }

        public TextFont LabelFont
        {
            get { return m_labelFont; }
        }

        public ContentManager Content
        {
            get { return Game.Content; }
        }

        public ScreenManager(Game game) : base(game)
        {
        }

        protected override void LoadContent()
        {
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
            m_labelFont = new TextFont(Content.Load<SpriteFont>("LabelFont"));
        }

        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            screen.LoadContent();

            lock (m_screens)
                m_screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            lock (m_screens)
                m_screens.Remove(screen);

            screen.UnloadContent();
        }

        public GameScreen[] GetScreens()
        {
            lock (m_screens)
                return m_screens.ToArray();
        }

        public override void Update(GameTime gameTime)
        {
            InputState.Update();

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;
            GameScreen[] screens = GetScreens();

            for (int i = screens.Length - 1; i >= 0; i--)
            {
                GameScreen screen = screens[i];
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.IsExiting && screen.ScreenState == ScreenState.Hidden)
                {
                    // the screen has finished its transition off
                    RemoveScreen(screen);
                }
                else if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    // the first active screen from the top takes the input
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput();
                        Game.IsMouseVisible = screen.ShowCursor;
                        otherScreenHasFocus = true;
                    }
                    coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in GetScreens())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }
    }
}
