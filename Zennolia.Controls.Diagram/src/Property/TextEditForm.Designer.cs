namespace Zennolia.Controls.Diagram.Property
{
    partial class TextEditForm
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
            this.ucScriptEdit = new ucT4Template();
            this.SuspendLayout();
            // 
            // ucScriptEdit
            // 
            this.ucScriptEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucScriptEdit.Location = new System.Drawing.Point(0, 0);
            this.ucScriptEdit.Name = "ucScriptEdit";
            this.ucScriptEdit.Size = new System.Drawing.Size(821, 489);
            this.ucScriptEdit.TabIndex = 0;
            this.ucScriptEdit.Load += new System.EventHandler(this.ucScriptEdit_Load);
            // 
            // TextEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(821, 489);
            this.Controls.Add(this.ucScriptEdit);
            this.Name = "TextEditForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text Editor Form";
            this.ResumeLayout(false);
        }

        private ucT4Template ucScriptEdit;
    }
}
