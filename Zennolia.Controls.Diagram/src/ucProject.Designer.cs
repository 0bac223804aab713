using System;
namespace Zennolia.Controls.Diagram
{
    partial class ucProject
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucProject));
            this.cmGate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miGateAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddEndpointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddflowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miaddServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miaddLibraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miimportLibraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miaddResourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miaddSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.midelFlowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.midelGateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.midelServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.midelResourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.midellibToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.migenSwaggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpGate = new System.Windows.Forms.TabPage();
            this.tvGate = new System.Windows.Forms.TreeView();
            this.imgProject = new System.Windows.Forms.ImageList(this.components);
            this.cmWorkers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmGate.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpGate.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmGate
            // 
            this.cmGate.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmGate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.miEditItem,
            this.miGateAdd,
            this.miAddEndpointToolStripMenuItem,
            this.miAddflowToolStripMenuItem,
            this.miaddServiceToolStripMenuItem,
            this.miaddLibraryToolStripMenuItem,
            this.miimportLibraryToolStripMenuItem,
            this.miaddResourceToolStripMenuItem,
            this.miaddSettingsToolStripMenuItem,
            this.midelFlowToolStripMenuItem,
            this.midelGateToolStripMenuItem,
            this.midelServiceToolStripMenuItem,
            this.midelResourceToolStripMenuItem,
            this.midellibToolStripMenuItem,
            this.migenSwaggerToolStripMenuItem});
            this.cmGate.Name = "cmGate";
            resources.ApplyResources(this.cmGate, "cmGate");
            this.cmGate.Opening += new System.ComponentModel.CancelEventHandler(this.cmGate_Opening);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.DoubleClickEnabled = true;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Tag = "open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // miEditItem
            // 
            this.miEditItem.Name = "miEditItem";
            resources.ApplyResources(this.miEditItem, "miEditItem");
            this.miEditItem.Tag = "edititem";
            this.miEditItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // miGateAdd
            // 
            this.miGateAdd.Name = "miGateAdd";
            resources.ApplyResources(this.miGateAdd, "miGateAdd");
            this.miGateAdd.Tag = "gateadd";
            this.miGateAdd.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // miAddEndpointToolStripMenuItem
            // 
            this.miAddEndpointToolStripMenuItem.Name = "miAddEndpointToolStripMenuItem";
            resources.ApplyResources(this.miAddEndpointToolStripMenuItem, "miAddEndpointToolStripMenuItem");
            this.miAddEndpointToolStripMenuItem.Tag = "endpointadd";
            this.miAddEndpointToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // miAddflowToolStripMenuItem
            // 
            this.miAddflowToolStripMenuItem.Name = "miAddflowToolStripMenuItem";
            resources.ApplyResources(this.miAddflowToolStripMenuItem, "miAddflowToolStripMenuItem");
            this.miAddflowToolStripMenuItem.Tag = "flowadd";
            this.miAddflowToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // miaddServiceToolStripMenuItem
            // 
            this.miaddServiceToolStripMenuItem.Name = "miaddServiceToolStripMenuItem";
            resources.ApplyResources(this.miaddServiceToolStripMenuItem, "miaddServiceToolStripMenuItem");
            this.miaddServiceToolStripMenuItem.Tag = "serviceadd";
            this.miaddServiceToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // miaddLibraryToolStripMenuItem
            // 
            this.miaddLibraryToolStripMenuItem.Name = "miaddLibraryToolStripMenuItem";
            resources.ApplyResources(this.miaddLibraryToolStripMenuItem, "miaddLibraryToolStripMenuItem");
            this.miaddLibraryToolStripMenuItem.Tag = "libadd";
            this.miaddLibraryToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // miimportLibraryToolStripMenuItem
            // 
            this.miimportLibraryToolStripMenuItem.Name = "miimportLibraryToolStripMenuItem";
            resources.ApplyResources(this.miimportLibraryToolStripMenuItem, "miimportLibraryToolStripMenuItem");
            this.miimportLibraryToolStripMenuItem.Tag = "libimport";
            this.miimportLibraryToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // miaddResourceToolStripMenuItem
            // 
            this.miaddResourceToolStripMenuItem.Name = "miaddResourceToolStripMenuItem";
            resources.ApplyResources(this.miaddResourceToolStripMenuItem, "miaddResourceToolStripMenuItem");
            this.miaddResourceToolStripMenuItem.Tag = "resadd";
            this.miaddResourceToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // miaddSettingsToolStripMenuItem
            // 
            this.miaddSettingsToolStripMenuItem.Name = "miaddSettingsToolStripMenuItem";
            resources.ApplyResources(this.miaddSettingsToolStripMenuItem, "miaddSettingsToolStripMenuItem");
            this.miaddSettingsToolStripMenuItem.Tag = "settingadd";
            this.miaddSettingsToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // midelFlowToolStripMenuItem
            // 
            this.midelFlowToolStripMenuItem.Name = "midelFlowToolStripMenuItem";
            resources.ApplyResources(this.midelFlowToolStripMenuItem, "midelFlowToolStripMenuItem");
            this.midelFlowToolStripMenuItem.Tag = "flowdel";
            this.midelFlowToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // midelGateToolStripMenuItem
            // 
            this.midelGateToolStripMenuItem.Name = "midelGateToolStripMenuItem";
            resources.ApplyResources(this.midelGateToolStripMenuItem, "midelGateToolStripMenuItem");
            this.midelGateToolStripMenuItem.Tag = "gatedel";
            this.midelGateToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // midelServiceToolStripMenuItem
            // 
            this.midelServiceToolStripMenuItem.Name = "midelServiceToolStripMenuItem";
            resources.ApplyResources(this.midelServiceToolStripMenuItem, "midelServiceToolStripMenuItem");
            this.midelServiceToolStripMenuItem.Tag = "servicedel";
            this.midelServiceToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // midelResourceToolStripMenuItem
            // 
            this.midelResourceToolStripMenuItem.Name = "midelResourceToolStripMenuItem";
            resources.ApplyResources(this.midelResourceToolStripMenuItem, "midelResourceToolStripMenuItem");
            this.midelResourceToolStripMenuItem.Tag = "resdel";
            this.midelResourceToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // midellibToolStripMenuItem
            // 
            this.midellibToolStripMenuItem.Name = "midellibToolStripMenuItem";
            resources.ApplyResources(this.midellibToolStripMenuItem, "midellibToolStripMenuItem");
            this.midellibToolStripMenuItem.Tag = "libdel";
            this.midellibToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // migenSwaggerToolStripMenuItem
            // 
            this.migenSwaggerToolStripMenuItem.Name = "migenSwaggerToolStripMenuItem";
            resources.ApplyResources(this.migenSwaggerToolStripMenuItem, "migenSwaggerToolStripMenuItem");
            this.migenSwaggerToolStripMenuItem.Tag = "swaggergen";
            this.migenSwaggerToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpGate);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tpGate
            // 
            this.tpGate.Controls.Add(this.tvGate);
            resources.ApplyResources(this.tpGate, "tpGate");
            this.tpGate.Name = "tpGate";
            this.tpGate.UseVisualStyleBackColor = true;
            // 
            // tvGate
            // 
            this.tvGate.ContextMenuStrip = this.cmGate;
            resources.ApplyResources(this.tvGate, "tvGate");
            this.tvGate.ImageList = this.imgProject;
            this.tvGate.Name = "tvGate";
            this.tvGate.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvGate_ItemDrag);
            this.tvGate.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvGate_NodeMouseClick);
            // 
            // imgProject
            // 
            this.imgProject.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgProject.ImageStream")));
            this.imgProject.TransparentColor = System.Drawing.Color.Transparent;
            this.imgProject.Images.SetKeyName(0, "mnnone");
            this.imgProject.Images.SetKeyName(1, "mnflnone");
            this.imgProject.Images.SetKeyName(2, "mnfllib");
            this.imgProject.Images.SetKeyName(3, "mnflservice");
            this.imgProject.Images.SetKeyName(4, "mnflres");
            this.imgProject.Images.SetKeyName(5, "mngate");
            this.imgProject.Images.SetKeyName(6, "mnservice");
            this.imgProject.Images.SetKeyName(7, "mnflow");
            this.imgProject.Images.SetKeyName(8, "mnendpoint");
            this.imgProject.Images.SetKeyName(9, "mnsetting");
            this.imgProject.Images.SetKeyName(10, "mncron");
            // 
            // cmWorkers
            // 
            this.cmWorkers.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmWorkers.Name = "cmWorkers";
            resources.ApplyResources(this.cmWorkers, "cmWorkers");
            this.cmWorkers.Opening += new System.ComponentModel.CancelEventHandler(this.cmWorkers_Opening);
            // 
            // ucProject
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "ucProject";
            this.cmGate.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpGate.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ContextMenuStrip cmGate;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpGate;
        private System.Windows.Forms.TreeView tvGate;
        private System.Windows.Forms.ContextMenuStrip cmWorkers;
        private System.Windows.Forms.ImageList imgProject;
        private System.Windows.Forms.ToolStripMenuItem miGateAdd;
        private System.Windows.Forms.ToolStripMenuItem miAddEndpointToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miaddServiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miaddLibraryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miimportLibraryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miaddResourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miaddSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem midelFlowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem midelGateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem midelServiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem midelResourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miAddflowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem midellibToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miEditItem;
        private System.Windows.Forms.ToolStripMenuItem migenSwaggerToolStripMenuItem;
    }
}
