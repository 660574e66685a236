/*
 * Calls native Connect on the request's handle and replies with its result code; no other request
 * data is read.
 */
using System.IO;

using _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowsingConnectCommand : HandleCommandBase {
        internal BrowsingConnectCommand( BinaryReader br ) : base( br ) {}
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            WriteResult( bw, PInvoke.Connect( _handle ) );
        }
    }
}
