namespace Cyvidor.Deadhand.Scene
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Cyvidor.Elvalin;
    using Cyvidor.Elvalin.AI;
    using Cyvidor.Elvalin.Gameplay;
    using Cyvidor.Elvalin.Physics;
    using Cyvidor.Elvalin.Scene;

    /// <summary>
    /// Represent a dock and bay scene.
    /// </summary>
    public partial class DockScene : Elvalin.Scene.Scene
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DockScene"/> class.
        /// </summary>
        /// <param name="game">The game.</param>
        public DockScene(Microsoft.Xna.Framework.Game game)
            : base(game)
        { }

        /// <summary>
        /// Loads the scene's content.
        /// </summary>
        /// <param name="progress">The progress delegate.</param>
        public override void LoadContent(IncrementProgressDelegate progress)
        {
            // Setup the scene size.
            this.GraphicsScene.SceneSize = new Microsoft.Xna.Framework.BoundingBox(new Vector3(-3000, -100, -3000), new Vector3(3000, 200, 3000));
            submarineY = 26.5f;

            // Load the models.
            this.LoadStatic(progress);

            // Create the nav graph.
            this.LoadNavGraph();

            // Load the dynamic stuff.
            this.LoadDynamic(progress);

            // Progress tick
            if (progress != null) progress();

            base.LoadContent(progress);
        }

        /// <summary>
        /// Loads the nav graph.
        /// </summary>
        private void LoadNavGraph()
        {
            // Generate the navgraph.
            var generator = new Elvalin.AI.NavGraphGenerator(
                new Microsoft.Xna.Framework.BoundingBox(new Vector3(-20, -100, -50), new Vector3(20, 1 + submarineY, 70)),
                this.PhysicsScene);
            generator.Load();
            var graph = new Elvalin.AI.SparseGraph();
            graph.Nodes = generator.Nodes;
            graph.Edges = generator.Edges;
            this.GameplayScene.Graph = graph;
        }

        /// <summary>
        /// Loads the model content.
        /// </summary>
        /// <param name="modelName">Name of the model.</param>
        /// <returns>The added model component.</returns>
        private SceneModelComponent LoadModelContent(string modelName)
        {
            var model = new SceneModelComponent(this);
            model.ResourceName = modelName;
            AddSceneComponent(model);
            return model;
        }
    }
}
