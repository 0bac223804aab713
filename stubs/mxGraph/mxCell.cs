// Stand-in for the mxGraph .NET library: only the members this project calls.
using System;
using System.Collections.Generic;
using com.mxgraph.model;

namespace com.mxgraph
{
    /// <summary>A cell of the model: a vertex, an edge or a layer.</summary>
    public interface mxICell
    {
        string Id { get; set; }
        Object Value { get; set; }
        /// <summary>A stylesheet name or inline "key=value;..." pairs.</summary>
        string Style { get; set; }
        mxGeometry Geometry { get; set; }
        bool Visible { get; set; }
        bool Vertex { get; set; }
        bool Edge { get; set; }
        bool Connectable { get; set; }
        mxICell Parent { get; }
        mxICell Source { get; }
        mxICell Target { get; }
        int ChildCount();
        /// <summary>Null past the end.</summary>
        mxICell GetChildAt(int index);
        /// <summary>Detaches and returns the child at index (null past the end).</summary>
        mxICell Remove(int index);
        /// <summary>The edges connected to this cell, as source or target.</summary>
        int EdgeCount();
        mxICell GetEdgeAt(int index);
        mxICell GetTerminal(bool isSource);
        void RemoveFromTerminal(bool isSource);
        void RemoveFromParent();
    }

    public class mxCell : mxICell
    {
        readonly List<mxICell> children = new List<mxICell>();
        readonly List<mxICell> edges = new List<mxICell>();

        public mxCell(Object value = null, mxGeometry geometry = null, string style = null)
        {
            Value = value;
            Geometry = geometry;
            Style = style;
        }

        public string Id { get; set; }
        public Object Value { get; set; }
        public string Style { get; set; }
        public mxGeometry Geometry { get; set; }
        public bool Visible { get; set; } = true;
        public bool Vertex { get; set; }
        public bool Edge { get; set; }
        public bool Connectable { get; set; } = true;
        public mxICell Parent { get; internal set; }
        public mxICell Source { get; internal set; }
        public mxICell Target { get; internal set; }

        public int ChildCount() => children.Count;

        public mxICell GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public mxICell Remove(int index)
        {
            var child = GetChildAt(index);
            if (child != null)
            {
                children.RemoveAt(index);
                ((mxCell)child).Parent = null;
            }
            return child;
        }

        public int EdgeCount() => edges.Count;

        public mxICell GetEdgeAt(int index) => index >= 0 && index < edges.Count ? edges[index] : null;

        public mxICell GetTerminal(bool isSource) => isSource ? Source : Target;

        /// <summary>The terminal forgets this edge (unless it is also the other end) and the end becomes null.</summary>
        public void RemoveFromTerminal(bool isSource)
        {
            var terminal = (mxCell)GetTerminal(isSource);
            if (terminal == null)
                return;
            if (GetTerminal(!isSource) != terminal)
                terminal.edges.Remove(this);
            if (isSource) Source = null; else Target = null;
        }

        public void RemoveFromParent()
        {
            var parent = (mxCell)Parent;
            if (parent != null)
                parent.Remove(parent.children.IndexOf(this));
        }

        internal void Insert(mxCell child)
        {
            child.RemoveFromParent();
            children.Add(child);
            child.Parent = this;
        }

        internal void SetTerminal(mxCell terminal, bool isSource)
        {
            if (GetTerminal(isSource) == terminal)
                return;
            RemoveFromTerminal(isSource);
            if (terminal != null && !terminal.edges.Contains(this))
                terminal.edges.Add(this);
            if (isSource) Source = terminal; else Target = terminal;
        }
    }
}
