// Stand-in for StillDesign.PhysX: the scene, its exact ray and overlap queries and its trigger reports.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace StillDesign.PhysX
{
    public enum ShapesType
    {
        Static = 1,
        Dynamic = 2,
        All = 3,
    }

    public enum SimulationStatus
    {
        RigidBodyFinished,
    }

    public enum TriggerFlag
    {
        OnStay,
    }

    public abstract class UserTriggerReport
    {
        public abstract void OnTrigger(Shape triggerShape, Shape otherShape, TriggerFlag status);
    }

    public struct Ray
    {
        internal Vector3 Origin, Direction;

        public Ray(Vector3 origin, Vector3 direction) { Origin = origin; Direction = direction; }
    }

    // An axis-aligned box; Size is the full size.
    public struct Box
    {
        public Vector3 Center { get; set; }
        public Vector3 Size { get; set; }

        public Box(Vector3 center, Vector3 size) : this() { Center = center; Size = size; }
    }

    public class RaycastHit
    {
        internal RaycastHit(Shape shape, Vector3 impact, Vector3 normal, float distance)
        {
            Shape = shape;
            WorldImpact = impact;
            WorldNormal = normal;
            Distance = distance;
        }

        public Shape Shape { get; private set; }
        public Vector3 WorldImpact { get; private set; }
        // Unit, on the side the ray comes from.
        public Vector3 WorldNormal { get; private set; }
        public float Distance { get; private set; }
    }

    public class Scene
    {
        readonly List<Actor> actors = new List<Actor>();

        internal Scene(Vector3 gravity) { Gravity = gravity; }

        public Vector3 Gravity { get; private set; }
        public UserTriggerReport UserTriggerReport { get; set; }

        public Actor CreateActor(ActorDescription description)
        {
            var actor = new Actor(this, description);
            actors.Add(actor);
            return actor;
        }

        public ControllerManager CreateControllerManager() { return new ControllerManager(this); }

        // Reports every TriggerOnStay shape against each shape of another actor that meets its bounds.
        public void Simulate(float elapsedTime)
        {
            // elapsedTime is ignored and no actor moves, unlike PhysX, which advances rigid bodies
            // under Gravity. Only trigger pairs are found here, tested against the trigger's
            // bounding box rather than its shape, and they are reported during Simulate instead of
            // when results are fetched.
            if (UserTriggerReport == null) return;
            foreach (Actor actor in actors.ToArray())
                foreach (Shape trigger in actor.Shapes)
                {
                    if ((trigger.Flags & ShapeFlag.TriggerOnStay) == 0) continue;
                    trigger.GetBounds(out Vector3 min, out Vector3 max);
                    foreach (Actor other in actors.ToArray())
                        if (other != actor)
                            foreach (Shape shape in other.Shapes)
                                if (shape.Overlaps((min + max) * 0.5f, (max - min) * 0.5f))
                                    UserTriggerReport.OnTrigger(trigger, shape, TriggerFlag.OnStay);
                }
        }

        public void FlushStream() { }

        public void FetchResults(SimulationStatus status, bool block) { }

        // Every hit of the ray on the boxes and triangle meshes of the given type, nearest first.
        public RaycastHit[] RaycastAllShapes(Ray ray, ShapesType type)
        {
            var hits = new List<RaycastHit>();
            Vector3 direction = Vector3.Normalize(ray.Direction);
            foreach (Actor actor in actors)
                if (Matches(actor, type))
                    foreach (Shape shape in actor.Shapes) shape.Raycast(ray.Origin, direction, hits);
            hits.Sort((a, b) => a.Distance.CompareTo(b.Distance));
            return hits.ToArray();
        }

        // The shapes of the given type and groups whose geometry meets the box.
        public Shape[] OverlappedShapes(Box box, ShapesType type, uint activeGroups, Shape[] shapes, bool accurateCollision)
        {
            // accurateCollision is ignored and every shape's geometry is tested exactly, unlike
            // PhysX, which tests only bounds when it is false.
            var result = new List<Shape>();
            foreach (Actor actor in actors)
                if (Matches(actor, type))
                    foreach (Shape shape in actor.Shapes)
                        if ((activeGroups & (1u << shape.Group)) != 0 && shape.Overlaps(box.Center, box.Size * 0.5f))
                            result.Add(shape);
            return result.ToArray();
        }

        static bool Matches(Actor actor, ShapesType type)
        {
            return (type & (actor.IsDynamic ? ShapesType.Dynamic : ShapesType.Static)) != 0;
        }
    }
}
