/*
 * Hosts an mxGraph diagram editor for flows, together with a side panel that has one tab for
 * flow-level properties and one for the selected node. A graph control is created by initGraph (an
 * empty graph) or by GateLayoutForm (its own graph). FlowLayoutForm then seeds a start→end
 * template, or LoadFromFile rebuilds cells from JSON; both use the control initGraph made. The
 * mouse, drag-drop and context-menu handlers keep the Selected list, and addNode, addCatchNode,
 * delNode and the menu items read it, mostly through Selected[0]. SaveToFile, SerializeScheme and
 * FillDataFlow copy each cell's geometry back into its flowWrapperNode value and build a
 * flowWrapper of nodes and edges keyed by cell ids.
 */
using com.mxgraph;
using com.mxgraph.view;
using PropertyGridEx;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Weiz.EventBus.Core;
using Weiz.EventBus.Events;
using Zingy.app;
using Zennolia.Controls.Diagram.Property;
using Zingy.helpers;

namespace Zennolia.Controls.Diagram
{
    public partial class ucDiagramm : UserControl
    {
        /// <summary>
        /// Stays null until initGraph or GateLayoutForm runs. InvalidateGraphControl, addNode,
        /// addCatchNode, RestoreNode, RestoreEdge, SaveToFile, SerializeScheme and FillDataFlow
        /// check it for null; the other methods use it directly.
        /// </summary>
        private GraphControl graphControl;
		/// <summary>
		/// Holds the picked cells as plain objects, and every handler casts them back to mxCell.
		/// MouseDown leaves at most one entry, while drag-drop and paste overwrite it with the
		/// target cell before they call addNode.
		/// </summary>
		private List<Object> _Selected=new List<Object>();
		/// <summary>
		/// Redraws by calling RefreshBuffer, and does nothing if no graph has been built yet.
		/// </summary>
		public void InvalidateGraphControl()
        {
                if ( graphControl != null)
                {
                    graphControl.RefreshBuffer();
                }

        }
		/// <summary>
		/// The setter swaps in a whole new list, and all readers assume that every entry is an
		/// mxCell.
		/// </summary>
		public List<Object> Selected { get => _Selected; set => _Selected = value; }
        /// <summary>
        /// Set to the mouse position on press and moved to the current position when a drag starts;
        /// MouseUp shifts cells by the release point minus this value.
        /// </summary>
        Point dragpoint;
        /// <summary>
        /// Raised by MouseMove when a left-button drag begins inside the first selected cell, and
        /// lowered by every MouseUp.
        /// </summary>
        Boolean dragged;
        /// <summary>
        /// Filled by the first SaveToFile call that gets a non-empty path, or by LoadFromFile.
        /// miSave_Click passes it back in, so SaveToFile writes to the path it is given and only
        /// remembers the first one here.
        /// </summary>
        private string path = "";
        /// <summary>
        /// Spacing of 50 graph units. It is the gap placed to the right of (or below) a cell for a
        /// new node, and also how far a spliced edge's downstream target is pushed right.
        /// </summary>
        const double offsetAddNode = 50;

        /// <summary>
        /// Starts with empty node and edge lists. The save and fill methods clear and refill these
        /// lists in place, LoadFromFile replaces the whole object, and its properties dictionary
        /// feeds the flow property grid.
        /// </summary>
        private flowWrapper _internaldata = new flowWrapper()
        {
            Nodes = new List<flowWrapperNode>(),
            Edges = new List<flowWrapperEdge>()
        };


        /// <summary>
        /// Turns a node's image value into an mxGraph style string. A name that the two
        /// ConfigureStyleSheet methods register is returned unchanged, so "catch" gives "catch".
        /// Any other value is treated as an image path and becomes an inline style of image shape,
        /// black font, blue stroke and a label under the image.
        /// </summary>
        public string MakeStyleForNode( string image)
		{
            var result = string.Empty;
            // These are exactly the eight style names that ConfigureStyleSheetGate (auth, perm,
            // route) and ConfigureStyleSheetFlow (start, end, subroutine, await, catch) register.
            var filteredTypeNames = new HashSet<string> { "auth", "route", "perm", "start", "end", "subroutine","await", "catch" };
            if (!filteredTypeNames.Contains(image))
            {

                var cellStyle = new Dictionary<string, object>();
                cellStyle[mxConstants.STYLE_SHAPE] = "image";
                cellStyle[mxConstants.STYLE_PERIMETER] = mxPerimeter.RectanglePerimeter;
                cellStyle[mxConstants.STYLE_IMAGE] = image;
                cellStyle[mxConstants.STYLE_FONTCOLOR] = "#000000";
                cellStyle[mxConstants.STYLE_STROKECOLOR] = "#6482B9";
                cellStyle[mxConstants.STYLE_VERTICAL_LABEL_POSITION] = "bottom";
                // Each entry becomes "key=value", and the entries are joined with ';', which is
                // the inline style syntax mxGraph parses.
                result = string.Join(";", cellStyle.Select(x => x.Key + "=" + x.Value?.ToString()).ToArray());
            } else
            {
                result = image;
            }

            return result;
		}
        /// <summary>
        /// Registers the named styles for the gate layout: three image styles that differ only in
        /// their icon, plus "node" and "node_selected". "node_selected" must exist because
        /// MouseDown adds the "_selected" suffix to a cell's style name.
        /// </summary>
        public void ConfigureStyleSheetGate( mxGraph graph)
        {
            var cellStyle = new Dictionary<string, object>();
            cellStyle[mxConstants.STYLE_SHAPE] = "image";
            cellStyle[mxConstants.STYLE_PERIMETER] = mxPerimeter.RectanglePerimeter;
            cellStyle[mxConstants.STYLE_IMAGE] = "images/icons8-access-32.png";
            cellStyle[mxConstants.STYLE_FONTCOLOR] = "#000000";
            cellStyle[mxConstants.STYLE_STROKECOLOR] = "#6482B9";
            cellStyle[mxConstants.STYLE_VERTICAL_LABEL_POSITION] = "bottom";
            graph.Stylesheet.PutCellStyle("auth", cellStyle);

            // Each new style is built from a copy of the previous dictionary, so changing the
            // image does not touch the dictionary already passed to PutCellStyle.
            cellStyle = new Dictionary<string, object>(cellStyle);
            cellStyle[mxConstants.STYLE_IMAGE] = "images/icons8-query-32.png";
            graph.Stylesheet.PutCellStyle("perm", cellStyle);
            

            cellStyle = new Dictionary<string, object>(cellStyle);
            cellStyle[mxConstants.STYLE_IMAGE] = "images/icons8-broadcasting-32.png";
            graph.Stylesheet.PutCellStyle("route", cellStyle);

            // "node_selected" is the default node style with a dashed, 1-pixel blue stroke, which
            // is how a selected plain node stands out.
            graph.Stylesheet.PutCellStyle("node", GraphControl.CreateDefaultNodeStyle());
            cellStyle = GraphControl.CreateDefaultNodeStyle();
            cellStyle[mxConstants.STYLE_STROKECOLOR] = "#6482B9";
            cellStyle[mxConstants.STYLE_STROKEWIDTH] = 1;
            cellStyle[mxConstants.STYLE_DASHED] = true;
            graph.Stylesheet.PutCellStyle("node_selected", cellStyle);
        }
        /// <summary>
        /// Registers the flow-layout styles start, end, subroutine, await and catch, which share
        /// everything but their icon, plus the same "node" and "node_selected" pair that the gate
        /// stylesheet adds.
        /// </summary>
        public void ConfigureStyleSheetFlow(mxGraph graph)
        {
            var cellStyle = new Dictionary<string, object>();
            cellStyle[mxConstants.STYLE_SHAPE] = "image";
            cellStyle[mxConstants.STYLE_PERIMETER] = mxPerimeter.RectanglePerimeter;
            cellStyle[mxConstants.STYLE_IMAGE] = "images/icons8-plug-start-32.png";
            cellStyle[mxConstants.STYLE_FONTCOLOR] = "#000000";
            cellStyle[mxConstants.STYLE_STROKECOLOR] = "#6482B9";
            cellStyle[mxConstants.STYLE_VERTICAL_LABEL_POSITION] = "bottom";
            graph.Stylesheet.PutCellStyle("start", cellStyle);

            cellStyle = new Dictionary<string, object>(cellStyle);
            cellStyle[mxConstants.STYLE_IMAGE] = "images/icons8-plug-end-32.png";
            graph.Stylesheet.PutCellStyle("end", cellStyle);


            cellStyle = new Dictionary<string, object>(cellStyle);
            cellStyle[mxConstants.STYLE_IMAGE] = "images/icons8-routine-32.png";
            graph.Stylesheet.PutCellStyle("subroutine", cellStyle);
            cellStyle = new Dictionary<string, object>(cellStyle);
            cellStyle[mxConstants.STYLE_IMAGE] = "images/icons8-wait-32.png";
            graph.Stylesheet.PutCellStyle("await", cellStyle);

            cellStyle = new Dictionary<string, object>(cellStyle);
            cellStyle[mxConstants.STYLE_IMAGE] = "images/icons8-blockly-catch-32.png";
            graph.Stylesheet.PutCellStyle("catch", cellStyle);

            graph.Stylesheet.PutCellStyle("node", GraphControl.CreateDefaultNodeStyle());
            cellStyle = GraphControl.CreateDefaultNodeStyle();
            cellStyle[mxConstants.STYLE_STROKECOLOR] = "#6482B9";
            cellStyle[mxConstants.STYLE_STROKEWIDTH] = 1;
            cellStyle[mxConstants.STYLE_DASHED] = true;
            graph.Stylesheet.PutCellStyle("node_selected", cellStyle);

        }
        /// <summary>
        /// Builds the designer controls and routes edits made in the node property panel to
        /// nodePropertyValueChanged. No graph exists yet, so initGraph or GateLayoutForm has to run
        /// before any diagram method.
        /// </summary>
        public ucDiagramm()
        {
            InitializeComponent();

            ucPropertyPanelNode. OnPropertyValueChanged += new PropertyValueChanged(nodePropertyValueChanged);
        }
        /// <summary>
        /// Creates an empty graph and docks its control into pnDiagramm. It wires the mouse,
        /// drag-over, drag-enter and drop handlers, accepts drops, and attaches the context menu.
        /// FlowLayoutForm and LoadFromFile work on the graph made here.
        /// </summary>
        public void initGraph()
        {
            var graph = new mxGraph();
            graphControl = new GraphControl(graph);
            this.pnDiagramm.Controls.Add(graphControl);
            graphControl.MouseClick += ucDiagramm_MouseClick;
            graphControl.MouseDown += ucDiagramm_MouseDown;
            graphControl.MouseMove += ucDiagramm_MouseMove;
            graphControl.MouseUp += ucDiagramm_MouseUp;
            graphControl.DragDrop += pnDiagramm_DragDrop;
            graphControl.DragOver += pnDiagramm_DragOver;
            graphControl.DragEnter += pnDiagramm_DragEnter;
            graphControl.Dock = System.Windows.Forms.DockStyle.Fill;
            graphControl.AllowDrop = true;
            graphControl.ContextMenuStrip = cmDiagram;
            pnDiagramm.Size = pnDiagramm.Size;
        }
        /// <summary>
        /// Searches groups whose name equals groupname (case-sensitive) and returns the first
        /// element with the matching name. If a matching group lacks the element, the search goes
        /// on to later groups of the same name, and it returns null when nothing matches.
        /// </summary>
        private ToolElement findByName(ToolList l, String groupname,String name)
        {
            foreach (var e in l.ToolGroup)
            {
                if (e.name.Equals(groupname))
                {
                    foreach (var el in e.ToolElement) {
                        if (el.name.Equals(name))
                        {
                            return el;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Builds a fresh graph and control of its own, registers the gate styles and seeds the
        /// chain auth → perm → route at x 50, 250 and 450 on row y 100. It then docks the control,
        /// hooks the four mouse handlers and fills the flow property grid.
        /// </summary>
        public void GateLayoutForm(object oInit)
        {
            var graph = new mxGraph();
            graphControl = new GraphControl(graph);
            var parent = graph.GetDefaultParent();

            var nodes = new Dictionary<string, object>();
            ConfigureStyleSheetGate(graph);
            graph.Model.BeginUpdate();
            try
            {
                
                // These two 1×1 vertices stretch the graph from (0,0) out to (3000,3000). They
                // have a null Value, so the save and serialize loops, which keep only cells whose
                // Value is a flowWrapperNode, leave them out.
                graph.InsertVertex(parent, null, null, 0, 0, 1, 1);
                graph.InsertVertex(parent, null, null, 3000, 3000, 1, 1);
				// oInit must be a ToolList whose "Gate" group holds auth, perm and route.
				// Otherwise findByName returns null and the next line throws.
				var toolelement = findByName((ToolList)oInit, "Gate", "auth");
				var node = flowWrapperNode.newNode(Guid.NewGuid().ToString("D"), toolelement.name,  toolelement);
				// The dictionary keys the returned cells by style name so that the two InsertEdge
				// calls below can connect them.
				nodes.Add("auth", graphControl.nodeAdd(parent,node.id, node, "auth",  offsetAddNode ,100, "auth",false));

				toolelement = findByName((ToolList)oInit, "Gate", "perm");
				node = flowWrapperNode.newNode(Guid.NewGuid().ToString("D"), toolelement.name, toolelement);

				nodes.Add("perm", graphControl.nodeAdd(parent, node.id, node, "perm", 250,100, "perm", false));
				// Unlike auth and perm, the route node takes its name from the literal "route" and
				// not from the found tool element.
				node = flowWrapperNode.newNode(Guid.NewGuid().ToString("D"), "route", findByName((ToolList)oInit, "Gate", "route"));
				nodes.Add("route", graphControl.nodeAdd(parent, node.id, node, "route", 450, 100, "route", false));

				// Each edge gets a fresh GUID id and a text label naming its two ends.
				graph.InsertEdge(parent, Guid.NewGuid().ToString("D"), "auth-perm", nodes["auth"], nodes["perm"]);
				graph.InsertEdge(parent, Guid.NewGuid().ToString("D"), "perm-route", nodes["perm"], nodes["route"]);

            }
            finally
            {
                // EndUpdate runs in finally, so the model's update level stays balanced even if a
                // lookup above throws.
                graph.Model.EndUpdate();
            }



            this.pnDiagramm.Controls.Add(graphControl);

            graphControl.MouseClick += ucDiagramm_MouseClick;
            graphControl.MouseDown += ucDiagramm_MouseDown;
            graphControl.MouseMove += ucDiagramm_MouseMove;
            graphControl.MouseUp += ucDiagramm_MouseUp;
            graphControl.Dock = System.Windows.Forms.DockStyle.Fill;
            pnDiagramm.Size = pnDiagramm.Size;
            initFlowPropertyGrid();
        }
        /// <summary>
        /// Builds a tool element for a node that does not come from the tool list: the same string
        /// fills both name and image. newNode receives type as its second argument. addCatchNode
        /// uses this for the DSLNop catch node and addNode uses it for the await node.
        /// </summary>
        flowWrapperNode CreateSysNode( string id, string name, string type, enumbehaviertype etype)
        {
			ToolElement toolelement = new ToolElement()
			{
				behaviortype = etype,
				name = name,
				image = name,
				type = type
			};

			var node = flowWrapperNode.newNode(id, type , toolelement);
            return node;
        }
        /// <summary>
        /// Needs the control that initGraph created. It registers the flow styles, adds the two
        /// extent vertices, and seeds start at (150,100) and end at (250,100), joined by an edge
        /// whose id is "1". Then it resets the zoom, re-adds the control to pnDiagramm, hooks the
        /// mouse handlers and fills the flow grid.
        /// </summary>
        public  void FlowLayoutForm(object oInit)
        {
			var graph = graphControl.Graph;
			var parent = graph.GetDefaultParent();
            var nodes = new Dictionary<string, object>();
            ConfigureStyleSheetFlow(graph);
			graph.Model.BeginUpdate();
            try
            {
				ToolElement toolelement = new ToolElement()
				{
					behaviortype = enumbehaviertype.start,
					name = "start",
					image = "start",
					type = "start"
				};

				var node = flowWrapperNode.newNode(Guid.NewGuid().ToString("D"), "start", toolelement);
				graph.InsertVertex(parent, null, null, 0, 0, 1, 1);
				graph.InsertVertex(parent, null, null, 3000, 3000, 1, 1);
				nodes.Add("start", graphControl.nodeAdd(parent, node.id, node ,node.name, 150, 100, "start", false));
                toolelement = new ToolElement()
                {
                    behaviortype = enumbehaviertype.end,
                    name = "end",
                    image = "end",
                    type = "end"
                };
                node = flowWrapperNode.newNode(Guid.NewGuid().ToString("D"), "end", toolelement);
                nodes.Add("end", graphControl.nodeAdd(parent, node.id, node,node.name,250, 100, "end", false));

                // The id is the fixed string "1", and SaveToFile writes it out as the edge id.
                graph.InsertEdge(parent, "1", "", nodes["start"], nodes["end"]);
			}
			finally
            {
                graph.Model.EndUpdate();
            }

            // Scale 1 keeps graph units equal to pixels, which is what the hit-tests and rectangle
            // checks in the mouse handlers compare against.
            graph.View.Scale = 1d;

            this.pnDiagramm.Controls.Add(graphControl);

            graphControl.MouseClick += ucDiagramm_MouseClick;
            graphControl.MouseDown += ucDiagramm_MouseDown;
            graphControl.MouseMove += ucDiagramm_MouseMove;
            graphControl.MouseUp += ucDiagramm_MouseUp;
            graphControl.Dock = System.Windows.Forms.DockStyle.Fill;
            pnDiagramm.Size = pnDiagramm.Size;
            initFlowPropertyGrid();
        }
        /// <summary>
        /// Reacts only when the edited object is the Value of the first selected cell. For the
        /// "caption" or "name" property it copies the new value into the cell's first child cell
        /// and into the node's name, then redraws. Other properties and cells without children are
        /// ignored.
        /// </summary>
        void nodePropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
           if (Selected.Count > 0)
            {
                // The cast assumes that Selected holds mxCell objects.
                var cell = (mxCell)Selected[0];
                if (cell.Value.Equals(s))
                {
                    var imageChild = cell.GetChildAt(0);
                    if (imageChild != null)
                    {
                        if (e.ChangedItem.Label.Equals("caption") || e.ChangedItem.Label.Equals("name"))
                        {
                            imageChild.Value = e.ChangedItem.Value;
                            (( flowWrapperNode)s).name = (string)e.ChangedItem.Value;
                            graphControl.RefreshBuffer();
                        }
                    }
                }
            }
        }
        void ucDiagramm_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Мы здесь");
        }

        void ucDiagramm_MouseClick(object sender, MouseEventArgs e)
        {
			
		}
        /// <summary>
        /// Hit-tests the press point. On a cell it clears the old selection, selects that cell and
        /// records the press point for a possible drag. Pressing on empty canvas keeps the current
        /// selection. In both cases it redraws, and if a flowWrapperNode is hit its properties go
        /// into the node panel.
        /// </summary>
        void ucDiagramm_MouseDown(object sender, MouseEventArgs e)
        {
            var cell = (mxCell)graphControl.GetCellAt(e.X, e.Y);
            
            if (cell != null)
            {
                if (this.Selected.Count > 0)
                {
                    Selected.ForEach(o1 => {
                        // The old style is restored by cutting at the first '_', so
                        // "node_selected" becomes "node" again.
                        var cs = ((mxCell)o1).Style;
                        ((mxCell)o1).Style = cs.Split('_')[0];
                        });
                    Selected.Clear();
                }
				

                if (!Selected.Exists(x => x.Equals(cell)))
                {

                    Selected.Add(cell);
                    // Adding "_selected" to a style name such as "node" gives the dashed
                    // "node_selected" style registered by the stylesheet methods.
                    cell.Style = cell.Style + "_selected";
                    dragpoint = e.Location;

                }
            }
            graphControl.RefreshBuffer();
            if (cell != null)
            {
                if (cell.Value is flowWrapperNode)
                {
                    var node = (flowWrapperNode)cell.Value;
                    // вывод свойств
                    ucPropertyPanelNode.Init(node);
                }
            }

        }

        /// <summary>
        /// Only starts a drag; the move itself happens in MouseUp. A drag begins when the left
        /// button is held, no drag is active, and the pointer, shifted by the scroll offset, lies
        /// inside the first selected cell's rectangle. The point is also reset to the current
        /// position so the drag is measured from there.
        /// </summary>
        void ucDiagramm_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragged)
            {
            }
            if (Selected.Count == 0)
                return;

            var c = (mxCell)Selected[0];
            var geo = c.Geometry;
            var r = geo.GetRectangle();
            if (e.Button == MouseButtons.Left && !dragged && Selected.Count > 0)
            {
                // AutoScrollPosition is negative while scrolled, so the subtraction adds the
                // scroll distance. For example, scrolled 100 to the right, a mouse x of 20 becomes
                // graph x 120.
                Point p = new Point(e.X - graphControl.AutoScrollPosition.X, e.Y - graphControl.AutoScrollPosition.Y);
                if (r.Contains(p))
                {

                    if (dragpoint.X != e.Location.X || dragpoint.Y != e.Location.Y)
                    {
                        dragged = true;
                        // Example: pressing at (10,10) and first moving to (13,10) sets dragged
                        // and makes dragpoint (13,10). Releasing at (63,40) then moves the cell by
                        // (50,30).
                        dragpoint.X = e.X;
                        dragpoint.Y = e.Y;
                    }
                }
            }
        }
        /// <summary>
        /// Finishes a drag by moving every selected cell by the release point minus dragpoint. Each
        /// moved cell gets the style "node", replacing its former style. The cells are redrawn, the
        /// selection is cleared and dragged is reset. Without a drag only the flag is reset.
        /// </summary>
        void ucDiagramm_MouseUp(object sender, MouseEventArgs e)
        {
            if (Selected.Count > 0 && dragged)
            {
                foreach (var n in Selected)
                {
                    // Each cell gets its own BeginUpdate/EndUpdate pair, so the geometry change
                    // for that cell is committed before the next one starts.
                    this.graphControl.Graph.Model.BeginUpdate();
                    var g = this.graphControl.Graph.Model.GetGeometry(n);

                    Point p = new Point(e.X - dragpoint.X, e.Y - dragpoint.Y);
                    ((mxCell)n).Style = "node";

                    g.X = ((mxCell)n).Geometry.X + p.X;
                    g.Y = ((mxCell)n).Geometry.Y + p.Y;

                    this.graphControl.Graph.Model.SetGeometry(n, g);
                    this.graphControl.Graph.View.Invalidate();
                    this.graphControl.Graph.Model.EndUpdate();
                }
                graphControl.RefreshBuffer();
                Selected.Clear();
                dragged = false;
            }
            else
                dragged = false;
        }
        /// <summary>
        /// Adds a catch branch to a try node. It needs a graph control and exactly one selected
        /// mxCell whose node typeName is "dsltry" in any letter case. Other selections do nothing,
        /// and a try node that already has a "catch" edge only gets a message.
        /// </summary>
        public void addCatchNode(String id,  string caption)
        {

            if (graphControl != null)
            {
                if (Selected.Count == 1)
                {
                    if (Selected[0] is mxCell)
                    {
                        var cell = (mxCell)Selected[0];
                        this.graphControl.Graph.Model.BeginUpdate();
                        var parent = this.graphControl.Graph.GetDefaultParent();
                        if (((flowWrapperNode)cell.Value).typeName.ToLower().Equals("dsltry"))
                        {
                            if (getLastCatchEdge(cell) == null) // если всего один исходящий - то тоже добавляем
                            {
                                // The catch branch leads back to the node GetAwaitNode finds for
                                // this cell, or to the graph's end node when there is none.
                                var nextNode = this.graphControl.GetAwaitNode(parent, cell);
                                if ( nextNode == null)
                                    nextNode = graphControl.GetEndNode(parent);

                                flowWrapperNode data = CreateSysNode(id, caption, "DSLNop", enumbehaviertype.Nop);
                                data.name = caption;
                                // The catch node sits 50 to the right of the try node's right edge
                                // and 50 below its top. It uses the registered "catch" style.
                                var node = (mxCell)graphControl.nodeAdd(parent, data.id, data, data.name ?? "",  cell.Geometry.X + cell.Geometry.Width + offsetAddNode, cell.Geometry.Y + offsetAddNode, MakeStyleForNode("catch"), false);
                                // The edge id "catch" is how getLastCatchEdge finds this branch
                                // and how getLastEdge skips it when choosing where a normal node
                                // is spliced in.
                                this.graphControl.Graph.InsertEdge(parent, "catch", null, cell, node);
                                this.graphControl.Graph.InsertEdge(parent, "", null, node, nextNode);

                            }
                            else
                            {
                               MessageBox.Show("Блок catch уже добавлен этому узлу "+cell.Id);
                            }
                        }
                        this.graphControl.Graph.Model.EndUpdate();
                    }
                }
            }

        }

        // для адресного добавлениия
        public void addNode(String id, String caption, object Value, String imgpath)
        {

            // Inserts a node after the single selected cell. If the graph control is null or the
            // selection does not hold exactly one item, the last else shows a message; if the one
            // item is not an mxCell, the inner else shows a different message.
            if (graphControl != null && Selected.Count == 1)
            {
                if (Selected[0] is mxCell)
                {
                    var cell = (mxCell)Selected[0];
                    this.graphControl.Graph.Model.BeginUpdate();
                    var parent = this.graphControl.Graph.GetDefaultParent();
                    // The last outgoing non-catch edge of the selected cell is the edge that the
                    // new node is spliced into.
                    var lastEdge = getLastEdge(cell);
                    // Insertion is allowed only after cells of these behaviour types. For any
                    // other type nothing is added, and EndUpdate still runs in finally.
                    var atypenode = new HashSet<enumbehaviertype> { enumbehaviertype.start, enumbehaviertype.Nop, enumbehaviertype.router, enumbehaviertype.Await, enumbehaviertype.subproc, enumbehaviertype.await };
                    flowWrapperNode info = (flowWrapperNode)Value;
                    try
                    {

                        if (atypenode.Contains(((flowWrapperNode)cell.Value).behaviorType))
						{
							// Vertex count used as the name suffix; it includes the two extent
							// vertices. After FlowLayoutForm the count is 4 (two extent cells,
							// start and end), so the first node added with caption "X" is named
							// "X_4".
							var index = graphControl.Graph.GetChildVertices(parent).Length;
							mxCell node=null;
							// Used only when a router or Await cell gets a new side branch instead
							// of a splice.
							var nextNode = this.graphControl.GetAwaitNode(parent, cell);
							if (nextNode == null)
								nextNode = graphControl.GetEndNode(parent);
							switch (((flowWrapperNode)cell.Value).behaviorType)
							{

								// For a router or Await cell with exactly two edges whose last
								// edge goes to an end or await node, the new node is spliced into
								// that edge: the target moves right by 50 and the edge is
								// re-pointed at the new node. Otherwise a new branch starts below
								// the last edge's target and links cell → node → nextNode, so
								// several branches can fan out.
								case enumbehaviertype.router:
								case enumbehaviertype.Await:
										if (cell.EdgeCount() == 2 && (( ((flowWrapperNode)lastEdge.Target.Value)).behaviorType == enumbehaviertype.end ||
											(((flowWrapperNode)lastEdge.Target.Value)).behaviorType == enumbehaviertype.await)) 
										{
											lastEdge.Target.Geometry.X += offsetAddNode;
											info.name = $"{caption}_{index}";
											// Example: a cell at x 100 with width 32 puts the new
											// node at x 182 (100 + 32 + 50), on the same row as
											// the cell.
											node = (mxCell)graphControl.nodeAdd(parent, id, Value, $"{caption}_{index}", cell.Geometry.X + cell.Geometry.Width + offsetAddNode, cell.Geometry.Y, MakeStyleForNode(imgpath), info.ForEach);
											graphControl.Graph.InsertEdge(parent, "", null, node, lastEdge.Target);
											// SetTerminal with false replaces the edge's target,
											// so the existing edge now ends at the new node and
											// the new edge carries on to the old target.
											graphControl.Graph.Model.SetTerminal(lastEdge, node, false);
										} else
                                        {
											info.name = $"{caption}_{index}";
											node = (mxCell)graphControl.nodeAdd(parent, id, Value, $"{caption}_{index}", lastEdge.Target.Geometry.X, lastEdge.Target.Geometry.Y + offsetAddNode, MakeStyleForNode(imgpath), info.ForEach);
											graphControl.Graph.InsertEdge(parent, "", null, cell, node);
											graphControl.Graph.InsertEdge(parent, "", null, node, nextNode);
										}
										break;
								// For start, Nop, subproc and await cells the new node is always
								// spliced into the last outgoing edge, pushing that edge's target
								// 50 to the right.
								default:
									info.name = $"{caption}_{index}";
									node = (mxCell)graphControl.nodeAdd(parent, id, Value, $"{caption}_{index}", cell.Geometry.X + cell.Geometry.Width + offsetAddNode, cell.Geometry.Y, MakeStyleForNode(imgpath), info.ForEach);
									lastEdge.Target.Geometry.X += offsetAddNode;
									graphControl.Graph.InsertEdge(parent, "", null, node, lastEdge.Target);
									graphControl.Graph.Model.SetTerminal(lastEdge, node, false);
									break;
							}
							// если типа именно  Await мы добавляем await ноду
							if (info.behaviorType == enumbehaviertype.Await && node != null)
							{
								// Either branch above gives the new node exactly one outgoing
								// edge, so outgoingEdges[0] exists. The await node, with id
								// "await" plus node.Id, is spliced into that edge the same way,
								// pushing the downstream target another 50 to the right.
								var outgoingEdges = graphControl.Graph.GetOutgoingEdges(node);
								if (outgoingEdges.Length >= 0)
								{
									flowWrapperNode data = CreateSysNode("await"+ node.Id, "await", "await", enumbehaviertype.await);
									// The await node's label reuses the same index as the node it
									// follows, for example "await_4", and it is placed 50 to the
									// right of that node.
									var awaitNode = (mxCell)graphControl.nodeAdd(parent, data.id, data, $"{data.name}_{index}", node.Geometry.X + node.Geometry.Width + offsetAddNode, node.Geometry.Y, MakeStyleForNode("await"), false);
									lastEdge = (mxCell)outgoingEdges[0];
									lastEdge.Target.Geometry.X += offsetAddNode;

									this.graphControl.Graph.InsertEdge(parent, "", null, awaitNode, lastEdge.Target);

									graphControl.Graph.Model.SetTerminal(lastEdge, awaitNode, false);

								}
							}
						}
						
                    }
                    finally
                    {
                        // Runs even if one of the casts or edge look-ups above throws, so the
                        // model's update level stays balanced.
                        this.graphControl.Graph.Model.EndUpdate();
                    }


                }
                else
                    System.Windows.Forms.MessageBox.Show(locales.GetText("Элемент не выбран для редактирования."));
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(locales.GetText("Выбрано несколько элементов управления."));
            }
        }
        /// <summary>
        /// Removes a node and reconnects its neighbours. Catch nodes are never deleted here, and a
        /// node with more than one outgoing edge is refused with a message. Otherwise all of its
        /// edges and the node itself are removed and the selection is cleared. A new GUID edge from
        /// upstream to downstream is added unless CanRemoveEdgeForRouter returns true.
        /// </summary>
        public void delNode(mxCell node)
        {
            mxCell downstreamNode = null; mxCell upstreamNode = null;
            var parent = this.graphControl.Graph.GetDefaultParent();
            int edgeIndex = 0;

            int outgoingCount = 0;
            if (((flowWrapperNode)node.Value).baseClass.Equals("catch"))
                return;

            this.graphControl.Graph.Model.BeginUpdate();
            // The edges are copied into a list before any removal, so the loop below does not run
            // over a collection that it is changing.
            var edgeCount = node.EdgeCount();

            var edges = new List<mxCell>();
            // downstreamNode is the target of the deleted node's outgoing edge and upstreamNode
            // the source of its incoming edge. With several incoming edges only the last one is
            // kept.
            for (edgeIndex = 0; edgeIndex < edgeCount; edgeIndex++)
            {
                var edge = (mxCell)node.GetEdgeAt(edgeIndex);
                edges.Add(edge);

                if (edge.GetTerminal(true).Equals(node))
                {
                    outgoingCount++;
                    downstreamNode = (mxCell)edge.GetTerminal(false);
                }
                if (edge.GetTerminal(false).Equals(node))
                {
                    upstreamNode = (mxCell)edge.GetTerminal(true);
                }
            }
            if (outgoingCount > 1)
            {
                System.Windows.Forms.MessageBox.Show(locales.GetText("Нельзя удалить узел с двумя и более связями"));
            }
            else
            {
                // This is checked before the node's edges are removed, so the count includes the
                // edge to the node being deleted. If a router has branches A and B, deleting A
                // counts 2 outgoing edges and returns true, so that branch is dropped without
                // reconnecting. A router with a single outgoing edge counts 1, and the chain is
                // rejoined.
                var canRemoveEdge = CanRemoveEdgeForRouter(upstreamNode);

                foreach (var edge in edges)
                {
                    edge.RemoveFromTerminal(true);
                    edge.RemoveFromTerminal(false);
                    edge.RemoveFromParent();
                }
                edges.Clear();
                node.RemoveFromParent();
                Selected.Clear();

                if (!canRemoveEdge)
                {
                    this.graphControl.Graph.InsertEdge(parent, Guid.NewGuid().ToString("D"), null, upstreamNode, downstreamNode);
                }


            }
            this.graphControl.Graph.Model.EndUpdate();
        }

        /// <summary>
        /// Returns true only for a router cell with more than one outgoing edge; every other
        /// behaviour type returns false. While counting, any edge of the router with no source
        /// terminal is removed from its parent.
        /// </summary>
        private bool CanRemoveEdgeForRouter(mxCell cell)
        {
            var c = 0;
            if (((flowWrapperNode)cell.Value).behaviorType == enumbehaviertype.router)
            {

                for (var edgeIndex = 0; edgeIndex < cell.EdgeCount(); edgeIndex++)
                {
                    var edge = (mxCell)cell.GetEdgeAt(edgeIndex);
                    if ( edge.GetTerminal(true) != null)
                        {
                            if (edge.GetTerminal(true).Equals(cell))
                            {
                                c++;
                            }
                        } else edge.RemoveFromParent();

                }

                return c >1;
            }
            return false;
        }
        #region Методы восстановления состояния
        /// <summary>
        /// Recreates a saved node at its stored X and Y, with its name as the label, a style from
        /// MakeStyleForNode applied to its Image, and its ForEach flag. Returns null when there is
        /// no graph control.
        /// </summary>
        public object RestoreNode(flowWrapperNode Value)
        {
            object cell = null;

            if (graphControl != null)
            {
                var parent = this.graphControl.Graph.GetDefaultParent();
                try
                {
                    cell = graphControl.nodeAdd(parent ,Value.id, Value, Value.name, Value.X, Value.Y, MakeStyleForNode(Value.Image), Value.ForEach);
                }
                finally
                {
                }
            }
            return cell;
        }
        /// <summary>
        /// Recreates a saved edge with its stored id and an empty label between two cells already
        /// restored. Returns null when there is no graph control.
        /// </summary>
        public object RestoreEdge(flowWrapperEdge Value, object from, object to)
        {
            object cell = null;

            if (graphControl != null)
            {
                var parent = this.graphControl.Graph.GetDefaultParent();
                try
                {
                    cell = graphControl.Graph.InsertEdge(parent, Value.id, "", from,to );
                }
                finally
                {
                }
            }
            return cell;
        }
        #endregion


        #region Обслуживание диаграммы
        /// <summary>
        /// Scans every edge of the node and keeps the last one, by edge index, whose source is the
        /// node and whose id is not "catch". Returns null when the node has no such edge.
        /// </summary>
        public mxCell getLastEdge(mxCell node)
        {

            mxCell edge = null;
            var count = node.EdgeCount();
            for (var edgeIndex = 0; edgeIndex < count; edgeIndex++)
            {
                var e = (mxCell)node.GetEdgeAt(edgeIndex);
                if (e.Source.Equals(node)&&!e.Id.Equals("catch"))
                {
                    edge = e;
                }
            }
            return edge;

        }

        /// <summary>
        /// Same scan as getLastEdge, but it keeps outgoing edges whose id is "catch"; addCatchNode
        /// uses a non-null result to refuse a second catch branch.
        /// </summary>
        public mxCell getLastCatchEdge(mxCell node)
        {

            mxCell edge = null;
            var count = node.EdgeCount();
            for (var edgeIndex = 0; edgeIndex < count; edgeIndex++)
            {
                var e = (mxCell)node.GetEdgeAt(edgeIndex);
                if (e.Source.Equals(node) && e.Id.Equals("catch"))
                {
                    edge = e;
                }
            }
            return edge;

        }
        #endregion


        /// <summary>
        /// Writes the diagram as indented JSON via Newtonsoft. It refills _internaldata in place
        /// with each flowWrapperNode cell, after updating that node's X and Y from the cell
        /// geometry, and with each edge that has both ends. With no graph control the lists are
        /// only cleared and no file is written.
        /// </summary>
        public void SaveToFile(String path)
        {
            this.path = String.IsNullOrEmpty(this.path) ? path : this.path;
            if (_internaldata == null)
            {
                _internaldata = new flowWrapper()
                {
                    Nodes = new List<flowWrapperNode>(),
                    Edges = new List<flowWrapperEdge>()
                };
            } else
            {
                _internaldata.Nodes.Clear();
                _internaldata.Edges.Clear();
            }
            if (this.graphControl != null)
            {
                var parent = this.graphControl.Graph.GetDefaultParent();
                foreach (mxCell node in this.graphControl.Graph.GetChildVertices(parent))
                {
                    // тут меняем позицию на позицию узла его актуальную
                    if (node.Value is flowWrapperNode)
                    {
                        var info = (flowWrapperNode)node.Value;
                        info.X = node.Geometry.X;
                        info.Y = node.Geometry.Y;
                        _internaldata.Nodes.Add(info);
                    }
                }
                foreach (mxCell edge in this.graphControl.Graph.GetChildEdges(parent))
                {

                    // Any exception while reading an edge is swallowed, and that edge is left out
                    // of the file.
                    try
                    {
                        if (edge.Source != null && edge.Target != null)
                            _internaldata.Edges.Add(new flowWrapperEdge { id = edge.Id, fromId = edge.Source.Id, toId = edge.Target.Id });
                    }
                    catch
                    {
                    }

                }
                // A bare file name such as "flow.json" has an empty directory part, so no
                // directory is created; otherwise missing folders are made before writing.
                var pathdir = System.IO.Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(pathdir) && !Directory.Exists(pathdir))
                {
                    Directory.CreateDirectory(pathdir);
                }
                // File.CreateText replaces any existing file at the path.
                using (StreamWriter sw = File.CreateText(path))
                {
                    var content = Newtonsoft.Json.JsonConvert.SerializeObject(_internaldata, Newtonsoft.Json.Formatting.Indented);
                    sw.Write(content);
                    sw.Flush();
                }
            }



        }
        /// <summary>
        /// Rebuilds a diagram from a JSON file written by SaveToFile into the existing graph
        /// control, which initGraph must have created; cells already on the graph are kept. Nodes
        /// are restored first and keyed by id, so the edges can look up their two ends.
        /// </summary>
        public void LoadFromFile(String path)
        {
            Dictionary<string, object> nodes = new Dictionary<string, object>();
            _internaldata = Newtonsoft.Json.JsonConvert.DeserializeObject<flowWrapper>(File.ReadAllText(path));
            this.path = path;
            // The flow property grid is refilled from the loaded properties before any cells are
            // restored.
            initFlowPropertyGrid();

            this.graphControl.Graph.Model.BeginUpdate();
            var graph = this.graphControl.Graph;
            var parent = graph.GetDefaultParent();
            // Adds the same two extent vertices as the layout methods, because the file does not
            // store them.
            graph.InsertVertex(parent, null, null, 0, 0, 1, 1);
            graph.InsertVertex(parent, null, null, 3000, 3000, 1, 1);

            try
            {
                foreach (var n in _internaldata.Nodes)
                {
                    // Dictionary.Add throws on a repeated node id; this is not caught here, and
                    // EndUpdate still runs in finally.
                    nodes.Add(n.id, this.RestoreNode(n));
                }
                foreach (var e in _internaldata.Edges)
                {
                    try
                    {
                        // An edge whose fromId or toId was not restored raises
                        // KeyNotFoundException, and the catch skips that edge.
                        this.RestoreEdge(e, nodes[e.fromId], nodes[e.toId]);
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                this.graphControl.Graph.Model.EndUpdate();
            }
        }
        /// <summary>
        /// Builds the same JSON as SaveToFile but returns it as a string. The local flowWrapper
        /// hides the field, so _internaldata is left unchanged, yet each node's X and Y are still
        /// updated on the node objects themselves. Returns an empty string when there is no graph
        /// control.
        /// </summary>
        public string SerializeScheme()
        {
            var content = String.Empty; 
            if (this.graphControl != null)
            {
                var _internaldata = new flowWrapper()
                {
                    Nodes = new List<flowWrapperNode>(),
                    Edges = new List<flowWrapperEdge>()
                };
                var parent = this.graphControl.Graph.GetDefaultParent();
                foreach (mxCell node in this.graphControl.Graph.GetChildVertices(parent))
                {
                    if (node.Value is flowWrapperNode)
                    {
                        var info = (flowWrapperNode)node.Value;
                        info.X = node.Geometry.X;
                        info.Y = node.Geometry.Y;
                        _internaldata.Nodes.Add(info);
                    }
                }
                foreach (mxCell edge in this.graphControl.Graph.GetChildEdges(parent))
                {
                    _internaldata.Edges.Add(new flowWrapperEdge { id = edge.Id, fromId = edge.Source.Id, toId = edge.Target.Id });
                }
                 content = Newtonsoft.Json.JsonConvert.SerializeObject(_internaldata, Newtonsoft.Json.Formatting.Indented);

            }
            return content;
        }
        /// <summary>
        /// Refreshes _internaldata in place from the current cells and edges, with node positions
        /// updated, without writing any file; dataFlow readers see the result.
        /// </summary>
        public void FillDataFlow()
        {
            if (this.graphControl != null)
            {
                _internaldata.Nodes.Clear();
                _internaldata.Edges.Clear();
                var parent = this.graphControl.Graph.GetDefaultParent();
                foreach (mxCell node in this.graphControl.Graph.GetChildVertices(parent))
                { 
                    if (node.Value is flowWrapperNode)
                    {
                        // тут меняем позицию на позицию узла его актуальную
                        if (node.Value is flowWrapperNode)
                        {
                            var info = (flowWrapperNode)node.Value;
                            info.X = node.Geometry.X;
                            info.Y = node.Geometry.Y;
                            _internaldata.Nodes.Add(info);
                        }
                    }
                }
                foreach (mxCell edge in this.graphControl.Graph.GetChildEdges(parent))
                {
                    _internaldata.Edges.Add(new flowWrapperEdge { id = edge.Id, fromId = edge.Source.Id, toId = edge.Target.Id });
                }
            }
        }
        /// <summary>
        /// Rebuilds the flow property grid from _internaldata.properties, sorted by category. The
        /// name, description and id entries go under the first category and all other keys under
        /// the second. It returns early when no flow data exists.
        /// </summary>
        public void initFlowPropertyGrid()
        {
            var isMain = true;
            if (_internaldata == null)
                return;
            pnPropFlow.Item.Clear();
            pnPropFlow.ShowCustomProperties = true;

            pnPropFlow.PropertySort = PropertySort.Categorized;
            foreach (var prop in _internaldata.properties.Keys)
            {
                // The same flag also picks the category and is passed as the third argument of
                // Item.Add.
                isMain = prop.Equals("name")||prop.Equals("description")||prop.Equals("id");
                var category = isMain ? locales.GetText("Основные свойства") : locales.GetText("Управление");
                pnPropFlow.Item.Add(prop, _internaldata.properties[prop], isMain, category, "", true);

				if (prop.Equals("swaggerschema"))
				{
                    // Item[Count - 1] is the entry just added, so only the swaggerschema property
                    // gets the text editor.
                    this.pnPropFlow.Item[this.pnPropFlow.Item.Count - 1].CustomEditor = new PropertyTextEditor();
				}

                if (prop.Equals("protocol"))
                {
                    var arrs = new string[]
                    {
                        "Json RPC","Json Rest","Xml Rest","Raw"
                    };
					// The protocol property is limited to these four fixed choices.
					this.pnPropFlow.Item[this.pnPropFlow.Item.Count - 1].Choices = new CustomChoices( arrs, true);
				}

			}
            pnPropFlow.Refresh();
        }
		/// <summary>
		/// Returns the live object: SaveToFile and FillDataFlow refill it in place, and
		/// LoadFromFile replaces it.
		/// </summary>
		public flowWrapper dataFlow
		{
			get
			{
				return _internaldata;
			}
		}
        public GraphControl GraphControl
        {
            get
            {
                return graphControl;
            }
        }

        #region Друная-хренЯ
        public mnFileStruct fileStruct { get; set; }

        /// <summary>
        /// Exposes the property tab control to the host so that it can add or change tabs.
        /// </summary>
        public TabControl TabTool
        {
            get
            {
                return this.tabControl1;
            }
        }
        

        /// <summary>
        /// Expects a TreeNode whose Tag is an mnFileStruct. When it is dropped on a cell, a
        /// subroutine node is built with id, name, alias, path and callid properties taken from the
        /// file entry. The selection is pointed at the target cell, and addNode inserts the new
        /// node after that cell.
        /// </summary>
        void pnDiagramm_DragDrop(object sender, DragEventArgs e)
        {
            // Drag events report screen coordinates, so the point is converted to client
            // coordinates before the hit-test.
            Point p = this.GraphControl.PointToClient(new Point(e.X, e.Y));
            var cell = this.GraphControl.GetCellAt(p.X, p.Y);
            TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (cell is mxCell)
            {
                var fs = (mnFileStruct)node.Tag;

                ToolElement toolelement= InitSubRoutine(fs);
				var data =  flowWrapperNode.newNode(Guid.NewGuid().ToString("D"), fs.file, toolelement);
                data.Properties["id"] = new mnField { Value = data.id, name = "id", fieldType = propertytype.strg};
				data.Properties["name"] = new mnField { Value = fs.file, name = "name", fieldType = propertytype.strg };
                data.Properties["alias"] = new mnField { Value = fs.link, name = "alias", fieldType = propertytype.strg };
                data.Properties["path"] = new mnField { Value = fs.path, name = "path", fieldType = propertytype.strg };
                data.Properties["callid"] = new mnField { Value = fs.id, name = "callid", fieldType = propertytype.strg };
                this.Selected.Clear();
                this.Selected.Add(cell);

                // "subroutine" is a registered style name, so MakeStyleForNode passes it through
                // unchanged.
                addNode(data.id, data.name, data, "subroutine");
            }
        }
        /// <summary>
        /// Describes a node that calls another flow: type DSLFLowCall, behaviour subproc, and its
        /// name set to the file entry's id. Its properties are a read-only id, alias, path and
        /// callid, an editable name, the ForEach and ForEachItem loop settings, and a Params
        /// collection keyed by Name whose items hold a Name and an expression Value.
        /// </summary>
        private ToolElement InitSubRoutine(mnFileStruct fs )
		{
			ToolElement el = new ToolElement();
			el.type = "DSLFLowCall";
			el.behaviortype = enumbehaviertype.subproc;
			el.image = "subroutine";
			el.name = fs.id;
			var toolelementprop = new List<ToolElementProperty>();
			toolelementprop.Add(new ToolElementProperty {
				name = "id",
				@readonly= true, 
				type = propertytype.strg
			}); 
            toolelementprop.Add(new ToolElementProperty {
				name = "name",
				@readonly = false,
				type = propertytype.strg
			});
			toolelementprop.Add(new ToolElementProperty
			{
				name = "alias",
				@readonly = true,
				type = propertytype.strg
			});
			toolelementprop.Add(new ToolElementProperty
			{
				name = "path",
				@readonly = true,
				type = propertytype.strg
			});
			toolelementprop.Add(new ToolElementProperty
			{
				name = "callid",
				@readonly = true,
				type = propertytype.strg
			});
			toolelementprop.Add(new ToolElementProperty
			{
				name = "ForEach",
				@readonly = false,
				category = "Цикл по массиву",
				type = propertytype.strg,
				description = "JPATH"
			});
			toolelementprop.Add(new ToolElementProperty
			{
				name = "ForEachItem",
				@readonly = false,
                category = "Цикл по массиву",
                type = propertytype.strg,
				defaultvalue="source"
			});
			var paramsprop = new ToolElementProperty
			{
				name = "Params",
				@readonly = false,
                category = "Параметры вызова",
                type = propertytype.collection,
				key="Name",
				defaultvalue="source"
			};

			var subtoolelement = new List<ToolElementProperty>();

			subtoolelement.Add(new ToolElementProperty
			{
				name = "Name",
				@readonly = false,
				type = propertytype.strg,
				description = locales.GetText("Имя параметра")
			});
			subtoolelement.Add(new ToolElementProperty
			{
				name = "Value",
				@readonly = false,
				type = propertytype.expstr,
				description = locales.GetText("Значение параметра может быть JPATH, копируется в локальный контекст")
			});
			// Each item of the Params collection is edited through these two sub-properties.
			paramsprop.ObjectInfo.ToolElementProperty = subtoolelement;
			toolelementprop.Add(paramsprop);
			el.ToolElementProperty = toolelementprop;


			return el;
		}

		/// <summary>
		/// Allows a copy drop only over a cell whose node is not an end node. Anywhere else the
		/// effect is None, and without a graph control the effect is left as it is.
		/// </summary>
		void pnDiagramm_DragOver(object sender, DragEventArgs e)
        {

            if (this.GraphControl != null)
            {
                Point p = this.GraphControl.PointToClient(new Point(e.X, e.Y));
                var cell = (mxCell)this.GraphControl.GetCellAt(p.X, p.Y);

                if ( cell!=null && !((flowWrapperNode)cell.Value).behaviorType.Equals(enumbehaviertype.end))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        void pnDiagramm_DragEnter(object sender, DragEventArgs e)
        {

        }

        /// <summary>
        /// Sets up the menu for the cell under its top-left corner. Everything starts hidden or
        /// disabled and is enabled only when one item is selected and a cell is hit. Nodes whose
        /// baseClass is auth, route, perm, start, end or nop cannot be deleted, edited or copied
        /// there. Flow work follows the tool element's canforeach, and paste needs clipboard data
        /// in the "flowWrapperNode" format.
        /// </summary>
        private void cmDiagram_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var filteredNames = new HashSet<string>() { "auth", "route", "perm", "start", "end", "nop" };

            Point p = this.GraphControl.PointToClient(new Point(cmDiagram.Bounds.X, cmDiagram.Bounds.Y));
            var cell = graphControl.GetCellAt(p.X, p.Y);
            miDel.Visible = false;
            miProperties.Visible = false;
            miCopy.Enabled = false;
            miPaste.Enabled = false;
            miFlowWork.Enabled = false;
            if (Selected.Count() == 1 && cell is mxCell)
            {
                var node = (flowWrapperNode)((mxCell)cell).Value;
                miDel.Visible = !filteredNames.Contains(node.baseClass);
                miProperties.Visible = !filteredNames.Contains(node.baseClass);
                miCopy.Enabled = !filteredNames.Contains(node.baseClass);
                miFlowWork.Enabled = node.toolelement.canforeach;
                // The text shows the action a click will take: one label while ForEach is on and
                // the other while it is off.
                miFlowWork.Text = node.ForEach ? locales.GetText("Потоковая обработка выкл") : locales.GetText("Потоковая обработка вкл");
                if (Clipboard.ContainsData("flowWrapperNode"))
                {
                    miPaste.Enabled = true;
                }
            }

        }
		private void cmDiagram_Opened(object sender, EventArgs e)
		{
		   
		}
		/// <summary>
		/// Deletes Selected[0] and not the cell under the menu; copy, paste, flow work and sub-flow
		/// open hit-test that cell again.
		/// </summary>
		private void miDel_Click(object sender, EventArgs e)
        {
            delNode((mxCell)Selected[0]);
            Selected.Clear();

        }

        /// <summary>
        /// Does nothing until a path has been remembered by an earlier SaveToFile or LoadFromFile.
        /// </summary>
        private void miSave_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(path))
            {
                SaveToFile(path);
            }
        }

        /// <summary>
        /// Index 1 is tpPropNode, the second page added in the designer. Changing SelectedIndex
        /// fires tabControl1_SelectedIndexChanged, which loads the node too; when the tab is
        /// already selected no event fires and this Init is the only one.
        /// </summary>
        private void miProperties_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedIndex = 1;
            if (tabControl1.TabPages[tabControl1.SelectedIndex].Equals(tpPropNode) && Selected.Count > 0)
            {
                var node = ((flowWrapperNode)((mxCell)Selected[0]).Value);
                ucPropertyPanelNode.Init(node);
            }
        }

        /// <summary>
        /// Toggles ForEach on the node under the menu and makes the cell's second child cell
        /// visible only while it is on, then redraws.
        /// </summary>
        private void miFlowWork_Click(object sender, EventArgs e)
        {
            Point p = this.GraphControl.PointToClient(new Point(cmDiagram.Bounds.X, cmDiagram.Bounds.Y));
            var cell = graphControl.GetCellAt(p.X, p.Y);
            if (Selected.Count() == 1 && cell is mxCell)
            {
                var node = (flowWrapperNode)((mxCell)cell).Value;
                node.ForEach = !node.ForEach;
                var n = (mxCell)((mxCell)cell).GetChildAt(1);
                n.Visible = node.ForEach;
                graphControl.RefreshBuffer();
            }
        }
        #endregion
        /// <summary>
        /// 32 is the collapsed width, which tabControl1_Click checks to expand the panel again.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            pnProperty.Width = 32;
        }

        /// <summary>
        /// 350 is the expanded width of the property panel.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            pnProperty.Width = 350;
        }

        private void tabControl1_Click(object sender, EventArgs e)
        {
            if (pnProperty.Width == 32)
            {
                pnProperty.Width = 350;
            }
        }
        /// <summary>
        /// Stores the edited value as a string under the item's label, which initFlowPropertyGrid
        /// used as the key when it built the grid.
        /// </summary>
        private void pnPropFlow_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            var item = e.ChangedItem;
            _internaldata.properties[item.Label] = item.Value.ToString();
        }

        /// <summary>
        /// Loads the first selected node into the node panel whenever the node tab becomes active
        /// and something is selected.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.TabPages[tabControl1.SelectedIndex].Equals(tpPropNode) && Selected.Count > 0)
            {
                var node = ((flowWrapperNode)((mxCell)Selected[0]).Value);
                ucPropertyPanelNode.Init(node);
            }
        }
		/// <summary>
		/// Each catch node gets a new GUID id and the caption "catch".
		/// </summary>
		private void miCatchAdd_Click(object sender, EventArgs e)
		{
            addCatchNode(Guid.NewGuid().ToString("D"), "catch");
		}

		/// <summary>
		/// Pastes after the cell under the menu, which replaces the selection, and shows a message
		/// when the clipboard lacks the "flowWrapperNode" format. The pasted node gets a fresh GUID
		/// so its id differs from the copied node. addNode adds a new index to its name, so a
		/// copied "X_4" pasted when six vertices exist becomes "X_4_6".
		/// </summary>
		private void miPaste_Click(object sender, EventArgs e)
		{
			Point p = this.GraphControl.PointToClient(new Point(cmDiagram.Bounds.X, cmDiagram.Bounds.Y));
			var cell = graphControl.GetCellAt(p.X, p.Y);
			if (Selected.Count() == 1 && cell is mxCell)
			{
                Selected.Clear();
                this.Selected.Add(cell);

                if (  Clipboard.ContainsData("flowWrapperNode") )
                {
					
					var bf = (flowWrapperNode)Clipboard.GetData("flowWrapperNode");
					if (bf!=null)
					{
						
						bf.id = Guid.NewGuid().ToString("D");
						addNode(bf.id, bf.name, bf, bf.Image);
						graphControl.RefreshBuffer();
					}

				} else
                {
                    MessageBox.Show(locales.GetText("Формат данных не корректен."));
                }
			}
		}
        // выполняетя копир данных в буфер обмена
		private void miCopy_Click(object sender, EventArgs e)
        {
            // копирование данных из формата в буфер обмена
            Point p = this.GraphControl.PointToClient(new Point(cmDiagram.Bounds.X, cmDiagram.Bounds.Y));
            var cell = graphControl.GetCellAt(p.X, p.Y);
            if (Selected.Count() == 1 && cell is mxCell)
            {
                var node = (flowWrapperNode)((mxCell)cell).Value;
                Clipboard.Clear();
                // The clone, not the node shown on the diagram, goes onto the clipboard under the
                // custom format that cmDiagram_Opening and miPaste_Click check for.
                var bf = node.Clone();
                Clipboard.SetData("flowWrapperNode", bf);
            }
        }
        /// <summary>
        /// Passed to EventBus.Publish as the completion callback for OpenFlowEvent; its body is
        /// empty.
        /// </summary>
        public void CallBackFlowOpen(OpenFlowEvent openflowevent, bool result, Exception ex)
        {
        }
		/// <summary>
		/// Only for a subproc node under the menu does it publish an OpenFlowEvent on the shared
		/// event bus, with the node's baseClass as FlowId; clicks on other nodes do nothing.
		/// </summary>
		private void miSubFlowOpen_Click(object sender, EventArgs e)
        {
            // просто вызываем через шину
            Point p = this.GraphControl.PointToClient(new Point(cmDiagram.Bounds.X, cmDiagram.Bounds.Y));
            var cell = graphControl.GetCellAt(p.X, p.Y);
            if (Selected.Count() == 1 && cell is mxCell)
            {
                var node = (flowWrapperNode)((mxCell)cell).Value;
                if (node.behaviorType == enumbehaviertype.subproc)
                {
                    EventBus.Instance.Publish( new OpenFlowEvent { FlowId = node.baseClass }, CallBackFlowOpen);
                    
                }
            }
        }
    }
}
