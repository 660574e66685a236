/*
 * Drives the browsing commands end to end against a fresh proxy process per test, sending raw tags
 * and reading replies field by field. Each reply starts with a uint result code, and a payload
 * follows only on OK. Because the reads share one pipe, a test that reads too few or too many
 * fields would misread every later reply. The Ini text is both the configuration sent to the
 * library and the source of the expected values.
 */
using System.IO;
using Xunit;

/// <summary>
/// The browsing commands end to end, through the proxy and the stand-in controller library,
/// whose controller is the one the configured ini describes.
/// </summary>
public class BrowsingTests {
    /// <summary>
    /// Copies of the ProxyCommandId values, kept in step by hand.
    /// </summary>
    const uint Create = 3, Destroy = 4, Configure = 5, SetLogFile = 6, UploadFile = 7, Connect = 8, Disconnect = 9;
    const uint BrowseFinish = 10, VariableNames = 11, VariableInfos = 12, BrowseStart = 13, ApplicationNames = 14, EnumTypeInfos = 15;
    /// <summary>
    /// Variable lines read name;type;typeId;size;access, so iCounter gives INT, 3, 2, 1. The Enum
    /// line reads name;base type;size;label=value pairs. The two Application lines give the two
    /// application names.
    /// </summary>
    const string Ini =
        "[Controller]\r\n" +
        "Application=Application\r\n" +
        "Application=Safety\r\n" +
        "Variable=Application.PLC_PRG.iCounter;INT;3;2;1\r\n" +
        "Variable=Application.GVL.rSpeed;REAL;9;4;3\r\n" +
        "Enum=Application.Colour;INT;2;Red=0,Green=1,Blue=255\r\n";

    /// <summary>
    /// A created instance, configured with Ini and connected, and a browse instance over it.
    /// </summary>
    static ulong StartBrowsing( ProxyProcess proxy ) {
        // Create carries no payload; its reply is OK followed by an 8-byte handle.
        ulong handle = proxy.CallForHandle( Create );
        // Configure must come first, because Connect on an unconfigured instance replies Unknown.
        Assert.Equal( ProxyProcess.OK, proxy.Call( Configure, handle, Ini ) );
        Assert.Equal( ProxyProcess.OK, proxy.Call( Connect, handle ) );
        // The returned value is the browse handle, which the browse tests pass on instead of the
        // instance handle.
        return proxy.CallForHandle( BrowseStart, handle );
    }

    [Fact]
    public void CreateAndDestroy() {
        using (var proxy = new ProxyProcess()) {
            ulong handle = proxy.CallForHandle( Create );
            Assert.NotEqual( 0ul, handle );
            Assert.Equal( ProxyProcess.OK, proxy.Call( Destroy, handle ) );
            // A zero handle is rejected with Unknown, not OK.
            Assert.Equal( ProxyProcess.Unknown, proxy.Call( Destroy, 0ul ) );
        }
    }

    [Fact]
    public void ConnectNeedsConfigureAndDisconnectNeedsConnect() {
        using (var proxy = new ProxyProcess()) {
            ulong handle = proxy.CallForHandle( Create );
            // Not yet configured, so Connect fails.
            Assert.Equal( ProxyProcess.Unknown, proxy.Call( Connect, handle ) );
            Assert.Equal( ProxyProcess.OK, proxy.Call( Configure, handle, Ini ) );
            Assert.Equal( ProxyProcess.OK, proxy.Call( Connect, handle ) );
            Assert.Equal( ProxyProcess.OK, proxy.Call( Disconnect, handle ) );
            // Already disconnected, so a second Disconnect fails.
            Assert.Equal( ProxyProcess.Unknown, proxy.Call( Disconnect, handle ) );
        }
    }

    [Fact]
    public void SetLogFileLogsEachCall() {
        // Creates an empty file; the library appends one line per call to it.
        string log = Path.GetTempFileName();
        using (var proxy = new ProxyProcess()) {
            ulong handle = proxy.CallForHandle( Create );
            Assert.Equal( ProxyProcess.OK, proxy.Call( SetLogFile, handle, log ) );
            // This fails because the instance is not configured, but the call is still logged with
            // code 1.
            Assert.Equal( ProxyProcess.Unknown, proxy.Call( Connect, handle ) );
            // The failing call is still written to the earlier log file as "SetLogFile 1", so a
            // bad path leaves the old file in use.
            Assert.Equal( ProxyProcess.Unknown, proxy.Call( SetLogFile, handle, "/nonexistent/dir/log" ) );
            // One line per call: the call name, a space, its result code, and a newline.
            Assert.Equal( "SetLogFile 0\nConnect 1\nSetLogFile 1\n", File.ReadAllText( log ) );
        }
        File.Delete( log );
    }

    [Fact]
    public void UploadFileCopiesTheControllersFile() {
        string plc = Path.GetTempFileName(), host = Path.GetTempFileName();
        File.WriteAllText( plc, "retain data" );
        using (var proxy = new ProxyProcess()) {
            ulong handle = proxy.CallForHandle( Create );
            // Before Configure and Connect, an upload is refused.
            Assert.Equal( ProxyProcess.Unknown, proxy.Call( UploadFile, handle, plc, host ) );
            Assert.Equal( ProxyProcess.OK, proxy.Call( Configure, handle, Ini ) );
            Assert.Equal( ProxyProcess.OK, proxy.Call( Connect, handle ) );
            Assert.Equal( ProxyProcess.OK, proxy.Call( UploadFile, handle, plc, host ) );
            Assert.Equal( "retain data", File.ReadAllText( host ) );
            // A missing source file gives Unknown.
            Assert.Equal( ProxyProcess.Unknown, proxy.Call( UploadFile, handle, plc + ".missing", host ) );
        }
        File.Delete( plc );
        File.Delete( host );
    }

    [Fact]
    public void BrowseStartBeforeConnectRepliesOnlyUnknown() {
        using (var proxy = new ProxyProcess()) {
            ulong handle = proxy.CallForHandle( Create );
            Assert.Equal( ProxyProcess.Unknown, proxy.Call( BrowseStart, handle ) );
            // Nothing follows the code: the next reply is the next command's.
            Assert.Equal( ProxyProcess.OK, proxy.Call( Destroy, handle ) );
        }
    }

    [Fact]
    public void VariableNamesInIniOrder() {
        using (var proxy = new ProxyProcess()) {
            ulong browse = StartBrowsing( proxy );
            Assert.Equal( ProxyProcess.OK, proxy.Call( VariableNames, browse ) );
            // The reply gives a count, then one length-prefixed string per variable, in INI order.
            Assert.Equal( 2u, proxy.Reader.ReadUInt32() );
            Assert.Equal( "Application.PLC_PRG.iCounter", proxy.Reader.ReadString() );
            Assert.Equal( "Application.GVL.rSpeed", proxy.Reader.ReadString() );
        }
    }

    [Fact]
    public void VariableInfosFieldByField() {
        using (var proxy = new ProxyProcess()) {
            ulong browse = StartBrowsing( proxy );
            Assert.Equal( ProxyProcess.OK, proxy.Call( VariableInfos, browse ) );
            Assert.Equal( 2u, proxy.Reader.ReadUInt32() );
            // Per variable: name, type name, typeId, size and access, each number as a uint.
            foreach (var (symbol, type, typeId, size, access) in new[] {
                         ("Application.PLC_PRG.iCounter", "INT", 3u, 2u, 1u), ("Application.GVL.rSpeed", "REAL", 9u, 4u, 3u) }) {
                Assert.Equal( symbol, proxy.Reader.ReadString() );
                Assert.Equal( type, proxy.Reader.ReadString() );
                Assert.Equal( typeId, proxy.Reader.ReadUInt32() );
                Assert.Equal( size, proxy.Reader.ReadUInt32() );
                Assert.Equal( access, proxy.Reader.ReadUInt32() );
            }
        }
    }

    [Fact]
    public void ApplicationNamesInIniOrder() {
        using (var proxy = new ProxyProcess()) {
            ulong browse = StartBrowsing( proxy );
            Assert.Equal( ProxyProcess.OK, proxy.Call( ApplicationNames, browse ) );
            Assert.Equal( 2u, proxy.Reader.ReadUInt32() );
            Assert.Equal( "Application", proxy.Reader.ReadString() );
            Assert.Equal( "Safety", proxy.Reader.ReadString() );
        }
    }

    [Fact]
    public void EnumTypeInfosWithTheirValues() {
        using (var proxy = new ProxyProcess()) {
            ulong browse = StartBrowsing( proxy );
            Assert.Equal( ProxyProcess.OK, proxy.Call( EnumTypeInfos, browse ) );
            // A single Enum line gives a count of 1.
            Assert.Equal( 1u, proxy.Reader.ReadUInt32() );
            Assert.Equal( "Application.Colour", proxy.Reader.ReadString() );
            Assert.Equal( "INT", proxy.Reader.ReadString() );
            // First the Size from "INT;2", then the value count, 3 for the three label pairs.
            Assert.Equal( 2u, proxy.Reader.ReadUInt32() );
            Assert.Equal( 3u, proxy.Reader.ReadUInt32() );
            foreach (var (label, value) in new[] { ("Red", 0ul), ("Green", 1ul), ("Blue", 255ul) }) {
                Assert.Equal( label, proxy.Reader.ReadString() );
                // Each value is 8 bytes, whatever the base type.
                Assert.Equal( value, proxy.Reader.ReadUInt64() );
            }
        }
    }

    [Fact]
    public void BrowseFinishEndsBrowsing() {
        using (var proxy = new ProxyProcess()) {
            ulong browse = StartBrowsing( proxy );
            Assert.Equal( ProxyProcess.OK, proxy.Call( BrowseFinish, browse ) );
            // After a successful finish, a zero browse handle still replies Unknown.
            Assert.Equal( ProxyProcess.Unknown, proxy.Call( BrowseFinish, 0ul ) );
        }
    }
}
