/*
 * Tests the physics layer on a fresh PhysicsScene: a character controller walking over a flat
 * landscape, trigger reports between a character and boxes, and reading a ragdoll description from
 * binary content. Stage supplies the landscape, the content folder and a fixed frame of 166667
 * ticks, about 1/60 s.
 */
using System;
using System.IO;
using System.Linq;
using Cyvidor.Elvalin.Physics;
using Microsoft.Xna.Framework;
using StillDesign.PhysX;
using Xunit;

public class PhysicsTests
{
    [Fact]
    public void ControllerMovedOverTheLandscapeStaysOnIt()
    {
        var stage = new Stage();
        var physicsScene = new PhysicsScene();
        stage.FlatLandscape(physicsScene, 33, new Vector3(-16, 0, -16));
        var character = new PhysicsCharacterComponent(physicsScene);
        character.MoveDirection = new Vector3(1, 0, 0);
        character.Move = true;
        // Sixty frames of about 1/60 s each make one second of movement.
        for (int i = 0; i < 60; i++)
            character.Update(Stage.Frame());

        // Speed 5 for one second; the capsule's foot (centre - 1.05 / 2 - 0.2) on the ground.
        Assert.InRange(character.Position.X, 4.9f, 5.1f);
        Assert.Equal(0.725f, character.Position.Y, 3);

        // Steered straight up off a stairway, it has nowhere to go and stays where it stands.
        character.MoveDirection = Vector3.Up;
        Vector3 stood = character.Position;
        character.Update(Stage.Frame());
        Assert.Equal(stood, character.Position);
    }

    [Fact]
    public void TriggerShapeOverlappingANamedBoxIsReported()
    {
        var physicsScene = new PhysicsScene();
        var character = new PhysicsCharacterComponent(physicsScene);
        character.Actor.Name = "sailor";
        var ladder = new PhysicsBoxComponent(physicsScene, new Vector3(1, 2, 1));
        ladder.Actor.Name = "ladder";
        var far = new PhysicsBoxComponent(physicsScene, new Vector3(1, 2, 1));
        // The ladder stays where it was created, as does the character, while far moves 10 m along
        // x. So only the ladder should overlap.
        far.Actor.GlobalPose = Matrix.CreateTranslation(10, 1, 0);
        far.Actor.Name = "far";

        physicsScene.Update(Stage.Frame());

        Assert.Equal(new[] { "ladder" }, physicsScene.TriggerReport.HitComponents["sailor"]);
        // Entries are keyed by the character's actor name; the box it touches gets none.
        Assert.False(physicsScene.TriggerReport.HitComponents.ContainsKey("ladder"));
    }

    [Fact]
    public void RagdollReaderReadsActorsAndJoints()
    {
        var data = new MemoryStream();
        var writer = new BinaryWriter(data);
        // Fields follow in the order the ragdoll reader consumes them. BinaryWriter writes each
        // string with a length prefix and each int and float as four bytes.
        writer.Write(1);               // actors
        writer.Write(0);               // capsule
        writer.Write(0.1f);            // radius
        writer.Write(0.5f);            // height
        writer.Write("arm");
        writer.Write(2f);              // mass
        writer.Write("Arm");
        // A 4 x 4 pose matrix, row by row: identity rotation with the translation (3, 4, 5) in the
        // fourth row.
        foreach (float f in new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 3, 4, 5, 1 })
            writer.Write(f);
        writer.Write(1);               // joints
        writer.Write("arm");
        writer.Write("body");
        writer.Write("elbow");
        writer.Flush();

        var ragdoll = new Stage().Content(("ragdoll", data.ToArray())).Load<RagdollDescription>("ragdoll");

        RagdollBone bone = Assert.Single(ragdoll.Actors);
        Assert.Equal("arm", bone.Id);
        Assert.Equal("Arm", bone.ActorDescription.Name);
        Assert.Equal(new Vector3(3, 4, 5), bone.ActorDescription.GlobalPose.Translation);
        Assert.Equal("elbow", Assert.Single(ragdoll.Joints).Name);

        // The capsule has radius 0.1 round a 0.5 long axis: a point 0.3 beside the axis is outside it,
        // one 0.3 along the axis is inside.
        var scene = new PhysicsScene().Scene;
        Actor actor = scene.CreateActor(bone.ActorDescription);
        // The capsule's axis runs along Y. Half its length plus the radius is 0.25 + 0.1 = 0.35,
        // more than 0.3, while 0.3 across exceeds 0.1.
        Assert.Empty(scene.OverlappedShapes(new Box(new Vector3(3.3f, 4, 5), new Vector3(0.01f)), ShapesType.All, uint.MaxValue, null, true));
        Assert.Single(scene.OverlappedShapes(new Box(new Vector3(3, 4.3f, 5), new Vector3(0.01f)), ShapesType.All, uint.MaxValue, null, true));
    }
}
