using System;
using System.Windows.Forms;
using Weiz.EventBus.Events;
using Zingy.app;
using Zingy.helpers;

namespace Zennolia.Controls.Diagram
{
    /// <summary>An editor control of a project file.</summary>
    public interface IDiagrammBase
    {
        void SaveToFile(string path);
        void LoadFromFile(string path);
        void ConfigureStyle();
        void InitToolPanel(object list);
        string uid { get; set; }
        flowWrapper FlowWrapper { get; }
        mnFileStruct fileStruct { get; set; }
    }

    public delegate void SelectionElement(TreeNode node);
    public delegate void itemClick(object sender, EventArgs e, TreeNode node);
    public delegate void ItemTake(ListViewItem item);

    /// <summary>Asks the host, over the event bus, to open the flow FlowId.</summary>
    public class OpenFlowEvent : IEvent
    {
        public string FlowId { get; set; }
    }
}
