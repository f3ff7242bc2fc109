// Stand-in for StillDesign.PhysX: actors and their descriptions (no rigid-body dynamics: nothing falls).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Xna.Framework;

namespace StillDesign.PhysX
{
    public class BodyDescription
    {
        internal readonly float Mass;

        public BodyDescription(float mass) { Mass = mass; }
    }

    public class ActorDescription
    {
        public string Name { get; set; }
        public Matrix GlobalPose { get; set; } = Matrix.Identity;
        public BodyDescription BodyDescription { get; set; }
        public List<ShapeDescription> Shapes { get; private set; } = new List<ShapeDescription>();
    }

    public enum ForceMode
    {
        Impulse,
    }

    public class Actor
    {
        Matrix globalPose;

        internal Actor(Scene scene, ActorDescription description)
        {
            Scene = scene;
            Name = description.Name;
            globalPose = description.GlobalPose;
            IsDynamic = description.BodyDescription != null;
            Mass = IsDynamic ? description.BodyDescription.Mass : 0;
            Shapes = new ReadOnlyCollection<Shape>(description.Shapes.Select(s => s.CreateShape(this)).ToList());
            foreach (Shape shape in Shapes) shape.PoseChanged();
        }

        internal Scene Scene { get; private set; }

        public string Name { get; set; }
        public short Group { get; set; }
        public bool IsDynamic { get; private set; }
        public float Mass { get; private set; }
        public ReadOnlyCollection<Shape> Shapes { get; private set; }

        // The shapes follow: a shape's world pose is its LocalPose * GlobalPose.
        public Matrix GlobalPose
        {
            get { return globalPose; }
            set
            {
                globalPose = value;
                foreach (Shape shape in Shapes) shape.PoseChanged();
            }
        }

        /// <summary>
        /// Empty in this stub, so the force is ignored; in PhysX it pushes a dynamic actor.
        /// </summary>
        public void AddForceAtLocalPosition(Vector3 force, Vector3 position, ForceMode mode, bool wakeUp) { }
    }

    public abstract class JointDescription
    {
        public string Name { get; set; }
    }

    public class PrismaticJointDescription : JointDescription
    {
    }
}
