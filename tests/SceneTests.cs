using System;
using System.Collections.Generic;
using System.Linq;
using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Gameplay;
using Cyvidor.Elvalin.Graphics;
using Cyvidor.Elvalin.Physics;
using Cyvidor.Elvalin.Scene;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

public class SceneTests
{
    static readonly TimeSpan Step = TimeSpan.FromTicks(166667);
    TimeSpan total;

    // A scene joined as a game joins it, on the stand-in device: the placeholder landscape (160 x 160 m,
    // flat at y = 0, its corner at the origin) with its collision. The plain camera manager doesn't steer by mouse.
    static Scene NewScene()
    {
        var game = new Game();
        game.Services.AddService(typeof(IGraphicsDeviceService), new Stage());
        var scene = new Scene(game);
        scene.GraphicsScene.SceneSize = new BoundingBox(new Vector3(-3000, -100, -3000), new Vector3(3000, 200, 3000));
        scene.CameraManager = new CameraManager(scene);
        var landscape = new SceneLandscapeComponent(scene) { HeightmapName = "Landscape\\heightmap", WeightmapName = "Landscape\\weightmap" };
        scene.AddSceneComponent(landscape);
        landscape.PhysicsComponent = new PhysicsLandscapeComponent(scene.PhysicsScene, landscape.Landscape, landscape.Transform);
        return scene;
    }

    // The landscape with a water volume 2 m deep over the patches at z 20 .. 60 and the nav graph's debug view.
    static Scene NewWaterScene()
    {
        Scene scene = NewScene();
        var water = new SceneWaterComponent(scene);
        water.Volumes.Add(new BoundingBox(new Vector3(60, -10, 20), new Vector3(100, 2, 60)));
        scene.AddSceneComponent(water);
        scene.AddSceneComponent(new SceneGraphComponent(scene) { Nodes = new Vector3[0], Connections = new Vector3[0] });
        scene.LoadContent(null);
        return scene;
    }

    void Run(Scene scene, double seconds, bool draw = false, Action each = null)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            total += Step;
            var time = new GameTime(total, Step, total, Step);
            scene.Update(time);
            if (draw) scene.Draw(time);
            each?.Invoke();
        }
    }

    static T Component<T>(Scene scene) { return scene.GraphicsScene.Components.OfType<T>().Single(); }

    static OctTreeLandscapeNodeComponent Patch(Scene scene, float x, float z)
    {
        return scene.GraphicsScene.Components.OfType<OctTreeLandscapeNodeComponent>().Single(c => c.Node.BoundingBox.Min.Equals(new Vector3(x, 0, z)));
    }

    [Fact]
    public void FrameCullsThroughTheOctTreeAndRunsTheWaterDeferredAndCustomPasses()
    {
        Scene scene = NewWaterScene();
        scene.CameraManager.Camera.Position = new Vector3(80, 10, 80);   // looking along -Z, above the water's level
        Run(scene, 1 / 60.0, draw: true);

        GraphicsScene graphics = scene.GraphicsScene;
        OctTreeLandscapeNodeComponent front = Patch(scene, 64, 16), behind = Patch(scene, 64, 144);
        Assert.Contains(front, graphics.OctTreeComponents);
        Assert.DoesNotContain(behind, graphics.OctTreeComponents);

        // The deferred pass gave the drawn patch the frame's view and the fog the water pre-pass set.
        EffectBase landscapeEffect = front.CustomEffects[0];
        Assert.Equal(Matrix.CreateLookAt(new Vector3(80, 10, 80), new Vector3(80, 10, 79), Vector3.Up), landscapeEffect.View);
        Assert.Equal(0.001f, landscapeEffect.FogDensity);
        // The water pre-pass drew the reflection map that the water's own effect then got in the deferred pass.
        Assert.NotNull(((RenderGBufferWater)Component<OctTreeWaterComponent>(scene).CustomEffects[0]).ReflectionMap);
        // The custom pass drew the graph with the deferred pass's depth map.
        EffectBase graphEffect = Component<OctTreeGraphComponent>(scene).CustomEffects[0];
        Assert.NotNull(graphEffect.DepthMap);
        Assert.Equal(graphics.View, graphEffect.View);
        Assert.Equal(new Vector2(0.5f / 800, 0.5f / 600), graphEffect.HalfPixel);
        // The landscape leaves the device filling solid.
        Assert.Equal(FillMode.Solid, scene.Game.GraphicsDevice.RenderState.FillMode);
        // A surface lying on a leaf's boundary still meets the leaf under it.
        var surface = new OctTreeWaterComponent(new List<BoundingBox> { new BoundingBox(new Vector3(0, -5, 0), new Vector3(4, 0, 3)) }, null);
        Assert.Equal(ContainmentType.Intersects, surface.Contains(new BoundingBox(new Vector3(0, -64, 0), new Vector3(64, 0, 64))));
    }

    [Fact]
    public void UnderWaterTheFogThickensAndRefractionIsDrawnAboveItTheReflectionMirrorsTheEye()
    {
        Scene scene = NewWaterScene();
        Camera camera = scene.CameraManager.Camera;
        OctTreeWaterComponent water = Component<OctTreeWaterComponent>(scene);
        var waterEffect = (RenderGBufferWater)water.CustomEffects[0];

        camera.Position = new Vector3(80, 0.5f, 40);
        Run(scene, 1 / 60.0, draw: true);
        Assert.True(water.CameraUnderWater);
        Assert.Equal(new Vector4(0.3f, 0.3f, 0.5f, 1), scene.GraphicsScene.FogColor);
        Assert.Equal(0.05f, scene.GraphicsScene.FogDensity);
        Assert.NotNull(waterEffect.RefractionMap);
        Assert.Null(waterEffect.ReflectionMap);
        // The refraction pass's clip plane, in clip space, keeps a point over the surface and not one under it.
        Plane clip = scene.Game.GraphicsDevice.ClipPlanes[0].Plane;
        Func<Vector3, float> side = p =>
        {
            Vector4 c = Vector4.Transform(new Vector4(p, 1), scene.GraphicsScene.View * scene.GraphicsScene.Projection);
            return clip.Normal.X * c.X + clip.Normal.Y * c.Y + clip.Normal.Z * c.Z + clip.D * c.W;
        };
        Assert.True(side(new Vector3(80, 3, 30)) > 0);
        Assert.True(side(new Vector3(80, 1, 30)) < 0);
        // The refraction pass's clear-air fog doesn't leak into the main pass.
        Assert.Equal(0.05f, Patch(scene, 64, 16).CustomEffects[0].FogDensity);

        camera.Position = new Vector3(70, 10, 80);
        camera.Direction = Vector3.Normalize(new Vector3(0, -1, -2));
        Run(scene, 1 / 60.0, draw: true);
        Assert.False(water.CameraUnderWater);
        Assert.Equal(new Vector4(1, 1, 1, 1), scene.GraphicsScene.FogColor);
        Assert.Equal(0.001f, scene.GraphicsScene.FogDensity);
        Assert.NotNull(waterEffect.ReflectionMap);
        // The reflected eye sits at 2 * 2 - 10 under the surface, looking up at the mirrored point.
        Matrix eye = Matrix.Invert(waterEffect.ReflectionView);
        Assert.True(Vector3.Distance(new Vector3(70, -6, 80), eye.Translation) < 1e-3f, eye.Translation.ToString());
        Assert.Equal(Vector3.Normalize(new Vector3(0, 1, -2)).Y, Vector3.TransformNormal(Vector3.Forward, eye).Y, 4);
        // The pass hands the view and the eye back.
        Assert.Equal(new Vector3(70, 10, 80), camera.Position);
        Assert.Equal(Matrix.CreateLookAt(camera.Position, camera.Position + camera.Direction, Vector3.Up), scene.GraphicsScene.View);
    }

    [Fact]
    public void WaterBuildsAQuadOfTwoTrianglesAtTheTopOfEachVolume()
    {
        var boxes = new List<BoundingBox> { new BoundingBox(new Vector3(0, -5, 0), new Vector3(4, 2, 3)),
                                            new BoundingBox(new Vector3(10, -1, 20), new Vector3(12, 7, 30)) };
        var water = new Water();
        water.LoadGraphicsContent(boxes, new Stage().GraphicsDevice);

        Assert.Equal(8, water.VertexCount);
        Assert.Equal(4, water.PrimitiveCount);
        var vertices = new VertexPositionTexture[8];
        water.VertexBuffer.GetData(0, vertices, 0, 8, VertexPositionTexture.SizeInBytes);
        var indices = new int[12];
        water.IndexBuffer.GetData(indices, 0, 12);
        for (int b = 0; b < 2; b++)
        {
            BoundingBox box = boxes[b];
            Vector3[][] triangles = Enumerable.Range(2 * b, 2)
                .Select(t => indices.Skip(3 * t).Take(3).Select(i => vertices[i].Position).ToArray()).ToArray();
            float area = 0;
            foreach (Vector3[] t in triangles)
            {
                Assert.All(t, p => Assert.Equal(box.Max.Y, p.Y));
                Assert.All(t, p => Assert.Equal(ContainmentType.Contains, box.Contains(p)));
                area += Vector3.Cross(t[1] - t[0], t[2] - t[0]).Length() / 2;
                // Clockwise seen from above, the front face under the default culling.
                Assert.True(Vector3.Cross(t[1] - t[0], t[2] - t[0]).Y < 0);
            }
            Assert.Equal((box.Max.X - box.Min.X) * (box.Max.Z - box.Min.Z), area, 3);
        }
    }

    // A sailor at one end of a 30 x 6 m strip of nav graph on the landscape, joined as a scene joins its sailors:
    // the graph is built from the static world before the sailor's brain, whose path planner reads it.
    static SceneAnimateModelComponent SceneWithSailor(out Scene scene, out PhysicsCharacterComponent body)
    {
        scene = NewScene();
        var generator = new NavGraphGenerator(new BoundingBox(new Vector3(10, -10, 10), new Vector3(40, 5, 16)), scene.PhysicsScene);
        generator.Load();
        scene.GameplayScene.Graph = new SparseGraph { Nodes = generator.Nodes, Edges = generator.Edges };

        var sailor = new SceneAnimateModelComponent(scene) { ResourceName = "Models\\sailor" };
        scene.AddSceneComponent(sailor);
        sailor.PhysicsComponent = body = new PhysicsCharacterComponent(scene.PhysicsScene);
        sailor.GameplayComponent = new GameplayCharacterComponent(scene.GameplayScene)
        {
            AnimationControllers = sailor.AnimationControllers,
            ModelAnimator = sailor.ModelAnimator
        };
        body.Position = new Vector3(11, 0.725f, 13);
        scene.LoadContent(null);
        return sailor;
    }

    static string Clip(SceneAnimateModelComponent sailor)
    {
        return sailor.AnimationControllers.Single(c => c.Value == sailor.ModelAnimator.BonePoses[0].CurrentController).Key;
    }

    static Vector2 Ground(Vector3 v) { return new Vector2(v.X, v.Z); }

    static float Along(Vector2 v, Vector2 way) { return v.X * way.X + v.Y * way.Y; }

    [Fact]
    public void SailorWalksToADestinationOnTheGraphWithItsWalkAnimations()
    {
        SceneAnimateModelComponent sailor = SceneWithSailor(out Scene scene, out PhysicsCharacterComponent body);
        Vector3 start = body.Position;
        var clips = new HashSet<string>();
        Run(scene, 8, each: () => { if (body.Move) clips.Add(Clip(sailor)); });
        Vector3 reached = body.Position;
        Run(scene, 1);

        // It stopped (it waits 10 .. 20 s now) on the ground at a node 15 .. 25 m away.
        Assert.Equal(reached, body.Position);
        Assert.InRange(Vector2.Distance(Ground(start), Ground(reached)), 14.5f, 25.5f);
        Assert.InRange(reached.Y, 0.72f, 0.73f);
        Assert.Contains(scene.GameplayScene.Graph.Nodes, n => Vector2.Distance(Ground(n), Ground(reached)) < 0.05f);
        Assert.Contains("walk_start", clips);
        Assert.Contains("walk1", clips);
        Assert.All(clips, c => Assert.StartsWith("walk", c));
        Assert.StartsWith("walk_stop", Clip(sailor));

        // With no node 100 .. 200 m away, a destination is still picked: a node of the graph.
        PathPlanner planner = ((GameplayCharacterComponent)sailor.GameplayComponent).PathPlanner;
        var pick = System.Threading.Tasks.Task.Run(() => planner.GetRandomDestionation(100, 200));
        Assert.True(pick.Wait(10000));
        Assert.Contains(pick.Result, scene.GameplayScene.Graph.Nodes);
    }

    [Fact]
    public void SailorBlockedByABoxWaitsMarksTheNodesImpassableAndGoesRoundIt()
    {
        SceneAnimateModelComponent sailor = SceneWithSailor(out Scene scene, out PhysicsCharacterComponent body);
        PathPlanner planner = ((GameplayCharacterComponent)sailor.GameplayComponent).PathPlanner;
        Vector2 start = Ground(body.Position);
        while (!body.Move || Vector2.Distance(start, Ground(body.Position)) < 1)
            Run(scene, 1 / 60.0);

        // A box stands up 1.2 m ahead of it on its way.
        Vector2 way = Vector2.Normalize(Ground(body.MoveDirection));
        Vector2 box = Ground(body.Position) + way * 1.2f;
        new PhysicsBoxComponent(scene.PhysicsScene, new Vector3(1, 2, 1)).Actor.GlobalPose = Matrix.CreateTranslation(box.X, 1, box.Y);

        TimeSpan? stopped = null, setOff = null;
        Vector2 stop = default(Vector2);
        List<int> marked = null;
        float past = float.MinValue;
        Run(scene, 40, each: () =>
        {
            if (stopped == null && !body.Move)
            {
                stopped = total;
                stop = Ground(body.Position);
            }
            else if (stopped != null && setOff == null && body.Move)
            {
                setOff = total;
                marked = planner.TempImpassable.ToList();
            }
            past = Math.Max(past, Along(Ground(body.Position) - box, way));
        });

        // Its edge failed in front of the box; it finished its walk clips and played the stop clip (1 .. 3 s),
        // waited 2 .. 10 s, then set off round the nodes it marked, the one under the box among them, and got past it.
        Assert.InRange(Along(box - stop, way), 0.6f, 1.1f);
        Assert.NotNull(setOff);
        Assert.InRange((setOff.Value - stopped.Value).TotalSeconds, 2.9, 13.5);
        List<Vector3> nodes = scene.GameplayScene.Graph.Nodes;
        Assert.Contains(nodes.IndexOf(nodes.OrderBy(n => Vector2.Distance(Ground(n), box)).First()), marked);
        Assert.True(past > 1, "got " + past + " past the box");
    }
}
