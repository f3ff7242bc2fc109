/*
 * Represents a body of water made of one or more boxes. It places the water in the octree by a
 * thin slab at the top of each box and draws its surface. Contains and GetBox work on these slabs,
 * so the octree sees only the water surface, not the volume beneath it. Render is skipped unless
 * DrawSurface is set; otherwise it copies the maps, the reflection view, the scene camera and the
 * wind values into the first custom effect, which must be a RenderGBufferWater, draws the water
 * mesh with culling off and then clears both maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cyvidor.Elvalin.OctTreeClasses;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.Graphics
{
    public class OctTreeWaterComponent : OctTreeComponent, IGraphicsComponent
    {
        protected EffectBase[] customEffects;
        private Matrix transform;
        private GraphicsScene graphicsScene;

        List<BoundingBox> volumes;
        Water water;
        Texture2D refractionMap;
        Texture2D reflectionMap;
        float waterHeight;
        Matrix reflectionView;
        private Texture2D waterBumpMap;
        bool drawSurface;
        bool cameraUnderWater;
        public override BoundingSphere BoundingSphere { get { return boundingSphere; } }



        public Matrix Transform { get { return transform; } set { transform = value; } }

        public bool IsCustom { get { return !(customEffects[0] is RenderGBuffer); } }
        public EffectBase[] CustomEffects { get { return customEffects; } set { customEffects = value; } }
        public GraphicsScene GraphicsScene { get { return graphicsScene; } set { graphicsScene = value; } }


        public Texture2D RefractionMap { get { return refractionMap; } set { refractionMap = value; } }
        public Texture2D ReflectionMap { get { return reflectionMap; } set { reflectionMap = value; } }
        public float WaterHeight { get { return waterHeight; } set { waterHeight = value; } }
        public Matrix ReflectionView { get { return reflectionView; } set { reflectionView = value; } }
        public Texture2D WaterBumpMap { get { return waterBumpMap; } set { waterBumpMap = value; } }
        public bool DrawSurface { get { return drawSurface; } set { drawSurface = value; } }
        public List<BoundingBox> Volumes { get { return volumes; } set { volumes = value; } }
        public bool CameraUnderWater { get { return cameraUnderWater; } set { cameraUnderWater = value; } }

        public OctTreeWaterComponent(List<BoundingBox> volumes, Water water)
        {
            this.volumes = volumes;
            this.water = water;
            // The check runs after the fields are assigned; a null or empty list throws before any
            // height is read.
            if (volumes == null || volumes.Count == 0)
                throw new Exception("Не задан ни один объём.");
            // The surface height is the higher Y of the first box, whichever corner holds it.
            waterHeight = MathHelper.Max(volumes[0].Min.Y, volumes[0].Max.Y);
        }

        public override ContainmentType Contains(BoundingBox box)
        {
            foreach (BoundingBox volume in volumes)
            {
                BoundingBox b = GetTopVolume(volume);
                // Returns the result for the first slab that intersects or contains the box; the
                // slabs after it are not checked.
                if (b.Contains(box) == ContainmentType.Intersects || b.Contains(box) == ContainmentType.Contains)
                    return b.Contains(box);
            }
            return ContainmentType.Disjoint;
        }

        public override BoundingBox GetBox()
        {
            // An empty list, possible only if one is set later through Volumes, yields a default
            // box; otherwise the merge starts from the first slab.
            if (volumes.Count == 0) return new BoundingBox();

            BoundingBox ret = GetTopVolume(volumes[0]);
            foreach (BoundingBox volume in volumes)
            {
                BoundingBox topVolume = GetTopVolume(volume);
                ret = BoundingBox.CreateMerged(ret, topVolume);
            }
            return ret;
        }

        public void LoadContent()
        {

        }

        public void Render(GraphicsDevice graphicsDevice, GameTime gameTime)
        {
            if (!drawSurface) return;

            // Milliseconds divided by 100, so 2.5 seconds of game time give 25 as the shader's
            // time value. Each setter below writes straight into the effect; RefractionValue is 0
            // when the camera is under water and 1 otherwise.
            float time = (float)gameTime.TotalGameTime.TotalMilliseconds / 100.0f;

            (customEffects[0] as RenderGBufferWater).ReflectionView = reflectionView;
            (customEffects[0] as RenderGBufferWater).ReflectionMap = reflectionMap;
            (customEffects[0] as RenderGBufferWater).RefractionMap = refractionMap;
            (customEffects[0] as RenderGBufferWater).WaterBumpMap = waterBumpMap;
            (customEffects[0] as RenderGBufferWater).WaveHeight = 0.1f;
            (customEffects[0] as RenderGBufferWater).WaveLength = 0.05f;
            (customEffects[0] as RenderGBufferWater).CamPos = graphicsScene.CameraPosition;
            (customEffects[0] as RenderGBufferWater).WindDirection = graphicsScene.WindDirection;
            (customEffects[0] as RenderGBufferWater).WindForce = graphicsScene.WindForce;
            (customEffects[0] as RenderGBufferWater).Time = time;
            (customEffects[0] as RenderGBufferWater).RefractionValue = cameraUnderWater ? 0 : 1;
            graphicsDevice.VertexDeclaration = water.VertexDeclaration;
            graphicsDevice.Vertices[0].SetSource(water.VertexBuffer, 0, VertexPositionTexture.SizeInBytes);
            graphicsDevice.Indices = water.IndexBuffer;

            CullMode oldCullMode = graphicsDevice.RenderState.CullMode;
            // Culling is off so the surface shows from above and below; the previous mode is
            // restored after drawing.
            graphicsDevice.RenderState.CullMode = CullMode.None;
            graphicsDevice.VertexDeclaration = water.VertexDeclaration;
            customEffects[0].Effect.Begin();
            customEffects[0].Effect.CurrentTechnique.Passes[0].Begin();

            // Draws the whole water mesh as a triangle list, starting from vertex 0 and index 0.
            graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, water.VertexCount, 0, water.PrimitiveCount);

            customEffects[0].Effect.CurrentTechnique.Passes[0].End();
            customEffects[0].Effect.End();

            graphicsDevice.RenderState.CullMode = oldCullMode;

            // Both maps are cleared after each draw, so they must be set again before the next
            // frame, or the setters above pass null to the effect.
            refractionMap = null;
            reflectionMap = null;
        }

        BoundingBox GetTopVolume(BoundingBox volume)
        {
            BoundingBox box = new BoundingBox(volume.Min, volume.Max);
            box.Max.Y = MathHelper.Max(volume.Min.Y, volume.Max.Y);
            // Example: a box from Y 0 to Y 5 gives a slab from 4.99 to 5, keeping its X and Z
            // extent.
            box.Min.Y = box.Max.Y - 0.01f;
            return box;
        }
    }
}
