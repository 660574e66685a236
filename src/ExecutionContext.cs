/*
 * Empty subclass that gives commands a proxy-specific type for the server's execution context.
 */
using _3S.ElreVia.Utilities;

namespace IECVarAccessBrowsingProxy {
    class ExecutionContext : SimpleAnonPipeIPCExecutionContextBase {
    }
}
