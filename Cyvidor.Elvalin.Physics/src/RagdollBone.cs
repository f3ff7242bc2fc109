/*
 * Pairs a bone id string with the actor description that RagdollReader reads for it.
 */
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class RagdollBone
    {
        public string Id
        {
            get;
            set;
        }

        public ActorDescription ActorDescription
        {
            get;
            set;
        }
    }
}
