namespace garvito.ngp.Common.Backup
{
    /// <summary>
    /// What a backup saves and where: the file, the host, and the parts (local, shared, licence, tickets), all
    /// selected by default.
    /// </summary>
    public class BackupParameters
    {
        public string File { get; set; }
        public string Host { get; set; }
        public bool WorkLocal { get; set; } = true;
        public bool WorkShared { get; set; } = true;
        public bool WorkLicense { get; set; } = true;
        public bool WorkTickets { get; set; } = true;
        public string NewNodeName { get; set; } = string.Empty;
        public bool UseNgpsh { get; set; } = false;
    }

    /// <summary>A restore: the backup's parts, and whether the present local and shared configuration is deleted first.</summary>
    public class RestoreParameters : BackupParameters
    {
        public bool DeleteLocal { get; set; } = true;
        public bool DeleteShared { get; set; } = true;
    }
}
