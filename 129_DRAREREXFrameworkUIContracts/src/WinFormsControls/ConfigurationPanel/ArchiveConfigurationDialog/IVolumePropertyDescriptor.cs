using System.ComponentModel;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IVolumePropertyDescriptor
    {
        /// <summary>
        /// DriveLetter должна вернуть RemoteArchiveFile. 
        /// НЕ ИСПАЛЬЗОВАТЬ ВМЕСТО НЕГО Source.
        /// </summary>
        RemoteFile File { get; }

        /// <summary>
        /// Буква диска, что показывается в первом столбце таблицы Archive
        /// </summary>
        string DriveLetter { get; }

        /// <summary>
        /// Валидация значаения осуществляется в PropertyModel
        /// Если проверка прошла без исключительных ситуаций и нужно создать новый архив - должна вернуть true.
        /// Если проверка прошла без исключительных ситуаций и архив уже создан - false.
        /// Другие случаи - не требуют рассмотрения.
        /// </summary>
        bool ShouldChangeFileSize { get; }

        /// <summary>
        /// Размер существующего файла архива
        /// </summary>
        long ExistingFileSize { get; }

        /// <summary>
        /// Размер раздела диска
        /// </summary>
        long PartitionSize { get; }

        /// <summary>
        /// Размер свободного места на диске
        /// </summary>
        long DiskFreeSpace { get; }

        /// <summary>
        /// Размер архива, что заполнил пользователь
        /// Вызывается в момент сохранения EditableCollectionItemCollection
        /// </summary>
        long ArchiveSizeInBytes { get; }
        /// <summary>
        /// Тип формируемого архива (.arc, .tap)
        /// </summary>
        ArchiveFileType FileType { get; }

        /// <summary>
        /// Should be called before saving so the template file is swapped for the actual archive
        /// file when needed.
        /// </summary>
        void ReplaceTemplateToActualFileIfRequired();
        object GetValue(object component);
    }

    /// <summary>
    /// Checked before saving; when ShouldBeFormatted is true, the user is warned that formatting
    /// will lose data on the associated volume.
    /// </summary>
    public interface IVolumeShouldBeFormattedPropertyDescriptor
    {
        /// <summary>
        /// Нужно ли показать диалоговое окно, что сообщит о форматировании диска и потере данных
        /// </summary>
        bool ShouldBeFormatted { get; }

        /// <summary>
        /// PropertyDescriptor, что отвечает за Volume, что нуждается в форматировании
        /// </summary>
        IVolumePropertyDescriptor AssociatedVolumeDescriptor { get; }
    }
}
