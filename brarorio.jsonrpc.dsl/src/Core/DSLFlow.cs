/*
 * Runs a flow as one activity: Execute walks the flow's own chain of steps from startID on the
 * caller's context, and logging goes to the logger set here or, when none is set, the base one.
 */
using brarorio.dsl.bin;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace brarorio.jsonrpc.dsl.Core
{
    public class DSLFlow : DSLBaseActivity
    {
        ILogger logger;

        public string Description { get; set; }
        public string startID { get; set; }
        public string ProcessId { get; set; }

        /// <summary>
        /// Not serialized; DSLFLowCall looks up the flows it calls in this container's FlowSet.
        /// </summary>
        [JsonIgnore]
        public BinContainer binContainer { get; set; }

        public void SetLogger(ILogger logger)
        {
            this.logger = logger;
        }

        protected override ILogger GetLogger()
        {
            return logger ?? base.GetLogger();
        }

        public override void Execute(DSLDataContext dc)
        {
            RunChain(dc, startID);
        }
    }
}
