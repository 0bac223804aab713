/*
 * Exercises flow and gate diagram editing end to end. Each test builds a control in a shown form
 * inside a WorkFolder scope. It drives the handlers a user's actions reach (tool-panel
 * double-clicks, diagram mouse events, context-menu items) and then reads the graph back. Nodes
 * are found by the baseClass of their flowWrapperNode value. Edges are compared as one sorted,
 * comma-joined string of source>target base classes, so assertions depend on neither cell ids nor
 * insertion order. Several tests end by saving and reloading to show that the edited scheme
 * survives serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.mxgraph;
using Newtonsoft.Json;
using Xunit;
using Zennolia.Controls.Diagram;
using Zingy.helpers;

namespace tests.Diagram
{
    // The graph editing of ucFlowControl/ucGateControl, driven through their tool panel, mouse and menu handlers.
    public class GraphEditTests
    {
        /// <summary>
        /// Docks, adds and shows the control, then pumps pending messages so layout has run before
        /// the test touches it; returns the same control so calls can be chained.
        /// </summary>
        static T Show<T>(Form f, T c) where T : Control
        {
            c.Dock = DockStyle.Fill;
            f.Controls.Add(c);
            f.Show();
            Application.DoEvents();
            return c;
        }

        // A flow made by FlowCreate, its tool panel holding tool.xml plus a try and a router component.
        static ucFlowControl NewFlow(Form f)
        {
            // The two appended tools go into the first group, the one NewFlow opens, so Take can
            // find "try" and "route" by their list text like any other tool.
            var tools = ToolList.Load("./tool/tool.xml");
            tools.ToolGroup[0].ToolElement.Add(new ToolElement { name = "try", type = "DSLTry", image = "images/icons8-circle-32.png", behaviortype = enumbehaviertype.Nop });
            tools.ToolGroup[0].ToolElement.Add(new ToolElement { name = "route", type = "DSLEndpointRouter", image = "images/icons8-broadcasting-32.png", behaviortype = enumbehaviertype.router });
            var fc = Show(f, new ucFlowControl());
            fc.FlowCreate(tools, null);
            // The user opens the components tab and the group in it.
            Di(fc).TabTool.SelectTab("tpFlowTool");
            // Single fails the test if no button, or more than one, in the whole control tree
            // carries the group's name.
            Find<Button>(fc).Single(b => b.Text == tools.ToolGroup[0].name).PerformClick();
            Application.DoEvents();
            return fc;
        }

        static ucDiagramm Di(ucFlowControl fc) => Ui.Get<ucDiagramm>(fc, "diFlow");

        /// <summary>
        /// Only direct children of the default parent whose value is a flowWrapperNode are
        /// returned, so edges and sub-cells such as labels or markers are left out.
        /// </summary>
        static mxCell[] Nodes(mxGraph g) => g.GetChildVertices(g.GetDefaultParent()).Cast<mxCell>().Where(c => c.Value is flowWrapperNode).ToArray();

        /// <summary>
        /// Picks the i-th node of that base class in graph child order; ElementAt throws when there
        /// are fewer, which fails the test.
        /// </summary>
        static mxCell N(ucFlowControl fc, string baseClass, int i = 0) => Nodes(fc.Graph).Where(c => ((flowWrapperNode)c.Value).baseClass == baseClass).ElementAt(i);

        /// <summary>
        /// The cast throws for a cell whose value is not a flowWrapperNode, so it only suits node
        /// ends of edges.
        /// </summary>
        static string B(mxICell c) => ((flowWrapperNode)c.Value).baseClass;

        // The edges as "source>target" by base class, sorted.
        static string Edges(mxGraph g) => string.Join(",", g.GetChildEdges(g.GetDefaultParent()).Cast<mxCell>()
            .Select(e => B(e.Source) + ">" + B(e.Target)).OrderBy(s => s));

        /// <summary>
        /// The +16 on each axis aims at the middle of a 32-pixel node, the size the layout
        /// assertions assume. Adding AutoScrollPosition, which is zero or negative, maps graph to
        /// client coordinates: a node at X 150 with the view scrolled 40 right gives 150 + 16 - 40
        /// = 126.
        /// </summary>
        static System.Drawing.Point Center(ucDiagramm d, mxCell c) => new System.Drawing.Point(
            (int)(c.Geometry.X + 16) + d.GraphControl.AutoScrollPosition.X, (int)(c.Geometry.Y + 16) + d.GraphControl.AutoScrollPosition.Y);

        /// <summary>
        /// Builds the handler name "ucDiagramm_" + what (MouseDown, MouseMove, MouseUp) and passes
        /// it to Ui.Call with the graph control as sender and a one-click event at p.
        /// </summary>
        static void Mouse(ucDiagramm d, string what, System.Drawing.Point p, MouseButtons b = MouseButtons.Left) =>
            Ui.Call(d, "ucDiagramm_" + what, d.GraphControl, new MouseEventArgs(b, 1, p.X, p.Y, 0));

        // Clicks the node, then double-clicks the component in the tool panel.
        static void Take(ucFlowControl fc, mxCell after, string tool)
        {
            // The MouseDown on the node selects it as the insertion point; with null the step is
            // skipped and the existing selection, or none, applies.
            if (after != null) Mouse(Di(fc), "MouseDown", Center(Di(fc), after));
            // Each tool group can have its own tool box, so all are searched; the first list
            // holding an item with exactly that text is used.
            foreach (var box in Find<ucToolBox>(fc))
            {
                var lv = Ui.Get<ListView>(box, "lvComponents");
                var item = lv.Items.Cast<ListViewItem>().FirstOrDefault(x => x.Text == tool);
                if (item == null) continue;
                // The double-click handler is given only the list as sender, so the wanted item is
                // selected first.
                item.Selected = true;
                Ui.Call(box, "lvComponents_DoubleClick", lv, EventArgs.Empty);
                return;
            }
            // No tool box lists the tool, so a misspelt name fails the test rather than doing
            // nothing.
            throw new ArgumentException(tool);
        }

        /// <summary>
        /// Depth-first over everything below c, excluding c itself, yielding each control of type T
        /// before its own descendants.
        /// </summary>
        static IEnumerable<T> Find<T>(Control c) => c.Controls.Cast<Control>().SelectMany(x => (x is T t ? new[] { t } : new T[0]).Concat(Find<T>(x)));

        // Right-clicks the node and opens the context menu there; runs the item's handler while it is open.
        static ContextMenuStrip Menu(ucDiagramm d, mxCell c, string item = null)
        {
            // The right-button MouseDown lets the diagram note the node under the point before the
            // menu is shown there, so item states reflect that node.
            var p = Center(d, c);
            Mouse(d, "MouseDown", p, MouseButtons.Right);
            var cm = Ui.Get<ContextMenuStrip>(d, "cmDiagram");
            cm.Show(d.GraphControl, p);
            Application.DoEvents();
            // The handler is named after the item, for example miDel runs miDel_Click, and it runs
            // while the menu is still open, as with a real click.
            if (item != null) Ui.Call(d, item + "_Click", cm, EventArgs.Empty);
            cm.Close();
            // The menu is returned after closing so callers can still read the Available and
            // Enabled states set for that node.
            return cm;
        }

        static ToolStripItem Item(ucDiagramm d, string name) => Ui.Get<ToolStripItem>(d, name);

        // Runs the action, closing the message box it shows; returns its text (null: none shown).
        static string Msg(Action a)
        {
            // The text stays null unless a tick finds a message box, so null means none was shown
            // while the action ran.
            string text = null;
            // A WinForms timer ticks on the UI thread whenever messages are pumped, including
            // inside a message box's modal loop. Each tick closes any open box and keeps its text,
            // which lets the modal call inside the action return.
            using (var t = new Timer { Interval = 100 })
            {
                t.Tick += (s, e) =>
                {
                    // ToArray takes a snapshot first, because closing a form changes OpenForms
                    // during the loop.
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                    {
                        text = Ui.Get<string>(f, "msgbox_text");
                        f.Close();
                    }
                };
                t.Start();
                // The action runs synchronously; leaving the using block disposes the timer, which
                // stops it.
                a();
            }
            return text;
        }

        /// <summary>
        /// The saved gate holds nodes in the order auth, perm, route, with edges from node 0 to 1
        /// and from 1 to 2 by id. A second control, styled before loading, saves the same file
        /// again, and identical text shows that load and save are inverses.
        /// </summary>
        [Fact]
        public void GateCreate_LaysOutAuthPermRoute_AndRoundTrips()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var gate = Show(f, new ucGateControl());
                gate.GateCreate();
                gate.SaveToFile("gate/api.mngate");
                var saved = JsonConvert.DeserializeObject<flowWrapper>(File.ReadAllText("gate/api.mngate"));
                Assert.Equal(new[] { "auth", "perm", "route" }, saved.Nodes.Select(n => n.baseClass));
                Assert.Equal(new[] { "DSLAuthorization", "DSLPermission", "DSLEndpointRouter" }, saved.Nodes.Select(n => n.typeName));
                Assert.Equal(enumbehaviertype.router, saved.Nodes[2].behaviorType);
                Assert.Equal(new[] { saved.Nodes[0].id + ">" + saved.Nodes[1].id, saved.Nodes[1].id + ">" + saved.Nodes[2].id }, saved.Edges.Select(e => e.fromId + ">" + e.toId));

                var gate2 = Show(f, new ucGateControl());
                gate2.ConfigureStyle();
                gate2.LoadFromFile("gate/api.mngate");
                gate2.SaveToFile("gate/again.mngate");
                Assert.Equal(File.ReadAllText("gate/api.mngate"), File.ReadAllText("gate/again.mngate"));
            }
        }

        [Fact]
        public void ToolPanelDoubleClick_SplicesComponentAfterSelectedNode()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                // Center ignores the view scale, so a scale of 1 is needed for model coordinates
                // to equal control coordinates.
                Assert.Equal(1d, fc.Graph.View.Scale);
                Assert.Equal("start>end", Edges(fc.Graph));
                // Nothing selected yet: refused with a message.
                Assert.NotNull(Msg(() => Take(fc, null, "var")));
                // The refused take must not add a node: still only start and end.
                Assert.Equal(2, Nodes(fc.Graph).Length);

                // Each take splices the new node between the clicked node and its successor:
                // start>end becomes start>var>end, then var>jrpc>end.
                Take(fc, N(fc, "start"), "var");
                Take(fc, N(fc, "var"), "jrpc");
                Assert.Equal("jrpc>end,start>var,var>jrpc", Edges(fc.Graph));
                var v = N(fc, "var");
                // The node's name is its tool name followed by an underscore and a suffix.
                Assert.StartsWith("var_", ((flowWrapperNode)v.Value).name);
                // The expected values are sums after two splices: var at 150 + 32 + 50 = 232, and
                // end at 250 + 50 + 50 = 350.
                Assert.Equal(150 + 32 + 50, v.Geometry.X);
                Assert.Equal(250 + 50 + 50, N(fc, "end").Geometry.X);
                // Nothing goes after the end node.
                Take(fc, N(fc, "end"), "nop");
                // Still four nodes (start, var, jrpc, end): the take after end added nothing.
                Assert.Equal(4, Nodes(fc.Graph).Length);
            }
        }

        /// <summary>
        /// Taking async adds a paired await node whose cell id is "await" + the async id and links
        /// start&gt;async&gt;await&gt;end. Further takes on async add parallel branches
        /// async&gt;x&gt;await, each one 50 below the one before.
        /// </summary>
        [Fact]
        public void Async_GetsJoinNode_AndTakesParallelBranches()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                Take(fc, N(fc, "start"), "async");
                var a = N(fc, "async");
                Assert.Equal("await" + a.Id, N(fc, "await").Id);
                Assert.Equal("async>await,await>end,start>async", Edges(fc.Graph));

                Take(fc, a, "var");
                Take(fc, a, "jrpc");
                Assert.Equal("async>jrpc,async>var,await>end,jrpc>await,start>async,var>await", Edges(fc.Graph));
                Assert.Equal(N(fc, "var").Geometry.Y + 50, N(fc, "jrpc").Geometry.Y);
            }
        }

        /// <summary>
        /// Each take on route adds another branch that goes straight to end. Deleting route while
        /// it has two out-edges is refused with a message. Deleting a branch drops it, and deleting
        /// the last branch bridges route&gt;end.
        /// </summary>
        [Fact]
        public void Router_BranchesToEnd_DeleteDropsABranchOrBridgesTheLast()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                var d = Di(fc);
                Take(fc, N(fc, "start"), "route");
                Take(fc, N(fc, "route"), "var");
                Take(fc, N(fc, "route"), "jrpc");
                Assert.Equal("jrpc>end,route>jrpc,route>var,start>route,var>end", Edges(fc.Graph));

                Assert.Equal("Нельзя удалить узел с двумя и более связями", Msg(() => Menu(d, N(fc, "route"), "miDel")));
                var changes = 0;
                // Model changes are counted only after the refused delete, to show the diagram
                // still applies later edits.
                fc.Graph.Model.Changed += (s, e) => changes++;
                Menu(d, N(fc, "var"), "miDel");
                Assert.Equal("jrpc>end,route>jrpc,start>route", Edges(fc.Graph));
                Assert.True(changes > 0, "an edit after the refused delete must reach the diagram");
                Menu(d, N(fc, "jrpc"), "miDel");
                Assert.Equal("route>end,start>route", Edges(fc.Graph));
            }
        }

        /// <summary>
        /// Deleting a middle node joins its predecessor to its successor. The serialized scheme
        /// lists the remaining nodes in creation order, and FillDataFlow copies the two remaining
        /// edges into the flow wrapper.
        /// </summary>
        [Fact]
        public void Delete_ReconnectsNeighbours_AndTheSchemeStillSerializes()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                var d = Di(fc);
                Take(fc, N(fc, "start"), "var");
                Take(fc, N(fc, "var"), "jrpc");
                // The returned menu, already closed, still shows miDel as available for an
                // ordinary node.
                Assert.True(Menu(d, N(fc, "var")).Items["miDel"].Available);
                Menu(d, N(fc, "var"), "miDel");
                Assert.Equal("jrpc>end,start>jrpc", Edges(fc.Graph));

                var scheme = JsonConvert.DeserializeObject<flowWrapper>(d.SerializeScheme());
                Assert.Equal(new[] { "start", "end", "jrpc" }, scheme.Nodes.Select(n => n.baseClass));
                Assert.Equal(2, scheme.Edges.Count);
                d.FillDataFlow();
                Assert.Equal(2, fc.FlowWrapper.Edges.Count);
            }
        }

        /// <summary>
        /// For both fixed nodes miDel is hidden and miCopy disabled; Item reads these states after
        /// Menu has closed.
        /// </summary>
        [Fact]
        public void StartAndEnd_OfferNoDeleteOrCopy()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                var d = Di(fc);
                foreach (var n in new[] { "start", "end" })
                {
                    Menu(d, N(fc, n));
                    Assert.False(Item(d, "miDel").Available);
                    Assert.False(Item(d, "miCopy").Enabled);
                }
            }
        }

        /// <summary>
        /// miCatchAdd on a non-try node changes nothing. On try it adds a catch node, reached by an
        /// out-edge whose id is "catch" and linked to end. A second add is refused with a message.
        /// </summary>
        [Fact]
        public void Catch_GoesOnlyAfterTry_Once()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                var d = Di(fc);
                Take(fc, N(fc, "start"), "try");
                Take(fc, N(fc, "try"), "var");
                Menu(d, N(fc, "var"), "miCatchAdd");
                Assert.Equal("start>try,try>var,var>end", Edges(fc.Graph));

                Menu(d, N(fc, "try"), "miCatchAdd");
                var edge = fc.Graph.GetOutgoingEdges(N(fc, "try")).Cast<mxCell>().Single(e => e.Id == "catch");
                Assert.Equal("catch", B(edge.Target));
                Assert.Equal("catch>end,start>try,try>catch,try>var,var>end", Edges(fc.Graph));
                Assert.StartsWith("Блок catch уже добавлен", Msg(() => Menu(d, N(fc, "try"), "miCatchAdd")));
                // The catch node is not deleted; the main edge of try still takes new nodes.
                Menu(d, N(fc, "catch"), "miDel");
                // Taking on try splices into its main edge try>var, leaving the catch edge as it
                // was.
                Take(fc, N(fc, "try"), "nop");
                Assert.Equal("catch>end,nop>var,start>try,try>catch,try>nop,var>end", Edges(fc.Graph));
            }
        }

        /// <summary>
        /// A press on the node, a 2-pixel move and a release at +42, +62 move the node by 40, 60:
        /// the offset is taken from the first move point, not from the press, and the selection is
        /// cleared afterwards.
        /// </summary>
        [Fact]
        public void Drag_MovesTheNode_OnlyWhenStartedOnIt()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                var d = Di(fc);
                Take(fc, N(fc, "start"), "var");
                var v = N(fc, "var");
                double x = v.Geometry.X, y = v.Geometry.Y;
                var p = Center(d, v);
                Mouse(d, "MouseDown", p);
                Mouse(d, "MouseMove", new System.Drawing.Point(p.X + 2, p.Y + 2));
                Mouse(d, "MouseUp", new System.Drawing.Point(p.X + 42, p.Y + 62));
                Assert.Equal(x + 40, v.Geometry.X);
                Assert.Equal(y + 60, v.Geometry.Y);
                Assert.Empty(d.Selected);

                // A move that leaves the node before the drag starts moves nothing.
                p = Center(d, v);
                Mouse(d, "MouseDown", p);
                // A 100-pixel step takes the pointer off the 32-pixel node before a drag begins,
                // so the release moves nothing.
                Mouse(d, "MouseMove", new System.Drawing.Point(p.X + 100, p.Y));
                Mouse(d, "MouseUp", new System.Drawing.Point(p.X + 120, p.Y));
                Assert.Equal(x + 40, v.Geometry.X);

                ((IDiagrammBase)fc).SaveToFile("flows/a.mnflow");
                var saved = JsonConvert.DeserializeObject<flowWrapper>(File.ReadAllText("flows/a.mnflow"));
                // The moved Y is written to the saved file, not only to the cell geometry.
                Assert.Equal(y + 60, saved.Nodes.Single(n => n.baseClass == "var").Y);
            }
        }

        /// <summary>
        /// The copy keeps the source's properties and its ForEach marker (child 1) but gets a new
        /// id, equal to its cell id. The paste goes after the clicked node, giving the edge
        /// jrpc&gt;jrpc. Changing the copy's Url leaves the original's, so the properties are not
        /// shared.
        /// </summary>
        [Fact]
        public void CopyPaste_AddsAnIndependentCopyAfterTheClickedNode()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                var d = Di(fc);
                Take(fc, N(fc, "start"), "jrpc");
                var j = (flowWrapperNode)N(fc, "jrpc").Value;
                j.Properties["Url"] = new mnField { name = "Url", Value = "http://127.0.0.1:1/" };
                Menu(d, N(fc, "jrpc"), "miFlowWork");
                Menu(d, N(fc, "jrpc"), "miCopy");
                // Paste is enabled on any node once something is copied, start included.
                Assert.True(Menu(d, N(fc, "start")).Items["miPaste"].Enabled);
                Menu(d, N(fc, "jrpc"), "miPaste");

                Assert.Equal("jrpc>end,jrpc>jrpc,start>jrpc", Edges(fc.Graph));
                var copy = (flowWrapperNode)N(fc, "jrpc", 1).Value;
                Assert.NotEqual(j.id, copy.id);
                Assert.Equal(copy.id, N(fc, "jrpc", 1).Id);
                Assert.Equal("http://127.0.0.1:1/", copy.Properties["Url"].Value);
                Assert.True(copy.ForEach && N(fc, "jrpc", 1).GetChildAt(1).Visible);
                copy.Properties["Url"].Value = "changed";
                Assert.Equal("http://127.0.0.1:1/", j.Properties["Url"].Value);
            }
        }

        /// <summary>
        /// miFlowWork is enabled for jrpc but not for var. Toggling it sets ForEach and shows child
        /// 1 as a marker. The flag survives save and load, and a second toggle on the reloaded node
        /// clears both flag and marker.
        /// </summary>
        [Fact]
        public void ForEach_TogglesTheMarker_OnlyWhereTheToolAllowsIt_AndIsSaved()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                var d = Di(fc);
                Take(fc, N(fc, "start"), "var");
                Take(fc, N(fc, "var"), "jrpc");
                Assert.False(Menu(d, N(fc, "var")).Items["miFlowWork"].Enabled);
                Assert.True(Menu(d, N(fc, "jrpc")).Items["miFlowWork"].Enabled);

                Menu(d, N(fc, "jrpc"), "miFlowWork");
                Assert.True(((flowWrapperNode)N(fc, "jrpc").Value).ForEach);
                Assert.True(N(fc, "jrpc").GetChildAt(1).Visible);
                ((IDiagrammBase)fc).SaveToFile("flows/a.mnflow");

                var fc2 = Show(f, new ucFlowControl());
                fc2.ConfigureStyle();
                ((IDiagrammBase)fc2).LoadFromFile("flows/a.mnflow");
                Assert.True(N(fc2, "jrpc").GetChildAt(1).Visible);
                Menu(Di(fc2), N(fc2, "jrpc"), "miFlowWork");
                Assert.False(((flowWrapperNode)N(fc2, "jrpc").Value).ForEach);
                Assert.False(N(fc2, "jrpc").GetChildAt(1).Visible);
            }
        }

        /// <summary>
        /// Builds an async with two branches, then a try with a catch after await, and checks that
        /// a reload keeps uid, edges and serialized scheme. The special nodes' first child carries
        /// their base class as style, and the edge to catch keeps the id "catch".
        /// </summary>
        [Fact]
        public void SaveAndLoad_GiveTheSameScheme()
        {
            using (new WorkFolder())
            using (var f = new Form { Width = 1000, Height = 600 })
            {
                var fc = NewFlow(f);
                Take(fc, N(fc, "start"), "async");
                Take(fc, N(fc, "async"), "var");
                Take(fc, N(fc, "async"), "jrpc");
                Take(fc, N(fc, "await"), "try");
                Menu(Di(fc), N(fc, "try"), "miCatchAdd");
                fc.uid = "calc";
                ((IDiagrammBase)fc).SaveToFile("flows/calc.mnflow");

                var fc2 = Show(f, new ucFlowControl());
                fc2.ConfigureStyle();
                ((IDiagrammBase)fc2).LoadFromFile("flows/calc.mnflow");
                Assert.Equal("calc", fc2.uid);
                Assert.Equal(Edges(fc.Graph), Edges(fc2.Graph));
                Assert.Equal(Di(fc).SerializeScheme(), Di(fc2).SerializeScheme());
                foreach (var n in new[] { "start", "end", "await", "catch" })
                    Assert.Equal(n, N(fc2, n).GetChildAt(0).Style);
                Assert.Equal("catch", fc2.Graph.GetOutgoingEdges(N(fc2, "try")).Cast<mxCell>().Single(e => B(e.Target) == "catch").Id);
            }
        }
    }
}
