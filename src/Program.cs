using System;

using _3S.ElreVia.Utilities;

namespace IECVarAccessBrowsingProxy {
    static class Program {
        internal static SimpleAnonPipeIPCSrvTracing Tracing {
            get { return s_tracing; }
        }
        static SimpleAnonPipeIPCSrvTracing s_tracing;
        [STAThread]
        static void Main( string[] args ) {
            // Handles are truncated to 32 bits and the native library is linked as x86, so a
            // 64-bit run is refused.
            if (IntPtr.Size == 8) {
                throw new ApplicationException( "This executable does not support compilation/execution as 64-Bit process" );
            }

            // Created before the try block so the catch handler can always log.
            s_tracing               = new SimpleAnonPipeIPCSrvTracing( "IECVarAccProxy: " );

            try 
            {
                var execCtx             = new ExecutionContext();
                var cmdFactory          = new CommandFactory();
                // The last argument is the reply to an unknown command tag.
                SimpleAnonPipeIPCSrv server = new SimpleAnonPipeIPCSrv( execCtx, cmdFactory, s_tracing, 1001 );

                s_tracing.Info( "starting" );
                // Blocks, serving commands, until the pipe ends or Shutdown arrives.
                server.Execute(); 
                s_tracing.Info( "finished" );
            } catch (Exception e) 
            {
                s_tracing.ErrorForced( "Unhandled exception: " + e.ToString() );

                //Do not show a dialog in case of an exception. Client shall be able to differentiate between process errors and the dialog with this exception.
                // - calling application shall terminate execution - the proxy is (mostly) broken
                // - NO POP-UP!! this would block the killing of this process
                s_tracing.Info("silently closing due to exception");
            }
        }
    }
}
