/*
 * Tests the navigation layer: NavGraphGenerator samples walkable nodes from a physics scene, AStar
 * searches a SparseGraph, and PathSmooter thins an AStar path in place. The later tests build
 * synthetic grids with Grid and name nodes by cell through Node, so paths can be checked in cell
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvidor.Elvalin.AI;
using Cyvidor.Elvalin.Physics;
using Microsoft.Xna.Framework;
using Xunit;

public class NavigationTests
{
    [Fact]
    public void GeneratorFindsGroundNodesLinkedToNeighboursButNoneUnderABox()
    {
        var physicsScene = new PhysicsScene();
        new Stage().FlatLandscape(physicsScene, 33, new Vector3(-16, 0, -16));
        new PhysicsBoxComponent(physicsScene, new Vector3(1, 2, 1));   // stands on the ground at the origin

        // An 8 m square round the box, from 10 m below to 5 m above the ground at y = 0.
        var generator = new NavGraphGenerator(new BoundingBox(new Vector3(-4, -10, -4), new Vector3(4, 5, 4)), physicsScene);
        generator.Load();

        // The edge lengths checked below fit a spacing near 0.4 m, with straight links of 0.4 and
        // diagonals of about 0.57. So roughly 20 x 20 ground nodes fit the square, a few fewer
        // under the box.
        List<Vector3> ground = generator.Nodes.Where(n => Math.Abs(n.Y) < 0.01f).ToList();
        Assert.True(ground.Count > 300);
        Assert.DoesNotContain(ground, n => Math.Abs(n.X) < 0.5f && Math.Abs(n.Z) < 0.5f);
        for (int i = 0; i < generator.Nodes.Count; i++)
        {
            Vector3 node = generator.Nodes[i];
            Assert.All(generator.Edges[i], e => Assert.InRange(Vector3.Distance(node, generator.Nodes[e.To]), 0.39f, 0.58f));
            // These nodes lie clear of both the box and the region's edges at ±4, so each keeps
            // all eight neighbours.
            if (Math.Abs(node.X) < 3 && Math.Abs(node.Z) > 1 && Math.Abs(node.Z) < 3)
                Assert.Equal(8, generator.Edges[i].Count);
        }
    }

    // Nodes 0.4 apart on the cells that the given test keeps, linked to their eight neighbours.
    static SparseGraph Grid(int width, int depth, Func<int, int, bool> keep)
    {
        // Edges gets one list per node at the same index. The 0.41 tolerance takes every kept cell
        // one step away on either axis or on both, up to eight.
        var graph = new SparseGraph { Nodes = new List<Vector3>(), Edges = new List<List<NavGraphEdge>>() };
        for (int x = 0; x < width; x++)
            for (int z = 0; z < depth; z++)
                if (keep(x, z))
                    graph.Nodes.Add(new Vector3(x * 0.4f, 0, z * 0.4f));
        for (int i = 0; i < graph.Nodes.Count; i++)
        {
            Vector3 a = graph.Nodes[i];
            graph.Edges.Add(Enumerable.Range(0, graph.Nodes.Count)
                .Where(j => j != i && Math.Abs(graph.Nodes[j].X - a.X) < 0.41f && Math.Abs(graph.Nodes[j].Z - a.Z) < 0.41f)
                .Select(j => new NavGraphEdge(i, j)).ToList());
        }
        return graph;
    }

    /// <summary>
    /// Gives -1 for a dropped cell. Exact equality holds because the position comes from the same
    /// expression as in Grid.
    /// </summary>
    static int Node(SparseGraph graph, int x, int z) { return graph.Nodes.IndexOf(new Vector3(x * 0.4f, 0, z * 0.4f)); }

    [Fact]
    public void AStarGoesAroundImpassableNodesAndGivesNullWithoutAWay()
    {
        SparseGraph graph = Grid(5, 5, (x, z) => true);
        // The wall fills x = 2 for z = 0 .. 3, so the only way across passes (2,4).
        var wall = Enumerable.Range(0, 4).Select(z => Node(graph, 2, z)).ToList();
        var aStar = new AStar(graph, Node(graph, 0, 0), Node(graph, 4, 0)) { Impassable = wall };

        List<PathReturnNode> path = aStar.FindPath();

        Assert.Equal(Node(graph, 0, 0), path.First().Pos);
        Assert.Equal(Node(graph, 4, 0), path.Last().Pos);
        Assert.DoesNotContain(path, n => wall.Contains(n.Pos));
        Assert.Contains(path, n => n.Pos == Node(graph, 2, 4));
        for (int i = 1; i < path.Count; i++)
            Assert.Contains(graph.Edges[path[i - 1].Pos], e => e.To == path[i].Pos);

        wall.Add(Node(graph, 2, 4));
        Assert.Null(new AStar(graph, Node(graph, 0, 0), Node(graph, 4, 0)) { Impassable = wall }.FindPath());

        // However many searches one instance ran with the way walled off, it finds the way once it opens.
        List<int> gap = wall.Take(4).ToList();
        for (int n = 0; n < 130; n++)
        {
            var search = new AStar(graph, Node(graph, 0, 0), Node(graph, 4, 0)) { Impassable = wall };
            for (int k = 0; k < n; k++)
                search.FindPath();
            search.Impassable = gap;
            Assert.NotNull(search.FindPath());
        }
    }

    [Fact]
    public void SmootherDropsTheMiddleOfAStraightPathAndKeepsACorner()
    {
        SparseGraph line = Grid(12, 3, (x, z) => true);
        List<PathReturnNode> straight = new AStar(line, Node(line, 0, 1), Node(line, 11, 1)).FindPath();
        // Each step along the middle row moves one cell in x, so all 12 nodes from x = 0 to 11
        // stay.
        Assert.Equal(12, straight.Count);
        new PathSmooter(line, 0.4f).SmoothPath(straight);
        Assert.Equal(2, straight.Count);
        Assert.Equal(Node(line, 0, 1), straight.First().Pos);
        Assert.Equal(Node(line, 11, 1), straight.Last().Pos);
        List<PathReturnNode> shortLine = new AStar(line, Node(line, 0, 1), Node(line, 4, 1)).FindPath();
        new PathSmooter(line, 0.4f).SmoothPath(shortLine);
        Assert.Equal(2, shortLine.Count);

        // An L-shaped corridor: along the bottom, then up the right side.
        SparseGraph corridor = Grid(12, 12, (x, z) => z < 3 || x > 8);
        // The start lies in the bottom band (rows 0 .. 2) and the end in the right band (columns 9
        // .. 11).
        List<PathReturnNode> bent = new AStar(corridor, Node(corridor, 0, 1), Node(corridor, 10, 11)).FindPath();
        int before = bent.Count;
        new PathSmooter(corridor, 0.4f).SmoothPath(bent);
        Assert.True(bent.Count < before);
        // Start, the two nodes round the corner, the end: no waypoint left between two that see each other.
        Assert.Equal(4, bent.Count);
        Assert.Contains(bent, n => n.Position.X > 8 * 0.4f - 0.01f && n.Position.Z < 3 * 0.4f);
    }
}
