using System;
using System.Diagnostics;

namespace _3S.ElreVia.Utilities {
    /// <summary>
    /// Tracing of the server process. Standard output carries the replies, so nothing is written
    /// there.
    /// </summary>
    public class SimpleAnonPipeIPCSrvTracing {
        public SimpleAnonPipeIPCSrvTracing( string prefix ) {
            _prefix = prefix;
        }
        /// <summary>
        /// Goes through System.Diagnostics.Trace, so it is silent unless a listener is set.
        /// </summary>
        public void Info( string message ) {
            Trace.WriteLine( _prefix + message );
        }
        /// <summary>
        /// Always written to standard error.
        /// </summary>
        public void ErrorForced( string message ) {
            Console.Error.WriteLine( _prefix + message );
        }
        readonly string _prefix;
    }
}
