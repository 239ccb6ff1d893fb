namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// Pipe names start with a prefix made of the entry assembly, so that listing the pipe folder
    /// finds exactly the pipes of the instances of the same application.
    /// </summary>
    internal abstract class PipesCommon : IPipes
    {
        protected abstract string PipeFileNameToPipeName(string fileName);

        /// <summary>
        /// The folder in which the system keeps one file per pipe.
        /// </summary>
        protected abstract string PipeBasePath { get; }

        protected abstract string SearchPattern { get; }

        protected string AppPipeNamePrefix => $"{PortabilityUtils.EntryAssemblyName}_{PortabilityUtils.EntryAssemblyGuid}_";

        public string GetUniquePipeName()
        {
            return AppPipeNamePrefix + Guid.NewGuid().ToString("N");
        }

        public IEnumerable<string> ListAnyInstancePipes()
        {
            if (!Directory.Exists(PipeBasePath))
            {
                return Enumerable.Empty<string>();
            }
            return Directory.GetFiles(PipeBasePath, SearchPattern)
                            .Select(Path.GetFileName)
                            .Select(PipeFileNameToPipeName)
                            .ToArray();
        }
    }
}
