namespace Zennolia.Controls.Diagram
{
    partial class ucFlowControl
    {
        private System.Windows.Forms.Panel panel1;
        private ucDiagramm diFlow;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucFlowControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.diFlow = new ucDiagramm();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.diFlow);
            this.panel1.Name = "panel1";
            // 
            // diFlow
            // 
            resources.ApplyResources(this.diFlow, "diFlow");
            this.diFlow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.diFlow.fileStruct = null;
            this.diFlow.Name = "diFlow";
            // 
            // ucFlowControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ucFlowControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
