using System;
using System.IO;
using Cyvidor.Elvalin.LandscapeClasses;
using Cyvidor.Elvalin.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

// The stand-in host for tests that need a device and content without running a game.
class Stage : IGraphicsDeviceService, IServiceProvider
{
    public GraphicsDevice GraphicsDevice { get; } =
        new GraphicsDevice(new PresentationParameters { BackBufferWidth = 800, BackBufferHeight = 600 });

    public object GetService(Type type) { return type == typeof(IGraphicsDeviceService) ? this : null; }

    // A content manager over a new folder holding the given files (name, then text).
    public ContentManager Content(params (string name, byte[] data)[] files)
    {
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(root);
        foreach (var file in files) File.WriteAllBytes(Path.Combine(root, file.name + ".xnb"), file.data);
        return new ContentManager(this) { RootDirectory = root };
    }

    // A flat landscape of size x size vertices, its collision laid with its corner at the given point.
    public Landscape FlatLandscape(PhysicsScene physicsScene, int size, Vector3 corner)
    {
        var map = Content(("map", System.Text.Encoding.ASCII.GetBytes("texture " + size + " " + size))).Load<Texture2D>("map");
        var landscape = new Landscape();
        landscape.LoadGraphicsContent(map, map, GraphicsDevice);
        physicsScene.AddComponent(new PhysicsLandscapeComponent(physicsScene, landscape, Matrix.CreateTranslation(corner)));
        return landscape;
    }

    public static GameTime Frame()
    {
        TimeSpan step = TimeSpan.FromTicks(166667);
        return new GameTime(step, step, step, step);
    }
}
