/*
 * Renders the off-screen textures that water surfaces sample, and sets the scene fog for the
 * frame. Prepare runs once per frame before the main pass. It resets fog to clear-air values and
 * checks every drawn water component against the camera, switching to underwater fog when the
 * camera is inside one. It then fills a refraction map if the camera is under water, or a
 * reflection map if it is above. Both passes reuse the scene's DeferredRenderer and
 * CustomRenderer, drawing into a private 256 by 256 target under a user clip plane. They
 * temporarily change shared scene state (fog, view, camera position) and restore it before
 * returning.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Cyvidor.Elvalin.OctTreeClasses;


namespace Cyvidor.Elvalin.Graphics
{
    public class WaterRenderer
    {
		#region Fields

		QuadRenderer quadRenderer;
		Microsoft.Xna.Framework.Game game;
		GraphicsScene graphicsScene;
        DeferredRenderer deferredRenderer;
        CustomRenderer customRenderer;

		/// <summary>
		/// Both targets have a fixed size, independent of the back buffer, and are shared by every
		/// water component this renderer prepares.
		/// </summary>
		RenderTarget2D refractionRT, reflectionRT;
		Texture2D waterBumpMap;

		#endregion

		#region Constructors

		public WaterRenderer(GraphicsScene graphicsScene, DeferredRenderer deferredRenderer, CustomRenderer customRenderer)
		{
			this.graphicsScene = graphicsScene;
			this.game = graphicsScene.Game;
			this.deferredRenderer = deferredRenderer;
			this.customRenderer = customRenderer;

			quadRenderer = new QuadRenderer(game);
			refractionRT = new RenderTarget2D(game.GraphicsDevice, 256, 256, 1, SurfaceFormat.Color);
			reflectionRT = new RenderTarget2D(game.GraphicsDevice, 256, 256, 1, SurfaceFormat.Color);
		}

		#endregion

		#region Public methods

		public virtual void LoadContent(ContentManager content)
		{
			quadRenderer.LoadContent();
			waterBumpMap = content.Load<Texture2D>("Water\\waterbump");
		}

		public virtual void Draw(GameTime gameTime)
		{
		}

		public virtual void Prepare(GameTime time)
		{
			// Clear-air fog is reset at the start of every call, so underwater fog never carries
			// over from the previous frame. With several water components, any one containing the
			// camera leaves the underwater values set.
			graphicsScene.FogColor = new Vector4(1f, 1f, 1f, 1f);
			graphicsScene.FogDensity = 0.001f;

			foreach (OctTreeComponent component in graphicsScene.Components)
			{
				if (component.IsDrawed)
				{
					OctTreeWaterComponent waterComponent = component as OctTreeWaterComponent;
					if (waterComponent != null)
					{
						bool cameraUnderWater = isCameraUnderWater(waterComponent);
						waterComponent.CameraUnderWater = cameraUnderWater;
						if (cameraUnderWater)
						{
							graphicsScene.FogColor = new Vector4(0.3f, 0.3f, 0.5f, 1f);
							graphicsScene.FogDensity = 0.05f;
						}

						if (waterComponent.DrawSurface)
						{
							waterComponent.WaterBumpMap = waterBumpMap;

							bool drawSurface = waterComponent.DrawSurface;
							// The surface flag is switched off while this component's own map is
							// drawn and is then restored to its saved value.
							waterComponent.DrawSurface = false;
						
							// Only one map is refreshed per call: refraction when the camera is
							// inside a water volume, reflection otherwise.
							if (cameraUnderWater)
							{
								DrawRefractionMap(time, waterComponent);
							}
							else
							{
								DrawReflectionMap(time, waterComponent);
							}

							waterComponent.DrawSurface = drawSurface;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true as soon as the camera position falls within any of the component's boxes; a
		/// component with no volumes always yields false.
		/// </summary>
		private bool isCameraUnderWater(OctTreeWaterComponent component)
		{
			foreach (BoundingBox volume in component.Volumes)
			{
				ContainmentType containmentType = volume.Contains(graphicsScene.Camera.Position);
				if (containmentType == ContainmentType.Contains || containmentType == ContainmentType.Intersects)
				{
					return true;
				}
			}
			return false;
		}

		public void DrawRefractionMap(GameTime time, OctTreeWaterComponent waterComponent)
		{
			Camera camera = graphicsScene.Camera;

			Vector4 waterPlane;
			if (camera.Position.Y < waterComponent.WaterHeight)
			{
				Vector3 up = new Vector3(0, 1, 0);
				up.Normalize();
				waterPlane = new Vector4(up, -waterComponent.WaterHeight);
			}
			else
			{
				Vector3 down = new Vector3(0, -1, 0);
				down.Normalize();
				waterPlane = new Vector4(down, waterComponent.WaterHeight);
			}

			// Planes transform by the inverse transpose of the point transform, so the world-space
			// plane is carried into clip space with the transposed inverse of view times
			// projection.
			Matrix viewProjectionMatrix = graphicsScene.View * graphicsScene.Projection;
			Matrix viewProjectionInverseMatrix = Matrix.Invert(viewProjectionMatrix);
			viewProjectionInverseMatrix = Matrix.Transpose(viewProjectionInverseMatrix);
			waterPlane = Vector4.Transform(waterPlane, viewProjectionInverseMatrix);
			Plane plane = new Plane(waterPlane);
			game.GraphicsDevice.ClipPlanes[0].Plane = plane;
			game.GraphicsDevice.ClipPlanes[0].IsEnabled = true;
			game.GraphicsDevice.SetRenderTarget(0, refractionRT);
			game.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

			// Fog is saved here and restored after drawing, because the renderers read FogColor
			// and FogDensity from the shared scene for every component.
			Vector4 fogColor = graphicsScene.FogColor;
			float fodDensity = graphicsScene.FogDensity;

			if (waterComponent.CameraUnderWater)
			{
				graphicsScene.FogColor = new Vector4(1f, 1f, 1f, 1f);
				graphicsScene.FogDensity = 0.001f;
			}
			else
			{
				graphicsScene.FogColor = new Vector4(0.3f, 0.3f, 0.5f, 1f);
				graphicsScene.FogDensity = 0.05f;
			}
			
			deferredRenderer.Draw(time, graphicsScene.OctTreeComponents);
            customRenderer.Draw(time, graphicsScene.OctTreeComponents, deferredRenderer.DepthRT);

			graphicsScene.FogColor = fogColor;
			graphicsScene.FogDensity = fodDensity;

			// Unsetting the target resolves it, so GetTexture is called only afterwards. The clip
			// plane is disabled last so the main pass is not clipped.
			game.GraphicsDevice.SetRenderTarget(0, null);
			waterComponent.RefractionMap = refractionRT.GetTexture();
			game.GraphicsDevice.ClipPlanes[0].IsEnabled = false;
		}

		public void DrawReflectionMap(GameTime time, OctTreeWaterComponent waterComponent)
		{
			Camera camera = graphicsScene.Camera;

			// The eye and its look-at point are mirrored across the plane y = WaterHeight with y'
			// = 2h - y. For a camera at y = 10 over water at h = 2, the reflected eye sits at y =
			// -6.
			Vector3 cameraPos = camera.Position;
			cameraPos.Y = -camera.Position.Y + waterComponent.WaterHeight * 2f;
			Vector3 cameraStarePos = camera.Position + camera.Direction;
			Vector3 cameraStarePosReflect = cameraStarePos;
			cameraStarePosReflect.Y = -cameraStarePos.Y + waterComponent.WaterHeight * 2f;
			// The first cross product gives a horizontal vector perpendicular to the view
			// direction. Crossing it with the mirrored view direction yields an up vector
			// perpendicular to the reflected line of sight.
			Vector3 cameraSide = Vector3.Cross(Vector3.Up, camera.Direction);
			Vector3 reflectionUp = Vector3.Cross(cameraSide, cameraStarePosReflect - cameraPos);
			Matrix reflectionView = Matrix.CreateLookAt(cameraPos, cameraStarePosReflect, reflectionUp);

			Vector3 waterNormal = new Vector3(0, 1, 0);
			waterNormal.Normalize();
			// With normal (0,1,0) and D = -WaterHeight the plane is y - h = 0, and the device
			// keeps the side where the plane equation is non-negative, so only geometry above the
			// surface reaches the reflection.
			Vector4 waterPlane = new Vector4(waterNormal, -waterComponent.WaterHeight);
			Matrix viewProjectionMatrix = reflectionView * graphicsScene.Projection;
			Matrix viewProjectionInverseMatrix = Matrix.Invert(viewProjectionMatrix);
			viewProjectionInverseMatrix = Matrix.Transpose(viewProjectionInverseMatrix);
			waterPlane = Vector4.Transform(waterPlane, viewProjectionInverseMatrix);
			Plane plane = new Plane(waterPlane);
			game.GraphicsDevice.ClipPlanes[0].Plane = plane;
			game.GraphicsDevice.ClipPlanes[0].IsEnabled = true;
			game.GraphicsDevice.SetRenderTarget(0, reflectionRT);
			game.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

			// View and camera position are swapped because the renderers and the sky read them
			// from the scene. CameraPosition writes through to the real Camera, so both values are
			// restored after drawing.
			Matrix oldView = graphicsScene.View;
			Vector3 oldCameraPos = graphicsScene.CameraPosition;
			graphicsScene.View = reflectionView;
			graphicsScene.CameraPosition = cameraPos;
			
			deferredRenderer.Draw(time, graphicsScene.OctTreeComponentsReflect);
            customRenderer.Draw(time, graphicsScene.OctTreeComponentsReflect, deferredRenderer.DepthRT);

			graphicsScene.View = oldView;
			graphicsScene.CameraPosition = oldCameraPos;
			game.GraphicsDevice.SetRenderTarget(0, null);

			waterComponent.ReflectionMap = reflectionRT.GetTexture();
			waterComponent.ReflectionView = reflectionView;
			game.GraphicsDevice.ClipPlanes[0].IsEnabled = false;
		}

		#endregion
	}
}
