/*
 * Directed link between two node indices of the navigation graph. The generator stores one per
 * neighbouring pair in each direction, and A* follows To.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Cyvidor.Elvalin.Core;

namespace Cyvidor.Elvalin.AI
{
    public struct NavGraphEdge
    {
        private int from;
        /// <summary>
        /// 起始节点索引
        /// </summary>
        public int From
        {
            get { return from; }
            set { from = value; }
        }

        private int to;
        /// <summary>
        /// 终点节点索引
        /// </summary>
        public int To
        {
            get { return to; }
            set { to = value; }
        }

        public NavGraphEdge(int from, int to)
        {
            this.from = from;
            this.to = to;
        }
    }
}
