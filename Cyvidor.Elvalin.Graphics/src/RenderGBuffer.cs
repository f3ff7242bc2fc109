/*
 * Extends EffectBase with the world matrix, texture and specular settings, each written to the
 * shader when set. Graphics components treat an effect of this type or any subclass as not custom
 * in IsCustom. LoadContent does nothing here and may be overridden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.Graphics
{
    public class RenderGBuffer : EffectBase
    {
        protected Matrix world;
        protected Matrix view;
        protected Matrix projection;
        protected Texture2D texture;
        protected float specularIntensity;
        protected float specularPower;

        /// <summary>
        /// Like the base setters, these need Effect assigned and the named parameters declared in
        /// the shader.
        /// </summary>
        public Matrix World { get { return world; } set { world = value; effect.Parameters["World"].SetValue(world); } }
        public Texture2D Texture { get { return texture; } set { texture = value; effect.Parameters["Texture"].SetValue(texture); } }
        public float SpecularIntensity { get { return specularIntensity; } set { specularIntensity = value; effect.Parameters["specularIntensity"].SetValue(specularIntensity); } }
        public float SpecularPower { get { return specularPower; } set { specularPower = value; effect.Parameters["specularPower"].SetValue(specularPower); } }

        public virtual void LoadContent(ContentManager content)
        {

        }
    }
}
