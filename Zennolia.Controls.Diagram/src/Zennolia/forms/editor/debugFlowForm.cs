/*
 * Runs a flow diagram under a step debugger in a WinForms window. Setting ActiveFlow loads the
 * diagram into an ucFlowControl and puts a small marker vertex on each edge that has both ends;
 * the toolbar adds or removes a breakpoint image on the selected cell. Start and Step hand the
 * breakpoint ids to the ZennoliaDebugger singleton and run compilator.Run on a BackgroundWorker.
 * Console output is collected in sb. Each debugger stop calls OnBreakpoint on the worker thread,
 * which marks the stop on the UI thread and asks for a redraw that copies sb into tbOut.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zennolia.Controls.Diagram;
using com.mxgraph;
using Newtonsoft.Json.Linq;
using Zennolia.Debug;
using System.Threading.Tasks;
using System.Threading;
using ZesbDmgr;
using ZesbDmgr.Common;
using System.IO;
using System.Text;
using Zingy.app;
using brarorio.app.compile;

namespace Zennolia.forms.editor
{
    public class debugFlowForm : Form
    {
        /// <summary>
        /// Every handler reaches the graph through ActiveFlow.GetControl(), so ActiveFlow must be
        /// set before any toolbar button is used.
        /// </summary>
        private mnFileStruct _actveflow = null;
        /// <summary>
        /// Shown in the "tpWatch" tab; MarkStopPoint passes it the DebuggerEvent of the current
        /// stop.
        /// </summary>
        private Zennolia.Controls.Diagram.Property.ucBreakpoint _bpcontrol = new Controls.Diagram.Property.ucBreakpoint();

        /// <summary>
        /// Ids of cells that carry a breakpoint image; copied into the debugger at the start of
        /// each run.
        /// </summary>
        private List<string> Breakpoints { set; get; } = new List<string>();

        /// <summary>
        /// Latest event per activity id: a repeated stop on the same id overwrites the entry.
        /// Cleared at the start of each run.
        /// </summary>
        private Dictionary<string, DebuggerEvent> stopPoint = new Dictionary<string, Debug.DebuggerEvent>();

        /// <summary>
        /// Written from the worker thread by TextBoxOutWrite and read on the UI thread by
        /// InvalidateForm, both under lock(sb).
        /// </summary>
        StringBuilder sb = new StringBuilder();

        /// <summary>
        /// Editor text is copied here on the UI thread by StartButtonInit, so the worker reads
        /// plain strings rather than controls.
        /// </summary>
        private string sLocal = string.Empty;
        private string sDatagram = string.Empty;

        private System.ComponentModel.IContainer components = null;

        public debugFlowForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each assignment builds a new flow control from the value, so a null value fails inside
        /// activateFlow.
        /// </summary>
        public mnFileStruct ActiveFlow { set 
            { 
                _actveflow = value;
                activateFlow();
            } 
            get { return _actveflow; } 
        }

        public CompileApp compilator { get; set; }

        private void debugFlowForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The styles are registered before LoadFromFile, and BreakpointsInit runs after it because
        /// it walks the loaded edges. The file path joins path and link with a backslash: "flows"
        /// and "main.xml" give "flows\main.xml".
        /// </summary>
        private void activateFlow()
        {
            ucFlowControl uc = new ucFlowControl();
            uc.fileStruct = ActiveFlow;
            ActiveFlow.SetControl(uc);
            uc.Dock = DockStyle.Fill;
            ((IDiagrammBase)uc).ConfigureStyle();

            //Создаем стиль для Breakpoint
            uc.Graph.Stylesheet.PutCellStyle("breakpoint", CreateDefaultBreakpointStyle());
            // The name must equal "breakpoint" plus "_selected", because MarkStopPoint appends
            // that suffix to a marker's style and ClearSelected strips it.
            uc.Graph.Stylesheet.PutCellStyle("breakpoint_selected", CreateSelectedBreakpointStyle());
            uc.Graph.Stylesheet.PutCellStyle("emptynode", CreateEmptyNodeStyle());

            uc.Graph.Stylesheet.PutCellStyle("breakpointselect", MakeStyleForNode("./images/Action/icons8-high-breakpoint-24.png"));
            uc.Graph.Stylesheet.PutCellStyle("breakpointstop", MakeStyleForNode("./images/Action/icons8-high-breakpoint-active-24.png"));

            ((IDiagrammBase)uc).LoadFromFile(string.Format(@"{0}\{1}", ActiveFlow.path, ActiveFlow.link));
            pnFlow.Controls.Add(uc);
            uc.InitTabPage("tpWatch", "Watch context", _bpcontrol);
            BreakpointsInit();
        }

        /// <summary>
        /// Adds a 28x28 marker as a child of the edge. Its id is source id, "_", target id: an edge
        /// from "A" to "B" gets the marker "A_B", which MarkStopPoint compares with the event's
        /// ActivityID.
        /// </summary>
        private void BreakpointInit(mxGraph graph, object parent)
        {
            mxCell e = (mxCell)parent;
            mxCell o = (mxCell)graph.InsertVertex(parent, e?.Source?.Id + "_" + e?.Target?.Id, JObject.FromObject(new { source = e?.Source?.Id, target = e?.Target?.Id, value = "breakpoint" }), 0, 0, 28, 28, "breakpoint");
            // The offset of -14,-14 is half the marker size, so the marker is centred on its
            // relative anchor on the edge instead of hanging below and to the right of it.
            o.Geometry.Offset = new mxPoint(-14, -14);
            o.Geometry.Relative = true;
            o.Connectable = false;
        }

        /// <summary>
        /// Inserts a 1x1 child with id "last" in the invisible "emptynode" style.
        /// </summary>
        private void LastNodeAdd(mxGraph graph, object parent)
        {
            mxCell e = (mxCell)parent;
            mxCell o = (mxCell)graph.InsertVertex(parent, "last", null, 0, 0, 1, 1, "emptynode");
            o.Geometry.Offset = new mxPoint(0, 0);
            o.Geometry.Relative = true;
            o.Connectable = false;
        }

        /// <summary>
        /// Only direct children of the default parent are scanned, so edges nested inside groups
        /// get no marker.
        /// </summary>
        private void BreakpointsInit()
        {
            mxGraph graph = (ActiveFlow.GetControl() as ucFlowControl).Graph;
            List<mxCell> edges = new List<mxCell>();
            mxCell lastCell = null;

            // BeginUpdate and EndUpdate group all the marker insertions into one model change.
            graph.Model.BeginUpdate();
            mxCell cell = (mxCell)graph.GetDefaultParent();
            System.Console.WriteLine("{0}", cell.EdgeCount());
            for (int i = 0; i < cell.ChildCount(); i++)
            {
                lastCell = (mxCell)cell.GetChildAt(i);
                if (lastCell.Edge)
                {
                    // An edge with a missing end gets no marker, and MarkStopPoint skips it as
                    // well.
                    if (lastCell.Source != null && lastCell.Target != null)
                    {
                        edges.Add(lastCell);
                        BreakpointInit(graph, lastCell);
                    }
                }
            }
            graph.Model.EndUpdate();
        }
        public Dictionary<string, Object> CreateDefaultBreakpointStyle()
        {
            Dictionary<string, Object> style = new Dictionary<string, Object>();
            style[mxConstants.STYLE_SHAPE] = "doubleEllipse";
            style[mxConstants.STYLE_PERIMETER] = mxPerimeter.EllipsePerimeter;
            style[mxConstants.STYLE_VERTICAL_ALIGN] = "middle";
            style[mxConstants.STYLE_ALIGN] = "center";
            style[mxConstants.STYLE_FILLCOLOR] = "WHITE";
            style[mxConstants.STYLE_STROKECOLOR] = "RED";
            style[mxConstants.STYLE_FONTCOLOR] = "#774400";
            style[mxConstants.STYLE_NOLABEL] = "1";
            return style;
        }

        /// <summary>
        /// The same double ellipse as the default style, drawn with a dashed red outline one unit
        /// wide, marks the edge where execution stopped.
        /// </summary>
        public Dictionary<string, object> CreateSelectedBreakpointStyle()
        {
            Dictionary<string, Object> style = CreateDefaultBreakpointStyle();
            style[mxConstants.STYLE_STROKECOLOR] = "RED";
            style[mxConstants.STYLE_STROKEWIDTH] = 1;
            style[mxConstants.STYLE_DASHED] = true;
            return style;
        }
        /// <summary>
        /// Zero opacity and stroke width make the cell invisible.
        /// </summary>
        public Dictionary<string, object> CreateEmptyNodeStyle()
        {
            Dictionary<string, Object> style = new Dictionary<string, Object>();
            style[mxConstants.STYLE_STROKEWIDTH] = 0;
            style[mxConstants.STYLE_OPACITY] = 0d;
            style[mxConstants.STYLE_STROKECOLOR] = "RED";
            return style;
        }

        /// <summary>
        /// An unlabelled image shape; "breakpointselect" and "breakpointstop" differ only in the
        /// icon file.
        /// </summary>
        public Dictionary<string, Object> MakeStyleForNode(string image)
        {
            Dictionary<string, Object> style = new Dictionary<string, Object>();
            style[mxConstants.STYLE_SHAPE] = "image";
            style[mxConstants.STYLE_PERIMETER] = mxPerimeter.RectanglePerimeter;
            style[mxConstants.STYLE_IMAGE] = image;
            style[mxConstants.STYLE_NOLABEL] = "1";
            return style;
        }
        /// <summary>
        /// Applies only to the first selected cell, and only if it is a vertex with a JObject
        /// value. Edge markers qualify because BreakpointInit gives them JObject values. The Exists
        /// check stops a second image from being added for the same id.
        /// </summary>
        private void toolStripSetBreakPoint_Click(object sender, EventArgs e)
        {
            ucFlowControl uc = (ucFlowControl)ActiveFlow.GetControl();
            if (uc.Selected.Count>0)
            {
                mxCell cell = (mxCell)uc.Selected[0];
                if (cell.Vertex && cell.Value is JObject)
                {
                    if (!Breakpoints.Exists(sx=>sx==cell.Id))
                    {
                        uc.Graph.Model.BeginUpdate();
                        Breakpoints.Add(cell.Id);
                        // The 24x24 image sits at 3,3 inside the 28x28 marker. The delete handler
                        // and MarkStopPoint treat child 0 as this image.
                        uc.Graph.InsertVertex(cell, "", null, 3, 3, 24, 24, "breakpointselect");
                        uc.Graph.View.Revalidate();
                        uc.Graph.Model.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the id and the cell's first child, which relies on the breakpoint image being
        /// child 0.
        /// </summary>
        private void toolStripDelBreakpoint_Click(object sender, EventArgs e)
        {
            ucFlowControl uc = (ucFlowControl)ActiveFlow.GetControl();
            if (uc.Selected.Count > 0)
            {
                mxCell cell = (mxCell)uc.Selected[0];
                if (cell.Vertex && cell.Value is JObject)
                {
                    if (Breakpoints.Exists(sx => sx == cell.Id))
                    {
                        uc.Graph.Model.BeginUpdate();
                        Breakpoints.Remove(cell.Id);
                        cell.Remove(0);
                        uc.Graph.View.Revalidate();
                        uc.Graph.Model.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Undoes one highlight: the first selected cell loses "_selected" from its style, a
        /// "breakpointstop" image goes back to "breakpointselect", and the cell leaves the
        /// selection.
        /// </summary>
        private void ClearSelected()
        {
            ucFlowControl uc = (ucFlowControl)ActiveFlow.GetControl();

            if (uc.Selected.Count > 0)
            {
                mxCell cell = (mxCell)uc.Selected[0];
                // For example, "breakpoint_selected" becomes "breakpoint".
                cell.Style = cell.Style.Replace("_selected", "");
                mxCell breakpoint = (mxCell)cell.GetChildAt(0);
                if (breakpoint != null && breakpoint.Style.Equals("breakpointstop"))
                {
                    breakpoint.Style = "breakpointselect";
                }
                uc.Selected.Remove(cell);
            }
        }

        /// <summary>
        /// Clearing before AddRange drops breakpoints left over from the previous run.
        /// </summary>
        private void backgroundWorkerDebug_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ZennoliaDebugger debugger = ZennoliaDebugger.Instance;
            debugger.Breakpoints.Clear();
            debugger.Breakpoints.AddRange(Breakpoints);
            debugger.OnDebug = new OnDebugStep(OnBreakpoint);
            try
            {
                RunDebugger(debugger);
            }
            catch (Exception ex)
            {
                // The rethrown exception ends the worker, and BackgroundWorker hands it to
                // RunWorkerCompleted as e.Error.
                e.Cancel = true;
                throw ex;
            }
        }

        /// <summary>
        /// Runs when the flow finishes or fails.
        /// </summary>
        private void backgroundWorkerDebug_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            ZennoliaDebugger debugger = ZennoliaDebugger.Instance;
            debugger.Active = false;
            ClearSelected();
            // The error is written while Console still points at the TextBoxWriter from
            // StartButtonInit. InvalidateForm then copies sb into tbOut, and only after that is
            // the console restored to standard output.
            if (e.Error != null) System.Console.WriteLine(e.Error.Message);
            InvalidateForm();
            toolStripStart.Enabled = true;
            toolStripRunStep.Enabled = true;
            System.Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }

        /// <summary>
        /// When no run is active, this starts a run that stops at breakpoints. During a run it
        /// resumes the debugger with Next(true).
        /// </summary>
        private void toolStripStart_Click(object sender, EventArgs e)
        {
            ZennoliaDebugger debugger = ZennoliaDebugger.Instance;
            ClearSelected();

            if (!debugger.Active)
            {
                StartButtonInit();
                debugger.Active = true;
                debugger.Step = false;
                // Returning here leaves both buttons enabled, because the lines that disable them
                // are skipped.
                if (backgroundWorkerDebug.IsBusy) return;
                backgroundWorkerDebug.RunWorkerAsync();
            }
            else
                debugger.Next(true);
            
            // The buttons stay disabled until InvalidateForm runs at the next stop or
            // RunWorkerCompleted runs at the end.
            toolStripStart.Enabled = false;
            toolStripRunStep.Enabled = false;
        }

        /// <summary>
        /// Same flow as toolStripStart_Click, but it sets Step to true and resumes with
        /// Next(false).
        /// </summary>
        private void toolStripRunStep_Click(object sender, EventArgs e)
        {
            ZennoliaDebugger debugger = ZennoliaDebugger.Instance;
            ClearSelected();

            if (!debugger.Active)
            {
                StartButtonInit();
                debugger.Active = true;
                debugger.Step = true;
                if (backgroundWorkerDebug.IsBusy) return;
                backgroundWorkerDebug.RunWorkerAsync();
            }
            else
                debugger.Next(false);

            toolStripStart.Enabled = false;
            toolStripRunStep.Enabled = false;
        }

        /// <summary>
        /// Must run on the UI thread before the worker starts: it redirects Console, empties the
        /// output and snapshots both editors.
        /// </summary>
        private void StartButtonInit()
        {
            System.Console.SetOut(new TextBoxWriter(new ConsoleWrite(TextBoxOutWrite)));
            
            tbOut.Text = "";
            sb.Clear();
            sLocal = ucT4Local.TextData;
            sDatagram = ucT4Datagram.TextData;
        }

        private void RunDebugger(Zennolia.Debug.ZennoliaDebugger debugger)
        {
            stopPoint.Clear();
            try
            {
              string @out = compilator?.Run(
                  JObject.Parse(ValidateJson("DATAGRAM", sDatagram)),
                  JObject.Parse(ValidateJson("LOCAL", sLocal)),
                  ActiveFlow.id
                  );
              Task.Delay(1000).Wait();
              // Run returns a failure as text; it is rethrown so RunWorkerCompleted shows it.
              if (@out != null && @out.StartsWith("Error ")) throw new Exception(@out);
            }
            finally
            {
                // Active is reset even when Run throws, so the next Start or Step click starts a
                // new run instead of calling Next.
                debugger.Active = false;
            }
        }

        /// <summary>
        /// Called from whichever thread writes to Console; the lock keeps the appends apart from
        /// InvalidateForm reading sb.
        /// </summary>
        private void TextBoxOutWrite(string s)
        {
            lock (sb)
            {
                sb.Append(s);
            }
        }

        /// <summary>
        /// Returns the input when it parses as a JSON object and "{}" otherwise. For example,
        /// "[1,2]" is valid JSON but not an object, so JObject.Parse throws, the error is printed
        /// with the name, and "{}" is returned.
        /// </summary>
        private string ValidateJson(string name, string json)
        {
            try
            {
                JObject.Parse(json);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(name+" - json is not valid. " + e.Message);
                return "{}";
            }
            System.Console.WriteLine(name+" - json is valid.");
            return json;
        }

        private void OnBreakpoint(Zennolia.Debug.DebuggerEvent _event)
        {
            // OnBreakpoint is called from the worker thread. Graph changes are made on the UI
            // thread through Invoke, and the redraw is requested through ReportProgress.
            stopPoint[_event.ActivityID] = _event;
            mxGraph graph = (ActiveFlow.GetControl() as ucFlowControl).Graph;
            // Invoke waits until MarkStopPoint has finished, so the highlight is in place before
            // the redraw is requested.
            this.Invoke(new Action(() => MarkStopPoint(_event.ActivityID, _event, graph)));

            // This works only because WorkerReportsProgress is set to true in InitializeComponent;
            // otherwise ReportProgress throws.
            backgroundWorkerDebug.ReportProgress(1);
            Thread.Sleep(100);
        }

        /// <summary>
        /// Must run on the UI thread. DoEvents lets the graph repaint before the buttons are
        /// re-enabled for the next Start or Step, and sb is copied under its lock.
        /// </summary>
        public void InvalidateForm()
        {
            mxGraph graph = (ActiveFlow.GetControl() as ucFlowControl).Graph;
            graph.View.Revalidate();

            (ActiveFlow.GetControl() as ucFlowControl).InvalidateGraphControl();
            Application.DoEvents();

            toolStripStart.Enabled = true;
            toolStripRunStep.Enabled = true;
            lock (sb)
            {
                tbOut.Text = sb.ToString();
            }
        }

        private void backgroundWorkerDebug_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // BeginInvoke queues the redraw, so this handler returns without waiting for it.
            this.BeginInvoke(new Action(delegate ()
            {
                InvalidateForm();
            }));
        }

        /// <summary>
        /// Disposes only the designer container; the other controls are released through the form's
        /// base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(debugFlowForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripStart = new System.Windows.Forms.ToolStripButton();
            this.toolStripStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripRunStep = new System.Windows.Forms.ToolStripButton();
            this.toolStripSetBreakPoint = new System.Windows.Forms.ToolStripButton();
            this.toolStripDelBreakpoint = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tbContext = new System.Windows.Forms.TabControl();
            this.tpDatagram = new System.Windows.Forms.TabPage();
            this.ucT4Datagram = new Zennolia.Controls.Diagram.Property.ucT4Template();
            this.tpLocal = new System.Windows.Forms.TabPage();
            this.ucT4Local = new Zennolia.Controls.Diagram.Property.ucT4Template();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnFlow = new System.Windows.Forms.Panel();
            this.pnButtom = new System.Windows.Forms.Panel();
            this.tbOut = new System.Windows.Forms.TextBox();
            this.backgroundWorkerDebug = new System.ComponentModel.BackgroundWorker();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tbContext.SuspendLayout();
            this.tpDatagram.SuspendLayout();
            this.tpLocal.SuspendLayout();
            this.pnButtom.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStart,
            this.toolStripStop,
            this.toolStripRunStep,
            this.toolStripSetBreakPoint,
            this.toolStripDelBreakpoint});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1198, 31);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripStart
            // 
            this.toolStripStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStart.Image = ((System.Drawing.Image)(resources.GetObject("toolStripStart.Image")));
            this.toolStripStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripStart.Name = "toolStripStart";
            this.toolStripStart.Size = new System.Drawing.Size(28, 28);
            this.toolStripStart.Text = "toolStripButton1";
            this.toolStripStart.Click += new System.EventHandler(this.toolStripStart_Click);
            // 
            // toolStripStop
            // 
            this.toolStripStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStop.Image = ((System.Drawing.Image)(resources.GetObject("toolStripStop.Image")));
            this.toolStripStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripStop.Name = "toolStripStop";
            this.toolStripStop.Size = new System.Drawing.Size(28, 28);
            this.toolStripStop.Text = "toolStripButton2";
            // 
            // toolStripRunStep
            // 
            this.toolStripRunStep.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripRunStep.Image = ((System.Drawing.Image)(resources.GetObject("toolStripRunStep.Image")));
            this.toolStripRunStep.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRunStep.Name = "toolStripRunStep";
            this.toolStripRunStep.Size = new System.Drawing.Size(28, 28);
            this.toolStripRunStep.Text = "toolStripButton5";
            this.toolStripRunStep.Click += new System.EventHandler(this.toolStripRunStep_Click);
            // 
            // toolStripSetBreakPoint
            // 
            this.toolStripSetBreakPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSetBreakPoint.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSetBreakPoint.Image")));
            this.toolStripSetBreakPoint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSetBreakPoint.Name = "toolStripSetBreakPoint";
            this.toolStripSetBreakPoint.Size = new System.Drawing.Size(28, 28);
            this.toolStripSetBreakPoint.Text = "toolStripButton3";
            this.toolStripSetBreakPoint.ToolTipText = "toolStripSetBreakpoint";
            this.toolStripSetBreakPoint.Click += new System.EventHandler(this.toolStripSetBreakPoint_Click);
            // 
            // toolStripDelBreakpoint
            // 
            this.toolStripDelBreakpoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDelBreakpoint.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDelBreakpoint.Image")));
            this.toolStripDelBreakpoint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDelBreakpoint.Name = "toolStripDelBreakpoint";
            this.toolStripDelBreakpoint.Size = new System.Drawing.Size(28, 28);
            this.toolStripDelBreakpoint.Text = "toolStripButton4";
            this.toolStripDelBreakpoint.Click += new System.EventHandler(this.toolStripDelBreakpoint_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 31);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tbContext);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitter1);
            this.splitContainer1.Panel2.Controls.Add(this.pnFlow);
            this.splitContainer1.Panel2.Controls.Add(this.pnButtom);
            this.splitContainer1.Size = new System.Drawing.Size(1198, 534);
            this.splitContainer1.SplitterDistance = 335;
            this.splitContainer1.TabIndex = 2;
            // 
            // tbContext
            // 
            this.tbContext.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tbContext.Controls.Add(this.tpDatagram);
            this.tbContext.Controls.Add(this.tpLocal);
            this.tbContext.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbContext.Location = new System.Drawing.Point(0, 0);
            this.tbContext.Multiline = true;
            this.tbContext.Name = "tbContext";
            this.tbContext.SelectedIndex = 0;
            this.tbContext.Size = new System.Drawing.Size(335, 534);
            this.tbContext.TabIndex = 0;
            // 
            // tpDatagram
            // 
            this.tpDatagram.Controls.Add(this.ucT4Datagram);
            this.tpDatagram.Location = new System.Drawing.Point(23, 4);
            this.tpDatagram.Name = "tpDatagram";
            this.tpDatagram.Padding = new System.Windows.Forms.Padding(3);
            this.tpDatagram.Size = new System.Drawing.Size(308, 526);
            this.tpDatagram.TabIndex = 0;
            this.tpDatagram.Text = "Datagram";
            this.tpDatagram.UseVisualStyleBackColor = true;
            // 
            // ucT4Datagram
            // 
            this.ucT4Datagram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucT4Datagram.Location = new System.Drawing.Point(3, 3);
            this.ucT4Datagram.Margin = new System.Windows.Forms.Padding(4);
            this.ucT4Datagram.Name = "ucT4Datagram";
            this.ucT4Datagram.Size = new System.Drawing.Size(302, 520);
            this.ucT4Datagram.TabIndex = 0;
            this.ucT4Datagram.TextData = "";
            // 
            // tpLocal
            // 
            this.tpLocal.Controls.Add(this.ucT4Local);
            this.tpLocal.Location = new System.Drawing.Point(23, 4);
            this.tpLocal.Name = "tpLocal";
            this.tpLocal.Padding = new System.Windows.Forms.Padding(3);
            this.tpLocal.Size = new System.Drawing.Size(308, 526);
            this.tpLocal.TabIndex = 1;
            this.tpLocal.Text = "Local";
            this.tpLocal.UseVisualStyleBackColor = true;
            // 
            // ucT4Local
            // 
            this.ucT4Local.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucT4Local.Location = new System.Drawing.Point(3, 3);
            this.ucT4Local.Margin = new System.Windows.Forms.Padding(4);
            this.ucT4Local.Name = "ucT4Local";
            this.ucT4Local.Size = new System.Drawing.Size(302, 520);
            this.ucT4Local.TabIndex = 0;
            this.ucT4Local.TextData = "";
            // 
            // splitter1
            // 
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 431);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(859, 3);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // pnFlow
            // 
            this.pnFlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnFlow.Location = new System.Drawing.Point(0, 0);
            this.pnFlow.Name = "pnFlow";
            this.pnFlow.Size = new System.Drawing.Size(859, 434);
            this.pnFlow.TabIndex = 1;
            // 
            // pnButtom
            // 
            this.pnButtom.Controls.Add(this.tbOut);
            this.pnButtom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnButtom.Location = new System.Drawing.Point(0, 434);
            this.pnButtom.Name = "pnButtom";
            this.pnButtom.Size = new System.Drawing.Size(859, 100);
            this.pnButtom.TabIndex = 0;
            // 
            // tbOut
            // 
            this.tbOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbOut.Location = new System.Drawing.Point(0, 0);
            this.tbOut.Multiline = true;
            this.tbOut.Name = "tbOut";
            this.tbOut.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbOut.Size = new System.Drawing.Size(859, 100);
            this.tbOut.TabIndex = 1;
            // 
            // backgroundWorkerDebug
            // 
            this.backgroundWorkerDebug.WorkerReportsProgress = true;
            this.backgroundWorkerDebug.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDebug_DoWork);
            this.backgroundWorkerDebug.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerDebug_ProgressChanged);
            this.backgroundWorkerDebug.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerDebug_RunWorkerCompleted);
            // 
            // debugFlowForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1198, 565);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "debugFlowForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Отладка";
            this.Load += new System.EventHandler(this.debugFlowForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tbContext.ResumeLayout(false);
            this.tpDatagram.ResumeLayout(false);
            this.tpLocal.ResumeLayout(false);
            this.pnButtom.ResumeLayout(false);
            this.pnButtom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ToolStrip toolStrip1;
        private ToolStripButton toolStripStart;
        private ToolStripButton toolStripStop;
        private ToolStripButton toolStripRunStep;
        private SplitContainer splitContainer1;
        private TabControl tbContext;
        private TabPage tpDatagram;
        private TabPage tpLocal;
        private Panel pnFlow;
        private Panel pnButtom;
        private ToolStripButton toolStripSetBreakPoint;
        private ToolStripButton toolStripDelBreakpoint;
        private Controls.Diagram.Property.ucT4Template ucT4Datagram;
        private Controls.Diagram.Property.ucT4Template ucT4Local;
        private Splitter splitter1;
        private TextBox tbOut;
        private System.ComponentModel.BackgroundWorker backgroundWorkerDebug;

        /// <summary>
        /// First clears the previous highlight. Then, for each edge with both ends, it resets that
        /// edge's marker image to "breakpointselect", so only the current stop shows
        /// "breakpointstop". The marker whose id equals the event id is selected and given the
        /// dashed style, and the event is passed to the watch panel. A marker without a breakpoint
        /// image is highlighted only in Step mode, so a plain run stops visibly only at
        /// breakpoints.
        /// </summary>
        private void MarkStopPoint(string id, DebuggerEvent e, mxGraph _graph)
        {
            List<mxCell> edges = new List<mxCell>();
            mxCell lastCell = null;
            mxCell cell = (mxCell)_graph.GetDefaultParent();

            ClearSelected();

            for (int i = 0; i < cell.ChildCount(); i++)
            {
                lastCell = (mxCell)cell.GetChildAt(i);
                if (lastCell.Edge)
                {
                    if (lastCell.Source != null && lastCell.Target != null)
                    {
                        mxCell breakcell = (mxCell)lastCell.GetChildAt(0);
                        if (breakcell != null)
                        {
                            edges.Add(breakcell);

                            // A marker with a child carries a breakpoint image set by
                            // toolStripSetBreakPoint_Click.
                            if (breakcell.ChildCount()>0)
                            {
                                mxICell bc = breakcell.GetChildAt(0);
                                bc.Style = "breakpointselect";
                                if (breakcell.Id == id)
                                {
                                    breakcell.Style += "_selected";
                                    (ActiveFlow.GetControl() as ucFlowControl).Selected.Add(breakcell);
                                    bc.Style = "breakpointstop";
                                    // The watch panel is updated through BeginInvoke, after this
                                    // pass over the graph.
                                    _bpcontrol.BeginInvoke(new Action<object>((value) => { _bpcontrol.BreakPointSet((Debug.DebuggerEvent)value); }), e);
                                }
                            }
                            else
                                if (ZennoliaDebugger.Instance.Step && breakcell.Id == id)
                                {
                                    // "breakpoint" plus "_selected" gives the registered
                                    // "breakpoint_selected" style.
                                    breakcell.Style += "_selected";
                                    (ActiveFlow.GetControl() as ucFlowControl).Selected.Add(breakcell);
                                    _bpcontrol.BeginInvoke(new Action<object>((value) => { _bpcontrol.BreakPointSet((Debug.DebuggerEvent)value); }), e);
                                }

                        }
                    }
                }
            }
        }
    }
}
