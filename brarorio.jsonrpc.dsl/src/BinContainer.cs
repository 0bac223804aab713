using System.Collections.Generic;
using brarorio.jsonrpc.dsl.Core;
using Newtonsoft.Json.Linq;

namespace brarorio.dsl.bin
{
    /// <summary>
    /// The compiled application: environment resources and flows by id.
    /// </summary>
    public class BinContainer
    {
        public Dictionary<string, JObject> Environment { get; set; } = new Dictionary<string, JObject>();
        public Dictionary<string, DSLFlow> FlowSet { get; set; } = new Dictionary<string, DSLFlow>();

        /// <summary>
        /// Hands this container to every flow, so a flow call can reach the others.
        /// </summary>
        public void InitPooling()
        {
            foreach (var f in FlowSet.Values) f.binContainer = this;
        }
    }
}
