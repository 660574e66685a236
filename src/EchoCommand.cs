/*
 * Reads one uint from the request and sends it back followed by an OK result. Here the value comes
 * before the result code, unlike the other replies.
 */
using System.IO;

using _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class EchoCommand : CommandBase {
        uint _data;
        internal EchoCommand( BinaryReader br ) {
            _data = br.ReadUInt32();
        }
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            bw.Write( _data );
            WriteResult( bw, ErrorCodes.OK );
        }
    }
}
