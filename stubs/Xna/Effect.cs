// Stand-in for XNA Framework 3.1: effects that hand out a parameter for any name and keep what is set.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect : GraphicsResource
    {
        protected internal Effect(GraphicsDevice graphicsDevice, Effect cloneSource) : base(graphicsDevice)
        {
            Parameters = new EffectParameterCollection();
            Techniques = new EffectTechniqueCollection();
            CurrentTechnique = Techniques[0];
            if (cloneSource != null)
            {
                Name = cloneSource.Name;
                // Only parameters the source has already been asked for are copied, since the
                // collection creates parameters on demand.
                foreach (EffectParameter parameter in cloneSource.Parameters.All) Parameters[parameter.Name].Value = parameter.Value;
            }
        }

        public EffectParameterCollection Parameters { get; }
        public EffectTechniqueCollection Techniques { get; }
        public EffectTechnique CurrentTechnique { get; set; }

        public void Begin() { }
        public void End() { }
        public virtual Effect Clone(GraphicsDevice device) { return new Effect(device, this); }
    }

    public class BasicEffect : Effect
    {
        internal BasicEffect(GraphicsDevice graphicsDevice) : base(graphicsDevice, null) { }

        public Texture2D Texture { get; set; }
        public Vector3 SpecularColor { get; set; }
        public float SpecularPower { get; set; }
    }

    public sealed class EffectParameter
    {
        internal object Value;

        internal EffectParameter(string name) { Name = name; }

        public string Name { get; }

        public void SetValue(float value) { Value = value; }
        public void SetValue(Vector2 value) { Value = value; }
        public void SetValue(Vector3 value) { Value = value; }
        public void SetValue(Vector4 value) { Value = value; }
        public void SetValue(Matrix value) { Value = value; }
        public void SetValue(Matrix[] value) { Value = value; }
        public void SetValue(Texture value) { Value = value; }
    }

    public sealed class EffectParameterCollection
    {
        readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        internal IEnumerable<EffectParameter> All { get { return parameters.Values; } }

        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                // An unknown name creates and keeps a new parameter here, where XNA returns null.
                if (!parameters.TryGetValue(name, out parameter)) parameters.Add(name, parameter = new EffectParameter(name));
                return parameter;
            }
        }
    }

    public sealed class EffectTechnique
    {
        internal EffectTechnique(string name) { Name = name; }

        public string Name { get; }
        public EffectPassCollection Passes { get; } = new EffectPassCollection();
    }

    // One technique until others are asked for by name.
    public sealed class EffectTechniqueCollection
    {
        readonly List<EffectTechnique> techniques = new List<EffectTechnique> { new EffectTechnique("Technique1") };

        public EffectTechnique this[int index] { get { return techniques[index]; } }

        public EffectTechnique this[string name]
        {
            get
            {
                EffectTechnique technique = techniques.Find(t => t.Name == name);
                // An unknown technique name adds a technique here, where XNA returns null.
                if (technique == null) techniques.Add(technique = new EffectTechnique(name));
                return technique;
            }
        }
    }

    public sealed class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public sealed class EffectPassCollection
    {
        readonly EffectPass[] passes = { new EffectPass() };

        public EffectPass this[int index] { get { return passes[index]; } }
    }
}
