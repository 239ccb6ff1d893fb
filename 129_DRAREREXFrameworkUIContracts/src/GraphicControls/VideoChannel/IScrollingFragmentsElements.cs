using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Интерфейс кнопок скроллинга по фрагментам.
    /// </summary>
    public interface IScrollingFragmentsElements
    {
        /// <summary>
        /// Кнопка переключить на предыдущий фрагмент
        /// </summary>
        ISimpleButton PreviousFragmentButton { get; }

        /// <summary>
        /// Кнопка переключить на следующий фрагмент
        /// </summary>
        ISimpleButton NextFragmentButton { get; }
    }
}
