/*
 * Wraps one ucDiagramm and forwards styling, layout, saving, loading and access to its data and
 * file structure. The gate layout is built from mnProject.gateList, and no tool panel is used.
 */
using System.Windows.Forms;
using com.mxgraph;
using Zingy.helpers;
using Zingy.app;

namespace Zennolia.Controls.Diagram
{
    public partial class ucGateControl : UserControl, IDiagrammBase
    {
        public ucGateControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// initGraph runs before the gate style sheet is applied to the graph.
        /// </summary>
        public void ConfigureStyle()
        {
            this.ucDiagramm1.initGraph();
            this.ucDiagramm1.ConfigureStyleSheetGate(this.ucDiagramm1.GraphControl.Graph);

        }
        /// <summary>
        /// Lays out the diagram from the project's gate list.
        /// </summary>
        public void GateCreate()
        {
            ucDiagramm1.GateLayoutForm(mnProject.gateList);
        }

        /// <summary>
        /// Does nothing here; this control hosts no tool panel.
        /// </summary>
        public void InitToolPanel(object list)
        {
        }

        public void LoadFromFile(string path)
        {
            this.ucDiagramm1.LoadFromFile(path);
        }

        public void SaveToFile(string path)
        {
            this.ucDiagramm1.SaveToFile(path);
        }

        /// <summary>
        /// Reads and writes the uid held in the diagram's dataFlow.
        /// </summary>
        public string uid
        {
            set { this.ucDiagramm1.dataFlow.uid = value; }
            get { return this.ucDiagramm1.dataFlow.uid; }
        }
        public flowWrapper FlowWrapper
        {
            get
            {
                return ucDiagramm1.dataFlow;
            }
        }
        public mnFileStruct fileStruct
        {
            get { return this.ucDiagramm1.fileStruct; }
            set { this.ucDiagramm1.fileStruct = value; }
        }
    }
}
