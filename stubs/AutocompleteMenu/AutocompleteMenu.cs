// Stand-in for the AutocompleteMenu library: only the members this project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AutocompleteMenuNS
{
    [Serializable]
    public class Colors
    {
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.White;
    }

    // Offers the Items that start with the word typed before the caret in a list under it;
    // Enter, Tab or a double-click puts the chosen item in place of the word, Escape hides it.
    public class AutocompleteMenu : Component
    {
        static readonly Dictionary<Control, AutocompleteMenu> menus = new Dictionary<Control, AutocompleteMenu>();
        readonly ListBox list = new ListBox { Visible = false, IntegralHeight = true, TabStop = false };
        Colors colors = new Colors();
        int wordStart;
        bool busy;

        public Colors Colors { get { return colors; } set { colors = value ?? new Colors(); } }
        public Font Font { get { return list.Font; } set { list.Font = value; } }
        /// <summary>
        /// Stored but never drawn in this stub; the library shows item images from it.
        /// </summary>
        public ImageList ImageList { get; set; }
        public string[] Items { get; set; } = new string[0];
        // The text box the list is shown for.
        public Control TargetControlWrapper { get; set; }

        public AutocompleteMenu()
        {
            list.DoubleClick += (s, e) => Choose();
        }

        // As an extender property: gives the control this menu; null takes its menu away.
        public void SetAutocompleteMenu(Control control, AutocompleteMenu menu)
        {
            if (menus.TryGetValue(control, out var old))
            {
                control.TextChanged -= old.OnTextChanged;
                control.KeyDown -= old.OnKeyDown;
                control.Leave -= old.OnLeave;
                menus.Remove(control);
            }
            if (menu == null)
                return;
            menus[control] = menu;
            control.TextChanged += menu.OnTextChanged;
            control.KeyDown += menu.OnKeyDown;
            control.Leave += menu.OnLeave;
        }

        void OnTextChanged(object sender, EventArgs e)
        {
            var box = sender as TextBoxBase;
            if (busy || box == null || box.SelectionLength > 0)
                return;
            string text = box.Text;
            int caret = Math.Min(box.SelectionStart, text.Length);
            wordStart = caret;
            while (wordStart > 0 && (char.IsLetterOrDigit(text[wordStart - 1]) || text[wordStart - 1] == '_'))
                wordStart--;
            string word = text.Substring(wordStart, caret - wordStart);
            // The list shows from the first typed character and at once, while the library waits
            // for a minimum fragment length and an appear interval.
            var found = word.Length == 0 ? new string[0]
                : Items.Where(i => i.StartsWith(word, StringComparison.OrdinalIgnoreCase) && i != word).ToArray();
            var form = box.FindForm();
            if (found.Length == 0 || form == null)
            {
                list.Visible = false;
                return;
            }
            TargetControlWrapper = box;
            if (list.Parent != form)
                form.Controls.Add(list);
            list.ForeColor = colors.ForeColor;
            list.BackColor = colors.BackColor;
            list.Items.Clear();
            list.Items.AddRange(found);
            list.SelectedIndex = 0;
            list.Height = list.ItemHeight * Math.Min(found.Length, 8) + 4;
            list.Width = Math.Max(120, found.Max(f => TextRenderer.MeasureText(f, list.Font).Width) + 24);
            var p = box.GetPositionFromCharIndex(wordStart);
            list.Location = form.PointToClient(box.PointToScreen(new Point(p.X, p.Y + box.Font.Height + 2)));
            list.Visible = true;
            list.BringToFront();
        }

        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (!list.Visible)
                return;
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    list.SelectedIndex = Math.Max(0, Math.Min(list.Items.Count - 1, list.SelectedIndex + (e.KeyCode == Keys.Up ? -1 : 1)));
                    break;
                case Keys.Enter:
                case Keys.Tab:
                    Choose();
                    break;
                case Keys.Escape:
                    list.Visible = false;
                    break;
                default:
                    return;
            }
            e.Handled = e.SuppressKeyPress = true;
        }

        void OnLeave(object sender, EventArgs e)
        {
            if (!list.Focused)
                list.Visible = false;
        }

        void Choose()
        {
            var box = TargetControlWrapper as TextBoxBase;
            list.Visible = false;
            if (box == null || list.SelectedItem == null)
                return;
            busy = true;
            box.Select(wordStart, box.SelectionStart - wordStart);
            box.SelectedText = (string)list.SelectedItem;
            busy = false;
            box.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                list.Dispose();
            base.Dispose(disposing);
        }
    }
}
