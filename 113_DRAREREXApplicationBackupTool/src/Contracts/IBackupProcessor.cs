namespace DRAREREX.Application.BackupTool.Contracts
{
    /// <summary>
    /// Backups a server configuration (see BackupParameters); DoWork returns the result message.
    /// </summary>
    internal interface IBackupProcessor : IConfigProcessor
    {
    }
}
