/*
 * Mouse look. Each Update turns mouse movement into pitch about the camera's side axis and yaw
 * about world up. It drops the rotation if it would tip the view past vertical, then recentres the
 * pointer and updates the camera.
 */
using System;
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Graphics;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.Scene
{
    public class CameraMouseManager : CameraManager
    {
        /// <summary>
        /// Radians of turn per unit of mouse movement: 100 units gives 0.2 radians.
        /// </summary>
        private float mouseSpeed = 0.002f;

        public float MouseSpeed
        {
            get { return mouseSpeed; }
            set { mouseSpeed = value; }
        }

        public CameraMouseManager(Scene scene) : base(scene)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (InputState.MouseMovementX != 0 || InputState.MouseMovementY != 0)
            {
                float dy = InputState.MouseMovementY * mouseSpeed;
                // X is negated because a positive angle about Up turns the view left; moving the
                // mouse right must give a negative yaw.
                float dx = -InputState.MouseMovementX * mouseSpeed;
                Vector3 side = Vector3.Cross(Vector3.Up, camera.Direction);
                // side is the horizontal left axis and vert is the horizontal forward axis.
                // Looking down -Z gives side (-1,0,0) and vert (0,0,-1).
                Vector3 vert = Vector3.Cross(side, Vector3.Up);
                Matrix m1 = Matrix.CreateFromAxisAngle(side, dy);
                Matrix m2 = Matrix.CreateFromAxisAngle(Vector3.Up, dx);
                Vector3 newDir = Vector3.TransformNormal(camera.Direction, m1 * m2);
                // Keeps the new direction only while it still points forward horizontally, so
                // pitch cannot pass straight up or down. A rejected frame drops the yaw too.
                if (Vector3.Dot(newDir, vert) > 0.001f)
                {
                    camera.Direction = Vector3.Normalize(newDir);
                }
            }

            Viewport viewport = Scene.Game.GraphicsDevice.Viewport;
            // Recentres on every Update, whether or not the mouse moved.
            InputState.SetMousePosition(viewport.Width / 2, Scene.Game.GraphicsDevice.Viewport.Height / 2);

            base.Update(gameTime);
        }
    }
}
