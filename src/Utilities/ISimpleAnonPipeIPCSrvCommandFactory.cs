using System.IO;

namespace _3S.ElreVia.Utilities {
    /// <summary>
    /// Makes the command for a tag, reading its payload from the reader; null for an unknown tag.
    /// </summary>
    public interface ISimpleAnonPipeIPCSrvCommandFactory {
        ISimpleAnonPipeIPCCommand CreateCommand( uint tag, BinaryReader reader );
    }
}
