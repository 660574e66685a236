using System;
using System.IO;

namespace _3S.ElreVia.Utilities {
    /// <summary>
    /// Serves commands over the process's standard input and output, which the client redirects
    /// to anonymous pipes: a uint tag, then the command's payload; the reply is flushed before the
    /// next tag is read.
    /// </summary>
    public class SimpleAnonPipeIPCSrv {
        public SimpleAnonPipeIPCSrv( SimpleAnonPipeIPCExecutionContextBase executionContext, ISimpleAnonPipeIPCSrvCommandFactory commandFactory,
                                     SimpleAnonPipeIPCSrvTracing tracing, uint unknownCommandResult ) {
            _executionContext     = executionContext;
            _commandFactory       = commandFactory;
            _tracing              = tracing;
            _unknownCommandResult = unknownCommandResult;
        }

        /// <summary>
        /// Returns when standard input ends before a tag, or after the reply to a shutdown command.
        /// </summary>
        public void Execute() {
            using (var reader = new BinaryReader( Console.OpenStandardInput() ))
            using (var writer = new BinaryWriter( Console.OpenStandardOutput() )) {
                while (true) {
                    uint tag;
                    try {
                        tag = reader.ReadUInt32();
                    } catch (EndOfStreamException) {
                        return;
                    }

                    var command = _commandFactory.CreateCommand( tag, reader );
                    if (command == null) {
                        _tracing.ErrorForced( "unknown command tag " + tag );
                        writer.Write( _unknownCommandResult );
                        writer.Flush();
                        continue;
                    }

                    command.Execute( writer, _executionContext );
                    writer.Flush();
                    if (command is SimpleAnonPipeIPCShutdownCommand) {
                        return;
                    }
                }
            }
        }

        readonly SimpleAnonPipeIPCExecutionContextBase _executionContext;
        readonly ISimpleAnonPipeIPCSrvCommandFactory _commandFactory;
        readonly SimpleAnonPipeIPCSrvTracing _tracing;
        readonly uint _unknownCommandResult;
    }
}
