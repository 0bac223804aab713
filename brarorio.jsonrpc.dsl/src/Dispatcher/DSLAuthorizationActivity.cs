// Stands in for the server's sign-in service, which is not part of this code: it passes the request on.
using brarorio.jsonrpc.dsl.Core;

namespace brarorio.jsonrpc.dsl.Dispatcher
{
    public class DSLAuthorizationActivity : DSLBaseActivity
    {
    }
}
