/*
 * Calls native Disconnect on the request's handle and replies with its result code; no other
 * request data is read.
 */
using System.IO;

using IECVarAccessCommon = _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowsingDisconnectCommand : HandleCommandBase {
        internal BrowsingDisconnectCommand( BinaryReader br ) : base( br ) {}
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            WriteResult( bw, IECVarAccessCommon.PInvoke.Disconnect( _handle ) );
        }
    }
}
