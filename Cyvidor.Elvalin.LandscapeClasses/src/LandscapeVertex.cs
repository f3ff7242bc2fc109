/*
 * Vertex layout of the landscape: position, normal, texture coordinate and four texture weights,
 * 48 bytes in all, which VertexElements describes to the graphics device.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.LandscapeClasses
    {
    public struct LandscapeVertex
        {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;
        // Blend weights of the landscape's textures, the weightmap texel's R, G, B, A scaled to 0..1.
        public Vector4 TexWeights;

        /// <summary>
        /// 12+12+8+16 = 48; this must match the field order and the offsets in VertexElements.
        /// </summary>
        public const int SizeInBytes = 48;

        /// <summary>
        /// The weights go in as a second texture coordinate with usage index 1, so a shader reads
        /// them as TEXCOORD1.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
            {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, 24, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
            new VertexElement(0, 32, VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 1)
            };
        }
    }
