using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public enum EArchiveType
    {
        /// <summary>
        /// Архив, формируемый из локальных тромов (каждый из которых - конфигурируемый раздел жёсткого диска).
        /// </summary>
        Local,

        /// <summary>
        /// Архив, формируемый из удалённых (сетевых) томов (каждый из которых - NAS-диск или FTP-папка).
        /// </summary>
        Remote,

        // older contract's names, for their callers (111 ArchiveVolumeTypeDescriptor, ArchiveTemplateTypeDescriptor: an
        // archive of local volumes, of remote ones, of raw disks)
        LocalArchive = Local,
        RemoteArchive = Remote,
        Raw = Local
    }

    /// <summary>
    /// Descriptor of an archive in the property grid. The archive can be Local or Remote, and its
    /// volumes change through VolumeCollectionChanged.
    /// </summary>
    public interface ICommonArchiveTypeDescriptor : Framework.UI.Utility.PropertyGridCustomization.IBaseObjectDescriptor, IEditorBindable
    {
        string ArchiveName { get; set; }

        Color ArchiveColor { get; set; }

        EArchiveType ArchiveType { get; set; }
        bool IsDeleteVolumeAvailable { get; }
        IHost Host { get; }
        IEnumerable<Older.IArchiveVolume> Volumes { get; }

        /// <summary>Создает виртуальный том NAS по указанному пути к папке на удаленном компьютере.</summary>
        /// <param name="path">Путь к удаленной папке (общей папке на удаленном компьютере).</param>
        /// <param name="login">Имя пользователя (для подключения к шаре с правами доступа).</param>
        /// <param name="pwd">Пароль для подключения пользователя к шаре.</param>
        void CreateNasVolume(string path, string login, string pwd);

        /// <summary>
        /// Recomputes IsDeleteVolumeAvailable after the volume set changes.
        /// </summary>
        void UpdateDeleteVolumeAvailability();
        event EventHandler<CollectionChangeEventArgs> VolumeCollectionChanged;

        /// <summary>
        /// Forwards property changes of child descriptors, keyed by the child that changed.
        /// </summary>
        event KeyValueDataEventHandler<Framework.UI.Utility.PropertyGridCustomization.IBaseObjectDescriptor, Framework.UI.Utility.PropertyGridCustomization.ObjectPropertyChangedEventArgs> ChildObjectPropertyChanged;
    }
}
