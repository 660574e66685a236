/*
 * Base for the proxy's own commands. The server calls the interface Execute, which casts its
 * context to ExecutionContext and runs the command's own Execute; helpers write reply fields.
 */
using System;
using System.IO;

using _3S.ElreVia.Utilities;
using IECVarAccessCommon = _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    abstract class CommandBase : ISimpleAnonPipeIPCCommand {
        internal abstract void Execute( BinaryWriter bw, ExecutionContext context );
        protected void WriteResult( BinaryWriter bw, IECVarAccessCommon.ErrorCodes result ) 
        {
            bw.Write( (uint)result );
        }
        
        protected void WriteIntPtrAsULong( BinaryWriter bw, IntPtr intPtr )
        {
            // Zero-extends through uint, so a pointer of 0x80000000 goes out as 2147483648 rather
            // than as a sign-extended negative value.
            bw.Write((ulong)(uint)intPtr.ToInt32());
        }
        
        public void Execute( BinaryWriter writer, SimpleAnonPipeIPCExecutionContextBase executionContext ) {
            this.Execute(writer, (ExecutionContext)executionContext);
        }
    }
}
