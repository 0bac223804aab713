/*
 * Shows a group of tools as large icons and reports the chosen tool when the user double-clicks
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zingy.app;
using Zingy.helpers;

namespace Zennolia.Controls.Diagram
{
  public partial class ucToolBox : UserControl
  {
    public ItemTake OnDoubleClickItem;

    public ucToolBox()
    {
      InitializeComponent();
    }

    private void lvComponents_Click(object sender, EventArgs e)
    {

    }

    private void lvComponents_DoubleClick(object sender, EventArgs e)
    {
      // MultiSelect is off, so index 0 is the only selected item; a double-click with nothing
      // selected is ignored.
      if (OnDoubleClickItem != null)
      {
        if (lvComponents.SelectedItems.Count > 0)
        {
          OnDoubleClickItem(lvComponents.SelectedItems[0]);
        }
      }
    }
    /// <summary>
    /// Loads every image file into the image list first, keyed by tool name, so each item's
    /// ImageKey resolves when it is added; each item carries its ToolElement in Tag. Nothing is
    /// cleared, so a second call appends to the list.
    /// </summary>
    public void LoadToolList(ToolGroup o)
    {
      this.lvComponents.BeginUpdate();
      foreach (ToolElement element in o.ToolElement)
      {
        imgListLarge.Images.Add(element.name, Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(element.image))));
      }

      foreach (ToolElement element in o.ToolElement)
      {
        ListViewItem listItem = new ListViewItem(element.name);
        listItem.ImageKey = element.name;
        listItem.Tag = element;
        lvComponents.Items.Add(listItem);
      }

      this.lvComponents.EndUpdate();
    }

    public string caption { get; set; }
    public string group { get; set; }
  }
}
