// Stand-in for XNA Framework 3.1: vertex and index buffers that keep their data, vertex declarations and vertex types.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexBuffer : GraphicsResource
    {
        readonly byte[] data;

        /// <summary>
        /// The data is kept in a managed byte array and usage is ignored, so GetData works on
        /// WriteOnly buffers here, which XNA does not allow.
        /// </summary>
        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage) : base(graphicsDevice)
        {
            data = new byte[sizeInBytes];
        }

        public int SizeInBytes { get { return data.Length; } }

        public void SetData<T>(T[] data) where T : struct { BufferBytes.Copy(data, 0, data.Length, this.data, 0, 0, true); }

        public void GetData<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride) where T : struct
        {
            BufferBytes.Copy(data, startIndex, elementCount, this.data, offsetInBytes, vertexStride, false);
        }
    }

    public class IndexBuffer : GraphicsResource
    {
        readonly byte[] data;

        public IndexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage, IndexElementSize elementSize)
            : base(graphicsDevice)
        {
            data = new byte[sizeInBytes];
            IndexElementSize = elementSize;
        }

        public int SizeInBytes { get { return data.Length; } }
        public IndexElementSize IndexElementSize { get; }

        public void SetData<T>(T[] data) where T : struct { BufferBytes.Copy(data, 0, data.Length, this.data, 0, 0, true); }

        public void GetData<T>(T[] data, int startIndex, int elementCount) where T : struct
        {
            BufferBytes.Copy(data, startIndex, elementCount, this.data, 0, 0, false);
        }
    }

    static class BufferBytes
    {
        // Copies elements between a struct array and a byte array, one element each stride bytes (0: packed).
        internal static void Copy<T>(T[] items, int startIndex, int elementCount, byte[] bytes, int offsetInBytes, int stride, bool toBytes)
            where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            if (stride == 0) stride = size;
            GCHandle handle = GCHandle.Alloc(items, GCHandleType.Pinned);
            try
            {
                IntPtr first = handle.AddrOfPinnedObject();
                for (int i = 0; i < elementCount; i++)
                {
                    IntPtr item = first + (startIndex + i) * size;
                    if (toBytes) Marshal.Copy(item, bytes, offsetInBytes + i * stride, size);
                    else Marshal.Copy(bytes, offsetInBytes + i * stride, item, size);
                }
            }
            finally
            {
                handle.Free();
            }
        }
    }

    public class VertexDeclaration : GraphicsResource
    {
        /// <summary>
        /// The elements are discarded, unlike XNA, whose declaration keeps them and returns them
        /// from GetVertexElements.
        /// </summary>
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) : base(graphicsDevice) { }
    }

    // A vertex declaration's element; the device rasterises nothing, so nothing reads it.
    public struct VertexElement
    {
        /// <summary>
        /// None of the arguments is stored, so this element carries none of XNA's Stream, Offset,
        /// format, method, usage or usage index values.
        /// </summary>
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod,
            VertexElementUsage elementUsage, byte usageIndex)
        {
        }
    }

    public struct VertexPositionTexture
    {
        public Vector3 Position;
        public Vector2 TextureCoordinate;

        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
            Position = position;
            TextureCoordinate = textureCoordinate;
        }

        public const int SizeInBytes = 20;
        public static readonly VertexElement[] VertexElements =
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)
        };
    }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;

        public VertexPositionNormalTexture(Vector3 position, Vector3 normal, Vector2 textureCoordinate)
        {
            Position = position;
            Normal = normal;
            TextureCoordinate = textureCoordinate;
        }

        public const int SizeInBytes = 32;
        public static readonly VertexElement[] VertexElements =
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, 24, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)
        };
    }

    public enum VertexElementFormat { Vector2, Vector3, Vector4 }
    public enum VertexElementMethod { Default }
    public enum VertexElementUsage { Position, Normal, TextureCoordinate }
    [Flags] public enum BufferUsage { None = 0, WriteOnly = 8 }
    public enum IndexElementSize { SixteenBits, ThirtyTwoBits }
}
