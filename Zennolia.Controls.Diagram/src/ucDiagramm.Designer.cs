namespace Zennolia.Controls.Diagram
{
    partial class ucDiagramm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucDiagramm));
            this.pnProperty = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpPropFlow = new System.Windows.Forms.TabPage();
            this.pnPropFlow = new PropertyGridEx.PropertyGridEx();
            this.tpPropNode = new System.Windows.Forms.TabPage();
            this.ucPropertyPanelNode = new Zennolia.Controls.Diagram.Property.ucPropertyPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnDiagramm = new System.Windows.Forms.Panel();
            this.cmDiagram = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.miSave = new System.Windows.Forms.ToolStripMenuItem();
            this.miCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.miPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.miFlowWork = new System.Windows.Forms.ToolStripMenuItem();
            this.miTryCatch = new System.Windows.Forms.ToolStripMenuItem();
            this.miCatchAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.miCatchDel = new System.Windows.Forms.ToolStripMenuItem();
            this.miDel = new System.Windows.Forms.ToolStripMenuItem();
            this.miSubFlowOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.pnProperty.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpPropFlow.SuspendLayout();
            this.tpPropNode.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.cmDiagram.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnProperty
            // 
            this.pnProperty.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnProperty.Controls.Add(this.tabControl1);
            this.pnProperty.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.pnProperty, "pnProperty");
            this.pnProperty.Name = "pnProperty";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tpPropFlow);
            this.tabControl1.Controls.Add(this.tpPropNode);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.Click += new System.EventHandler(this.tabControl1_Click);
            // 
            // tpPropFlow
            // 
            this.tpPropFlow.BackColor = System.Drawing.SystemColors.Control;
            this.tpPropFlow.Controls.Add(this.pnPropFlow);
            resources.ApplyResources(this.tpPropFlow, "tpPropFlow");
            this.tpPropFlow.Name = "tpPropFlow";
            // 
            // pnPropFlow
            // 
            this.pnPropFlow.DocCommentDescription.AutoEllipsis = true;
            this.pnPropFlow.DocCommentDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.pnPropFlow.DocCommentDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnPropFlow.DocCommentDescription.ImeMode")));
            this.pnPropFlow.DocCommentDescription.Location = ((System.Drawing.Point)(resources.GetObject("pnPropFlow.DocCommentDescription.Location")));
            this.pnPropFlow.DocCommentDescription.Name = "";
            this.pnPropFlow.DocCommentDescription.Size = ((System.Drawing.Size)(resources.GetObject("pnPropFlow.DocCommentDescription.Size")));
            this.pnPropFlow.DocCommentDescription.TabIndex = ((int)(resources.GetObject("pnPropFlow.DocCommentDescription.TabIndex")));
            this.pnPropFlow.DocCommentImage = null;
            this.pnPropFlow.DocCommentTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.pnPropFlow.DocCommentTitle.Font = ((System.Drawing.Font)(resources.GetObject("pnPropFlow.DocCommentTitle.Font")));
            this.pnPropFlow.DocCommentTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnPropFlow.DocCommentTitle.ImeMode")));
            this.pnPropFlow.DocCommentTitle.Location = ((System.Drawing.Point)(resources.GetObject("pnPropFlow.DocCommentTitle.Location")));
            this.pnPropFlow.DocCommentTitle.Name = "";
            this.pnPropFlow.DocCommentTitle.Size = ((System.Drawing.Size)(resources.GetObject("pnPropFlow.DocCommentTitle.Size")));
            this.pnPropFlow.DocCommentTitle.TabIndex = ((int)(resources.GetObject("pnPropFlow.DocCommentTitle.TabIndex")));
            this.pnPropFlow.DocCommentTitle.UseMnemonic = false;
            resources.ApplyResources(this.pnPropFlow, "pnPropFlow");
            this.pnPropFlow.Name = "pnPropFlow";
            // 
            // 
            // 
            this.pnPropFlow.ToolStrip.AccessibleName = resources.GetString("pnPropFlow.ToolStrip.AccessibleName");
            this.pnPropFlow.ToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.pnPropFlow.ToolStrip.AllowMerge = false;
            this.pnPropFlow.ToolStrip.AutoSize = ((bool)(resources.GetObject("pnPropFlow.ToolStrip.AutoSize")));
            this.pnPropFlow.ToolStrip.CanOverflow = false;
            this.pnPropFlow.ToolStrip.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnPropFlow.ToolStrip.Dock")));
            this.pnPropFlow.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.pnPropFlow.ToolStrip.Location = ((System.Drawing.Point)(resources.GetObject("pnPropFlow.ToolStrip.Location")));
            this.pnPropFlow.ToolStrip.Name = "";
            this.pnPropFlow.ToolStrip.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("pnPropFlow.ToolStrip.Padding")));
            this.pnPropFlow.ToolStrip.Size = ((System.Drawing.Size)(resources.GetObject("pnPropFlow.ToolStrip.Size")));
            this.pnPropFlow.ToolStrip.TabIndex = ((int)(resources.GetObject("pnPropFlow.ToolStrip.TabIndex")));
            this.pnPropFlow.ToolStrip.TabStop = true;
            this.pnPropFlow.ToolStrip.Text = resources.GetString("pnPropFlow.ToolStrip.Text");
            this.pnPropFlow.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pnPropFlow_PropertyValueChanged);
            // 
            // tpPropNode
            // 
            this.tpPropNode.BackColor = System.Drawing.SystemColors.Control;
            this.tpPropNode.Controls.Add(this.ucPropertyPanelNode);
            resources.ApplyResources(this.tpPropNode, "tpPropNode");
            this.tpPropNode.Name = "tpPropNode";
            // 
            // ucPropertyPanelNode
            // 
            resources.ApplyResources(this.ucPropertyPanelNode, "ucPropertyPanelNode");
            this.ucPropertyPanelNode.Name = "ucPropertyPanelNode";
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton2,
            this.toolStripButton1});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // pnDiagramm
            // 
            this.pnDiagramm.ContextMenuStrip = this.cmDiagram;
            resources.ApplyResources(this.pnDiagramm, "pnDiagramm");
            this.pnDiagramm.Name = "pnDiagramm";
            // 
            // cmDiagram
            // 
            this.cmDiagram.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miProperties,
            this.miSave,
            this.miCopy,
            this.miPaste,
            this.miFlowWork,
            this.miTryCatch,
            this.miDel,
            this.miSubFlowOpen});
            this.cmDiagram.Name = "contextMenuStrip1";
            resources.ApplyResources(this.cmDiagram, "cmDiagram");
            this.cmDiagram.Opening += new System.ComponentModel.CancelEventHandler(this.cmDiagram_Opening);
            this.cmDiagram.Opened += new System.EventHandler(this.cmDiagram_Opened);
            // 
            // miProperties
            // 
            this.miProperties.Name = "miProperties";
            resources.ApplyResources(this.miProperties, "miProperties");
            this.miProperties.Click += new System.EventHandler(this.miProperties_Click);
            // 
            // miSave
            // 
            this.miSave.Name = "miSave";
            resources.ApplyResources(this.miSave, "miSave");
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            // 
            // miCopy
            // 
            this.miCopy.Name = "miCopy";
            resources.ApplyResources(this.miCopy, "miCopy");
            this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
            // 
            // miPaste
            // 
            this.miPaste.Name = "miPaste";
            resources.ApplyResources(this.miPaste, "miPaste");
            this.miPaste.Click += new System.EventHandler(this.miPaste_Click);
            // 
            // miFlowWork
            // 
            resources.ApplyResources(this.miFlowWork, "miFlowWork");
            this.miFlowWork.Name = "miFlowWork";
            this.miFlowWork.Click += new System.EventHandler(this.miFlowWork_Click);
            // 
            // miTryCatch
            // 
            this.miTryCatch.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCatchAdd,
            this.miCatchDel});
            this.miTryCatch.Name = "miTryCatch";
            resources.ApplyResources(this.miTryCatch, "miTryCatch");
            // 
            // miCatchAdd
            // 
            this.miCatchAdd.Name = "miCatchAdd";
            resources.ApplyResources(this.miCatchAdd, "miCatchAdd");
            this.miCatchAdd.Click += new System.EventHandler(this.miCatchAdd_Click);
            // 
            // miCatchDel
            // 
            this.miCatchDel.Name = "miCatchDel";
            resources.ApplyResources(this.miCatchDel, "miCatchDel");
            // 
            // miDel
            // 
            this.miDel.Name = "miDel";
            resources.ApplyResources(this.miDel, "miDel");
            this.miDel.Click += new System.EventHandler(this.miDel_Click);
            // 
            // miSubFlowOpen
            // 
            this.miSubFlowOpen.Name = "miSubFlowOpen";
            resources.ApplyResources(this.miSubFlowOpen, "miSubFlowOpen");
            this.miSubFlowOpen.Click += new System.EventHandler(this.miSubFlowOpen_Click);
            // 
            // ucDiagramm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.pnDiagramm);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pnProperty);
            this.Name = "ucDiagramm";
            this.pnProperty.ResumeLayout(false);
            this.pnProperty.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tpPropFlow.ResumeLayout(false);
            this.tpPropNode.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.cmDiagram.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnProperty;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel pnDiagramm;
        private System.Windows.Forms.ContextMenuStrip cmDiagram;
        private System.Windows.Forms.ToolStripMenuItem miCopy;
        private System.Windows.Forms.ToolStripMenuItem miDel;
        private System.Windows.Forms.ToolStripMenuItem miProperties;
        private System.Windows.Forms.ToolStripMenuItem miSave;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpPropFlow;
        private System.Windows.Forms.TabPage tpPropNode;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private PropertyGridEx.PropertyGridEx pnPropFlow;
        private Zennolia.Controls.Diagram.Property.ucPropertyPanel ucPropertyPanelNode;
        private System.Windows.Forms.ToolStripMenuItem miFlowWork;
        private System.Windows.Forms.ToolStripMenuItem miTryCatch;
        private System.Windows.Forms.ToolStripMenuItem miCatchAdd;
        private System.Windows.Forms.ToolStripMenuItem miCatchDel;
        private System.Windows.Forms.ToolStripMenuItem miPaste;
        private System.Windows.Forms.ToolStripMenuItem miSubFlowOpen;
    }
}
