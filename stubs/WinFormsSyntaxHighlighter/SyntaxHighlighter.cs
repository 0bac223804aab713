// Stand-in for the WinFormsSyntaxHighlighter library: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WinFormsSyntaxHighlighter
{
    // Colours a RichTextBox by its patterns whenever the text changes. Patterns added first win:
    // a match overlapping text an earlier pattern coloured is left alone.
    public class SyntaxHighlighter
    {
        readonly RichTextBox box;
        readonly List<KeyValuePair<PatternDefinition, SyntaxStyle>> patterns = new List<KeyValuePair<PatternDefinition, SyntaxStyle>>();
        bool busy;

        public SyntaxHighlighter(RichTextBox richTextBox)
        {
            box = richTextBox;
            box.TextChanged += (s, e) => ReHighlight();
            // Mono drops the colours set before the box has its window, so they are set again once it is made.
            box.HandleCreated += (s, e) => box.BeginInvoke(new Action(ReHighlight));
        }

        public void AddPattern(PatternDefinition pattern, SyntaxStyle style)
        {
            patterns.Add(new KeyValuePair<PatternDefinition, SyntaxStyle>(pattern, style));
        }

        public void ReHighlight()
        {
            if (busy)
                return;
            busy = true;
            int start = box.SelectionStart, length = box.SelectionLength;
            // Nothing repaints until the message loop runs again, so no redraw is suspended.
            try
            {
                string text = box.Text;
                box.SelectAll();
                box.SelectionColor = box.ForeColor;
                box.SelectionFont = box.Font;
                var taken = new bool[text.Length];
                foreach (var p in patterns)
                {
                    var font = new System.Drawing.Font(box.Font, p.Value.FontStyle);
                    foreach (System.Text.RegularExpressions.Match m in p.Key.Regex.Matches(text))
                    {
                        if (m.Length == 0 || Array.IndexOf(taken, true, m.Index, m.Length) >= 0)
                            continue;
                        for (int i = m.Index; i < m.Index + m.Length; i++)
                            taken[i] = true;
                        box.Select(m.Index, m.Length);
                        box.SelectionColor = p.Value.Color;
                        box.SelectionFont = font;
                    }
                }
                box.Select(start, length);
            }
            finally
            {
                busy = false;
            }
        }
    }
}
