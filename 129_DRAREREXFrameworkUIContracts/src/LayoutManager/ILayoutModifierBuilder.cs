namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>
    /// Фабрика классов, являющихся модификаторами разметки (layout).
    /// </summary>
    public interface ILayoutModifierBuilder
    {
        /// <summary>
        /// Создает модификатор разметки (layout) для экрана с результатами поиска.
        /// </summary>
        ISearchFragmentLayoutModifier CreateSearchFragmentLayoutModifier(float ratio);
    
        /// <summary>
        /// Создает модификатор разметки (layout) для экрана, в котором осуществляется связка видеоканалов.
        /// </summary>
        ILayoutEditingZoomStepLayoutModifier CreateLayoutEditingZoomStepLayoutModifier();

        /// <summary>
        /// Создает модификатор разметки (layout) для основного экрана с простыми разметками.
        /// </summary>
        IImmersionLayoutModifier CreateImmersionLayoutModifier();
    }
}
