/*
 * Mesh component for animated models: before each render it copies this mesh's bone palette from
 * the animator into every custom effect, then hands drawing to the base mesh component.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Xclna.Xna.Animation;
using Cyvidor.Elvalin.OctTreeClasses;

namespace Cyvidor.Elvalin.Graphics
    {
    public class OctTreeAnimateModelMeshComponent : OctTreeModelMeshComponent
        {
        ModelAnimator modelAnimator;
        int meshIndex;
        public ModelAnimator ModelAnimator
            {
            get { return modelAnimator; }
            set { modelAnimator = value; }
            }
        public int MeshIndex
            {
            get { return meshIndex; }
            set { meshIndex = value; }
            }

        public OctTreeAnimateModelMeshComponent(ModelMesh mesh):
            base(mesh)
            {

            }
        public override void Update()
            {
            }
        public override void Draw()
            {
            base.Draw();
            }
        public override void LoadContent()
            {
            }

        /// <summary>
        /// ModelAnimator must be set first, and MeshIndex must be a valid index into its Palette.
        /// Every custom effect must be a RenderGBufferAnimation, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public override void Render(GraphicsDevice graphicsDevice, GameTime gameTime)
            {
            foreach(EffectBase effect in customEffects)
                {
                RenderGBufferAnimation animationEffect = (RenderGBufferAnimation)effect;
                animationEffect.Palette = modelAnimator.Palette[meshIndex];
                }
            base.Render(graphicsDevice, gameTime);
            }
        }
    }
