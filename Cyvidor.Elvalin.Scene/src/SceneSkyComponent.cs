/*
 * Sky dome that loads a fixed model, the sky effect and a cloud texture. It emits one
 * OctTreeSkyComponent per mesh with a RenderSky that carries the shared effect and the texture.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Graphics;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.Scene
{
    public class SceneSkyComponent : SceneModelComponent
    {
        /// <summary>
        /// Loaded in LoadContent and handed to every RenderSky built by GetOctTreeComponents.
        /// </summary>
        private Texture2D texture;
        

        public SceneSkyComponent(Scene scene)
            : base(scene)
        {
        }

        public override void LoadContent()
        {
            // Does not call base.LoadContent, so ResourceName is not read.
            model = Scene.GetResource<Model>(@"SkyBox\dome");
            effect = Scene.GetResource<Effect>(@"SkyBox\Sky");
            texture = Scene.GetResource<Texture2D>(@"SkyBox\cloudMap");
        }

        public override List<IComponentBase> GetOctTreeComponents()
        {
            Matrix[] modelMatrices = new Matrix[Model.Bones.Count];
            Model.CopyAbsoluteBoneTransformsTo(modelMatrices);
            List<IComponentBase> result = new List<IComponentBase>();
            
            foreach(ModelMesh mesh in Model.Meshes)
            {
                OctTreeSkyComponent otcomponent = new OctTreeSkyComponent(mesh);
                RenderSky fx = new RenderSky();
                fx.Effect = effect;
                
                otcomponent.CustomEffects = new RenderSky[] { fx };
                otcomponent.Transform = modelMatrices[mesh.ParentBone.Index] * this.Transform;
                // Set after the array is built, which still takes effect because fx is the object
                // stored in it.
                fx.Texture = texture;
                result.Add(otcomponent);
            }

            return result;
        }
    }
}
