/*
 * Asks the native layer how many application names the handle has, fetches each name by index as
 * an ANSI string, and replies with OK, the count and the names. Any failure, in the count or in a
 * single name, sends only that error code, so a client never receives a partial list.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using IECVarAccessCommon = _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowseGetApplicationNamesCommand : HandleCommandBase {
        internal BrowseGetApplicationNamesCommand( BinaryReader br ) : base( br ) {}
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {

            uint uiCount = 0;

            var result = IECVarAccessCommon.PInvoke.BrowseGetApplicationCount( _handle, ref uiCount );
            if (result == IECVarAccessCommon.ErrorCodes.OK)
            {
                string[] applicationNames = new string[uiCount];

                for (uint uiIndex = 0; uiIndex < uiCount; uiIndex++) 
                {
                    // ReadApplicationName signals failure by returning null and hands the native
                    // code back through result. With a count of 3 and the second call failing, the
                    // loop stops at index 1, and that code is the whole reply.
                    applicationNames[uiIndex] = ReadApplicationName(uiIndex, out result);
                    if (applicationNames[uiIndex] == null)
                    {
                        //Error, do not send data
                        WriteResult(bw, result);
                        return;
                    }
                }

                //Send data to caller
                WriteResult( bw, IECVarAccessCommon.ErrorCodes.OK );

                bw.Write( uiCount );
                for (int i = 0; i < applicationNames.Length; i++)
                {
                    bw.Write( applicationNames[i] );
                }
                return;
            }
            WriteResult( bw, result );

        }

        string ReadApplicationName(uint index, out IECVarAccessCommon.ErrorCodes result)
        {
            IntPtr applicationNamePtr = IntPtr.Zero;

            result = IECVarAccessCommon.PInvoke.BrowseGetApplicationName(_handle, index, ref applicationNamePtr);

            if (result == IECVarAccessCommon.ErrorCodes.OK)
            {
                
                return Marshal.PtrToStringAnsi(applicationNamePtr);  //ApplicationNameStrings as ANSI (ISO-8859-1)
            }

            return null;
        }
    }
}
