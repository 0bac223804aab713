namespace Zennolia.Controls.Diagram.Property
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class ucBreakpoint
    {
        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucBreakpoint));
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbWatch = new System.Windows.Forms.GroupBox();
            this.pnWatch = new System.Windows.Forms.Panel();
            this.lvWatch = new System.Windows.Forms.ListView();
            this.chVariable = new System.Windows.Forms.ColumnHeader();
            this.chValue = new System.Windows.Forms.ColumnHeader();
            this.chButton = new System.Windows.Forms.ColumnHeader();
            this.cmsWatch = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ilBreakpoint = new System.Windows.Forms.ImageList(this.components);
            this.pnWatchControl = new System.Windows.Forms.Panel();
            this.btnWathAdd = new System.Windows.Forms.Button();
            this.tbWatch = new System.Windows.Forms.TextBox();
            this.gbOutput = new System.Windows.Forms.GroupBox();
            this.btnCopyOutput = new System.Windows.Forms.Button();
            this.btnViewOutput = new System.Windows.Forms.Button();
            this.tbOutput = new System.Windows.Forms.TextBox();
            this.gbLocal = new System.Windows.Forms.GroupBox();
            this.btnViewLocal = new System.Windows.Forms.Button();
            this.btnCopyLocal = new System.Windows.Forms.Button();
            this.tbLocal = new System.Windows.Forms.TextBox();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.скопироватьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.gbWatch.SuspendLayout();
            this.pnWatch.SuspendLayout();
            this.cmsWatch.SuspendLayout();
            this.pnWatchControl.SuspendLayout();
            this.gbOutput.SuspendLayout();
            this.gbLocal.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbWatch);
            this.panel1.Controls.Add(this.gbOutput);
            this.panel1.Controls.Add(this.gbLocal);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(378, 526);
            this.panel1.TabIndex = 0;
            // 
            // gbWatch
            // 
            this.gbWatch.Controls.Add(this.pnWatch);
            this.gbWatch.Controls.Add(this.pnWatchControl);
            this.gbWatch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbWatch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gbWatch.Location = new System.Drawing.Point(0, 120);
            this.gbWatch.Name = "gbWatch";
            this.gbWatch.Size = new System.Drawing.Size(378, 406);
            this.gbWatch.TabIndex = 2;
            this.gbWatch.TabStop = false;
            this.gbWatch.Text = "Watch variables";
            // 
            // pnWatch
            // 
            this.pnWatch.Controls.Add(this.lvWatch);
            this.pnWatch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnWatch.Location = new System.Drawing.Point(3, 56);
            this.pnWatch.Name = "pnWatch";
            this.pnWatch.Padding = new System.Windows.Forms.Padding(4);
            this.pnWatch.Size = new System.Drawing.Size(372, 347);
            this.pnWatch.TabIndex = 2;
            // 
            // lvWatch
            // 
            this.lvWatch.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chVariable,
            this.chValue,
            this.chButton});
            this.lvWatch.ContextMenuStrip = this.cmsWatch;
            this.lvWatch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvWatch.FullRowSelect = true;
            this.lvWatch.GridLines = true;
            this.lvWatch.HideSelection = false;
            this.lvWatch.Location = new System.Drawing.Point(4, 4);
            this.lvWatch.Name = "lvWatch";
            this.lvWatch.Size = new System.Drawing.Size(364, 339);
            this.lvWatch.SmallImageList = this.ilBreakpoint;
            this.lvWatch.TabIndex = 1;
            this.lvWatch.UseCompatibleStateImageBehavior = false;
            this.lvWatch.View = System.Windows.Forms.View.Details;
            // 
            // chVariable
            // 
            this.chVariable.Text = "Variable";
            this.chVariable.Width = 109;
            // 
            // chValue
            // 
            this.chValue.Text = "Value";
            this.chValue.Width = 200;
            // 
            // chButton
            // 
            this.chButton.Width = 24;
            // 
            // cmsWatch
            // 
            this.cmsWatch.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.скопироватьToolStripMenuItem});
            this.cmsWatch.Name = "cmsWatch";
            this.cmsWatch.Size = new System.Drawing.Size(189, 70);
            // 
            // ilBreakpoint
            // 
            this.ilBreakpoint.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilBreakpoint.ImageStream")));
            this.ilBreakpoint.TransparentColor = System.Drawing.Color.Transparent;
            this.ilBreakpoint.Images.SetKeyName(0, "icons8-add-20.png");
            this.ilBreakpoint.Images.SetKeyName(1, "icons8-copy-20.png");
            this.ilBreakpoint.Images.SetKeyName(2, "icons8-view-20.png");
            // 
            // pnWatchControl
            // 
            this.pnWatchControl.Controls.Add(this.btnWathAdd);
            this.pnWatchControl.Controls.Add(this.tbWatch);
            this.pnWatchControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnWatchControl.Location = new System.Drawing.Point(3, 18);
            this.pnWatchControl.Name = "pnWatchControl";
            this.pnWatchControl.Size = new System.Drawing.Size(372, 38);
            this.pnWatchControl.TabIndex = 1;
            // 
            // btnWathAdd
            // 
            this.btnWathAdd.Image = global::Zennolia.Properties.Resources.icons8_add_20;
            this.btnWathAdd.Location = new System.Drawing.Point(287, 7);
            this.btnWathAdd.Margin = new System.Windows.Forms.Padding(0);
            this.btnWathAdd.Name = "btnWathAdd";
            this.btnWathAdd.Size = new System.Drawing.Size(28, 28);
            this.btnWathAdd.TabIndex = 6;
            this.btnWathAdd.UseVisualStyleBackColor = true;
            this.btnWathAdd.Click += new System.EventHandler(this.btnWathAdd_Click);
            // 
            // tbWatch
            // 
            this.tbWatch.Location = new System.Drawing.Point(4, 10);
            this.tbWatch.Name = "tbWatch";
            this.tbWatch.Size = new System.Drawing.Size(277, 22);
            this.tbWatch.TabIndex = 5;
            // 
            // gbOutput
            // 
            this.gbOutput.Controls.Add(this.btnCopyOutput);
            this.gbOutput.Controls.Add(this.btnViewOutput);
            this.gbOutput.Controls.Add(this.tbOutput);
            this.gbOutput.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gbOutput.Location = new System.Drawing.Point(0, 57);
            this.gbOutput.Name = "gbOutput";
            this.gbOutput.Size = new System.Drawing.Size(378, 63);
            this.gbOutput.TabIndex = 1;
            this.gbOutput.TabStop = false;
            this.gbOutput.Text = "The data region is output";
            // 
            // btnCopyOutput
            // 
            this.btnCopyOutput.Image = global::Zennolia.Properties.Resources.icons8_copy_20;
            this.btnCopyOutput.Location = new System.Drawing.Point(323, 18);
            this.btnCopyOutput.Name = "btnCopyOutput";
            this.btnCopyOutput.Size = new System.Drawing.Size(28, 28);
            this.btnCopyOutput.TabIndex = 5;
            this.btnCopyOutput.UseVisualStyleBackColor = true;
            this.btnCopyOutput.Click += new System.EventHandler(this.btnCopyOutput_Click);
            // 
            // btnViewOutput
            // 
            this.btnViewOutput.Image = global::Zennolia.Properties.Resources.icons8_view_20;
            this.btnViewOutput.Location = new System.Drawing.Point(290, 18);
            this.btnViewOutput.Margin = new System.Windows.Forms.Padding(0);
            this.btnViewOutput.Name = "btnViewOutput";
            this.btnViewOutput.Size = new System.Drawing.Size(28, 28);
            this.btnViewOutput.TabIndex = 4;
            this.btnViewOutput.UseVisualStyleBackColor = true;
            this.btnViewOutput.Click += new System.EventHandler(this.btnViewOutput_Click);
            // 
            // tbOutput
            // 
            this.tbOutput.Location = new System.Drawing.Point(6, 22);
            this.tbOutput.Name = "tbOutput";
            this.tbOutput.Size = new System.Drawing.Size(278, 22);
            this.tbOutput.TabIndex = 3;
            // 
            // gbLocal
            // 
            this.gbLocal.Controls.Add(this.btnViewLocal);
            this.gbLocal.Controls.Add(this.btnCopyLocal);
            this.gbLocal.Controls.Add(this.tbLocal);
            this.gbLocal.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbLocal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gbLocal.Location = new System.Drawing.Point(0, 0);
            this.gbLocal.Name = "gbLocal";
            this.gbLocal.Size = new System.Drawing.Size(378, 57);
            this.gbLocal.TabIndex = 0;
            this.gbLocal.TabStop = false;
            this.gbLocal.Text = "The data region is local";
            // 
            // btnViewLocal
            // 
            this.btnViewLocal.Image = global::Zennolia.Properties.Resources.icons8_view_20;
            this.btnViewLocal.Location = new System.Drawing.Point(290, 19);
            this.btnViewLocal.Margin = new System.Windows.Forms.Padding(0);
            this.btnViewLocal.Name = "btnViewLocal";
            this.btnViewLocal.Size = new System.Drawing.Size(28, 28);
            this.btnViewLocal.TabIndex = 5;
            this.btnViewLocal.UseVisualStyleBackColor = true;
            this.btnViewLocal.Click += new System.EventHandler(this.btnViewLocal_Click);
            // 
            // btnCopyLocal
            // 
            this.btnCopyLocal.Image = global::Zennolia.Properties.Resources.icons8_copy_20;
            this.btnCopyLocal.Location = new System.Drawing.Point(323, 18);
            this.btnCopyLocal.Name = "btnCopyLocal";
            this.btnCopyLocal.Size = new System.Drawing.Size(28, 28);
            this.btnCopyLocal.TabIndex = 2;
            this.btnCopyLocal.UseVisualStyleBackColor = true;
            this.btnCopyLocal.Click += new System.EventHandler(this.btnCopyLocal_Click);
            // 
            // tbLocal
            // 
            this.tbLocal.Location = new System.Drawing.Point(6, 22);
            this.tbLocal.Name = "tbLocal";
            this.tbLocal.Size = new System.Drawing.Size(278, 22);
            this.tbLocal.TabIndex = 0;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(188, 22);
            this.toolStripMenuItem1.Text = "Посмотреть";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // скопироватьToolStripMenuItem
            // 
            this.скопироватьToolStripMenuItem.Image = global::Zennolia.Properties.Resources.icons8_copy_20;
            this.скопироватьToolStripMenuItem.Name = "скопироватьToolStripMenuItem";
            this.скопироватьToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.скопироватьToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.скопироватьToolStripMenuItem.Text = "Скопировать";
            this.скопироватьToolStripMenuItem.Click += new System.EventHandler(this.скопироватьToolStripMenuItem_Click);
            // 
            // ucBreakpoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ucBreakpoint";
            this.Size = new System.Drawing.Size(378, 526);
            this.panel1.ResumeLayout(false);
            this.gbWatch.ResumeLayout(false);
            this.pnWatch.ResumeLayout(false);
            this.cmsWatch.ResumeLayout(false);
            this.pnWatchControl.ResumeLayout(false);
            this.pnWatchControl.PerformLayout();
            this.gbOutput.ResumeLayout(false);
            this.gbOutput.PerformLayout();
            this.gbLocal.ResumeLayout(false);
            this.gbLocal.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox gbOutput;
        private System.Windows.Forms.GroupBox gbLocal;
        private System.Windows.Forms.GroupBox gbWatch;
        private System.Windows.Forms.Button btnCopyOutput;
        private System.Windows.Forms.Button btnViewOutput;
        private System.Windows.Forms.TextBox tbOutput;
        private System.Windows.Forms.Button btnCopyLocal;
        private System.Windows.Forms.TextBox tbLocal;
        private System.Windows.Forms.Panel pnWatch;
        private System.Windows.Forms.ListView lvWatch;
        private ColumnHeader chVariable;
        private ColumnHeader chValue;
        private ColumnHeader chButton;
        private Panel pnWatchControl;
        private TextBox tbWatch;
        private ImageList ilBreakpoint;
        private ContextMenuStrip cmsWatch;
        private Button btnViewLocal;
        private Button btnWathAdd;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem скопироватьToolStripMenuItem;
    }
}
