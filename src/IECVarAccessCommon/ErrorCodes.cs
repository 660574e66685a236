namespace _3S.ElreVia.IECVarAccessCommon {
    /// <summary>
    /// Result codes of the native library, sent on to the client as uint.
    /// </summary>
    public enum ErrorCodes {
        OK      = 0,
        Unknown = 1,
    }
}
