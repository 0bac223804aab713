// Stand-in for the mxGraph .NET library: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using com.mxgraph.model;
using com.mxgraph.view;

namespace com.mxgraph
{
    /// <summary>A graph: the cell model, its view and the named styles.</summary>
    public class mxGraph
    {
        public mxGraphModel Model { get; }
        public mxGraphView View { get; }
        public mxStylesheet Stylesheet { get; } = new mxStylesheet();

        public mxGraph()
        {
            Model = new mxGraphModel();
            View = new mxGraphView(this);
            // Subscribed first, so the view is stale before other listeners redraw.
            Model.Changed += (s, e) => View.Invalidate();
        }

        /// <summary>The layer new cells go into.</summary>
        public Object GetDefaultParent()
        {
            return Model.Root.GetChildAt(0);
        }

        public Object InsertVertex(Object parent, string id, Object value, double x, double y, double width, double height, string style = null)
        {
            var cell = new mxCell(value, new mxGeometry(x, y, width, height), style) { Id = id, Vertex = true };
            Model.Add(parent, cell);
            return cell;
        }

        public Object InsertEdge(Object parent, string id, Object value, Object source, Object target)
        {
            var edge = new mxCell(value, new mxGeometry { Relative = true }, null) { Id = id, Edge = true };
            Model.BeginUpdate();
            try
            {
                Model.Add(parent, edge);
                Model.SetTerminal(edge, source, true);
                Model.SetTerminal(edge, target, false);
            }
            finally
            {
                Model.EndUpdate();
            }
            return edge;
        }

        public Object[] GetChildVertices(Object parent)
        {
            // Invisible children are returned here too; in mxGraph, GetChildVertices and
            // GetChildEdges skip cells that are not visible.
            return Children(parent).Where(c => c.Vertex).ToArray<Object>();
        }

        public Object[] GetChildEdges(Object parent)
        {
            return Children(parent).Where(c => c.Edge).ToArray<Object>();
        }

        /// <summary>The edges whose source is the cell.</summary>
        public Object[] GetOutgoingEdges(Object cell)
        {
            var c = (mxICell)cell;
            var result = new List<Object>();
            for (var i = 0; i < c.EdgeCount(); i++)
            {
                var e = c.GetEdgeAt(i);
                if (e.Source == c && !result.Contains(e))
                    result.Add(e);
            }
            return result.ToArray();
        }

        static IEnumerable<mxICell> Children(Object parent)
        {
            var p = (mxICell)parent;
            for (var i = 0; i < p.ChildCount(); i++)
                yield return p.GetChildAt(i);
        }
    }
}
