/*
 * Renders a frame by deferred shading. Draw binds three render targets as a G-buffer (color,
 * normals and 32-bit float depth), clears them with a full-screen quad, lets each drawn non-custom
 * component render into them, then puts back the targets that were bound before. DrawLights then
 * adds every OmniLight into lightRT by drawing a scaled sphere per light, merges color and light
 * into finalRT, and runs a fog post-process pass into the target that was bound when lighting
 * began. LoadContent must run before Draw, because all targets, effects and the sphere model are
 * created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Cyvidor.Elvalin.OctTreeClasses;
using Cyvidor.Elvalin.LandscapeClasses;

namespace Cyvidor.Elvalin.Graphics
    {
    public class DeferredRenderer
        {
        /// <summary>
        /// Draws the full-screen quads used by the clear, directional light, combine and
        /// post-process passes.
        /// </summary>
        QuadRenderer quadRenderer;
        RenderTarget2D colorRT;
        RenderTarget2D normalRT;
        RenderTarget2D depthRT;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Half a pixel in texture coordinates, passed to every screen-space shader; for a 1280x720
        /// back buffer it is (0.000390625, 0.000694).
        /// </summary>
        Vector2 halfPixel;
        /// <summary>
        /// lightRT holds the summed light of all point lights; finalRT holds the lit scene before
        /// post-processing.
        /// </summary>
        RenderTarget2D lightRT;
        RenderTarget2D finalRT;
        Effect clearBufferEffect;
        Effect directionalLightEffect;
        Effect finalCombineEffect;
        Effect postProcessEffect;
        Effect pointLightEffect;
        Model sphereModel;

        Game game;
        GraphicsScene graphicsScene;
        /// <summary>
        /// Null until LoadContent has created the targets.
        /// </summary>
        public RenderTarget2D DepthRT
        {
            get { return depthRT; }
        }

        /// <summary>
        /// The QuadRenderer is created here, but its content is only loaded in LoadContent.
        /// </summary>
        public DeferredRenderer(GraphicsScene graphicsScene )
            {
            this.graphicsScene = graphicsScene;
            game = graphicsScene.Game;
            quadRenderer = new QuadRenderer(game);
            }
        public virtual void LoadContent(ContentManager content)
            {
            // Half of one pixel's width and height in the 0..1 texture range of the back buffer.
            this.halfPixel.X = 0.5f / game.GraphicsDevice.PresentationParameters.BackBufferWidth;
            this.halfPixel.Y = 0.5f / game.GraphicsDevice.PresentationParameters.BackBufferHeight;

            // Every target is sized to the back buffer as it is at load time; a later change of
            // back buffer size leaves these sizes as they were until LoadContent runs again.
            int width = game.GraphicsDevice.PresentationParameters.BackBufferWidth;
            int hight = game.GraphicsDevice.PresentationParameters.BackBufferHeight;
            this.colorRT = new RenderTarget2D(game.GraphicsDevice, width, hight, 1, SurfaceFormat.Color);
            this.normalRT = new RenderTarget2D(game.GraphicsDevice, width, hight, 1, SurfaceFormat.Color);
            // Depth uses a single-channel float format so it keeps more precision than the 8-bit
            // channels of the color and normal targets.
            this.depthRT = new RenderTarget2D(game.GraphicsDevice, width, hight, 1, SurfaceFormat.Single);

            this.lightRT = new RenderTarget2D(game.GraphicsDevice, width, hight, 1, SurfaceFormat.Color);
            this.finalRT = new RenderTarget2D(game.GraphicsDevice, width, hight, 1, SurfaceFormat.Color);

            quadRenderer.LoadContent();
            this.spriteBatch = new SpriteBatch(game.GraphicsDevice);
            // Effects and the sphere model come from the DeferredRender asset folder; a missing
            // asset makes Load throw.
            this.clearBufferEffect = content.Load<Effect>("DeferredRender\\ClearGBuffer");
            this.directionalLightEffect = content.Load<Effect>("DeferredRender\\DirectionalLight");
            this.finalCombineEffect = content.Load<Effect>("DeferredRender\\CombineFinal");
            this.postProcessEffect = content.Load<Effect>("DeferredRender\\PostProcess");
            this.pointLightEffect = content.Load<Effect>("DeferredRender\\PointLight");
            this.sphereModel = content.Load<Model>("DeferredRender\\sphere");
            }
        /// <summary>
        /// Fills the G-buffer from the given components and then lights, combines and
        /// post-processes it; the order of the calls below matters.
        /// </summary>
        public virtual void Draw(GameTime gameTime, List<OctTreeComponent> components)
            {
            // SetGBuffer runs first so the clear pass writes into all three G-buffer targets, not
            // into whatever target was bound before.
            SetGBuffer();
            ClearGBuffer();
            // Opaque geometry pass: depth testing on, counter-clockwise faces culled, no blending.
            game.GraphicsDevice.RenderState.DepthBufferEnable = true;
            game.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            game.GraphicsDevice.RenderState.AlphaBlendEnable = false;

            foreach (OctTreeComponent component in components)
                {
                // Components with IsDrawed false are skipped; every drawn component must implement
                // IGraphicsComponent, otherwise the cast throws InvalidCastException.
                if (component.IsDrawed)
                    {
                    IGraphicsComponent iComponent = (IGraphicsComponent)component;
                    // Components whose IsCustom is true are not rendered in this pass at all; for
                    // the others every custom effect must be a RenderGBuffer, or the casts below
                    // throw.
                    if (!iComponent.IsCustom)
                        {
                        foreach (EffectBase effect in iComponent.CustomEffects)
                            {
                            ((RenderGBuffer)effect).World = iComponent.Transform;
                            ((RenderGBuffer)effect).View = graphicsScene.View;
                            ((RenderGBuffer)effect).Projection = graphicsScene.Projection;
                            ((RenderGBuffer)effect).FogColor = graphicsScene.FogColor;
                            ((RenderGBuffer)effect).FogDensity = graphicsScene.FogDensity;
                            }
                        // The component draws itself with the matrices and fog values just set on
                        // its effects.
                        iComponent.Render(game.GraphicsDevice, gameTime);
                        }
                    }
                }
            // Unbinding the G-buffer here lets DrawLights read the three targets as textures.
            ResolveGBuffer();
            DrawLights(gameTime);
            }
        /// <summary>
        /// The targets bound before SetGBuffer; ResolveGBuffer puts them back, so the two calls
        /// must be made as a pair.
        /// </summary>
        RenderTarget2D old0RT;
        RenderTarget2D old1RT;
        RenderTarget2D old2RT;
        /// <summary>
        /// Saves render target slots 0 to 2 and binds color, normal and depth to them, so one pass
        /// writes all three.
        /// </summary>
        private void SetGBuffer()
            {
            old0RT = game.GraphicsDevice.GetRenderTarget(0) as RenderTarget2D;
            old1RT = game.GraphicsDevice.GetRenderTarget(1) as RenderTarget2D;
            old2RT = game.GraphicsDevice.GetRenderTarget(2) as RenderTarget2D;
            game.GraphicsDevice.SetRenderTarget(0, colorRT);
            game.GraphicsDevice.SetRenderTarget(1, normalRT);
            game.GraphicsDevice.SetRenderTarget(2, depthRT);
            }
        /// <summary>
        /// In XNA 3.x, replacing a bound render target resolves it, so GetTexture afterwards
        /// returns what was drawn into it.
        /// </summary>
        private void ResolveGBuffer()
            {
            game.GraphicsDevice.SetRenderTarget(0, old0RT);
            game.GraphicsDevice.SetRenderTarget(1, old1RT);
            game.GraphicsDevice.SetRenderTarget(2, old2RT);
            }
        /// <summary>
        /// Runs the clear effect over a quad from -1 to 1 on both axes, writing the start values of
        /// all three bound targets.
        /// </summary>
        private void ClearGBuffer()
            {
            this.clearBufferEffect.Begin();
            this.clearBufferEffect.Techniques[0].Passes[0].Begin();

            this.quadRenderer.Render(Vector2.One * -1, Vector2.One);

            this.clearBufferEffect.Techniques[0].Passes[0].End();
            this.clearBufferEffect.End();
            }
        /// <summary>
        /// Lights every pixel with one full-screen pass; the inverted view-projection matrix maps a
        /// screen position and its stored depth back to world space.
        /// </summary>
        private void DrawDirectionalLight(Vector3 lightDirection, Color color)
            {
            this.directionalLightEffect.Parameters["colorMap"].SetValue(this.colorRT.GetTexture());
            this.directionalLightEffect.Parameters["normalMap"].SetValue(this.normalRT.GetTexture());
            this.directionalLightEffect.Parameters["depthMap"].SetValue(this.depthRT.GetTexture());
            this.directionalLightEffect.Parameters["lightDirection"].SetValue(lightDirection);
            this.directionalLightEffect.Parameters["Color"].SetValue(color.ToVector3());
            this.directionalLightEffect.Parameters["cameraPosition"].SetValue(graphicsScene.CameraPosition);
            this.directionalLightEffect.Parameters["InvertViewProjection"].SetValue(Matrix.Invert(graphicsScene.View * graphicsScene.Projection));
            this.directionalLightEffect.Parameters["halfPixel"].SetValue(this.halfPixel);

            this.directionalLightEffect.Begin();
            this.directionalLightEffect.Techniques[0].Passes[0].Begin();

            this.quadRenderer.Render(Vector2.One * -1, Vector2.One);

            this.directionalLightEffect.Techniques[0].Passes[0].End();
            this.directionalLightEffect.End();
            }
        /// <summary>
        /// Builds the light map, combines it with the color target, then writes the post-processed
        /// result to the target that was bound on entry. Depth testing stays off and blending off
        /// when it returns.
        /// </summary>
        private void DrawLights(GameTime gameTime)
            {
            // prepare for rendering the light map
            RenderTarget2D oldRT = game.GraphicsDevice.GetRenderTarget(0) as RenderTarget2D;
            // Cleared to transparent black so the additive sum starts from zero.
            game.GraphicsDevice.SetRenderTarget(0, lightRT);
            game.GraphicsDevice.Clear(Color.TransparentBlack);

            // set the Blend State to Additive for the lights
            game.GraphicsDevice.RenderState.AlphaBlendEnable = true;
            // One/One addition: two lights giving (0.5, 0, 0) and (0.3, 0, 0) at one pixel leave
            // (0.8, 0, 0) there.
            game.GraphicsDevice.RenderState.AlphaBlendOperation = BlendFunction.Add;
            game.GraphicsDevice.RenderState.SourceBlend = Blend.One;
            game.GraphicsDevice.RenderState.DestinationBlend = Blend.One;
            game.GraphicsDevice.RenderState.SeparateAlphaBlendEnabled = false;

            // turn off the depth buffer
            game.GraphicsDevice.RenderState.DepthBufferEnable = false;

            // go through each light
            foreach (Light light in graphicsScene.Lights)
                {
                // Only OmniLight instances are drawn here; other Light types have no effect on the
                // light map.
                if (light is OmniLight)
                    {
                    this.DrawPointLight(light as OmniLight);
                    }
                }

            // reset the blend state to default
            game.GraphicsDevice.RenderState.AlphaBlendEnable = false;

            // change the render target and set the final combine
            game.GraphicsDevice.SetRenderTarget(0, finalRT);

            // Blending is off by now, so this pass overwrites finalRT with color merged with
            // light.
            this.finalCombineEffect.Parameters["colorMap"].SetValue(this.colorRT.GetTexture());
            this.finalCombineEffect.Parameters["lightMap"].SetValue(this.lightRT.GetTexture());
            this.finalCombineEffect.Parameters["halfPixel"].SetValue(this.halfPixel);

            this.finalCombineEffect.Begin();
            this.finalCombineEffect.Techniques[0].Passes[0].Begin();

            this.quadRenderer.Render(Vector2.One * -1, Vector2.One);

            this.finalCombineEffect.Techniques[0].Passes[0].End();
            this.finalCombineEffect.End();


            // Returns to the target saved at the start; the post-process pass draws into it.
            game.GraphicsDevice.SetRenderTarget(0, oldRT);
            this.postProcessEffect.Parameters["finalMap"].SetValue(this.finalRT.GetTexture());
            this.postProcessEffect.Parameters["normalMap"].SetValue(this.normalRT.GetTexture());
            this.postProcessEffect.Parameters["depthMap"].SetValue(this.depthRT.GetTexture());
            this.postProcessEffect.Parameters["halfPixel"].SetValue(this.halfPixel);

            this.postProcessEffect.Parameters["fogColor"].SetValue(graphicsScene.FogColor);
            this.postProcessEffect.Parameters["fogDensity"].SetValue(graphicsScene.FogDensity);
            this.postProcessEffect.Parameters["cameraPosition"].SetValue(graphicsScene.CameraPosition);
            // Lets the post-process shader turn depth back into world positions for the fog,
            // measured against cameraPosition.
            this.postProcessEffect.Parameters["InvertViewProjection"].SetValue(Matrix.Invert(graphicsScene.View * graphicsScene.Projection));


            this.postProcessEffect.Begin();
            this.postProcessEffect.Techniques[0].Passes[0].Begin();

            this.quadRenderer.Render(Vector2.One * -1, Vector2.One);

            this.postProcessEffect.Techniques[0].Passes[0].End();
            this.postProcessEffect.End();
            }
        /// <summary>
        /// Shades the pixels covered by a sphere scaled to the light's radius, reading the G-buffer
        /// through the point light effect.
        /// </summary>
        private void DrawPointLight(OmniLight light)
            {
            pointLightEffect.Parameters["colorMap"].SetValue(colorRT.GetTexture());
            pointLightEffect.Parameters["normalMap"].SetValue(normalRT.GetTexture());
            pointLightEffect.Parameters["depthMap"].SetValue(depthRT.GetTexture());

            // Scale first, then translate: a light with radius 5 at (10, 0, 0) scales the sphere
            // model by 5 and moves its origin to (10, 0, 0).
            Matrix world = Matrix.CreateScale(light.Radius) *
                                Matrix.CreateTranslation(light.Position);

            pointLightEffect.Parameters["World"].SetValue(world);
            pointLightEffect.Parameters["View"].SetValue(graphicsScene.View);
            pointLightEffect.Parameters["Projection"].SetValue(graphicsScene.Projection);

            pointLightEffect.Parameters["lightPosition"].SetValue(light.Position);
            pointLightEffect.Parameters["Color"].SetValue(light.Color);
            pointLightEffect.Parameters["lightRadius"].SetValue(light.Radius);
            pointLightEffect.Parameters["lightIntensity"].SetValue(light.Intensity);

            pointLightEffect.Parameters["cameraPosition"].SetValue(graphicsScene.CameraPosition);
            pointLightEffect.Parameters["InvertViewProjection"].SetValue(Matrix.Invert(graphicsScene.View * graphicsScene.Projection));
            pointLightEffect.Parameters["halfPixel"].SetValue(halfPixel);

            // With the camera inside the sphere, its near faces lie behind the camera, so the
            // inner faces are drawn instead. Example: camera at the origin, light at (3, 0, 0)
            // with radius 5 gives distance 3 < 5, so clockwise faces are culled.
            float cameraToCenter = Vector3.Distance(graphicsScene.CameraPosition, light.Position);
            if (cameraToCenter < light.Radius)
                {
                game.GraphicsDevice.RenderState.CullMode = CullMode.CullClockwiseFace;
                }
            else
                {
                game.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                }

            pointLightEffect.Begin();
            pointLightEffect.Techniques[0].Passes[0].Begin();

            // Mesh parts are drawn straight through the device, so the model's own effects are
            // bypassed and the active point light pass shades them.
            foreach (ModelMesh mesh in sphereModel.Meshes)
                {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    {
                    game.GraphicsDevice.VertexDeclaration = meshPart.VertexDeclaration;
                    game.GraphicsDevice.Vertices[0].SetSource(mesh.VertexBuffer, meshPart.StreamOffset, meshPart.VertexStride);
                    game.GraphicsDevice.Indices = mesh.IndexBuffer;
                    game.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, meshPart.BaseVertex, 0,
                        meshPart.NumVertices, meshPart.StartIndex, meshPart.PrimitiveCount);
                    }
                }

            pointLightEffect.Techniques[0].Passes[0].End();
            pointLightEffect.End();
            // Puts culling back to counter-clockwise so the next light and later drawing start
            // from the default state.
            game.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            }
        }
    }
