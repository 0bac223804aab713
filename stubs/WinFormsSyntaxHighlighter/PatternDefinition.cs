// Stand-in for the WinFormsSyntaxHighlighter library: only the members this project calls.
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace WinFormsSyntaxHighlighter
{
    public class PatternDefinition
    {
        public Regex Regex { get; }

        public PatternDefinition(Regex regex) { Regex = regex; }

        public PatternDefinition(string regex) : this(new Regex(regex, RegexOptions.Multiline)) { }

        // Whole-word keywords: a keyword is not matched inside a longer word.
        public PatternDefinition(string[] keywords) : this(keywords, RegexOptions.None) { }

        protected PatternDefinition(string[] keywords, RegexOptions options)
            : this(new Regex(@"(?<!\w)(?:" + string.Join("|", keywords.Where(k => k.Length > 0)
                .OrderByDescending(k => k.Length).Select(Regex.Escape).DefaultIfEmpty("(?!)")) + @")(?!\w)", options)) { }
    }

    public class CaseInsensitivePatternDefinition : PatternDefinition
    {
        public CaseInsensitivePatternDefinition(string[] keywords) : base(keywords, RegexOptions.IgnoreCase) { }
    }

    public class SyntaxStyle
    {
        public Color Color { get; }
        public FontStyle FontStyle { get; }

        public SyntaxStyle(Color color, bool bold = false, bool italic = false)
        {
            Color = color;
            FontStyle = (bold ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0);
        }
    }
}
