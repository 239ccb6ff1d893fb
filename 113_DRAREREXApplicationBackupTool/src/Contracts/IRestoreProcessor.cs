namespace DRAREREX.Application.BackupTool.Contracts
{
    /// <summary>
    /// Restores a server configuration (see RestoreParameters); DoWork returns the result message.
    /// </summary>
    internal interface IRestoreProcessor : IConfigProcessor
    {
    }
}
