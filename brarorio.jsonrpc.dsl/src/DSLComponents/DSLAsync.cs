using brarorio.jsonrpc.dsl.Core;

namespace brarorio.jsonrpc.dsl.DSLComponents
{
    /// <summary>
    /// Runs each branch in turn; its next step is its join node.
    /// </summary>
    public class DSLAsync : DSLBaseActivity
    {
        public override void Execute(DSLDataContext dc)
        {
            foreach (var a in items)
            {
                if (a is DSLAwait) a.Execute(dc);
            }
        }
    }

    /// <summary>
    /// One branch of an async: runs its items from startID until the next id leaves them.
    /// </summary>
    public class DSLAwait : DSLBaseActivity
    {
        public string startID { get; set; }

        public override void Execute(DSLDataContext dc)
        {
            RunChain(dc, startID);
        }
    }
}
