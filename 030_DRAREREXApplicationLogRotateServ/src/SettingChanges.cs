/*
 * Tracks edits to settings. SettingChanges wraps one value and marks itself changed the first time
 * it is set to something different. RollingSettingsChanges reports a change when any wrapped
 * setting in its list has one. The server set is filled from a LogRotateCfg and the client set
 * from a LogRollingSettings, so the starting values never count as changes and only later
 * assignments do.
 */
using System;
using System.Linq;
using System.Text;

namespace DRAREREX.Application.LogRotateService
{
    public class SettingChanges<T> : ISettingsChanges
    {
        private T _localValue;

        public T Value
        {
            get { return _localValue; }
            set
            {
                // object.Equals treats two nulls as equal and handles a null current value, so
                // setting 30 over 30 leaves HasChanges false, while changing 30 to 31 sets it
                // true.
                if (object.Equals(Value, value))
                    return;
                
                _localValue = value;
                // Nothing in this class resets the flag, so it stays true even if the value is
                // later set back to its original.
                HasChanges = true;
            }
        }

        public bool HasChanges { get; private set; }

        public SettingChanges()
        {
        }

        /// <summary>
        /// Stores the start value directly, bypassing the setter, so HasChanges stays false.
        /// </summary>
        public SettingChanges(T value) : this()
        {
            _localValue = value;
        }

        public override string ToString()
        {
            // For a changed uint this gives text such as <HasChanges=True,Value=31>.
            return string.Format("<{0}={1},{2}={3}>", "HasChanges", HasChanges, "Value", Value);
        }
    }

    public abstract class RollingSettingsChanges : ISettingsChanges
    {
        protected abstract System.Collections.Generic.IEnumerable<ISettingsChanges> Settings { get; }

        public bool HasChanges
        {
            // True as soon as one listed setting reports a change; the list is rebuilt on each
            // read.
            get { return Settings.Any(setting => setting.HasChanges); }
        }
    }

    public class LogServerRollingSettingsChanges : RollingSettingsChanges
    {
        public SettingChanges<bool> ArchiveSavesPeriodEnabled { get; private set; }

        public SettingChanges<uint> ArchiveSavesPeriod { get; private set; }

        public SettingChanges<bool> ArchiveSpaceLimitEnabled { get; private set; }

        public SettingChanges<uint> ArchiveSpaceLimit { get; private set; }

        public SettingChanges<string> ArchiveLocation { get; private set; }

        public SettingChanges<uint> StorageSavesPeriod { get; private set; }

        public SettingChanges<uint> StorageSaveFileSize { get; private set; }

        /// <summary>
        /// Every property must be listed here, or HasChanges ignores its edits.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<ISettingsChanges> Settings
        {
            get
            {
                return new ISettingsChanges[] {
                    ArchiveSavesPeriodEnabled,
                    ArchiveSavesPeriod,
                    ArchiveSpaceLimitEnabled,
                    ArchiveSpaceLimit,
                    ArchiveLocation,
                    StorageSavesPeriod,
                    StorageSaveFileSize};
            }
        }

        /// <summary>
        /// Each value starts at its type's default: false, zero or a null string.
        /// </summary>
        public LogServerRollingSettingsChanges()
        {
            ArchiveSavesPeriodEnabled = new SettingChanges<bool>();
            ArchiveSavesPeriod = new SettingChanges<uint>();
            ArchiveSpaceLimitEnabled = new SettingChanges<bool>();
            ArchiveSpaceLimit = new SettingChanges<uint>();
            ArchiveLocation = new SettingChanges<string>();
            StorageSavesPeriod = new SettingChanges<uint>();
            StorageSaveFileSize = new SettingChanges<uint>();
        }
        /// <summary>
        /// Maps the XML fields onto these names. The retention flag and period become
        /// ArchiveSavesPeriodEnabled and ArchiveSavesPeriod, and the disk space flag and size
        /// become ArchiveSpaceLimitEnabled and ArchiveSpaceLimit. ArchivingPeriod becomes
        /// StorageSavesPeriod, and MaxSrvFileSize becomes StorageSaveFileSize.
        /// </summary>
        public LogServerRollingSettingsChanges(LogRotateCfg cfg)
        {
            ArchiveSavesPeriodEnabled = new SettingChanges<bool>(cfg.RestrictRetentionPeriod);
            ArchiveSavesPeriod = new SettingChanges<uint>(cfg.RetentionPeriod);
            ArchiveSpaceLimitEnabled = new SettingChanges<bool>(cfg.RestrictDiskSpace);
            ArchiveSpaceLimit = new SettingChanges<uint>(cfg.DiskSpace);
            ArchiveLocation = new SettingChanges<string>(cfg.ArchiveLocation);
            StorageSavesPeriod = new SettingChanges<uint>(cfg.ArchivingPeriod);
            StorageSaveFileSize = new SettingChanges<uint>(cfg.MaxSrvFileSize);
        }

        public override string ToString()
        {
            return new StringBuilder(
                string.Format("<{0} {1}={2},", GetType(), "ArchiveSavesPeriodEnabled", ArchiveSavesPeriodEnabled)).
                Append(string.Format("{0}={1},", "ArchiveSavesPeriod", ArchiveSavesPeriod)).
                Append(string.Format("{0}={1},", "ArchiveSpaceLimitEnabled", ArchiveSpaceLimitEnabled)).
                Append(string.Format("{0}={1},", "ArchiveSpaceLimit", ArchiveSpaceLimit)).
                Append(string.Format("{0}={1},", "ArchiveLocation", ArchiveLocation)).
                Append(string.Format("{0}={1},", "StorageSavesPeriod", StorageSavesPeriod)).
                Append(string.Format("{0}={1}>", "StorageSaveFileSize", StorageSaveFileSize)).
                ToString();
        }

    }

    public class LogClientRollingSettingsChanges : RollingSettingsChanges
    {
        public SettingChanges<int> ClientLogBackupsMaxNum { get; private set; }

        public SettingChanges<int> ClientLogsMaxSize { get; private set; }

        public LogClientRollingSettingsChanges()
        {
            ClientLogBackupsMaxNum = new SettingChanges<int>();
            ClientLogsMaxSize = new SettingChanges<int>();
        }
        /// <summary>
        /// BackupFilesCount feeds ClientLogBackupsMaxNum and MaxFileSize feeds ClientLogsMaxSize;
        /// both count as unchanged until reassigned.
        /// </summary>
        public LogClientRollingSettingsChanges(LogRollingSettings cfg)
        {
            ClientLogBackupsMaxNum = new SettingChanges<int>(cfg.BackupFilesCount);
            ClientLogsMaxSize = new SettingChanges<int>(cfg.MaxFileSize);
        }

        protected override System.Collections.Generic.IEnumerable<ISettingsChanges> Settings
        {
            get { return new ISettingsChanges[] { ClientLogBackupsMaxNum, ClientLogsMaxSize }; }
        }

        public override string ToString()
        {
            return string.Format("<{0} {1}={2},{3}={4}>", GetType(), "ClientLogBackupsMaxNum", ClientLogBackupsMaxNum, "ClientLogsMaxSize", ClientLogsMaxSize);
        }
    }
}
