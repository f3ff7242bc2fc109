/*
 * Holds the scene's component list and an octree built over it, and each frame turns a view and
 * projection into the list of components to render. SceneSize must be assigned before
 * LoadComponents, which hands both to OctTreeNodeGenerator to build the root node. Draw uses that
 * root to cull static components by frustum.
 */
using System.Collections.Generic;
using Cyvidor.Elvalin;
using Cyvidor.Elvalin.Core;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.OctTreeClasses
{
    /// <summary>
    /// Октарное дерево
    /// </summary>
    public class OctTree
    {
        private List<IComponentBase> components;
        private OctTreeNode rootNode;
        private BoundingBox sceneSize;

        public List<IComponentBase> Components
        {
            set { components = value; }
            get { return components; }
        }
        public BoundingBox SceneSize
        {
            set { sceneSize = value; }
            get { return sceneSize; }
        }

        public OctTree()
        { }

        public void LoadComponents(List<IComponentBase> components)
        {
            this.components = components;
            // Needs sceneSize set beforehand; calling Draw before this call fails on the null root
            // node.
            rootNode = OctTreeNodeGenerator.Generate(sceneSize, components);
        }

        /// <summary>
        /// Обновить все данные
        /// </summary>
        public virtual void Update()
        {
        }

        public virtual void Draw(Matrix view, Matrix projection, ref List<OctTreeComponent> drawedComponents)
        {
            drawedComponents.Clear();
            // Every element must be an OctTreeComponent or the foreach cast throws; flags are
            // cleared so that only leaves reached this frame mark their components.
            foreach (OctTreeComponent component in components)
            {
                component.IsDrawed = false;
            }
            BoundingFrustum boundingFrustum = new BoundingFrustum(view * projection);
            rootNode.Draw(ref boundingFrustum);

            foreach (OctTreeComponent component in components)
            {
                // Dynamic components are never placed in leaves, so they bypass culling and are
                // always returned.
                if (!component.IsStatic)
                {
                    component.IsDrawed = true;
                }
            }

            foreach (OctTreeComponent component in components)
            {
                if (component.IsDrawed)
                {
                    drawedComponents.Add(component);
                }
            }
        }
    }
}
