/*
 * Draws an mxGraph model with GDI+ inside a scrolling control and maps client points back to
 * cells. The constructor hooks the model's Changed event to RefreshBuffer, which revalidates the
 * view, fits the scroll area and invalidates. OnPaint then draws edges, vertices with their nested
 * children, and vertex children of edges, all shifted by the scroll offset. Each cell's style is
 * resolved from stylesheet names and inline pairs into a dictionary, which small helpers read as
 * strings, numbers, flags and colours. nodeAdd builds the frame, image and marker trio that the
 * node lookups and the hit test work with.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using com.mxgraph;
using Zingy.helpers;

namespace Zennolia.Controls.Diagram
{
    /// <summary>
    /// A scrollable control that draws an mxGraph and finds the cell under a point.
    /// </summary>
    public class GraphControl : ScrollableControl
    {
        /// <summary>
        /// Style of the ForEach marker, read by GetStyle as inline pairs; its stroke is the same
        /// colour DrawEdge uses by default, and its label is suppressed.
        /// </summary>
        const string ForEachStyle = "shape=ellipse;fillColor=#FFA500;strokeColor=#6482B9;noLabel=1";
        /// <summary>
        /// Images keyed by path, shared by every GraphControl and never evicted or disposed; a null
        /// entry records a path that failed to load.
        /// </summary>
        static readonly Dictionary<string, Image> images = new Dictionary<string, Image>();
        readonly mxGraph graph;

        public GraphControl(mxGraph graph)
        {
            this.graph = graph;
            AutoScroll = true;
            // OnPaint redraws the whole graph each time, so double buffering avoids flicker, and
            // ResizeRedraw repaints after a resize.
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
            // On the thread that owns the handle, or before any handle exists (where
            // InvokeRequired is false), RefreshBuffer runs directly; otherwise it is queued on the
            // UI thread with BeginInvoke, guarded by IsHandleCreated.
            graph.Model.Changed += (s, e) =>
            {
                if (!InvokeRequired) RefreshBuffer();
                else if (IsHandleCreated) BeginInvoke(new Action(RefreshBuffer));
            };
        }

        public mxGraph Graph => graph;

        /// <summary>
        /// The style of the node frame: "node" draws nothing but the image child; "node_selected"
        /// adds a stroke to it.
        /// </summary>
        public static Dictionary<string, object> CreateDefaultNodeStyle()
        {
            // Fill and stroke "none" make ParseColor return null, so DrawVertex fills nothing and
            // MakePen gives no pen; noLabel "1" makes Flag true, so the frame's value is never
            // drawn as text.
            return new Dictionary<string, object>
            {
                [mxConstants.STYLE_SHAPE] = "rectangle",
                [mxConstants.STYLE_PERIMETER] = mxPerimeter.RectanglePerimeter,
                [mxConstants.STYLE_FILLCOLOR] = "none",
                [mxConstants.STYLE_STROKECOLOR] = "none",
                [mxConstants.STYLE_FONTCOLOR] = "#000000",
                [mxConstants.STYLE_NOLABEL] = "1"
            };
        }

        /// <summary>
        /// Inserts a 32x32 node frame holding the node value; child 0 shows the style's image with
        /// the label below it, child 1 is the ForEach marker.
        /// </summary>
        public object nodeAdd(object parent, string id, object value, string label, double x, double y, string style, bool forEach)
        {
            // Groups the three insertions into one model update; the finally ends it even if an
            // insertion throws, so BeginUpdate and EndUpdate stay paired.
            graph.Model.BeginUpdate();
            try
            {
                // The frame is 32x32 at (x, y) under parent and uses the "node" stylesheet entry;
                // the children inserted below are positioned relative to it.
                var node = graph.InsertVertex(parent, id, value, x, y, 32, 32, "node");
                ((mxCell)graph.InsertVertex(node, null, label, 0, 0, 32, 32, style)).Connectable = false;
                // The 12x12 marker sits at (24, -4) in the frame, spanning 24..36 by -4..8, so it
                // overhangs the top-right corner; it and the image child are not connectable, so
                // edges attach to the frame.
                var marker = (mxCell)graph.InsertVertex(node, null, null, 24, -4, 12, 12, ForEachStyle);
                marker.Connectable = false;
                // When forEach is false the marker is hidden, and DrawVertex returns early on
                // invisible cells, so it is not painted.
                marker.Visible = forEach;
                return node;
            }
            finally
            {
                graph.Model.EndUpdate();
            }
        }

        /// <summary>
        /// The cell under a point of the control: first the markers on the edges, then the
        /// top-level vertices (the last drawn first).
        /// </summary>
        public object GetCellAt(int x, int y)
        {
            // Undoes the scroll to get graph coordinates: AutoScrollPosition is zero or negative,
            // so at X = -100 a click at x = 10 tests graph x = 110.
            var p = new PointF(x - AutoScrollPosition.X, y - AutoScrollPosition.Y);
            var parent = graph.GetDefaultParent();
            // Vertex children of visible edges are tested first because OnPaint draws them last,
            // on top of everything else.
            foreach (mxICell edge in graph.GetChildEdges(parent))
                if (edge.Visible)
                    foreach (mxICell c in graph.GetChildVertices(edge))
                        if (c.Visible && graph.View.GetBounds(c).Contains(p))
                            return c;
            var vertices = graph.GetChildVertices(parent);
            // Walking backwards finds the vertex painted last, which is on top where vertices
            // overlap. Only direct children of the default parent are tested, so a hit inside a
            // node returns its frame, not its image or marker.
            for (var i = vertices.Length - 1; i >= 0; i--)
                if (((mxICell)vertices[i]).Visible && graph.View.GetBounds(vertices[i]).Contains(p))
                    return vertices[i];
            // Null for empty canvas or a point only on an edge line, since edge lines are not
            // hit-tested.
            return null;
        }

        /// <summary>
        /// Returns the first direct child vertex of parent whose id is "await" followed by cell's
        /// id (e.g. "awaitn7" for cell "n7"), or null; deeper descendants are not searched.
        /// </summary>
        public mxCell GetAwaitNode(object parent, mxCell cell)
        {
            foreach (mxCell c in graph.GetChildVertices(parent))
                if (c.Id == "await" + cell.Id)
                    return c;
            return null;
        }

        /// <summary>
        /// Returns the first direct child vertex of parent whose value is a flowWrapperNode with
        /// behaviour end, or null; the image and marker children of frames are not visited.
        /// </summary>
        public mxCell GetEndNode(object parent)
        {
            foreach (mxCell c in graph.GetChildVertices(parent))
                if (c.Value is flowWrapperNode n && n.behaviorType == enumbehaviertype.end)
                    return c;
            return null;
        }

        /// <summary>Redraws, with the scroll area fitted to the graph.</summary>
        public void RefreshBuffer()
        {
            // Revalidate recomputes the cell states that GetGraphBounds and the drawing code read,
            // so it must run before the size is taken.
            graph.View.Revalidate();
            var r = graph.View.GetGraphBounds();
            // The scroll area reaches the graph's right and bottom plus 20 px right and 40 px
            // below; e.g. bounds ending at (300.2, 150) give a minimum size of 321 by 190.
            AutoScrollMinSize = new Size((int)Math.Ceiling(r.Right) + 20, (int)Math.Ceiling(r.Bottom) + 40);
            Invalidate();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            // OnPaint translates by AutoScrollPosition, so the client area is repainted at the new
            // offset after scrolling or wheel scrolling.
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Translating by the scroll offset lets every drawing call below use graph
            // coordinates.
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            var parent = graph.GetDefaultParent();
            // Drawing order sets stacking: edges underneath, then top-level vertices with their
            // nested children, then vertex children of visible edges on top; GetCellAt checks edge
            // children before vertices to match.
            foreach (mxICell c in graph.GetChildEdges(parent))
                DrawEdge(g, c);
            foreach (mxICell c in graph.GetChildVertices(parent))
                DrawVertex(g, c);
            foreach (mxICell c in graph.GetChildEdges(parent))
                if (c.Visible)
                    foreach (mxICell child in graph.GetChildVertices(c))
                        DrawVertex(g, child);
        }

        void DrawEdge(Graphics g, mxICell edge)
        {
            // A hidden edge, or one missing either end, draws neither line nor label.
            if (!edge.Visible || edge.Source == null || edge.Target == null) return;
            var s = graph.View.GetBounds(edge.Source);
            var t = graph.View.GetBounds(edge.Target);
            var style = GetStyle(edge);
            // The line joins the two centres, cut back by Clip to each end's border, so the
            // arrowhead meets the target's outline.
            var sc = new PointF(s.X + s.Width / 2, s.Y + s.Height / 2);
            var tc = new PointF(t.X + t.Width / 2, t.Y + t.Height / 2);
            var from = Clip(s, sc, tc);
            var to = Clip(t, tc, sc);
            // A null pen (stroke "none" or width 0 or less) returns before the label too, so such
            // an edge shows no label.
            using (var pen = MakePen(style, "#6482B9"))
            {
                if (pen == null) return;
                // The arrow cap, 4 wide and 6 high in pen widths, goes on the line's end point,
                // which is the target side.
                pen.CustomEndCap = new AdjustableArrowCap(4, 6);
                g.DrawLine(pen, from, to);
            }
            var text = edge.Value as string;
            // The label box is 200 px wide, centred on the line's midpoint and sitting just above
            // it.
            if (!string.IsNullOrEmpty(text) && !Flag(style, mxConstants.STYLE_NOLABEL))
                DrawText(g, text, style, new RectangleF((from.X + to.X) / 2 - 100, (from.Y + to.Y) / 2 - Font.Height - 2, 200, Font.Height + 2));
        }

        void DrawVertex(Graphics g, mxICell cell)
        {
            // A hidden cell returns before its label and children are drawn, so hiding a frame
            // hides everything inside it.
            if (!cell.Visible) return;
            var r = graph.View.GetBounds(cell);
            var style = GetStyle(cell);
            var shape = StyleValue(style, mxConstants.STYLE_SHAPE);
            // Opacity 0 or less skips only the image, fill and outline; the label and children are
            // still drawn. A missing or unparsable opacity counts as 100.
            if (Number(style, mxConstants.STYLE_OPACITY, 100) > 0)
            {
                // An image that loads is stretched to the cell bounds in place of fill and
                // outline; an image shape whose file fails to load falls through to the shape
                // branch.
                var image = shape == "image" ? LoadImage(StyleValue(style, mxConstants.STYLE_IMAGE)) : null;
                if (image != null)
                    g.DrawImage(image, r);
                else
                {
                    var ellipse = shape == "ellipse" || shape == "doubleEllipse";
                    // Without a fillColor, image shapes get no fill and other shapes get the
                    // default fill; "none" or an unparsable colour also leaves the shape unfilled.
                    var fill = ParseColor(StyleValue(style, mxConstants.STYLE_FILLCOLOR) ?? (shape == "image" ? "none" : "#C3D9FF"));
                    if (fill.HasValue)
                        using (var b = new SolidBrush(fill.Value))
                            if (ellipse) g.FillEllipse(b, r); else g.FillRectangle(b, r.X, r.Y, r.Width, r.Height);
                    using (var pen = MakePen(style, "#6D8FC6"))
                        if (pen != null)
                        {
                            if (!ellipse) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                            else
                            {
                                g.DrawEllipse(pen, r);
                                // doubleEllipse adds a second outline inset by 3 px on every side.
                                if (shape == "doubleEllipse") g.DrawEllipse(pen, RectangleF.Inflate(r, -3, -3));
                            }
                        }
                }
            }
            var text = cell.Value as string;
            if (!string.IsNullOrEmpty(text) && !Flag(style, mxConstants.STYLE_NOLABEL))
            {
                // With verticalLabelPosition "bottom", the text goes in a box 200 px wide and two
                // font lines tall, centred under the cell and 2 px below it; otherwise it is
                // centred inside the cell.
                var below = StyleValue(style, mxConstants.STYLE_VERTICAL_LABEL_POSITION) == "bottom";
                DrawText(g, text, style, below ? new RectangleF(r.X + r.Width / 2 - 100, r.Bottom + 2, 200, Font.Height * 2) : r);
            }
            // Recursion draws nested vertices after their parent, so a frame's image and marker
            // appear over it.
            foreach (mxICell child in graph.GetChildVertices(cell))
                DrawVertex(g, child);
        }

        void DrawText(Graphics g, string text, Dictionary<string, object> style, RectangleF r)
        {
            // A missing or unparsable fontColor falls back to black; every label uses the
            // control's Font.
            using (var b = new SolidBrush(ParseColor(StyleValue(style, mxConstants.STYLE_FONTCOLOR)) ?? Color.Black))
            using (var f = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(text, Font, b, r, f);
        }

        /// <summary>The point where the line from the centre c towards p leaves r.</summary>
        static PointF Clip(RectangleF r, PointF c, PointF p)
        {
            double dx = p.X - c.X, dy = p.Y - c.Y;
            // Coinciding points have no direction, so the centre itself is returned.
            if (dx == 0 && dy == 0) return c;
            // k is the fraction of the way to p at which the line meets the nearer pair of sides.
            // E.g. a 32x32 box centred at (16,16) with p at (116,16) gives dx 100, dy 0, k =
            // 16/100 = 0.16 and the point (32,16) on the right side.
            var k = Math.Min(dx == 0 ? double.MaxValue : r.Width / 2 / Math.Abs(dx), dy == 0 ? double.MaxValue : r.Height / 2 / Math.Abs(dy));
            // Capping k at 1 returns p itself when p lies inside the box.
            k = Math.Min(k, 1);
            return new PointF((float)(c.X + dx * k), (float)(c.Y + dy * k));
        }

        /// <summary>A stylesheet name or inline "key=value;..." pairs; names and pairs may be mixed.</summary>
        Dictionary<string, object> GetStyle(mxICell cell)
        {
            // Builds a new dictionary on each call; a cell with no style gets an empty one, so
            // every default applies.
            var result = new Dictionary<string, object>();
            if (string.IsNullOrEmpty(cell.Style)) return result;
            foreach (var part in cell.Style.Split(';'))
            {
                // Pairs split at the first '=', so a value may contain '='. Parts apply left to
                // right, and later keys overwrite earlier ones: "node;strokeColor=#FF0000" takes
                // the node entry, then replaces its stroke colour. Unknown names are ignored.
                var i = part.IndexOf('=');
                if (i > 0)
                    result[part.Substring(0, i)] = part.Substring(i + 1);
                else if (graph.Stylesheet.Styles.TryGetValue(part, out var named))
                    foreach (var kv in named)
                        result[kv.Key] = kv.Value;
            }
            return result;
        }

        Pen MakePen(Dictionary<string, object> style, string defaultColor)
        {
            // The caller owns and disposes the returned pen; null means nothing should be stroked.
            var color = ParseColor(StyleValue(style, mxConstants.STYLE_STROKECOLOR) ?? defaultColor);
            var width = Number(style, mxConstants.STYLE_STROKEWIDTH, 1);
            if (!color.HasValue || width <= 0) return null;
            var pen = new Pen(color.Value, (float)width);
            if (Flag(style, mxConstants.STYLE_DASHED)) pen.DashStyle = DashStyle.Dash;
            return pen;
        }

        static string StyleValue(Dictionary<string, object> style, string key)
        {
            // Invariant conversion writes numbers stored in stylesheets, such as 1.5, with a dot,
            // so Number parses them back whatever the current culture.
            return style.TryGetValue(key, out var v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : null;
        }

        static double Number(Dictionary<string, object> style, string key, double defaultValue)
        {
            // A missing key makes StyleValue return null, which TryParse rejects, so the default
            // is used.
            return double.TryParse(StyleValue(style, key), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : defaultValue;
        }

        static bool Flag(Dictionary<string, object> style, string key)
        {
            var s = StyleValue(style, key);
            // Only "1" or "true" (any case) counts as set; "0", "false", other text and a missing
            // key are false.
            return s == "1" || "true".Equals(s, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>"#RRGGBB" or a colour name; "none" or nothing gives null.</summary>
        static Color? ParseColor(string s)
        {
            // Known colour names are tried first, ignoring case (e.g. "red"). Other text goes to
            // ColorTranslator.FromHtml (e.g. "#6482B9"), and anything it rejects gives null, which
            // the drawing code treats as no colour.
            if (string.IsNullOrEmpty(s) || s.Equals("none", StringComparison.OrdinalIgnoreCase)) return null;
            if (Enum.TryParse<KnownColor>(s, true, out var known)) return Color.FromKnownColor(known);
            try { return ColorTranslator.FromHtml(s); }
            catch { return null; }
        }

        /// <summary>Read through a stream (Image.FromFile ignores MONO_IOMAP); a missing file caches null.</summary>
        static Image LoadImage(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            // The cache is static and shared across controls, so the lock makes lookup and
            // insertion one step.
            lock (images)
            {
                if (!images.TryGetValue(path, out var image))
                {
                    try
                    {
                        // The bitmap is copied so the file stream can close: an image from
                        // Image.FromStream needs its stream kept open, and the copy does not.
                        using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                        using (var loaded = Image.FromStream(fs))
                            image = new Bitmap(loaded);
                    }
                    catch
                    {
                        // Any failure is cached as null, so that path is not tried again even if
                        // the file appears later.
                        image = null;
                    }
                    images[path] = image;
                }
                return image;
            }
        }
    }
}
