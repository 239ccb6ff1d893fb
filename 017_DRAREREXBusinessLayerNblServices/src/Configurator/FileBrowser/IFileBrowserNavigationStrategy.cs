using System.Threading.Tasks;
using Norvivio.Bl.Config;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser
{
    /// <summary>
    /// Decides which folder of the node's file system counts as the parent when navigating up (null: none).
    /// The server's file listing is asynchronous, so this is the asynchronous form of the browser contracts'
    /// IFileBrowserNavigationStrategy, which the older RemoteFolder browsers use.
    /// </summary>
    public interface IFileBrowserNavigationStrategy
    {
        Task<FileInfo> GetParentFolderAsync(FileInfo folder);
    }
}
