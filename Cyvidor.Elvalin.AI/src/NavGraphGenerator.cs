/*
 * Samples the scene on an XZ grid spaced one character diameter apart and casts a ray straight
 * down through each column. It keeps every hit on a static, unnamed, upward-facing surface whose
 * probe box overlaps no shape. Load runs BuildNodes before BuildConnections, which links every
 * pair of nodes lying one grid step apart horizontally and within 0.3 vertically. Edges[i] lists
 * the edges leaving node i, and Connections holds the same links as flat pairs of endpoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Physics;
using StillDesign.PhysX;

namespace Cyvidor.Elvalin.AI
{
    public class NavGraphGenerator
    {
        /// <summary>
        /// 地图大小
        /// </summary>
        public BoundingBox SceneSize { get; set; }
        public PhysicsScene PhysicsScene { get; set; }

        /// <summary>
        /// 节点列表
        /// </summary>
        public List<Vector3> Nodes { get; private set; }

        /// <summary>
        /// 连接列表
        /// </summary>
        public List<Vector3> Connections { get; private set; }
        /// <summary>
        /// 连接表
        /// </summary>
        public List<List<NavGraphEdge>> Edges { get;private set; }

        /// <summary>
        /// 角色直径
        /// </summary>
        private float characterDiameter;
        /// <summary>
        /// 角色身高
        /// </summary>
        private float characterHeight = 2;
        /// <summary>
        /// 角色半径加误差值
        /// </summary>
        private float characterRadiusE;

        public NavGraphGenerator(BoundingBox sceneSize, PhysicsScene physicsScene)
        {
            this.SceneSize = sceneSize;
            this.PhysicsScene = physicsScene;
            characterDiameter = 0.4f;
            // The margin is diameter plus 0.01, i.e. 0.41. Nodes 0.4 apart on X, Z or both count
            // as neighbours; nodes 0.8 apart do not.
            characterRadiusE = characterDiameter + 0.01f;
        }
        /// <summary>
        /// 加载
        /// </summary>
        public virtual void Load()
        {
            BuildNodes();
            BuildConnections();
        }
        /// <summary>
        /// 构建节点
        /// </summary>
        private void BuildNodes()
        {
            Nodes = new List<Vector3>(100000);
            // Rounds the minimum to the grid and steps one cell in. For Min.Z = 1.0 and diameter
            // 0.4: 1.0 % 0.4 = 0.2, so 0.8 + 0.4 = 1.2.
            float minz = SceneSize.Min.Z - SceneSize.Min.Z % characterDiameter + characterDiameter;
            float minx = SceneSize.Min.X - SceneSize.Min.X % characterDiameter + characterDiameter;
            // With height 2 the probe box is placed 1.3 above the hit point (2 / 2 + 0.3).
            var height = characterHeight / 2f + 0.3f;
            //检测是否可以站立的盒子，高度小于角色，防止头顶被挡
            var boxSize = new Vector3(characterDiameter, characterHeight - 0.3f, characterDiameter);
            for (var x = minx; x < SceneSize.Max.X; x += characterDiameter)
            {
                for (var z = minz; z < SceneSize.Max.Z; z += characterDiameter)
                {
                    var ry = new StillDesign.PhysX.Ray(new Vector3(x, SceneSize.Max.Y, z), Vector3.Down);//射线
                    RaycastHit[] rs = PhysicsScene.Scene.RaycastAllShapes(ry, ShapesType.Static);
                    // Every qualifying hit in a column becomes a node, so stacked floors yield
                    // several nodes with the same X and Z.
                    foreach (var r in rs)
                    {
                        // A normal Y above 0.8 keeps surfaces tilted less than about 37 degrees
                        // from horizontal; shapes whose actor has a name are skipped.
                        if (string.IsNullOrEmpty(r.Shape.Actor.Name) && r.WorldNormal.Y > 0.8f)
                        {
                            Box mBox = new Box(new Vector3(x, r.WorldImpact.Y + height, z), boxSize);
                            Shape[] shapes = PhysicsScene.Scene.OverlappedShapes(mBox, ShapesType.All, uint.MaxValue, null, true);
                            // The overlap query covers all shape types, so any shape inside the
                            // box rejects the spot, not only static ones.
                            if (shapes.Length == 0)
                            {
                                Nodes.Add(r.WorldImpact);                                
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 构建连接
        /// </summary>
        private void BuildConnections()
        {
            // Capacity assumes up to 8 neighbours per node, with two endpoints each.
            Connections = new List<Vector3>(Nodes.Count*8*2);
            Edges = new List<List<NavGraphEdge>>(Nodes.Count);

            for (int i = 0; i < Nodes.Count; i++)
            {
                Vector3 first = Nodes[i];
                var es = new List<NavGraphEdge>();
                Edges.Add(es);
                // Every pair is tested in both orders, O(n²) in node count. Each link therefore
                // yields an edge in both directions and appears twice in Connections.
                for (int j = 0; j < Nodes.Count; j++)
                {
                   
                    if (i != j)
                    {
                        Vector3 Second = Nodes[j];

                        if (MathHelper.Distance(first.X, Second.X) <= characterRadiusE &&
                            MathHelper.Distance(first.Z, Second.Z) <= characterRadiusE && 
                            MathHelper.Distance(first.Y, Second.Y)<=0.3f)
                        {
                            Connections.Add(first);
                            Connections.Add(Second);
                            es.Add(new NavGraphEdge(i, j));
                        }
                    }
                }
            }            
        }
        public virtual void Update(GameTime gameTime)
        {
        }
    }
}
