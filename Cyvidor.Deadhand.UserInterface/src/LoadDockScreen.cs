/*
 * Shows a loading screen with a percentage slider while a DockScene loads, then hands that scene
 * to a DockScreen. LoadContent builds the slider. StartLoading creates the scene and gives it
 * levelLoader_IncProgress as a progress callback, then calls the base loader. Each callback moves
 * the slider one step, and EndLoading pushes the scene screen and exits this one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cyvidor.Elvalin.UserInterface;
using Cyvidor.Deadhand.Scene;

namespace Cyvidor.Deadhand.UserInterface
{
    public class LoadDockScreen : LoadLevelScreen
    {
        SliderControl progressSlider;
        DockScene dockScene;

        public LoadDockScreen() : base()
        {
        }

        public override void LoadContent()
        {
            // размеры области вывода
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // The slider is placed relative to the viewport: on 800x600, Left is 400 - 100 = 300
            // and Top is 600 / 1.5 = 400, two thirds of the way down.
            progressSlider = new SliderControl();

            progressSlider.Left = (viewport.Width / 2) - 100;
            progressSlider.Top = viewport.Height / 1.5f;
         
            // список
            progressSlider.AddValue("0%");
            progressSlider.AddValue("10%");
            progressSlider.AddValue("20%");
            progressSlider.AddValue("30%");
            progressSlider.AddValue("40%");
            progressSlider.AddValue("50%");
            progressSlider.AddValue("60%");
            progressSlider.AddValue("70%");
            progressSlider.AddValue("80%");
            progressSlider.AddValue("90%");
            progressSlider.AddValue("100%");

            // The slider starts on the first entry, "0%", and ten progress callbacks carry it
            // through the eleven entries to "100%".
            progressSlider.Value = 0;
            progressSlider.Text = " Загрузка";

            // добавление в список элементов управления
            AddControl(progressSlider);
           
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput()
        {
            base.HandleInput();
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(Color.White);

            base.Draw(gameTime);
        }

        public override void StartLoading()
        {
            // загрузка следующего уровня
            dockScene = new DockScene(ScreenManager.Game);
            // The scene reports progress through this callback, so the slider advances as often as
            // DockScene.LoadContent invokes it.
            dockScene.LoadContent(levelLoader_IncProgress);

            // запуск потока загрузки
            base.StartLoading();
        }

        // замена экрана загрузки экраном сцены
        public override void EndLoading()
        {
            // The new screen takes the scene created in StartLoading, so this relies on
            // StartLoading having run first.
            ScreenManager.AddScreen(new DockScreen(dockScene));
            ExitScreen();
        }

        /* --- обработчик событий --- */
        // изменение параметра загрузки
        private void levelLoader_IncProgress()
        {
            // This uses the slider created in LoadContent, so LoadContent must run before the
            // first progress callback.
            progressSlider.Value++;
        }
    }
}
