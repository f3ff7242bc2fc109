/*
 * Drives a capsule character controller: the constructor creates it through the scene's controller
 * manager, and Update turns the current move settings into one displacement per frame. Callers set
 * MoveDirection, Move, Speed and IsOnStairway between frames; Update adds gravity unless on a
 * stairway, scales by the frame time and calls the controller's Move. The capsule's shapes report
 * stays as triggers, and its hits on other shapes go to the scene's ControllerHitReport.
 */
using System;
using Microsoft.Xna.Framework;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.Physics
{
    public class PhysicsCharacterComponent : PhysicsComponent
    {
        private Vector3 moveDirection;
        private bool move;
        private Controller characterController;
        private float speed = 5f;
        private bool isOnStairway;
        private RagdollDescription ragdollDescription;

        public Vector3 MoveDirection
        {
            get { return moveDirection; }
            set { moveDirection = value; }
        }

        public bool Move
        {
            get { return move; }
            set { move = value; }
        }

        public Controller CharacterController
        {
            get { return characterController; }
            set { characterController = value; }
        }

        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public Vector3 Position
        {
            get { return characterController.Position; }
            set { characterController.Position = value; }
        }

        public bool IsOnStairway
        {
            get { return isOnStairway; }
            set { isOnStairway = value; }
        }

        public RagdollDescription RagdollDescription
        {
            get { return ragdollDescription; }
            set { ragdollDescription = value; }
        }

        public PhysicsCharacterComponent(PhysicsScene physicsScene)
            : base(physicsScene)
        {
            var capsuleControllerDesc = new CapsuleControllerDescription(0.2f, 1.05f);
            capsuleControllerDesc.Position = new Vector3(0, 1.5f, 0.0f);
            capsuleControllerDesc.UpDirection = StillDesign.PhysX.Axis.Y;
            // The slope limit is stored as a cosine: cos 45° ≈ 0.707.
            capsuleControllerDesc.SlopeLimit = (float)Math.Cos(MathHelper.ToRadians(45));
            capsuleControllerDesc.SkinWidth = 0.01f;
            capsuleControllerDesc.StepOffset = 0.7f;
            // Reads the scene property set by the base constructor, so that scene must already
            // hold its ControllerHitReport and controller manager.
            capsuleControllerDesc.Callback = PhysicsScene.ControllerHitReport;
            characterController = physicsScene.ControllerManagement.CreateController(capsuleControllerDesc);

            foreach (Shape shape in characterController.Actor.Shapes)
            {
                // TriggerOnStay makes the capsule feed OnStay events to the scene's TriggerReport.
                shape.Flags |= ShapeFlag.TriggerOnStay;
                shape.Group = (short) GameGroup.GROUP_COLLIDABLE_NON_PUSHABLE;
            }
            characterController.Actor.Group = (short)GameGroup.GROUP_COLLIDABLE_NON_PUSHABLE;
            Actor = characterController.Actor;
        }

        public override void LoadPhysics()
        {
        }

        public override void Update(GameTime gameTime)
        {
            Vector3 displacement;

            if (isOnStairway)
            {
                displacement = Vector3.Zero;
            }
            else
            {
                // Gravity, (0,-9.81,0) as PhysicsScene creates it, is used as a per-second
                // displacement and scaled by the frame time below.
                displacement = PhysicsScene.Scene.Gravity;
            }

            if (move)
            {
                Vector3 f = moveDirection;
                if (!isOnStairway)
                {
                    // Off a stairway the move stays horizontal; on one the vertical part is kept.
                    f.Y = 0.0f;
                }
                if (f.Length() > 0) f.Normalize();
                f *= speed;

                displacement += f;
            }

            // Example: direction (3,0,4), speed 5, not on a stairway, 0.016 s frame: (0.6,0,0.8) *
            // 5 = (3,0,4), plus gravity gives (3,-9.81,4), times 0.016 ≈ (0.048,-0.157,0.064).
            displacement *= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The mask (1<<1)|(1<<2) = 6 lets the controller collide with groups 1 and 2 only.
            characterController.Move(displacement,
                (1u << (int)GameGroup.GROUP_COLLIDABLE_NON_PUSHABLE) | (1u << (int)GameGroup.GROUP_COLLIDABLE_PUSHABLE),
                0.000001f, 1.0f);
        } 
    }
}
