/*
 * Hidden operation whose result is whatever InstalledFileVersionsChecker.CheckInstalledFiles
 * reports.
 */
namespace DRAREREX.LanriNix.Support.Operations
{
	class CheckInstalledFilesOperation : AbstractOperation
	{
		public CheckInstalledFilesOperation()
		{
			IsHidden = true;
		}
		protected override bool ExecuteOperation()
		{
			var checker = new InstalledFileVersionsChecker();
			return checker.CheckInstalledFiles();
        }
    }
}
