/*
 * Loads a model by ResourceName together with the deferred G-buffer effect, then splits the model
 * into one octree render item per mesh. For each mesh part it clones the effect and copies the
 * texture, specular intensity and specular power from the part's BasicEffect. Each part thus
 * carries its own material values. Set ResourceName, call LoadContent, then GetOctTreeComponents.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Gameplay;
using Cyvidor.Elvalin.Physics;
using StillDesign.PhysX;
using Cyvidor.Elvalin.Graphics;

namespace Cyvidor.Elvalin.Scene
{
    public class SceneModelComponent : SceneComponent
    {
        protected Model model;
        protected string resourceName;
        protected Effect effect;
        public string ResourceName
        {
            get { return resourceName; }
            set { resourceName = value; }
        }
        public Model Model
        {
            get { return model; }
            set { model = value; }
        }


        public SceneModelComponent(Scene scene)
            :base(scene)
        {
            // A zero translation, the same identity that the base constructor sets.
            Transform = Matrix.CreateTranslation(0, 0, 0);
        }
        public override void LoadContent()
        {
            model = Scene.GetResource<Model>(resourceName);
            effect = Scene.GetResource<Effect>(@"DeferredRender\RenderGBuffer");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
        }

        public override List<IComponentBase> GetOctTreeComponents()
        {
            // Holds absolute bone transforms, indexed by each mesh's ParentBone.Index.
            Matrix[] tempMatrices = new Matrix[Model.Bones.Count];
            Model.CopyAbsoluteBoneTransformsTo(tempMatrices);
            List<IComponentBase> result = new List<IComponentBase>();
            foreach (ModelMesh mesh in Model.Meshes)
            {
                OctTreeModelMeshComponent otcomponent = new OctTreeModelMeshComponent(mesh);
                RenderGBuffer[] tempEffects = new RenderGBuffer[mesh.MeshParts.Count];

                for (int i = 0; i < mesh.MeshParts.Count; i++)
                {
                    tempEffects[i] = new RenderGBuffer();
                    RenderGBuffer fx = tempEffects[i];
                    // Clones the effect per part so material parameters set on one part do not
                    // affect the others. Two meshes of three parts each yield six clones per call.
                    fx.Effect = effect.Clone(Scene.Game.GraphicsDevice);
                    // Each part's effect must be a BasicEffect, otherwise the cast throws.
                    fx.Texture = ((BasicEffect)mesh.MeshParts[i].Effect).Texture;
                    // Only the red channel of the specular colour is used as the scalar intensity.
                    fx.SpecularIntensity = ((BasicEffect)mesh.MeshParts[i].Effect).SpecularColor.X;
                    fx.SpecularPower = ((BasicEffect)mesh.MeshParts[i].Effect).SpecularPower;
                }

                otcomponent.CustomEffects = tempEffects;
                // Bone transform first, then the component Transform: mesh within model, model
                // within world.
                otcomponent.Transform = tempMatrices[mesh.ParentBone.Index] * this.Transform;
                result.Add(otcomponent);
            }

            return result;
        }
    }
}
