/*
 * Tests the project tree and the diagram's property editing. Project fills a ucProject tree from
 * the sample app, and Calc loads the sample calc flow into a bare ucDiagramm. The tests drive
 * context menus, double-clicks, drag and drop and PropertyGrid rows through the controls' handlers
 * and the grid's own row objects, using reflection for WinForms internals such as a row's SetValue
 * and XplatUI.PostMessage. Dialogs are handled by queueing work with BeginInvoke, so it runs
 * inside their modal loop. A real drag is fed from a second thread, because the drag loop blocks
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.mxgraph;
using Newtonsoft.Json;
using Weiz.EventBus.Core;
using Xunit;
using Zennolia.Controls.Diagram;
using Zennolia.Controls.Diagram.Property;
using Zingy.app;
using Zingy.helpers;

namespace tests.Diagram
{
    /// <summary>
    /// Project reads the sample app from the base directory, while Calc reads its flow relative to
    /// the current directory, so facts using Calc run under WorkFolder.
    /// </summary>
    public class ProjectPropertyTests
    {
        static Form Host(Control c, int w = 900, int h = 600)
        {
            // A manual start position at the screen origin keeps PointToScreen and Cursor.Position
            // predictable in the drag tests; the caller owns and disposes the returned form.
            var f = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(w, h), Controls = { c } };
            c.Dock = DockStyle.Fill;
            f.Show();
            Application.DoEvents();
            return f;
        }

        // The host's tree of the sample project: the project node, then its files by id.
        static ucProject Project(out TreeNode root)
        {
            var p = new ucProject();
            // An absolute path from the base directory finds the sample whatever the current
            // directory is.
            var prj = JsonConvert.DeserializeObject<mnProject>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample/sample.mnapp")));
            root = p.tvProject.Nodes.Add(prj.name);
            root.Tag = prj;
            // Each file becomes a child whose key is its id, so tests can index Nodes["gate"] or
            // Nodes["worker"].Nodes["flow-calc"]; the recursion follows each file's nested nodes
            // map.
            void Fill(TreeNode to, Dictionary<string, mnFileStruct> map)
            {
                foreach (var fs in map.Values)
                {
                    var n = to.Nodes.Add(fs.id, fs.file);
                    n.Tag = fs;
                    Fill(n, fs.nodes);
                }
            }
            Fill(root, prj.ProjectMap);
            return p;
        }

        /// <summary>
        /// The subflow being dragged: its id reappears as the call node's baseClass and callid, and
        /// its link as the alias.
        /// </summary>
        static readonly mnFileStruct Subflow = new mnFileStruct { id = "sub-calc", FileType = mnFileType.SUBFLOW, path = "flows", file = "calc", link = "calc.mnflow" };

        // The sample flow calc loaded into a diagram, as ucFlowControl does; in a shown window for WithCalc.
        static ucDiagramm Calc()
        {
            // The graph is set up and styled before the flow is loaded.
            var d = new ucDiagramm();
            d.initGraph();
            d.ConfigureStyleSheetFlow(d.GraphControl.Graph);
            d.LoadFromFile("sample/flows/calc.mnflow");
            return d;
        }

        /// <summary>
        /// Host adds only the diagram, so Controls[0] is it; disposing the form disposes the
        /// diagram.
        /// </summary>
        static void WithCalc(Action<ucDiagramm> test)
        {
            using (new WorkFolder())
            using (var f = Host(Calc())) test((ucDiagramm)f.Controls[0]);
        }

        static mxCell[] Vertices(ucDiagramm d) => d.GraphControl.Graph.GetChildVertices(d.GraphControl.Graph.GetDefaultParent()).Cast<mxCell>().ToArray();
        static mxCell Node(ucDiagramm d, string id) => Vertices(d).First(c => c.Id == id);

        /// <summary>
        /// A point 16 inside the node's top-left corner in graph coordinates; no scroll offset is
        /// added.
        /// </summary>
        static Point At(ucDiagramm d, string id) => new Point((int)Node(d, id).Geometry.X + 16, (int)Node(d, id).Geometry.Y + 16);

        /// <summary>
        /// The target of the first outgoing edge; indexing throws when the node has none.
        /// </summary>
        static string Next(ucDiagramm d, string id) => ((mxCell)((mxCell)d.GraphControl.Graph.GetOutgoingEdges(Node(d, id))[0]).Target).Id;

        /// <summary>
        /// Single fails the test unless exactly one node has that type name.
        /// </summary>
        static flowWrapperNode CallNode(ucDiagramm d) => Vertices(d).Select(c => c.Value).OfType<flowWrapperNode>().Single(n => n.typeName == "DSLFLowCall");

        /// <summary>
        /// Drag events carry screen coordinates, so the point is converted. The data is a tree node
        /// tagged with Subflow, the shape a drag from the project tree produces, offering Copy with
        /// no effect chosen yet.
        /// </summary>
        static DragEventArgs Drag(ucDiagramm d, Point at)
        {
            var s = d.GraphControl.PointToScreen(at);
            return new DragEventArgs(new DataObject(new TreeNode("calc") { Tag = Subflow }), 0, s.X, s.Y, DragDropEffects.Copy, DragDropEffects.None);
        }

        static flowWrapperNode DropSubflow(ucDiagramm d)
        {
            // Drops the subflow on the start node, through the diagram's own drop handler.
            Ui.Call(d, "pnDiagramm_DragDrop", d.GraphControl, Drag(d, At(d, "start")));
            return CallNode(d);
        }

        // Drags with the X pointer as a user does: Mono runs its drag loop inside DoDragDrop, so the
        // moves and the release are posted into it from another thread, each once the last is answered.
        static void DragTo(ucProject p, TreeNode n, Control target, Point at)
        {
            // Reflection reaches the non-public Msg type and XplatUI.PostMessage, so messages go
            // into the drag loop's own queue.
            var msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            var post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            var h = p.tvProject.Handle;
            // Each post runs on the UI thread: it moves the cursor to the target point shifted by
            // dx, then posts message m to the tree's handle, so the drag loop sees the new cursor
            // position with the message.
            void Post(int m, int dx) => p.BeginInvoke(new Action(() =>
            {
                Cursor.Position = target.PointToScreen(new Point(at.X + dx, at.Y));
                post.Invoke(null, new object[] { h, Enum.ToObject(msg, m), IntPtr.Zero, IntPtr.Zero });
            }));
            // entered waits for DragEnter; over is set once the target answers Copy; accepted is
            // set once feedback for that answer has arrived.
            ManualResetEventSlim entered = new ManualResetEventSlim(), over = new ManualResetEventSlim(), accepted = new ManualResetEventSlim();
            int answers = 0;
            target.DragEnter += (s, e) => entered.Set();
            target.DragOver += (s, e) => { if (e.Effect == DragDropEffects.Copy) over.Set(); };
            // Mono may answer an earlier position after the accepted one: the second answer is the accepted one's.
            p.GiveFeedback += (s, e) => { if (over.IsSet && ++answers == 2) accepted.Set(); };
            // 0x200 and 0x202 are the standard mouse-move and left-button-up codes. The thread
            // moves 2 pixels left of the point, waits for DragEnter, moves onto the point, waits
            // for the accepted answer, then releases. The 5-second waits keep a missing answer
            // from blocking the release.
            var t = new Thread(() => { Post(0x200, -2); entered.Wait(5000); Post(0x200, 0); accepted.Wait(5000); Post(0x202, 0); });
            t.Start();
            // Starting the drag on the UI thread stays in the drag loop until the posted release
            // ends it; Join then waits for the feeder thread.
            Ui.Call(p.tvProject, "OnItemDrag", new ItemDragEventArgs(MouseButtons.Left, n));
            t.Join();
        }

        static GridItem Row(PropertyGrid g, string label)
        {
            // Depth-first through categories from the root item; returns the first property row
            // with that label, or null when none matches.
            GridItem Find(GridItem i) => i.GridItemType == GridItemType.Property && i.Label == label ? i : i.GridItems.Cast<GridItem>().Select(Find).FirstOrDefault(r => r != null);
            return Find(Ui.Get<GridItem>(g, "RootGridItem"));
        }

        // A grid edit as the user makes it: the grid's own row sets the value and raises PropertyValueChanged.
        static void Edit(PropertyGrid g, string label, object value)
        {
            var row = Row(g, label);
            var args = new object[] { value, null };
            // The row's SetValue takes the value and an out error string; it returns false on
            // failure and fills args[1], which becomes the assertion message.
            var set = row.GetType().GetMethod("SetValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(object), typeof(string).MakeByRefType() }, null);
            Assert.True((bool)set.Invoke(row, args), (string)args[1]);
        }

        /// <summary>
        /// The gate node's menu shows five items, and clicking endpointadd hands the item and the
        /// selected tree node to onItemClick.
        /// </summary>
        [Fact]
        public void ProjectMenu_OffersTheGateItemsAndHandsTheClickToTheHost()
        {
            var p = Project(out var root);
            using (Host(p, 300, 500))
            {
                var gate = p.tvProject.SelectedNode = root.Nodes["gate"];
                object clicked = null; TreeNode on = null;
                p.onItemClick = (s, e, n) => { clicked = s; on = n; };
                var cm = Ui.Get<ContextMenuStrip>(p, "cmGate");
                // The menu is shown because Visible is false for items of a menu that is not open.
                cm.Show(p.tvProject, new Point(20, 20));
                Application.DoEvents();
                Assert.Equal("open edititem endpointadd gatedel swaggergen", string.Join(" ", cm.Items.Cast<ToolStripItem>().Where(i => i.Visible).Select(i => i.Tag)));
                cm.Items.Cast<ToolStripItem>().First(i => (string)i.Tag == "endpointadd").PerformClick();
                cm.Close();
                Assert.Equal("endpointadd", ((ToolStripItem)clicked).Tag);
                Assert.Same(gate, on);
            }
        }

        [Fact]
        public void ProjectMenu_ShowsTheItemsOfEachNodeType()
        {
            var p = new ucProject();
            using (Host(p, 300, 500))
            {
                var cm = Ui.Get<ContextMenuStrip>(p, "cmGate");
                string Items(object tag)
                {
                    // Each probe starts from an empty tree holding only one selected node with the
                    // given tag; with a null tag there is no selection. The menu's Opening handler
                    // is then run, and the tags of items both available and enabled are returned.
                    p.tvProject.Nodes.Clear();
                    if (tag != null) p.tvProject.SelectedNode = new TreeNode("n") { Tag = tag };
                    if (tag != null) p.tvProject.Nodes.Add(p.tvProject.SelectedNode);
                    Ui.Call(p, "cmGate_Opening", cm, new CancelEventArgs());
                    return string.Join(" ", cm.Items.Cast<ToolStripItem>().Where(i => i.Available && i.Enabled).Select(i => (string)i.Tag));
                }
                Assert.Equal("gateadd", Items(new mnProject()));
                // Without a selected node the menu offers nothing.
                Assert.Equal("", Items(null));
                // Each row maps a file type name, as spelt in the enum, to the tags it should
                // offer; endpoint offers none.
                foreach (var row in new[] { "API:open edititem endpointadd gatedel swaggergen", "PAGE:edititem endpointadd gatedel swaggergen",
                    "LOGIC:open edititem flowadd flowdel", "WORKER:serviceadd", "FLOW:open edititem flowadd servicedel", "CRON:open edititem flowadd servicedel",
                    "RESOURCE:resadd settingadd", "RESORURCE_FILE:open resdel", "SUBFLOW:open edititem flowdel", "LIB:edititem libadd",
                    "ORDER:edititem flowadd libdel", "FLOWGRAPL:open", "endpoint:" })
                {
                    var kv = row.Split(':');
                    Assert.Equal(kv[1], Items(new mnFileStruct { FileType = (mnFileType)Enum.Parse(typeof(mnFileType), kv[0]) }));
                }
                // What the host turns on stays on, except importing a library.
                p.onItemOpen = (s, e, n) => { foreach (ToolStripItem i in cm.Items) i.Available = i.Enabled = true; };
                // The expected list is every item's tag with " libimport" removed, so libimport
                // stays off even after onItemOpen turns all items on.
                Assert.Equal(string.Join(" ", cm.Items.Cast<ToolStripItem>().Select(i => i.Tag)).Replace(" libimport", ""), Items(new mnFileStruct()));
            }
        }

        /// <summary>
        /// Only a left double-click hands the node to onMgNodeChoice; a right double-click and a
        /// single left click leave it null.
        /// </summary>
        [Fact]
        public void ProjectDoubleClick_HandsTheNodeToTheHost()
        {
            var p = Project(out var root);
            using (Host(p, 300, 500))
            {
                TreeNode chosen = null;
                p.onMgNodeChoice = n => chosen = n;
                void Mouse(string on, MouseButtons b, int clicks) =>
                    Ui.Call(p.tvProject, on, new TreeNodeMouseClickEventArgs(root.Nodes["worker"].Nodes["flow-calc"], b, clicks, 0, 0));
                Mouse("OnNodeMouseDoubleClick", MouseButtons.Right, 2);
                Mouse("OnNodeMouseClick", MouseButtons.Left, 1);
                Assert.Null(chosen);
                Mouse("OnNodeMouseDoubleClick", MouseButtons.Left, 2);
                Assert.Equal("calc.mnflow", ((mnFileStruct)chosen.Tag).link);
            }
        }

        /// <summary>
        /// Dragging the flow node changes nothing on the diagram. A real drag of the subflow onto
        /// start adds a subprocess call node carrying the subflow's id and link. The new node lands
        /// right after start and before async.
        /// </summary>
        [Fact]
        public void ProjectDrag_DropsASubflowOntoTheDiagramAsAFlowCall()
        {
            using (new WorkFolder())
            {
                var p = Project(out var root);
                var sub = root.Nodes.Add("sub", "calc");
                sub.Tag = Subflow;
                var d = Calc();
                var f = Host(d, 1100, 600);
                p.Dock = DockStyle.Left;
                p.Width = 200;
                f.Controls.Add(p);
                using (f)
                {
                    Application.DoEvents();
                    int count = Vertices(d).Length;
                    Ui.Call(p.tvProject, "OnItemDrag", new ItemDragEventArgs(MouseButtons.Left, root.Nodes["worker"].Nodes["flow-calc"]));
                    Assert.Equal(count, Vertices(d).Length);
                    DragTo(p, sub, d.GraphControl, At(d, "start"));
                    var call = CallNode(d);
                    Assert.Equal(enumbehaviertype.subproc, call.behaviorType);
                    Assert.Equal("sub-calc", call.baseClass);
                    Assert.Equal("sub-calc", call.Properties["callid"].Value);
                    Assert.Equal("calc.mnflow", call.Properties["alias"].Value);
                    Assert.Equal(call.id + " async", Next(d, "start") + " " + Next(d, call.id));
                }
            }
        }

        /// <summary>
        /// The end node and empty space refuse the drop, while the node va accepts it as Copy; a
        /// drop on empty space adds nothing.
        /// </summary>
        [Fact]
        public void DiagramDrop_TakesOnlyANodeOtherThanTheEnd()
        {
            WithCalc(d =>
            {
                DragDropEffects Over(Point at) { var e = Drag(d, at); Ui.Call(d, "pnDiagramm_DragOver", d.GraphControl, e); return e.Effect; }
                Assert.Equal(DragDropEffects.None, Over(At(d, "end")));
                Assert.Equal(DragDropEffects.None, Over(new Point(60, 300)));
                Assert.Equal(DragDropEffects.Copy, Over(At(d, "va")));
                int count = Vertices(d).Length;
                Ui.Call(d, "pnDiagramm_DragDrop", d.GraphControl, Drag(d, new Point(60, 300)));
                Assert.Equal(count, Vertices(d).Length);
            });
        }

        /// <summary>
        /// Opening the subflow from a plain node publishes nothing; from the call node it publishes
        /// the called flow's id once.
        /// </summary>
        [Fact]
        public void SubflowOpen_PublishesTheCalledFlowOnTheBus()
        {
            WithCalc(d =>
            {
                var got = new List<string>();
                EventBus.Instance.Subscribe<OpenFlowEvent>(e => got.Add(e.FlowId));
                var call = DropSubflow(d);
                var cm = Ui.Get<ContextMenuStrip>(d, "cmDiagram");
                void Open(Point at)
                {
                    Ui.Call(d, "ucDiagramm_MouseDown", d.GraphControl, new MouseEventArgs(MouseButtons.Right, 1, at.X, at.Y, 0));
                    cm.Show(d.GraphControl, at);
                    Application.DoEvents();
                    Click(d, "miSubFlowOpen");
                    cm.Close();
                }
                Open(At(d, "va"));
                Assert.Empty(got);
                Open(At(d, call.id));
                Assert.Equal(new[] { "sub-calc" }, got);
            });
        }

        /// <summary>
        /// The flow grid's edit reaches the diagram's dataFlow properties as the string "4".
        /// </summary>
        [Fact]
        public void FlowGrid_WritesAnEditIntoTheFlowProperties()
        {
            WithCalc(d =>
            {
                var g = Ui.Get<PropertyGrid>(d, "pnPropFlow");
                Edit(g, "ThreadCount", "4");
                Assert.Equal("4", d.dataFlow.properties["ThreadCount"]);
            });
        }

        /// <summary>
        /// A left press on the call node selects it for the node panel. Editing name there also
        /// updates the node's label (child 0), and ForEach is stored as an ordinary property. The
        /// call node's grid also has a Params row.
        /// </summary>
        [Fact]
        public void NodePanel_InTheDiagramWritesIntoTheNodeAndItsLabel()
        {
            WithCalc(d =>
            {
                var call = DropSubflow(d);
                var at = At(d, call.id);
                Ui.Call(d, "ucDiagramm_MouseDown", d.GraphControl, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
                var g = Ui.Get<PropertyGrid>(Ui.Get<ucPropertyPanel>(d, "ucPropertyPanelNode"), "pgMain");
                Edit(g, "name", "sum");
                Edit(g, "ForEach", "$.local.items");
                Assert.Equal("sum", call.name);
                Assert.Equal("sum", Node(d, call.id).GetChildAt(0).Value);
                Assert.Equal("$.local.items", call.Properties["ForEach"].Value);
                Assert.NotNull(Row(g, "Params"));
            });
        }

        /// <summary>
        /// A keyed record list: each record has Name, which is the key, Value, and an On flag
        /// defaulting to "true".
        /// </summary>
        static ToolElementProperty Records(string name, propertytype type) => new ToolElementProperty
        {
            name = name, type = type, key = "Name",
            ObjectInfo = { ToolElementProperty = new List<ToolElementProperty> { new ToolElementProperty { name = "Name", type = propertytype.edit }, new ToolElementProperty { name = "Value", type = propertytype.expstr },
                new ToolElementProperty { name = "On", type = propertytype.boolean, defaultvalue = "true" } } }
        };

        // Runs act on the open form T inside its modal loop.
        static void WhenOpen<T>(Control c, Action<T> act) where T : Form => c.BeginInvoke(new Action(() =>
        {
            // The check is queued through BeginInvoke and requeues itself until the dialog is open
            // and visible, so act runs from inside the dialog's modal loop.
            var f = Application.OpenForms.OfType<T>().FirstOrDefault();
            if (f == null || !f.Visible) WhenOpen(c, act); else act(f);
        }));

        static void Click(Control c, string item) => Ui.Get<ToolStripItem>(c, item).PerformClick();

        /// <summary>
        /// The row's EditValue opens the property's editor with the grid's editor service. For a
        /// modal editor it returns only after the dialog closes, so the WhenOpen call is queued
        /// before it.
        /// </summary>
        static void EditInDialog(PropertyGrid g, string label) =>
            Ui.Call(Row(g, label), "EditValue", Ui.Get<System.Windows.Forms.Design.IWindowsFormsEditorService>(g, "property_grid_view"));

        [Fact]
        public void NodePanel_EditsTextYesNoChoicesTextAndCollection()
        {
            // One property of each kind: string, boolean with a "false" default, choice, text and
            // keyed records.
            var node = flowWrapperNode.newNode("n1", "http", new ToolElement
            {
                ToolElementProperty = new List<ToolElementProperty>
                {
                    new ToolElementProperty { name = "Url", type = propertytype.ppt_String },
                    new ToolElementProperty { name = "Enabled", type = propertytype.ppt_Boolean, defaultvalue = "false" },
                    new ToolElementProperty { name = "Mode", type = propertytype.ppt_Enum, EnumValue = new List<string> { "safe", "fast" } },
                    new ToolElementProperty { name = "Script", type = propertytype.ppt_Text },
                    Records("Headers", propertytype.ppt_Dictionary)
                }
            });
            node.Properties["Url"] = new mnField { name = "Url", Value = "http://127.0.0.1:8080/rpc" };
            string V(string key) => node.Properties[key].Value;
            var panel = new ucPropertyPanel();
            using (Host(panel, 400, 500))
            {
                object changed = null;
                panel.OnPropertyValueChanged = (s, e) => changed = s;
                panel.Init(node);
                var g = Ui.Get<PropertyGrid>(panel, "pgMain");
                Assert.Equal("http://127.0.0.1:8080/rpc", Row(g, "Url").Value);
                Assert.Equal("false", V("Enabled"));
                // The grid is given a bool true, and it is stored as the string "True".
                Edit(g, "Enabled", true);
                Edit(g, "Mode", "fast");
                // The change callback receives the node itself as sender.
                Assert.Same(node, changed);
                WhenOpen<TextEditForm>(panel, f =>
                {
                    f.TextData = "return 1;";
                    Ui.Get<ToolStripButton>(Ui.Get<ucT4Template>(f, "ucScriptEdit"), "tsbSave").PerformClick();
                });
                EditInDialog(g, "Script");
                WhenOpen<mnFieldListForm>(panel, f =>
                {
                    var ple = Ui.Get<ucPropertyListEditor>(f, "ucPLE");
                    var pg = Ui.Get<PropertyGrid>(ple, "pgPropValue");
                    Click(ple, "toolStripButton1");
                    // Value is set before Name, because Name becomes the record's key: the record
                    // ends up under "X-Id".
                    Edit(pg, "Value", "7");
                    Edit(pg, "Name", "X-Id");
                    f.Close();
                });
                EditInDialog(g, "Headers");
                Application.DoEvents();
                Assert.Equal("True fast return 1;", V("Enabled") + " " + V("Mode") + " " + V("Script"));
                Assert.Equal("7", node.Properties["Headers"].Values["X-Id"].Values["Value"].Value);
                // Re-initialising the panel reads the stored "True" back as a bool row value.
                panel.Init(node);
                Assert.Equal(true, Row(g, "Enabled").Value);
            }
        }

        // A list editor over an empty collection, in a shown window.
        static void WithList(Action<ucPropertyListEditor, mnField, PropertyGrid, TreeView> test)
        {
            var data = new mnField { name = "Params" };
            var ed = new ucPropertyListEditor();
            // The editor is bound to an empty collection field, and its grid and tree are filled
            // before showing.
            ed.Init(Records("Params", propertytype.collection), data);
            ed.RefreshProperties();
            using (Host(ed, 500, 400)) test(ed, data, Ui.Get<PropertyGrid>(ed, "pgPropValue"), Ui.Get<TreeView>(ed, "tvList"));
        }

        static string Keys(mnField data) => string.Join(" ", data.Values.Keys);

        /// <summary>
        /// toolStripButton1 adds a record with On set to true, and editing Name sets its key.
        /// Selection follows clicks and arrow keys. toolStripButton2 deletes the selected record,
        /// here a after moving back up.
        /// </summary>
        [Fact]
        public void ListEditor_AddsEditsRenamesAndDeletesRecords()
        {
            WithList((ed, data, g, tv) =>
            {
                Assert.Null(Row(g, "On"));
                Click(ed, "toolStripButton1");
                Assert.Equal(true, Row(g, "On").Value);
                Edit(g, "Value", "$.local.a");
                Edit(g, "Name", "a");
                Click(ed, "toolStripButton1");
                Edit(g, "Name", "b");
                Assert.Equal("a b", Keys(data));
                Assert.Equal("a", tv.Nodes[0].Text);
                Ui.Call(tv, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(tv.Nodes[0], MouseButtons.Left, 1, 0, 0));
                Assert.Equal("$.local.a", Row(g, "Value").Value);
                Assert.Equal(true, Row(g, "On").Value);
                // The arrow keys choose a record as a click does.
                tv.SelectedNode = tv.Nodes[0];
                // KeyDown and KeyUp are both raised, as a real key press would raise them.
                foreach (var k in new[] { "OnKeyDown", "OnKeyUp" }) Ui.Call(tv, k, new KeyEventArgs(System.Windows.Forms.Keys.Down));
                Assert.Equal("b", Row(g, "Name").Value);
                foreach (var k in new[] { "OnKeyDown", "OnKeyUp" }) Ui.Call(tv, k, new KeyEventArgs(System.Windows.Forms.Keys.Up));
                Click(ed, "toolStripButton2");
                Assert.Equal("b", Keys(data));
                Edit(g, "Value", "$.local.b");
                Assert.Equal("b $.local.b", Row(g, "Name").Value + " " + data.Values["b"].Values["Value"].Value);
            });
        }

        [Fact]
        public void ListEditor_PastesCsvWithQuotedFields()
        {
            WithList((ed, data, g, tv) =>
            {
                // Columns are matched by header name. The quoted comma stays in the value, doubled
                // quotes become one quote, and Name supplies each record's key.
                Clipboard.SetText("Value,Name,Extra\r\n\"$.a, $.b\",p1,z\r\n\"say \"\"hi\"\"\",p2,\r\n");
                Click(ed, "tsmPaste");
                Assert.Equal("p1 p2", Keys(data));
                Assert.Equal("$.a, $.b", data.Values["p1"].Values["Value"].Value);
                Assert.Equal("say \"hi\"", data.Values["p2"].Values["Value"].Value);
                Assert.Equal("p2", tv.Nodes[1].Text);
            });
        }

        /// <summary>
        /// A second record renamed to the taken name a keeps the generated key #1 but stores Name
        /// a. A pasted row without Name gets #2 and an empty Name. After deleting a, the new record
        /// gets #3. The pasted Name #1, already taken, gets #4, and the nameless row gets #5.
        /// </summary>
        [Fact]
        public void ListEditor_KeepsTheKeyOnARenameToATakenNameAndNumbersUnkeyedRows()
        {
            WithList((ed, data, g, tv) =>
            {
                Click(ed, "toolStripButton1");
                Edit(g, "Name", "a");
                Click(ed, "toolStripButton1");
                Edit(g, "Name", "a");
                Assert.Equal("a #1", Keys(data));
                Assert.Equal("a", data.Values["#1"].Values["Name"].Value);
                Clipboard.SetText("Value\n5\n");
                Click(ed, "tsmPaste");
                Assert.Equal("a #1 #2", Keys(data));
                Assert.Equal("/5", data.Values["#2"].Values["Name"].Value + "/" + data.Values["#2"].Values["Value"].Value);
                // After a delete, and for a pasted key a record already has, the next free number.
                tv.SelectedNode = tv.Nodes[0];
                Click(ed, "toolStripButton2");
                Click(ed, "toolStripButton1");
                Clipboard.SetText("Name,Value\n#1,9\n,6\n");
                Click(ed, "tsmPaste");
                Assert.Equal("#1 #2 #3 #4 #5", string.Join(" ", data.Values.Keys.OrderBy(k => k)));
                Assert.Equal(5, tv.Nodes.Count);
                Assert.Equal("a #1/9", data.Values["#1"].Values["Name"].Value + " " + data.Values["#4"].Values["Name"].Value + "/" + data.Values["#4"].Values["Value"].Value);
            });
        }
    }
}
