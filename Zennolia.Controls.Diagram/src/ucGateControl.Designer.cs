namespace Zennolia.Controls.Diagram
{
    partial class ucGateControl
    {
        private System.Windows.Forms.Panel pnGate;
        private ucDiagramm ucDiagramm1;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucGateControl));
            this.pnGate = new System.Windows.Forms.Panel();
            this.ucDiagramm1 = new ucDiagramm();
            this.pnGate.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnGate
            // 
            this.pnGate.Controls.Add(this.ucDiagramm1);
            this.pnGate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnGate.Location = new System.Drawing.Point(0, 0);
            this.pnGate.Name = "pnGate";
            this.pnGate.Size = new System.Drawing.Size(988, 457);
            this.pnGate.TabIndex = 1;
            // 
            // ucDiagramm1
            // 
            this.ucDiagramm1.AutoScroll = true;
            this.ucDiagramm1.AutoSize = true;
            this.ucDiagramm1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ucDiagramm1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucDiagramm1.Location = new System.Drawing.Point(0, 0);
            this.ucDiagramm1.Name = "ucDiagramm1";
            this.ucDiagramm1.Size = new System.Drawing.Size(988, 457);
            this.ucDiagramm1.TabIndex = 1;
            // 
            // ucGateControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnGate);
            this.Name = "ucGateControl";
            this.Size = new System.Drawing.Size(988, 457);
            this.pnGate.ResumeLayout(false);
            this.pnGate.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
