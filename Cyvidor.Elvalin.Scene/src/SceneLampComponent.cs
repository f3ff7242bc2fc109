/*
 * Lamp object that loads a fixed lamp model and effect. GetOctTreeComponents emits one
 * OctTreeLampComponent per mesh, each with its own RenderLamp holding the single shared lamp
 * effect.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Graphics;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.Scene
{
    public class SceneLampComponent : SceneModelComponent
    {
        public SceneLampComponent(Scene scene)
            : base(scene)
        {
        }

        public override void LoadContent()
        {
            // Does not call base.LoadContent, so ResourceName and the G-buffer effect are not
            // loaded.
            model = Scene.GetResource<Model>(@"System\lampObj");
            effect = Scene.GetResource<Effect>(@"System\lampObjFx");
        }

        public override List<IComponentBase> GetOctTreeComponents()
        {
            // Requires LoadContent to have run first; otherwise Model is null.
            Matrix[] modelMatrices = new Matrix[Model.Bones.Count];
            Model.CopyAbsoluteBoneTransformsTo(modelMatrices);
            List<IComponentBase> result = new List<IComponentBase>();
            
            foreach(ModelMesh mesh in Model.Meshes)
            {
                OctTreeLampComponent otcomponent = new OctTreeLampComponent(mesh);
                RenderLamp fx = new RenderLamp();
                // The same effect instance goes to every mesh; unlike SceneModelComponent, nothing
                // is cloned.
                fx.Effect = effect;
                
                otcomponent.CustomEffects = new RenderLamp[] { fx };
                // The bone's absolute transform places the mesh within the model, then Transform
                // places the model in the world.
                otcomponent.Transform = modelMatrices[mesh.ParentBone.Index] * this.Transform;

                
                result.Add(otcomponent);
            }

            return result;
        }
    }
}
