/*
 * Shortens an A* result in place by dropping intermediate points when graph nodes cover a straight
 * corridor between two farther points. SmoothPath keeps an anchor and tests ever farther path
 * points against it with CanWalkBetween. That method floods outward from the anchor's node over
 * graph edges in CharacterWidth steps across the XZ plane. It fails as soon as a grid spot inside
 * the corridor has no walkable neighbour node. IsPositionInLine decides which spots belong to the
 * corridor. lineNodes and pathInfo are scratch state reused by each check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.AI
{
    public class PathSmooter
    {
        /// <summary>
        /// 路径图
        /// </summary>
        public SparseGraph Graph { get; set; }
        /// <summary>
        /// 角色直径
        /// </summary>
        public float CharacterWidth { get; set; }
        /// <summary>
        /// 障碍物
        /// </summary>
        public List<int> Impassable { get; set; }

        /// <summary>
        /// Breadth-first frontier and visited set for CanWalkBetween; both are cleared at the start
        /// of each call.
        /// </summary>
        private Queue<int> lineNodes;
        private List<int> pathInfo;

        /// <summary>
        /// 逐步检测平滑 8个方向
        /// </summary>
        private Point[] directions = new Point[]
        {
                new Point(-1,-1), //左上
                new Point(0,-1), //上
                new Point(1,-1), //右上
                new Point(-1,0), //左
                new Point(1,0), //右
                new Point(-1,1), //左下
                new Point(0,1), //下
                new Point(1,1), //右下
        };


        /// <summary>
        /// characterWidth must equal the graph's node spacing, because candidate spots are matched
        /// to nodes within 0.01.
        /// </summary>
        public PathSmooter(SparseGraph graph, float characterWidth)
        {
            this.Graph = graph;
            this.CharacterWidth = characterWidth;
            pathInfo = new List<int>();
            lineNodes = new Queue<int>();
        }

        /// <summary>
        /// 路径平滑
        /// </summary>
        /// <param name="path"></param>
        public void SmoothPath(List<PathReturnNode> path)
        {
            var pathIndexToRemove = new List<int>();
            var i = 0; //路径第一个点
            var next = i + 2; //路径第一个点之后的点
            var newPositionToGoBack = -1; //可以走到的边缘节点

            // Example with five points all walkable from point 0: tests at 2, 3 and 4 mark 1 and
            // 2, and 3 is marked after the loop. Only points 0 and 4 are left. Paths of two or
            // fewer points are left untouched.
            while (next < path.Count)
            {
                var currentPosition = path[i];
                next = i + 2; //从起点下一个点开始缩进测试
                for (; next < path.Count; next++)
                {
                    var possiblePosition = path[next];

                    //检查是否可以从起点走到这一点
                    if (CanWalkBetween(currentPosition.Pos, possiblePosition.Pos))
                    {
                        // A new success supersedes the previous candidate, which now lies strictly
                        // between the anchor and a reachable point.
                        if (newPositionToGoBack >= 0)
                        {
                            pathIndexToRemove.Add(newPositionToGoBack);
                        }
                        newPositionToGoBack = next - 1; //存储当前可以去的最近的点
                    }
                    else
                    {
                        if (newPositionToGoBack >= 0)
                        {
                            pathIndexToRemove.Add(newPositionToGoBack);
                        }
                        // Failing at index next means the anchor reaches next-1 but not next. For
                        // example, anchor 0 reaching 2 but not 3 removes 1 and makes 2 the anchor.
                        i = next - 1; //若当前路径点无法到达，则判定不是直线，则走不到就从上个可以走的点node中的不可走的点检测
                        newPositionToGoBack = -1;
                        break;
                    }
                }
            }
            // The candidate from the last successful test before the path's end is dropped too.
            if (newPositionToGoBack >= 0)
            {
                pathIndexToRemove.Add(newPositionToGoBack);
            }

            //删除当前节点到下一个节点之间的点
            for (int j = 0; j < pathIndexToRemove.Count; j++)
            {
                // Indices were collected in ascending order, so each earlier removal shifts later
                // ones down by one, and subtracting j compensates. In the five-point example,
                // RemoveAt runs three times on index 1.
                path.RemoveAt(pathIndexToRemove[j] - j);
            }
        }

        /// <summary>
        /// 是否可以从位置1走到位置2
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        /// <returns></returns>
        private bool CanWalkBetween(int pos1, int pos2)
        {
            // Only X and Z are used; height differences are ignored here.
            var position1 = new Vector2(Graph.Nodes[pos1].X, Graph.Nodes[pos1].Z);
            var position2 = new Vector2(Graph.Nodes[pos2].X, Graph.Nodes[pos2].Z);

            var middlePosition = (position1 + position2) / 2f;

            var distance = Vector2.Distance(position1, position2);
            var positionRadius = distance / 2;

            lineNodes.Clear();
            pathInfo.Clear();
            lineNodes.Enqueue(pos1);

            while (lineNodes.Count > 0)
            {
                var tempP = lineNodes.Dequeue();

                foreach (var dir in directions)
                {
                    var newPosition = new Vector2(Graph.Nodes[tempP].X + (dir.X * CharacterWidth), Graph.Nodes[tempP].Z + (dir.Y * CharacterWidth));

                    // Only spots strictly inside the circle whose diameter is the segment are
                    // tested. From (0,0) to (1.6,0) the centre is (0.8,0) and the radius 0.8, so
                    // (0.4,0) is checked and (-0.4,0) is skipped.
                    if (Vector2.Distance(newPosition, middlePosition) > positionRadius - 0.001) { continue;}

                    if (!IsPositionInLine(newPosition, position1, position2, distance)) {  continue;}

                    //检测到了起点，则可以从起点走到终点，否则无法从起点走到终点，则走其他的直线点
                    bool foundStarPoint = false;

                    // The spot must coincide, within 0.01, with a neighbour of the current node
                    // that is not impassable. Otherwise the corridor has a gap and the whole test
                    // fails.
                    foreach (var n in Graph.Edges[tempP])
                    {
                        var p = new Vector2(Graph.Nodes[n.To].X, Graph.Nodes[n.To].Z);

                        if (Vector2.Distance(newPosition, p) < 0.01 && (Impassable == null || !Impassable.Contains(n.To)))
                        {
                            // pathInfo keeps a node from being queued twice, which limits the
                            // flood to nodes reached through corridor spots.
                            if (!pathInfo.Contains(n.To))
                            {
                                lineNodes.Enqueue(n.To);
                                pathInfo.Add(n.To);
                            }
                            foundStarPoint = true;
                            break;                            
                        }                        
                    }

                    if (!foundStarPoint) 
                        return false;
                }
            }

            // Reached when the flood runs out without finding a gap.
            return true;
        }

        /// <summary>
        /// 判断一个点是否在直线上
        /// </summary>
        /// <param name="newPosition"></param>
        /// <param name="position1"></param>
        /// <param name="position2"></param>
        /// <returns></returns>
        private bool IsPositionInLine(Vector2 newPosition, Vector2 position1, Vector2 position2, float distance)
        {
            //检测移动行的宽度
            for (float x = newPosition.X - CharacterWidth / 2 ; x <= newPosition.X + CharacterWidth / 2 +0.001; x+=CharacterWidth)
            {
                for (float y = newPosition.Y - CharacterWidth / 2; y <= newPosition.Y + CharacterWidth / 2 +0.001; y+=CharacterWidth)
                {

                    // The two loops visit the four corners of a square of side CharacterWidth
                    // centred on the spot. With width 0.4 and spot (1,1), the corners sit at 0.8
                    // and 1.2 on each axis, and the +0.001 keeps the upper corner despite float
                    // error.
                    var pNow = new Vector2(x, y);
                    var p = new Vector3(Vector2.Distance(pNow, position1), Vector2.Distance(pNow, position2), distance);
                    // TriangleHeight receives the two corner-to-endpoint distances and the segment
                    // length. The spot counts as on the line if any corner's value is below half
                    // the width minus 0.001, which is 0.199 for width 0.4.
                    float height = MathUtils.TriangleHeight(p);

                    if (height < CharacterWidth / 2 - 0.001)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
