using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>
    /// Контракт для класса, создающего layout для экрана с результатами поиска событий в архиве.
    /// </summary>
    public interface ISearchFragmentLayoutModifier
    {
        /// <summary>
        /// Возвращает признак того, можно ли "зумировать" текущую ячейку на один шаг в соответствии с типом зуммирования
        /// для данного зумера.
        /// </summary>
        bool IsNextZoomPossible(ZoomType zoomType);

        /// <summary>
        /// Возвращает тип модификатора.
        /// </summary>
        ModifierType ModifierType { get; }
        
        /// <summary>
        /// Возвращает модификацию начальной разметки с целью получения заданной модификации. Модификация bounds "searchContext".
        /// </summary>
        RectangleF[] GetInitLayout(RectangleF[] startLayout, int zoomInIndex, ModifierType modifierType);

        /// <summary>
        /// "Зумирует" текущую ячейку на один шаг в соответствии с типом зуммирования.
        /// </summary>
        RectangleF[] GetModifiedLayout(RectangleF[] startLayout, int zoomInIndex, ZoomType zoomType);

        /// <summary>
        /// Сворачивает текущий layout унутри текущей ячейки.
        /// </summary>
        RectangleF[] GetCollapse(RectangleF[] startLayout, int zoomInIndex);

        /// <summary>
        /// Разворачивает текущую ячейку в layout.
        /// </summary>
        RectangleF[] GetExpand(RectangleF[] startLayout, int zoomInIndex);
    }
}
