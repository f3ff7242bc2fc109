/*
 * Lamp mesh component. Its Render sets the lamp effect's world matrix to the component's own
 * transform before delegating to the base mesh rendering, and Update and Draw only forward to the
 * base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// OctTreeModelMeshComponent which represents lamp.
	/// </summary>
	public class OctTreeLampComponent : OctTreeModelMeshComponent
    {
		#region Constructor

		/// <summary>
		/// Only constructor. 
		/// </summary>
		/// <param name="mesh">Contains object data.</param>
		public OctTreeLampComponent(ModelMesh mesh)
            : base(mesh)
        {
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
			((RenderLamp)customEffects[0]).World = transform;
			
			// Unlike the sky, no camera translation is added, so lamps stay fixed in world space.
			// The cast above throws if the first custom effect is not a RenderLamp.
			base.Render(graphicsDevice, gameTime);
		}

		#endregion
	}
}
