using System.Linq;
using brarorio.jsonrpc.dsl.Core;
using Newtonsoft.Json.Linq;

namespace brarorio.jsonrpc.dsl.DSLComponents
{
    /// <summary>
    /// Runs the container's flow named by callid on the same context, once or once per ForEach match.
    /// </summary>
    public class DSLFLowCall : DSLBaseActivity
    {
        public override void Execute(DSLDataContext dc)
        {
            var flow = GetFlow().binContainer.FlowSet[Properties["callid"].Value];
            flow.SetLogger(GetLogger());

            var forEach = Properties.TryGetValue("ForEach", out var fe) ? fe?.Value : null;
            if (string.IsNullOrEmpty(forEach))
            {
                Call(flow, dc);
                return;
            }
            var itemName = GetText("ForEachItem", dc);
            if (string.IsNullOrEmpty(itemName)) itemName = "source";
            foreach (var match in dc.Root().SelectTokens(forEach).ToList())
            {
                dc.Local[itemName] = match;
                Call(flow, dc);
            }
        }

        /// <summary>
        /// Copies each Params record (Name, Value) into Local, then runs the flow.
        /// </summary>
        void Call(DSLFlow flow, DSLDataContext dc)
        {
            if (Properties.TryGetValue("Params", out var ps) && ps != null)
            {
                foreach (var r in ps.Values.Values)
                {
                    dc.Local[r.Values["Name"].Value] = r.Values.TryGetValue("Value", out var v) && v.Value != null ? dc.Eval(v.Value) : JValue.CreateNull();
                }
            }
            flow.Execute(dc);
        }
    }
}
