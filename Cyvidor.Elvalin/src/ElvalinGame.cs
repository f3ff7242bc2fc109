/*
 * Runs the game: the constructor loads settings from a file and applies their full-screen flag,
 * Initialize adds a screen manager drawn first and an FPS counter drawn after it, then lets
 * inheritors start a screen, and exiting writes the settings back.
 */
namespace Cyvidor.Elvalin
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Cyvidor.Elvalin.Core;
    using Cyvidor.Elvalin.UserInterface;

    public partial class ElvalinGame : Game
    {
        private string m_settingsFileName = "settings.xml";

        public string SettingsFileName
        {
            get { return m_settingsFileName; }
            // Settings are loaded in the constructor with the initial name, so a later value
            // affects only SaveSettings and later LoadSettings calls.
            set { m_settingsFileName = value; }
        }

        protected ScreenManager ScreenManager
        {
            get { return m_screenManager; }
            set { m_screenManager = value; }
        }

        public Settings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public ElvalinGame()
        {
            graphics = new GraphicsDeviceManager(this);

            Content.RootDirectory = "Content";
            // Must run before the full-screen flag below is read from settings.
            LoadSettings();

            InitGraphics();

            graphics.IsFullScreen = settings.IsFullScreen;
        }

        protected sealed override void Initialize()
        {
            CreateScreenManager();
            // set the drawing order for the screen manager to be 0 (before all other drawable components)
            m_screenManager.DrawOrder = 0;

            Fps fps = new Fps(this);
            Components.Add(fps);
            // set the drawing order for the fps counter to 1 (after the screen manager)
            fps.DrawOrder = 1;

            // Runs before base.Initialize, so components the start screen adds are initialized
            // with the rest.
            StartScreen();

            base.Initialize();
        }

        protected override void LoadContent() { }

        protected override void UnloadContent() { }

        protected override void OnExiting(object sender, System.EventArgs args)
        {
            // Saved before base.OnExiting, to the current SettingsFileName.
            SaveSettings();
            base.OnExiting(sender, args);
        }

        // virtual methods for overriding in the inheritors:
        protected virtual void CreateScreenManager()
        {
            // An override must still assign m_screenManager, because Initialize sets its DrawOrder
            // right after this call.
            m_screenManager = new ScreenManager(this);
            // add this component to the game components
            Components.Add(m_screenManager);
        }

        protected virtual void StartScreen() { }

        protected void LoadSettings()
        {
            settings = Settings.Load(m_settingsFileName);
        }

        protected void SaveSettings()
        {
            settings.Save(m_settingsFileName);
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
