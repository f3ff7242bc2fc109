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
            lock (loaded) loaded.Clear();
        }

        object ReadAsset<T>(string assetName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory,
                assetName.Replace('\\', Path.DirectorySeparatorChar) + ".xnb");
            if (!File.Exists(path)) throw new ContentLoadException("Asset \"" + assetName + "\" not found: " + path);
            Type readerType = typeof(T).Assembly.GetTypes()
                .FirstOrDefault(t => !t.IsAbstract && typeof(ContentTypeReader<T>).IsAssignableFrom(t));
            if (readerType != null)
                using (ContentReader input = new ContentReader(File.OpenRead(path)))
                    return ((ContentTypeReader<T>)Activator.CreateInstance(readerType)).Read(input, default(T));
            return ReadPlaceholder(assetName, File.ReadAllLines(path));
        }

        // A placeholder: "texture W H", "font W H", "effect" or "model" followed by lines "animation NAME SECONDS".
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
                    return new Model(new[] { root }, new ModelMesh[0]) { Tag = clips.Count > 0 ? clips : null };
            }
            throw new ContentLoadException("Asset \"" + assetName + "\" is not a placeholder.");
        }

        static string[] Words(string line) { return line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries); }

        static int Number(string[] words, int index)
        {
            return words.Length > index ? int.Parse(words[index], CultureInfo.InvariantCulture) : 1;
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
