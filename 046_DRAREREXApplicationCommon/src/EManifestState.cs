namespace DRAREREX.Application.Common
{
    /// <summary>
    /// State of one sha256 manifest as the native library's SysIntegrity_CheckManifest reports it.
    /// </summary>
    internal enum EManifestState
    {
        MfUndefined = 0,
        MfValid = 1,
    }
}
