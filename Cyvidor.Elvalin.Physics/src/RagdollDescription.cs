/*
 * Holds the bones and joint descriptions of a ragdoll as read by RagdollReader.
 */
using System.Collections.Generic;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class RagdollDescription
    {
        public List<RagdollBone> Actors
        {
            get;
            set;
        }

        public List<JointDescription> Joints
        {
            get;
            set;
        }
    }
}
