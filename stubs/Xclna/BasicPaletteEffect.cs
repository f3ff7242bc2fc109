// Stand-in for the XNA Animation Component Library: the skinned meshes' effect, holding their material.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Xclna.Xna.Animation
{
    public class BasicPaletteEffect : Effect
    {
        internal BasicPaletteEffect(GraphicsDevice graphicsDevice) : base(graphicsDevice, null) { }

        public Texture2D Texture { get; set; }
        public Vector3 SpecularColor { get; set; }
        public float SpecularPower { get; set; }
    }
}
