/*
 * Drives the diagram editor's tools and its step debugger through their WinForms controls. It
 * covers the property table editor and what CompileApp.EnvGet reads back from it, the tool panel
 * and tool box, the text editor's colouring, the breakpoint view's watches, and debugFlowForm
 * running the sample flow to and past breakpoints. Controls are shown on real forms, and their
 * inner fields and handlers are reached by name through Ui.Get and Ui.Call, so renaming one of
 * them breaks these tests. Debug runs finish asynchronously, so the tests wait with Pump while the
 * message loop keeps turning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using brarorio.app.compile;
using com.mxgraph;
using Newtonsoft.Json.Linq;
using Xunit;
using Zennolia.Controls.Diagram;
using Zennolia.Controls.Diagram.Property;
using Zennolia.Debug;
using Zennolia.forms.editor;
using Zingy.app;
using Zingy.helpers;

namespace tests.Diagram
{
    /// <summary>
    /// xUnit builds a new instance for every test and disposes it afterwards, so the shared
    /// debugger singleton is reset both before and after each test.
    /// </summary>
    public class ToolsDebugTests : IDisposable
    {
        public ToolsDebugTests() { Reset(); }
        public void Dispose() => Reset();

        /// <summary>
        /// ZennoliaDebugger.Instance is one object for the whole process: a breakpoint, step flag
        /// or OnDebug handler left by one test would otherwise change how the next test's run
        /// stops.
        /// </summary>
        static void Reset()
        {
            var d = ZennoliaDebugger.Instance;
            d.Active = false; d.Step = false; d.Breakpoints.Clear(); d.OnDebug = null;
        }

        /// <summary>
        /// Waits up to ms milliseconds (15 seconds by default) for done, calling
        /// Application.DoEvents so that work posted to the UI thread can run meanwhile.
        /// </summary>
        static void Pump(Func<bool> done, int ms = 15000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            // One more pump, then done is checked again, so a condition that became true during
            // the last sleep still passes instead of failing as a timeout.
            Application.DoEvents();
            Assert.True(done(), "timed out");
        }

        // The sample project as the working folder, with the images/ the form's styles name.
        static WorkFolder Sample()
        {
            var w = new WorkFolder();
            Directory.Move("images", "sample/images");
            Directory.SetCurrentDirectory("sample");
            return w;
        }

        /// <summary>
        /// Compiles the app in the current folder before the form gets it, then opens the
        /// "flow-calc" node of the "worker" entry in sample.mnapp; uc is the diagram control that
        /// node builds.
        /// </summary>
        static debugFlowForm DebugForm(out ucFlowControl uc)
        {
            var app = new CompileApp(".");
            app.Compile();
            var project = Newtonsoft.Json.JsonConvert.DeserializeObject<mnProject>(File.ReadAllText("sample.mnapp"));
            var f = new debugFlowForm { compilator = app, ActiveFlow = project.ProjectMap["worker"].nodes["flow-calc"] };
            f.Show(); Application.DoEvents();
            uc = (ucFlowControl)f.ActiveFlow.GetControl();
            return f;
        }

        /// <summary>
        /// Every edge of the diagram's top level carries its marker as its first child; Single
        /// throws unless exactly one marker has the id.
        /// </summary>
        static mxCell Marker(ucFlowControl uc, string id) =>
            uc.Graph.GetChildEdges(uc.Graph.GetDefaultParent()).Cast<mxCell>().Select(e => (mxCell)e.GetChildAt(0)).Single(m => m.Id == id);

        // A click on the marker, as the user picks it in the diagram.
        static void Click(ucFlowControl uc, mxCell cell)
        {
            var d = Ui.Get<ucDiagramm>(uc, "diFlow");
            var b = uc.Graph.View.GetBounds(cell);
            var p = d.GraphControl.AutoScrollPosition;
            // Aims at the centre of the cell's bounds and adds AutoScrollPosition, which is zero
            // or negative; for example X 100, width 40 and a scroll of -30 give a click at 90.
            Ui.Call(d, "ucDiagramm_MouseDown", d.GraphControl, new MouseEventArgs(MouseButtons.Left, 1, (int)(b.X + b.Width / 2) + p.X, (int)(b.Y + b.Height / 2) + p.Y, 0));
            Ui.Call(d, "ucDiagramm_MouseUp", d.GraphControl, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        /// <summary>
        /// Depth first: returns c itself if it is a T, otherwise the first match found in its
        /// children in order, or null when there is none.
        /// </summary>
        static T Find<T>(Control c) where T : Control =>
            c as T ?? c.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(x => x != null);

        [Fact]
        public void PropertyControl_SavedTable_IsReadByEnvGet()
        {
            using (Sample())
            using (var f = new Form())
            {
                var pc = new ucPropertyControl { Dock = DockStyle.Fill };
                f.Controls.Add(pc); f.Show();
                pc.LoadFromFile(@"resources\settings.mnres");
                Application.DoEvents();
                var grid = Ui.Get<DataGridView>(pc, "dataGridView1");
                // The sample settings table starts with "Hello" in the value column of its first
                // row.
                Assert.Equal("Hello", grid.Rows[0].Cells["value"].Value);
                grid.Rows[0].Cells["value"].Value = "Hi";
                pc.SaveToFile(@"resources\settings.mnres");
                // EnvGet turns each saved row into an object under the resource's name keyed by
                // the row's name, so the edited first row reads back as greeting "Hi" and the
                // untouched second row still has limit "10".
                var env = JObject.Parse(new CompileApp(".").EnvGet());
                Assert.Equal("Hi", (string)env["settings"][0]["greeting"]);
                Assert.Equal("10", (string)env["settings"][1]["limit"]);
            }
        }

        [Fact]
        public void PropertyControl_FileWithEmptyTable_GetsNameTypeValueColumns()
        {
            using (Sample())
            using (var f = new Form())
            {
                // A resource whose table array is empty, to check that loading still builds the
                // grid's columns.
                File.WriteAllText(@"resources\settings.mnres", "{\"uid\":\"cfg\",\"sysName\":\"settings\",\"Alias\":\"settings\",\"table\":[]}");
                var pc = new ucPropertyControl { Dock = DockStyle.Fill };
                f.Controls.Add(pc); f.Show();
                pc.LoadFromFile(@"resources\settings.mnres");
                var table = (DataTable)Ui.Get<DataGridView>(pc, "dataGridView1").DataSource;
                Assert.Equal(new[] { "name", "type", "value" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                table.Rows.Add("port", "Number", "8080");
                pc.SaveToFile(@"resources\settings.mnres");
                // The row added straight to the DataTable is saved and read back as
                // settings[0].port.
                Assert.Equal("8080", (string)JObject.Parse(new CompileApp(".").EnvGet())["settings"][0]["port"]);
            }
        }

        [Fact]
        public void ToolPanel_ListsToolsWithImages_DoubleClickHandsOnElement()
        {
            using (new WorkFolder())
            using (var f = new Form())
            {
                ListViewItem taken = null;
                // The panel hands the double-clicked ListViewItem to OnDoubleClickItem; the lambda
                // keeps it for the check at the end.
                var tp = new ucToolPanel { Dock = DockStyle.Fill, OnDoubleClickItem = i => taken = i };
                f.Controls.Add(tp); f.Show();
                tp.LoadToolList(ToolList.Load("./tool/tool.xml"));
                Application.DoEvents();
                var box = Find<ucToolBox>(tp);
                var lv = Ui.Get<ListView>(box, "lvComponents");
                // Items keep the order of tool.xml, and each ImageKey has to resolve to an image
                // in LargeImageList.
                Assert.Equal(new[] { "var", "jrpc", "async", "nop" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.All(lv.Items.Cast<ListViewItem>(), i => Assert.NotNull(lv.LargeImageList.Images[i.ImageKey]));
                // The group opens from its header, as the user opens it.
                Find<Button>(Ui.Get<Control>(tp, "accTool")).PerformClick();
                Application.DoEvents();
                // Item 1 is "jrpc"; its Tag holds the ToolElement, whose type is "DSLJRPC".
                lv.Items[1].Selected = true;
                Ui.Call(box, "lvComponents_DoubleClick", lv, EventArgs.Empty);
                Assert.Equal("DSLJRPC", ((ToolElement)taken.Tag).type);
            }
        }

        [Fact]
        public void ToolBox_ImageMissingFromImagesFolder_Throws()
        {
            using (new WorkFolder())
            using (var box = new ucToolBox())
            {
                var g = new ToolGroup { name = "g", ToolElement = new List<ToolElement> { new ToolElement { name = "x", image = "images/none.png" } } };
                // An element whose image file does not exist makes LoadToolList throw
                // FileNotFoundException.
                Assert.Throws<FileNotFoundException>(() => box.LoadToolList(g));
            }
        }

        [Fact]
        public void TextEditor_ShowsColours_ReturnsTextOnSave()
        {
            Color keyword = Color.Empty, number = Color.Empty;
            // The timer polls every 300 ms for the editor form; the expected return value includes
            // the text the tick appends, so the tick has to run while EditValue is still open.
            using (var t = new Timer { Interval = 300 })
            {
                // The host's property grid opens the editor; the user checks the colours, edits and saves.
                t.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<TextEditForm>().FirstOrDefault();
                    if (form == null) return;
                    // Stopped as soon as the form is found, so the checks and the save happen
                    // once.
                    t.Stop();
                    var uc = Ui.Get<ucT4Template>(form, "ucScriptEdit");
                    var rtb = Ui.Get<RichTextBox>(uc, "rtbText");
                    // Characters 0-1 are "if" and 3-4 are "42" in "if 42 then"; their colours are
                    // kept and checked after the editor has returned.
                    rtb.Select(0, 2); keyword = rtb.SelectionColor;
                    rtb.Select(3, 2); number = rtb.SelectionColor;
                    form.TextData += " // checked";
                    Ui.Call(uc, "tsbSave_Click", null, EventArgs.Empty);
                };
                t.Start();
                Assert.Equal("if 42 then // checked", new PropertyTextEditor().EditValue(null, null, "if 42 then"));
            }
            // Keywords show in blue and numbers in purple; ToArgb compares the colour values
            // whether or not they carry a known colour name.
            Assert.Equal(Color.Blue.ToArgb(), keyword.ToArgb());
            Assert.Equal(Color.Purple.ToArgb(), number.ToArgb());
        }

        [Fact]
        public void Breakpoint_ShowsLocalAndOutput_WatchFollowsEachStop()
        {
            using (var f = new Form())
            {
                var bp = new ucBreakpoint { Dock = DockStyle.Fill };
                f.Controls.Add(bp); f.Show();
                // Each stop writes its Local and Output objects as JSON text into their boxes.
                bp.BreakPointSet(new DebuggerEvent { ActivityID = "a_b", Local = JObject.Parse("{\"x\":{\"id\":1}}"), Output = JObject.Parse("{\"r\":\"ok\"}") });
                Assert.Equal(1, (int)JObject.Parse(Ui.Get<TextBox>(bp, "tbLocal").Text)["x"]["id"]);
                Assert.Equal("ok", (string)JObject.Parse(Ui.Get<TextBox>(bp, "tbOutput").Text)["r"]);
                Ui.Get<TextBox>(bp, "tbWatch").Text = "$.x.id";
                Ui.Call(bp, "btnWathAdd_Click", null, EventArgs.Empty);
                var lv = Ui.Get<ListView>(bp, "lvWatch");
                // A watch row shows the JSON path's matches as a JSON array in its second column:
                // "$.x.id" against x.id = 1 gives [1].
                Assert.Equal(new[] { 1 }, JArray.Parse(lv.Items[0].SubItems[1].Text).Values<int>());
                bp.BreakPointSet(new DebuggerEvent { ActivityID = "b_c", Local = JObject.Parse("{\"x\":{\"id\":2}}"), Output = new JObject() });
                // At the next stop the same row is evaluated again against the new Local, so it
                // now reads [2].
                Assert.Equal(new[] { 2 }, JArray.Parse(lv.Items[0].SubItems[1].Text).Values<int>());
            }
        }

        [Fact]
        public void Breakpoint_WatchWithBadPath_ShowsTheError_WatchBeforeAStop_FillsAtTheStop()
        {
            using (var f = new Form())
            {
                var bp = new ucBreakpoint { Dock = DockStyle.Fill };
                f.Controls.Add(bp); f.Show();
                var watch = Ui.Get<TextBox>(bp, "tbWatch");
                var lv = Ui.Get<ListView>(bp, "lvWatch");
                watch.Text = "$.x";
                Ui.Call(bp, "btnWathAdd_Click", null, EventArgs.Empty);
                // The watch was added before any stop; the stop fills in its value.
                bp.BreakPointSet(new DebuggerEvent { Local = JObject.Parse("{\"x\":1}"), Output = new JObject() });
                Assert.Equal(new[] { 1 }, JArray.Parse(lv.Items[0].SubItems[1].Text).Values<int>());
                watch.Text = "$.[";
                Ui.Call(bp, "btnWathAdd_Click", null, EventArgs.Empty);
                // A path that cannot be parsed does not throw out of the handler; the row shows
                // the exception text instead.
                Assert.Contains("JsonException", lv.Items[1].SubItems[1].Text);
            }
        }

        [Fact]
        public void DebugFlowForm_StopsAtBreakpoint_ShowsLocal_RunsOn()
        {
            using (Sample())
            using (var f = DebugForm(out var uc))
            {
                // The sample flow has seven edges, each with a marker.
                Assert.Equal(7, uc.Graph.GetChildEdges(uc.Graph.GetDefaultParent()).Length);
                var marker = Marker(uc, "va_awaitasync");
                Click(uc, marker);
                Ui.Call(f, "toolStripSetBreakPoint_Click", null, EventArgs.Empty);
                // Setting a breakpoint on the selected marker gives the marker a child cell styled
                // "breakpointselect".
                Assert.Equal("breakpointselect", ((mxCell)marker.GetChildAt(0)).Style);
                Ui.Get<ucT4Template>(f, "ucT4Local").TextData = "{\"input\":{\"a\":1,\"b\":2}}";
                var bp = Ui.Get<ucBreakpoint>(f, "_bpcontrol");
                var start = Ui.Get<ToolStripButton>(f, "toolStripStart");
                Ui.Call(f, "toolStripStart_Click", null, EventArgs.Empty);
                // The stop is marked on the UI thread: nothing changes while this thread does not pump.
                Assert.False(System.Threading.SpinWait.SpinUntil(() => marker.Style != "breakpoint", 1500));
                // The stop is complete once the breakpoint view shows Local and the start button
                // is enabled again.
                Pump(() => Ui.Get<TextBox>(bp, "tbLocal").Text != "" && start.Enabled);
                var local = JObject.Parse(Ui.Get<TextBox>(bp, "tbLocal").Text);
                Assert.Equal(1, (int)local["a"]);
                // At this stop Local holds a = 1 but not b from the input.
                Assert.Null(local["b"]);
                // While stopped, the breakpoint's child is styled "breakpointstop" and the marker
                // itself "breakpoint_selected".
                Assert.Equal("breakpointstop", ((mxCell)marker.GetChildAt(0)).Style);
                Assert.Equal("breakpoint_selected", marker.Style);
                // A second start resumes the run; after it ends the marker is back to "breakpoint"
                // and the debugger is no longer active.
                Ui.Call(f, "toolStripStart_Click", null, EventArgs.Empty);
                var worker = Ui.Get<System.ComponentModel.BackgroundWorker>(f, "backgroundWorkerDebug");
                Pump(() => !worker.IsBusy && start.Enabled);
                Assert.Contains("step va a", Ui.Get<TextBox>(f, "tbOut").Text);
                Assert.Equal("breakpoint", marker.Style);
                Assert.False(ZennoliaDebugger.Instance.Active);
            }
        }

        [Fact]
        public void DebugFlowForm_Step_StopsOnEveryEdge()
        {
            using (Sample())
            using (var f = DebugForm(out var uc))
            {
                Ui.Get<ucT4Template>(f, "ucT4Local").TextData = "{\"input\":{\"a\":1,\"b\":2}}";
                var tbLocal = Ui.Get<TextBox>(Ui.Get<ucBreakpoint>(f, "_bpcontrol"), "tbLocal");
                var start = Ui.Get<ToolStripButton>(f, "toolStripStart");
                // A step run stops at every edge, so the first stop is the start_async marker even
                // though no breakpoint is set.
                Ui.Call(f, "toolStripRunStep_Click", null, EventArgs.Empty);
                Pump(() => Marker(uc, "start_async").Style == "breakpoint_selected" && start.Enabled);
                Pump(() => tbLocal.Text != "");
                // At the first stop Local does not yet hold a; it appears by the second stop.
                Assert.Null(JObject.Parse(tbLocal.Text)["a"]);
                Ui.Call(f, "toolStripRunStep_Click", null, EventArgs.Empty);
                Pump(() => Marker(uc, "va_awaitasync").Style == "breakpoint_selected" && start.Enabled);
                // When the stop moves on, the previous marker goes back to the plain "breakpoint"
                // style.
                Assert.Equal("breakpoint", Marker(uc, "start_async").Style);
                Pump(() => JObject.Parse(tbLocal.Text)["a"] != null);
                Ui.Call(f, "toolStripStart_Click", null, EventArgs.Empty);
                var worker = Ui.Get<System.ComponentModel.BackgroundWorker>(f, "backgroundWorkerDebug");
                Pump(() => !worker.IsBusy && start.Enabled);
                Assert.Contains("step vb b", Ui.Get<TextBox>(f, "tbOut").Text);
            }
        }

        [Fact]
        public void DebugFlowForm_InvalidDatagram_RunsOnEmptyObject()
        {
            using (Sample())
            using (var f = DebugForm(out var uc))
            {
                // The datagram text is not valid JSON, while the local text is valid.
                Ui.Get<ucT4Template>(f, "ucT4Datagram").TextData = "{bad";
                Ui.Get<ucT4Template>(f, "ucT4Local").TextData = "{}";
                Ui.Call(f, "toolStripStart_Click", null, EventArgs.Empty);
                var worker = Ui.Get<System.ComponentModel.BackgroundWorker>(f, "backgroundWorkerDebug");
                var tbOut = Ui.Get<TextBox>(f, "tbOut");
                // Both validity reports are written to tbOut before the run; the run still goes on
                // and ends with the debugger inactive.
                Pump(() => !worker.IsBusy && tbOut.Text.Contains("LOCAL"));
                Assert.Contains("DATAGRAM - json is not valid.", tbOut.Text);
                Assert.Contains("LOCAL - json is valid.", tbOut.Text);
                Assert.False(ZennoliaDebugger.Instance.Active);
                // A run that fails (here: the flow is not in the compiled container) says so.
                f.compilator = new CompileApp(".");
                Ui.Call(f, "toolStripStart_Click", null, EventArgs.Empty);
                Pump(() => !worker.IsBusy && tbOut.Text.Contains("LOCAL"));
                Assert.Contains("flow-calc", tbOut.Text);
            }
        }

        [Fact]
        public void DebugFlowForm_Breakpoint_OnlyOnMarkers_OnceEach_RemovingAnUnsetOneDoesNothing()
        {
            using (Sample())
            using (var f = DebugForm(out var uc))
            {
                // The form's list of marker ids that carry a breakpoint.
                var set = Ui.Get<List<string>>(f, "Breakpoints");
                var node = uc.Graph.GetChildVertices(uc.Graph.GetDefaultParent()).Cast<mxCell>().Single(c => c.Id == "va");
                Click(uc, node);
                Ui.Call(f, "toolStripSetBreakPoint_Click", null, EventArgs.Empty);
                // A vertex is not a marker, so setting a breakpoint on it adds nothing.
                Assert.Empty(set);
                var marker = Marker(uc, "vb_awaitasync");
                Click(uc, marker);
                Ui.Call(f, "toolStripDelBreakpoint_Click", null, EventArgs.Empty);
                // Deleting on a marker that has no breakpoint leaves it without a child cell.
                Assert.Equal(0, marker.ChildCount());
                Ui.Call(f, "toolStripSetBreakPoint_Click", null, EventArgs.Empty);
                // Setting twice on the same marker keeps one id in the list and one child cell.
                Ui.Call(f, "toolStripSetBreakPoint_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "vb_awaitasync" }, set);
                Assert.Equal(1, marker.ChildCount());
                Ui.Call(f, "toolStripDelBreakpoint_Click", null, EventArgs.Empty);
                // Deleting removes both the id and the child cell.
                Assert.Empty(set);
                Assert.Equal(0, marker.ChildCount());
            }
        }
    }
}
