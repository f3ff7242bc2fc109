// Stand-in for the XNA Animation Component Library: an animation clip (a placeholder clip has a duration and no key frames).
namespace Xclna.Xna.Animation
{
    public class AnimationInfo
    {
        // Length of the clip in ticks.
        public long Duration { get; private set; }

        internal AnimationInfo(long duration)
        {
            Duration = duration;
        }
    }
}
