/*
 * Holds one landscape patch's bounds and, for each LOD, where its triangles start and how many
 * there are; Landscape fills these through SetRange, and they are read back through GetStartIndex
 * and GetPrimitiveCount.
 */
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.LandscapeClasses
    {
    // A square patch of the landscape: its bounds and its range in each LOD's index buffer.
    public class LandscapePrimitiveNode
        {
        BoundingBox boundingBox;
        /// <summary>
        /// Indexed by the LOD value cast to int (Low, Medium, High); a range that is never set
        /// stays at start 0, count 0.
        /// </summary>
        int[] startIndex = new int[3];
        int[] primitiveCount = new int[3];

        public BoundingBox BoundingBox
            {
            get { return boundingBox; }
            }

        public LandscapePrimitiveNode(BoundingBox boundingBox)
            {
            this.boundingBox = boundingBox;
            }

        public int GetStartIndex(LOD lod)
            {
            return startIndex[(int)lod];
            }
        public int GetPrimitiveCount(LOD lod)
            {
            return primitiveCount[(int)lod];
            }

        internal void SetRange(LOD lod, int start, int count)
            {
            startIndex[(int)lod] = start;
            primitiveCount[(int)lod] = count;
            }
        }
    }
