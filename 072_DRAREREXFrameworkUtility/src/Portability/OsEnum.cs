namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// The operating system family the application runs on.
    /// </summary>
    public enum OsEnum
    {
        Windows,
        Linux,
        Unix
    }
}
