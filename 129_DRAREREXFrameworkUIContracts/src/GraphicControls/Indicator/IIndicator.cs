namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Indicator
{
    /// <summary>
    /// Интерфейс индикатора уровней.
    /// </summary>
    public interface IIndicator : Widget.IWidget
    {
        /// <summary>
        /// Уровень индикатора.
        /// </summary>
        int Level { get; set; }

        /// <summary>
        /// Установить прозрачность элемента интерфейса.
        /// </summary>
        /// <param name="alpha">Значение прозрачности.</param>
        void SetAlpha(byte alpha);
    }
}
