using System;
using System.IO;

using _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    /// <summary>
    /// Starts browsing; the request is the handle and a successful reply adds the browse instance
    /// handle.
    /// </summary>
    class BrowseStartCommand : HandleCommandBase {
        internal BrowseStartCommand( BinaryReader br ) : base( br ) {}
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            var instance = PInvoke.BrowseStart( _handle ); //this method does not return any error codes, so we will test instance for != NULL
            // Null is the only failure signal, so it is reported as Unknown with no handle
            // following.
            if (instance == IntPtr.Zero) {
                WriteResult( bw, ErrorCodes.Unknown );
                return;
            }

            WriteResult( bw, ErrorCodes.OK );
            WriteIntPtrAsULong( bw, instance );
       }
    }
}
