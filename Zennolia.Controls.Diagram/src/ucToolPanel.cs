/*
 * User control that builds an accordion from a tool list, adding one tool-box pane per tool group
 * and giving each pane the panel's double-click handler.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zingy.helpers;

namespace Zennolia.Controls.Diagram
{
    public partial class ucToolPanel : UserControl
    {
        public ItemTake OnDoubleClickItem;

        public ucToolPanel()
        {
            InitializeComponent();
        }

        public void LoadToolList(ToolList toolList)
        {
            int i = 1;
            foreach (ToolGroup _toolGp in toolList.ToolGroup)
            {
                ucToolBox ucTool = new ucToolBox();
                ucTool.Dock = System.Windows.Forms.DockStyle.Fill;
                ucTool.Tag = _toolGp;
                // Delegates are copied by value here, so OnDoubleClickItem must be assigned before
                // LoadToolList runs; changing it later does not reach panes already built.
                ucTool.OnDoubleClickItem = OnDoubleClickItem;
                ucTool.LoadToolList(_toolGp);

                accTool.Add(ucTool, _toolGp.name, String.Format("Tooltip {0}", _toolGp.name), i, false);
            }
        }

    }
}
