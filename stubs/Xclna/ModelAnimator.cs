// Stand-in for the XNA Animation Component Library: animates a model's bones and builds its skinning palettes.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Xclna.Xna.Animation
{
    public class ModelAnimator
    {
        private readonly Model model;
        private readonly Matrix[] absolute;

        public Dictionary<string, AnimationInfo> Animations { get; private set; }
        public BonePose[] BonePoses { get; private set; }

        // Skinning matrices per mesh, one per bone (placeholder models have identity inverse bind poses).
        public Matrix[][] Palette { get; private set; }

        public ModelAnimator(Model model)
        {
            this.model = model;
            Animations = new Dictionary<string, AnimationInfo>();
            // The content loader leaves a placeholder model's clips in Tag as name -> duration.
            Dictionary<string, TimeSpan> clips = model.Tag as Dictionary<string, TimeSpan>;
            if (clips != null)
                foreach (KeyValuePair<string, TimeSpan> clip in clips)
                    Animations.Add(clip.Key, new AnimationInfo(clip.Value.Ticks));

            // A model with clips is skinned: each mesh part gets a palette effect with the part's texture and specular.
            if (Animations.Count > 0)
                foreach (ModelMesh mesh in model.Meshes)
                    foreach (ModelMeshPart part in mesh.MeshParts)
                    {
                        BasicEffect basic = part.Effect as BasicEffect;
                        if (basic != null)
                            part.Effect = new BasicPaletteEffect(basic.GraphicsDevice)
                            {
                                Texture = basic.Texture,
                                SpecularColor = basic.SpecularColor,
                                SpecularPower = basic.SpecularPower
                            };
                    }

            BonePoses = new BonePose[model.Bones.Count];
            for (int i = 0; i < BonePoses.Length; i++)
                BonePoses[i] = new BonePose(model.Bones[i]);

            absolute = new Matrix[model.Bones.Count];
            Palette = new Matrix[model.Meshes.Count][];
            for (int i = 0; i < Palette.Length; i++)
                Palette[i] = new Matrix[absolute.Length];
            Update();
        }

        public void Update()
        {
            foreach (BonePose pose in BonePoses)
                pose.Update();
            model.CopyAbsoluteBoneTransformsTo(absolute);
            foreach (Matrix[] palette in Palette)
                Array.Copy(absolute, palette, absolute.Length);
        }
    }
}
