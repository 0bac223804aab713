/*
 * Form that hosts one property-list editor, which the caller seeds with a property and a field
 * value through InitPropertyListEditor.
 */
using System;
using System.Windows.Forms;
using Zingy.helpers;

namespace Zennolia.Controls.Diagram.Property
{
    public partial class mnFieldListForm : Form
    {
        public mnFieldListForm()
        {
            InitializeComponent();
        }
        public void InitPropertyListEditor(ToolElementProperty prop, Zingy.helpers.mnField value)
        {
            ucPLE.Init(prop, value);
        }

        /// <summary>
        /// WinForms raises Shown only on first display, so the editor refreshes its properties
        /// once, when the form first appears.
        /// </summary>
        private void mnFieldListForm_Shown(object sender, EventArgs e)
        {
            ucPLE.RefreshProperties();
        }
    }
}
