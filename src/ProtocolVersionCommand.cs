/*
 * Replies with protocol version 1 followed by an OK result, reading no request payload.
 */
using System.IO;

using _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class ProtocolVersionCommand : CommandBase {
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            bw.Write(1u);
            WriteResult( bw, ErrorCodes.OK );
        }
    }
}
