using brarorio.jsonrpc.dsl.Core;

namespace brarorio.jsonrpc.dsl.DSLComponents
{
    /// <summary>
    /// Does nothing: start, end, join and unknown nodes.
    /// </summary>
    public class DSLNop : DSLBaseActivity
    {
    }
}
