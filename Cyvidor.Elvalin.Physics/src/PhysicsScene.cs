/*
 * Owns the PhysX core and a single scene with gravity (0,-9.81,0), together with its controller
 * manager, the controller hit report and the trigger report. Components register through
 * AddComponent, LoadPhysics forwards to each of them, and Update advances the simulation by the
 * frame time.
 */
using StillDesign.PhysX;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Physics
{
    public class PhysicsScene
    {
        private Core core;
        private Scene scene;
        private ControllerManager controllerManagement;
        private ControllerHitReport controllerHitReport;

        private TriggerReport triggerReport;

        private List<PhysicsComponent> components = new List<PhysicsComponent>();

        public Core Core
        {
            get { return core; }
            set { core = value; }
        }

        public Scene Scene
        {
            get { return scene; }
            set { scene = value; }
        }

        public ControllerManager ControllerManagement
        {
            get { return controllerManagement; }
            set { controllerManagement = value; }
        }

        public ControllerHitReport ControllerHitReport
        {
            get { return controllerHitReport; }
            set { controllerHitReport = value; }
        }

        public TriggerReport TriggerReport
        {
            get { return triggerReport; }
        }

        public List<PhysicsComponent> Components
        {
            get { return components; }
        }

        public PhysicsScene()
        {
            // Order matters: the controller manager and ControllerHitReport must exist before any
            // PhysicsCharacterComponent is built, since its constructor uses both.
            core = new Core();
            scene = core.CreateScene(new Vector3(0, -9.81f, 0), false);
            controllerManagement = scene.CreateControllerManager();
            controllerHitReport = new ControllerHitReport(scene);
            triggerReport = new TriggerReport(scene);
            scene.UserTriggerReport = triggerReport;
        }

        public virtual void LoadPhysics()
        {
            foreach (var component in components)
            {
                component.LoadPhysics();
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            //tiregger report clear hit
            triggerReport.HitComponents.Clear();

            scene.Simulate((float)gameTime.ElapsedGameTime.TotalSeconds);
            scene.FlushStream();
            // Fetching with blocking set to true waits until the step finishes; the controllers
            // are updated only afterwards.
            scene.FetchResults(SimulationStatus.RigidBodyFinished, true);
            controllerManagement.UpdateControllers();
        }

        public void AddComponent(PhysicsComponent component)
        {
            // Sets the component's scene to this one, replacing whatever was passed to its
            // constructor.
            component.PhysicsScene = this;
            components.Add(component);
        }
    }
}
