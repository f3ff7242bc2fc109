// Stand-in for XNA Framework 3.1: a graphics device that keeps its state and rasterises nothing, and textures.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public bool IsFullScreen { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public int FullScreenRefreshRateInHz { get; set; }
    }

    public struct Viewport
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class GraphicsDevice
    {
        readonly RenderTarget2D[] renderTargets = new RenderTarget2D[4];
        // Sprites and strings recorded since the last frame ended, and those of the last drawn frame.
        internal List<string> Frame = new List<string>(), LastFrame = new List<string>();

        public GraphicsDevice(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            SetRenderTarget(0, null);
        }

        public PresentationParameters PresentationParameters { get; private set; }
        public Viewport Viewport { get; set; }
        public RenderState RenderState { get; } = new RenderState();
        public ClipPlaneCollection ClipPlanes { get; } = new ClipPlaneCollection();
        public VertexStreamCollection Vertices { get; } = new VertexStreamCollection();
        public IndexBuffer Indices { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }

        internal void EndFrame()
        {
            LastFrame = Frame;
            Frame = new List<string>();
        }

        public RenderTarget GetRenderTarget(int renderTargetIndex) { return renderTargets[renderTargetIndex]; }

        // Setting the first target sets the viewport to its size (the back buffer's when null).
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            renderTargets[renderTargetIndex] = renderTarget;
            if (renderTargetIndex == 0)
                Viewport = renderTarget == null
                    ? new Viewport { Width = PresentationParameters.BackBufferWidth, Height = PresentationParameters.BackBufferHeight }
                    : new Viewport { Width = renderTarget.Width, Height = renderTarget.Height };
        }

        public void Clear(Color color) { }
        public void Clear(ClearOptions options, Color color, float depth, int stencil) { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount) { }
        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct { }
        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices,
            short[] indexData, int indexOffset, int primitiveCount) where T : struct { }
    }

    public class RenderState
    {
        public bool AlphaBlendEnable { get; set; }
        public BlendFunction AlphaBlendOperation { get; set; }
        public BlendFunction BlendFunction { get; set; }
        public Blend SourceBlend { get; set; } = Blend.One;
        public Blend DestinationBlend { get; set; } = Blend.Zero;
        public bool SeparateAlphaBlendEnabled { get; set; }
        public bool DepthBufferEnable { get; set; } = true;
        public bool DepthBufferWriteEnable { get; set; } = true;
        public CullMode CullMode { get; set; } = CullMode.CullCounterClockwiseFace;
        public FillMode FillMode { get; set; } = FillMode.Solid;
        public float PointSize { get; set; } = 1;
    }

    public class ClipPlane
    {
        public Plane Plane { get; set; }
        public bool IsEnabled { get; set; }
    }

    public class ClipPlaneCollection
    {
        readonly ClipPlane[] planes = { new ClipPlane(), new ClipPlane(), new ClipPlane(), new ClipPlane(), new ClipPlane(), new ClipPlane() };

        public ClipPlane this[int index] { get { return planes[index]; } }
    }

    public class VertexStream
    {
        public VertexBuffer VertexBuffer { get; private set; }
        public int OffsetInBytes { get; private set; }
        public int VertexStride { get; private set; }

        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
            VertexBuffer = vb;
            OffsetInBytes = offsetInBytes;
            VertexStride = vertexStride;
        }
    }

    public class VertexStreamCollection
    {
        readonly VertexStream[] streams = { new VertexStream(), new VertexStream(), new VertexStream(), new VertexStream() };

        public VertexStream this[int index] { get { return streams[index]; } }
    }

    public abstract class GraphicsResource : IDisposable
    {
        internal GraphicsResource(GraphicsDevice graphicsDevice) { GraphicsDevice = graphicsDevice; }

        public GraphicsDevice GraphicsDevice { get; }
        public string Name { get; set; }

        /// <summary>
        /// Dispose does nothing here. XNA releases the resource, raises Disposing and sets
        /// IsDisposed.
        /// </summary>
        public virtual void Dispose() { }
    }

    public abstract class Texture : GraphicsResource
    {
        internal Texture(GraphicsDevice graphicsDevice) : base(graphicsDevice) { }
    }

    // Every texel is blank (transparent black).
    public class Texture2D : Texture
    {
        internal Texture2D(GraphicsDevice graphicsDevice, int width, int height) : base(graphicsDevice)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public void GetData<T>(T[] data) where T : struct { Array.Clear(data, 0, data.Length); }
    }

    public abstract class RenderTarget : GraphicsResource
    {
        internal RenderTarget(GraphicsDevice graphicsDevice, int width, int height) : base(graphicsDevice)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public class RenderTarget2D : RenderTarget
    {
        Texture2D texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(graphicsDevice, width, height) { }

        /// <summary>
        /// Each target gives one blank texture, made on the first call and then reused, so nothing
        /// drawn into the target ever shows in it. XNA gives the target's rendered contents.
        /// </summary>
        public Texture2D GetTexture() { return texture ?? (texture = new Texture2D(GraphicsDevice, Width, Height)); }
    }

    public enum Blend { Zero, One, SourceAlpha, InverseSourceAlpha }
    public enum BlendFunction { Add }
    public enum CullMode { None, CullClockwiseFace, CullCounterClockwiseFace }
    public enum FillMode { WireFrame, Solid }
    public enum PrimitiveType { PointList, LineList, TriangleList, TriangleStrip }
    [Flags] public enum ClearOptions { Target = 1, DepthBuffer = 2 }
    public enum PresentInterval { Default, Immediate }
    public enum SurfaceFormat { Color, Single }
}
