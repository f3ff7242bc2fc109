// Stand-in for XNA Framework 3.1: models, their bones, meshes and mesh parts.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class Model
    {
        // Bones come parents first; the first bone is the root.
        internal Model(IList<ModelBone> bones, IList<ModelMesh> meshes)
        {
            Bones = new ModelBoneCollection(bones);
            Meshes = new ModelMeshCollection(meshes);
        }

        public ModelBoneCollection Bones { get; }
        public ModelMeshCollection Meshes { get; }
        public object Tag { get; set; }

        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            // Each bone reads its parent's absolute transform from the destination array, so this
            // relies on the parent-first bone order; unlike XNA, which throws
            // ArgumentNullException or ArgumentOutOfRangeException for a null or too-short array,
            // this stub checks neither.
            foreach (ModelBone bone in Bones)
                destinationBoneTransforms[bone.Index] = bone.Parent == null
                    ? bone.Transform
                    : bone.Transform * destinationBoneTransforms[bone.Parent.Index];
        }
    }

    public sealed class ModelBone
    {
        internal ModelBone(int index, ModelBone parent, Matrix transform)
        {
            Index = index;
            Parent = parent;
            Transform = transform;
        }

        public int Index { get; }
        public ModelBone Parent { get; }
        public Matrix Transform { get; set; }
    }

    public sealed class ModelMesh
    {
        internal ModelMesh(ModelBone parentBone, BoundingSphere boundingSphere, VertexBuffer vertexBuffer,
            IndexBuffer indexBuffer, IList<ModelMeshPart> meshParts)
        {
            ParentBone = parentBone;
            BoundingSphere = boundingSphere;
            VertexBuffer = vertexBuffer;
            IndexBuffer = indexBuffer;
            MeshParts = new ModelMeshPartCollection(meshParts);
        }

        public ModelBone ParentBone { get; }
        public BoundingSphere BoundingSphere { get; }
        public VertexBuffer VertexBuffer { get; }
        public IndexBuffer IndexBuffer { get; }
        public ModelMeshPartCollection MeshParts { get; }
        // The parts' effects as they stand now.
        public ModelEffectCollection Effects { get { return new ModelEffectCollection(MeshParts.Select(p => p.Effect).ToList()); } }
    }

    public sealed class ModelMeshPart
    {
        internal ModelMeshPart(int streamOffset, int vertexStride, int baseVertex, int numVertices, int startIndex, int primitiveCount,
            VertexDeclaration vertexDeclaration, Effect effect)
        {
            StreamOffset = streamOffset;
            VertexStride = vertexStride;
            BaseVertex = baseVertex;
            NumVertices = numVertices;
            StartIndex = startIndex;
            PrimitiveCount = primitiveCount;
            VertexDeclaration = vertexDeclaration;
            Effect = effect;
        }

        public int StreamOffset { get; }
        public int VertexStride { get; }
        public int BaseVertex { get; }
        public int NumVertices { get; }
        public int StartIndex { get; }
        public int PrimitiveCount { get; }
        public VertexDeclaration VertexDeclaration { get; }
        public Effect Effect { get; set; }
    }

    public sealed class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> bones) : base(bones) { }
    }

    public sealed class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes) : base(meshes) { }
    }

    public sealed class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> parts) : base(parts) { }
    }

    public sealed class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> effects) : base(effects) { }
    }
}
