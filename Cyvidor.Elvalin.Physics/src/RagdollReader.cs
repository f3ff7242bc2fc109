/*
 * Loads a RagdollDescription from XNA content: Read builds a new description, reading the bone
 * list first and then the joint list, so the data must store them in that order. existingInstance
 * is not reused.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Content;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class RagdollReader : ContentTypeReader<RagdollDescription>
    {
        protected override RagdollDescription Read(ContentReader input, RagdollDescription existingInstance)
        {
            RagdollDescription result = new RagdollDescription();
            result.Actors = ReadActors(input);
            result.Joints = ReadJoints(input);
            return result;
        }

        /// <summary>
        /// Layout: an Int32 count, then for each bone an Int32 shape type, the shape data, an id
        /// string, a mass float, an actor name string and a pose matrix.
        /// </summary>
        static List<RagdollBone> ReadActors(ContentReader input)
        {
            List<RagdollBone> result = new List<RagdollBone>();
            int numActors = input.ReadInt32();
            for (int i = 0; i < numActors; i++)
            {
                RagdollBone ragdollBone = new RagdollBone();
                ragdollBone.ActorDescription = new ActorDescription();
                ShapeDescription shapeDescription = null;
                int shapeType = input.ReadInt32();
                switch (shapeType)
                {
                    // Capsule shape
                    case 0:
                        float radius = input.ReadSingle();
                        float height = input.ReadSingle();
                        shapeDescription = new CapsuleShapeDescription(radius, height);
                        break;
                }
                ragdollBone.Id = input.ReadString();
                // The float read here is the mass handed to the body description, which makes the
                // bone dynamic.
                ragdollBone.ActorDescription.BodyDescription = new BodyDescription(input.ReadSingle());
                ragdollBone.ActorDescription.Name = input.ReadString();
                ragdollBone.ActorDescription.GlobalPose = input.ReadMatrix();
                ragdollBone.ActorDescription.Shapes.Add(shapeDescription);
                result.Add(ragdollBone);
            }
            return result;
        }

        /// <summary>
        /// Takes a BinaryReader, which ContentReader derives from. Layout: an Int32 count, then
        /// three strings per joint, the third becoming the name of a new prismatic joint
        /// description.
        /// </summary>
        static List<JointDescription> ReadJoints(BinaryReader input)
        {
            List<JointDescription> result = new List<JointDescription>();
            int numJoints = input.ReadInt32();
            for (int j = 0; j < numJoints; j++)
            {
                PrismaticJointDescription jointDescription = new PrismaticJointDescription();
                string id1 = input.ReadString();
                string id2 = input.ReadString();
                jointDescription.Name = input.ReadString();
                result.Add(jointDescription);
            }
            return result;
        }
    }
}
