/*
 * Picks the branch for a request: the first next id whose sibling step has a name attribute equal
 * to the datagram's method. When none matches, it records the error in the context and throws.
 */
using System;
using System.Linq;
using brarorio.jsonrpc.dsl.Core;

namespace brarorio.jsonrpc.dsl.Dispatcher
{
    /// <summary>
    /// Goes on to the next step whose Attributes["name"] equals the datagram's "method".
    /// </summary>
    public class DSLEndpointRouterActivity : DSLBaseActivity
    {
        public override string GetNextId(DSLDataContext dc)
        {
            var method = (string)dc.Datagram["method"];
            // Without a parent nothing matches, so every method is reported not found.
            var steps = GetParent()?.items ?? new DSLBaseActivity[0];
            var next = nextId.FirstOrDefault(n => steps.Any(a => a.id == n
                && a.Attributes.TryGetValue("name", out var name) && name == method));
            if (next == null)
            {
                dc.MessageError = $"Method not found: {method}";
                throw new InvalidOperationException(dc.MessageError);
            }
            return next;
        }
    }
}
