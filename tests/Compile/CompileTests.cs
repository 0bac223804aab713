/*
 * Exercises the compiler and tooling around the sample project. Each test gets a fresh copy of the
 * sample folder from the test output as its current directory. It then drives CompileApp,
 * CompileFlow, openApiUtil or the schema converters against that copy and checks the files,
 * compiled flows or text they produce. The constructor switches the process-wide current
 * directory, and Dispose switches it back and deletes the copy, so tests of this class cannot
 * overlap; the assembly-level setting against parallel runs provides that. Tests that edit project
 * files only touch their copy, so each starts from the unchanged sample.
 */
using System;
using System.IO;
using System.Linq;
using brarorio.app.compile;
using brarorio.dsl.bin;
using brarorio.jsonrpc.dsl.Core;
using brarorio.jsonrpc.dsl.DSLComponents;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Readers;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using Xunit;
using Zingy.app;
using Zingy.helpers;

namespace tests.Compile
{
    // A node type the compiler finds in Plugins/tests/tests.dll (this assembly).
    public class DSLCompileProbe : DSLBaseActivity
    {
        /// <summary>
        /// Writes its own DisplayName into the local state under "probe", so a run's output shows
        /// that this node executed. Compile_FindsActivityTypesInPlugins expects "greet" there, the
        /// display name of the node whose type it swaps for this one.
        /// </summary>
        public override void Execute(DSLDataContext dc) { dc.Local["probe"] = DisplayName; }
    }

    /// <summary>
    /// Each test works on a copy of examples/sample (the project names its files relative to
    /// its folder, so the copy is the working folder).
    /// </summary>
    public class CompileTests : IDisposable
    {
        /// <summary>
        /// A new folder per instance: xunit builds a new CompileTests for every test, and the Guid
        /// in "N" form (32 hex digits, no hyphens) keeps the folder names apart.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "cmp" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the folder in effect
        /// before the constructor moves into dir; Dispose goes back to it.
        /// </summary>
        readonly string cwd = Directory.GetCurrentDirectory();
        /// <summary>
        /// Reading with TypeNameHandling.Auto honours the $type names in the file, so items come
        /// back as the concrete DSL types that the OfType and Cast checks below look for. Both
        /// sides of the round-trip comparison are serialized with the same setting.
        /// </summary>
        static readonly JsonSerializerSettings Auto = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        public CompileTests()
        {
            // Copies the sample project shipped in the test output into dir and makes dir the
            // working folder. Relative names such as "sample.mnapp" and "flows/calc.mnflow", and
            // CompileApp("."), then all resolve inside the copy.
            new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample")).CopyTo(dir, true);
            Directory.SetCurrentDirectory(dir);
        }

        public void Dispose()
        {
            // The original folder is restored before the delete, so nothing keeps running in a
            // removed folder; on Windows a folder that is a process's current directory also
            // cannot be deleted.
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }

        static JToken Rpc(string method, object p) => JObject.FromObject(new { jsonrpc = "2.0", id = "1", method, @params = p });

        /// <summary>
        /// SerializeAsJson is called with no Compile before it, yet the file it writes at
        /// DeployBinPath holds the compiled flows; they are read back as a BinContainer and checked
        /// node by node.
        /// </summary>
        [Fact]
        public void SerializeAsJson_WritesEveryFlowOfGateToCron()
        {
            var app = new CompileApp(".");
            app.SerializeAsJson();

            var bin = JsonConvert.DeserializeObject<BinContainer>(File.ReadAllText(app.DeployBinPath), Auto);
            Assert.EndsWith("sample.1.0.dat", app.DeployBinPath);
            // WORKER, RESOURCE and RESORURCE_FILE nodes are not compiled; the FLOW under WORKER is.
            Assert.Equal(new[] { "ep-calc", "ep-hello", "flow-calc", "gate" }, bin.FlowSet.Keys.OrderBy(k => k));
            // The bin keeps the environment in its table form, with rows carrying a "value";
            // EnvGet_FlattensTables reads the same settings back as plain name-value objects
            // instead.
            Assert.Equal("Hello", (string)bin.Environment["settings"]["table"][0]["value"]);

            var gate = bin.FlowSet["gate"];
            Assert.Equal("auth", gate.startID);
            Assert.Equal(new[] { "auth", "perm", "route", "ep-hello", "ep-calc" }, gate.items.Select(i => i.id));
            Assert.Equal(new[] { "ep-hello", "ep-calc" }, gate.items.Single(i => i.DisplayName == "route").nextId);
            Assert.Equal("hello", gate.items.OfType<DSLFLowCall>().First().Attributes["name"]);

            // The async branches move into DSLAwait items; the async goes on to its join node.
            var calc = bin.FlowSet["flow-calc"];
            var async = calc.items.OfType<DSLAsync>().Single();
            // Assert.Equal on sequences compares position by position, so these id lists also fix
            // the order in which the compiler emits items.
            Assert.Equal(new[] { "start", "async", "awaitasync", "end" }, calc.items.Select(i => i.id));
            Assert.Equal(new[] { "awaitasync" }, async.nextId);
            Assert.Equal(new[] { "va", "vb" }, async.items.Cast<DSLAwait>().Select(a => a.items.Single().id));
        }

        [Fact]
        public void SerializeAsBson_ReadsBackToTheSameFlows()
        {
            // With IsBson, the file at DeployBinPath holds BSON encoded as Base64 text, hence the
            // text read followed by FromBase64String and a BsonDataReader. SerializeAndCompile
            // also leaves the compiled result in app.Bin for the comparisons.
            var app = new CompileApp(".") { IsBson = true };
            app.SerializeAndCompile();

            BinContainer bin;
            using (var reader = new BsonDataReader(new MemoryStream(Convert.FromBase64String(File.ReadAllText(app.DeployBinPath)))))
                bin = JsonSerializer.Create(Auto).Deserialize<BinContainer>(reader);
            Assert.Equal(app.Bin.FlowSet.Keys, bin.FlowSet.Keys);
            var greet = bin.FlowSet["ep-hello"].items.OfType<DSLVar>().Single();
            // The DSLVar's Value property keeps its path expression "$.datagram.params.name" as
            // plain text through the BSON round trip.
            Assert.Equal("$.datagram.params.name", greet.Properties["Value"].Value);
            // Serializing both containers with the same settings and comparing the strings checks
            // every field, including nested items and their $type names, without relying on Equals
            // of the bin types.
            Assert.Equal(JsonConvert.SerializeObject(app.Bin, Auto), JsonConvert.SerializeObject(bin, Auto));
        }

        [Fact]
        public void EnvGet_FlattensTables()
        {
            // EnvGet returns the environment as JSON text. Each row of the settings table comes
            // out as a one-property object, {'greeting':'Hello'} and {'limit':'10'}, with values
            // kept as strings. JToken.DeepEquals ignores the order of object properties but not of
            // array elements, so the rows must stay in order.
            var env = JObject.Parse(new CompileApp(".").EnvGet());
            Assert.True(JToken.DeepEquals(JObject.Parse("{'settings':[{'greeting':'Hello'},{'limit':'10'}]}"), env));
        }

        [Fact]
        public void AppSettigMake_WritesGatesServicesAndCopiesFolders()
        {
            // xunit runs shadow copies of the assemblies; the folders ship beside the originals.
            var beside = Path.GetDirectoryName(typeof(CompileApp).Assembly.Location);
            // Copies Plugins and data from the test output to the folder CompileApp's assembly was
            // loaded from. The last two asserts expect their README files to turn up under
            // DeployPath.
            foreach (var d in new[] { "Plugins", "data" })
                new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, d)).CopyTo(Path.Combine(beside, d), true);
            var app = new CompileApp(".");
            app.AppSettigMake();

            var s = JObject.Parse(File.ReadAllText(app.DeployPath + @"\appsettings.json"));
            Assert.Equal("gate", (string)s["AppSetting"]["Gates"]["Gate"][0]["id"]);
            // Only flow-calc appears as a service, with pool size 2. The bindata setting uses the
            // same sample.1.0.dat name that DeployBinPath ends with, as a "./" relative path.
            var service = s["AppSetting"]["Services"]["Service"].Single();
            Assert.Equal("flow-calc", (string)service["id"]);
            Assert.Equal(2, (int)service["poolsize"]);
            Assert.Equal("./sample.1.0.dat", (string)s["AppSetting"]["Settings"]["server"]["bindata"]);
            // Reads retainedFileCountLimit from the second entry of the configure list inside the
            // first Serilog WriteTo sink.
            Assert.Equal(7, (int)s["Serilog"]["WriteTo"][0]["Args"]["configure"][1]["Args"]["retainedFileCountLimit"]);
            Assert.Equal("InfluxDB", (string)s["MetricsOptions"]["Reporting"]["Target"]);
            Assert.True(File.Exists(app.DeployPath + @"\Plugins\README.txt"));
            Assert.True(File.Exists(app.DeployPath + @"\data\README.txt"));
        }

        [Fact]
        public void Run_GateRoutesToEndpointThroughFlowCallAndAsync()
        {
            var app = new CompileApp(".");
            app.Compile();
            // Run takes the request, a starting local state and the id of the flow to start in,
            // and returns the final local state as JSON. The starting 'x':0 survives, the params
            // arrive under "input", and a and b also appear at the top level.
            var local = JObject.Parse(app.Run(Rpc("calc", new { a = 1, b = "two" }), JObject.Parse("{'x':0}"), "gate"));
            Assert.True(JToken.DeepEquals(JObject.Parse("{'x':0,'input':{'a':1,'b':'two'},'a':1,'b':'two'}"), local));
        }

        [Fact]
        public void Run_ReportsErrorsAsText()
        {
            var app = new CompileApp(".");
            app.Compile();
            // Failures come back as text rather than exceptions. An unknown start flow gives a
            // string starting "Error ", and a method that no endpoint of the gate serves gives one
            // containing "Method not found: nope".
            Assert.StartsWith("Error ", app.Run(Rpc("hello", null), new JObject(), "nosuchflow"));
            Assert.Contains("Method not found: nope", app.Run(Rpc("nope", null), new JObject(), "gate"));
        }

        [Fact]
        public void MakeOpenApiSwagger_DescribesEveryEndpoint()
        {
            // MakeOpenApiSwagger takes the project file and a gate id and returns OpenAPI text.
            // The text is parsed back here so the checks work on the document rather than on its
            // formatting.
            var text = openApiUtil.MakeOpenApiSwagger("sample.mnapp", "gate");

            var doc = new OpenApiStringReader().Read(text, out var diag);
            Assert.Equal("JSON-RPC API: main", doc.Info.Title);
            // Assert.Equal compares in sequence, so /hello must come before /calc in the document.
            Assert.Equal(new[] { "/hello", "/calc" }, doc.Paths.Keys);
            // Reaches the "params" property of the JSON request-body schema of a path's POST
            // operation. /hello requires "name", while /calc offers two alternatives through
            // oneOf.
            OpenApiSchema Params(string p) => doc.Paths[p].Operations[OperationType.Post].RequestBody.Content["application/json"].Schema.Properties["params"];
            Assert.Equal(new[] { "name" }, Params("/hello").Required);
            Assert.Equal(2, Params("/calc").OneOf.Count);
            // "result" may hold any value: a schema with no type, as OpenAPI 3.0 has no type "any".
            Assert.Null(doc.Paths["/hello"].Operations[OperationType.Post].Responses["200"].Content["application/json"].Schema.Properties["result"].Type);
            // Assert.Throws matches the exact type, so an unknown gate must raise a plain
            // Exception, not a subclass, with this message.
            Assert.Equal("Не найден шлюз!!!", Assert.Throws<Exception>(() => openApiUtil.MakeOpenApiSwagger("sample.mnapp", "nogate")).Message);
        }

        [Fact]
        public void GenerateInterface_AddsMissingEndpointsAndSavesProject()
        {
            // The OpenAPI text is written with single quotes and turned into JSON by the Replace
            // on the next line. It names /hello, which the gate already serves, and /orders, which
            // it does not.
            var api = "{'openapi':'3.0.1','info':{'title':'t','version':'1'},'paths':{'/hello':{'post':{'summary':'x','responses':{}}},'/orders':{'post':{'summary':'Orders','responses':{}}}}}";
            openApiUtil.GenerateInterface("sample.mnapp", "gate", api.Replace('\'', '"'));

            var gate = JsonConvert.DeserializeObject<mnProject>(File.ReadAllText("sample.mnapp")).ProjectMap["gate"];
            // Three links, one per endpoint: /hello is not added a second time, and /orders gets a
            // file named from its method and path, "POST__orders.mnep".
            Assert.Equal(new[] { "POST__calc.mnep", "POST__hello.mnep", "POST__orders.mnep" }, gate.nodes.Values.Select(n => n.link).OrderBy(l => l));
            var orders = gate.nodes.Values.Single(n => n.link == "POST__orders.mnep");
            // The new endpoint file under gate/ takes the node's id as its uid and the operation
            // summary as its description. It holds one edge, which ends at its second node.
            var flow = JsonConvert.DeserializeObject<flowWrapper>(File.ReadAllText("gate/POST__orders.mnep"));
            Assert.Equal(orders.id, flow.uid);
            Assert.Equal("Orders", flow.properties["description"]);
            Assert.Equal(flow.Nodes[1].id, flow.Edges.Single().toId);
            // The new endpoint compiles with the rest.
            var app = new CompileApp(".");
            app.Compile();
            Assert.Contains(orders.id, app.Bin.FlowSet["gate"].items.Single(i => i.DisplayName == "route").nextId);
            // Text the reader cannot take is refused, and the project stays as it was.
            var saved = File.ReadAllText("sample.mnapp");
            // Record.Exception returns what the truncated document throws, and comparing GetType()
            // with typeof(Exception) demands exactly that type. The project file is read before
            // and after to show that nothing was written.
            Assert.Equal(typeof(Exception), Record.Exception(() => openApiUtil.GenerateInterface("sample.mnapp", "gate", "{\"openapi\": \"3.0.1\", \"paths\": {")).GetType());
            Assert.Equal(saved, File.ReadAllText("sample.mnapp"));
        }

        [Fact]
        public void Compile_FindsActivityTypesInPlugins()
        {
            // Copies this test assembly into Plugins/tests, where the compiler looks for node
            // types. It then swaps the hello endpoint's "DSLVar" type name for "DSLCompileProbe"
            // by plain text replacement of the quoted name.
            Directory.CreateDirectory("Plugins/tests");
            File.Copy(typeof(DSLCompileProbe).Assembly.Location, "Plugins/tests/tests.dll");
            File.WriteAllText("gate/POST__hello.mnep", File.ReadAllText("gate/POST__hello.mnep").Replace("\"DSLVar\"", "\"DSLCompileProbe\""));

            var app = new CompileApp(".");
            app.Compile();
            // The second item of ep-hello, the node named "greet", must now be built as the plugin
            // type, and running hello through the gate shows that it executed.
            Assert.IsType<DSLCompileProbe>(app.Bin.FlowSet["ep-hello"].items[1]);
            Assert.Equal("greet", (string)JObject.Parse(app.Run(Rpc("hello", null), new JObject(), "gate"))["probe"]);
        }

        [Fact]
        public void CompileFlow_RefusesFlowWithoutOrWithTwoStartNodes()
        {
            // Describes flows/calc.mnflow as a FLOW file by folder and name. CompileFlow reads the
            // file from disk, so each variant below is written back before compiling.
            var fs = new mnFileStruct { id = "f", FileType = mnFileType.FLOW, path = "flows", link = "calc.mnflow" };
            var flow = JsonConvert.DeserializeObject<flowWrapper>(File.ReadAllText("flows/calc.mnflow"));
            // Nodes[0] is removed, leaving no start node. It is then added back beside a second
            // node with the start behaviour, so there are two. Both cases must raise
            // InvalidOperationException.
            var start = flow.Nodes[0];

            flow.Nodes.Remove(start);
            File.WriteAllText("flows/calc.mnflow", JsonConvert.SerializeObject(flow));
            Assert.Throws<InvalidOperationException>(() => new CompileFlow().Compile(fs));

            flow.Nodes.Add(start);
            flow.Nodes.Add(new flowWrapperNode { id = "start2", typeName = "start", behaviorType = enumbehaviertype.start });
            File.WriteAllText("flows/calc.mnflow", JsonConvert.SerializeObject(flow));
            Assert.Throws<InvalidOperationException>(() => new CompileFlow().Compile(fs));
        }

        [Fact]
        public void CompileFlow_TakesFlowWithoutNameAndFinishesAtItsEndNode()
        {
            // The name and description are removed from the flow's properties. The compiled flow
            // then reports "" for both rather than null, and its "end" item is marked IsFinish.
            var flow = JObject.Parse(File.ReadAllText("flows/calc.mnflow"));
            ((JObject)flow["properties"]).Remove("name");
            ((JObject)flow["properties"]).Remove("description");
            File.WriteAllText("flows/calc.mnflow", flow.ToString());

            var compiled = new CompileFlow().Compile(new mnFileStruct { id = "f", FileType = mnFileType.FLOW, path = "flows", link = "calc.mnflow" });
            Assert.Equal("", compiled.DisplayName);
            Assert.Equal("", compiled.Description);
            Assert.True(compiled.items.Single(i => i.id == "end").IsFinish);
        }

        [Fact]
        public void JsonSchemaToOpenApiConverter_ConvertsSchemaAndExamples()
        {
            // The input mixes cases and JSON Schema forms. 'Object' comes out as "object", and
            // additionalProperties false as AdditionalPropertiesAllowed false. A
            // '#/definitions/Item' $ref becomes a reference to Item under #/components/schemas,
            // with its sibling description dropped, and 'minimum' becomes a decimal.
            var s = new JsonSchemaToOpenApiConverter().Convert(JObject.Parse(@"{'type':'Object','additionalProperties':false,
                'properties':{'ref':{'$ref':'#/definitions/Item','description':'dropped'},
                  'list':{'type':'array','items':{'type':'integer','enum':[1,2]},'example':'[1,2]'},
                  'obj':{'type':'object','example':{'n':1.5,'b':true,'z':null},'minimum':1}}}"));

            Assert.Equal("object", s.Type);
            Assert.False(s.AdditionalPropertiesAllowed);
            Assert.Equal("Item", s.Properties["ref"].Reference.Id);
            Assert.Equal("#/components/schemas/Item", s.Properties["ref"].Reference.ReferenceV3);
            Assert.Null(s.Properties["ref"].Description);
            // Integer enum values come out as OpenApiString ("1"). An example given as the string
            // '[1,2]' is parsed into an OpenApiArray of OpenApiInteger. An object example maps
            // 1.5, true and null to OpenApiDouble, OpenApiBoolean and OpenApiNull.
            Assert.Equal("1", ((OpenApiString)s.Properties["list"].Items.Enum[0]).Value);
            Assert.Equal(2, ((OpenApiInteger)((OpenApiArray)s.Properties["list"].Example)[1]).Value);
            var ex = (OpenApiObject)s.Properties["obj"].Example;
            Assert.Equal(1.5, ((OpenApiDouble)ex["n"]).Value);
            Assert.True(((OpenApiBoolean)ex["b"]).Value);
            Assert.IsType<OpenApiNull>(ex["z"]);
            Assert.Equal(1m, s.Properties["obj"].Minimum);

            // A bare top-level number comes back as a string, unlike numbers nested in an array or
            // object, which keep numeric types.
            Assert.Equal("42", ((OpenApiString)OpenApiAnyFactory.CreateFromJson("42")).Value);
            // A date in JSON is a string; an integer past Int32 is a long.
            var dated = (OpenApiObject)OpenApiAnyFactory.CreateFromJson("{'at':'2024-01-02T03:04:05Z','ms':1700000000000}");
            Assert.Equal("2024-01-02T03:04:05Z", ((OpenApiString)dated["at"]).Value);
            Assert.Equal(1700000000000L, ((OpenApiLong)dated["ms"]).Value);
            // Malformed JSON gives ArgumentException, and blank text gives ArgumentNullException.
            // Assert.Throws matches exact types, so the two cases are told apart even though
            // ArgumentNullException derives from ArgumentException.
            Assert.Throws<ArgumentException>(() => OpenApiAnyFactory.CreateFromJson("{bad"));
            Assert.Throws<ArgumentNullException>(() => OpenApiAnyFactory.CreateFromJson(" "));
        }
    }
}
