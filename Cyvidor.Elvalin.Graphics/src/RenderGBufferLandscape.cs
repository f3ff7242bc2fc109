/*
 * Effect wrapper for landscape G-buffer rendering. Each setter stores the value and writes it to
 * the shader parameter of the same name at once, so the next draw uses it.
 * OctTreeLandscapeNodeComponent sets the camera and LOD values before every draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Cyvidor.Elvalin.Graphics
    {
    public class RenderGBufferLandscape : RenderGBuffer
        {
        protected Vector3 cameraPosition;
        protected float lodHighFar;
        protected float lodMediumFar;
        protected float lod;
        protected Texture2D textureSand;

        public Vector3 CameraPosition
            {
            get { return cameraPosition; }
            set
                {
                cameraPosition = value;
                effect.Parameters["cameraPosition"].SetValue(cameraPosition);
                }
            }
        public float LODHighFar
            {
            get { return lodHighFar; }
            set
                {
                lodHighFar = value;
                effect.Parameters["LODHighFar"].SetValue(lodHighFar);
                }
            }
        public float LODMediumFar
            {
            get { return lodMediumFar; }
            set
                {
                lodMediumFar = value;
                effect.Parameters["LODMediumFar"].SetValue(lodMediumFar);
                }
            }
        /// <summary>
        /// Stored as a float; OctTreeLandscapeNodeComponent passes its LOD enum cast to int, which
        /// converts to float here.
        /// </summary>
        public float LOD
            {
            get { return lod; }
            set
                {
                lod = value;
                effect.Parameters["LOD"].SetValue(lod);
                }
            }
        public Texture2D TextureSand
            {
            get { return textureSand; }
            set
                {
                textureSand = value;
                effect.Parameters["TextureSand"].SetValue(textureSand);
                }
            }
        public override void LoadContent(ContentManager content)
            {
            
            }
        }
    }
