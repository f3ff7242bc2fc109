/*
 * Base for scene objects placed in the octree: it carries the flags the tree reads while building
 * and culling, and answers cell tests from a bounding sphere.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.OctTreeClasses
{
    /// <summary>
    /// Компонент октарного дерева
    /// </summary>
    public abstract class OctTreeComponent : IComponentBase
    {
        protected OctTree octTree;
        protected BoundingSphere boundingSphere;

        protected Boolean isDrawed;
        protected Boolean isStatic;

        public abstract BoundingSphere BoundingSphere
        { get; }

        public OctTree OctTree
        {
            get { return octTree; }
            set { octTree = value; }
        }

        public Boolean IsDrawed
        {
            get { return isDrawed; }
            set { isDrawed = value; }
        }

        public Boolean IsStatic
        {
            get { return isStatic; }
            set { isStatic = value;}
        }

        public OctTreeComponent()
        {
            // Components start static, so the generator puts them into leaves unless this flag is
            // cleared.
            isStatic = true;
        }

        public virtual void Update()
        { }

        public virtual void Draw()
        {
            // Called by visible leaves; an override that skips this base call leaves the component
            // out of the result of OctTree.Draw.
            isDrawed = true;
        }

        /// <summary>
        /// Проверить, попадает ли компонент в параллелепипед
        /// </summary>
        public virtual ContainmentType Contains(BoundingBox box)
        {
            // Uses the protected boundingSphere field, not the abstract BoundingSphere property,
            // so a subclass must assign the field for cell tests and GetBox to work.
            return boundingSphere.Contains(box);
        }

        /// <summary>
        /// Получить ограничивающий параллелепипед
        /// </summary>
        public virtual BoundingBox GetBox()
        {
            return BoundingBox.CreateFromSphere(boundingSphere);
        }
    }
}
