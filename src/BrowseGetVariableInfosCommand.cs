/*
 * Gets the handle's variable count, then asks the native layer for SymbolInfo records for all of
 * them, starting at index 0. It replies with OK, the count and, for each variable, its name, type
 * name, TypeId, Size and Access. A failed count or info call replies with only that error code.
 */
using System.IO;
using System.Runtime.InteropServices;

using IECVarAccessCommon = _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowseGetVariableInfosCommand : HandleCommandBase {
        internal BrowseGetVariableInfosCommand( BinaryReader br ) : base( br ) {}
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {

            uint uiCount = 0;

            var result = IECVarAccessCommon.PInvoke.BrowseGetCount( _handle, ref uiCount );
            if (result == IECVarAccessCommon.ErrorCodes.OK) {

                var descriptions = new IECVarAccessCommon.PInvoke.SymbolInfo[uiCount];

                result = IECVarAccessCommon.PInvoke.BrowseGetVariableInfo( _handle, 0, uiCount, descriptions );
                if (result == IECVarAccessCommon.ErrorCodes.OK) {
                    WriteResult( bw, IECVarAccessCommon.ErrorCodes.OK );

                    bw.Write( uiCount );
                    foreach (var description in descriptions) {
                        bw.Write( Marshal.PtrToStringAnsi( description.SymbolNamePtr ) );  //NameStrings as ANSI (ISO-8859-1)
                        bw.Write( Marshal.PtrToStringAnsi( description.TypeNamePtr ) );    //NameStrings as ANSI (ISO-8859-1)
                        bw.Write( description.TypeId );
                        bw.Write( description.Size );
                        // Access is cast to uint before writing, so the client reads four bytes
                        // here whatever Access's declared type is.
                        bw.Write( (uint)description.Access );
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
