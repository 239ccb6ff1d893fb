namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    /// <summary>
    /// Предоставляет интерфейс для управления свойствами архива.
    /// </summary>
    public interface IArchiveTemplateConfigurableObject : IConfigurableObject
    {
        /// <summary>
        /// Получение размера в байтах.
        /// </summary>
        long GetSizeInBytes();
    }
}
