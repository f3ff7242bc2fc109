// Stand-in for XNA Framework 3.1: the game loop, components, services, window and device manager.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        static readonly TimeSpan Step = TimeSpan.FromTicks(166667);
        bool exiting, disposed;
        internal bool Initialized;

        public Game()
        {
            Services = new GameServiceContainer();
            Components = new GameComponentCollection(this);
            Content = new ContentManager(Services);
            Window = new GameWindow(this);
        }

        public GameServiceContainer Services { get; }
        public GameComponentCollection Components { get; }
        public ContentManager Content { get; set; }
        public GameWindow Window { get; }
        public bool IsMouseVisible { get; set; }
        public GraphicsDevice GraphicsDevice
        {
            get { return (Services.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService)?.GraphicsDevice; }
        }

        // Fixed 1/60 s steps, paced in real time; the input script is read whenever no frame is pending.
        public void Run()
        {
            (Services.GetService(typeof(IGraphicsDeviceService)) as GraphicsDeviceManager)?.CreateDevice();
            Initialize();
            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan next = TimeSpan.Zero, total = TimeSpan.Zero;
            int pending = 0;
            while (!exiting)
            {
                if (pending == 0)
                {
                    pending = InputScript.ReadCommand(this);
                    continue;
                }
                pending--;
                TimeSpan now = clock.Elapsed;
                // When a frame is late, the schedule restarts from now and the missed time is
                // dropped. XNA's fixed-step loop instead runs extra Updates to catch up and sets
                // IsRunningSlowly.
                if (now < next) Thread.Sleep(next - now); else next = now;
                next += Step;
                total += Step;
                GameTime gameTime = new GameTime(total, Step, total, Step);
                Update(gameTime);
                if (!exiting && BeginDraw())
                {
                    Draw(gameTime);
                    EndDraw();
                }
            }
            OnExiting(this, EventArgs.Empty);
        }

        public void Exit() { exiting = true; }

        protected virtual void Initialize()
        {
            for (int i = 0; i < Components.Count; i++) Components[i].Initialize();
            Initialized = true;
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }

        protected virtual void Update(GameTime gameTime)
        {
            foreach (GameComponent c in Components.OfType<GameComponent>().OrderBy(c => c.UpdateOrder).ToList())
                if (c.Enabled) c.Update(gameTime);
        }

        protected virtual bool BeginDraw() { return true; }

        protected virtual void Draw(GameTime gameTime)
        {
            foreach (DrawableGameComponent c in Components.OfType<DrawableGameComponent>().OrderBy(c => c.DrawOrder).ToList())
                if (c.Visible) c.Draw(gameTime);
        }

        // Presents the frame: what the sprite batches recorded becomes the last drawn frame.
        protected virtual void EndDraw() { GraphicsDevice?.EndFrame(); }

        protected virtual void OnExiting(object sender, EventArgs args) { }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            foreach (IDisposable c in Components.OfType<IDisposable>().ToList()) c.Dispose();
            if (Initialized) UnloadContent();
            Content.Unload();
        }
    }

    public interface IGameComponent
    {
        void Initialize();
    }

    public class GameComponent : IGameComponent, IDisposable
    {
        public GameComponent(Game game) { Game = game; }

        public Game Game { get; }
        public bool Enabled { get; set; } = true;
        public int UpdateOrder { get; set; }

        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game) : base(game) { }

        public GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }
        public int DrawOrder { get; set; }
        public bool Visible { get; set; } = true;

        public override void Initialize()
        {
            base.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        public virtual void Draw(GameTime gameTime) { }
        protected override void Dispose(bool disposing) { UnloadContent(); }
    }

    // Components added after the game has initialized are initialized when added.
    public sealed class GameComponentCollection : Collection<IGameComponent>
    {
        readonly Game game;

        internal GameComponentCollection(Game game) { this.game = game; }

        protected override void InsertItem(int index, IGameComponent item)
        {
            base.InsertItem(index, item);
            if (game.Initialized) item.Initialize();
        }
    }

    public class GameServiceContainer : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type type, object provider) { services.Add(type, provider); }

        public object GetService(Type type)
        {
            object service;
            services.TryGetValue(type, out service);
            return service;
        }
    }

    public class GameTime
    {
        /// <summary>
        /// Both real-time arguments are dropped, so only the game-time values can be read back. XNA
        /// 3.1 keeps them as TotalRealTime and ElapsedRealTime and also has IsRunningSlowly.
        /// </summary>
        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            TotalGameTime = totalGameTime;
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalGameTime { get; }
        public TimeSpan ElapsedGameTime { get; }
    }

    public class GameWindow
    {
        readonly Game game;

        internal GameWindow(Game game) { this.game = game; }

        public Rectangle ClientBounds
        {
            get
            {
                // This gives the back-buffer size at the origin, or an empty rectangle before the
                // device exists. XNA gives the window's actual client area.
                PresentationParameters pp = game.GraphicsDevice?.PresentationParameters;
                return pp == null ? new Rectangle(0, 0, 0, 0) : new Rectangle(0, 0, pp.BackBufferWidth, pp.BackBufferHeight);
            }
        }
    }

    public class GraphicsDeviceInformation
    {
        public PresentationParameters PresentationParameters { get; set; }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation graphicsDeviceInformation)
        {
            GraphicsDeviceInformation = graphicsDeviceInformation;
        }

        public GraphicsDeviceInformation GraphicsDeviceInformation { get; }
    }

    public class GraphicsDeviceManager : IGraphicsDeviceService
    {
        public GraphicsDeviceManager(Game game)
        {
            // Only IGraphicsDeviceService is registered here. XNA's GraphicsDeviceManager also
            // registers itself as IGraphicsDeviceManager.
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }

        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        public GraphicsDevice GraphicsDevice { get; private set; }
        public int PreferredBackBufferWidth { get; set; } = 800;
        public int PreferredBackBufferHeight { get; set; } = 600;
        public bool IsFullScreen { get; set; }

        internal void CreateDevice() { GraphicsDevice = new GraphicsDevice(PrepareSettings()); }

        PresentationParameters PrepareSettings()
        {
            PresentationParameters pp = new PresentationParameters
            {
                BackBufferWidth = PreferredBackBufferWidth,
                BackBufferHeight = PreferredBackBufferHeight,
                IsFullScreen = IsFullScreen
            };
            PreparingDeviceSettingsEventArgs args = new PreparingDeviceSettingsEventArgs(
                new GraphicsDeviceInformation { PresentationParameters = pp });
            PreparingDeviceSettings?.Invoke(this, args);
            return args.GraphicsDeviceInformation.PresentationParameters;
        }
    }
}
