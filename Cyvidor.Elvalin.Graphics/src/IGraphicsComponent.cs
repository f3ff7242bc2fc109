/*
 * Declares what a renderable component exposes: a settable transform and owning scene, read-only
 * custom-effect data, and methods to load content and to draw.
 */
#region Using Statements
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;
#endregion

namespace Cyvidor.Elvalin.Graphics
{
    /// <summary>
    /// Contains functionality for the Rendering Pipeline
    /// </summary>
    public interface IGraphicsComponent : IComponentBase
    {
        Microsoft.Xna.Framework.Matrix Transform { get; set; }
        bool IsCustom { get; }
        EffectBase[] CustomEffects { get; }
        GraphicsScene GraphicsScene { get; set; }

        void LoadContent();
        /// <summary>
        /// The caller supplies the device and frame timing on each call.
        /// </summary>
        void Render(GraphicsDevice graphicsDevice, Microsoft.Xna.Framework.GameTime gameTime);
    }
}
