// Stand-in for the mxGraph .NET library: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace com.mxgraph.model
{
    /// <summary>The cell tree: a root whose child 0 is the default layer.</summary>
    public class mxGraphModel
    {
        readonly HashSet<string> ids = new HashSet<string>();
        int nextId;
        int updateLevel;

        /// <summary>Raised when the outermost BeginUpdate/EndUpdate pair ends.</summary>
        public event EventHandler Changed;

        public mxGraphModel()
        {
            var root = new mxCell { Id = CreateId() };
            root.Insert(new mxCell { Id = CreateId() });
            Root = root;
        }

        internal mxICell Root { get; }

        public void BeginUpdate()
        {
            updateLevel++;
        }

        public void EndUpdate()
        {
            if (--updateLevel == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Appends the cell to the parent; a null id gets a fresh unique one.</summary>
        internal Object Add(Object parent, Object child)
        {
            var cell = (mxCell)child;
            if (cell.Id == null)
                cell.Id = CreateId();
            else
                ids.Add(cell.Id);
            BeginUpdate();
            try { ((mxCell)parent).Insert(cell); }
            finally { EndUpdate(); }
            return cell;
        }

        public mxGeometry GetGeometry(Object cell)
        {
            return ((mxICell)cell).Geometry;
        }

        public void SetGeometry(Object cell, mxGeometry geometry)
        {
            BeginUpdate();
            try { ((mxICell)cell).Geometry = geometry; }
            finally { EndUpdate(); }
        }

        /// <summary>Connects one end of the edge to the terminal (null disconnects it).</summary>
        public void SetTerminal(Object edge, Object terminal, bool isSource)
        {
            BeginUpdate();
            try { ((mxCell)edge).SetTerminal((mxCell)terminal, isSource); }
            finally { EndUpdate(); }
        }

        string CreateId()
        {
            string id;
            do id = (nextId++).ToString(); while (!ids.Add(id));
            return id;
        }
    }

    /// <summary>Bounds of a cell. A relative one is placed from its parent (see mxGraphView.GetBounds).</summary>
    public class mxGeometry
    {
        public mxGeometry() { }

        public mxGeometry(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public mxPoint Offset { get; set; }
        public bool Relative { get; set; }

        public RectangleF GetRectangle()
        {
            return new RectangleF((float)X, (float)Y, (float)Width, (float)Height);
        }
    }
}
