/*
 * A scene ties together a content manager, graphics, physics and gameplay scenes, a camera manager
 * and its own list of scene components. AddSceneComponent loads each component as it is added.
 * LoadContent must run once, after all components are added: it passes their oct-tree parts to the
 * graphics scene, loads physics and sets up the camera, falling back to a default sky and a fly
 * camera if none was assigned. Update runs a fixed order each frame, and Draw renders graphics
 * before gameplay. Resources from GetResource are loaded once and cached by name.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Cyvidor.Elvalin.Graphics;
using Cyvidor.Elvalin.Physics;
using Cyvidor.Elvalin.Gameplay;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.OctTreeClasses;

namespace Cyvidor.Elvalin.Scene
{
    public delegate void IncrementProgressDelegate();

    public class Scene
    {

        /// <summary>
        /// Cache for GetResource, keyed by asset name, one entry per name.
        /// </summary>
        private Dictionary<string, SceneResource> resources = new Dictionary<string, SceneResource>();

        private ContentManager content = null;

        private Game game = null;

        private List<SceneComponent> components = new List<SceneComponent>();

        private SceneComponent skyComponent = null;

        private PhysicsScene physicsScene = null;

        private GraphicsScene graphicsScene = null;

        private GameplayScene gameplayScene = null;

        private CameraManager cameraManager = null;

        private Vector3 windDirection = Vector3.Zero;

        private float windForce = 0.0f;

        public ContentManager Content { get { return content; } }

        public Game Game { get { return game; } }

        public PhysicsScene PhysicsScene { get { return physicsScene; } set { physicsScene = value; } }

        public GraphicsScene GraphicsScene { get { return graphicsScene; } set { graphicsScene = value; } }

        public GameplayScene GameplayScene { get { return gameplayScene; } set { gameplayScene = value; } }

        public CameraManager CameraManager { get { return cameraManager; } set { cameraManager = value; } }

        public SceneComponent SkyComponent { get { return skyComponent; } set { skyComponent = value; } }

        /// <summary>
        /// The setter forwards the value to the graphics scene, so graphicsScene must exist first;
        /// the constructor creates it before setting either wind property.
        /// </summary>
        public Vector3 WindDirection { get { return windDirection; } set { windDirection = value; graphicsScene.WindDirection = value; } }

        public float WindForce { get { return windForce; } set { windForce = value; graphicsScene.WindForce = windForce; } }

        public Scene(Game game)
        {
            this.game = game;
            content = new ContentManager(game.Services);
            content.RootDirectory = "Content";
            graphicsScene = new GraphicsScene(game);
            physicsScene = new PhysicsScene();
            gameplayScene = new GameplayScene(physicsScene);
            // Set through the properties so the graphics scene receives the initial wind as well.
            WindDirection = new Vector3(1, 0, 0);
            WindForce = 0.0001f;
        }

        public virtual void LoadContent(IncrementProgressDelegate progress)
        {
            // A sky assigned through SkyComponent before this call is kept; only a missing one is
            // replaced.
            if (skyComponent == null)
                skyComponent = new SceneSkyComponent(this);
            skyComponent.LoadContent();
            // Oct-tree parts are collected only here, so components added after LoadContent never
            // reach the graphics scene.
            graphicsScene.LoadGraphics(GetOctTreeComponents(), content);
            graphicsScene.SkyComponents = GetOctTreeSkyComponents();
            physicsScene.LoadPhysics();
            
            // A camera manager set beforehand is kept; graphicsScene.Camera is taken from the
            // chosen manager only here, so a manager set later does not change it.
            if (cameraManager == null)
                cameraManager = new CameraFlyManager(this);
            graphicsScene.Camera = cameraManager.Camera;
            cameraManager.Initialize();
        }

        private List<IComponentBase> GetOctTreeComponents()
        {
            var components = new List<IComponentBase>();
            foreach (SceneComponent eComponent in this.components)
            {
                var subcomponents = eComponent.GetOctTreeComponents();
                foreach (IComponentBase eSubcomponent in subcomponents)
                {
                    // Every part is cast to OctTreeComponent, so a part of any other type throws
                    // InvalidCastException here.
                    var octTreeComponent = (OctTreeComponent)eSubcomponent;
                    octTreeComponent.OctTree = graphicsScene.OctTree;
                }
                components.AddRange(subcomponents);
            }
            return components;
        }

        private List<IComponentBase> GetOctTreeSkyComponents()
        {
            // Gives an empty list when there is no sky; LoadContent assigns one before calling
            // this.
            if (skyComponent == null)
                return new List<IComponentBase>();
            var subcomponents = skyComponent.GetOctTreeComponents();
            foreach (IComponentBase eSubcomponent in subcomponents)
            {
                var octTreeComponent = (OctTreeComponent)eSubcomponent;
                octTreeComponent.OctTree = graphicsScene.OctTree;
            }
            return subcomponents;
        }

        public virtual void Update(GameTime gameTime)
        {
            // Physics steps after the camera and gameplay prepare, components and gameplay then
            // update on the new physics state, and the view matrix is built after the camera
            // update, so graphics uses this frame's viewpoint.
            cameraManager.Prepare();
            gameplayScene.Prepare();
            physicsScene.Update(gameTime);
            foreach (SceneComponent eComponent in components)
            {
                eComponent.Update(gameTime);
            }
            gameplayScene.Update(gameTime);
            cameraManager.Update(gameTime);
            graphicsScene.View = Matrix.CreateLookAt(cameraManager.Camera.Position, cameraManager.Camera.Position + cameraManager.Camera.Direction, Vector3.Up);
            graphicsScene.Update(gameTime);
        }

        public virtual void Draw(GameTime gameTime)
        {
            graphicsScene.Draw(gameTime);
            gameplayScene.Draw(gameTime);
        }

        /// <summary>
        /// Loads through the content manager on the first request and caches the result; a later
        /// call with the same name but a different T casts the cached object and throws if it is
        /// not a T.
        /// </summary>
        public T GetResource<T>(string resourceName)
        {
            SceneResource eResource = null;
            if (resources.TryGetValue(resourceName, out eResource))
            {
                return (T)eResource.Resource;
            }
            else
            {
                eResource = new SceneResource();
                eResource.Resource = content.Load<T>(resourceName);
                resources.Add(resourceName, eResource);
                return (T)eResource.Resource;
            }
        }

        public void AddSceneComponent(SceneComponent component)
        {
            // LoadContent runs before the component is listed, so a component that throws while
            // loading is not added.
            component.LoadContent();
            components.Add(component);
        }

        public void AddSceneLight(Light light)
        {
            // Each light is initialised here, before the graphics scene holds it.
            light.Initialize();
            graphicsScene.Lights.Add(light);
        }
    }
}
