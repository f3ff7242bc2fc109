/*
 * G-buffer effect variant for skinned meshes, adding a matrix palette that is pushed into the
 * effect each time it is assigned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;


namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// Effect used in g-buffer generation but for animation scene.
	/// </summary>
	public class RenderGBufferAnimation : RenderGBuffer
    {
		#region Fields

		Matrix[] palette;	// Skinning transformation matrices($Global variable$)

		#endregion

		#region Properties

		/// <summary>
		/// Skinning transformation matrices
		/// </summary>
		public Matrix[] Palette
		{
			get { return palette; }
			set 
			{
				palette = value;
				// Assigning the palette uploads the whole array to the MatrixPalette parameter at
				// once, so the effect must already exist when the setter runs.
				effect.Parameters["MatrixPalette"].SetValue(palette);
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Loads all the necessary contents such as effect and transformation matrices.
		/// </summary>
		/// <param name="content">Contains necessary contents.</param>
        public override void LoadContent(ContentManager content)
        {
		}

		#endregion
    }
}
