namespace Cyvidor.Deadhand.Scene
{
    using Microsoft.Xna.Framework;
    using Cyvidor.Elvalin.Gameplay;
    using Cyvidor.Elvalin.Graphics;
    using Cyvidor.Elvalin.Physics;
    using Cyvidor.Elvalin.Scene;

    /// <summary>
    /// The dock and bay scene's content.
    /// </summary>
    public partial class DockScene
    {
        /// <summary>
        /// Height of the submarine, at the bay's water level.
        /// </summary>
        private float submarineY;

        /// <summary>
        /// Height of the ground, a little under the water level.
        /// </summary>
        private float GroundY
        {
            get { return submarineY - 1.5f; }
        }

        /// <summary>
        /// Height of the dock's deck, a metre above the water level.
        /// </summary>
        private float DeckY
        {
            get { return submarineY + 1; }
        }

        /// <summary>
        /// Loads the static part: ground, water, dock, submarine, ladder and lamp.
        /// </summary>
        /// <param name="progress">The progress delegate.</param>
        private void LoadStatic(IncrementProgressDelegate progress)
        {
            // The ground, laid under the nav graph's area.
            var landscape = new SceneLandscapeComponent(this);
            landscape.HeightmapName = "Landscape\\heightmap";
            landscape.WeightmapName = "Landscape\\weightmap";
            landscape.Transform = Matrix.CreateTranslation(-80, GroundY, -80);
            AddSceneComponent(landscape);
            landscape.PhysicsComponent = new PhysicsLandscapeComponent(this.PhysicsScene, landscape.Landscape, landscape.Transform);
            if (progress != null) progress();

            // The bay's water, beyond the dock.
            var water = new SceneWaterComponent(this);
            water.Volumes.Add(new BoundingBox(new Vector3(-80, GroundY - 5, 70), new Vector3(80, submarineY, 80)));
            AddSceneComponent(water);
            water.PhysicsComponent = new PhysicsBoxesComponent(this.PhysicsScene, water.Volumes);
            water.GameplayComponent = new GameplayWaterComponent();
            if (progress != null) progress();

            // The dock: a pier from beside the nav graph's area out over the bay, and the submarine on the water.
            var dock = LoadModelContent("Models\\dock");
            dock.Transform = Matrix.CreateTranslation(24, DeckY - 1.5f, 62);
            dock.PhysicsComponent = new PhysicsMeshComponent(this.PhysicsScene, dock.Model, dock.Transform);
            if (progress != null) progress();

            var submarine = LoadModelContent("Models\\submarine");
            submarine.Transform = Matrix.CreateTranslation(0, submarineY, 75);
            submarine.PhysicsComponent = new PhysicsMeshComponent(this.PhysicsScene, submarine.Model, submarine.Transform);
            if (progress != null) progress();

            // The ladder's volume at the dock's shore end, from the ground up over the deck.
            var ladder = new PhysicsBoxComponent(this.PhysicsScene, new Vector3(1, 4, 2));
            this.PhysicsScene.AddComponent(ladder);
            ladder.Actor.GlobalPose = Matrix.CreateTranslation(24, DeckY - 1, 43.5f);
            var stairway = new GameplayStairwayComponent();
            stairway.PhysicsComponent = ladder;
            stairway.GameplayScene = this.GameplayScene;
            this.GameplayScene.AddComponent(stairway);
            if (progress != null) progress();

            // The lamp and its light.
            var lamp = new SceneLampComponent(this);
            lamp.Transform = Matrix.CreateTranslation(24, DeckY + 2.5f, 48);
            AddSceneComponent(lamp);
            AddSceneLight(new OmniLight(new Vector3(24, DeckY + 2.5f, 48), new Vector4(1, 1, 0.8f, 1), 1, 20));
            if (progress != null) progress();
        }

        /// <summary>
        /// Loads the dynamic part: the player on the dock and two sailors.
        /// </summary>
        /// <param name="progress">The progress delegate.</param>
        private void LoadDynamic(IncrementProgressDelegate progress)
        {
            var player = new CameraCharacterManager(this);
            player.PhysicsCharacterComponent.Position = new Vector3(24, DeckY + 1, 55);
            player.GameplayComponent = new GameplayGamerComponent();
            this.CameraManager = player;
            if (progress != null) progress();

            LoadSailor(new Vector3(0, GroundY + 1, 0));
            if (progress != null) progress();

            LoadSailor(new Vector3(10, GroundY + 1, 20));
            if (progress != null) progress();
        }

        /// <summary>
        /// Loads a sailor who wanders the nav graph.
        /// </summary>
        /// <param name="position">The sailor's position.</param>
        private void LoadSailor(Vector3 position)
        {
            var sailor = new SceneAnimateModelComponent(this);
            sailor.ResourceName = "Models\\sailor";
            AddSceneComponent(sailor);
            var physics = new PhysicsCharacterComponent(this.PhysicsScene);
            sailor.PhysicsComponent = physics;
            physics.Position = position;
            var gameplay = new GameplayCharacterComponent(this.GameplayScene);
            gameplay.AnimationControllers = sailor.AnimationControllers;
            gameplay.ModelAnimator = sailor.ModelAnimator;
            sailor.GameplayComponent = gameplay;
        }
    }
}
