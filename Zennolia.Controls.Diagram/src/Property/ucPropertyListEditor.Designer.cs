namespace Zennolia.Controls.Diagram.Property
{
    partial class ucPropertyListEditor
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucPropertyListEditor));
            this.tsPropList = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.pnAll = new System.Windows.Forms.Panel();
            this.pnRight = new System.Windows.Forms.Panel();
            this.pgPropValue = new PropertyGridEx.PropertyGridEx();
            this.pnList = new System.Windows.Forms.Panel();
            this.tvList = new System.Windows.Forms.TreeView();
            this.contextMenutvList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPropList.SuspendLayout();
            this.pnAll.SuspendLayout();
            this.pnRight.SuspendLayout();
            this.pnList.SuspendLayout();
            this.contextMenutvList.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsPropList
            // 
            resources.ApplyResources(this.tsPropList, "tsPropList");
            this.tsPropList.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsPropList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2});
            this.tsPropList.Name = "tsPropList";
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // pnAll
            // 
            resources.ApplyResources(this.pnAll, "pnAll");
            this.pnAll.Controls.Add(this.pnRight);
            this.pnAll.Controls.Add(this.pnList);
            this.pnAll.Name = "pnAll";
            // 
            // pnRight
            // 
            resources.ApplyResources(this.pnRight, "pnRight");
            this.pnRight.Controls.Add(this.pgPropValue);
            this.pnRight.Name = "pnRight";
            // 
            // pgPropValue
            // 
            resources.ApplyResources(this.pgPropValue, "pgPropValue");
            // 
            // 
            // 
            this.pgPropValue.DocCommentDescription.AccessibleDescription = resources.GetString("pgPropValue.DocCommentDescription.AccessibleDescription");
            this.pgPropValue.DocCommentDescription.AccessibleName = resources.GetString("pgPropValue.DocCommentDescription.AccessibleName");
            this.pgPropValue.DocCommentDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pgPropValue.DocCommentDescription.Anchor")));
            this.pgPropValue.DocCommentDescription.AutoEllipsis = true;
            this.pgPropValue.DocCommentDescription.AutoSize = ((bool)(resources.GetObject("pgPropValue.DocCommentDescription.AutoSize")));
            this.pgPropValue.DocCommentDescription.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("pgPropValue.DocCommentDescription.BackgroundImageLayout")));
            this.pgPropValue.DocCommentDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.pgPropValue.DocCommentDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pgPropValue.DocCommentDescription.Dock")));
            this.pgPropValue.DocCommentDescription.Font = ((System.Drawing.Font)(resources.GetObject("pgPropValue.DocCommentDescription.Font")));
            this.pgPropValue.DocCommentDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pgPropValue.DocCommentDescription.ImageAlign")));
            this.pgPropValue.DocCommentDescription.ImageIndex = ((int)(resources.GetObject("pgPropValue.DocCommentDescription.ImageIndex")));
            this.pgPropValue.DocCommentDescription.ImageKey = resources.GetString("pgPropValue.DocCommentDescription.ImageKey");
            this.pgPropValue.DocCommentDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pgPropValue.DocCommentDescription.ImeMode")));
            this.pgPropValue.DocCommentDescription.Location = ((System.Drawing.Point)(resources.GetObject("pgPropValue.DocCommentDescription.Location")));
            this.pgPropValue.DocCommentDescription.MaximumSize = ((System.Drawing.Size)(resources.GetObject("pgPropValue.DocCommentDescription.MaximumSize")));
            this.pgPropValue.DocCommentDescription.Name = "";
            this.pgPropValue.DocCommentDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pgPropValue.DocCommentDescription.RightToLeft")));
            this.pgPropValue.DocCommentDescription.Size = ((System.Drawing.Size)(resources.GetObject("pgPropValue.DocCommentDescription.Size")));
            this.pgPropValue.DocCommentDescription.TabIndex = ((int)(resources.GetObject("pgPropValue.DocCommentDescription.TabIndex")));
            this.pgPropValue.DocCommentDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pgPropValue.DocCommentDescription.TextAlign")));
            this.pgPropValue.DocCommentImage = null;
            // 
            // 
            // 
            this.pgPropValue.DocCommentTitle.AccessibleDescription = resources.GetString("pgPropValue.DocCommentTitle.AccessibleDescription");
            this.pgPropValue.DocCommentTitle.AccessibleName = resources.GetString("pgPropValue.DocCommentTitle.AccessibleName");
            this.pgPropValue.DocCommentTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pgPropValue.DocCommentTitle.Anchor")));
            this.pgPropValue.DocCommentTitle.AutoSize = ((bool)(resources.GetObject("pgPropValue.DocCommentTitle.AutoSize")));
            this.pgPropValue.DocCommentTitle.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("pgPropValue.DocCommentTitle.BackgroundImageLayout")));
            this.pgPropValue.DocCommentTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.pgPropValue.DocCommentTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pgPropValue.DocCommentTitle.Dock")));
            this.pgPropValue.DocCommentTitle.Font = ((System.Drawing.Font)(resources.GetObject("pgPropValue.DocCommentTitle.Font")));
            this.pgPropValue.DocCommentTitle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pgPropValue.DocCommentTitle.ImageAlign")));
            this.pgPropValue.DocCommentTitle.ImageIndex = ((int)(resources.GetObject("pgPropValue.DocCommentTitle.ImageIndex")));
            this.pgPropValue.DocCommentTitle.ImageKey = resources.GetString("pgPropValue.DocCommentTitle.ImageKey");
            this.pgPropValue.DocCommentTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pgPropValue.DocCommentTitle.ImeMode")));
            this.pgPropValue.DocCommentTitle.Location = ((System.Drawing.Point)(resources.GetObject("pgPropValue.DocCommentTitle.Location")));
            this.pgPropValue.DocCommentTitle.MaximumSize = ((System.Drawing.Size)(resources.GetObject("pgPropValue.DocCommentTitle.MaximumSize")));
            this.pgPropValue.DocCommentTitle.Name = "";
            this.pgPropValue.DocCommentTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pgPropValue.DocCommentTitle.RightToLeft")));
            this.pgPropValue.DocCommentTitle.Size = ((System.Drawing.Size)(resources.GetObject("pgPropValue.DocCommentTitle.Size")));
            this.pgPropValue.DocCommentTitle.TabIndex = ((int)(resources.GetObject("pgPropValue.DocCommentTitle.TabIndex")));
            this.pgPropValue.DocCommentTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pgPropValue.DocCommentTitle.TextAlign")));
            this.pgPropValue.DocCommentTitle.UseMnemonic = false;
            this.pgPropValue.Name = "pgPropValue";
            // 
            // 
            // 
            this.pgPropValue.ToolStrip.AccessibleDescription = resources.GetString("pgPropValue.ToolStrip.AccessibleDescription");
            this.pgPropValue.ToolStrip.AccessibleName = resources.GetString("pgPropValue.ToolStrip.AccessibleName");
            this.pgPropValue.ToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.pgPropValue.ToolStrip.AllowMerge = false;
            this.pgPropValue.ToolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pgPropValue.ToolStrip.Anchor")));
            this.pgPropValue.ToolStrip.AutoSize = ((bool)(resources.GetObject("pgPropValue.ToolStrip.AutoSize")));
            this.pgPropValue.ToolStrip.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pgPropValue.ToolStrip.BackgroundImage")));
            this.pgPropValue.ToolStrip.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("pgPropValue.ToolStrip.BackgroundImageLayout")));
            this.pgPropValue.ToolStrip.CanOverflow = false;
            this.pgPropValue.ToolStrip.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pgPropValue.ToolStrip.Dock")));
            this.pgPropValue.ToolStrip.Font = ((System.Drawing.Font)(resources.GetObject("pgPropValue.ToolStrip.Font")));
            this.pgPropValue.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.pgPropValue.ToolStrip.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pgPropValue.ToolStrip.ImeMode")));
            this.pgPropValue.ToolStrip.Location = ((System.Drawing.Point)(resources.GetObject("pgPropValue.ToolStrip.Location")));
            this.pgPropValue.ToolStrip.MaximumSize = ((System.Drawing.Size)(resources.GetObject("pgPropValue.ToolStrip.MaximumSize")));
            this.pgPropValue.ToolStrip.Name = "";
            this.pgPropValue.ToolStrip.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("pgPropValue.ToolStrip.Padding")));
            this.pgPropValue.ToolStrip.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pgPropValue.ToolStrip.RightToLeft")));
            this.pgPropValue.ToolStrip.Size = ((System.Drawing.Size)(resources.GetObject("pgPropValue.ToolStrip.Size")));
            this.pgPropValue.ToolStrip.TabIndex = ((int)(resources.GetObject("pgPropValue.ToolStrip.TabIndex")));
            this.pgPropValue.ToolStrip.TabStop = true;
            this.pgPropValue.ToolStrip.Text = resources.GetString("pgPropValue.ToolStrip.Text");
            this.pgPropValue.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgPropValue_PropertyValueChanged);
            // 
            // pnList
            // 
            resources.ApplyResources(this.pnList, "pnList");
            this.pnList.Controls.Add(this.tvList);
            this.pnList.Name = "pnList";
            // 
            // tvList
            // 
            resources.ApplyResources(this.tvList, "tvList");
            this.tvList.ContextMenuStrip = this.contextMenutvList;
            this.tvList.Name = "tvList";
            this.tvList.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvList_NodeMouseClick);
            this.tvList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvList_KeyUp);
            // 
            // contextMenutvList
            // 
            resources.ApplyResources(this.contextMenutvList, "contextMenutvList");
            this.contextMenutvList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmPaste});
            this.contextMenutvList.Name = "contextMenutvList";
            this.contextMenutvList.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenutvList_Opening);
            // 
            // tsmPaste
            // 
            resources.ApplyResources(this.tsmPaste, "tsmPaste");
            this.tsmPaste.Name = "tsmPaste";
            this.tsmPaste.Click += new System.EventHandler(this.tsmPaste_Click);
            // 
            // ucPropertyListEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnAll);
            this.Controls.Add(this.tsPropList);
            this.Name = "ucPropertyListEditor";
            this.tsPropList.ResumeLayout(false);
            this.tsPropList.PerformLayout();
            this.pnAll.ResumeLayout(false);
            this.pnRight.ResumeLayout(false);
            this.pnList.ResumeLayout(false);
            this.contextMenutvList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip tsPropList;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.Panel pnAll;
        private System.Windows.Forms.Panel pnList;
        private System.Windows.Forms.TreeView tvList;
        private System.Windows.Forms.Panel pnRight;
        private PropertyGridEx.PropertyGridEx pgPropValue;
        private System.Windows.Forms.ContextMenuStrip contextMenutvList;
        private System.Windows.Forms.ToolStripMenuItem tsmPaste;
    }
}
