using System.IO;

namespace _3S.ElreVia.Utilities {
    /// <summary>
    /// Replies with its code; the server stops serving once that reply is flushed.
    /// </summary>
    public class SimpleAnonPipeIPCShutdownCommand : ISimpleAnonPipeIPCCommand {
        public SimpleAnonPipeIPCShutdownCommand( uint code ) {
            _code = code;
        }
        public void Execute( BinaryWriter writer, SimpleAnonPipeIPCExecutionContextBase executionContext ) {
            writer.Write( _code );
        }
        readonly uint _code;
    }
}
