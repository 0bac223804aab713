/*
 * Reads members and calls methods on any object by name through reflection, private ones included.
 * It also makes a throwaway copy of the program's data folders the current folder for one test.
 * Both lookups start at the runtime type and walk up through its base types. A WorkFolder must be
 * disposed to put the previous current folder back.
 */
using System;
using System.IO;
using System.Reflection;

namespace tests.Diagram
{
    // Drives the controls as a host does: their private menu and mouse handlers are reached by name.
    static class Ui
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string name)
        {
            // The walk up BaseType is needed because a private member declared on a base class is
            // not found by a lookup on the derived type. At each level a field is tried before a
            // property of the same name.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All);
                if (f != null) return (T)f.GetValue(o);
                var p = t.GetProperty(name, All);
                if (p != null) return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                // GetMethod by name alone throws AmbiguousMatchException if one level declares
                // overloads of that name.
                var m = t.GetMethod(name, All);
                if (m != null) return m.Invoke(o, args);
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }
    }

    // A working folder with the tool/ and images/ that ship beside the program, made current for one test.
    sealed class WorkFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ui" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the folder that was
        /// current before the switch.
        /// </summary>
        readonly string old = Directory.GetCurrentDirectory();

        public WorkFolder()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var f in Directory.GetFiles(bin, "*", SearchOption.AllDirectories))
            {
                // Example: with BaseDirectory ".../bin/", the file ".../bin/tool/tool.xml" gives
                // rel "tool/tool.xml". TrimStart drops the leading '/' when BaseDirectory has no
                // trailing one. Besides tool/ and images/, sample/ is copied too.
                string rel = f.Substring(bin.Length).TrimStart('/');
                if (!rel.StartsWith("tool/") && !rel.StartsWith("images/") && !rel.StartsWith("sample/")) continue;
                string to = System.IO.Path.Combine(Path, rel);
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            Directory.SetCurrentDirectory(Path);
        }

        public void Dispose()
        {
            // The old folder is restored before deleting, so the process is not left inside a
            // removed directory. An IOException leaves the folder behind in the temp path.
            Directory.SetCurrentDirectory(old);
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
