/*
 * Compiles a flow file into a DSLFlow of activities: the JSON is read into a flowWrapper, each
 * node becomes an activity from GetInstance, and the edges become each activity's nextId links.
 * The constructor must run first. It loads the add-on assemblies and sets the static _dsl, and
 * GetInstance looks types up in the add-ons only when _dsl is set. cmptree is state shared by the
 * methods: FillFlowItem clears and refills it, and Compile then reads the "route" activity from
 * it, so FillFlowItem has to run before that lookup. Nodes reachable from an async node's branches
 * are moved out of the top level into generated DSLAwait items.
 */
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Writers;

using brarorio.jsonrpc.dsl.Core;
using brarorio.jsonrpc.dsl.Dispatcher;
using brarorio.jsonrpc.dsl.DSLComponents;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Zingy.app;
using Zingy.helpers;
using Zennolia.Plugins.Core;

namespace brarorio.app.compile
{
    public class CompileFlow
    {
        /// <summary>
        /// Name of the referenced brarorio.jsonrpc.dsl assembly, found in the constructor.
        /// </summary>
        AssemblyName aname;


        /// <summary>
        /// Static, so one constructed CompileFlow sets it for every instance and for the static
        /// GetInstance.
        /// </summary>
        public static Assembly _dsl;
        /// <summary>
        /// Activities keyed by node id for the flow compiled last; if two nodes share an id, the
        /// later one replaces the earlier.
        /// </summary>
        Dictionary<string, DSLBaseActivity> cmptree = new Dictionary<string, DSLBaseActivity>();
        public CompileFlow()
        {
            // The folder is found from the current working directory, not from where the
            // executable lives.
            var _plist = ZingyPluginsCore.GetPlugins(Directory.GetCurrentDirectory() + "/Plugins");
            ZingyPluginsCore.LoadPlugins(_plist);

            // Single throws unless exactly one referenced assembly has this name, so a missing
            // reference stops construction here.
            aname = Assembly.GetExecutingAssembly().GetReferencedAssemblies().Single(_a => _a.Name == "brarorio.jsonrpc.dsl");

            if (aname != null)
            {
                _dsl = Assembly.Load(aname);
                ZingyPluginsCore.plugins.Add(_dsl);
            }
        }
        /// <summary>
        /// IDictionary.Add throws on a key already in dest, so attributes set before the copy
        /// cannot share a key with the source.
        /// </summary>
        void CopyAttributes(IDictionary<string, string> source, IDictionary<string, string> dest)
        {
            foreach (var s in source)
            {
                dest.Add(s.Key, s.Value);
            }
        }
        /// <summary>
        /// Reads the flow file named by fs, joined with a backslash, and sets id from uid, or from
        /// properties["id"] when uid is null or empty. A missing or null name or description
        /// becomes "".
        /// </summary>
        public DSLFlow Compile(mnFileStruct fs)
        {
            var flwView = JsonConvert.DeserializeObject<flowWrapper>(File.ReadAllText(fs.path + "\\" + fs.link));
            DSLFlow _ret = new DSLFlow()
            {
                id = String.IsNullOrEmpty(flwView.uid) ? flwView.properties["id"] : flwView.uid,
                DisplayName = flwView.properties.TryGetValue("name", out var name) ? name ?? "" : "",
                Description = flwView.properties.TryGetValue("description", out var description) ? description ?? "" : ""
            };
            CopyAttributes(flwView.properties, _ret.Attributes);

            flowWrapperNode enter = null;

            // For an API function the entry is the single DSLAuthorization node, and every entry
            // in fs.nodes becomes a DSLFLowCall that the route activity can reach.
            if (fs.FileType == mnFileType.apiFunction)
            {
                enter = flwView.Nodes.Single(p => p.typeName == "DSLAuthorization");
                // Runs before the route lookup below because it fills cmptree.
                FillFlowItem(_ret, flwView);
                _ret.startID = enter.id;

                // Throws unless exactly one activity in this flow is named "route".
                var _route = cmptree.Values.Single(p => p.DisplayName == "route");
                foreach (string s in fs.nodes.Keys)
                {
                    DSLFLowCall call = new DSLFLowCall
                    {
                        id = s,
                        DisplayName = fs.nodes[s].file
                    };

                    // The called flow's file is read only for its properties, which become the
                    // call's attributes.
                    var _flws = JsonConvert.DeserializeObject<flowWrapper>(File.ReadAllText(fs.nodes[s].path + "\\" + fs.nodes[s].link));
                    // The call's id is the fs.nodes key, and it is also kept as the SYSTEM field
                    // "callid".
                    call.Properties["callid"] = new mnField() { fieldType = propertytype.SYSTEM, name = "callid", Value = s };

                    CopyAttributes(_flws.properties, call.Attributes);

                    // Linking the route to the key makes that call a possible next step after
                    // routing.
                    _route.nextId.Add(s);
                    _ret.items = new List<DSLBaseActivity>() {call}.ToArray();
                }
                
            }
            else
            {
                FillFlowItem(_ret, flwView);
                // Other flow kinds start at the single node whose behaviorType is start; Single
                // throws on zero or several.
                enter = flwView.Nodes.Single(p => p.behaviorType == enumbehaviertype.start);
                _ret.startID = enter.id;
            }
            return _ret;
        }

        /// <summary>
        /// Runs in three passes. The first builds one activity per node and collects the async
        /// ones. The second wraps each async branch in a DSLAwait and moves the branch's nodes into
        /// it. The third removes await items whose parent is a different await. Example: async A
        /// with nextId [B, "awaitA"] gets an await holding B's branch, and then nextId is just
        /// ["awaitA"].
        /// </summary>
        void FillFlowItem(DSLFlow dslFlow, flowWrapper flwView)
        {
            List<String> _temp = new List<String>();
            List<DSLAsync> _asynclist = new List<DSLAsync>();
            cmptree.Clear();
            foreach (var itm in flwView.Nodes)
            {
                var nextNode = GetInstance(itm.typeName);
                nextNode.id = itm.id;
                nextNode.DisplayName = itm.name;
                nextNode.IsFlowEvent = itm.ForEach;
                foreach (var p in itm.Properties)
                {
                    nextNode.Properties.Add(p.Key, p.Value);
                }
                // An edge counts when its fromId begins with the node id, not only when the two
                // are equal.
                var edgelist = flwView.Edges.Where(p => p.fromId.StartsWith(nextNode.id));
                foreach (var e in edgelist)
                {
                    nextNode.nextId.Add(e.toId);
                }
                dslFlow.items = new List<DSLBaseActivity>() { nextNode }.ToArray();
                if (nextNode is DSLAsync async)
                {
                    _asynclist.Add(async);
                }
                cmptree[nextNode.id] = nextNode;
            }

            List<DSLAwait> _list = new List<DSLAwait>();
            foreach (var _async in _asynclist)
            {
                // Each outgoing link except the join id "await"+id starts its own branch, named by
                // its index i, e.g. "await[0]A".
                for (int i = 0; i < _async.nextId.Count; i++)
                {
                    var id = _async.nextId[i];
                    if (id != "await" + _async.id)
                    {
                        DSLAwait _awaitItem = new DSLAwait()
                        {
                            id = Guid.NewGuid().ToString("D"),
                            DisplayName = $"await[{i}]{_async.DisplayName}",
                            startID = id
                        };
                        _list.Add(_awaitItem);
                        _async.items = new List<DSLBaseActivity>() { _awaitItem }.ToArray();
                        // Collects the branch's node ids up to the join; each one is placed under
                        // the await and removed from the flow's top level.
                        List<string> _idlist = DSLAsyncFillList(flwView, id, "await" + _async.id);
                        foreach (string s in _idlist)
                        {
                            _awaitItem.items = new List<DSLBaseActivity>() { cmptree[s] }.ToArray();
                            dslFlow.RemoveItem(s);
                        }
                    }
                }
                // The branch targets now live inside the awaits, so the async's only remaining
                // link is its join id.
                _async.nextId.Clear();
                _async.nextId.Add("await" + _async.id);
            }
            // Any item under this await whose GetParent() id is not this await's id is removed
            // here, so a node collected by more than one branch stays only where its parent
            // points.
            foreach (var _await in _list)
            {
                foreach (DSLBaseActivity dslitem in _await.items)
                {
                    if (dslitem.GetParent().id != _await.id)
                    {
                        _await.RemoveItem(dslitem.id);
                    }
                }

            }
        }
        /// <summary>
        /// Follows prefix-matched edges depth first from id and stops at edges into stopid. A
        /// target gets listed both by its caller and again at the head of its own call: for
        /// B→C→stopid the result is [B, C, C].
        /// </summary>
        List<String> DSLAsyncFillList(flowWrapper flw, string id, string stopid)
        {
            List<String> r = new List<string>();
            r.Add(id);

            var list = flw.Edges.Where(p => p.fromId.StartsWith(id));
            foreach (var _edg in list)
            {
                if (_edg.toId != stopid)
                {
                    r.Add(_edg.toId);
                    r.AddRange(DSLAsyncFillList(flw, _edg.toId, stopid));
                }
            }
            return r;
        }

        /// <summary>
        /// Makes one DSLAwait per edge, numbered from 1, fills each through DSLAwaitFill and
        /// returns every node id that was used.
        /// </summary>
        List<String> DSLAsyncFill(DSLAsync dslasync, flowWrapper flw, IEnumerable<flowWrapperEdge> list)
        {
            List<string> _r = new List<string>();
            int i = 1;
            foreach (var edge in list)
            {
                var _await = (DSLAwait)GetInstance("DSLAwait");
                _await.id = System.Guid.NewGuid().ToString("D");
                _await.DisplayName = $"await[{i}]{dslasync.DisplayName}";
                dslasync.items = new List<DSLBaseActivity>() { _await }.ToArray();
                _r.AddRange(DSLAwaitFill(_await, flw, edge));
                i++;
            }
            return _r;
        }

        /// <summary>
        /// Walks from the edge's target along nextId[0] until it reaches a node whose typeName is
        /// "await", adding an activity for each node on the way. A nested async gets a join id
        /// "await"+id, its own awaits, and a DSLNop carrying that join id.
        /// </summary>
        List<String> DSLAwaitFill(DSLAwait _await, flowWrapper flw, flowWrapperEdge edge)
        {
            var node = flw.Nodes.SingleOrDefault(x => x.id == edge.toId);
            List<String> _r = new List<string>();

            // startID is left unset when the edge leads straight to an await node.
            if (node.typeName != "await")
            {
                _await.startID = node.id;
            }

            while (node.typeName != "await")
            {
                var nextNode = GetInstance(node.typeName);
                nextNode.id = node.id;
                nextNode.DisplayName = node.name;
                _r.Add(node.id);
                foreach (var p in node.Properties)
                {
                    nextNode.Properties.Add(p.Key, p.Value);
                }
                var edgelist = flw.Edges.Where(p => p.fromId.StartsWith(nextNode.id));
                if (nextNode is DSLAsync)
                {
                    nextNode.nextId.Add("await" + nextNode.id);
                    _r.AddRange(DSLAsyncFill(nextNode as DSLAsync, flw, edgelist));
                    _await.items = new List<DSLBaseActivity>() { new DSLNop() { id = "await" + nextNode.id, DisplayName = "await" } }.ToArray();
                }
                else
                {
                    foreach (var e in edgelist)
                    {
                        nextNode.nextId.Add(e.toId);
                    }
                }
                _await.items = new List<DSLBaseActivity>() { nextNode }.ToArray();
                // Only the first link is followed, so a node with several edges continues down
                // just one of them.
                node = flw.Nodes.SingleOrDefault(x => x.id == nextNode.nextId[0]);
            }
            return _r;
        }

        /// <summary>
        /// DSLAuthorization, DSLPermission and DSLEndpointRouter are renamed with an "Activity"
        /// suffix before the lookup. Until a constructor has set _dsl, every name goes straight to
        /// GetInstanceOld.
        /// </summary>
        public static DSLBaseActivity GetInstance(string typename)
        {
            DSLBaseActivity _ret = new DSLNop();
            switch (typename)
            {
                case "DSLAuthorization":
                    typename = "DSLAuthorizationActivity";
                    break;
                case "DSLPermission":
                    typename = "DSLPermissionActivity";
                    break;
                case "DSLEndpointRouter":
                    typename = "DSLEndpointRouterActivity";
                    break;
            }
            if (_dsl != null)
            {
                Type _t = ZingyPluginsCore.GetType(typename);
                // A type name no add-on holds takes the fixed mapping, so an end node finishes the
                // flow and unrecognised nodes compile as no-ops.
                if (_t != null)
                {
                    _ret = (DSLBaseActivity)Activator.CreateInstance(_t);
                }
                else
                {
                    _ret = GetInstanceOld(typename);
                }
            }
            else
            {
                _ret = GetInstanceOld(typename);
            }
            return _ret;
        }
        /// <summary>
        /// Fixed mapping that takes both the short and the "Activity" spellings; any other name
        /// gives a plain DSLNop.
        /// </summary>
        public static DSLBaseActivity GetInstanceOld(string typename)
        {
            DSLBaseActivity _ret = new DSLNop();
            switch (typename)
            {
                case "start":
                    _ret = new DSLNop();
                    break;
                case "end":
                    _ret = new DSLNop() { IsFinish = true };
                    break;
                case "DSLFLowCall":
                    _ret = new DSLFLowCall();
                    break;
                case "DSLAuthorization":
                case "DSLAuthorizationActivity":
                    _ret = new DSLAuthorizationActivity();
                    break;
                case "DSLPermission":
                case "DSLPermissionActivity":
                    _ret = new DSLPermissionActivity();
                    break;
                case "DSLEndpointRouter":
                case "DSLEndpointRouterActivity":
                    _ret = new DSLEndpointRouterActivity();
                    break;
                case "DSLVar":
                    _ret = new DSLVar();
                    break;
                case "DSLJRPC":
                    _ret = new DSLJRPC();
                    break;
            }
            return _ret;
        }

    }
}
