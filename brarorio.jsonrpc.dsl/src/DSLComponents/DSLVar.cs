using brarorio.jsonrpc.dsl.Core;

namespace brarorio.jsonrpc.dsl.DSLComponents
{
    /// <summary>
    /// Sets Local[Variable] to its Value.
    /// </summary>
    public class DSLVar : DSLBaseActivity
    {
        public override void Execute(DSLDataContext dc)
        {
            dc.Local[GetText("Variable", dc)] = GetValue("Value", dc);
        }
    }
}
