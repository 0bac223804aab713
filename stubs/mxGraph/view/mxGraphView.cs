// Stand-in for the mxGraph .NET library: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace com.mxgraph.view
{
    /// <summary>Keeps the absolute bounds of the vertices; drawing them is the host control's.</summary>
    public class mxGraphView
    {
        readonly mxGraph graph;
        readonly Dictionary<mxICell, RectangleF> states = new Dictionary<mxICell, RectangleF>();
        bool valid;

        public mxGraphView(mxGraph graph)
        {
            this.graph = graph;
        }

        /// <summary>Stored only; the bounds below are not scaled.</summary>
        public double Scale { get; set; } = 1;

        /// <summary>Drops the computed bounds (the model does it at each outermost EndUpdate).</summary>
        public void Invalidate()
        {
            states.Clear();
            valid = false;
        }

        /// <summary>Computes the bounds of every vertex again.</summary>
        public void Revalidate()
        {
            Invalidate();
            Walk(graph.Model.Root);
            valid = true;
        }

        /// <summary>
        /// Absolute bounds of a vertex: a child adds its X, Y to its parent's origin; a relative
        /// child of a vertex takes X, Y as fractions of the parent's size; a child of an
        /// edge starts at the middle between the edge's terminals; then Offset is added.
        /// Empty for anything but a vertex.
        /// </summary>
        public RectangleF GetBounds(Object cell)
        {
            if (!valid)
                Revalidate();
            return states.TryGetValue((mxICell)cell, out var r) ? r : RectangleF.Empty;
        }

        /// <summary>The union of all vertex bounds.</summary>
        public RectangleF GetGraphBounds()
        {
            if (!valid)
                Revalidate();
            var result = RectangleF.Empty;
            foreach (var r in states.Values)
                result = result.IsEmpty ? r : RectangleF.Union(result, r);
            return result;
        }

        void Walk(mxICell cell)
        {
            if (cell.Vertex)
                Compute(cell);
            for (var i = 0; i < cell.ChildCount(); i++)
                Walk(cell.GetChildAt(i));
        }

        RectangleF Compute(mxICell cell)
        {
            if (cell == null || !cell.Vertex || cell.Geometry == null)
                return RectangleF.Empty;
            if (states.TryGetValue(cell, out var known))
                return known;
            var g = cell.Geometry;
            var p = cell.Parent;
            double x = g.X, y = g.Y;
            if (p != null && p.Edge)
            {
                var s = Compute(p.Source);
                var t = Compute(p.Target);
                x += (s.X + s.Width / 2 + t.X + t.Width / 2) / 2;
                y += (s.Y + s.Height / 2 + t.Y + t.Height / 2) / 2;
            }
            else if (p != null && p.Vertex)
            {
                var pr = Compute(p);
                x = pr.X + (g.Relative ? g.X * pr.Width : g.X);
                y = pr.Y + (g.Relative ? g.Y * pr.Height : g.Y);
            }
            if (g.Offset != null)
            {
                x += g.Offset.X;
                y += g.Offset.Y;
            }
            var r = new RectangleF((float)x, (float)y, (float)g.Width, (float)g.Height);
            states[cell] = r;
            return r;
        }
    }

    /// <summary>Named styles: PutCellStyle(name, key -> value), looked up in Styles.</summary>
    public class mxStylesheet
    {
        public Dictionary<string, Dictionary<string, Object>> Styles { get; } = new Dictionary<string, Dictionary<string, Object>>();

        public void PutCellStyle(string name, Dictionary<string, Object> style)
        {
            Styles[name] = style;
        }
    }
}
