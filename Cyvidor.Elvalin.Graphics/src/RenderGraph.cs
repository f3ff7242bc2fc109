/*
 * Effect wrapper with a world matrix and two colours, one for visible and one for hidden items.
 * Each setter caches its value and immediately pushes it into the effect parameter of the same
 * name: World, color or colorUnvisible.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// Effect used to draw lamps in city scene. This is used for debuging purposes.
	/// </summary>
	public class RenderGraph : EffectBase
    {
		#region Fields

		Matrix world;		// World matrix
		Vector4 color;		// Color used to represent lamps in the scene
		/// <summary>
		/// Sent to the effect's colorUnvisible parameter, kept separate from the color used for
		/// visible items.
		/// </summary>
		Vector4 colorUnvisible;		// Color used to represent lamps which are not visible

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
				effect.Parameters["World"].SetValue(world);
			}
		}

		/// <summary>
		/// Color of lamp which is visible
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

		/// <summary>
		/// Color of lamp which is not visible
		/// </summary>
		public Vector4 ColorUnvisible
		{
			get { return colorUnvisible; }
			set
			{
				colorUnvisible = value;
				// Parameters are looked up by name. A name the effect lacks makes the indexer
				// return null, so SetValue would throw.
				effect.Parameters["colorUnvisible"].SetValue(colorUnvisible);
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
