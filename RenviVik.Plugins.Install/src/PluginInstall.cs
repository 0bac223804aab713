/*
 * Installs a plugin from a zip archive into a folder under installDir named after the archive's
 * file name without its extension, replacing any earlier folder of that name. It then copies the
 * plugin's top-level PNG files into ./images and merges the plugin's XML descriptor into
 * ./tool/tool.xml. Install runs these steps in order, and both helpers need the extraction to be
 * done first. The ./images and ./tool paths resolve against the process working directory.
 */
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace RenviVik.Plugins.Install
{
    public class PluginInstall
    {
        private string path = string.Empty;
        public PluginInstall(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// 安装插件
        /// </summary>
        /// <param name="installDir"></param>
        /// <returns>插件名字</returns>
        public string Install(string installDir)
        {
            string pluginName = System.IO.Path.GetFileNameWithoutExtension(this.path);
            // The old folder is deleted first because ExtractToDirectory throws if a file it would
            // write already exists; reinstalling Foo.zip replaces installDir/Foo as a whole.
            if (Directory.Exists(installDir + "/" + pluginName))
            {
                Directory.Delete(installDir + "/" + pluginName, true);
            }
            System.IO.Compression.ZipFile.ExtractToDirectory(this.path, installDir + "/" + pluginName);
            CopyImg(installDir + "/" + pluginName);
            AddLib2Tool(installDir + "/" + pluginName, pluginName);
            return pluginName;
        }
        /// <summary>
        /// 复制工具栏图片到图片文件夹
        /// </summary>
        /// <param name="pluginPath">插件文件夹</param>
        private void CopyImg(string pluginPath)
        {
            // Only the top folder is searched, so PNG files in subfolders are not copied;
            // overwrite is true so a reinstall replaces images of the same name.
            string[] files = Directory.GetFiles(pluginPath, "*.png");
            foreach (string s in files)
            {
                string fileName = Path.GetFileName(s);
                File.Copy(s, "./images/" + fileName, true);
            }
        }
        /// <summary>
        /// 添加插件的地址到工具
        /// </summary>
        /// <param name="pluginPath"></param>
        /// <param name="pluginName"></param>
        private void AddLib2Tool(string pluginPath, string pluginName)
        {
            XmlDocument libXml = new XmlDocument();
            libXml.XmlResolver = null;
            // The descriptor must be named after the plugin, for example Foo/Foo.xml, and its root
            // element supplies the group's attributes and children.
            libXml.Load(pluginPath + "/" + pluginName + ".xml");
            XmlNode libRoot = libXml.DocumentElement;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load("./tool/tool.xml");
            XmlNamespaceManager nsmag = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmag.AddNamespace("ns", "http://tempuri.org/objectsBrarorio.xsd");
            XmlNode root = xmlDoc.DocumentElement;
            XmlNode imp = xmlDoc.ImportNode(libRoot, true);

            XmlNode catNode = null;//已经存在这个dll,重写这个节点
            // A group whose type attribute equals the plugin name is rewritten, so a reinstall
            // does not append a duplicate; only the first match is used.
            foreach (XmlNode groupNode in root.SelectNodes("./ns:ToolGroup", nsmag))
            {
                XmlAttribute typeAttr = groupNode.Attributes != null ? groupNode.Attributes["type"] : null;
                if (typeAttr != null && typeAttr.Value == pluginName)
                {
                    catNode = groupNode;
                    break;
                }
            }
            if (catNode != null)
            {
                // Only the children are replaced, and the group keeps its existing attributes.
                catNode.InnerXml = imp.InnerXml;
            }
            else
            {
                XmlElement catElement = xmlDoc.CreateElement("ToolGroup", root.NamespaceURI);
                // The plugin's root element must carry both name and type attributes.
                catElement.SetAttribute("name", imp.Attributes.GetNamedItem("name").Value);
                catElement.SetAttribute("type", imp.Attributes.GetNamedItem("type").Value);
                catElement.InnerXml = imp.InnerXml;
                root.AppendChild(catElement);   //增加节点
            }
            xmlDoc.Save("./tool/tool.xml");
        }
    }
}
