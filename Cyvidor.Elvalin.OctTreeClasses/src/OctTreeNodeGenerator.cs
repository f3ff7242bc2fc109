/*
 * Builds a tree for a scene in two passes. First it sizes the root box and fills OctTreeSettings
 * with the cell size and child counts of each level. Then it drops every static component into
 * each leaf cell its bounding sphere touches, creating the path to that leaf on demand. The
 * settings are static and shared, so building a second tree overwrites the values the first one
 * relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.OctTreeClasses
{
    /// <summary>
    /// Генератор октарного дерева
    /// </summary>
    public static class OctTreeNodeGenerator
    {
        public static OctTreeNode Generate(BoundingBox sceneSize, List<IComponentBase> components)
        {
            OctTreeNode rootNode = GenerateNodes(sceneSize);
            FillNodes(rootNode, components);
            return rootNode;
        }

        /// <summary>
        /// Генерация узлов
        /// </summary>
        private static OctTreeNode GenerateNodes(BoundingBox sceneSize)
        {
            // Root cell edge is LeafSize times 4 for each level above the leaves: 64 * 4 * 4 =
            // 1024 with the current settings.
            Int32 edgeSize = OctTreeSettings.LeafSize;
            for (Int32 i = 0; i < OctTreeSettings.LevelsCount - 1; i++)
            {
                edgeSize *= 4;
            }

            BoundingBox rootBoundingBox = MathUtils.GetDiscreteBox(sceneSize, edgeSize);
            // Must run before the root is constructed, because its constructor reads the level-0
            // step.
            GenerateSettings(rootBoundingBox);
            OctTreeNode rootNode = new OctTreeNode(rootBoundingBox, 0);
            return rootNode;
        }

        /// <summary>
        /// Генерация настроек октарного дерева
        /// </summary>
        private static void GenerateSettings(BoundingBox rootBoundingBox)
        {
            for (Int32 i = 0; i < OctTreeSettings.LevelsCount; i++)
            {
                Int32 levelEdgeSize = OctTreeSettings.LeafSize;
                // Level i children have edge LeafSize * 4^(LevelsCount-1-i): 1024, 256 and 64 for
                // levels 0, 1 and 2.
                for (Int32 j = 0; j < OctTreeSettings.LevelsCount - 1 - i; j++)
                {
                    levelEdgeSize *= 4;
                }
                OctTreeSettings.LevelsNodesSize[i] = levelEdgeSize;
                if (i < OctTreeSettings.LevelsCount)
                {
                    if (i == 0)
                    {
                        // Only the root's grid depends on the scene: a root box spanning 2048 x
                        // 1024 x 1024 gives (2, 1, 1) children.
                        OctTreeSettings.LevelsNodesCount[i] = (rootBoundingBox.Max - rootBoundingBox.Min) / levelEdgeSize;
                    }
                    else
                    {
                        OctTreeSettings.LevelsNodesCount[i] = new Vector3(4);
                    }
                }
            }
        }

        /// <summary>
        /// Заполнить все соответствующие потомковые узлы компонентами
        /// </summary>
        private static void FillNodes(OctTreeNode rootNode, List<IComponentBase> components)
        {
            foreach (OctTreeComponent component in components)
            {
                // Non-static components are skipped here and are always reported as drawn by
                // OctTree.Draw.
                if (component.IsStatic)
                {
                    BoundingBox currentComponentBox = component.GetBox();
                    BoundingBox discreteComponentBox = MathUtils.GetDiscreteBox(currentComponentBox, OctTreeSettings.LeafSize);

                    // Walks every LeafSize cell of the component's discretized box: a sphere of
                    // radius 40 at (128,128,128) spans 88..168, and if that snaps to 64..192 the
                    // loops test 2 cells per axis, 8 in all.
                    for (Single i = discreteComponentBox.Min.X; i < discreteComponentBox.Max.X; i += OctTreeSettings.LeafSize)
                    {
                        for (Single j = discreteComponentBox.Min.Y; j < discreteComponentBox.Max.Y; j += OctTreeSettings.LeafSize)
                        {
                            for (Single k = discreteComponentBox.Min.Z; k < discreteComponentBox.Max.Z; k += OctTreeSettings.LeafSize)
                            {
                                Vector3 corner = new Vector3(i, j, k);
                                BoundingBox leafBox = new BoundingBox(corner, corner + new Vector3(OctTreeSettings.LeafSize));

                                ContainmentType containment = component.Contains(leafBox);
                                if (containment == ContainmentType.Contains || containment == ContainmentType.Intersects)
                                {
                                    OctTreeLeaf leaf = (OctTreeLeaf)rootNode.FindLeaf(corner);
                                    if (leaf.Components == null)
                                    {
                                        leaf.Components = new List<OctTreeComponent>();
                                    }
                                    leaf.Components.Add(component);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
