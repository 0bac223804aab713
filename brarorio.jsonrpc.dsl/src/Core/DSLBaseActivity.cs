using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Zennolia.Debug;
using Zingy.helpers;

namespace brarorio.jsonrpc.dsl.Core
{
    /// <summary>
    /// A flow step. Steps that hold children (flow, async, await) run them as a chain.
    /// </summary>
    public class DSLBaseActivity
    {
        DSLBaseActivity parent;
        List<DSLBaseActivity> _items = new List<DSLBaseActivity>();

        public string id { get; set; }
        public string DisplayName { get; set; }
        public bool IsFlowEvent { get; set; }
        public bool IsFinish { get; set; }
        public Dictionary<string, mnField> Properties { get; set; } = new Dictionary<string, mnField>();
        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
        public List<string> nextId { get; set; } = new List<string>();

        /// <summary>
        /// Reading gives a copy of the children; assigning appends the given ones and makes this their parent.
        /// </summary>
        public DSLBaseActivity[] items
        {
            get { return _items.ToArray(); }
            set
            {
                foreach (var a in value)
                {
                    if (!_items.Contains(a)) _items.Add(a);
                    a.parent = this;
                }
            }
        }

        public DSLBaseActivity GetParent()
        {
            return parent;
        }

        public void RemoveItem(string id)
        {
            _items.RemoveAll(a => a.id == id);
        }

        public virtual void Execute(DSLDataContext dc)
        {
        }

        /// <summary>
        /// The id of the step after this one, or null when the chain ends here.
        /// </summary>
        public virtual string GetNextId(DSLDataContext dc)
        {
            return nextId.Count > 0 ? nextId[0] : null;
        }

        protected virtual ILogger GetLogger()
        {
            return parent?.GetLogger();
        }

        protected DSLFlow GetFlow()
        {
            DSLBaseActivity a = this;
            while (a != null && !(a is DSLFlow)) a = a.parent;
            return (DSLFlow)a;
        }

        /// <summary>
        /// The property's value: a value starting with '$' is a JSONPath over the context, any other is taken as written.
        /// </summary>
        protected JToken GetValue(string name, DSLDataContext dc)
        {
            if (!Properties.TryGetValue(name, out mnField f) || f?.Value == null) return null;
            return dc.Eval(f.Value);
        }

        protected string GetText(string name, DSLDataContext dc)
        {
            var t = GetValue(name, dc);
            return t == null || t.Type == JTokenType.Null ? null : t.ToString();
        }

        /// <summary>
        /// Runs the children from startId until a step finishes, has no next step, or points outside them.
        /// </summary>
        protected void RunChain(DSLDataContext dc, string startId)
        {
            var act = _items.FirstOrDefault(a => a.id == startId);
            while (act != null)
            {
                act.Execute(dc);
                GetLogger()?.LogInformation("step {id} {name}", act.id, act.DisplayName);
                if (act.IsFinish) break;
                var next = act.GetNextId(dc);
                if (next == null) break;
                ZennoliaDebugger.Instance.Hold(act.id + "_" + next, dc);
                act = _items.FirstOrDefault(a => a.id == next);
            }
        }
    }
}
