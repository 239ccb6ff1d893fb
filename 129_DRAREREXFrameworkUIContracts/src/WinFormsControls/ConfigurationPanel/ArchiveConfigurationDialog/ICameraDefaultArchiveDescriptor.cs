using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Интерфейс дескриптора камеры, предоставляет функциональность работы с архивом камеры.
    /// </summary>
    public interface ICameraDefaultArchiveDescriptor : Framework.UI.Utility.PropertyGridCustomization.IBaseObjectDescriptor
    {
        /// <summary>
        /// Получает адаптер камеры.
        /// </summary>
        ICameraAdapter Camera { get; }

        /// <summary>
        /// Получает массив архивов камеры.
        /// </summary>
        CameraArchiveLink[] Archives { get; }

        /// <summary>
        /// Получает или устанавливает архив камеры по умолчанию.
        /// </summary>
        IArchive DefaultArchive { get; set; }

        /// <summary>
        /// Устанавливает массив архивов камеры.
        /// </summary>
        /// <param name="archives">Массив архивов</param>
        void SetActualArchives(IArchive[] archives);
        /// <summary>
        /// Raised after the archive bindings change, so that views reread Archives.
        /// </summary>
        void NotifyBindingsUpdated();
    }
}
