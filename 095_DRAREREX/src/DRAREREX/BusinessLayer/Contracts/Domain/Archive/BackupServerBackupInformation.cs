namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Describes state of backup archive server.
    /// </summary>
    public abstract class BackupInstanceState
    {
        /// <summary>
        /// Id of backup archive server.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Display name of backup archive server.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets/sets value indicating whether this archive server backup instance
        /// supports copying of media data files.
        /// </summary>
        public bool DataCopyingSupported { get; set; }

        /// <summary>
        /// Ассоциативный массив значений, используемый для описания свойств,
        /// специфических для конкретного сервера с резервным архивом.
        /// </summary>
        public Dictionary<string, object> Properties { get; set; }
    }

    /// <summary>
    /// Bindings information about slot and corresponding camera.
    /// </summary>
    public class SlotCameraBinding
    {
        /// <summary>
        /// Access point path of camera.
        /// </summary>
        public string CameraAccessPointPath { get; set; }

        /// <summary>
        /// Slot in archive server.
        /// </summary>
        public int SlotIndex { get; set; }
    }

    /// <summary>
    /// Describes instance of backup archive server.
    /// </summary>
    public class BackupArchiveServerState : BackupInstanceState
    {
        /// <summary>
        /// Access point of internal server object.
        /// </summary>
        public string AccessPoint { get; set; }

        /// <summary>
        /// System timestamp.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Чексумма архива (в виде целого числа).
        /// </summary>
        public int Checksum { get; set; }

        /// <summary>
        /// Bindings information about slot and corresponding camera.
        /// </summary>
        public IEnumerable<SlotCameraBinding> Bindings { get; set; }
    }

    /// <summary>
    /// Describes complete state of backup servers and their archives.
    /// </summary>
    public class BackupInformation
    {
        /// <summary>
        /// System timestamp.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Ассоциативный массив обнаруженных серверов резервного копирования.
        /// Ключом значения данного словаря является Id сервера резервного копирования.
        /// </summary>
        public Dictionary<string, BackupInstanceState> BackupServers { get; set; }

        /// <summary>
        /// Ассоциативный массив обнаруженных резервных архивов.
        /// Ключом значения данного словаря является Id сервера архива точки доступа.
        /// </summary>
        public Dictionary<string, IEnumerable<BackupArchiveServerState>> BackupArchives { get; set; }
    }
}
