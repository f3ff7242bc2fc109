// Stand-in for the XNA Animation Component Library: plays one clip, holding its time.
namespace Xclna.Xna.Animation
{
    public class AnimationController
    {
        public AnimationInfo AnimationSource { get; private set; }

        // Time into the clip in ticks.
        internal long ElapsedTime { get; private set; }

        public AnimationController(AnimationInfo source)
        {
            AnimationSource = source;
        }

        public void Update(long time)
        {
            ElapsedTime = time;
        }
    }
}
