/*
 * Calls native Destroy on the request's handle and replies with its result code; no other request
 * data is read.
 */
using System.IO;

using IECVarAccessCommon = _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowsingDestroyCommand : HandleCommandBase {
        internal BrowsingDestroyCommand( BinaryReader br ) : base( br ) {}
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            WriteResult( bw, IECVarAccessCommon.PInvoke.Destroy( _handle ) );
        }
    }
}
