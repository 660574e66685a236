/*
 * Passes the request's handle to native BrowseFinish and replies with only the error code it
 * returns, sent as a uint.
 */
using System.IO;

using IECVarAccessCommon = _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowseFinishCommand : HandleCommandBase {
        internal BrowseFinishCommand(BinaryReader br) : base(br) { }
        internal override void Execute(BinaryWriter bw, ExecutionContext context) {
            WriteResult(bw, IECVarAccessCommon.PInvoke.BrowseFinish(_handle));
        }
    }
}
