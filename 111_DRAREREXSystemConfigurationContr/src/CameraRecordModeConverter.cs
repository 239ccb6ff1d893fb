using System;

using DRAREREX.Framework.UI.Contracts.WinFormsControls;

using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.System.Configuration.Controllers
{
    /// <summary>
    /// Класс, переводящий перечисление <see cref="CameraRecordMode"/> в другие перечисления.
    /// </summary>
    public static class CameraRecordModeConverter
    {
        /// <summary>
        /// Преобразование <see cref="CameraRecordMode"/> в <see cref="ArchiveWriteMode"/>
        /// </summary>
        public static ArchiveWriteMode Convert(CameraRecordMode mode)
        {
            // Periodic recording becomes continuous time-based writing; every event-driven mode
            // collapses to alarm writing, so the archive does not distinguish alarm, motion or
            // transaction triggers.
            switch (mode)
            {
                case CameraRecordMode.Permanently: // the older Periodic
                    return ArchiveWriteMode.ByTimeWithBlocks;
                case CameraRecordMode.ByMotion: // the older OnAlarm, OnMotion, OnTransaction and OnAlarmAndMotion
                    return ArchiveWriteMode.ByAlarm;
                default:
                    // Any mode not listed, including one added to the enum later, throws rather
                    // than falling back to a default write mode.
                    throw new NotSupportedException($"Mode<{mode}> not supported");
            }
        }

        /// <summary>
        /// Replication mode maps the same way: Always (the older Continuous) to time-based writing,
        /// OnDemand (the older alarm variants) to ByAlarm.
        /// </summary>
        public static ArchiveWriteMode Convert(ArchiveReplicationMode replicationMode)
        {
            switch (replicationMode)
            {
                case ArchiveReplicationMode.Always: // the older Continuous
                    return ArchiveWriteMode.ByTimeWithBlocks;
                case ArchiveReplicationMode.OnDemand: // the older AllAlarms and OnAlarmAndMotion, which are not continuous
                    return ArchiveWriteMode.ByAlarm;
                default:
                    // Unlisted replication modes throw NotSupportedException.
                    throw new NotSupportedException($"Mode<{replicationMode}> not supported");
            }
        }
    }
}
