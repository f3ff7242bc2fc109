/*
 * Builds a dock scene on a bare game that has a Stage as its graphics device service, loads it and
 * runs 180 update and draw frames. After the first frame it checks that the drawn components got
 * the camera's view, the animators' palettes, and the sky's depth map and position. After the last
 * frame it checks that both physics characters left their starting points and ended at a graph
 * node's height, and that the player camera stands on the deck.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvidor.Deadhand.Scene;
using Cyvidor.Elvalin.Graphics;
using Cyvidor.Elvalin.Physics;
using Cyvidor.Elvalin.Scene;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

public class DockSceneTests
{
    [Fact]
    public void DockLoadsWithItsGraphAndItsSailorsWanderWhileThePlayerStands()
    {
        var game = new Game();
        game.Services.AddService(typeof(IGraphicsDeviceService), new Stage());
        var dock = new DockScene(game);
        int ticks = 0;
        // The callback only counts its calls, and loading is expected to make exactly ten.
        dock.LoadContent(() => ticks++);

        Assert.Equal(10, ticks);
        Assert.True(dock.GameplayScene.Graph.Nodes.Count > 10000);
        List<PhysicsCharacterComponent> sailors = dock.PhysicsScene.Components.OfType<PhysicsCharacterComponent>().ToList();
        Assert.Equal(2, sailors.Count);
        Vector3[] start = sailors.Select(s => s.Position).ToArray();

        for (int i = 0; i < 180; i++)
        {
            dock.Update(Stage.Frame());
            dock.Draw(Stage.Frame());
            // The checks below run once, after the first Update and Draw.
            if (i > 0) continue;

            // The first frame sees the dock and both sailors down the pier, and draws them and the sky.
            GraphicsScene graphics = dock.GraphicsScene;
            ModelMesh dockMesh = dock.GetResource<Model>("Models\\dock").Meshes.Single();
            Assert.Equal(graphics.View, graphics.OctTreeComponents.OfType<OctTreeModelMeshComponent>().Single(c => c.Mesh == dockMesh).CustomEffects[0].View);
            List<OctTreeAnimateModelMeshComponent> skinned = graphics.OctTreeComponents.OfType<OctTreeAnimateModelMeshComponent>().ToList();
            Assert.Equal(2, skinned.Count);
            // Assert.Same requires the effect to hold the animator's first palette object itself,
            // not an equal copy.
            Assert.All(skinned, c => Assert.Same(c.ModelAnimator.Palette[0], ((RenderGBufferAnimation)c.CustomEffects[0]).Palette));
            var sky = (RenderSky)((OctTreeSkyComponent)graphics.SkyComponents.Single()).CustomEffects[0];
            Assert.NotNull(sky.DepthMap);
            Assert.Equal(graphics.CameraPosition, sky.World.Translation);
        }

        // Each sailor walked away from where it stood, and stands on a node of the graph's ground.
        for (int i = 0; i < 2; i++)
        {
            Assert.True(Vector3.Distance(start[i], sailors[i].Position) > 2);
            // The sailor's Position.Y must sit 0.725 above some node's Y, within 0.01.
            Assert.Contains(dock.GameplayScene.Graph.Nodes, n => System.Math.Abs(n.Y + 0.725f - sailors[i].Position.Y) < 0.01f);
        }
        // The player stands on the deck's top, 27.5.
        var player = (CameraCharacterManager)dock.CameraManager;
        // The same 0.725 offset is added to the deck height here, and the cast above throws if the
        // camera manager is of another type.
        Assert.Equal(27.5f + 0.725f, player.PhysicsCharacterComponent.Position.Y, 3);
    }
}
