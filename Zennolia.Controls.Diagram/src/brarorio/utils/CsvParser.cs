/*
 * Reads every character from the reader in one pass with a small state machine, building fields
 * and records, then splits off the first record as the header. The tail is a lazy Skip over the
 * already complete list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace brarorio.utils.util
{
    public static class CsvParser
    {
        /// <summary>
        /// The first record and the records after it. A quoted field may hold the separator,
        /// line breaks and doubled quotes; empty lines are skipped.
        /// </summary>
        public static Tuple<IList<string>, IEnumerable<IList<string>>> ParseHeadAndTail(TextReader reader, char separator, char quote)
        {
            var rows = new List<IList<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            // quoted is true between an opening and a closing quote. any marks that the current
            // line has content, so blank lines make no record, while a line holding only "," still
            // yields two empty fields.
            bool quoted = false, any = false;
            int c;
            while ((c = reader.Read()) != -1)
            {
                var ch = (char)c;
                if (quoted)
                {
                    // Inside quotes a doubled quote adds one quote, so "a""b" gives a"b, and a
                    // single quote ends quoting; outside quotes, a quote opens quoting anywhere in
                    // a field.
                    if (ch != quote) field.Append(ch);
                    else if (reader.Peek() == quote) field.Append((char)reader.Read());
                    else quoted = false;
                }
                else if (ch == quote) quoted = any = true;
                else if (ch == separator) { row.Add(field.ToString()); field.Clear(); any = true; }
                else if (ch == '\r' || ch == '\n')
                {
                    // CRLF counts as one line break, so Windows line endings create no blank
                    // records.
                    if (ch == '\r' && reader.Peek() == '\n') reader.Read();
                    if (any) { row.Add(field.ToString()); rows.Add(row); }
                    row = new List<string>(); field.Clear(); any = false;
                }
                else { field.Append(ch); any = true; }
            }
            if (any) { row.Add(field.ToString()); rows.Add(row); }
            // Empty input gives an empty header and an empty tail.
            var head = rows.Count > 0 ? rows[0] : new List<string>();
            return Tuple.Create(head, rows.Skip(1));
        }
    }
}
