/*
 * Base light holding an RGB colour and a scalar intensity, with overridable Initialize and Update
 * hooks that do nothing here.
 */
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// Base class for all types of lights.
	/// </summary>
    public class Light
    {
		#region Fields

		/// <summary>
		/// Colour is stored as a Vector3, so lights carry no alpha channel.
		/// </summary>
		protected Vector3 color;
		protected float intensity;

		#endregion

		#region Properties

		/// <summary>
		/// is light color
		/// </summary>
		public Vector3 Color 
		{
			get { return color; }
			set { color = value; }
		}

		/// <summary>
		/// is light intensity
		/// </summary>
		public float Intensity 
		{
			get { return intensity; }
			set { intensity = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Default Light constructor
		/// </summary>
		public Light()
		{
			// The default is white, (1,1,1), at intensity 1; the colour-only constructor also
			// fixes intensity at 1.
			color = new Vector3(1);
			intensity = 1;
		}

		/// <summary>
		/// Light constructor which sets color.
		/// </summary>
		public Light(Vector3 color)
		{
			this.color = color;
			intensity = 1;
		}

		/// <summary>
		/// Light constructor which sets color and intensity.
		/// </summary>
		public Light(Vector3 color, float intensity)
		{
			// No range check is made; colour and intensity are stored exactly as given.
			this.color = color;
			this.intensity = intensity;
		}

		#endregion

		#region Public methodes

		/// <summary>
		/// Initializes all the Light parameters.
		/// </summary>
		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Updates the state of the light.
		/// </summary>
		public virtual void Update(GameTime gameTime)
		{
			
		}

		#endregion
	}
}
