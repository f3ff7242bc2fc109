/*
 * Represents water as bounding-box volumes. Callers fill Volumes before LoadContent, which loads
 * the water G-buffer effect and passes the boxes to the Water instance to build its graphics.
 * GetOctTreeComponents returns one OctTreeWaterComponent covering every volume, placed with this
 * component's Transform.
 */
using System.Collections.Generic;
using Cyvidor.Elvalin.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Gameplay;

namespace Cyvidor.Elvalin.Scene
{
    public class SceneWaterComponent : SceneComponent
    {
        protected Effect effect;
        /// <summary>
        /// Filled by callers through Volumes before LoadContent, which hands this list to
        /// water.LoadGraphicsContent.
        /// </summary>
        protected List<BoundingBox> volumes = new List<BoundingBox>();
        protected Water water = new Water();

        protected bool drawSurface = true;


        /// <summary>
        /// The property has no setter, but the returned list can still be edited.
        /// </summary>
        public List<BoundingBox> Volumes
        {
            get { return volumes; }
        }
        public bool DrawSurface
        {
            get { return drawSurface; }
            set { drawSurface = value; }
        }

        public SceneWaterComponent(Scene scene) : base(scene)
        {
        }

        public override void LoadContent()
        {
            effect = Scene.GetResource<Effect>(@"DeferredRender\RenderGBufferWater");
            water.LoadGraphicsContent(volumes, Scene.Game.GraphicsDevice);
            base.LoadContent();
        }

        public override List<IComponentBase> GetOctTreeComponents()
        {
            List<IComponentBase> result = new List<IComponentBase>();
            OctTreeWaterComponent otcomponent = new OctTreeWaterComponent(volumes, water);
            // Copied when this method runs, so later changes to DrawSurface affect only items from
            // later calls.
            otcomponent.DrawSurface = drawSurface;
            RenderGBufferWater fx = new RenderGBufferWater();
            fx.Effect = effect;
            fx.SpecularIntensity = 0.5f;
            fx.SpecularPower = 1;
            otcomponent.CustomEffects = new RenderGBufferWater[] { fx };
            // Unlike the test landscape, this item follows the component's Transform.
            otcomponent.Transform = this.Transform;
            result.Add(otcomponent);

            return result;
        }
    }
}
