namespace Zennolia.Controls.Diagram.Property
{
    partial class ucPropertyPanel
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucPropertyPanel));
            this.tbcPropertyPanel = new System.Windows.Forms.TabControl();
            this.tpMain = new System.Windows.Forms.TabPage();
            this.pgMain = new PropertyGridEx.PropertyGridEx();
            this.tbcPropertyPanel.SuspendLayout();
            this.tpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbcPropertyPanel
            // 
            resources.ApplyResources(this.tbcPropertyPanel, "tbcPropertyPanel");
            this.tbcPropertyPanel.Controls.Add(this.tpMain);
            this.tbcPropertyPanel.Multiline = true;
            this.tbcPropertyPanel.Name = "tbcPropertyPanel";
            this.tbcPropertyPanel.SelectedIndex = 0;
            // 
            // tpMain
            // 
            resources.ApplyResources(this.tpMain, "tpMain");
            this.tpMain.BackColor = System.Drawing.SystemColors.Control;
            this.tpMain.Controls.Add(this.pgMain);
            this.tpMain.Name = "tpMain";
            // 
            // pgMain
            // 
            resources.ApplyResources(this.pgMain, "pgMain");
            // 
            // 
            // 
            this.pgMain.DocCommentDescription.AccessibleDescription = resources.GetString("pgMain.DocCommentDescription.AccessibleDescription");
            this.pgMain.DocCommentDescription.AccessibleName = resources.GetString("pgMain.DocCommentDescription.AccessibleName");
            this.pgMain.DocCommentDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pgMain.DocCommentDescription.Anchor")));
            this.pgMain.DocCommentDescription.AutoEllipsis = true;
            this.pgMain.DocCommentDescription.AutoSize = ((bool)(resources.GetObject("pgMain.DocCommentDescription.AutoSize")));
            this.pgMain.DocCommentDescription.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("pgMain.DocCommentDescription.BackgroundImageLayout")));
            this.pgMain.DocCommentDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.pgMain.DocCommentDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pgMain.DocCommentDescription.Dock")));
            this.pgMain.DocCommentDescription.Font = ((System.Drawing.Font)(resources.GetObject("pgMain.DocCommentDescription.Font")));
            this.pgMain.DocCommentDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pgMain.DocCommentDescription.ImageAlign")));
            this.pgMain.DocCommentDescription.ImageIndex = ((int)(resources.GetObject("pgMain.DocCommentDescription.ImageIndex")));
            this.pgMain.DocCommentDescription.ImageKey = resources.GetString("pgMain.DocCommentDescription.ImageKey");
            this.pgMain.DocCommentDescription.ImeMode = ((System.Windows.Forms.ImeMode)resources.GetObject("pgMain.DocCommentDescription.ImeMode"));
            this.pgMain.DocCommentDescription.Location = ((System.Drawing.Point)(resources.GetObject("pgMain.DocCommentDescription.Location")));
            this.pgMain.DocCommentDescription.MaximumSize = ((System.Drawing.Size)(resources.GetObject("pgMain.DocCommentDescription.MaximumSize")));
            this.pgMain.DocCommentDescription.Name = "";
            this.pgMain.DocCommentDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pgMain.DocCommentDescription.RightToLeft")));
            this.pgMain.DocCommentDescription.Size = ((System.Drawing.Size)(resources.GetObject("pgMain.DocCommentDescription.Size")));
            this.pgMain.DocCommentDescription.TabIndex = ((int)(resources.GetObject("pgMain.DocCommentDescription.TabIndex")));
            this.pgMain.DocCommentDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pgMain.DocCommentDescription.TextAlign")));
            this.pgMain.DocCommentImage = null;
            // 
            // 
            // 
            this.pgMain.DocCommentTitle.AccessibleDescription = resources.GetString("pgMain.DocCommentTitle.AccessibleDescription");
            this.pgMain.DocCommentTitle.AccessibleName = resources.GetString("pgMain.DocCommentTitle.AccessibleName");
            this.pgMain.DocCommentTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pgMain.DocCommentTitle.Anchor")));
            this.pgMain.DocCommentTitle.AutoSize = ((bool)(resources.GetObject("pgMain.DocCommentTitle.AutoSize")));
            this.pgMain.DocCommentTitle.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("pgMain.DocCommentTitle.BackgroundImageLayout")));
            this.pgMain.DocCommentTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.pgMain.DocCommentTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pgMain.DocCommentTitle.Dock")));
            this.pgMain.DocCommentTitle.Font = ((System.Drawing.Font)(resources.GetObject("pgMain.DocCommentTitle.Font")));
            this.pgMain.DocCommentTitle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pgMain.DocCommentTitle.ImageAlign")));
            this.pgMain.DocCommentTitle.ImageIndex = ((int)(resources.GetObject("pgMain.DocCommentTitle.ImageIndex")));
            this.pgMain.DocCommentTitle.ImageKey = resources.GetString("pgMain.DocCommentTitle.ImageKey");
            this.pgMain.DocCommentTitle.ImeMode = ((System.Windows.Forms.ImeMode)resources.GetObject("pgMain.DocCommentTitle.ImeMode"));
            this.pgMain.DocCommentTitle.Location = ((System.Drawing.Point)(resources.GetObject("pgMain.DocCommentTitle.Location")));
            this.pgMain.DocCommentTitle.MaximumSize = ((System.Drawing.Size)(resources.GetObject("pgMain.DocCommentTitle.MaximumSize")));
            this.pgMain.DocCommentTitle.Name = "";
            this.pgMain.DocCommentTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pgMain.DocCommentTitle.RightToLeft")));
            this.pgMain.DocCommentTitle.Size = ((System.Drawing.Size)(resources.GetObject("pgMain.DocCommentTitle.Size")));
            this.pgMain.DocCommentTitle.TabIndex = ((int)(resources.GetObject("pgMain.DocCommentTitle.TabIndex")));
            this.pgMain.DocCommentTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pgMain.DocCommentTitle.TextAlign")));
            this.pgMain.DocCommentTitle.UseMnemonic = false;
            this.pgMain.Name = "pgMain";
            // 
            // 
            // 
            this.pgMain.ToolStrip.AccessibleDescription = resources.GetString("pgMain.ToolStrip.AccessibleDescription");
            this.pgMain.ToolStrip.AccessibleName = resources.GetString("pgMain.ToolStrip.AccessibleName");
            this.pgMain.ToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.pgMain.ToolStrip.AllowMerge = false;
            this.pgMain.ToolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pgMain.ToolStrip.Anchor")));
            this.pgMain.ToolStrip.AutoSize = ((bool)(resources.GetObject("pgMain.ToolStrip.AutoSize")));
            this.pgMain.ToolStrip.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pgMain.ToolStrip.BackgroundImage")));
            this.pgMain.ToolStrip.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("pgMain.ToolStrip.BackgroundImageLayout")));
            this.pgMain.ToolStrip.CanOverflow = false;
            this.pgMain.ToolStrip.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pgMain.ToolStrip.Dock")));
            this.pgMain.ToolStrip.Font = ((System.Drawing.Font)(resources.GetObject("pgMain.ToolStrip.Font")));
            this.pgMain.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.pgMain.ToolStrip.ImeMode = ((System.Windows.Forms.ImeMode)resources.GetObject("pgMain.ToolStrip.ImeMode"));
            this.pgMain.ToolStrip.Location = ((System.Drawing.Point)(resources.GetObject("pgMain.ToolStrip.Location")));
            this.pgMain.ToolStrip.MaximumSize = ((System.Drawing.Size)(resources.GetObject("pgMain.ToolStrip.MaximumSize")));
            this.pgMain.ToolStrip.Name = "";
            this.pgMain.ToolStrip.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("pgMain.ToolStrip.Padding")));
            this.pgMain.ToolStrip.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pgMain.ToolStrip.RightToLeft")));
            this.pgMain.ToolStrip.Size = ((System.Drawing.Size)(resources.GetObject("pgMain.ToolStrip.Size")));
            this.pgMain.ToolStrip.TabIndex = ((int)(resources.GetObject("pgMain.ToolStrip.TabIndex")));
            this.pgMain.ToolStrip.TabStop = true;
            this.pgMain.ToolStrip.Text = resources.GetString("pgMain.ToolStrip.Text");
            this.pgMain.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgMain_PropertyValueChanged);
            // 
            // ucPropertyPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbcPropertyPanel);
            this.Name = "ucPropertyPanel";
            this.tbcPropertyPanel.ResumeLayout(false);
            this.tpMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tbcPropertyPanel;
        private System.Windows.Forms.TabPage tpMain;
        private PropertyGridEx.PropertyGridEx pgMain;
    }
}
