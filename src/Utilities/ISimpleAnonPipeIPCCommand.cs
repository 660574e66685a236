using System.IO;

namespace _3S.ElreVia.Utilities {
    /// <summary>
    /// A request served by SimpleAnonPipeIPCSrv: its payload is read when it is created, Execute
    /// writes the reply.
    /// </summary>
    public interface ISimpleAnonPipeIPCCommand {
        void Execute( BinaryWriter writer, SimpleAnonPipeIPCExecutionContextBase executionContext );
    }
}
