/*
 * Shows the local and output data of a debugger stop in two text boxes, and keeps a list of watch
 * paths evaluated against the local text as JSON. BreakPointSet receives each DebuggerEvent,
 * writes both boxes, then recomputes every watch row through RefreshWatch, which reparses the
 * local box. The add button evaluates a new watch at once against the same text. Copy and view
 * buttons and the list's context menu send either box text, or a row's value column, to the
 * clipboard or to a modal text viewer.
 */
namespace Zennolia.Controls.Diagram.Property
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Zennolia.Debug;
    using Zennolia.Properties;

    public partial class ucBreakpoint : UserControl
    {
        #region Компонентов Windows Form Designer

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        public ucBreakpoint ()
        {
            this.InitializeComponent();
        }

        private void listView1_SelectedIndexChanged (object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Serializes all tokens that the JSONPath matches as one indented array, so a path
        /// matching nothing gives []. Any error, such as a malformed path, becomes the exception
        /// text, which then shows in the value column.
        /// </summary>
        private string Getdata (Newtonsoft.Json.Linq.JObject o, string jpath)
        {
            var result = string.Empty;
            try
            {
                result = Newtonsoft.Json.JsonConvert.SerializeObject(o.SelectTokens(jpath), Newtonsoft.Json.Formatting.Indented);
            }
            catch (Exception ex)
            {
                result = ex.ToString();
            }
            return result;
        }

        public void BreakPointSet (DebuggerEvent e)
        {
            tbLocal.Text = e.Local.ToString();
            tbOutput.Text = e.Output.ToString();

            // Rows are recomputed only when some exist, because RefreshWatch parses tbLocal.
            // BeginUpdate and EndUpdate batch the redraw of the rows.
            this.lvWatch.BeginUpdate();
            if (lvWatch.Items.Count > 0)
                RefreshWatch();
            this.lvWatch.EndUpdate();
        }

        private void btnWathAdd_Click (object sender, EventArgs e)
        {
            // Before any breakpoint tbLocal is empty: the watch matches nothing until the next
            // stop refreshes it. Watches read the box text, not the event.
            var jobject = tbLocal.Text == "" ? new Newtonsoft.Json.Linq.JObject() : Newtonsoft.Json.Linq.JObject.Parse(tbLocal.Text);

            // The row text is the path itself. Its second subitem holds the result, which
            // RefreshWatch and the menu handlers read as SubItems[1].
            var item = lvWatch.Items.Add(tbWatch.Text);
            item.SubItems.Add(Getdata(jobject, item.Text));
        }

        private void btnCopyLocal_Click (object sender, EventArgs e)
        {
            Clipboard.SetText(tbLocal.Text);
        }

        private void btnCopyOutput_Click (object sender, EventArgs e)
        {
            Clipboard.SetText(tbOutput.Text);
        }

        private void btnViewLocal_Click (object sender, EventArgs e)
        {
            TextEditFormShow(tbLocal.Text);
        }

        private void TextEditFormShow (string s)
        {
            var f = new Zennolia.Controls.Diagram.Property.TextEditForm
            {
                TextData = s
            };
            f.ToolPanelVisible = false;
            if (f.ShowDialog() == DialogResult.OK)
            {
            }
            f.Dispose();
        }

        private void btnViewOutput_Click (object sender, EventArgs e)
        {
            TextEditFormShow(tbOutput.Text);
        }

        private void toolStripMenuItem1_Click (object sender, EventArgs e)
        {
            // Acts on the first selected row only and does nothing when no row is selected.
            if (lvWatch.CanSelect && lvWatch.SelectedItems.Count > 0)
                TextEditFormShow(lvWatch.SelectedItems[0].SubItems[1].Text);
        }

        private void скопироватьToolStripMenuItem_Click (object sender, EventArgs e)
        {
            if (lvWatch.CanSelect && lvWatch.SelectedItems.Count > 0)
                Clipboard.SetText(lvWatch.SelectedItems[0].SubItems[1].Text);
        }

        private void RefreshWatch ()
        {
            var jobject = Newtonsoft.Json.Linq.JObject.Parse(tbLocal.Text);
            foreach (ListViewItem item in lvWatch.Items)
            {
                item.SubItems[1].Text = Getdata(jobject, item.Text);
            }
        }
    }
}
