/*
 * Empty user control with no child controls or behavior.
 */
using System.Windows.Forms;

namespace Zennolia.Controls.Diagram
{
  public partial class ucPropertyGrid : UserControl
  {
    public ucPropertyGrid()
    {
      InitializeComponent();
    }
  }
}
