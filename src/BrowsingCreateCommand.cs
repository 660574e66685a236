using System;
using System.IO;

using _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    /// <summary>
    /// Creates a native browsing instance; the request has no payload.
    /// </summary>
    class BrowsingCreateCommand : CommandBase {
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            IntPtr handle = PInvoke.Create();  //this method does not return any error codes, so we will test handle for != NULL
            // A null handle is the only failure signal, so it is reported as Unknown.
            if (handle == IntPtr.Zero) {
                WriteResult( bw, ErrorCodes.Unknown );
                return;
            }
            // The handle is written only after OK, so on failure the reply holds just the code.
            WriteResult( bw, ErrorCodes.OK );
            WriteIntPtrAsULong( bw, handle );
        }
    }
}
