/*
 * Form whose client area is filled by one editor control; its text and tool-panel visibility
 * properties pass straight through to that control, so the form keeps no copy of either value.
 */
using System.Windows.Forms;

namespace Zennolia.Controls.Diagram.Property
{
    public partial class TextEditForm : Form
    {
        public TextEditForm()
        {
            InitializeComponent();
        }

        private void ucScriptEdit_Load(object sender, System.EventArgs e)
        {

        }

        public bool ToolPanelVisible
        {
            get { return ucScriptEdit.ToolPanelVisible; }
            set { ucScriptEdit.ToolPanelVisible = value; }
        }

        public string TextData
        {
            get { return ucScriptEdit.TextData; }
            set { ucScriptEdit.TextData = value; }
        }
    }
}
