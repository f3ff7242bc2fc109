/*
 * Finds a route between two fixed node indices of a SparseGraph with A*. Each node has a record in
 * PathInfoGrid, and a priority queue holds node indices keyed by F. The constructor sizes the
 * records to the graph and copies the node positions. FindPath can then run many times, optionally
 * after Impassable changes, and reuses the records by raising the open/closed marker values
 * instead of clearing them. It walks Parrent links back from the target and fills the shared
 * SolvedList, or returns null when the target is unreachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Core;
using Elvalin.Veltanex.Core;

namespace Cyvidor.Elvalin.AI
{
    public struct PathGridNode
    {
        public int Parrent;
        public Vector3 Position;
        public float F;//是一个估价函数，表示要评估出从起点经过当前的节点到达终点的最优花费！(F=G+H)
        public float Gone;//表示已经走过的距离花费  (最优路径需要搜索到)
        public byte OpenOrClosed;//当前值等于关闭标志是一个closed节点，等于开放标志是一个open节点，否则是一个未定义节点
    }
    /// <summary>
    /// 返回节点
    /// </summary>
    public struct PathReturnNode {
        /// <summary>
        /// 路径图节点位置索引
        /// </summary>
        public int Pos;
        /// <summary>
        /// World position copied from the graph node at Pos.
        /// </summary>
        public Vector3 Position;
        /// <summary>
        /// 父节点
        /// </summary>
        public int Parrent;
    }
    /// <summary>
    /// A星寻路
    /// </summary>
    public class AStar
    {      
        //g:起点到当前点的实际花费
        //h:估计一个当前点到终点的所花费（常规设置为直线花费，插值进行最优性搜索）
        //f=g+h:起点到目标点的最小花费估计

        /// <summary>
        /// 路径图
        /// </summary>
        private SparseGraph graph;
        /// <summary>
        /// 开放列表
        /// </summary>
        private PriorityQueue<int, float> OpenList;
        /// <summary>
        /// 网格路径节点
        /// </summary>
        private PathGridNode[] PathInfoGrid;
        /// <summary>
        /// 采用曼哈顿距离计算法
        /// </summary>
        private float Heuristic;
        /// <summary>
        /// 当前处理点
        /// </summary>
        private int Position;
        /// <summary>
        /// 相邻点
        /// </summary>
        private int newPosition;
        
        /// <summary>
        /// Weight multiplied into the axis-distance heuristic in FindPath. The default 1 adds the
        /// plain sum of the absolute X, Y and Z differences.
        /// </summary>
        public int HeuristicEstimate
        {
            get { return HeuristicEstimateVal; }
            set { HeuristicEstimateVal = value; }
        }
        /// <summary>
        /// 结果列表
        /// </summary>
        private List<PathReturnNode> solvedList = new List<PathReturnNode>();
        /// <summary>
        /// Every successful FindPath returns this same list instance, so its contents change on the
        /// next call.
        /// </summary>
        public List<PathReturnNode> SolvedList
        {
            get { return solvedList; }
        }
        
        
        /// <summary>
        /// Scratch copies of the current node's and the neighbour's positions, used inside the
        /// FindPath loop.
        /// </summary>
        private Vector3 PosXYZ;
        private Vector3 newPosXYZ;

        /// <summary>
        /// 障碍物
        /// </summary>
        public List<int> Impassable { get; set; }


        private int HeuristicEstimateVal = 1;
        /// <summary>
        /// Marker pair compared against OpenOrClosed. FindPath raises both by 2 per call, so marks
        /// left by earlier calls never match and count as unvisited.
        /// </summary>
        private byte NodeOpenVal = 1;
        private byte NodeCloseVal = 2;
        private bool nodeFound = false;//下面的循环找寻的结束标志，表示一个请求是否完成，（要么没有找到通路，要么找到一条可能的通路向量）    
        //目标
        private int endPosition;
        //起点
        private int startPosition;
        //行进到当前点的花费
        private float newGone;
        /// <summary>
        /// source and target index graph.Nodes and stay fixed for this instance. graph.Edges needs
        /// one list per node, because FindPath indexes it by node.
        /// </summary>
        public AStar(SparseGraph graph, int source, int target)
        {
            this.graph = graph;
            OpenList = new PriorityQueue<int, float>();
            PathInfoGrid = new PathGridNode[graph.Nodes.Count];
            startPosition = source;
            endPosition = target;

            for (int i = 0; i < PathInfoGrid.Length; i++)
            {
                PathInfoGrid[i].Position = graph.Nodes[i];                
            }   
        }


        /// <summary>
        /// 寻找路径
        /// </summary>
        /// <returns>返回的路径节点</returns>
        public List<PathReturnNode> FindPath()
        {             
            nodeFound = false;
            //加2避免和之前标记的点混淆
            NodeOpenVal += 2;
            NodeCloseVal += 2;//此时NodeCloseVal老的值已经等于NodeOpenVal,故可以不用考虑closenode[i]老的值，只需要新的值与opennode[i]做比较。节约了一次数组的赋值过程！
            // Trace: the pair climbs 3/4, 5/6, ... 253/254. The next call gives 255 and 256, which
            // wraps to 0 in a byte, so every mark is zeroed and the pair restarts at 1/2.
            if (NodeCloseVal < NodeOpenVal)//标记回绕：清除旧标记，从头开始
            {
                for (int i = 0; i < PathInfoGrid.Length; i++) { PathInfoGrid[i].OpenOrClosed = 0; }
                NodeOpenVal = 1;
                NodeCloseVal = 2;
            }
            OpenList.Clear();//开放列表清空
            
            Position = startPosition;//源点送入position

            PathInfoGrid[Position].Gone = 0;

            PathInfoGrid[Position].F = HeuristicEstimateVal;
            PathInfoGrid[Position].Parrent = Position;//起点的父节点就是自己
            PathInfoGrid[Position].OpenOrClosed = NodeOpenVal;
            //先将起点入优先队列
            OpenList.Enqueue(Position, 1);

            while (OpenList.Count > 0)
            {
                //取出最优点的索引
                var item = OpenList.Dequeue();
                Position = item.Value;
                // A shorter route re-enqueues a node without removing its older entry, so a node
                // can appear more than once; stale copies of an already closed node are skipped
                // here.
                if (PathInfoGrid[Position].OpenOrClosed == NodeCloseVal) { continue; }

                PathInfoGrid[Position].OpenOrClosed = NodeCloseVal;

                PathGridNode tnode = PathInfoGrid[Position];
                PosXYZ = tnode.Position;

                // The target is accepted only when dequeued, not when first seen as a neighbour.
                // Until then a cheaper route can still overwrite its Parrent and Gone.
                if (Position == endPosition)
                {
                    nodeFound = true;
                    break;
                }


                //判断其邻接点
                foreach (var edge in graph.Edges[Position])
                {
                    newPosXYZ = graph.Nodes[edge.To];//邻接节点
                    newPosition = edge.To;

                    if (PathInfoGrid[newPosition].OpenOrClosed == NodeCloseVal) { continue; }

                    if (Impassable !=null && Impassable.Contains(newPosition)) { continue; }

                    // Edge cost is the straight 3D distance between the two node positions.
                    newGone = PathInfoGrid[Position].Gone + Vector3.Distance(PosXYZ, newPosXYZ);
                    // Equal cost falls through, so a tie re-links the parent and enqueues the node
                    // again.
                    if (PathInfoGrid[newPosition].OpenOrClosed == NodeOpenVal && PathInfoGrid[newPosition].Gone < newGone)
                    {
                        continue;//距离值记录的比较，新的路径比较长，不做变更
                    }

                    //若没有被访问过，或新的路径比较短，代价小，变更为最新的路径点
                    PathInfoGrid[newPosition].Parrent = Position;
                    PathInfoGrid[newPosition].Gone = newGone;

                    //采用曼哈顿距离计算法
                    Heuristic = HeuristicEstimateVal *
                        (
                            MathHelper.Distance(graph.Nodes[endPosition].X, newPosXYZ.X) +
                            MathHelper.Distance(graph.Nodes[endPosition].Y, newPosXYZ.Y) +
                            MathHelper.Distance(graph.Nodes[endPosition].Z, newPosXYZ.Z)
                        );

                    // Example: target at (3,0,4), neighbour at (0,0,0), weight 1 gives a heuristic
                    // of 3+0+4 = 7, added to newGone.
                    PathInfoGrid[newPosition].F = newGone + Heuristic;//由历史累积和+新预估得到的总体 

                    OpenList.Enqueue(newPosition, PathInfoGrid[newPosition].F);//把新的探测点入队
                    PathInfoGrid[newPosition].OpenOrClosed = NodeOpenVal;//检查的新节点开放标志

                }
            }

            // Null rather than an empty list marks an unreachable target; in that case SolvedList
            // keeps its previous contents.
            if (!nodeFound)
            {
                return null;
            }
            solvedList.Clear();
            //循环结束条件：1找到目标节点，	2没有找到或探测完了开放节点链表
            PathGridNode n= PathInfoGrid[endPosition];

            PathReturnNode rnode;
            rnode.Parrent = n.Parrent;
            rnode.Pos = endPosition;
            rnode.Position = n.Position;
            solvedList.Insert(0, rnode);

            // The start's Parrent is itself, so the walk stops there. Inserting at the front
            // leaves the list in start-to-target order. When source equals target, the list holds
            // that single node.
            while (rnode.Pos != startPosition)
            {
                n = PathInfoGrid[rnode.Parrent];
                rnode.Pos = rnode.Parrent;
                rnode.Parrent = n.Parrent;
                rnode.Position = graph.Nodes[rnode.Pos];

                solvedList.Insert(0, rnode);
            }

            return solvedList;
        }

    }
}
