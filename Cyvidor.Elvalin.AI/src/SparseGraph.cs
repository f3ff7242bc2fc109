/*
 * Holds node positions and, per node index, that node's outgoing edge list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.AI
{
    public class SparseGraph
    {
        public List<Vector3> Nodes { get; set; }
        public List<List<NavGraphEdge>> Edges { get; set; }
    }
}
