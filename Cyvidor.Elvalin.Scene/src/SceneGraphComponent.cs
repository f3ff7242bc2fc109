/*
 * Turns a graph of node and connection positions into a scene component. LoadContent fetches the
 * graph shader from the scene. GetOctTreeComponents later hands that shader and both position
 * arrays to a single non-static oct-tree component. LoadContent must run before
 * GetOctTreeComponents, or the render object gets a null effect.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Cyvidor.Elvalin.LandscapeClasses;
using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.Graphics;
using Cyvidor.Elvalin.OctTreeClasses;

namespace Cyvidor.Elvalin.Scene
{
    public class SceneGraphComponent : SceneComponent
    {
        protected Effect effect = null;
        public Vector3[] Nodes { get; set; }
        public Vector3[] Connections { get; set; }

        public SceneGraphComponent(Scene scene)
            : base(scene)
        { }

        public override void LoadContent()
        {
            effect = Scene.GetResource<Effect>("System\\graph");
            base.LoadContent();
        }

        public override List<IComponentBase> GetOctTreeComponents()
        {
            var components = new List<IComponentBase>();

            // This method returns exactly one component for the whole graph.
            OctTreeGraphComponent eComponent = new OctTreeGraphComponent();
            RenderGraph eRenderObject = new RenderGraph();
            eRenderObject.Effect = this.effect;
            // Visible parts are drawn in opaque yellow.
            eRenderObject.Color = new Vector4(1.0f, 1.0f, 0f, 1f);
            // Unvisible parts are drawn in red at 30% alpha.
            eRenderObject.ColorUnvisible = new Vector4(1.0f, 0f, 0f, 0.3f);
            eComponent.Nodes = Nodes;
            eComponent.Connections = Connections;
            eComponent.IsStatic = false;
            eComponent.CustomEffects = new RenderGraph[] { eRenderObject };
            components.Add(eComponent);

            return components;
        }
    }
}
