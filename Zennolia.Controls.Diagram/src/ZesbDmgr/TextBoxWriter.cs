/*
 * Adapts TextWriter output into ConsoleWrite delegate calls, each Write overload passing its text
 * on as one string.
 */
using System.IO;
using System.Text;

namespace ZesbDmgr
{
    public delegate void ConsoleWrite(string text);
}

namespace ZesbDmgr.Common
{
    /// <summary>A TextWriter that hands everything written to the delegate.</summary>
    public class TextBoxWriter : TextWriter
    {
        readonly ConsoleWrite write;

        public TextBoxWriter(ConsoleWrite write)
        {
            this.write = write;
        }

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value) => write(value.ToString());

        /// <summary>
        /// Null becomes an empty string, so the delegate never receives null from this overload.
        /// </summary>
        public override void Write(string value) => write(value ?? "");

        public override void Write(char[] buffer, int index, int count) => write(new string(buffer, index, count));
    }
}
