/*
 * Checks OctTree culling with three radius-5 spheres. Seen from the origin looking along -Z, the
 * static sphere in front is drawn and the static one behind is culled. The dynamic one behind is
 * drawn although it lies outside the frustum.
 */
using System.Collections.Generic;
using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.OctTreeClasses;
using Microsoft.Xna.Framework;
using Xunit;

public class OctTreeTests
{
    /// <summary>
    /// The smallest OctTreeComponent for the test: a fixed sphere whose static flag is chosen.
    /// </summary>
    class SphereComponent : OctTreeComponent
    {
        public SphereComponent(Vector3 center, bool isStatic)
        {
            boundingSphere = new BoundingSphere(center, 5);
            IsStatic = isStatic;
        }

        public override BoundingSphere BoundingSphere
        {
            get { return boundingSphere; }
        }
    }

    [Fact]
    public void CullingDrawsStaticComponentsInFrontAndDynamicOnesAlways()
    {
        var front = new SphereComponent(new Vector3(0, 0, -100), true);
        var behind = new SphereComponent(new Vector3(0, 0, 100), true);
        var dynamicBehind = new SphereComponent(new Vector3(0, 0, 100), false);
        var octTree = new OctTree();
        octTree.SceneSize = new BoundingBox(new Vector3(-3000, -100, -3000), new Vector3(3000, 200, 3000));
        octTree.LoadComponents(new List<IComponentBase> { front, behind, dynamicBehind });

        var drawn = new List<OctTreeComponent>();
        // Vector3.Forward is (0, 0, -1), so the sphere at z = -100 is ahead and within the 2000
        // far plane.
        Matrix view = Matrix.CreateLookAt(Vector3.Zero, Vector3.Forward, Vector3.Up);
        Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 4f / 3f, 0.1f, 2000f);
        octTree.Draw(view, projection, ref drawn);

        Assert.Contains(front, drawn);
        Assert.DoesNotContain(behind, drawn);
        Assert.Contains(dynamicBehind, drawn);
    }
}
