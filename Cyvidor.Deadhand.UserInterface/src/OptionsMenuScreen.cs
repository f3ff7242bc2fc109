/*
 * Lets the player pick one of four window resolutions and toggle fullscreen, writing each choice
 * into the stored Settings. The constructor reads the current settings to preset the slider and
 * checkbox. Click handlers then copy new values back as soon as a control is clicked, and nothing
 * here applies or saves them. Position uses the same lower-right anchor as the main menu, so both
 * panels land on the same spot.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Cyvidor.Elvalin.UserInterface;
using Cyvidor.Elvalin.Core;

// Меню настроек игры
namespace Cyvidor.Deadhand.UserInterface
{
    public class OptionsMenuScreen : MenuScreen
    {
        Settings m_settings;

        public override Vector2 Position
        {
            get
            {
                // The panel sits 323 pixels from the right and 480 from the bottom, for example
                // (477, 120) in an 800x600 window.
                Rectangle clientBounds = ScreenManager.Game.Window.ClientBounds;

                m_position.X = clientBounds.Width - 323;
                m_position.Y = clientBounds.Height - 480;
                return m_position;
            }
        }

        public OptionsMenuScreen(
            MenuBackgroundScreen menuBackScreen,
            Settings settings) : 
            base(menuBackScreen)
        {
            // параметры игры
            this.m_settings = settings;

            // элементы управления
            SliderXControl resolutionSlider = new SliderXControl();
            CheckBoxControl isFullscreenCheckBox = new CheckBoxControl();
            LabelControl resolutionLabel = new LabelControl();
            ButtonControl backButton = new ButtonControl();

            resolutionSlider.Left = 50;
            resolutionSlider.Top = 50;

            isFullscreenCheckBox.Left = 100;
            isFullscreenCheckBox.Top = 130;

            // This label at Top 350 carries the back caption, 50 pixels above the button that
            // actually handles going back.
            resolutionLabel.Left = 40;
            resolutionLabel.Top = 350;

            backButton.Left = 150;
            backButton.Top = 400;

            resolutionLabel.Text = "Назад";

            // создаем список значений
            resolutionSlider.AddValue("640x480");
            resolutionSlider.AddValue("800x600");
            resolutionSlider.AddValue("1024x768");
            resolutionSlider.AddValue("1280x1024");
            // Slider positions 0 to 3 follow the order of the four entries above.
            // resolutionSlider_Click relies on that same order when mapping a position back to a
            // size.
            resolutionSlider.Value = GetResolutionSladerValue();
            resolutionSlider.Click += new EventHandler(resolutionSlider_Click);

            backButton.Click += new EventHandler(backButton_Click);
            isFullscreenCheckBox.Checked = m_settings.IsFullScreen;
            // Copies Checked into IsFullScreen whenever the box is clicked; the box was preset
            // from that same setting just above.
            isFullscreenCheckBox.Click += delegate { m_settings.IsFullScreen = isFullscreenCheckBox.Checked; };

            // добавляем в список управления интерфейсом
            AddControl(resolutionSlider);
            AddControl(isFullscreenCheckBox);
            AddControl(resolutionLabel);
            AddControl(backButton);
        }

        /// <summary>
        /// Maps the stored size to a slider position by exact match. Any other size, such as
        /// 1920x1080, falls back to 0, so the slider shows 640x480 while the settings keep the old
        /// size until the slider is clicked.
        /// </summary>
        int GetResolutionSladerValue()
        {
            if (m_settings.Width == 640 &&
                m_settings.Height == 480)
                return 0;
            if (m_settings.Width == 800 &&
                m_settings.Height == 600)
                return 1;
            if (m_settings.Width == 1024 &&
                m_settings.Height == 768)
                return 2;
            if (m_settings.Width == 1280 &&
                m_settings.Height == 1024)
                return 3;

            return 0;
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }
        // изменение параметров
        private void resolutionSlider_Click(Object sender, EventArgs e)
        {
            // The cast gives null when the sender is not a SliderXControl, and the settings are
            // then left untouched. A Value outside 0 to 3 matches no case and likewise changes
            // nothing.
            SliderXControl slader = sender as SliderXControl;
            if (slader != null)
            {
                switch (slader.Value)
                {
                    case 0:
                        m_settings.Width = 640;
                        m_settings.Height = 480;
                        break;
                    case 1:
                        m_settings.Width = 800;
                        m_settings.Height = 600;
                        break;
                    case 2:
                        m_settings.Width = 1024;
                        m_settings.Height = 768;
                        break;
                    case 3:
                        m_settings.Width = 1280;
                        m_settings.Height = 1024;
                        break;
                }
            }
        }
        // назад
        private void backButton_Click(Object sender, EventArgs e)
        {
            // Only this screen exits; every change was already written to m_settings when its
            // control was clicked.
            ExitScreen();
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
