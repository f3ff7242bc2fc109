/*
 * Positioned light that adds a world position and a specular on/off flag to the base colour and
 * intensity; Initialize and Update are empty overrides.
 */
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// Represents diffuse light. 
	/// </summary>
	public class DiffuseLight : Light
    {
		#region Fields

		protected Vector3 position;
		/// <summary>
		/// Defaults to false, so specular lighting is off unless a caller sets it.
		/// </summary>
		protected bool specularEnable;

		#endregion

		#region Properties

		/// <summary>
		/// is light position in the scene
		/// </summary>
		public Vector3 Position
		{
			get { return position; }
			set { position = value; }
		}

		/// <summary>
		/// Light doesn't apply specular lighting if this flag is not set.
		/// </summary>
		public bool SpecularEnable 
		{
			get { return specularEnable; }
			set { specularEnable = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// DiffuseLight default constructor.
		/// </summary>
		public DiffuseLight()
			: base()
		{
			position = new Vector3(0);
		}

		/// <summary>
		/// DiffuseLight constructor which sets position, color and intensity.
		/// </summary>
		public DiffuseLight(Vector3 position, Vector4 color, float intensity)
			: base(new Vector3(color.X, color.Y, color.Z), intensity)
		{
			// The Vector4 colour's W component is dropped before the base constructor is called.
			// For example, (1, 0.5, 0, 0.3) is stored as (1, 0.5, 0).
			this.position = position;
		}

		#endregion

		#region public methods

		/// <summary>
		/// Initializes all the DiffuseLight parameters.
		/// </summary>
		public override void Initialize() { }

		/// <summary>
		/// Not used for now.
		/// </summary>
		public override void Update(GameTime gameTime) { }

		#endregion
	}
}
