namespace _3S.ElreVia.Utilities {
    /// <summary>
    /// Base of the context that the server hands to every command it executes.
    /// </summary>
    public abstract class SimpleAnonPipeIPCExecutionContextBase {
    }
}
