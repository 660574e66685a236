/*
 * Reads a handle and then one string from the request, and replies with the result code of native
 * Configure on that pair.
 */
using System.IO;

using _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowsingConfigureCommand : HandleCommandBase {
        internal BrowsingConfigureCommand( BinaryReader br ) : base( br ) {
            _ini = br.ReadString();
        }
        internal override void Execute( BinaryWriter bw, ExecutionContext context ) {
            WriteResult( bw, PInvoke.Configure( _handle, _ini ) );
        }
        readonly string _ini;
    }
}
