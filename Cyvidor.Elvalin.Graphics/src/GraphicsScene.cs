/*
 * Owns the per-frame state shared by all renderers and drives the frame. The constructor builds
 * the projection and the three renderers. LoadGraphics must run before Update or Draw: it gives
 * every component this scene, loads content, fills the octree and creates the visible-component
 * lists. Update asks the octree for the visible components. Draw then runs the water pre-pass, the
 * lit deferred pass and the unlit custom pass with sky, followed by a text overlay. The renderers
 * read view, camera position and fog from here, and the water passes change them temporarily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.OctTreeClasses;


namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// Responsible for rendering an entire scene. This class manages rendering of all other
	/// components which generally represent different parts of a scene (terrain, animations, sky, water).
	/// Also, the class holds all the necessary informations such as camera position, different types of lights, view matrix etc.
	/// </summary>
	public class GraphicsScene
	{
		#region Private Members

		// Microsoft xna framework Game object.
		private Microsoft.Xna.Framework.Game game;

		// View and Projection matrix ($Global variables$)
		private Matrix view;
		private Matrix projection;

		// Aspect ratio of window ($Global variable$)
		private float aspectRatio;

		// Size of the scene ($Global variable$)
		private BoundingBox sceneSize;

		// List of all scene components ($Global variables$)
		private List<IComponentBase> components;

		// List of sky components ($Global variables$)
		private List<IComponentBase> skyComponents;

        // OctTree containing OctTreeComponents ($Global variable$)
        private OctTree octTree = new OctTree();

		// Deferred renederer used to determine how lightings will affect on scene.
		private DeferredRenderer deferredRenderer;

		// Custom renderer used to render scene which isn't affected by light.
		private CustomRenderer customRenderer;

		// Water renderer
		private WaterRenderer waterRenderer;

		// The camera from which we are watching the scene.
		private Camera camera;

		// List of lights affecting scene ($Global variable$)
		private List<Light> lights = new List<Light>();

		// Font used to display information about camera
		private SpriteFont font;
		/// <summary>
		/// Used only for the camera text overlay drawn at the end of Draw.
		/// </summary>
		private SpriteBatch spriteBatch;

		// List of visible components
		private List<OctTreeComponent> octTreeComponents;
		/// <summary>
		/// Refilled by the octree in Update; the water reflection pass draws this list instead of
		/// the main one.
		/// </summary>
		private List<OctTreeComponent> octTreeComponentsReflect;

		// Vector towards which zeppelin leans while
		// flying ($Global variable$)
		private Vector3 windDirection = new Vector3(0, 0, 0);

		// Strength of wind ($Global variable$)
		private float windForce = 0;

		// Fog density and color ($Global variables$)
		float fogDensity = 0;
		/// <summary>
		/// WaterRenderer.Prepare resets fog at the start of each Draw, so values assigned from
		/// outside are replaced before the frame is rendered.
		/// </summary>
		Vector4 fogColor;

		#endregion

		#region Properties

		/// <summary>
		/// Game
		/// </summary>
		public Microsoft.Xna.Framework.Game Game
		{
			get { return game; }
		}

		/// <summary>
		/// Scene size
		/// </summary>
		public BoundingBox SceneSize
		{
			get { return sceneSize; }
			set { sceneSize = value; }
		}

		/// <summary>
		/// OctTree
		/// </summary>
		public OctTree OctTree
		{
			get { return octTree; }
		}

		/// <summary>
		/// View matrix
		/// </summary>
		public Matrix View 
		{
			get { return view; }
			set { view = value; }
		}

		/// <summary>
		/// Projection matrix
		/// </summary>
		public Matrix Projection
		{
			get { return projection; }
			set { projection = value; }
		}

		/// <summary>
		/// IComponentBase list which holds all scene components.
		/// </summary>
		public List<IComponentBase> Components
		{
			get { return components; }
		}

		/// <summary>
		/// Light list which holds all lights which affect the scene.
		/// </summary>
		public List<Light> Lights
		{
			get { return lights; }
		}

		/// <summary>
		/// Camera position.
		/// </summary>
		public Vector3 CameraPosition 
		{
			get { return camera.Position; }
			// The setter writes through to the camera object, so changing CameraPosition moves the
			// Camera itself; both accessors throw if no camera has been assigned.
			set { camera.Position = value; }
		}

		/// <summary>
		/// List of all sky components.
		/// </summary>
		public List<IComponentBase> SkyComponents
		{
			get { return skyComponents; }
			set
			{ 
				skyComponents = value;

				// Every assigned sky component is given this scene. An element that is not an
				// IGraphicsComponent throws InvalidCastException. CustomRenderer also iterates
				// these components as OctTreeComponent.
				foreach (IComponentBase component in skyComponents)
				{
					IGraphicsComponent graphicsComponent = (IGraphicsComponent)component;
					graphicsComponent.GraphicsScene = this;
				}
			}
		}

		/// <summary>
		/// Camera
		/// </summary>
		public Camera Camera
		{
			get { return camera; }
			set { camera = value; }
		}

		/// <summary>
		/// List of visible OctTreeComponents. This components are taken from OctTree.
		/// </summary>
		public List<OctTreeComponent> OctTreeComponents
		{
			get { return octTreeComponents; }
		}

		/// <summary>
		/// List of visible OctTreeComponents. This components are taken from OctTree usage of different ($View matrix$).
		/// </summary>
		public List<OctTreeComponent> OctTreeComponentsReflect
		{
			get { return octTreeComponentsReflect; }
		}

		/// <summary>
		/// Direction toward which zeppelin is laid.
		/// </summary>
		public Vector3 WindDirection
		{
			get { return windDirection; }
			set { windDirection = value; }
		}

		/// <summary>
		/// Wind strength.
		/// </summary>
		public float WindForce
		{
			get { return windForce; }
			set { windForce = value; }
		}

		/// <summary>
		/// Fog density.
		/// </summary>
		public float FogDensity
		{
			get { return fogDensity; }
			set { fogDensity = value; }
		}

		/// <summary>
		/// Fog color.
		/// </summary>
		public Vector4 FogColor
		{
			get { return fogColor; }
			set { fogColor = value; }
		}

		#endregion

		#region Constructor

		public GraphicsScene(Microsoft.Xna.Framework.Game game)
		{
			this.game = game;
			aspectRatio = (float)game.GraphicsDevice.Viewport.Width / game.GraphicsDevice.Viewport.Height;
			// For an 800 by 600 viewport the aspect ratio is 1.333. The projection uses a 45
			// degree field of view with near and far planes at 0.1 and 5000.
			projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 0.1f, 5000);
			deferredRenderer = new DeferredRenderer(this);
            customRenderer = new CustomRenderer(this);
			// The water renderer is created last because it takes the other two renderers and
			// reuses them for its off-screen passes.
			waterRenderer = new WaterRenderer(this, deferredRenderer, customRenderer);
		}

		#endregion

		#region Public Methods

		public virtual void LoadGraphics(List<IComponentBase> components, ContentManager content)
		{
            font = content.Load<SpriteFont>("Font");
            spriteBatch = new SpriteBatch(game.GraphicsDevice);

			// SceneSize must be set before this call, because it is copied into the octree only
			// here.
			octTree.SceneSize = sceneSize;
            this.components = components;
			foreach (IComponentBase component in this.components) 
			{
				// Each component receives this scene before its LoadContent runs, and the octree
				// is filled only after every component has loaded.
				IGraphicsComponent graphicsComponent = (IGraphicsComponent)component;
				graphicsComponent.GraphicsScene = this;	
				graphicsComponent.LoadContent();
			}
			octTree.LoadComponents(components);

			deferredRenderer.LoadContent(content);
            customRenderer.LoadContent(content);
			waterRenderer.LoadContent(content);

			octTreeComponents = new List<OctTreeComponent>(this.components.Count);
			octTreeComponentsReflect = new List<OctTreeComponent>(this.components.Count);
		}

		public virtual void Update(GameTime gameTime)
		{
			// Both visible lists are passed by reference, so the octree refills them in place each
			// frame.
			octTree.Draw(view, projection, ref octTreeComponents);
			octTree.Draw(view, projection, ref octTreeComponentsReflect);
		}

		public virtual void Draw(GameTime gameTime)
		{
			game.GraphicsDevice.Clear(Color.CornflowerBlue);

			// The water pre-pass comes first. It sets this frame's fog, renders the map that water
			// components sample, and resets the render target to the back buffer.
			waterRenderer.Prepare(gameTime);

			// The deferred pass must precede the custom pass, which reads the deferred renderer's
			// DepthRT as its depth map.
			deferredRenderer.Draw(gameTime, octTreeComponents);
            customRenderer.Draw(gameTime, octTreeComponents, deferredRenderer.DepthRT);
			
			// Displaying position and direction of camera
			spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
			{
				// Position is drawn at (3,20) and direction at (3,40), inside a batch begun with
				// SaveState so the device render states are restored at End.
				spriteBatch.DrawString(font, camera.Position.ToString(), new Vector2(3, 20), Color.White);
				spriteBatch.DrawString(font, camera.Direction.ToString(), new Vector2(3, 40), Color.White);
			}
			spriteBatch.End();

		}
		#endregion
	}
}
