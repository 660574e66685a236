/*
 * Reads a handle, then _pathPlc and _pathHost in that order, and replies with the result code of
 * native UploadFile given all three. The client must send the strings in that same order.
 */
using System.IO;

using _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowsingUploadFileCommand : HandleCommandBase {
        internal BrowsingUploadFileCommand( BinaryReader br ) : base( br ) {
            _pathPlc = br.ReadString();
            _pathHost = br.ReadString();
        }
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            WriteResult( bw, PInvoke.UploadFile( _handle, _pathPlc, _pathHost ) );
        }
        readonly string _pathPlc;
        readonly string _pathHost;
    }
}
