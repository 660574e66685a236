using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

/// <summary>
/// The built proxy, started as a client starts it: standard input and output redirected, the
/// stand-in controller library on LD_LIBRARY_PATH. Killed if it is still running after a minute,
/// so that a hung read fails instead of blocking the run.
/// </summary>
sealed class ProxyProcess : IDisposable {
    public const uint OK = 0, Unknown = 1;

    public ProxyProcess( string runtime = "mono32" ) {
        var info = new ProcessStartInfo( runtime, Setting( "ProxyExe" ) ) {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        };
        info.Environment["LD_LIBRARY_PATH"] = Setting( "StubLibraryDir" );
        Process = Process.Start( info );
        Writer = new BinaryWriter( Process.StandardInput.BaseStream );
        Reader = new BinaryReader( Process.StandardOutput.BaseStream );
        _watchdog = new Timer( _ => Process.Kill(), null, 60000, Timeout.Infinite );
    }

    public readonly Process Process;
    public readonly BinaryWriter Writer;
    public readonly BinaryReader Reader;

    /// <summary>
    /// Writes a request: the tag, then the payload's values in order (ulong, uint or string).
    /// </summary>
    public void Send( uint tag, params object[] payload ) {
        Writer.Write( tag );
        foreach (var value in payload) {
            switch (value) {
                case ulong handle: Writer.Write( handle ); break;
                case uint number:  Writer.Write( number ); break;
                default:           Writer.Write( (string)value ); break;
            }
        }
        Writer.Flush();
    }

    /// <summary>
    /// Sends a request and reads the reply's leading result code.
    /// </summary>
    public uint Call( uint tag, params object[] payload ) {
        Send( tag, payload );
        return Reader.ReadUInt32();
    }

    /// <summary>
    /// Sends a request whose reply is OK and a handle (BrowsingCreate, BrowseStart).
    /// </summary>
    public ulong CallForHandle( uint tag, params object[] payload ) {
        Xunit.Assert.Equal( OK, Call( tag, payload ) );
        return Reader.ReadUInt64();
    }

    /// <summary>
    /// Closes standard input and returns the exit code.
    /// </summary>
    public int Exit() {
        Writer.Close();
        Process.WaitForExit();
        return Process.ExitCode;
    }

    public void Dispose() {
        _watchdog.Dispose();
        if (!Process.HasExited) {
            Process.Kill();
        }
        Process.Dispose();
    }

    static string Setting( string key ) {
        return typeof( ProxyProcess ).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First( a => a.Key == key ).Value;
    }

    readonly Timer _watchdog;
}
