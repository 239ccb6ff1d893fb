namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
    /// <summary>
    /// Интерфейс для наследников(работает с IFileInformation)
    /// </summary>
    interface IFileInformationDiff
    {
        /// <summary>
        /// Получить сравниваемые классы в виде строки
        /// </summary>
        /// <returns>Строка с данными об отличиях двух объектов, которые реализуют интерфейс</returns>
        string GetFormattedDifferences();
    }
}
