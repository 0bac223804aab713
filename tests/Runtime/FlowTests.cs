/*
 * Builds runtime flows in code and runs them against a data context whose datagram feeds "$."
 * expressions. BinContainer holds the flows by name. After InitPooling, a flow-call step finds its
 * target by its callid. The tests cover variable steps, flow calls with ForEach, async branches
 * and their join, and routing by method name. They also cover a JSON-RPC step against a local HTTP
 * server, container round trips through JSON and BSON, and pausing on a debugger breakpoint.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using brarorio.dsl.bin;
using brarorio.jsonrpc.dsl.Core;
using brarorio.jsonrpc.dsl.Dispatcher;
using brarorio.jsonrpc.dsl.DSLComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zennolia.Debug;
using Zingy.helpers;

namespace tests.Runtime
{
    static class Build
    {
        public static mnField F(string name, string value) => new mnField { name = name, fieldType = propertytype.strg, Value = value };

        // As CompileFlow.FillFlowItem: id, DisplayName, Properties copied, one nextId per edge.
        public static T Node<T>(string id, string[] next, params mnField[] props) where T : DSLBaseActivity, new()
        {
            var n = new T { id = id, DisplayName = id };
            // Properties are keyed by field name; a duplicate name makes Add throw.
            foreach (var p in props) n.Properties.Add(p.name, p);
            n.nextId.AddRange(next);
            return n;
        }

        public static DSLVar Var(string id, string next, string variable, string value) =>
            Node<DSLVar>(id, next == null ? new string[0] : new[] { next }, F("Variable", variable), F("Value", value));

        public static DSLFlow Flow(string id, string startID, params DSLBaseActivity[] steps)
        {
            var f = new DSLFlow { id = id, DisplayName = id, Description = "", startID = startID };
            foreach (var s in steps) f.items = new List<DSLBaseActivity>() { s }.ToArray();
            return f;
        }

        public static DSLDataContext Context(string datagram)
        {
            var dc = new DSLDataContext();
            // Only the datagram comes from the given JSON; the context's own Environment and
            // Output are passed back in.
            dc.SetData(new JObject(), dc.Environment, JObject.Parse(datagram), dc.Output);
            return dc;
        }

        // start -> var x = $.datagram.params.id -> end
        public static DSLFlow VarFlow(string id) => Flow(id, "s",
            Node<DSLNop>("s", new[] { "v" }), Var("v", "e", "x", "$.datagram.params.id"), Node<DSLNop>("e", new string[0]));
    }

    public class FlowTests
    {
        [Fact]
        public void StartVarEnd_PutsVariableInLocal()
        {
            var dc = Build.Context("{\"params\":{\"id\":5}}");
            Build.VarFlow("f").Execute(dc);
            // The expression resolves to the JSON number 5, so Local holds a number and not text.
            Assert.Equal(5, (int)dc.Local["x"]);
        }

        static DSLFLowCall Call(string id, string next, string callid, params mnField[] extra)
        {
            var c = Build.Node<DSLFLowCall>(id, next == null ? new string[0] : new[] { next }, extra);
            // Set through the indexer, so it replaces any "callid" field among the extras.
            c.Properties["callid"] = new mnField { fieldType = propertytype.SYSTEM, name = "callid", Value = callid };
            return c;
        }

        [Fact]
        public void FlowCall_CopiesParamsAndRunsOncePerForEachMatch()
        {
            // Params: a collection keyed by Name, each record holding Name and Value.
            var param = new mnField { name = "Params", fieldType = propertytype.collection };
            // The record's Value is an expression, so p becomes "t" from the datagram.
            param.Values["p"] = new mnField { Values = { ["Name"] = Build.F("Name", "p"), ["Value"] = Build.F("Value", "$.datagram.tag") } };
            var bin = new BinContainer();
            // The called flow appends "p:source" to Local.log on each run.
            bin.FlowSet["sub"] = Build.Flow("sub", "a", new Appender { id = "a" });
            bin.FlowSet["main"] = Build.Flow("main", "c", Call("c", null, "sub", Build.F("ForEach", "$.datagram.items[*]"), param));
            // InitPooling is run after all flows are in FlowSet and before Execute.
            bin.InitPooling();

            var dc = Build.Context("{\"tag\":\"t\",\"items\":[1,2,3]}");
            dc.Local["log"] = "";
            bin.FlowSet["main"].Execute(dc);
            // ForEach over the three items runs the called flow three times, with p = "t" and
            // source set to each item. The log accumulates, so the called flow writes into the
            // caller's Local.
            Assert.Equal("t:1,t:2,t:3,", (string)dc.Local["log"]);
        }

        class Appender : DSLBaseActivity
        {
            public override void Execute(DSLDataContext dc) => dc.Local["log"] = (string)dc.Local["log"] + dc.Local["p"] + ":" + dc.Local["source"] + ",";
        }

        // start -> async (two branches: b1, b2, each ending at the join) -> join = var copies b2
        public static DSLFlow AsyncFlow(string id, DSLBaseActivity inBranch)
        {
            var async = Build.Node<DSLAsync>("a", new[] { "awaita" });
            for (int i = 1; i <= 2; i++)
            {
                // Each await step gets a random id. Its DisplayName ties it to branch i and its
                // startID names the branch's first step, b1 or b2.
                var aw = new DSLAwait { id = Guid.NewGuid().ToString("D"), DisplayName = $"await[{i}]a", startID = "b" + i };
                async.items = new List<DSLBaseActivity>() { aw }.ToArray();
                aw.items = new List<DSLBaseActivity>() { i == 1 ? inBranch : Build.Var("b2", "awaita", "b2", "two") }.ToArray();
            }
            // The join step "awaita" copies b2 into joined; joined being "two" shows branch 2 had
            // finished before the join ran.
            return Build.Flow(id, "s", Build.Node<DSLNop>("s", new[] { "a" }), async, Build.Var("awaita", null, "joined", "$.local.b2"));
        }

        [Fact]
        public void Async_RunsEveryBranchBeforeItsJoin()
        {
            var dc = Build.Context("{}");
            AsyncFlow("f", Build.Var("b1", "awaita", "b1", "one")).Execute(dc);
            Assert.Equal("one", (string)dc.Local["b1"]);
            Assert.Equal("two", (string)dc.Local["joined"]);
        }

        [Fact]
        public void Router_PicksByMethod_AndFailsForUnknown()
        {
            var bin = new BinContainer();
            bin.FlowSet["fa"] = Build.Flow("fa", "v", Build.Var("v", null, "r", "A"));
            bin.FlowSet["fb"] = Build.Flow("fb", "v", Build.Var("v", null, "r", "B"));
            var route = Build.Node<DSLEndpointRouterActivity>("route", new string[0]);
            var gate = Build.Flow("gate", "auth", Build.Node<DSLAuthorizationActivity>("auth", new[] { "perm" }),
                Build.Node<DSLPermissionActivity>("perm", new[] { "route" }), route);
            foreach (var ep in new[] { "fa", "fb" })
            {
                var call = Call(ep, null, ep);
                // The call's id and callid are both the flow name, and its "name" attribute is the
                // method a request must carry to reach it.
                call.Attributes["name"] = "get" + ep;
                route.nextId.Add(ep);
                gate.items = new List<DSLBaseActivity>() { call }.ToArray();
            }
            bin.FlowSet["gate"] = gate;
            bin.InitPooling();

            var dc = Build.Context("{\"method\":\"getfb\"}");
            // "getfb" matches the second call's name, so fb runs and sets r to "B", after passing
            // the auth and permission steps.
            gate.Execute(dc);
            Assert.Equal("B", (string)dc.Local["r"]);

            dc = Build.Context("{\"method\":\"nope\"}");
            Assert.ThrowsAny<Exception>(() => gate.Execute(dc));
            Assert.Equal("Method not found: nope", dc.MessageError);
        }

        [Fact]
        public void JsonRpcStep_StoresResult_AndFailsOnErrorReply()
        {
            // Binding port 0 makes the system pick a free port, which is read and then released
            // for the HttpListener.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            new Thread(() =>
            {
                try
                {
                    // Answers each request: "sum" returns a + b, and any other method gets the
                    // JSON-RPC -32601 error. Closing the server makes GetContext throw, which ends
                    // the loop; IsBackground keeps the thread from holding the process open.
                    while (true)
                    {
                        var ctx = server.GetContext();
                        var req = JObject.Parse(new StreamReader(ctx.Request.InputStream).ReadToEnd());
                        var reply = new JObject { ["jsonrpc"] = "2.0", ["id"] = req["id"] };
                        if ((string)req["method"] == "sum") reply["result"] = (int)req["params"]["a"] + (int)req["params"]["b"];
                        else reply["error"] = new JObject { ["code"] = -32601, ["message"] = "no such method" };
                        var bytes = Encoding.UTF8.GetBytes(reply.ToString());
                        ctx.Response.ContentType = "application/json";
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            try
            {
                // Url, Method, Params (an expression over the datagram) and Result (the Local name
                // that receives the reply's result) configure the step.
                DSLFlow flow(string method) => Build.Flow("f", "j", Build.Node<DSLJRPC>("j", new string[0],
                    Build.F("Url", $"http://127.0.0.1:{port}/rpc"), Build.F("Method", method),
                    Build.F("Params", "$.datagram.params"), Build.F("Result", "sum")));

                var dc = Build.Context("{\"params\":{\"a\":2,\"b\":3}}");
                flow("sum").Execute(dc);
                Assert.Equal(5, (int)dc.Local["sum"]);

                dc = Build.Context("{\"params\":{}}");
                Assert.ThrowsAny<Exception>(() => flow("other").Execute(dc));
                Assert.Contains("no such method", dc.MessageError);
                // On an error reply nothing is stored under the Result name.
                Assert.Null(dc.Local["sum"]);
            }
            finally { server.Close(); }
        }

        [Fact]
        public void Container_ReadBackFromJsonAndBson_RunsTheSame()
        {
            var bin = new BinContainer();
            bin.Environment["env"] = new JObject { ["Alias"] = "env" };
            bin.FlowSet["sub"] = Build.VarFlow("sub");
            // The call sits inside an async branch, so it reaches the container only through restored parents.
            var call = Call("b1", "awaita", "sub");
            bin.FlowSet["main"] = AsyncFlow("main", call);
            // TypeNameHandling.Auto writes a type name wherever an activity's runtime type differs
            // from the declared one, so that subclasses are restored on reading.
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

            var fromJson = JsonConvert.DeserializeObject<BinContainer>(JsonConvert.SerializeObject(bin, Formatting.Indented, settings), settings);

            var ms = new MemoryStream();
#pragma warning disable CS0618 // the same BSON that Newtonsoft.Json.Bson's BsonDataWriter writes
            using (var w = new Newtonsoft.Json.Bson.BsonWriter(ms))
                new JsonSerializer { TypeNameHandling = TypeNameHandling.Auto }.Serialize(w, bin);
            // The bytes go through Base64 and back unchanged, as they would when carried as text.
            var bson = Convert.FromBase64String(Convert.ToBase64String(ms.ToArray()));
            BinContainer fromBson;
            using (var r = new Newtonsoft.Json.Bson.BsonReader(new MemoryStream(bson)))
                fromBson = new JsonSerializer { TypeNameHandling = TypeNameHandling.Auto }.Deserialize<BinContainer>(r);
#pragma warning restore CS0618

            string run(BinContainer c)
            {
                // Each container is pooled on its own before running, because the call steps look
                // up flows only within that container.
                c.InitPooling();
                var dc = Build.Context("{\"params\":{\"id\":7}}");
                c.FlowSet["main"].Execute(dc);
                return dc.Local.ToString(Formatting.None);
            }
            var expected = run(bin);
            // x is 7 from the called flow, which ran inside branch 1; b2 and joined come from
            // branch 2 and the join.
            Assert.Equal("{\"x\":7,\"b2\":\"two\",\"joined\":\"two\"}", expected);
            Assert.Equal(expected, run(fromJson));
            Assert.Equal(expected, run(fromBson));
            Assert.Equal("env", (string)fromBson.Environment["env"]["Alias"]);
        }
    }

    /// <summary>
    /// The debugger is a process-wide singleton, so tests that use it share this collection.
    /// </summary>
    [Collection("ZennoliaDebugger")]
    public class DebuggerTests
    {
        [Fact]
        public void BreakpointEdge_RaisesOnDebugAndHoldsUntilNext()
        {
            var debugger = ZennoliaDebugger.Instance;
            DebuggerEvent stop = null;
            var stopped = new ManualResetEventSlim();
            debugger.Breakpoints.Clear();
            // A breakpoint names an edge as "<from id>_<to id>", here the step from dbg1 to dbg2.
            debugger.Breakpoints.Add("dbg1_dbg2");
            debugger.OnDebug = e => { stop = e; stopped.Set(); };
            debugger.Step = false;
            debugger.Active = true;
            try
            {
                var flow = Build.Flow("f", "dbg1", Build.Var("dbg1", "dbg2", "x", "1"), Build.Var("dbg2", null, "y", "2"));
                var dc = Build.Context("{}");
                // The flow runs on its own thread because the breakpoint blocks it until Next is
                // called.
                var run = new Thread(() => flow.Execute(dc));
                run.Start();

                Assert.True(stopped.Wait(5000));
                Assert.Equal("dbg1_dbg2", stop.ActivityID);
                // Only x is set at the stop, and it holds the text "1" because the Value is a
                // literal. Join timing out shows the thread is still held.
                Assert.Equal("{\"x\":\"1\"}", stop.Local.ToString(Formatting.None));
                Assert.False(run.Join(300));
                Assert.Null(dc.Local["y"]);

                debugger.Next(true);
                Assert.True(run.Join(5000));
                Assert.Equal("2", (string)dc.Local["y"]);
            }
            finally
            {
                // The singleton is reset so that later tests do not pause or call this handler.
                debugger.Active = false;
                debugger.OnDebug = null;
                debugger.Breakpoints.Clear();
            }
        }
    }
}
