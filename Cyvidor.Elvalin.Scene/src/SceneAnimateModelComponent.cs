/*
 * Drives a skinned model and the oct-tree components that draw it. LoadContent loads the model and
 * the animated G-buffer effect, builds one ModelAnimator and registers controllers for nine named
 * walk clips. GetOctTreeComponents needs all three. For each mesh whose first effect is a
 * BasicPaletteEffect, it makes a component that shares that animator, and it keeps these
 * components. Each Update advances the animator and places every kept component from the gameplay
 * character's direction and position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Gameplay;
using Cyvidor.Elvalin.Physics;
using StillDesign.PhysX;
using Xclna.Xna.Animation;
using Cyvidor.Elvalin.Graphics;


namespace Cyvidor.Elvalin.Scene
{
    public class SceneAnimateModelComponent : SceneModelComponent
    {
        private ModelAnimator modelAnimator;

        public ModelAnimator ModelAnimator
        {
            get { return modelAnimator; }
        }

        private Dictionary<string, AnimationController> animationControllers;

        public Dictionary<string, AnimationController> AnimationControllers
        {
            get { return animationControllers; }
            set { animationControllers = value; }
        }


        /// <summary>
        /// Filled only by GetOctTreeComponents; each further call appends another set of
        /// components, which Update then also moves.
        /// </summary>
        private List<OctTreeAnimateModelMeshComponent> graphicsComponents;

        public SceneAnimateModelComponent(Scene scene)
            :base(scene)
        {
            graphicsComponents = new List<OctTreeAnimateModelMeshComponent>();
            animationControllers = new Dictionary<string, AnimationController>();
        }
        public override void LoadContent()
        {
            model = Scene.GetResource<Model>(resourceName);
            effect = Scene.GetResource<Effect>(@"DeferredRender\RenderGBufferAnimation");
            modelAnimator = new ModelAnimator(model);
            // Dictionary.Add throws ArgumentException on a key already present, so LoadContent can
            // run only once per instance.
            animationControllers.Add("walk1", new AnimationController(modelAnimator.Animations["walk1"]));
            animationControllers.Add("walk2", new AnimationController(modelAnimator.Animations["walk2"]));
            animationControllers.Add("walk3", new AnimationController(modelAnimator.Animations["walk3"]));
            animationControllers.Add("walk4", new AnimationController(modelAnimator.Animations["walk4"]));
            animationControllers.Add("walk_start", new AnimationController(modelAnimator.Animations["walk_start"]));
            animationControllers.Add("walk_stop1", new AnimationController(modelAnimator.Animations["walk_stop1"]));
            animationControllers.Add("walk_stop2", new AnimationController(modelAnimator.Animations["walk_stop2"]));
            animationControllers.Add("walk_stop3", new AnimationController(modelAnimator.Animations["walk_stop3"]));
            animationControllers.Add("walk_stop4", new AnimationController(modelAnimator.Animations["walk_stop4"]));
        }
        
        public override void Update(GameTime gameTime)
        {
            modelAnimator.Update();
            foreach (var item in graphicsComponents)
            {
                // Evaluated only when there is at least one mesh component; throws
                // InvalidCastException unless the gameplay component is a
                // GameplayCharacterComponent.
                GameplayCharacterComponent gameplayComponent = (GameplayCharacterComponent)this.GameplayComponent;
                // The heading comes from the XZ part of Direction only: (0,0,1) gives Atan2(1,0) −
                // π/2 = 0, no turn, and (1,0,0) gives Atan2(0,−1) − π/2 = π/2.
                float rotationY = (float)Math.Atan2(gameplayComponent.Direction.Z, -gameplayComponent.Direction.X) - MathHelper.PiOver2;
                Matrix matrix = Matrix.CreateRotationY(rotationY);
                // XNA multiplies row vectors, so the component's own Transform applies first, then
                // the turn, then the move to the gameplay position; this replaces the transform
                // set in GetOctTreeComponents.
                item.Transform = this.Transform*matrix*Matrix.CreateTranslation(GameplayComponent.Position);
            }

            base.Update(gameTime);
        }

        public override List<IComponentBase> GetOctTreeComponents()
        {
            
            Matrix[] tempMatrices = new Matrix[Model.Bones.Count];
            Model.CopyAbsoluteBoneTransformsTo(tempMatrices);
            List<IComponentBase> result = new List<IComponentBase>();
            // Counts every mesh, skipped ones too, so MeshIndex is the mesh's index in
            // Model.Meshes.
            int i = 0;
            foreach (ModelMesh mesh in Model.Meshes)
            {
                // Only the first effect is tested, but each part's effect is cast to
                // BasicPaletteEffect below, which throws InvalidCastException for a part of
                // another type.
                if (mesh.Effects[0] is BasicPaletteEffect)
                {
                    OctTreeAnimateModelMeshComponent otcomponent = new OctTreeAnimateModelMeshComponent(mesh);
                    otcomponent.IsStatic = false;
                    otcomponent.ModelAnimator = modelAnimator;
                    otcomponent.MeshIndex = i;
                    RenderGBuffer[] tempEffects = new RenderGBuffer[mesh.MeshParts.Count];
                    for (int j = 0; j < mesh.MeshParts.Count; j++)
                    {
                        tempEffects[j] = new RenderGBufferAnimation();
                        RenderGBuffer fx = tempEffects[j];
                        fx.Effect = effect.Clone(Scene.Game.GraphicsDevice);
                        fx.Texture = ((BasicPaletteEffect)mesh.MeshParts[j].Effect).Texture;
                        // The intensity comes from the red channel of the specular colour alone.
                        fx.SpecularIntensity = ((BasicPaletteEffect)mesh.MeshParts[j].Effect).SpecularColor.X;
                        fx.SpecularPower = ((BasicPaletteEffect)mesh.MeshParts[j].Effect).SpecularPower;
                    }

                    otcomponent.CustomEffects = tempEffects;
                    otcomponent.Transform = this.Transform;
                    result.Add(otcomponent);
                    this.graphicsComponents.Add(otcomponent);
                }
                i++;
            }
            

            return result;
        }
        
    }
}
