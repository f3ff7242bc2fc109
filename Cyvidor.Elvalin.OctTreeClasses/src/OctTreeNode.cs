/*
 * A node of the spatial tree: a cube whose children are cells on a regular grid, created lazily
 * the first time a leaf inside them is requested. GenerateChildNodes reserves one null slot per
 * grid cell, using the step size stored for the node's level in OctTreeSettings. FindLeaf maps a
 * point to a slot index and creates nodes down to an OctTreeLeaf at the last level. Draw walks the
 * populated slots, testing each against the frustum only while the node is partly visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.OctTreeClasses
{
    /// <summary>
    /// Узел октарного дерева
    /// </summary>
    public class OctTreeNode
    {
        private List<OctTreeNode> childNodes;
        private BoundingBox boundingBox;
        private Int32 level;

        public List<OctTreeNode> ChildNodes
        {
            get { return childNodes; }
        }
        public BoundingBox BoundingBox
        {
            set { boundingBox = value; }
            get { return boundingBox; }
        }
        public Int32 Level
        {
            set { level = value; }
            get { return level; }
        }

        public OctTreeNode(BoundingBox boundingBox, Int32 level)
        {
            this.boundingBox = boundingBox;
            this.level = level;
            
            // Reads OctTreeSettings.LevelsNodesSize, so the settings must be generated before any
            // node is built.
            GenerateChildNodes();
        }

        /// <summary>
        /// Обновить данные
        /// </summary>
        public virtual void Update()
        {

        }

        public virtual void Draw(ref BoundingFrustum boundingFrustum)
        {
            ContainmentType containment = boundingFrustum.Contains(boundingBox);
            // Fully inside means every descendant is visible, so the rest of the walk uses the
            // parameterless Draw with no further tests; disjoint nodes draw nothing.
            if (containment == ContainmentType.Contains)
            {
                foreach (OctTreeNode childNode in childNodes)
                {
                    // Null slots are cells that no static component touched.
                    if (childNode != null)
                    {
                        childNode.Draw();
                    }
                }
            }
            else if (containment == ContainmentType.Intersects)
            {
                foreach (OctTreeNode childNode in childNodes)
                {
                    if (childNode != null)
                    {
                        childNode.Draw(ref boundingFrustum);
                    }
                }
            }
        }

        protected virtual void Draw()
        {
            foreach (OctTreeNode childNode in childNodes)
            {
                if (childNode != null)
                {
                    childNode.Draw();
                }
            }
        }

        /// <summary>
        /// Генерировать подузлы
        /// </summary>
        public void GenerateChildNodes()
        {
            // Nodes at the last level are leaves and keep childNodes null.
            if (level == OctTreeSettings.LevelsCount)
            {
                return;
            }
            childNodes = new List<OctTreeNode>(64);
            Int32 levelNodesSize = OctTreeSettings.LevelsNodesSize[level];
            // Slot order is X outermost, then Y, then Z, matching the index formula in FindLeaf;
            // below the root this gives 4 slots per axis, 64 in all.
            for (Single i = boundingBox.Min.X; i < boundingBox.Max.X; i += levelNodesSize)
            {
                for (Single j = boundingBox.Min.Y; j < boundingBox.Max.Y; j += levelNodesSize)
                {
                    for (Single k = boundingBox.Min.Z; k < boundingBox.Max.Z; k += levelNodesSize)
                    {
                        childNodes.Add(null);
                    }
                }
            }
        }

        /// <summary>
        /// Найти лист по углу
        /// </summary>
        public OctTreeNode FindLeaf(Vector3 corner)
        {
            if (level < OctTreeSettings.LevelsCount)
            {
                Int32 levelNodesSize = OctTreeSettings.LevelsNodesSize[level];
                Vector3 discreteCorner = MathUtils.GetDiscreteVector3(corner, levelNodesSize);

                Vector3 nodeKeys = new Vector3();
                // The corner must lie inside this node's box and its discretized value must be a
                // whole number of steps from Min, so the keys are integer cell numbers.
                nodeKeys.X = (discreteCorner.X - this.boundingBox.Min.X) / levelNodesSize;
                nodeKeys.Y = (discreteCorner.Y - this.boundingBox.Min.Y) / levelNodesSize;
                nodeKeys.Z = (discreteCorner.Z - this.boundingBox.Min.Z) / levelNodesSize;

                // Example at a level-1 node with 4x4x4 children: keys (1,2,3) give 1*4*4 + 2*4 + 3
                // = 27.
                int childIndex = (int)(nodeKeys.X * 
                                      OctTreeSettings.LevelsNodesCount[level].Y * //Y * Z
                                      OctTreeSettings.LevelsNodesCount[level].Z + 
                                      nodeKeys.Y * OctTreeSettings.LevelsNodesCount[level].Z + 
                                      nodeKeys.Z);

                OctTreeNode childNode = childNodes[childIndex];
                if (childNode == null)
                {
                    BoundingBox boundingBox = new BoundingBox(
                        discreteCorner, discreteCorner + new Vector3(levelNodesSize));

                    // Children of the level just above the last become leaves, which end the
                    // recursion because FindLeaf on them returns themselves.
                    if (this.level == OctTreeSettings.LevelsCount - 1)
                    {
                        childNode = new OctTreeLeaf(boundingBox, level + 1);
                    }
                    else
                    {
                        childNode = new OctTreeNode(boundingBox, level + 1);
                    }
                    childNodes[childIndex] = childNode;
                }
                return childNode.FindLeaf(corner);
            }
            return this;
        }
    }
}
