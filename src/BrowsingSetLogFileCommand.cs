/*
 * Reads a handle and then a log file path string, and replies with the result code of native
 * SetLogFile given both.
 */
using System.IO;

using _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowsingSetLogFileCommand : HandleCommandBase {
        internal BrowsingSetLogFileCommand( BinaryReader br ) : base( br ) {
            _logFile = br.ReadString();
        }
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            WriteResult( bw, PInvoke.SetLogFile( _handle, _logFile ) );
        }
        readonly string _logFile;
    }
}
