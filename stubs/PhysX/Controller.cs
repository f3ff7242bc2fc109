// Stand-in for StillDesign.PhysX: the character controller, a kinematic capsule that stands on static surfaces.
using Microsoft.Xna.Framework;

namespace StillDesign.PhysX
{
    public enum Axis
    {
        Y = 1,
    }

    public enum ControllerAction
    {
        None,
    }

    public class ControllerShapeHit
    {
        internal ControllerShapeHit(Shape shape, Vector3 motionDirection, float motionLength)
        {
            Shape = shape;
            MotionDirection = motionDirection;
            MotionLength = motionLength;
        }

        public Shape Shape { get; private set; }
        public Vector3 MotionDirection { get; private set; }
        public float MotionLength { get; private set; }
    }

    public class ControllersHit
    {
    }

    public abstract class UserControllerHitReport
    {
        public abstract ControllerAction OnShapeHit(ControllerShapeHit hit);
        public abstract ControllerAction OnControllerHit(ControllersHit hit);
    }

    // Height is the capsule's cylinder part: its full height is Height + 2 Radius.
    public class CapsuleControllerDescription
    {
        internal readonly float Radius, Height;

        public CapsuleControllerDescription(float radius, float height) { Radius = radius; Height = height; }

        public Vector3 Position { get; set; }
        public Axis UpDirection { get; set; }
        public float SlopeLimit { get; set; }
        public float SkinWidth { get; set; }
        public float StepOffset { get; set; }
        public UserControllerHitReport Callback { get; set; }
    }

    public class ControllerManager
    {
        readonly Scene scene;

        internal ControllerManager(Scene scene) { this.scene = scene; }

        public Controller CreateController(CapsuleControllerDescription description)
        {
            var actorDescription = new ActorDescription();
            actorDescription.BodyDescription = new BodyDescription(1f);
            actorDescription.GlobalPose = Matrix.CreateTranslation(description.Position);
            actorDescription.Shapes.Add(new CapsuleShapeDescription(description.Radius, description.Height));
            return new Controller(scene.CreateActor(actorDescription), description);
        }

        public void UpdateControllers() { }
    }

    public class Controller
    {
        readonly CapsuleControllerDescription description;

        internal Controller(Actor actor, CapsuleControllerDescription description)
        {
            Actor = actor;
            this.description = description;
        }

        public Actor Actor { get; private set; }

        // The capsule's centre: the translation of the actor's pose.
        public Vector3 Position
        {
            get { return Actor.GlobalPose.Translation; }
            set
            {
                Matrix pose = Actor.GlobalPose;
                pose.Translation = value;
                Actor.GlobalPose = pose;
            }
        }

        // Adds the displacement, then stands the capsule on the highest static surface of the collision groups under
        // its centre that its foot has sunk into, if that is no higher than StepOffset above the foot.
        public void Move(Vector3 displacement, uint collisionGroups, float minimumDistance, float sharpness)
        {
            // PhysX's controller sweeps the capsule and stops it at walls, floors and other
            // shapes. This stub ignores minimumDistance, sharpness, SlopeLimit and SkinWidth and
            // never calls OnControllerHit. It also lets a capsule pass through anything its foot
            // sinks into deeper than StepOffset.
            Vector3 position = Position + displacement;
            float foot = position.Y - description.Height / 2 - description.Radius;
            RaycastHit ground = null;
            foreach (RaycastHit hit in Actor.Scene.RaycastAllShapes(new Ray(position, Vector3.Down), ShapesType.Static))
            {
                float y = hit.WorldImpact.Y;
                if ((collisionGroups & (1u << hit.Shape.Group)) != 0 && y >= foot - 1e-5f &&
                    y <= foot + description.StepOffset && (ground == null || y > ground.WorldImpact.Y))
                    ground = hit;
            }
            if (ground != null) position.Y += ground.WorldImpact.Y - foot;
            Position = position;

            if (ground != null && description.Callback != null)
            {
                float length = displacement.Length();
                Vector3 direction = length > 0 ? displacement * (1 / length) : Vector3.Zero;
                description.Callback.OnShapeHit(new ControllerShapeHit(ground.Shape, direction, length));
            }
        }
    }
}
