/*
 * Base camera controller that owns a Camera and the Scene it belongs to. Initialize and Update
 * forward to the camera, and Prepare is an empty hook. Derived managers change the camera before
 * calling base.Update, so the camera update sees those changes.
 */
using Cyvidor.Elvalin.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.Scene
{
    public class CameraManager
    {
        /// <summary>
        /// Replacing the camera through the setter does not initialize the new instance; only
        /// Initialize calls camera.Initialize.
        /// </summary>
        protected Camera camera = new Camera();
        protected Scene scene;

        public Camera Camera
        {
            get { return camera; }
            set { camera = value; }
        }
        public Scene Scene
        {
            get { return scene; }
            set { scene = value; }
        }

        public CameraManager(Scene scene)
        {
            this.scene = scene;
        }

        public virtual void Initialize()
        {
            camera.Initialize();
        }
        public virtual void Prepare()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
            camera.Update(gameTime);
        }
    }
}
