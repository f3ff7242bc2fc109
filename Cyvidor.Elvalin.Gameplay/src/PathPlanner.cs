/*
 * Plans movement for one character over the scene's shared node graph. It picks random destination
 * nodes, snaps the character's position and the target to their nearest nodes that are not marked
 * impassable, runs A* between them and smooths the result. SetTempImpassable marks nodes just
 * ahead of the character's move direction. That list is handed to both A* and the smoother and is
 * left out of nearest-node lookups, so it has to be filled before RequestPathToPosition to have
 * any effect. CanMove places a small physics box toward a point to test whether anything but the
 * character's own actor is in the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvidor.Elvalin.Core;
using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Physics;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Gameplay
{
    public class PathPlanner
    {
        private SparseGraph graph;
        private GameplayCharacterComponent characterComponent;

        /// <summary>
        /// Node indices are only ever added here, and the same index can be added more than once;
        /// the list is exposed through TempImpassable, so any clearing goes through that reference.
        /// </summary>
        private List<int> tempImpassable = new List<int>();

        public List<int> TempImpassable
        {
            get { return tempImpassable; }
        }

        public PathPlanner(GameplayCharacterComponent characterComponent)
        {
            this.characterComponent = characterComponent;
            graph = this.characterComponent.GameplayScene.Graph;
        }

        public Vector3 GetRandomDestionation()
        {
            // Picks any node index in the range from 0 up to Count, including nodes marked
            // impassable.
            return graph.Nodes[RandomByTicks.Next(0, graph.Nodes.Count)];
        }

        public Vector3 GetRandomDestionation(float minRadius, float maxRadius)
        {
            float distance;

            Vector3 dest;
            Vector3 position = this.characterComponent.Position;
            // If no node lies in the ring, this falls back to any random node. Otherwise the loop
            // below keeps rejecting picks until it lands in the ring, so it always terminates; for
            // example, with radii 5 and 10, a node 3 away is rejected.
            if (!graph.Nodes.Exists(n => Vector3.Distance(position, n) >= minRadius && Vector3.Distance(position, n) <= maxRadius))
            {
                return GetRandomDestionation();
            }
            do 
            {
                dest = GetRandomDestionation();
                distance = Vector3.Distance(this.characterComponent.Position, dest);
            } 
            while (
                distance < minRadius ||
                distance > maxRadius);

            return dest;
        }

        public List<PathReturnNode> RequestPathToPosition(Vector3 destination)
        {
            // Both ends are snapped to the nearest passable node, so the returned path runs
            // between nodes and not between the exact positions.
            int positionNode = GetClosestNodeToPosition(this.characterComponent.Position);
            int destinationNode = GetClosestNodeToPosition(destination);

            AStar aStar = new AStar(this.graph, positionNode, destinationNode);
            aStar.Impassable = tempImpassable;
            List<PathReturnNode> path = aStar.FindPath();
            // Null means A* found no route between the two nodes.
            if (path == null) return null;

            PathSmooter pathSmoother = new PathSmooter(graph, 0.4f);
            pathSmoother.Impassable = tempImpassable;
            pathSmoother.SmoothPath(path);

            return path;
        }

        public void SetTempImpassable()
        {
            Vector2 dir = new Vector2(((PhysicsCharacterComponent) characterComponent.PhysicsComponent).MoveDirection.X, ((PhysicsCharacterComponent)characterComponent.PhysicsComponent).MoveDirection.Z);
            Vector2 n_dir = Vector2.Normalize(dir);

            // posto node-ovi ne mogu biti blize od 2 overlap sa njima ce biti samo za cvor
            // koji je blizi a ne za ostale.
            n_dir *= 1.0f;

            // The probe point is one unit ahead of the character horizontally and 0.5 below it;
            // for example, a character at (0,1,0) moving along +X probes (1,0.5,0), and every node
            // closer than 1.0 to that point is marked.
            Vector3 checkPos = new Vector3(characterComponent.Position.X + n_dir.X, characterComponent.Position.Y - 0.5f, characterComponent.Position.Z + n_dir.Y);

            for (int i = 0; i < this.graph.Nodes.Count; i++)
            {
                if (Vector3.Distance(this.graph.Nodes[i], checkPos) < 1.0f)
                {
                    tempImpassable.Add(i);
                }
            }
        }

        public bool CanMove(Vector3 edge)
        {
            StillDesign.PhysX.Scene _physX = this.characterComponent.GameplayScene.PhysicsScene.Scene;

            Vector2 from = new Vector2(characterComponent.Position.X, characterComponent.Position.Z);
            Vector2 to = new Vector2(edge.X, edge.Z);
            float distance = Vector2.Distance(from, to);

            StillDesign.PhysX.Box box = new StillDesign.PhysX.Box();
            box.Size = new Vector3(0.2f, 0.7f, 0.2f);

            // Within 0.4 horizontal units, the box sits on the target itself, raised 0.65.
            // Otherwise it sits 0.4 units from the character toward the target, at the character's
            // height plus 0.1.
            if (distance < 0.4f) 
            {               
                box.Center = new Vector3(edge.X, edge.Y + 0.35f + 0.3f, edge.Z);
            }
            else
            {

                Vector2 dir = Vector2.Normalize(Vector2.Subtract(to, from));
                dir *= 0.4f;
                box.Center = new Vector3(characterComponent.Position.X + dir.X, characterComponent.Position.Y - 0.55f + 0.35f + 0.3f, characterComponent.Position.Z + dir.Y);
            }

            StillDesign.PhysX.Shape[] shapes = _physX.OverlappedShapes(
                box,
                StillDesign.PhysX.ShapesType.All,
                uint.MaxValue,
                null,
                true);

            // The way counts as clear when nothing overlaps, or when the only overlapping shape
            // belongs to the character's own actor; any other shape blocks movement.
            if (shapes.Length == 0)
            {
                return true;
            }

            if (shapes.Length == 1 && object.ReferenceEquals(shapes[0].Actor, characterComponent.PhysicsComponent.Actor))
            {
                return true;
            }

            return false;
        }

        private int GetClosestNodeToPosition(Vector3 position)
        {
            float minDist = float.MaxValue;
            // Stays 0 if every node is impassable or the graph is empty.
            int minNode = 0; //  tj najblizi node od position-a

            for (int i = 0; i < graph.Nodes.Count; i++)
            {
                if (!tempImpassable.Contains(i))
                {
                    float dist = Vector3.Distance(position, graph.Nodes[i]);
                    if (dist < minDist)
                    {
                        minDist = dist;
                        minNode = i;
                    }
                }
            }

            return minNode;
        }
    }
}
