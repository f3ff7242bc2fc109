/*
 * Bottom cell of the octree, holding the static components whose spheres touch its LeafSize cube
 * and marking them drawn when the cell is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.OctTreeClasses
{
    //Лист октарного дерева
    public class OctTreeLeaf : OctTreeNode
    {
        private List<OctTreeComponent> components;

        public List<OctTreeComponent> Components
        {
            set { components = value; }
            get { return components; }
        }

        /// <summary>
        /// Level equals OctTreeSettings.LevelsCount here, so the base constructor creates no child
        /// list, and both Draw overloads are replaced.
        /// </summary>
        public OctTreeLeaf(BoundingBox boundingBox, Int32 level)
            : base(boundingBox, level)
        {
        }

        public override void Update()
        {
            base.Update();
        }
        public override void Draw(ref BoundingFrustum boundingFrustum)
        {
            ContainmentType containment = boundingFrustum.Contains(this.BoundingBox);
            if (containment == ContainmentType.Contains || containment == ContainmentType.Intersects)
            {
                this.Draw();
            }
        }
        protected override void Draw()
        {
            // Stays null until FillNodes adds the first component.
            if (components != null)
            {
                foreach (OctTreeComponent component in components)
                {
                    component.Draw();
                }
            }
        }
    }
}
