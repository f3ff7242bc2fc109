/*
 * A screen that starts one background operation on its first update, passing StartLoading and
 * EndLoading to BackgroundHandler as commands. Subclasses override those two virtual hooks to do
 * the real loading. This class only stores a progress value, which any caller may set. Drawing and
 * input are left to GameScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.UserInterface
{
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the
    /// game proper.
    /// </summary>
    public class LoadLevelScreen : GameScreen
    {
        #region Fields

        BackgroundHandler backgroundHandler;
        private int loadingProgress;

        /// <summary>
        /// No range is enforced, so callers decide what the values mean.
        /// </summary>
        public int LoadingProgress
        {
            get { return loadingProgress; }
            set { loadingProgress = value; }
        }

        /// <summary>
        /// Cleared on the first Update, so ExecuteOperation runs once per instance.
        /// </summary>
        bool firstUpdate = true;

        #endregion

        #region Initialization

        public LoadLevelScreen()
        {
            // The delegates bind to the virtual methods, so a subclass's overrides are what the
            // commands run.
            backgroundHandler = new BackgroundHandler(new Command(StartLoading), new Command(EndLoading));
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            if (firstUpdate)
            {
                firstUpdate = false;
                backgroundHandler.ExecuteOperation();
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput()
        {
            base.HandleInput();
        }


        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
        #endregion

        public virtual void StartLoading()
        {
        }

        public virtual void EndLoading()
        {
        }
    }
}
