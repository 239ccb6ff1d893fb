namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// Under Mono a named pipe is a Unix domain socket named "CoreFxPipe_" plus the pipe name in
    /// the temporary folder.
    /// </summary>
    internal class PipesLinux : PipesCommon
    {
        private const string PIPE_FILE_PREFIX = "CoreFxPipe_";

        protected override string PipeFileNameToPipeName(string fileName)
        {
            return fileName.StartsWith(PIPE_FILE_PREFIX, StringComparison.Ordinal) ? fileName.Substring(PIPE_FILE_PREFIX.Length) : fileName;
        }

        protected override string PipeBasePath => Path.GetTempPath();

        protected override string SearchPattern => $"{PIPE_FILE_PREFIX}{AppPipeNamePrefix}*";
    }
}
