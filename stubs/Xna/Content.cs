// Stand-in for XNA Framework 3.1: the content pipeline, loading binary assets through readers and blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();
        readonly IServiceProvider serviceProvider;

        public ContentManager(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            RootDirectory = "";
        }

        public string RootDirectory { get; set; }

        // <RootDirectory>/<asset>.xnb beside the program, loaded once per asset name.
        public virtual T Load<T>(string assetName)
        {
            lock (loaded)
            {
                object asset;
                if (!loaded.TryGetValue(assetName, out asset)) loaded.Add(assetName, asset = ReadAsset<T>(assetName));
                if (!(asset is T)) throw new ContentLoadException("Asset \"" + assetName + "\" is not a " + typeof(T).Name + ".");
                return (T)asset;
            }
        }

        public virtual void Unload()
        {
            // Unload here only forgets the cached assets, so the next Load reads the file again.
            // XNA's Unload also disposes every loaded asset that is IDisposable.
            lock (loaded) loaded.Clear();
        }

        object ReadAsset<T>(string assetName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory,
                assetName.Replace('\\', Path.DirectorySeparatorChar) + ".xnb");
            if (!File.Exists(path)) throw new ContentLoadException("Asset \"" + assetName + "\" not found: " + path);
            // XNA takes the reader named in the .xnb header and checks that header first. This
            // stub instead takes the first concrete ContentTypeReader<T> it finds in T's assembly
            // and hands it the raw file from byte 0.
            Type readerType = typeof(T).Assembly.GetTypes()
                .FirstOrDefault(t => !t.IsAbstract && typeof(ContentTypeReader<T>).IsAssignableFrom(t));
            if (readerType != null)
                using (ContentReader input = new ContentReader(File.OpenRead(path)))
                    return ((ContentTypeReader<T>)Activator.CreateInstance(readerType)).Read(input, default(T));
            // When T's assembly has no such reader, the file is parsed as a text placeholder. XNA
            // has nothing like this, and a file that is not valid .xnb makes it throw
            // ContentLoadException.
            return ReadPlaceholder(assetName, File.ReadAllLines(path));
        }

        // A placeholder: "texture W H", "font W H", "effect" or "model W H D" followed by lines "animation NAME SECONDS".
        object ReadPlaceholder(string assetName, string[] lines)
        {
            string[] w = Words(lines.Length > 0 ? lines[0] : "");
            GraphicsDevice device = (serviceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService)?.GraphicsDevice;
            switch (w.Length > 0 ? w[0] : "")
            {
                case "texture": return new Texture2D(device, Number(w, 1), Number(w, 2)) { Name = assetName };
                case "font": return new SpriteFont(Number(w, 1), Number(w, 2));
                case "effect": return new Effect(device, null) { Name = assetName };
                case "model":
                    Dictionary<string, TimeSpan> clips = new Dictionary<string, TimeSpan>();
                    foreach (string[] a in lines.Skip(1).Select(Words).Where(a => a.Length > 2 && a[0] == "animation"))
                        clips[a[1]] = TimeSpan.FromSeconds(double.Parse(a[2], CultureInfo.InvariantCulture));
                    ModelBone root = new ModelBone(0, null, Matrix.Identity);
                    ModelMesh box = Box(device, root, Length(w, 1), Length(w, 2), Length(w, 3));
                    return new Model(new[] { root }, new[] { box }) { Tag = clips.Count > 0 ? clips : null };
            }
            throw new ContentLoadException("Asset \"" + assetName + "\" is not a placeholder.");
        }

        // A blank box w x h x d centred on the origin, one mesh of one part: four vertices with their normal a face,
        // two triangles a face, wound clockwise as seen from outside.
        static ModelMesh Box(GraphicsDevice device, ModelBone bone, float w, float h, float d)
        {
            List<VertexPositionNormalTexture> vertices = new List<VertexPositionNormalTexture>();
            List<short> indices = new List<short>();
            Vector3[] axes = { new Vector3(w / 2, 0, 0), new Vector3(0, h / 2, 0), new Vector3(0, 0, d / 2) };
            for (int face = 0; face < 6; face++)
            {
                float sign = face < 3 ? 1 : -1;
                Vector3 normal = axes[face % 3] * sign, side = axes[(face + 1) % 3], up = axes[(face + 2) % 3] * sign;
                short first = (short)vertices.Count;
                foreach (Vector2 corner in new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) })
                    vertices.Add(new VertexPositionNormalTexture(normal + side * corner.X + up * corner.Y, Vector3.Normalize(normal),
                        (corner + Vector2.One) / 2));
                indices.AddRange(new[] { first, (short)(first + 2), (short)(first + 1), first, (short)(first + 3), (short)(first + 2) });
            }
            VertexBuffer vertexBuffer = new VertexBuffer(device, vertices.Count * VertexPositionNormalTexture.SizeInBytes, BufferUsage.None);
            vertexBuffer.SetData(vertices.ToArray());
            IndexBuffer indexBuffer = new IndexBuffer(device, indices.Count * 2, BufferUsage.None, IndexElementSize.SixteenBits);
            indexBuffer.SetData(indices.ToArray());
            ModelMeshPart part = new ModelMeshPart(0, VertexPositionNormalTexture.SizeInBytes, 0, vertices.Count, 0, indices.Count / 3,
                new VertexDeclaration(device, VertexPositionNormalTexture.VertexElements),
                new BasicEffect(device) { Texture = new Texture2D(device, 1, 1) });
            return new ModelMesh(bone, new BoundingSphere(Vector3.Zero, new Vector3(w, h, d).Length() / 2), vertexBuffer, indexBuffer,
                new[] { part });
        }

        static string[] Words(string line) { return line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries); }

        static int Number(string[] words, int index)
        {
            return words.Length > index ? int.Parse(words[index], CultureInfo.InvariantCulture) : 1;
        }

        static float Length(string[] words, int index)
        {
            return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 1;
        }
    }

    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public abstract class ContentTypeReader<T>
    {
        protected internal abstract T Read(ContentReader input, T existingInstance);
    }

    public sealed class ContentReader : BinaryReader
    {
        internal ContentReader(Stream input) : base(input) { }

        public Matrix ReadMatrix()
        {
            return new Matrix(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle(),
                ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        }
    }
}
