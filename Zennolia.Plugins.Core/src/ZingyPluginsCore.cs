/*
 * Finds plugin DLLs on disk, loads them, and looks up types in them by short name. GetPlugins
 * turns a folder into DLL paths, and LoadPlugins fills the shared static plugins list from those
 * paths. GetType searches only that list, so it sees just what the latest LoadPlugins call loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace Zennolia.Plugins.Core {
    public static class ZingyPluginsCore
    {
        /// <summary>
        /// Refilled by each LoadPlugins call, in the order of the paths given.
        /// </summary>
        public static List<System.Reflection.Assembly> plugins = new List<System.Reflection.Assembly>();

        public static List<String> GetPlugins(String path)
        {
            List<String> _plugins = new List<String>();
            if (Directory.Exists(path))
            {
                // A subdirectory counts only if it holds a DLL named after itself: "plugins/Foo"
                // gives "plugins/Foo/Foo.dll". A missing folder yields an empty list.
                var paths = Directory.EnumerateDirectories(path);
                foreach (var p in paths)
                {
                    var pc = p.Substring(path.Length);
                    var dir = Path.GetDirectoryName(pc);
                    if (!String.IsNullOrEmpty(dir)) pc = pc.Replace(dir, "");
                    pc = p + "/" + pc + ".dll";
                    if (File.Exists(pc)) {
                        _plugins.Add(pc);
                    }
                }
            }
            return _plugins;
        }
        
        public static void LoadPlugins(List<String> paths)
        {
            List<System.Reflection.Assembly> _appassemblies = new List<System.Reflection.Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            plugins.Clear();
            foreach (var p in paths) {
                var pluginName = Path.GetFileNameWithoutExtension(p);
                // An assembly already in the app domain with the same simple name is reused
                // instead of being loaded again from the file.
                var sharedAssem = _appassemblies.FirstOrDefault(_a => _a.GetName().Name == pluginName);
                if (sharedAssem == null) plugins.Add(System.Reflection.Assembly.LoadFrom(p));
                else plugins.Add(sharedAssem);
            }
        }

        public static Type GetType(String typename) 
        {
            Type t = null;
            // Assemblies are searched in load order and the first match wins; the result is null
            // when none matches.
            foreach (var _assembly in plugins)
            {
                // Of two types with this short name in one assembly, such as the same name in
                // different namespaces, the first is taken. GetTypes can throw when some types fail
                // to load.
                Type rettype = _assembly.GetTypes().FirstOrDefault(_type => _type.Name == typename);
                if (rettype != null)
                {
                    t = rettype;
                    break;
                }
            }
            return t;
        }
    }
}
