/*
 * Serializable journal settings: retention and cleanup periods, archive depth with a flag for
 * whether it may be changed, and VMDA metadata retention, storage path and the credentials for
 * that path.
 */
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IJournalSettings : ISerializable
    {
        int SystemJournalRetentionPeriodDays { get; set; }

        /// <summary>
        /// CleanupPeriod has no unit in its name, unlike the day-based retention periods.
        /// </summary>
        int CleanupPeriod { get; set; }
        /// <summary>
        /// Глубина записи архива
        /// </summary>
        int ArchiveDepth { get; set; }
        /// <summary>
        /// Доступность для изменения глубины архива
        /// </summary>
        bool IsArchiveDepthAvailable { get; set; }

        int VmdaMetadataRetentionPeriodDays { get; set; }
        string VmdaMetadataPath { get; set; }
        string VmdaMetadataPathUsername { get; set; }
        string VmdaMetadataPathPassword { get; set; }
        string Etag { get; set; }
    }
}
