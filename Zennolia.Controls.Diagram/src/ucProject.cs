/*
 * Shows project items in a tree with a context menu whose entries depend on the selected node, and
 * passes every user action on to delegates the owner sets. When the menu opens, each entry is
 * first hidden and disabled, then onItemOpen runs with the selected node, then the entries that
 * fit that node's Tag are shown. Every entry's Click goes to one handler, which passes the clicked
 * entry to onItemClick; the entry's Tag string, such as "gateadd", names the action. A left
 * double-click sends the node to onMgNodeChoice, and only subflow nodes can be dragged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zingy.app;

namespace Zennolia.Controls.Diagram
{
  public partial class ucProject : UserControl
  {
    /// <summary>
    /// Receives the node of a left-button double-click; the designer wires NodeMouseDoubleClick to
    /// tvGate_NodeMouseClick, so single clicks never reach it.
    /// </summary>
    public SelectionElement onMgNodeChoice;

    /// <summary>
    /// Called for each menu entry click, with the entry as sender and the tree's selected node,
    /// which may be null.
    /// </summary>
    public itemClick onItemClick;
    public itemClick onItemOpen;

    public ucProject()
    {
      InitializeComponent();
    }

    private void tvGate_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        onMgNodeChoice?.Invoke(e.Node);
      }
    }

    private void cmGate_Opening(object sender, CancelEventArgs e)
    {
      disableItems();
      onItemOpen?.Invoke(sender, e, this.tvGate.SelectedNode);
      // Runs after the handler and can show more entries but hides none; the only flag it clears
      // is Enabled on the import entry.
      EnableItemMenu();
    }
    private void SaveToolStripMenuItem_Click(object sender, EventArgs e)
    {
      onItemClick?.Invoke(sender, e, this.tvGate.SelectedNode);
    }
    void disableItems()
    {
      // The foreach casts each entry to ToolStripMenuItem, so a separator or any other item type
      // added to cmGate would throw here.
      foreach (ToolStripMenuItem menuItem in cmGate.Items)
      {
        menuItem.Enabled = false;
        menuItem.Visible = false;
      }
    }

    void EnableItemMenu()
    {
      miimportLibraryToolStripMenuItem.Enabled = false;
      TreeNode tn = this.tvGate.SelectedNode;
      if (tn != null)
      {
        // A project node gets only the gate-add entry; the early return skips both file-type
        // switches.
        if (tn.Tag is mnProject)
        {
          miGateAdd.Enabled = true;
          miGateAdd.Visible = true;
          return;
        }
        if (tn.Tag is mnFileStruct)
        {
          mnFileStruct f = (mnFileStruct)tn.Tag;
          // Picks the add, delete and edit entries by file type; for example, a PAGE or API node
          // shows endpoint add, gate delete, edit and swagger.
          switch (f.FileType)
          {
            case mnFileType.PAGE:
            case mnFileType.API:
              miAddEndpointToolStripMenuItem.Enabled = true;
              this.midelGateToolStripMenuItem.Enabled = true;
              miAddEndpointToolStripMenuItem.Visible = true;
              this.midelGateToolStripMenuItem.Visible = true;
              miEditItem.Visible = true;
              this.miEditItem.Enabled = true;
              migenSwaggerToolStripMenuItem.Visible = true;
              this.migenSwaggerToolStripMenuItem.Enabled = true;
              break;
            case mnFileType.LOGIC:
              this.miAddflowToolStripMenuItem.Enabled = true;
              midelFlowToolStripMenuItem.Enabled = true;
              miAddflowToolStripMenuItem.Visible = true;
              midelFlowToolStripMenuItem.Visible = true;
              miEditItem.Visible = true;
              this.miEditItem.Enabled = true;
              break;
            case mnFileType.WORKER:
              miaddServiceToolStripMenuItem.Enabled = true;
              miaddServiceToolStripMenuItem.Visible = true;
              break;
            case mnFileType.FLOW:
            case mnFileType.CRON:
              this.miAddflowToolStripMenuItem.Enabled = true;
              this.midelServiceToolStripMenuItem.Enabled = true;
              miAddflowToolStripMenuItem.Visible = true;
              midelServiceToolStripMenuItem.Visible = true;
              miEditItem.Visible = true;
              this.miEditItem.Enabled = true;
              break;
            case mnFileType.RESOURCE:
              this.miaddResourceToolStripMenuItem.Enabled = true;
              this.miaddSettingsToolStripMenuItem.Enabled = true;
              miaddResourceToolStripMenuItem.Visible = true;
              miaddSettingsToolStripMenuItem.Visible = true;
              break;
            case mnFileType.RESORURCE_FILE:
              this.midelResourceToolStripMenuItem.Enabled = true;
              midelResourceToolStripMenuItem.Visible = true;
              break;
            case mnFileType.SUBFLOW:
              this.midelFlowToolStripMenuItem.Enabled = true;
              midelFlowToolStripMenuItem.Visible = true;
              miEditItem.Visible = true;
              this.miEditItem.Enabled = true;
              break;
            case mnFileType.LIB:
              miaddLibraryToolStripMenuItem.Enabled = true;
              miaddLibraryToolStripMenuItem.Visible = true;
              miEditItem.Visible = true;
              this.miEditItem.Enabled = true;
              break;
            case mnFileType.ORDER:
              miAddflowToolStripMenuItem.Enabled = true;
              midellibToolStripMenuItem.Enabled = true;
              miAddflowToolStripMenuItem.Visible = true;
              midellibToolStripMenuItem.Visible = true;
              miEditItem.Visible = true;
              this.miEditItem.Enabled = true;
              break;
          }
          // Adds Open separately from the first switch: API gets it but PAGE does not, and
          // FLOWGRAPL gets nothing but Open. With no selection, or with a Tag of another type,
          // entries stay as disableItems and the handler left them.
          switch (f.FileType)
          {
            case mnFileType.API:
            case mnFileType.FLOW:
            case mnFileType.LOGIC:
            case mnFileType.CRON:
            case mnFileType.RESORURCE_FILE:
            case mnFileType.SUBFLOW:
            case mnFileType.FLOWGRAPL:
              openToolStripMenuItem.Enabled = true;
              openToolStripMenuItem.Visible = true;
              break;
          }
        }
      }
    }

    public TreeView tvProject
    {
      get { return tvGate; }
    }

    private void tvGate_ItemDrag(object sender, ItemDragEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (e.Item is TreeNode)
        {
          TreeNode tn = (TreeNode)e.Item;
          // Only SUBFLOW file nodes start a drag; the TreeNode itself is the drag data, and Copy
          // is the only effect allowed.
          if (tn.Tag != null && tn.Tag is mnFileStruct)
            if (((mnFileStruct)tn.Tag).FileType == mnFileType.SUBFLOW)
            {
              DoDragDrop(e.Item, DragDropEffects.Copy);
            }
        }
      }
    }

    private void cmWorkers_Opening(object sender, CancelEventArgs e)
    {

    }
  }
}
