using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zingy.app;
using brarorio.app.compile;

namespace CompileSample
{
    /// <summary>
    /// Compiles a project, writes its server settings, prints its environment, runs a flow
    /// on the datagram and local given and prints the gate's OpenAPI text.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            var bson = args.Contains("--bson");
            args = args.Where(a => a != "--bson").ToArray();
            if (args.Length < 3)
            {
                Console.WriteLine("usage: CompileSample PROJECTDIR DATAGRAM LOCAL [FLOWID] [--bson]");
                return 1;
            }
            // The project names its files relative to its own folder.
            Directory.SetCurrentDirectory(args[0]);
            var app = new CompileApp(".") { IsBson = bson };
            app.SerializeAndCompile();
            Console.WriteLine($"Compiled {(bson ? "BSON" : "JSON")}: {app.DeployBinPath} flows: {string.Join(", ", app.binContainer.FlowSet.Keys)}");

            app.AppSettigMake();
            Console.WriteLine("Settings: " + app.DeployPath + @"\appsettings.json");
            Console.WriteLine("Environment: " + app.EnvGet());

            var projectFile = Directory.GetFiles(".", "*.mnapp").First();
            var project = JsonConvert.DeserializeObject<mnProject>(File.ReadAllText(projectFile));
            var gate = project.ProjectMap.Values.First(f => f.FileType == mnFileType.Gate);
            var flowid = args.Length > 3 ? args[3] : gate.id;
            Console.WriteLine($"Run {flowid}: " + app.Run(JToken.Parse(args[1]), JToken.Parse(args[2]), flowid));

            Console.WriteLine("OpenAPI of gate " + gate.id + ":");
            Console.WriteLine(openApiUtil.MakeOpenApiSwagger(projectFile, gate.id));
            return 0;
        }
    }
}
