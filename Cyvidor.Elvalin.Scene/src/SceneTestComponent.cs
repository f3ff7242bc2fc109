/*
 * Presents a TestLandscape as a single octree render item. LoadContent loads the G-buffer effect
 * and has the landscape build its graphics content. GetOctTreeComponents returns one
 * OctTreeTestComponent that carries the landscape and a RenderGBuffer with no specular.
 */
using System.Collections.Generic;
using Cyvidor.Elvalin.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Physics;
using Cyvidor.Elvalin.Gameplay;
using Cyvidor.Elvalin.LandscapeClasses;

namespace Cyvidor.Elvalin.Scene
{
    public class SceneTestComponent : SceneComponent
    {
        protected string resourceName;
        protected Effect effect;

        public string ResourceName
        {
            get { return resourceName; }
            set { resourceName = value; }
        }

        /// <summary>
        /// Created along with the component; its graphics content is built only in LoadContent.
        /// </summary>
        private TestLandscape landscape = new TestLandscape();

        public SceneTestComponent(Scene scene) : base(scene)
        {
            Transform = Matrix.CreateTranslation(0, 0, 0);
        }
        public override void LoadContent()
        {
            effect = Scene.GetResource<Effect>(@"DeferredRender\RenderGBuffer");
            landscape.LoadGraphicsContent(Scene.Game.GraphicsDevice);
            base.LoadContent();
        }

        public override List<IComponentBase> GetOctTreeComponents()
        {
            List<IComponentBase> result = new List<IComponentBase>();
            
            OctTreeTestComponent otcomponent = new OctTreeTestComponent();
            RenderGBuffer fx = new RenderGBuffer();
            // Null until LoadContent has run.
            fx.Effect = effect;
            // Zero intensity and power render the landscape without specular highlights.
            fx.SpecularIntensity = 0;
            fx.SpecularPower = 0;
           
            otcomponent.CustomEffects = new RenderGBuffer[] { fx };
            // Uses identity rather than this component's Transform, so changing Transform does not
            // move the landscape.
            otcomponent.Transform = Matrix.Identity;
            otcomponent.TestLandscape = landscape;

                
            result.Add(otcomponent);
            

            return result;
        }
    }
}
