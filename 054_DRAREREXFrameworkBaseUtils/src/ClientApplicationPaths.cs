using System.IO;

namespace DRAREREX.Framework.BaseUtils
{
    /// <summary>
    /// Where the client's programs lie under an installation folder: the client, the configurator
    /// and the tools are installed together in its bin folder (Setup starts the client from there),
    /// beside the server's Dictionary.local.
    /// </summary>
    public static class ClientApplicationPaths
    {
        private const string BIN_FOLDER_NAME = "bin";

        public static string GetProductRootDir(string installDir)
        {
            return installDir;
        }

        public static string GetConfiguratorBinDir(string installDir)
        {
            return Path.Combine(GetProductRootDir(installDir), BIN_FOLDER_NAME);
        }

        /// <summary>
        /// Every program of the client lies in the configurator's bin folder.
        /// </summary>
        public static string GetApplicationBinDir(string installDir, string applicationFileName)
        {
            return GetConfiguratorBinDir(installDir);
        }

        /// <summary>
        /// The client's own bin folder, where the main program lies.
        /// </summary>
        public static string GetVmsBinDir(string installDir)
        {
            return GetApplicationBinDir(installDir, GlobalConsts.MainProgramFileName);
        }
    }
}
