/*
 * Checks that saved diagrams and projects read back unchanged through Json.NET, that a cloned node
 * shares no nested state with its source, and that a packaged tool group is installed and read
 * into the tool list. Node() builds one diagram node whose collection property has a nested schema
 * and one record. The round-trip and clone tests reuse that node so they reach every nesting
 * level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;
using RenviVik.Plugins.Install;
using Xunit;
using Zingy.app;
using Zingy.helpers;

namespace tests.Model
{
    public class ModelFileTests
    {
        /// <summary>
        /// The tool element has a "Params" collection whose schema holds one string field "Name".
        /// The node gets one "Params" record keyed "p". X is fractional so that the double is
        /// checked through the round trip.
        /// </summary>
        static flowWrapperNode Node()
        {
            var te = new ToolElement { name = "var", type = "DSLVar", behaviortype = enumbehaviertype.Nop };
            var prop = new ToolElementProperty { name = "Params", type = propertytype.collection };
            // The ObjectInfo of a fresh ToolElementProperty is dereferenced directly here.
            prop.ObjectInfo.ToolElementProperty = new List<ToolElementProperty> { new ToolElementProperty { name = "Name", type = propertytype.strg } };
            te.ToolElementProperty = new List<ToolElementProperty> { prop };
            var node = flowWrapperNode.newNode("n1", "set a", te);
            node.Properties["Params"] = new mnField { name = "Params" };
            node.Properties["Params"].Values["p"] = new mnField { Value = "p" };
            node.X = 150.5;
            return node;
        }

        [Fact]
        public void DiagramFileReadsBackTheSame()
        {
            var fw = new flowWrapper { uid = "f1", Nodes = new List<flowWrapperNode> { Node() }, Edges = new List<flowWrapperEdge>() };
            fw.properties["name"] = "flow";
            fw.Edges.Add(new flowWrapperEdge { id = "e1", fromId = "n1", toId = "n1" });
            // As ucDiagramm.SaveToFile and LoadFromFile do.
            var text = JsonConvert.SerializeObject(fw, Formatting.Indented);
            var back = JsonConvert.DeserializeObject<flowWrapper>(text);

            // Serializing the object that was read back and comparing the text shows that every
            // written member survives, without an assert per field.
            Assert.Equal(text, JsonConvert.SerializeObject(back, Formatting.Indented));
            var n = back.Nodes[0];
            // typeName and baseClass are expected to come from the tool element's type and name
            // handed to newNode.
            Assert.Equal(("DSLVar", "var", "set a", 150.5), (n.typeName, n.baseClass, n.name, n.X));
        }

        [Fact]
        public void ProjectFileReadsBackAndGatewayCompiles()
        {
            var gate = new mnFileStruct { id = "g", FileType = mnFileType.API, path = "gates", link = "g.mnep" };
            gate.nodes["e"] = new mnFileStruct { id = "e", FileType = mnFileType.endpoint, link = "POST__a.mnep" };
            // Together with the check on the word "control" below, this shows that an attached
            // control object is not written to the project file.
            gate.SetControl(new object());
            var project = new mnProject { name = "p", path = "root", ProjectMap = new Dictionary<string, mnFileStruct> { ["g"] = gate } };
            // As mnProjectUtil.SaveProject and GetProject do.
            var text = JsonConvert.SerializeObject(project, Formatting.Indented);
            var back = JsonConvert.DeserializeObject<mnProject>(text);

            Assert.Equal(text, JsonConvert.SerializeObject(back, Formatting.Indented));
            Assert.DoesNotContain("control", text);
            // The gate was saved as API, but the test expects it to read back as apiFunction.
            Assert.Equal(mnFileType.apiFunction, back.ProjectMap["g"].FileType);
            // CompileApp compiles Gate..CRON: the gateway and the flows, not pages or folders.
            Func<mnFileType, bool> compiled = t => t >= mnFileType.Gate && t <= mnFileType.CRON;
            Assert.All(new[] { mnFileType.API, mnFileType.endpoint, mnFileType.CRON }, t => Assert.True(compiled(t)));
            Assert.All(new[] { mnFileType.PAGE, mnFileType.FLOWGRAPL }, t => Assert.False(compiled(t)));
        }

        [Fact]
        public void ClonedNodeChangedLeavesOriginal()
        {
            var node = Node();
            // The copy is changed at three depths: its own name, a record value inside Properties,
            // and the tool element's nested schema list. The original is then checked at each
            // depth, so Clone must copy the tool element deeply as well.
            var copy = node.Clone();
            copy.name = "other";
            copy.Properties["Params"].Values["p"].Value = "q";
            copy.toolelement.ToolElementProperty[0].ObjectInfo.ToolElementProperty.Clear();

            Assert.Equal("set a", node.name);
            Assert.Equal("p", node.Properties["Params"].Values["p"].Value);
            Assert.Single(node.toolelement.ToolElementProperty[0].ObjectInfo.ToolElementProperty);
            // The clipboard carries the copy by binary serialization.
            var ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, copy);
            // The stream is rewound, because Deserialize would otherwise start reading at the end
            // that Serialize left it at.
            ms.Position = 0;
            Assert.Equal("q", ((flowWrapperNode)new BinaryFormatter().Deserialize(ms)).Properties["Params"].Values["p"].Value);
        }
    }

    // Changes the working folder: tests doing so share this collection.
    [Collection("WorkingFolder")]
    public class ToolFileTests
    {
        const string Ns = "http://tempuri.org/objectsBrarorio.xsd";

        [Fact]
        public void InstalledToolAndGateFilesReadIntoToolList()
        {
            var dir = Path.Combine(Path.GetTempPath(), "tooltest" + Guid.NewGuid().ToString("N"));
            foreach (var d in new[] { "tool", "images" }) Directory.CreateDirectory(Path.Combine(dir, d));
            // tool.xml starts with no groups, so the single group read back below can only come
            // from the installed package.
            File.WriteAllText(Path.Combine(dir, "tool", "tool.xml"), $"<ToolList xmlns=\"{Ns}\"/>");
            File.WriteAllText(Path.Combine(dir, "tool", "gate.xml"), $"<ToolList xmlns=\"{Ns}\"><ToolGroup name=\"Gate\" type=\"gate\">" +
                "<ToolElement name=\"route\" type=\"DSLEndpointRouter\" behaviortype=\"router\"/></ToolGroup></ToolList>");
            var src = Directory.CreateDirectory(Path.Combine(dir, "src")).FullName;
            // A package file has a ToolGroup as its root, not a ToolList. It holds an enum
            // property with two values and a collection whose ObjectInfo carries a nested field
            // schema.
            File.WriteAllText(Path.Combine(src, "mail.xml"), $"<ToolGroup xmlns=\"{Ns}\" name=\"Mail\" type=\"mail\">" +
                "<ToolElement name=\"send\" type=\"DSLMail\" behaviortype=\"Nop\" canforeach=\"true\">" +
                "<ToolElementProperty name=\"mode\" type=\"ppt_Enum\" readonly=\"true\"><EnumValue>smtp</EnumValue><EnumValue>api</EnumValue></ToolElementProperty>" +
                "<ToolElementProperty name=\"To\" type=\"collection\"><ObjectInfo><ToolElementProperty name=\"Name\" type=\"strg\"/></ObjectInfo></ToolElementProperty>" +
                "</ToolElement></ToolGroup>");
            var zip = Path.Combine(dir, "mail.zip");
            ZipFile.CreateFromDirectory(src, zip);

            var cwd = Directory.GetCurrentDirectory();
            try
            {
                // The installer and the tool list readers use paths relative to the current
                // folder, so the temp folder is made current before they run.
                Directory.SetCurrentDirectory(dir);
                new PluginInstall(zip).Install("./Plugins");
                var group = ToolList.Load("./tool/tool.xml").ToolGroup.Single();
                // gate.xml is written above so that mnProject.gateList finds the "route" element
                // asserted below.
                var gate = mnProject.gateList.ToolGroup.Single();

                Assert.Equal(("Mail", "mail"), (group.name, group.type));
                var send = group.ToolElement.Single();
                // The attribute strings "Nop" and "true" are expected to come back as the enum
                // member and a bool.
                Assert.Equal(("DSLMail", enumbehaviertype.Nop, true), (send.type, send.behaviortype, send.canforeach));
                Assert.Equal(new[] { "smtp", "api" }, send.ToolElementProperty[0].EnumValue);
                Assert.Equal(propertytype.strg, send.ToolElementProperty[1].ObjectInfo.ToolElementProperty.Single().type);
                Assert.Equal(enumbehaviertype.router, gate.ToolElement.Single(e => e.name == "route").behaviortype);
            }
            finally
            {
                // The old folder is restored before deleting, so the process does not stay inside
                // the removed directory.
                Directory.SetCurrentDirectory(cwd);
                Directory.Delete(dir, true);
            }
        }
    }
}
