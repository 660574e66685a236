/*
 * Tests the serving loop rather than the library. Echo and ProtocolVersion reply with their value
 * followed by an OK code. The server itself answers an unknown tag with 1001. Both Shutdown and
 * the end of standard input end the process with exit code 0.
 */
using Xunit;

/// <summary>
/// Serving over the pipes: replies in order, unknown tags, Shutdown and end of input.
/// </summary>
public class ServerTests {
    /// <summary>
    /// 1001 is the code the server writes when its factory returns no command for a tag.
    /// </summary>
    const uint Echo = 1, ProtocolVersion = 2, Shutdown = 16, UnknownCommandResult = 1001;

    [Fact]
    public void EchoSendsTheValueBackThenOK() {
        using (var proxy = new ProxyProcess()) {
            proxy.Send( Echo, 42u );
            Assert.Equal( 42u, proxy.Reader.ReadUInt32() );
            Assert.Equal( ProxyProcess.OK, proxy.Reader.ReadUInt32() );
        }
    }

    [Fact]
    public void ProtocolVersionIsOneThenOK() {
        using (var proxy = new ProxyProcess()) {
            proxy.Send( ProtocolVersion );
            Assert.Equal( 1u, proxy.Reader.ReadUInt32() );
            Assert.Equal( ProxyProcess.OK, proxy.Reader.ReadUInt32() );
        }
    }

    [Fact]
    public void UnknownTagGets1001AndTheNextCommandIsServed() {
        using (var proxy = new ProxyProcess()) {
            // Tag 99 has no payload; only the code is written, and the next tag is read normally.
            Assert.Equal( UnknownCommandResult, proxy.Call( 99 ) );
            Assert.Equal( 7u, proxy.Call( Echo, 7u ) );
            Assert.Equal( ProxyProcess.OK, proxy.Reader.ReadUInt32() );
        }
    }

    [Fact]
    public void ShutdownRepliesZeroAndEndsTheProcess() {
        using (var proxy = new ProxyProcess()) {
            Assert.Equal( 0u, proxy.Call( Shutdown ) );
            Assert.True( proxy.Process.WaitForExit( 10000 ) );
            Assert.Equal( 0, proxy.Process.ExitCode );
            // Read returns -1 because standard output closed after the shutdown reply and nothing
            // followed it.
            Assert.Equal( -1, proxy.Reader.Read() );
        }
    }

    [Fact]
    public void EndOfInputEndsTheProcess() {
        using (var proxy = new ProxyProcess()) {
            Assert.Equal( 0, proxy.Exit() );
        }
    }

    [Fact]
    public void A64BitProcessIsRefused() {
        // Plain "mono" runs the proxy as a 64-bit process, which exits nonzero and writes the
        // message to standard error.
        using (var proxy = new ProxyProcess( "mono" )) {
            Assert.NotEqual( 0, proxy.Exit() );
            Assert.Contains( "does not support compilation/execution as 64-Bit process", proxy.Process.StandardError.ReadToEnd() );
        }
    }
}
