/*
 * Windows pipe naming: file names are used unchanged under the local pipe root and are found by
 * the application prefix.
 */
namespace DRAREREX.Framework.Utility.Portability
{
    internal class PipesWindows : PipesCommon
    {
        protected override string PipeFileNameToPipeName(string fileName)
        {
            return fileName;
        }

        protected override string PipeBasePath => @"\\.\pipe\";

        protected override string SearchPattern => $"{AppPipeNamePrefix}*";
    }
}
