/*
 * Adds the water shader's inputs to RenderGBuffer: the reflection view, the reflection, refraction
 * and bump maps, wave size, camera position, time, wind and a refraction switch. Every setter
 * stores the value and at once writes the shader parameter with the x-prefixed name, so the effect
 * holds the last values set. OctTreeWaterComponent sets all of them before each surface draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.Graphics
{
    public class RenderGBufferWater : RenderGBuffer
    {
        Matrix reflectionView;
        Texture2D reflectionMap;
        Texture2D refractionMap;
        Texture2D waterBumpMap;
        float waveLength;
        float waveHeight;
        Vector3 camPos;
        float time;
        Vector3 windDirection;
        float windForce;
        float refractionValue;

        public Matrix ReflectionView { get { return reflectionView; } set { reflectionView = value; effect.Parameters["xReflectionView"].SetValue(reflectionView); } }
        /// <summary>
        /// OctTreeWaterComponent clears its own copies of both maps after each draw, so these
        /// setters may receive null on a frame where no new maps were supplied.
        /// </summary>
        public Texture2D ReflectionMap { get { return reflectionMap; } set { reflectionMap = value; effect.Parameters["xReflectionMap"].SetValue(reflectionMap); } }
        public Texture2D RefractionMap { get { return refractionMap; } set { refractionMap = value; effect.Parameters["xRefractionMap"].SetValue(refractionMap); } }
        public Texture2D WaterBumpMap { get { return waterBumpMap; } set { waterBumpMap = value; effect.Parameters["xWaterBumpMap"].SetValue(waterBumpMap); } }
        public float WaveLength { get { return waveLength; } set { waveLength = value; effect.Parameters["xWaveLength"].SetValue(waveLength); } }
        public float WaveHeight { get { return waveHeight; } set { waveHeight = value; effect.Parameters["xWaveHeight"].SetValue(waveHeight); } }
        public Vector3 CamPos { get { return camPos; } set { camPos = value; effect.Parameters["xCamPos"].SetValue(camPos); } }
        /// <summary>
        /// Set from game time in milliseconds divided by 100, so it grows steadily while the game
        /// runs.
        /// </summary>
        public float Time { get { return time; } set { time = value; effect.Parameters["xTime"].SetValue(time); } }
        public Vector3 WindDirection { get { return windDirection; } set { windDirection = value; effect.Parameters["xWindDirection"].SetValue(windDirection); } }
        public float WindForce { get { return windForce; } set { windForce = value; effect.Parameters["xWindForce"].SetValue(windForce); } }
        /// <summary>
        /// Set to 0 when the camera is under water and 1 otherwise.
        /// </summary>
        public float RefractionValue { get { return refractionValue; } set { refractionValue = value; effect.Parameters["xRefractionValue"].SetValue(refractionValue); } }

        /// <summary>
        /// Loads nothing; Effect has to be assigned through its property before any setter is used.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {

        }
    }
}
