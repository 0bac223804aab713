// Stand-in for the Opulos.Core.UI library (Accordion): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Opulos.Core.UI
{
    public enum AnimateWindowFlags { None = 0 }

    // A vertical stack of sections, each a header button that opens and closes its control.
    // Open sections share the height left under the headers by their fill weight.
    public class Accordion : Panel
    {
        class Section { public Button Header; public Control Content; public int FillWeight; }

        readonly List<Section> sections = new List<Section>();
        readonly ToolTip toolTip = new ToolTip();

        /// <summary>
        /// Of these settings, only FillHeight, Insets, ContentPadding, OpenOnAdd and OpenOneOnly
        /// are read in this stub; the rest are only stored, so no resize bars, animations or tool
        /// menu appear, unlike the library.
        /// </summary>
        public bool AddResizeBars { get; set; }
        public bool AllowMouseResize { get; set; }
        public AnimateWindowFlags AnimateCloseEffect { get; set; }
        public AnimateWindowFlags AnimateOpenEffect { get; set; }
        public bool AutoFixDockStyle { get; set; }
        public object CheckBoxFactory { get; set; }
        public Padding CheckBoxMargin { get; set; }
        public Color? ContentBackColor { get; set; }
        public Padding? ContentMargin { get; set; }
        public Padding ContentPadding { get; set; }
        public Color? ControlBackColor { get; set; }
        public bool ControlMinimumHeightIsItsPreferredHeight { get; set; }
        public bool ControlMinimumWidthIsItsPreferredWidth { get; set; }
        public object DownArrow { get; set; }
        public object UpArrow { get; set; }
        public bool FillHeight { get; set; } = true;
        public bool FillLastOpened { get; set; }
        public bool FillModeGrowOnly { get; set; }
        public bool FillResetOnCollapse { get; set; }
        public bool FillWidth { get; set; } = true;
        public Cursor GrabCursor { get; set; }
        public bool GrabRequiresPositiveFillWeight { get; set; }
        public int GrabWidth { get; set; }
        public bool GrowAndShrink { get; set; }
        public Padding Insets { get; set; }
        public bool OpenOnAdd { get; set; }
        public bool OpenOneOnly { get; set; }
        public object ResizeBarFactory { get; set; }
        public double ResizeBarsAlign { get; set; }
        public int ResizeBarsArrowKeyDelta { get; set; }
        public int ResizeBarsFadeInMillis { get; set; }
        public int ResizeBarsFadeOutMillis { get; set; }
        public int ResizeBarsFadeProximity { get; set; }
        public double ResizeBarsFill { get; set; }
        public bool ResizeBarsKeepFocusAfterMouseDrag { get; set; }
        public bool ResizeBarsKeepFocusIfControlOutOfView { get; set; }
        public bool ResizeBarsKeepFocusOnClick { get; set; }
        public Padding? ResizeBarsMargin { get; set; }
        public int ResizeBarsMinimumLength { get; set; }
        public bool ResizeBarsStayInViewOnArrowKey { get; set; }
        public bool ResizeBarsStayInViewOnMouseDrag { get; set; }
        public bool ResizeBarsStayVisibleIfFocused { get; set; }
        public bool ResizeBarsTabStop { get; set; }
        public bool ShowPartiallyVisibleResizeBars { get; set; }
        public bool ShowToolMenu { get; set; }
        public bool ShowToolMenuOnHoverWhenClosed { get; set; }
        public bool ShowToolMenuOnRightClick { get; set; }
        public bool ShowToolMenuRequiresPositiveFillWeight { get; set; }

        public void Add(Control control, string text, string toolTip, int fillWeight, bool open)
        {
            var s = new Section { Content = control, FillWeight = fillWeight };
            // Headers here are flat buttons, while the library's headers are check boxes made by
            // CheckBoxFactory.
            s.Header = new Button { Text = text, TextAlign = ContentAlignment.MiddleLeft, FlatStyle = FlatStyle.Flat, Height = 24 };
            s.Header.Click += (o, e) => SetOpen(s, !s.Content.Visible);
            this.toolTip.SetToolTip(s.Header, toolTip);
            control.Visible = false;
            control.Dock = DockStyle.None;
            sections.Add(s);
            Controls.Add(s.Header);
            Controls.Add(control);
            SetOpen(s, open || OpenOnAdd);
        }

        void SetOpen(Section s, bool open)
        {
            if (open && OpenOneOnly)
                foreach (var o in sections) o.Content.Visible = false;
            s.Content.Visible = open;
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int width = ClientSize.Width - Insets.Horizontal, y = Insets.Top - VerticalScroll.Value;
            int free = ClientSize.Height - Insets.Vertical, weights = 0;
            foreach (var s in sections)
            {
                free -= s.Header.Height;
                if (s.Content.Visible) { free -= ContentPadding.Vertical; weights += Math.Max(1, s.FillWeight); }
            }
            foreach (var s in sections)
            {
                s.Header.SetBounds(Insets.Left, y, width, s.Header.Height);
                y += s.Header.Height;
                if (!s.Content.Visible) continue;
                int h = FillHeight && free > 0 ? free * Math.Max(1, s.FillWeight) / weights : 0;
                h = Math.Max(h, Math.Max(s.Content.MinimumSize.Height, 60));
                s.Content.SetBounds(Insets.Left + ContentPadding.Left, y + ContentPadding.Top, width - ContentPadding.Horizontal, h);
                y += h + ContentPadding.Vertical;
            }
            base.OnLayout(e);
        }
    }
}
