/*
 * Replies with OK, the handle's variable count and each variable name. The names come as an array
 * of native string pointers covering indexes 0 to count-1 and are converted as ANSI. If the count
 * or the name fetch fails, only that error code is sent.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using IECVarAccessCommon = _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowseGetVariableNamesCommand : HandleCommandBase {
        internal BrowseGetVariableNamesCommand( BinaryReader br ) : base( br ) {}
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {

            uint uiCount = 0;

            var result = IECVarAccessCommon.PInvoke.BrowseGetCount( _handle, ref uiCount );
            if (result == IECVarAccessCommon.ErrorCodes.OK) {
                // One pointer slot per variable for the native call to fill. If it succeeds with a
                // count of zero, the reply is just OK and 0.
                IntPtr[] variableNamesPtrArray = new IntPtr[uiCount];
                result = IECVarAccessCommon.PInvoke.BrowseGetVariables( _handle, 0, uiCount, variableNamesPtrArray );

                if (result == IECVarAccessCommon.ErrorCodes.OK) {
                    WriteResult( bw, IECVarAccessCommon.ErrorCodes.OK );

                    bw.Write( uiCount );
                    foreach (IntPtr namePtr in variableNamesPtrArray) {
                        bw.Write( Marshal.PtrToStringAnsi( namePtr ) );  //NameStrings as ANSI (ISO-8859-1)
                    }
                    return;
                }
                WriteResult( bw, result );
                return;
            }
            WriteResult( bw, result );
        }
    }
}
