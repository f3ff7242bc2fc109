/*
 * Effect wrapper for drawing the sky: World and Texture are stored and written to the matching
 * shader parameters as soon as they are set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Cyvidor.Elvalin.Graphics
    {
    public class RenderSky : EffectBase
        {
        Matrix world;
        Texture2D texture;
        public Matrix World
            {
            get { return world; }
            set
                {
                world = value;

                effect.Parameters["World"].SetValue(world);
                }
            }
        public Texture2D Texture
            {
            get { return texture; }
            set
                {
                texture = value;

                effect.Parameters["Texture"].SetValue(texture);
                }
            }

        public virtual void LoadContent(ContentManager content)
            {
            }
        }
    }
