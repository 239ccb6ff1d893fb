/*
 * Serializable contract for the target folders of exported video and snapshots, and two export
 * flags.
 */
using System;
using System.Runtime.Serialization;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// The attribute makes any use compile with a warning; its text says export settings became
    /// local and per user and points to IExportUserSettings.
    /// </summary>
    [Obsolete("Настройки экспорта стали локальными и персональными для каждого пользователя. Вместо этого класса используется IExportUserSettings")]
    public interface IExportSettings:ISerializable
    {
        string PathToDirectoryOfExportingVideo { get; set; }

        string PathToDirectoryOfExportingSnapshot { get; set; }

        bool IsExportSnapshotOnFreeze { get; set; }

        bool IsExportTitles { get; set; }
    }
}
