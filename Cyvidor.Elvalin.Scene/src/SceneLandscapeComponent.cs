/*
 * Builds a terrain from a heightmap and a weightmap texture and exposes it to the oct tree.
 * HeightmapName and WeightmapName must be set before LoadContent runs. LoadContent loads both
 * maps, the G-buffer landscape shader, and the grass and sand textures, then builds the landscape
 * geometry from the maps. GetOctTreeComponents then wraps each node under the landscape root in
 * its own component, and each of these components shares the same shader and textures.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Cyvidor.Elvalin.LandscapeClasses;
using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.Graphics;
using Cyvidor.Elvalin.OctTreeClasses;

namespace Cyvidor.Elvalin.Scene
{
    public class SceneLandscapeComponent : SceneComponent
    {
        private Texture2D heightmap = null;
        private string heightmapName;
        protected Effect effect = null;
        protected Texture2D texture = null;
        protected Texture2D textureSand = null;
        private Texture2D weightmap = null;
        protected string weightmapName;
        /// <summary>
        /// Created together with the component and exposed through Landscape, but it holds no
        /// geometry until LoadContent fills it from the maps.
        /// </summary>
        private Landscape landscape = new Landscape();

        public string HeightmapName
        {
            get { return heightmapName; }
            set { heightmapName = value; }
        }

        public Texture2D Heightmap
        {
            get { return heightmap; }
            set { heightmap = value; }
        }

        public string WeightmapName
        {
            get { return weightmapName; }
            set { weightmapName = value; }
        }

        public Landscape Landscape { get { return landscape; } }

        public SceneLandscapeComponent(Scene scene)
            : base(scene)
        { }

        public override void LoadContent()
        {
            heightmap = Scene.GetResource<Texture2D>(heightmapName);
            weightmap = Scene.GetResource<Texture2D>(weightmapName);
            effect = Scene.GetResource<Effect>("DeferredRender\\RenderGBufferLandscape");
            texture = Scene.GetResource<Texture2D>("System\\grass");
            textureSand = Scene.GetResource<Texture2D>("System\\sand");
            // This call comes after the fetches because it consumes the heightmap and weightmap
            // loaded just above.
            landscape.LoadGraphicsContent(heightmap, weightmap, Scene.Game.GraphicsDevice);
            base.LoadContent();
        }

        public override List<IComponentBase> GetOctTreeComponents()
        {
            var components = new List<IComponentBase>();
            // There is one component per node enumerated from the root, so an empty root gives an
            // empty list.
            foreach (LandscapePrimitiveNode eNode in landscape.Root)
            {
                OctTreeLandscapeNodeComponent eComponent = new OctTreeLandscapeNodeComponent(eNode);
                RenderGBufferLandscape eRenderObject = new RenderGBufferLandscape();
                eRenderObject.Effect = this.effect;
                eRenderObject.Texture = texture;
                eRenderObject.TextureSand = textureSand;
                // Setting both the specular intensity and the power to zero leaves the terrain
                // with no specular highlight.
                eRenderObject.SpecularIntensity = 0.0f;
                eRenderObject.SpecularPower = 0.0f;
                eComponent.CustomEffects = new RenderGBufferLandscape[] { eRenderObject };
                // Every node component reuses this component's transform and the same landscape
                // instance.
                eComponent.Transform = Transform;
                eComponent.Landscape = landscape;
                components.Add(eComponent);
            }
            return components;
        }
    }
}
