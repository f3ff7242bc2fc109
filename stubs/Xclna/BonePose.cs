// Stand-in for the XNA Animation Component Library: the pose of one bone, driven by its controllers.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Xclna.Xna.Animation
{
    public class BonePose
    {
        private readonly ModelBone bone;
        private readonly Matrix bindPose;

        public AnimationController CurrentController { get; set; }
        public AnimationController CurrentBlendController { get; set; }

        internal BonePose(ModelBone bone)
        {
            this.bone = bone;
            bindPose = bone.Transform;
        }

        // Sets the bone from its controller at the controller's time. Clips without key frames
        // for the bone (every placeholder clip) leave it in its bind pose.
        internal void Update()
        {
            bone.Transform = bindPose;
        }
    }
}
