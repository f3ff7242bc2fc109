/*
 * Game component that applies resolution, full-screen mode and presentation timing from the
 * settings object. It does this each time the graphics device manager prepares device settings,
 * not when the component updates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Cyvidor.Elvalin.Graphics.Settings
    {
    public class GraphicsSettings : GameComponent
        {
        Core.Settings m_settings;
        GraphicsDeviceManager m_graphics;

        public GraphicsSettings(
            Game             game, 
            GraphicsDeviceManager graphics,
            Core.Settings    settings) : base( game )
            {
            m_settings = settings;
            m_graphics = graphics;
            // The handler stays attached for the life of the manager, so every later device
            // creation or reset uses the current settings values.
            graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);
            }
        void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
            {
            e.GraphicsDeviceInformation.PresentationParameters.BackBufferHeight = m_settings.Height;
            e.GraphicsDeviceInformation.PresentationParameters.BackBufferWidth = m_settings.Width;
            e.GraphicsDeviceInformation.PresentationParameters.IsFullScreen = m_settings.IsFullScreen;
            // In windowed mode the presentation interval and refresh rate keep the values the
            // event came with.
            if (m_settings.IsFullScreen)
                {
                if (m_settings.SynchronizeWithVerticalRetrace)
                    {
                    // With vertical sync, the default interval waits for the display's retrace.
                    e.GraphicsDeviceInformation.PresentationParameters.PresentationInterval = PresentInterval.Default;
                    }
                else
                    {
                    // Without vertical sync, a fixed full-screen refresh rate is asked for and
                    // frames are presented at once, without waiting for the retrace.
                    e.GraphicsDeviceInformation.PresentationParameters.FullScreenRefreshRateInHz = m_settings.RefreshRate;
                    e.GraphicsDeviceInformation.PresentationParameters.PresentationInterval = PresentInterval.Immediate;
                    }
                }
            }
        public override void Initialize()
            {
            base.Initialize();
            }
        public override void Update(GameTime gameTime)
            {
            base.Update(gameTime);
            }
    }
}
