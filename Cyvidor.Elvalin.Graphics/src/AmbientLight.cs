using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// Represents ambient light. This can be used for regulating darkness while a time is passing.
	/// </summary>
	public class AmbientLight : Light
    {
		#region Constructors

		/// <summary>
		/// AmbientLight default constructor.
		/// </summary>
		public AmbientLight() { }

		/// <summary>
		/// AmbientLight constructor which sets intensity.
		/// </summary>
		public AmbientLight(Vector3 color, float intensity)
            : base(color, intensity) { }

		#endregion

		#region public methods

		/// <summary>
		/// Initializes all the AmbientLight parameters.
		/// </summary>
		public override void Initialize() { }

		/// <summary>
		/// Not used for now.
		/// </summary>
		public override void Update(GameTime gameTime) { }

		#endregion
	}
}
