/*
 * Turns each request tag from the pipe server into a command object and passes it the reader, so
 * the command's constructor consumes its request arguments before the server calls Execute.
 * Handle-taking commands read their 64-bit handle first through HandleCommandBase, then any
 * strings of their own. Echo reads one uint, while BrowsingCreate and ProtocolVersion read
 * nothing.
 */
using System.IO;

using _3S.ElreVia.Utilities;
using _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class CommandFactory : ISimpleAnonPipeIPCSrvCommandFactory {
        public ISimpleAnonPipeIPCCommand CreateCommand( uint tag, BinaryReader reader ) {
            // The tag is cast straight to ProxyCommandId. A value that matches no case returns
            // null, which leaves the reply for an unknown tag to the server.
            switch ((ProxyCommandId)tag) {
                case ProxyCommandId.Echo:                      return new EchoCommand( reader );
                case ProxyCommandId.ProtocolVersion:           return new ProtocolVersionCommand();

                case ProxyCommandId.BrowsingCreate:            return new BrowsingCreateCommand();
                case ProxyCommandId.BrowsingDestroy:           return new BrowsingDestroyCommand( reader );
                case ProxyCommandId.BrowsingConfigure:         return new BrowsingConfigureCommand(reader);
                case ProxyCommandId.BrowsingSetLogFile:        return new BrowsingSetLogFileCommand(reader);
                case ProxyCommandId.BrowsingUploadFile:        return new BrowsingUploadFileCommand(reader);
                case ProxyCommandId.BrowsingConnect:           return new BrowsingConnectCommand(reader);
                case ProxyCommandId.BrowsingDisconnect:        return new BrowsingDisconnectCommand(reader);

                case ProxyCommandId.BrowseFinish:              return new BrowseFinishCommand( reader );
                case ProxyCommandId.BrowseGetVariableNames:    return new BrowseGetVariableNamesCommand( reader );
                case ProxyCommandId.BrowseGetVariableInfos:    return new BrowseGetVariableInfosCommand( reader );
                case ProxyCommandId.BrowseStart:               return new BrowseStartCommand( reader );
                case ProxyCommandId.BrowseGetApplicationNames: return new BrowseGetApplicationNamesCommand( reader );
                case ProxyCommandId.BrowseGetEnumTypeInfos:    return new BrowseGetEnumTypeInfosCommand(reader);
                 
                // Shutdown is answered by the library's own shutdown command rather than by a
                // proxy command.
                case ProxyCommandId.Shutdown:                  return new SimpleAnonPipeIPCShutdownCommand( 0 );
                default: return null;
            }            
        }
    }
}
