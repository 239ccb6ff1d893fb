namespace DRAREREX.Application.BackupTool.Contracts
{
    /// <summary>
    /// Обработчик конфига
    /// </summary>
    internal interface IConfigProcessor
    {
        /// <summary>
        /// Выполнить работу
        /// </summary>
        /// <returns>Сообщение о результате</returns>
        string DoWork();
    }
}
