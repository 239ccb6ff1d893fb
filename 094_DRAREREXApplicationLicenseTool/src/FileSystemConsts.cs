namespace DRAREREX.Application.LicenseTool
{
    internal static class FileSystemConsts
    {
        /// <summary>
        /// The name the licence key file is given, as the wizard saves it (StatesFactory).
        /// </summary>
        public const string LICENSE_FULL_FILE_NAME = "License.key";
    }
}
