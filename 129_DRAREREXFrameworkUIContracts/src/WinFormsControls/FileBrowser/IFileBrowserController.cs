using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser
{
    /// <summary>
    /// Представляет интерфейс контроллера браузера файлов.
    /// </summary>
    public interface IFileBrowserController
    {
        /// <summary>
        /// Получает текущую папку браузера.
        /// </summary>
        RemoteFolder CurrentFolder { get; }
        
        /// <summary>
        /// Получает выбранный файл.
        /// </summary>
        RemoteFile GetSelectedFile();

        /// <summary>
        /// Extension applied by default to file names in the browser.
        /// </summary>
        string DefaultFileExtension { get; set; }
    }
}
