/*
 * Holds a camera's position, its rotation angles and three nested level-of-detail spheres centred
 * on it. The constructor splits the range between GlobalNear and GlobalFar into high, medium and
 * low detail bands and sizes each sphere to the far edge of its band. Update must run after
 * Position or Direction changes: it moves the spheres to the position and rebuilds Rotation from
 * Direction.
 */
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Graphics
{
    public class Camera
    {
        private Vector3 position;
        private Vector3 direction;
        /// <summary>
        /// Start angles in radians; the up-down angle is negative, a tilt of Pi/10.
        /// </summary>
        private float leftrightRot = MathHelper.PiOver2;
        private float updownRot = -MathHelper.Pi / 10.0f;

        public float GlobalNear, GlobalFar;
        public float LODHighNear, LODHighFar;
        public float LODMediumNear, LODMediumFar;
        public float LODLowNear, LODLowFar;

        private BoundingSphere lodHighSphere, lodMediumSphere, lodLowSphere;
        private Matrix rotation;

        /// <summary>
        /// Координаты камеры в мировой ск.
        /// </summary>
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Direction of Camera.
        /// </summary>
        public Vector3 Direction { get { return direction; } set { direction = value; } }

        public BoundingSphere LodHighSphere {get{return lodHighSphere;} set{lodHighSphere = value;}}
        public BoundingSphere LodMediumSphere {get{return lodMediumSphere;} set{lodMediumSphere = value;}}
        public BoundingSphere LodLowSphere { get { return lodLowSphere; } set { lodLowSphere = value; } }

        public Matrix Rotation
        {
            get { return rotation; }
        }

        /// <summary>
        /// Поворот по оси Y
        /// </summary>
        public float LeftrightRot
        {
            get { return leftrightRot; }
            set { leftrightRot = value; }
        }

        /// <summary>
        /// Поворот по оси Х
        /// </summary>
        public float UpdownRot
        {
            get { return updownRot; }
            set { updownRot = value; }
        }

        public Camera()
        {
            position = new Vector3(0);
            Direction = Vector3.Forward;

            GlobalNear = 0.1f;
            GlobalFar = 2000.0f;

            LODHighNear =GlobalNear;
            // With the defaults the high band ends at (2000 - 0.1) / 30, about 66.66.
            LODHighFar = (GlobalFar - GlobalNear) / 30.0f;

            LODMediumNear = LODHighFar;
            // The medium band ends five times further out, about 333.3, and the low band runs from
            // there to 2000.
            LODMediumFar = (GlobalFar - GlobalNear) / 30.0f * 5.0f;

            LODLowNear = LODMediumFar;
            LODLowFar = GlobalFar;
            


            // The radii are fixed here, so changing the near and far fields later does not resize
            // the spheres; only the Lod sphere setters replace them.
            lodHighSphere = new BoundingSphere(position, LODHighFar);
            lodMediumSphere = new BoundingSphere(position, LODMediumFar);
            lodLowSphere = new BoundingSphere(position, LODLowFar);
        }

        public virtual void Initialize()
        {

        }

        public virtual void Update(GameTime gameTime)
        {
            lodHighSphere.Center = position;
            lodMediumSphere.Center = position;
            lodLowSphere.Center = position;

            rotation = Matrix.Identity;
            // Direction's components are used as rotation angles in radians around X, Y and Z, in
            // that order, not as a facing vector. The default Vector3.Forward therefore gives a
            // turn of -1 radian around Z.
            rotation *= Matrix.CreateRotationX(Direction.X);
            rotation *= Matrix.CreateRotationY(Direction.Y);
            rotation *= Matrix.CreateRotationZ(Direction.Z);
        }
    }   
}
