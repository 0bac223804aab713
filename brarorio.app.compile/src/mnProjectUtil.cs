/*
 * Turns OpenAPI operations into endpoint entries of a project and writes a starting flow file for
 * each one; it also loads and saves the project file as JSON. MakeEndpoint checks the gate's nodes
 * for an existing link. Only when none matches does MakeFileStruct add a new node and MakeFlow
 * write a flow holding one start node, one end node and an edge between them. The link string
 * built in MakeEndpoint and in MakeFileStruct has to stay identical, because it is both the
 * duplicate key and the flow file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json;
using Zingy.helpers;
using Zingy.app;

namespace brarorio.app.compile
{
    internal class mnProjectUtil
    {
        public mnProject GetProject(string path)
        {
            // A null path becomes an empty string, for which File.ReadAllText throws instead of
            // returning text.
            return JsonConvert.DeserializeObject<mnProject>(File.ReadAllText(path ?? ""));
        }

        public void SaveProject(mnProject project)
        {
            // The file is named after the project, with a .mnapp extension, inside project.path;
            // CreateText overwrites any existing file.
            using (StreamWriter file = File.CreateText($@"{project.path}\{project.name}.mnapp"))
            {
                string json = JsonConvert.SerializeObject(project, Formatting.Indented);
                file.Write(json);
                file.Flush();
            }
        }

        public void MakeEndpoint(mnFileStruct gate, string key, string opertype, OpenApiOperation oper)
        {
            // Example: key "/users/list" with opertype "get" gives GET__users_list.mnep. Contains
            // is a substring test, so a link that only contains that text also counts as existing.
            bool isExists = gate.nodes.Values.Any(value => value.link.Contains($"{opertype.ToUpper()}_{key.Replace("/", "_")}.mnep"));

            if (!isExists)
            {
                var endp = MakeFileStruct(gate, key, opertype);
                MakeFlow(endp, oper, opertype);
            }
            
        }

        public mnFileStruct MakeFileStruct(mnFileStruct gate, string key, string operation)
        {
            // This one GUID serves as the node's dictionary key and its id, and in MakeFlow as the
            // flow's uid and id attribute.
            string id = Guid.NewGuid().ToString("D");
            var endp = new mnFileStruct
            {
                id = id,
                FileType = mnFileType.endpoint,
                path = gate.path,
                file = key??"",
                link = $"{operation.ToUpper()}_{key.Replace("/", "_")}.mnep"
            };

            gate.nodes.Add(id, endp);

            return endp;
        }

        public void MakeFlow(mnFileStruct endp, OpenApiOperation oper, string opertype)
        {

            string path = endp.path + "\\" + endp.link;
            Dictionary<string, string>? attr = null;

            attr = new Dictionary<string, string>();
            attr["id"] = endp.id;

            attr["name"] = endp.file;
            attr["description"] = oper.Summary;
            attr["httpmethod"] = opertype.ToUpper();
            attr["schemeType"] = "json";
            // An empty scheme makes MakeOpenApiSwagger fall back to its generic array-or-object
            // params schema.
            attr["scheme"] = "";

            flowWrapper new_flow = new flowWrapper
            {
                uid = endp.id,
                Nodes = new List<flowWrapperNode>(),
                Edges = new List<flowWrapperEdge>()
            };

            //Атрибуты

            if (attr is not null)
                foreach (var attrkey in attr.Keys)
                {
                    new_flow.properties[attrkey] = attr[attrkey];
                }

            //Начало и конец
            ToolElement item_obj = null;
            flowWrapperNode item_node = null;

            item_obj = new ToolElement
            {
                behaviortype = enumbehaviertype.start,
                name = "start",
                type = "start"
            };

            item_node = flowWrapperNode.newNode(Guid.NewGuid().ToString("D"), "start", item_obj);
            item_node.X = 150;
            item_node.Y = 100;
            new_flow.Nodes.Add(item_node);

            item_obj = new ToolElement
            {
                behaviortype = enumbehaviertype.end,
                name = "end",
                type = "end"
            };

            item_node = flowWrapperNode.newNode(Guid.NewGuid().ToString("D"), "end", item_obj);
            item_node.X = 250;
            item_node.Y = 100;
            new_flow.Nodes.Add(item_node);

            // Nodes[0] is the start node because it was added first; item_node now refers to the
            // end node.
            new_flow.Edges.Add(
                new flowWrapperEdge
                {
                    id = Guid.NewGuid().ToString("D"),
                    fromId = new_flow.Nodes[0].id,
                    toId = item_node.id
                });


            string directory = Path.GetDirectoryName(path);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            using (StreamWriter file = File.CreateText(path))
            {
                string json = JsonConvert.SerializeObject(new_flow, Formatting.Indented);
                file.Write(json);
                file.Flush();
            }


        }

    }
}
