/*
 * Wraps an XNA Effect and copies the shared scene parameters into it: each property setter stores
 * the value and writes it to the matching shader parameter at once. Drawing code puts Begin and
 * End around its draw calls, and these open and close only the first pass of the current
 * technique.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.Graphics
{
    public class EffectBase
    {
        protected Microsoft.Xna.Framework.Graphics.Effect effect;

        private Matrix view, projection;
        private Texture2D depthMap;
        private Vector2 halfPixel;
        private float fogDensity;
        private Microsoft.Xna.Framework.Vector4 fogColor;

        public Effect Effect { get { return effect; } set { effect = value; } }

        /// <summary>
        /// The setters write straight to the effect, so Effect must be assigned first and the
        /// shader must declare a parameter of this name.
        /// </summary>
        public Matrix View { get { return view; } set { view = value; effect.Parameters["View"].SetValue(view); } }
        public Matrix Projection { get { return projection; } set { projection = value; effect.Parameters["Projection"].SetValue(projection); } }
        public Texture2D DepthMap { get { return depthMap; } set { depthMap = value; effect.Parameters["depthMap"].SetValue(depthMap); } }
        public Vector2 HalfPixel { get { return halfPixel; } set { halfPixel = value; effect.Parameters["halfPixel"].SetValue(halfPixel); } }
        public float FogDensity { get { return fogDensity; } set { fogDensity = value; effect.Parameters["fogDensity"].SetValue(fogDensity); } }
        public Vector4 FogColor { get { return fogColor; } set { fogColor = value; effect.Parameters["fogColor"].SetValue(fogColor); } }
        public EffectBase()
        {
            
        }

        public virtual void Initialize()
        {

        }

        public virtual void Update(GameTime gameTime)
        {

        }

        public virtual void Begin()
        {
            // The effect is begun before its pass, and End closes them in reverse order; the two
            // calls must be paired around each draw.
            effect.Begin();
            effect.CurrentTechnique.Passes[0].Begin();
        }

        public virtual void End()
        {
            effect.CurrentTechnique.Passes[0].End();
            effect.End();
        }
    }
}
