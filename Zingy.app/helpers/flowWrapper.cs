/*
 * Serializable shape of a diagram: a uid, string properties, its nodes, and edges that join nodes
 * through fromId and toId.
 */
using System.Collections.Generic;

namespace Zingy.helpers
{
    /// <summary>
    /// A diagram file: its properties, nodes and edges.
    /// </summary>
    public class flowWrapper
    {
        public string uid { get; set; }
        public Dictionary<string, string> properties { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Nodes and Edges have no initializer and stay null until assigned.
        /// </summary>
        public List<flowWrapperNode> Nodes { get; set; }
        public List<flowWrapperEdge> Edges { get; set; }
    }

    public class flowWrapperEdge
    {
        public string id { get; set; }
        public string fromId { get; set; }
        public string toId { get; set; }
    }
}
