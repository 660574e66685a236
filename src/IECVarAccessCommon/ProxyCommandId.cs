/*
 * Numbers the requests on the wire; the tests hard-code the same numbers, so renumbering breaks
 * them. BrowseStart takes the instance handle from BrowsingCreate, while the other Browse* ids
 * take the browse handle that BrowseStart returns.
 */
namespace _3S.ElreVia.IECVarAccessCommon {
    /// <summary>
    /// The uint tag that starts each request; client and proxy share these values.
    /// </summary>
    public enum ProxyCommandId : uint {
        Echo                      = 1,
        ProtocolVersion           = 2,
        BrowsingCreate            = 3,
        BrowsingDestroy           = 4,
        BrowsingConfigure         = 5,
        BrowsingSetLogFile        = 6,
        BrowsingUploadFile        = 7,
        BrowsingConnect           = 8,
        BrowsingDisconnect        = 9,
        BrowseFinish              = 10,
        BrowseGetVariableNames    = 11,
        BrowseGetVariableInfos    = 12,
        BrowseStart               = 13,
        BrowseGetApplicationNames = 14,
        BrowseGetEnumTypeInfos    = 15,
        Shutdown                  = 16,
    }
}
