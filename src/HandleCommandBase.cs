/*
 * Reads the 64-bit handle that starts each handle-taking request and narrows it to a 32-bit
 * IntPtr.
 */
using System.IO;
using System;

namespace IECVarAccessBrowsingProxy {
    abstract class HandleCommandBase : CommandBase {
        protected readonly IntPtr _handle;
        protected HandleCommandBase( BinaryReader br ) {
            _handle = new IntPtr((int)br.ReadUInt64());
        }
    }
}
