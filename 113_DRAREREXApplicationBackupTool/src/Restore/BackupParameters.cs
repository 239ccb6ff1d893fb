/*
 * Carries one backup's options: node, target file, parts to include (all on by default) and
 * whether the ngpsh shell runs it.
 */
namespace DRAREREX.Application.BackupTool.Restore
{
    internal class BackupParameters
    {
        public string File { get; set; }

        public string Host { get; set; }

        public bool WorkLocal { get; set; } = true;

        public bool WorkShared { get; set; } = true;

        public bool WorkLicense { get; set; } = true;

        public bool WorkTickets { get; set; } = true;

        /// <summary>
        /// Empty skips the new_node_name argument.
        /// </summary>
        public string NewNodeName { get; set; } = string.Empty;

        public bool UseNgpsh { get; set; } = false;
    }
}
