namespace Cyvidor.Elvalin
{
    using Microsoft.Xna.Framework;
    using Cyvidor.Elvalin.Core;
    using Cyvidor.Elvalin.Graphics.Settings;
    using Cyvidor.Elvalin.UserInterface;

    public partial class ElvalinGame
    {
        private GraphicsDeviceManager graphics;
        private ScreenManager m_screenManager;
        private Settings settings;

        // the device takes the saved size and fullscreen flag when it is prepared
        private void InitGraphics()
        {
            Components.Add(new GraphicsSettings(this, graphics, settings));
        }
    }
}
