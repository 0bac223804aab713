using System.Collections.Generic;
using System.Threading;
using brarorio.jsonrpc.dsl.Core;
using Newtonsoft.Json.Linq;

namespace Zennolia.Debug
{
    public delegate void OnDebugStep(DebuggerEvent e);

    /// <summary>
    /// A stop of the flow on an edge: the edge id "sourceId_targetId" and copies of the context data.
    /// </summary>
    public class DebuggerEvent
    {
        public string ActivityID { get; set; }
        public JObject Local { get; set; }
        public JObject Output { get; set; }
    }

    /// <summary>
    /// Holds a running flow on breakpoint edges (or on every edge while Step is on) until Next.
    /// </summary>
    public class ZennoliaDebugger
    {
        readonly ManualResetEvent resume = new ManualResetEvent(false);
        bool active;

        public static ZennoliaDebugger Instance { get; } = new ZennoliaDebugger();

        public List<string> Breakpoints { get; } = new List<string>();
        public OnDebugStep OnDebug { get; set; }
        public bool Step { get; set; }

        /// <summary>
        /// Turning it off lets a held flow go on.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                if (!value) resume.Set();
            }
        }

        /// <summary>
        /// Lets the held flow go on: to the next breakpoint (true) or to the next edge (false).
        /// </summary>
        public void Next(bool toBreakpoint)
        {
            Step = !toBreakpoint;
            resume.Set();
        }

        /// <summary>
        /// Called by a chain on each edge it takes.
        /// </summary>
        public void Hold(string edgeId, DSLDataContext dc)
        {
            if (!Active || !(Step || Breakpoints.Contains(edgeId))) return;
            resume.Reset();
            OnDebug?.Invoke(new DebuggerEvent
            {
                ActivityID = edgeId,
                Local = (JObject)dc.Local.DeepClone(),
                Output = (JObject)dc.Output.DeepClone()
            });
            if (Active) resume.WaitOne();
        }
    }
}
