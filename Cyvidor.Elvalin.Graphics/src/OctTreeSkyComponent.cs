/*
 * Sky mesh component that keeps the sky centred on the viewer. It is marked static at
 * construction, and each Render call rebuilds its effect's world matrix before handing drawing to
 * the base mesh component. Update and Draw add nothing to the base behaviour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// OctTreeModelMeshComponent which represents sky.
	/// </summary>
	public class OctTreeSkyComponent : OctTreeModelMeshComponent
    {
		#region Fields

		private Texture2D texture;

		#endregion

		#region Properties

		/// <summary>
		/// Texture for radial gradient.
		/// </summary>
		public Texture2D Texture
		{
			get { return texture; }
			set { texture = value; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Only constructor. 
		/// </summary>
		/// <param name="mesh">Contains object data.</param>
        public OctTreeSkyComponent(ModelMesh mesh)
            : base(mesh)
        {
			isStatic = true;
        }

		#endregion

		#region OctTreeComponent Members

		/// <summary>
		/// Updates the state of this OctTreeModelMeshComponent
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// Draws OctTreeModelMeshComponent and all containing objects on the screen. 
		/// </summary>        
		public override void Draw()
		{
			base.Draw();
		}

		#endregion
  
		#region IGraphicsComponent Members

		/// <summary>
		/// Renders this OctTreeModelMeshComponent
		/// </summary>
		/// <param name="graphicsDevice">Represents graphics adapter.</param>
		/// <param name="gameTime">Elapsed time from previous frame.</param>
		public override void Render(GraphicsDevice graphicsDevice, GameTime gameTime)
		{
			((RenderSky)customEffects[0]).World = transform * Matrix.CreateTranslation(graphicsScene.CameraPosition);
			
			// The world matrix set just above applies the mesh transform first and then translates
			// by the scene camera position, so the sky moves with the camera; during a reflection
			// pass that position is the mirrored eye.
			base.Render(graphicsDevice, gameTime);
		}

		#endregion
	}
}
