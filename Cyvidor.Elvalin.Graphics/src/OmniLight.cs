/*
 * Point light that adds a radius to DiffuseLight's position, color and intensity; the
 * parameterless constructor sets radius 1. DeferredRenderer scales its light sphere by this
 * radius.
 */
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Graphics
    {
    public class OmniLight : DiffuseLight
    {
        float radius;
        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        public OmniLight():base()
        {
            this.radius = 1.0f;
        }
        public OmniLight(Vector3 position, Vector4 color, float intensity, float radius):
            base(position, color, intensity)
        {
            this.radius = radius;
        }
        public override void Initialize()
        {
        }
        public override void Update(GameTime gameTime)
        {
        }
    }
    }
