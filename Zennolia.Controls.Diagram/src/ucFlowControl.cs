/*
 * Wraps one ucDiagramm (diFlow) and forwards diagram work to it: layout, styling, saving and
 * loading, redraw, and access to its data, file structure, selection and graph. A tool list is
 * shown in a tool panel hosted on the diagram's "tpFlowTool" tab, and double-clicking an item adds
 * a node for that tool to the diagram. Tab setup looks tabs up by name and clears their contents,
 * so repeated calls reuse one page instead of adding more.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zingy.app;
using Zingy.helpers;
using com.mxgraph;
using com.mxgraph.model;
using com.mxgraph.view;
using RenviVik.Plugins.Install;
using System.Linq.Expressions;

namespace Zennolia.Controls.Diagram
{
    public partial class ucFlowControl: UserControl, IDiagrammBase
    {

        /// <summary>
        /// One tool panel, shared by FlowCreate and InitToolPanel; each call reloads it and
        /// re-hosts it on the tool tab.
        /// </summary>
        ucToolPanel tpFlow = new ucToolPanel();

        public ucFlowControl()
        {          
            InitializeComponent();
        }

        /// <summary>
        /// Lays out the diagram only; no tool panel is loaded and initGraph is not called here.
        /// </summary>
        public void FlowCreate()
        {
            diFlow.FlowLayoutForm(null);
        }

        /// <summary>
        /// The tool panel is wired and hosted first; then initGraph runs before FlowLayoutForm lays
        /// out the graph.
        /// </summary>
        public void FlowCreate(ToolList toolList, object flow)
        {
            tpFlow.OnDoubleClickItem = ItemTake;
            tpFlow.LoadToolList(toolList);
            // The tab is created only when missing, so calling this again reuses the existing
            // page.
            if (!diFlow.TabTool.TabPages.ContainsKey("tpFlowTool"))
            {
                diFlow.TabTool.TabPages.Add(new TabPage()
                {
                    Name = "tpFlowTool",
                    Text = locales.GetText("Компоненты"),
                });
            }
            TabPage tPage = diFlow.TabTool.TabPages["tpFlowTool"];
            // Clearing first leaves the tool panel as the page's only child, even when the page
            // already held it.
            tPage.Controls.Clear();
            tPage.Controls.Add(tpFlow);
            tpFlow.Dock = DockStyle.Fill;

            diFlow.initGraph();

            diFlow.FlowLayoutForm(null);
        }


        /// <summary>
        /// Called on double-click of a tool item; the item's Tag must hold a ToolElement, or the
        /// cast throws.
        /// </summary>
        private void ItemTake(ListViewItem e)
        {
            ToolElement
                tool = (ToolElement)e.Tag;

            // Each node gets a fresh GUID in "D" form (hyphenated, 36 characters) as its id, so
            // adding the same tool twice yields two distinct nodes.
            flowWrapperNode
                node = flowWrapperNode.newNode(Guid.NewGuid().ToString("D"), tool.name, tool);

            diFlow.addNode(node.id, node.name, node, tool.image);
        }

        void IDiagrammBase.SaveToFile(string path)
        {
            diFlow.SaveToFile(path);
        }

        void IDiagrammBase.LoadFromFile(string path)  
        {
            diFlow.LoadFromFile(path);
        }

        /// <summary>
        /// initGraph runs before the style sheet is applied to GraphControl.Graph.
        /// </summary>
        public void ConfigureStyle()
        {
            diFlow.initGraph();
            diFlow.ConfigureStyleSheetFlow(diFlow.GraphControl.Graph);
        }

        public void InitToolPanel(object list)
        {
            tpFlow.OnDoubleClickItem = ItemTake;
            // The argument must be a ToolList, or the cast throws.
            tpFlow.LoadToolList(((ToolList) list));
            if (!diFlow.TabTool.TabPages.ContainsKey("tpFlowTool"))
            {
                diFlow.TabTool.TabPages.Add(new TabPage()
                {
                    Name = "tpFlowTool",
                    Text = locales.GetText("Компоненты"),
                });
            }
            TabPage tPage = diFlow.TabTool.TabPages["tpFlowTool"];
            tPage.Controls.Clear();
            tPage.Controls.Add(tpFlow);
            tpFlow.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Creates the named tab if needed, replaces its contents with the given control filled to
        /// size, then selects it.
        /// </summary>
        public void InitTabPage(string name, string caption, Control c)
        {
            if (!diFlow.TabTool.TabPages.ContainsKey(name))
            {
                diFlow.TabTool.TabPages.Add(new TabPage()
                {
                    Name = name,
                    Text = caption,
                });
            }

            TabPage tPage = diFlow.TabTool.TabPages[name];
            tPage.Controls.Clear();
            tPage.Controls.Add(c);
            c.Dock = DockStyle.Fill;
            diFlow.TabTool.SelectTab(name);
        }

        public void SelectTab(string name)
        {
            diFlow.TabTool.SelectTab(name);
        }

        public void InvalidateGraphControl()
        {
            diFlow.InvalidateGraphControl();
        }

        /// <summary>
        /// Reads and writes the uid held in the diagram's dataFlow.
        /// </summary>
        public string uid {
            set { diFlow.dataFlow.uid = value;  }
            get { return diFlow.dataFlow.uid; }
        }

        public flowWrapper FlowWrapper { get  {
                return diFlow.dataFlow;
            }
        }

        public mnFileStruct fileStruct { 
            get { return this.diFlow.fileStruct; }
            set { this.diFlow.fileStruct = value;  }
        }
        public List<Object> Selected
        {
            get { return diFlow.Selected; }
        }

        public mxGraph Graph { get
            {
                return diFlow.GraphControl.Graph;
            } }
    }
}
