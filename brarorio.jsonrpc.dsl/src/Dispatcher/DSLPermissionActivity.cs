// Stands in for the server's permission service, which is not part of this code: it passes the request on.
using brarorio.jsonrpc.dsl.Core;

namespace brarorio.jsonrpc.dsl.Dispatcher
{
    public class DSLPermissionActivity : DSLBaseActivity
    {
    }
}
