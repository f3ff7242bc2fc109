/*
 * Draws the components that the lit deferred pass does not handle, then the sky, into the current
 * render target with alpha blending. Before each component renders itself, its first custom effect
 * is given the scene's view, projection and fog, the deferred depth texture and a half-pixel
 * offset. LoadContent must run first so that offset is computed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

using Cyvidor.Elvalin.OctTreeClasses;


namespace Cyvidor.Elvalin.Graphics
{
	/// <summary>
	/// This class handles rendering for all those components which are not affected by
	/// diffuse lights.
	/// </summary>
	public class CustomRenderer
    {
		#region Private Members

		Microsoft.Xna.Framework.Game game;
		GraphicsScene graphicsScene;

        // Half of a pixel in texture coordinates
        Vector2 halfPixel;

        #endregion

		#region Constructor

		/// <summary>
		/// Only constructor
		/// </summary>
		public CustomRenderer(GraphicsScene graphicsScene)
		{
			this.graphicsScene = graphicsScene;
			game = graphicsScene.Game;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Loads all the necessary contents such as effect and render targets.
		/// This is called for each CustomRenderer object.
		/// </summary>
		/// <param name="content">Contains necessarry contents.</param>
		public virtual void LoadContent(ContentManager content)
		{
            // Half a pixel in texture coordinates, taken from the back buffer size; at 1280 by 720
            // it is (0.000390625, 0.000694).
            halfPixel.X = 0.5f / game.GraphicsDevice.PresentationParameters.BackBufferWidth;
            halfPixel.Y = 0.5f / game.GraphicsDevice.PresentationParameters.BackBufferHeight;
		}

		/// <summary>
		/// Draw a scene
		/// </summary>
		/// <param name="gameTime">Elapsed time from previous frame.</param>
		/// <param name="components">Components to be drawed.</param>
        /// <param name="depthRT">position in eye space RenderTarget</param>
		public virtual void Draw(GameTime gameTime, List<OctTreeComponent> components, RenderTarget2D depthRT)
		{

			game.GraphicsDevice.RenderState.DepthBufferEnable = true;
			// Standard alpha blending: result = source * sourceAlpha + destination * (1 -
			// sourceAlpha).
			game.GraphicsDevice.RenderState.AlphaBlendEnable = true;
			game.GraphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
			game.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
			game.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;

			foreach (var component in components)
			{
				if (component.IsDrawed)
				{
					IGraphicsComponent customComponent = (IGraphicsComponent)component;
					// Only drawn components flagged IsCustom are rendered; the cast above throws
					// if a component is not an IGraphicsComponent.
					if (customComponent.IsCustom)
					{
                        DrawComponent(gameTime, depthRT, customComponent);
					}
				}
			}

			// The sky is drawn after the custom components with depth writes off, so it leaves no
			// depth values behind. Depth testing stays enabled from the start of the method.
			game.GraphicsDevice.RenderState.DepthBufferWriteEnable = false;
			foreach (OctTreeComponent component in graphicsScene.SkyComponents)
			{
				IGraphicsComponent skyComponent = (IGraphicsComponent)component;
                DrawComponent(gameTime, depthRT, skyComponent);
			}
			// Depth writes are turned back on and blending is disabled, so drawing after this
			// method is not blended.
			game.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
			game.GraphicsDevice.RenderState.AlphaBlendEnable = false;
		}

        private void DrawComponent(GameTime gameTime, RenderTarget2D depthRT, IGraphicsComponent graphicsComponent)
        {
            // Only the first custom effect of a component receives these values.
            graphicsComponent.CustomEffects[0].View = graphicsScene.View;
            graphicsComponent.CustomEffects[0].Projection = graphicsScene.Projection;
            graphicsComponent.CustomEffects[0].DepthMap = depthRT.GetTexture();
            graphicsComponent.CustomEffects[0].HalfPixel = halfPixel;
            graphicsComponent.CustomEffects[0].FogColor = graphicsScene.FogColor;
            graphicsComponent.CustomEffects[0].FogDensity = graphicsScene.FogDensity;
            graphicsComponent.Render(game.GraphicsDevice, gameTime);
        }
		#endregion
	}
}
