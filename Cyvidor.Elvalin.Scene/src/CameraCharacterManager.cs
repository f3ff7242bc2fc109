/*
 * Drives a first-person camera from a physics character. Each Update turns the W/A/S/D keys into a
 * move request on the PhysicsCharacterComponent and places the camera above the character
 * controller. It then steps the character and passes control to the mouse-look base, which turns
 * the camera and updates it. The constructor creates the character component against the scene's
 * physics scene, and Initialize loads its physics before the camera is initialized. Assigning
 * GameplayComponent attaches this character component to it and registers it with the scene's
 * gameplay scene.
 */
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Physics;
using Microsoft.Xna.Framework.Input;
using Cyvidor.Elvalin.Gameplay;

namespace Cyvidor.Elvalin.Scene
{
    public class CameraCharacterManager : CameraMouseManager
    {
        protected PhysicsCharacterComponent physicsCharacterComponent;
        protected GameplayComponentBase gameplayComponent;

        public float CharacterSpeed
        {
            get { return physicsCharacterComponent.Speed; }
            set { physicsCharacterComponent.Speed = value; }
        }
        public PhysicsCharacterComponent PhysicsCharacterComponent
        {
            get { return physicsCharacterComponent; }
        }
       
        public CameraCharacterManager(Scene scene)
            : base(scene)
        {
            physicsCharacterComponent = new PhysicsCharacterComponent(scene.PhysicsScene);
        }

        public override void Initialize()
        {
            // Reads the current Scene property rather than the constructor argument, so a Scene
            // assigned after construction is the one the character is loaded into; physics loads
            // before base.Initialize initializes the camera.
            this.physicsCharacterComponent.PhysicsScene = Scene.PhysicsScene;
            this.physicsCharacterComponent.LoadPhysics();
            base.Initialize();
        }

        public virtual GameplayComponentBase GameplayComponent
        {
            get { return gameplayComponent; }
            set 
            { 
                gameplayComponent = value;
                // The value must be non-null, since it is dereferenced here. Every set calls
                // AddComponent again, so assigning twice registers twice.
                gameplayComponent.PhysicsComponent = this.physicsCharacterComponent;
                gameplayComponent.GameplayScene = scene.GameplayScene; 
                scene.GameplayScene.AddComponent(gameplayComponent);
            }
        }
        public override void Prepare()
        {
            // Only clears the flag; nothing in this class sets it back to true.
            this.PhysicsCharacterComponent.IsOnStairway = false;
        }


        public override void Update(GameTime gameTime)
        {
            bool isMove = false;
            Vector3 direction = Vector3.Zero;
            // Opposite keys cancel each other. With W and S both held, neither branch runs; with
            // W, S and D held, only the strafe applies.
            if(InputState.CurrentKeyboardState.IsKeyDown(Keys.W) && !InputState.CurrentKeyboardState.IsKeyDown(Keys.S))
            {
                direction += camera.Direction ;
                isMove = true;
            }
            if(InputState.CurrentKeyboardState.IsKeyDown(Keys.S) && !InputState.CurrentKeyboardState.IsKeyDown(Keys.W))
            {
                direction -= camera.Direction ;
                isMove = true;
            }
            if(InputState.CurrentKeyboardState.IsKeyDown(Keys.A) && !InputState.CurrentKeyboardState.IsKeyDown(Keys.D))
            {
                // Cross(Direction, Up) points to the camera's right: looking down -Z gives
                // (1,0,0), so A subtracts it. The summed direction is not normalized, so diagonal
                // input yields a longer vector.
                direction -= Vector3.Cross(camera.Direction, Vector3.Up);
                isMove = true;
            }
            if(InputState.CurrentKeyboardState.IsKeyDown(Keys.D) && !InputState.CurrentKeyboardState.IsKeyDown(Keys.A))
            {
                direction += Vector3.Cross(camera.Direction, Vector3.Up);
                isMove = true;
            }
            
            PhysicsCharacterComponent.MoveDirection = direction;
            PhysicsCharacterComponent.Move = isMove;

            Vector3 pos = this.PhysicsCharacterComponent.CharacterController.Position;
            // The camera is placed from the controller position before
            // PhysicsCharacterComponent.Update runs, so it shows the position from the previous
            // physics step.
            pos.Y += 0.7f;
            camera.Position = pos;
            PhysicsCharacterComponent.Update(gameTime);
            // Mouse look runs after movement, so this frame's move used last frame's camera
            // direction.
            base.Update(gameTime);
        }
    }
}
