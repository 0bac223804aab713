/*
 * Declares an empty internal class named mnConsoleLogger, with no members.
 */
using Microsoft.Extensions.Logging;

namespace brarorio.app.compile
{
    class mnConsoleLogger
    {
    }
}
