using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json.Linq;

namespace brarorio.jsonrpc.dsl.Core
{
    /// <summary>
    /// The data one run of a flow works on.
    /// </summary>
    public class DSLDataContext
    {
        public JObject Local { get; set; } = new JObject();
        public JObject Datagram { get; set; } = new JObject();
        public JObject Environment { get; set; } = new JObject();
        public JObject Output { get; set; } = new JObject();
        public string FlowID { get; set; }
        public string ProcessID { get; set; }
        public IMemoryCache Cache { get; set; }
        public string MessageError { get; set; }

        public void SetData(JObject local, JObject environment, JObject datagram, JObject output)
        {
            Local = local ?? new JObject();
            Environment = environment ?? new JObject();
            Datagram = datagram ?? new JObject();
            Output = output ?? new JObject();
        }

        /// <summary>
        /// A copy of the context as one object {"local", "datagram", "environment", "output"}.
        /// </summary>
        internal JObject Root()
        {
            return new JObject
            {
                ["local"] = Local.DeepClone(),
                ["datagram"] = Datagram.DeepClone(),
                ["environment"] = Environment.DeepClone(),
                ["output"] = Output.DeepClone()
            };
        }

        /// <summary>
        /// A value starting with '$' is a JSONPath read from Root(); any other is taken as written.
        /// </summary>
        internal JToken Eval(string value)
        {
            if (!value.StartsWith("$")) return new JValue(value);
            return Root().SelectToken(value) ?? JValue.CreateNull();
        }
    }
}
