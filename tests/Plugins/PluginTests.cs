/*
 * Tests plugin discovery, loading, lookup by type name and package install. Each test runs inside
 * its own temp folder, which the constructor makes current and Dispose restores and deletes. The
 * install test builds its packages with Zip, which writes one ToolGroup XML and one icon per
 * package.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using RenviVik.Plugins.Install;
using Zennolia.Plugins.Core;
using Xunit;

namespace tests.Plugins
{
    public class PluginTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "plugtest" + Guid.NewGuid().ToString("N"));
        readonly string oldDir = Directory.GetCurrentDirectory();
        const string ns = "http://tempuri.org/objectsBrarorio.xsd";

        public PluginTests()
        {
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(oldDir);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PluginFolderIsFoundLoadedAndSearchedByTypeName()
        {
            string lib = typeof(ormhelper.OrmHelperClass).Assembly.Location;
            Directory.CreateDirectory(Path.Combine(dir, "Plugins", "ormhelper"));
            Directory.CreateDirectory(Path.Combine(dir, "Plugins", "empty"));
            File.Copy(lib, Path.Combine(dir, "Plugins", "ormhelper", "ormhelper.dll"));
            // The "ormhelper" subfolder holds a dll named after itself and is found; the "empty"
            // subfolder yields nothing.
            var found = ZingyPluginsCore.GetPlugins(Path.Combine(dir, "Plugins"));
            Assert.Equal(new[] { Path.Combine(dir, "Plugins", "ormhelper") + "/ormhelper.dll" }, found);
            // A folder that does not exist gives an empty result.
            Assert.Empty(ZingyPluginsCore.GetPlugins(Path.Combine(dir, "missing")));

            ZingyPluginsCore.LoadPlugins(found);
            Assert.Equal(typeof(ormhelper.OrmHelperClass), ZingyPluginsCore.GetType("OrmHelperClass"));
            Assert.Null(ZingyPluginsCore.GetType("NoSuchType"));
            // Two types of one short name in one add-on: the first is found.
            ZingyPluginsCore.LoadPlugins(new System.Collections.Generic.List<string> { typeof(PluginTests).Assembly.Location });
            Assert.Equal("SameName", ZingyPluginsCore.GetType("SameName").Name);
            // Loading an empty list replaces what was loaded earlier, so OrmHelperClass can no
            // longer be found.
            ZingyPluginsCore.LoadPlugins(new System.Collections.Generic.List<string>());
            Assert.Null(ZingyPluginsCore.GetType("OrmHelperClass"));
        }

        static string Zip(string root, string name, string groupName)
        {
            string src = Path.Combine(root, "src_" + groupName);
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, name + ".xml"),
                "<ToolGroup name=\"" + groupName + "\" type=\"" + name + "\" xmlns=\"" + ns + "\"><ToolElement name=\"" + groupName + "el\" type=\"X\" /></ToolGroup>");
            File.WriteAllBytes(Path.Combine(src, name + ".png"), new byte[] { 1, 2, 3 });
            string zip = Path.Combine(root, name + ".zip");
            // CreateFromDirectory throws if the zip already exists, so the package from an earlier
            // call under the same name is deleted first.
            if (File.Exists(zip)) File.Delete(zip);
            ZipFile.CreateFromDirectory(src, zip);
            return zip;
        }

        [Fact]
        public void InstallUnpacksCopiesIconsAndAddsOrReplacesItsToolGroup()
        {
            Directory.CreateDirectory("images");
            Directory.CreateDirectory("tool");
            File.WriteAllText("tool/tool.xml", "<ToolList xmlns=\"" + ns + "\"><ToolGroup name=\"Base\" type=\"base\" /></ToolList>");

            // The package is unpacked under Plugins/<name>, and its icon is copied into images/.
            Assert.Equal("myplug", new PluginInstall(Zip(dir, "myplug", "First")).Install(Path.Combine(dir, "Plugins")));
            Assert.True(File.Exists(Path.Combine(dir, "Plugins", "myplug", "myplug.xml")));
            Assert.True(File.Exists(Path.Combine(dir, "images", "myplug.png")));
            new PluginInstall(Zip(dir, "myplug", "Second")).Install(Path.Combine(dir, "Plugins"));

            var doc = new XmlDocument();
            doc.Load("tool/tool.xml");
            var m = new XmlNamespaceManager(doc.NameTable);
            m.AddNamespace("ns", ns);
            var groups = doc.SelectNodes("/ns:ToolList/ns:ToolGroup", m);
            // The second package shares its type with the first but has a different group name.
            // The test expects its group to replace the first one rather than be added, giving
            // Base plus one group. The test also expects the replaced group to keep the name
            // "First" while its element comes from the second package.
            Assert.Equal(2, groups.Count);
            Assert.Equal("First", groups[1].Attributes["name"].Value);
            Assert.Equal("Secondel", groups[1].SelectSingleNode("ns:ToolElement", m).Attributes["name"].Value);
        }
    }
}
namespace tests.Plugins.One { public class SameName { } }
namespace tests.Plugins.Two { public class SameName { } }
