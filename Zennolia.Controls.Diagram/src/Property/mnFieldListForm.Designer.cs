namespace Zennolia.Controls.Diagram.Property
{
    partial class mnFieldListForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mnFieldListForm));
            this.ucPLE = new ucPropertyListEditor();
            this.SuspendLayout();
            // 
            // ucPLE
            // 
            resources.ApplyResources(this.ucPLE, "ucPLE");
            this.ucPLE.Name = "ucPLE";
            // 
            // mnFieldListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucPLE);
            this.Name = "mnFieldListForm";
            this.Shown += new System.EventHandler(this.mnFieldListForm_Shown);
            this.ResumeLayout(false);
        }

        private ucPropertyListEditor ucPLE;
    }
}
