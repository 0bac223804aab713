/*
 * Provides a rich-text editor whose content is coloured by a syntax highlighter, which the
 * constructor sets up once from regex and keyword patterns. TextData reads and replaces the text,
 * re-highlighting on every set. The toolbar's Save button sets the parent form's DialogResult to
 * OK, and Clear empties the text.
 */
using AutocompleteMenuNS;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WinFormsSyntaxHighlighter;

namespace Zennolia.Controls.Diagram.Property
{
    public partial class ucT4Template : UserControl
    {
        SyntaxHighlighter syntaxHighlighter = null;
        public ucT4Template()
        {
            InitializeComponent();
            // The highlighter is bound to rtbText. Block comments match lazily across line breaks,
            // while // and # comments run to the end of the line because of Multiline.
            syntaxHighlighter = new SyntaxHighlighter(rtbText);
            syntaxHighlighter.AddPattern(new PatternDefinition(new Regex(@"/\*(.|[\r\n])*?\*/", RegexOptions.Multiline | RegexOptions.Compiled)),   new SyntaxStyle(System.Drawing.Color.DarkSeaGreen, false, true));
            syntaxHighlighter.AddPattern(new PatternDefinition(new Regex(@"//.*?$", RegexOptions.Multiline | RegexOptions.Compiled)),           new SyntaxStyle(System.Drawing.Color.Green, false, true));
            syntaxHighlighter.AddPattern(new PatternDefinition(new Regex(@"#.*?$", RegexOptions.Multiline | RegexOptions.Compiled)),            new SyntaxStyle(System.Drawing.Color.Green, false, true));
            syntaxHighlighter.AddPattern(new PatternDefinition(@"\d+\.\d+|\d+"),                                                               new SyntaxStyle(System.Drawing.Color.Purple));
            // Each keyword group comes from a named comma-separated list; the salmon and brown
            // groups match case-sensitively, the blue and navy groups ignore case.
            var keywords = syntaxHighliterKeywords.keywordsByName("salmon").Split(',');
            syntaxHighlighter.AddPattern(new PatternDefinition(keywords), new SyntaxStyle(System.Drawing.Color.Salmon));
            keywords = syntaxHighliterKeywords.keywordsByName("blue").Split(',');
            syntaxHighlighter.AddPattern(new CaseInsensitivePatternDefinition(keywords), new SyntaxStyle(System.Drawing.Color.Blue));
            keywords = syntaxHighliterKeywords.keywordsByName("navy").Split(',');
            syntaxHighlighter.AddPattern(new CaseInsensitivePatternDefinition(keywords), new SyntaxStyle(System.Drawing.Color.Navy, true, false));
            keywords = syntaxHighliterKeywords.keywordsByName("brown").Split(',');
            syntaxHighlighter.AddPattern(new PatternDefinition(keywords), new SyntaxStyle(System.Drawing.Color.Brown));
        }
        private void tsbSave_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal parent form closes it with OK.
            ParentForm.DialogResult = DialogResult.OK;
        }

        private void tsbClear_Click(object sender, EventArgs e)
        {
            rtbText.Text = String.Empty;
        }

        public string TextData
        {
            get 
            {
                return rtbText.Text;
            }
            set 
            {
                // Re-highlighting after the replacement keeps the colours in step with the new
                // text.
                rtbText.Text = value;
                syntaxHighlighter.ReHighlight();
            }
        }
        public bool ToolPanelVisible
        {
            get
            {
                return tsPropList.Visible;
            }
            set
            {
                // Hiding the toolbar removes both Save and Clear from view.
                tsPropList.Visible = value;
            }
        }
    }
}
