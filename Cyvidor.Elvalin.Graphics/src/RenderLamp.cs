/*
 * Effect wrapper for drawing lamp markers. The world matrix and colour are cached in fields, and
 * each setter pushes the new value straight into the effect's World or color parameter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// Effect used to draw lamps in city scene. This is used for debuging purposes.
	/// </summary>
	public class RenderLamp : EffectBase
    {
		#region Fields

		Matrix world;		// World matrix
		Vector4 color;		// Color used to represent lamps in the scene

		#endregion

		#region Properties

		/// <summary>
		/// World matrix
		/// </summary>
		public Matrix World
		{
			get { return world; }
			set
			{
				world = value;
				// The getters return the cached field rather than reading the effect, so values
				// must be set through these properties to stay in step with it.
				effect.Parameters["World"].SetValue(world);
			}
		}

		/// <summary>
		/// Color used to represent lamps in the scene
		/// </summary>
		public Vector4 Color
		{
			get { return color; }
			set 
			{ 
				color = value;
				effect.Parameters["color"].SetValue(color);
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Loads all the necessary contents such as effect. 
		/// </summary>
		/// <param name="content">Contains necessary contents.</param>
        public virtual void LoadContent(ContentManager content)
        {
		}

		#endregion
    }
}
