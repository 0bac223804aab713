namespace Zennolia.Controls.Diagram
{
    partial class ucToolPanel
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
            this.accTool = new Opulos.Core.UI.Accordion();
            this.SuspendLayout();
            // 
            // accTool
            // 
            this.accTool.AddResizeBars = true;
            this.accTool.AllowMouseResize = true;
            this.accTool.AnimateCloseEffect = Opulos.Core.UI.AnimateWindowFlags.None;
            this.accTool.AnimateOpenEffect = Opulos.Core.UI.AnimateWindowFlags.None;
            this.accTool.AutoFixDockStyle = true;
            this.accTool.AutoScroll = true;
            this.accTool.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.accTool.CheckBoxFactory = null;
            this.accTool.CheckBoxMargin = new System.Windows.Forms.Padding(0);
            this.accTool.ContentBackColor = null;
            this.accTool.ContentMargin = null;
            this.accTool.ContentPadding = new System.Windows.Forms.Padding(5);
            this.accTool.ControlBackColor = null;
            this.accTool.ControlMinimumHeightIsItsPreferredHeight = true;
            this.accTool.ControlMinimumWidthIsItsPreferredWidth = true;
            this.accTool.Dock = System.Windows.Forms.DockStyle.Fill;
            this.accTool.DownArrow = null;
            this.accTool.FillHeight = true;
            this.accTool.FillLastOpened = false;
            this.accTool.FillModeGrowOnly = false;
            this.accTool.FillResetOnCollapse = false;
            this.accTool.FillWidth = true;
            this.accTool.GrabCursor = System.Windows.Forms.Cursors.SizeNS;
            this.accTool.GrabRequiresPositiveFillWeight = true;
            this.accTool.GrabWidth = 6;
            this.accTool.GrowAndShrink = true;
            this.accTool.Insets = new System.Windows.Forms.Padding(0);
            this.accTool.Location = new System.Drawing.Point(0, 0);
            this.accTool.Name = "accTool";
            this.accTool.OpenOnAdd = false;
            this.accTool.OpenOneOnly = false;
            this.accTool.ResizeBarFactory = null;
            this.accTool.ResizeBarsAlign = 0.5D;
            this.accTool.ResizeBarsArrowKeyDelta = 10;
            this.accTool.ResizeBarsFadeInMillis = 800;
            this.accTool.ResizeBarsFadeOutMillis = 800;
            this.accTool.ResizeBarsFadeProximity = 24;
            this.accTool.ResizeBarsFill = 1D;
            this.accTool.ResizeBarsKeepFocusAfterMouseDrag = false;
            this.accTool.ResizeBarsKeepFocusIfControlOutOfView = true;
            this.accTool.ResizeBarsKeepFocusOnClick = true;
            this.accTool.ResizeBarsMargin = null;
            this.accTool.ResizeBarsMinimumLength = 50;
            this.accTool.ResizeBarsStayInViewOnArrowKey = true;
            this.accTool.ResizeBarsStayInViewOnMouseDrag = true;
            this.accTool.ResizeBarsStayVisibleIfFocused = true;
            this.accTool.ResizeBarsTabStop = true;
            this.accTool.ShowPartiallyVisibleResizeBars = false;
            this.accTool.ShowToolMenu = true;
            this.accTool.ShowToolMenuOnHoverWhenClosed = false;
            this.accTool.ShowToolMenuOnRightClick = true;
            this.accTool.ShowToolMenuRequiresPositiveFillWeight = false;
            this.accTool.Size = new System.Drawing.Size(204, 535);
            this.accTool.TabIndex = 0;
            this.accTool.UpArrow = null;
            // 
            // ucToolPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.accTool);
            this.Name = "ucToolPanel";
            this.Size = new System.Drawing.Size(204, 535);
            this.ResumeLayout(false);
        }

        private Opulos.Core.UI.Accordion accTool;
    }
}
