/*
 * Moves a free-flying camera. W and S move it along its view direction, and A and D strafe it
 * sideways, each by Speed per Update call. The mouse-look base then rotates and updates the
 * camera.
 */
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Cyvidor.Elvalin.Scene
{
    public class CameraFlyManager : CameraMouseManager
    {
        /// <summary>
        /// Distance per Update call, not per second; gameTime is not used, so the flight speed
        /// follows the frame rate.
        /// </summary>
        private float speed = 0.1f;
        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }
        public CameraFlyManager(Scene scene) : base(scene)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (InputState.CurrentKeyboardState.IsKeyDown(Keys.W))
            {
                camera.Position += camera.Direction * speed;
            }
            if (InputState.CurrentKeyboardState.IsKeyDown(Keys.S))
            {
                camera.Position -= camera.Direction * speed;
            }
            if (InputState.CurrentKeyboardState.IsKeyDown(Keys.A))
            {
                // Cross(Up, Direction) points to the camera's left: looking down -Z gives
                // (-1,0,0), so A adds it and D subtracts it. Its length shrinks as the camera
                // pitches toward vertical, which slows strafing.
                Vector3 strafeAxis = Vector3.Cross(Vector3.Up, camera.Direction);
                camera.Position += strafeAxis * speed;
            }
            if (InputState.CurrentKeyboardState.IsKeyDown(Keys.D))
            {
                Vector3 strafeAxis = Vector3.Cross(Vector3.Up, camera.Direction);
                camera.Position -= strafeAxis * speed;
            }

            base.Update(gameTime);
        }
    }
}
